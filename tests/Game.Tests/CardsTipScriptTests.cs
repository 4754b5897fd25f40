/*
 * Checks the play hint, where CheckHandsPokersIsEatCard takes a hand and the last play and
 * proposes cards that beat it. A growing click index steps through the other candidates. Each case
 * is written as rank, count pairs and compared as the "rank x count" text that the helper builds,
 * with an empty string when nothing is proposed.
 */
using System.Collections;
using Xunit;

public class CardsTipScriptTests
{
    /// <summary>
    /// count goes into a shared static global that tells the hint how many cards the last play had,
    /// so it is set again before every call.
    /// </summary>
    string Hint(int[] hand, int[] last, int count, int click = 0, bool boomCannotPlay = false)
    {
        GlobalDataScript.playerOutCardsHashtableNum = count;
        CardsTipScript.MyStruct s = CardsTipScript.getInstance().CheckHandsPokersIsEatCard(Cards.Of(hand), Cards.Of(last), click, boomCannotPlay);
        return s.hashtableExArrayList == null || s.num == 0 ? "" : Cards.Ranks(s.hashtableExArrayList);
    }

    [Fact]
    public void SinglesAndPairsStepThroughWhatBeatsTheLastPlay()
    {
        int[] hand = { 4, 1, 7, 1, 1, 1, 2, 1 };
        Assert.Equal("7x1", Hint(hand, new[] { 5, 1 }, 1));
        // The hand holds 4, 7, 1 and 2 against a single 5. Click 0 gives 7, click 1 gives 1, and 2
        // beats a single 1, so 1 and 2 rank above 7.
        Assert.Equal("1x1", Hint(hand, new[] { 5, 1 }, 1, 1));
        Assert.Equal("2x1", Hint(hand, new[] { 1, 1 }, 1));
        Assert.Equal("9x2", Hint(new[] { 4, 2, 9, 2 }, new[] { 5, 2 }, 2));
        Assert.Equal("", Hint(new[] { 4, 2, 9, 1 }, new[] { 5, 2 }, 2));
    }

    [Fact]
    public void BombsBeatSmallerBombsButNeverThe3s()
    {
        Assert.Equal("8x4", Hint(new[] { 4, 4, 8, 4 }, new[] { 5, 4 }, 4));
        // A bomb of 8s does not beat four 3s, and boomCannotPlay bars it even against a bomb of
        // 5s.
        Assert.Equal("", Hint(new[] { 8, 4 }, new[] { 3, 4 }, 4));
        Assert.Equal("", Hint(new[] { 8, 4 }, new[] { 5, 4 }, 4, 0, true));
        Assert.Equal("8x4", Hint(new[] { 4, 4, 8, 4, 9, 4 }, new[] { 5, 4 }, 4));
        Assert.Equal("9x4", Hint(new[] { 4, 4, 8, 4, 9, 4 }, new[] { 5, 4 }, 4, 1));
        Assert.Equal("8x4", Hint(new[] { 8, 4, 9, 4 }, new[] { 5, 4, 6, 1, 7, 1 }, 6));
    }

    [Fact]
    public void ThreeWithOneCyclesItsKickers()
    {
        int[] hand = { 4, 1, 6, 1, 9, 3 };
        string first = Hint(hand, new[] { 5, 3, 3, 1 }, 4);
        string second = Hint(hand, new[] { 5, 3, 3, 1 }, 4, 1);
        Assert.Contains("9x3", first);
        Assert.Contains("9x3", second);
        Assert.NotEqual(first, second);
        // Two kickers, 4 and 6, can go with the 9s, so click 2 wraps back to the first hint.
        Assert.Equal(first, Hint(hand, new[] { 5, 3, 3, 1 }, 4, 2));
        Assert.Equal("1x3", Hint(new[] { 4, 1, 1, 3 }, new[] { 5, 3, 6, 1 }, 4));
        Assert.Equal("9x3 10x1", Hint(new[] { 4, 0, 9, 3, 10, 1 }, new[] { 5, 3, 6, 1 }, 4));
    }

    [Fact]
    public void AirplanesFindAHigherRunOfTriples()
    {
        Assert.Equal("5x3 6x3 8x1 10x1", Hint(new[] { 5, 3, 6, 3, 8, 1, 10, 1 }, new[] { 4, 3, 5, 3, 7, 1, 9, 1 }, 8));
        // The triple of 5s has no neighbouring triple, so the run of 7s and 8s is chosen, with the
        // two lowest singles as kickers.
        Assert.Equal("7x3 8x3 10x1 11x1", Hint(new[] { 5, 3, 7, 3, 8, 3, 10, 1, 11, 1 }, new[] { 3, 3, 4, 3, 7, 1, 9, 1 }, 8));
        Assert.Equal("6x1 8x3 9x3 10x1", Hint(new[] { 5, 3, 6, 1, 8, 3, 9, 3, 10, 1 }, new[] { 3, 3, 4, 3, 7, 1, 9, 1 }, 8));
    }

    [Fact]
    public void StraightsFindAHigherRun()
    {
        int[] hand = { 4, 1, 5, 1, 6, 1, 7, 1, 8, 1 };
        Assert.Equal("4x1 5x1 6x1 7x1 8x1", Hint(hand, new[] { 3, 1, 4, 1, 5, 1, 6, 1, 7, 1 }, 5));
        Assert.Equal("", Hint(hand, new[] { 5, 1, 6, 1, 7, 1, 8, 1, 9, 1 }, 5));
    }

    [Fact]
    public void BombIsTheFallbackUnlessBombsAreBarred()
    {
        Assert.Equal("7x1", Hint(new[] { 7, 1 }, new[] { 5, 1 }, 1));
        Assert.Equal("9x4", Hint(new[] { 4, 1, 9, 4 }, new[] { 2, 1 }, 1));
        // Only the bomb beats a single 2 here, so barring bombs leaves no hint.
        Assert.Equal("", Hint(new[] { 4, 1, 9, 4 }, new[] { 2, 1 }, 1, 0, true));
    }
}
