/// <summary>
/// Where a card goes: the hand (shoupai) or the played cards.
/// </summary>
public enum CardType
{
	shoupai,
	outCards
}
