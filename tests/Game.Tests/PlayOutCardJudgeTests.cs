/*
 * Checks the card judge's verdicts on plays built by Cards.Of from (rank, count) pairs: which
 * pattern a play forms, whether it beats the previous play, when a pass is refused, what a first
 * play must hold and which hands count as bombs. The judge reads the play's card count and the
 * previous play from GlobalDataScript statics, so each helper sets those before calling it: TypeOf
 * through playerOutCardsHashtableNum, and Eats through Cards.Answering.
 */
using System.Collections;
using UnityEngine;
using Xunit;
using T = PlayOutCardJudge.CardType;

public class PlayOutCardJudgeTests
{
    PlayOutCardJudge judge = PlayOutCardJudge.getInstance();

    /// <summary>
    /// count is the total number of cards, passed apart from the pairs; for the pairs (5, 3, 6, 2)
    /// it is 5.
    /// </summary>
    T TypeOf(int count, params int[] rankCount)
    {
        GlobalDataScript.playerOutCardsHashtableNum = count;
        return judge.checkCardType(Cards.Of(rankCount));
    }

    [Fact]
    public void CheckCardTypeNamesEachPattern()
    {
        Assert.Equal(T.PLAY_CARD_TYPE_SINGLE, TypeOf(1, 5, 1));
        Assert.Equal(T.PLAY_CARD_TYPE_DOUBLE_SUB, TypeOf(2, 5, 2));
        Assert.Equal(T.PLAY_CARD_TYPE_BOMB, TypeOf(4, 5, 4));
        // Three cards of rank 1 are expected to count as a bomb, next to four of rank 5 just
        // above.
        Assert.Equal(T.PLAY_CARD_TYPE_BOMB, TypeOf(3, 1, 3));
        Assert.Equal(T.PLAY_CARD_TYPE_THREE_BAND_ONE, TypeOf(4, 5, 3, 6, 1));
        Assert.Equal(T.PLAY_CARD_TYPE_THREE_BAND_ONE, TypeOf(5, 5, 3, 6, 2));
        Assert.Equal(T.PLAY_CARD_TYPE_FOUR_BAND_TWO, TypeOf(6, 5, 4, 6, 1, 7, 1));
        Assert.Equal(T.PLAY_CARD_TYPE_SINGLE_SHUN, TypeOf(5, 3, 1, 4, 1, 5, 1, 6, 1, 7, 1));
        // Rank 1 may follow 13 to close a straight: 10, 11, 12, 13, 1.
        Assert.Equal(T.PLAY_CARD_TYPE_SINGLE_SHUN, TypeOf(5, 10, 1, 11, 1, 12, 1, 13, 1, 1, 1));
        Assert.Equal(T.PLAY_CARD_TYPE_DOUBLE_SHUN, TypeOf(4, 3, 2, 4, 2));
        // Two consecutive triples (3 and 4) with two unrelated singles make 8 cards.
        Assert.Equal(T.PLAY_CARD_TYPE_THREE_SHUN_BAND_ONE, TypeOf(8, 3, 3, 4, 3, 7, 1, 9, 1));
    }

    [Fact]
    public void CheckCardTypeRefusesWhatFitsNoPattern()
    {
        Assert.Equal(T.CardsOnLegal, TypeOf(2, 3, 1, 5, 1));
        // Ranks 3, 4, 6, 7, 8 skip 5, so they form no straight.
        Assert.Equal(T.CardsOnLegal, TypeOf(5, 3, 1, 4, 1, 6, 1, 7, 1, 8, 1));
        // Pairs of ranks 1 and 2 are refused as a run of pairs, though pairs of 3 and 4 are
        // accepted.
        Assert.Equal(T.CardsOnLegal, TypeOf(4, 1, 2, 2, 2));
        // Four 5s with singles of 2 and 6 are refused, unlike four 5s with singles of 6 and 7.
        Assert.Equal(T.CardsOnLegal, TypeOf(6, 2, 1, 5, 4, 6, 1));
        // An empty play with count 0 forms no pattern.
        Assert.Equal(T.CardsOnLegal, TypeOf(0));
    }

    bool Eats(int count, int[] mine, int[] last)
    {
        // Sets the previous play as another seat's, with count as both its size and this play's
        // size.
        Cards.Answering(Cards.Of(last), count);
        return judge.CheckIsCanEatCard(Cards.Of(mine), Cards.Of(last));
    }

