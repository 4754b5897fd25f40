/// <summary>
/// A seat seen from one's own: D is one's own, R the next to play, L the one before.
/// </summary>
public enum Dir
{
	D,
	R,
	L
}
