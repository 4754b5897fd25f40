using System.Collections;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as the engine's scripts do: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Cards
{
    /// <summary>Grouped entries from (rank, count) pairs, as DataDealScript builds them.</summary>
    public static ArrayList Of(params int[] rankCount)
    {
        ArrayList list = new ArrayList();
        for (int i = 0; i < rankCount.Length; i += 2)
        {
            HashtableEx e = new HashtableEx();
            e["type"] = rankCount[i];
            e["num"] = rankCount[i + 1];
            e["red"] = 0;
            list.Add(e);
        }
        return list;
    }

    /// <summary>A play of these entries that someone else made, this seat to answer it.</summary>
    public static void Answering(ArrayList previous, int count)
    {
        GlobalDataScript g = GlobalDataScript.getInstance();
        g.myIndex = 0;
        g.previoursOutCardIndex = 1;
        g.isFirstOutCard = false;
        g.previoursCardsData = previous;
        GlobalDataScript.playerOutCardsHashtableNum = count;
        GlobalDataScript.playerPrevioursOutCardsHashtableNum = count;
    }

    public static string Ranks(ArrayList list)
    {
        string s = "";
        foreach (HashtableEx e in list) s += e.GetInt("type") + "x" + e.GetInt("num") + " ";
        return s.Trim();
    }
}