    [Fact]
    public void CheckIsCanEatCardComparesWithinAType()
    {
        Assert.True(Eats(1, new[] { 2, 1 }, new[] { 1, 1 }));
        Assert.False(Eats(1, new[] { 1, 1 }, new[] { 2, 1 }));
        // An equal single does not beat.
        Assert.False(Eats(1, new[] { 5, 1 }, new[] { 5, 1 }));
        Assert.True(Eats(2, new[] { 13, 2 }, new[] { 12, 2 }));
        Assert.True(Eats(5, new[] { 4, 1, 5, 1, 6, 1, 7, 1, 8, 1 }, new[] { 3, 1, 4, 1, 5, 1, 6, 1, 7, 1 }));
        // Three with one compares by the triple: 9s beat 8s even though the single 3 is below 13.
        Assert.True(Eats(4, new[] { 9, 3, 3, 1 }, new[] { 8, 3, 13, 1 }));
    }

    [Fact]
    public void CheckIsCanEatCardAcrossTypesAndBombs()
    {
        // Same count, different patterns: three with one does not beat two pairs in a row.
        Assert.False(Eats(4, new[] { 5, 3, 6, 1 }, new[] { 3, 2, 4, 2 }));
        Assert.True(Eats(4, new[] { 5, 4 }, new[] { 3, 2, 4, 2 }));
        Assert.True(Eats(4, new[] { 6, 4 }, new[] { 5, 4 }));
        Assert.False(Eats(4, new[] { 5, 4 }, new[] { 6, 4 }));
        // The test expects four 3s to stand against four 13s.
        Assert.False(Eats(4, new[] { 13, 4 }, new[] { 3, 4 }));
    }

    [Fact]
    public void OwnLeadTakesAnyLegalPlay()
    {
        Cards.Answering(Cards.Of(13, 4), 1);
        // Making the previous player this seat (myIndex is 0 after Answering) turns the play into
        // a fresh lead.
        GlobalDataScript.getInstance().previoursOutCardIndex = 0;
        Assert.True(judge.CheckIsCanEatCard(Cards.Of(5, 1), Cards.Of(13, 4)));
        // With count still 1 from Answering, the pair's two cards are refused.
        Assert.False(judge.CheckIsCanEatCard(Cards.Of(5, 2), Cards.Of(13, 4)));
    }

    [Fact]
    public void PassIsRefusedWhenABombMustAnswerASingle2()
    {
        // Prefabs and a Canvas are set up before the judge runs; both are cleared at the end with
        // one engine step, since the game keeps its state in statics.
        Prefabs.Register();
        GameObject canvas = new GameObject("Canvas");
        Cards.Answering(Cards.Of(2, 1), 1);
        // Against a single 2, a hand holding four 9s may not pass; with three 9s it may.
        Assert.False(judge.PlayerPassJudge(Cards.Of(2, 1), Cards.Of(4, 1, 9, 4)));
        Assert.True(judge.PlayerPassJudge(Cards.Of(2, 1), Cards.Of(4, 1, 9, 3)));
        Object.Destroy(canvas);
        Engine.Step();
    }

    [Fact]
    public void FirstPlayMustHoldTheRed3()
    {
        ArrayList red3 = Cards.Of(3, 1);
        ((HashtableEx)red3[0])["red"] = 1;
        GlobalDataScript.playerOutCardsHashtableNum = 1;
        Assert.True(judge.SelectCardsIsLegal(red3));
        // A 3 without the red mark is refused like any other single.
        Assert.False(judge.SelectCardsIsLegal(Cards.Of(3, 1)));
        Assert.False(judge.SelectCardsIsLegal(Cards.Of(4, 1)));
        ArrayList straight = Cards.Of(3, 1, 4, 1, 5, 1, 6, 1, 7, 1);
        ((HashtableEx)straight[0])["red"] = 1;
        GlobalDataScript.playerOutCardsHashtableNum = 5;
        Assert.True(judge.SelectCardsIsLegal(straight));
    }

    [Fact]
    public void BombsInHandAndTheFour3s()
    {
        // Only four 3s and nothing else count; adding a single 5 cancels it.
        Assert.True(judge.IsTianZha(Cards.Of(3, 4)));
        Assert.False(judge.IsTianZha(Cards.Of(1, 3)));
        Assert.False(judge.IsTianZha(Cards.Of(3, 4, 5, 1)));
        Assert.True(judge.PlayerCardsIsContainBoom(Cards.Of(4, 1, 9, 4)));
        // Three of rank 1 counts as a bomb in hand; three 4s with two 1s does not.
        Assert.True(judge.PlayerCardsIsContainBoom(Cards.Of(4, 1, 1, 3)));
        Assert.False(judge.PlayerCardsIsContainBoom(Cards.Of(4, 3, 1, 2)));
        // The four-3s check takes plain Hashtable entries with the same type and num keys.
        ArrayList server = new ArrayList { new Hashtable { { "type", 3 }, { "num", 4 } } };
        Assert.True(judge.PlayerCardsIsContainFour3(server));
        server = new ArrayList { new Hashtable { { "type", 4 }, { "num", 4 } } };
        Assert.False(judge.PlayerCardsIsContainFour3(server));
    }
}
