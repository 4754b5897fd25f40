/*
 * Picks a card suggestion from the player's hand that can answer the cards just played. Both lists
 * hold HashtableEx entries with a "type" rank and a "num" count. CheckHandsPokersIsEatCard asks
 * PlayOutCardJudge for the played pattern, runs the matching search and returns a MyStruct of
 * entries in the same shape. The clickNum argument skips that many earlier candidates, so repeated
 * calls with a growing count step through alternatives. When a non-bomb pattern finds nothing, a
 * general bomb search runs unless boomCannotPlay is set.
 */
using System.Collections;
using UnityEngine;

public class CardsTipScript : MonoBehaviour
{
    /// <summary>
    /// Created on the first getInstance call and returned on every later one.
    /// </summary>
    private static CardsTipScript _instance;

    /// <summary>
    /// Shared result across calls; each call resets it at the start.
    /// </summary>
    private MyStruct selectCards;

    public CardsTipScript()
    {
    }


    /// <summary>
    /// Builds the shared instance lazily with a plain constructor call, so it is not attached to
    /// any GameObject.
    /// </summary>
    public static CardsTipScript getInstance()
    {
        if (_instance == null)
        {
            _instance = new CardsTipScript();
        }
        return _instance;
    }

    /// <summary>
    /// clickNum is how many qualifying candidates to pass over before taking one. boomCannotPlay
    /// trims a pair drawn from a bomb down to two cards and ends the bomb searches in the pair,
    /// bomb, four-with-two, airplane and fallback paths; the triple-with-kicker path does not read
    /// it. A result with num 0 means no suggestion, and its list is then either empty or null.
    /// </summary>
    public MyStruct CheckHandsPokersIsEatCard(ArrayList playerHandsPokers, ArrayList playCards, int clickNum = 0, bool boomCannotPlay = false) {
        // Both are reset, so the bomb fallback below sees num 0 when nothing was found.
        selectCards.hashtableExArrayList = new ArrayList();
        selectCards.num = 0;
        // Counts the qualifying candidates skipped so far: with clickNum 2, the first two matches
        // are passed over and the third is returned. If there are no more matches than clickNum,
        // the branch ends with nothing found.
        var isSame = 0;
        // Null input returns at once with a null list, so the bomb fallback at the end never runs.
        if (playerHandsPokers == null || playCards == null)
        {
            selectCards.hashtableExArrayList = null;
            selectCards.num = 0;
            return selectCards;
        }
        PlayOutCardJudge.CardType cardType = PlayOutCardJudge.getInstance().checkCardType(playCards);
        if (cardType == PlayOutCardJudge.CardType.PLAY_CARD_TYPE_SINGLE) {
            int minCard = 0;//假定最小的牌是方块3
            // Only the first entry of playCards is read for the rank to beat.
            foreach (HashtableEx it in playCards) {
                if (playCards.Contains(it)) {
                    minCard = it.GetInt("type");
                    break;
                }
            }
            // Ranks 1 and 2 are moved above the others. A played rank 2 becomes 15, so only a hand
            // rank above 15 could beat it. A played 13 is beaten by a hand rank 1, which compares
            // as 14.
            minCard = minCard == 1 ? 14 : (minCard == 2 ? 15 : minCard);
            foreach (HashtableEx it2 in playerHandsPokers) {
                if (playerHandsPokers.Contains(it2)) {

                    var thisCardScore = it2.GetInt("type") == 1 ? 14 : it2.GetInt("type") == 2 ? 15 : it2.GetInt("type");
                    // Takes one card from the first entry in hand order that outranks the played
                    // card and still has a card, even when that entry is a pair, triple or bomb.
                    if (thisCardScore > minCard && it2.GetInt("num") > 0) {

                        if (clickNum > isSame)
                        {
                            isSame++;
                            continue;
                        }

                        HashtableEx a1 = new HashtableEx();
                        a1["type"] = it2.GetInt("type");
                        a1["num"] = 1;
                        selectCards.hashtableExArrayList.Add(a1);
                        selectCards.num = 1;
                        break;
                    }
                }
            }

        }
        else if (cardType == PlayOutCardJudge.CardType.PLAY_CARD_TYPE_DOUBLE_SUB) {
            int minCard = 0;//假定最小的牌是方块3
            foreach (HashtableEx it in playCards) {
                if (playCards.Contains(it)) {
                    minCard = it.GetInt("type");
                    break;
                }
            }
            minCard = minCard == 1 ? 14 : (minCard == 2 ? 15 : minCard);
            foreach (HashtableEx it2 in playerHandsPokers) {
                if (playerHandsPokers.Contains(it2)) {

                    var thisCardScore = it2.GetInt("type") == 1 ? 14 : it2.GetInt("type") == 2 ? 15 : it2.GetInt("type");
                    // A pair needs at least two cards of a higher rank.
                    if (thisCardScore > minCard && it2.GetInt("num") > 1) {

                        if (clickNum > isSame)
                        {
                            isSame++;
                            continue;
                        }

                        // A pair taken from a bomb offers the whole bomb: three cards of rank 1
                        // give 3, four of a kind gives 4, and anything else gives 2. Four 9s
                        // against a played pair of 5s suggest num 4, or num 2 when boomCannotPlay
                        // is set.
                        var k = it2.GetInt("type") == 1 && it2.GetInt("num") == 3 ? 3 : it2.GetInt("num") == 4 ? 4 : 2;
                        HashtableEx a1 = new HashtableEx();
                        a1["type"] = it2.GetInt("type");
                        a1["num"] = boomCannotPlay ? 2 : k;
                        selectCards.hashtableExArrayList.Add(a1);
                        selectCards.num = 1;
                        break;
                    }
                }
            }
        }
        else if (cardType == PlayOutCardJudge.CardType.PLAY_CARD_TYPE_BOMB) {
            // With bombs barred, the empty result returns at once. The fallback at the end never
            // runs for a played bomb anyway.
            if (boomCannotPlay)
            {
                return selectCards;
            }
            int minCard = 0;//假定最小的牌是方块3
            foreach (HashtableEx it in playCards) {
                if (playCards.Contains(it)) {
                    minCard = it.GetInt("type");
                    break;
                }
            }
            minCard = minCard == 1 ? 14 : (minCard == 2 ? 15 : minCard);
            // A played bomb whose remapped rank is 3 gets no answer and a null list.
            if (minCard == 3)
            {
                selectCards.hashtableExArrayList = null;
                selectCards.num = 0;
                return selectCards;
            }
            foreach (HashtableEx it2 in playerHandsPokers) {
                if (playerHandsPokers.Contains(it2)) {

                    var thisCardScore = it2.GetInt("type") == 1 ? 14 : it2.GetInt("type") == 2 ? 15 : it2.GetInt("type");
                    if (thisCardScore > minCard) {
                        // Four of a kind counts as a bomb, and so do three cards of rank 1. The
                        // first bomb that qualifies is the suggestion.
                        if (it2.GetInt("num") == 4 || (it2.GetInt("type") == 1 && it2.GetInt("num") == 3)) {

                            if (clickNum > isSame)
                            {
                                isSame++;
                                continue;
                            }

                            // k keeps the bomb's own size: 3 for rank 1, and otherwise the count,
                            // which the check above limits to 4.
                            var k = it2.GetInt("type") == 1 && it2.GetInt("num") == 3 ? 3 : it2.GetInt("num");
                            HashtableEx a1 = new HashtableEx();
                            a1["type"] = it2.GetInt("type");
                            a1["num"] = k;
                            selectCards.hashtableExArrayList.Add(a1);
                            selectCards.num = 1;
                            break;
                        }
                    }
                }
            }
        }
        else if (cardType == PlayOutCardJudge.CardType.PLAY_CARD_TYPE_THREE_BAND_ONE) {
            // threeType keeps the raw rank of the played triple, with no remap of ranks 1 and 2.
            // oneType ends up as the count of the kicker entry, 1 for a single or 2 for a pair,
            // not its rank.
            var threeType = 0;
            var oneType = 0;
            foreach (HashtableEx it in playCards) {
                if (playCards.Contains(it)) {
                    if(it.GetInt("num")==3)
                    {
                        threeType = it.GetInt("type");
                    }
                    else
                    {
                        oneType = it.GetInt("num");
                    }
                }
            }
            var oneBomb = new ArrayList();
            var threeOneCards = new ArrayList();
            var pairCards = new ArrayList();//一对
            var cardsOne = new ArrayList();//单个的牌
            // Sorts the hand into four groups: bombs, triples whose raw rank is above threeType,
            // pairs of any rank, and the rest. In the rest, entries that still have cards and are
            // not rank 2 become single kicker candidates, and this includes triples too low to
            // beat the played one.
            foreach (HashtableEx it in playerHandsPokers)
            {
                var num = it.GetInt("num");
                var type = it.GetInt("type");
                if (num == 4 || (num == 3 && type == 1))
                {
                    HashtableEx a1 = new HashtableEx();
                    a1["type"] = type;
                    a1["num"] = num;
                    oneBomb.Add(a1);
                }else if (num==3&&type>threeType)
                {
                    HashtableEx a1 = new HashtableEx();
                    a1["type"] = type;
                    a1["num"] = num;
                    threeOneCards.Add(a1);
                }
                else if (num == 2)
                {
                    HashtableEx a1 = new HashtableEx();
                    a1["type"] = type;
                    a1["num"] = num;
                    pairCards.Add(a1);
                }
                else
                {
                    HashtableEx a1 = new HashtableEx();
                    a1["type"] = type;
                    a1["num"] = num;
                    if (type != 2 && num > 0)
                    {
                        cardsOne.Add(a1);
                    }
                }
            }
            // mod is the number of suggestions in one cycle. With 2 usable triples, 3 singles and
            // 1 bomb, mod is 2*3+1 = 7, so clickNum 0, 7 and 14 offer the bomb and the other
            // values go to the triple path. mod stays 0 only when every group is empty, and it is
            // used only when a bomb exists, so it is then at least 1.
            var mod = 0;
            if(cardsOne.Count!=0)
            {
                mod = threeOneCards.Count * cardsOne.Count + oneBomb.Count;
            }else if(pairCards.Count!=0)
            {
                mod = threeOneCards.Count * pairCards.Count + oneBomb.Count;
            }else if(threeOneCards.Count!=0)
            {
                mod = threeOneCards.Count * threeOneCards.Count + oneBomb.Count;
            }else if(oneBomb.Count!=0)
            {
                mod = oneBomb.Count;
            }
            if(oneBomb.Count>0)
            {
                // The first oneBomb.Count steps of each cycle offer bombs, and the later steps
                // offer triple-with-kicker. A bomb keeps its own count: four, or three aces.
                if(clickNum % mod < oneBomb.Count)
                {
                    HashtableEx a1 = new HashtableEx();
                    a1["type"] = ((HashtableEx)oneBomb[clickNum % oneBomb.Count]).GetInt("type");
                    a1["num"] = ((HashtableEx)oneBomb[clickNum % oneBomb.Count]).GetInt("num");
                    selectCards.hashtableExArrayList.Add(a1);
                    selectCards.num = 1;
                    return selectCards;
                }
            }

            if(threeOneCards.Count>0)
            {
                // For a triple with a single, the single cycles fastest and the triple moves on
                // once per full pass over the singles. With 3 singles and 2 triples, clickNum 4
                // picks triple (4/3)%2 = 1 and single 4%3 = 1.
                if(cardsOne.Count>0 && oneType==1)
                {
                    HashtableEx a1 = new HashtableEx();
                    var type = ((HashtableEx)threeOneCards[(clickNum / cardsOne.Count) % threeOneCards.Count]).GetInt("type");
                    a1["type"] = type;
                    a1["num"] = 3;
                    selectCards.hashtableExArrayList.Add(a1);
                    selectCards.num = 1;
                    HashtableEx a2 = new HashtableEx();
                    a2["type"] = ((HashtableEx)cardsOne[clickNum % cardsOne.Count]).GetInt("type");
                    a2["num"] = oneType;
                    selectCards.hashtableExArrayList.Add(a2);
                    selectCards.num = 2;
                    return selectCards;

                }
                else if(pairCards.Count>0)
                {
                    // Reached when there are no singles or the kicker is a pair. A pair from the
                    // hand supplies the kicker, either one of its cards or both, and it is listed
                    // before the triple. The pair index cycles fastest, as the single index does
                    // above.
                    if(oneType==1 || oneType==2)
                    {
                        HashtableEx a1 = new HashtableEx();
                        a1["type"] = ((HashtableEx)pairCards[clickNum % pairCards.Count]).GetInt("type");
                        a1["num"] = oneType;
                        selectCards.hashtableExArrayList.Add(a1);
                        selectCards.num = 1;
                        HashtableEx a2 = new HashtableEx();
                        a2["type"] = ((HashtableEx)threeOneCards[(clickNum / pairCards.Count) % threeOneCards.Count]).GetInt("type");
                        a2["num"] = 3;
                        selectCards.hashtableExArrayList.Add(a2);
                        selectCards.num = 2;
                        return selectCards;
                    }

                }
                else if(pairCards.Count==0)
                {
                    // With no pairs, and either no singles or a pair-sized kicker, a second triple
                    // supplies the kicker. It comes from the index after the chosen triple, so the
                    // two always differ when there are at least two triples; with only one triple,
                    // the fallback handles it.
                    if(cardsOne.Count==0  || oneType==2)
                    {
                        if(threeOneCards.Count > 1)
                        {
                            HashtableEx a1 = new HashtableEx();
                            a1["type"] = ((HashtableEx)threeOneCards[(clickNum + 1) % threeOneCards.Count]).GetInt("type");
                            a1["num"] = oneType;
                            selectCards.hashtableExArrayList.Add(a1);
                            selectCards.num = 1;
                            HashtableEx a2 = new HashtableEx();
                            a2["type"] = ((HashtableEx)threeOneCards[clickNum % threeOneCards.Count]).GetInt("type");
                            a2["num"] = 3;
                            selectCards.hashtableExArrayList.Add(a2);
                            selectCards.num = 2;
                            return selectCards;
                        }
                    }
                }
                
               
            }
            
        }
        else if (cardType == PlayOutCardJudge.CardType.PLAY_CARD_TYPE_FOUR_BAND_TWO) {
            foreach (HashtableEx it2 in playerHandsPokers) {
                if (playerHandsPokers.Contains(it2)) {

                    // Any bomb is offered here; the quads in the hand are not compared with the
                    // played quads. The first bomb that qualifies is the suggestion.
                    if (it2.GetInt("num") == 4 || (it2.GetInt("type") == 1 && it2.GetInt("num") == 3)) {
                        if (clickNum > isSame) {
                            isSame++;
                            continue;
                        }
                        var k = it2.GetInt("type") == 1 && it2.GetInt("num") == 3 ? 3 : (it2.GetInt("num") == 4 ? 4 : it2.GetInt("num"));
                        HashtableEx a1 = new HashtableEx();
                        a1["type"] = it2.GetInt("type");
                        // A barred bomb breaks before anything is added, and the fallback then
                        // returns early for the same flag, so the result stays empty.
                        if (boomCannotPlay)
                        {
                            break;
                        }
                        a1["num"] = k;
                        selectCards.hashtableExArrayList.Add(a1);
                        selectCards.num = 1;
                        break;
                    }
                }
            }
            
        }
        else if (cardType == PlayOutCardJudge.CardType.PLAY_CARD_TYPE_THREE_SHUN_BAND_ONE) {
            var threeType = 0;
            var threeNum = 0;
            var oneTypeNum = 0;
            foreach (HashtableEx it in playCards) {
                if (playCards.Contains(it)) {
                    // threeNum counts the triples in the played airplane and threeType is its lowest
                    // triple. oneTypeNum is the kicker count per triple.
                    if (it.GetInt("num") == 3) {
                        if (threeNum == 0 || it.GetInt("type") < threeType) {
                            threeType = it.GetInt("type");
                        }
                        threeNum++;
                    } else {
                        oneTypeNum = it.GetInt("num");
                    }
                }
            }
            // cardBigTypeNum counts the kicker entries taken, cardBigType is the rank of the last
            // triple in the current run, cardBigTypeNumCurrect is the run length, and clickNumExc
            // marks that a bomb was met. This branch does not use clickNum, and selectCards.num
            // here counts the entries in the list.
            var cardBigTypeNum = 0;//类型根本没有的找大的
            var cardBigType=0;
            var cardBigTypeNumCurrect = 0;
            var clickNumExc = false;
            foreach (HashtableEx it in playerHandsPokers) {
                if (playerHandsPokers.Contains(it)) {
                    // Rank 2 never joins the airplane, either as a triple or as a kicker.
                    if(it.GetInt("type") == 2)
                    {
                        continue;
                    }
                    if(it.GetInt("type") > threeType && it.GetInt("num")==3)
                    {
                        // Once the run holds threeNum triples, further higher triples are skipped
                        // outright and are not used as kickers either.
                        if(cardBigTypeNumCurrect == threeNum)
                        {
                            continue;
                        }
                        if(cardBigType == 0)
                        {
                            cardBigType = it.GetInt("type");
                            cardBigTypeNumCurrect++;
                            ///类型没有重复
                            HashtableEx a1 = new HashtableEx();
                            a1["type"] = it.GetInt("type");
                            a1["num"] = it.GetInt("num");
                            selectCards.hashtableExArrayList.Add(a1);
                            selectCards.num = selectCards.num+1;
                            continue;
                        }
                        else
                        {
                            // A gap in the run of triples takes that run's triples out (kickers stay),
                            // and the triple at the gap starts a new run.
                            if(cardBigType + 1 != it.GetInt("type"))
                            {//不连王牌替换
                                // Walks backwards so RemoveAt does not shift entries still to be
                                // visited. Only entries with num 3, the run's triples, are
                                // removed.
                                for(int i = selectCards.hashtableExArrayList.Count - 1; i >= 0; i--)
                                {
                                    if (((HashtableEx)selectCards.hashtableExArrayList[i]).GetInt("num") == 3)
                                    {
                                        selectCards.hashtableExArrayList.RemoveAt(i);
                                        selectCards.num = selectCards.num - 1;
                                    }
                                }
                                cardBigType = it.GetInt("type");
                                cardBigTypeNumCurrect = 1;
                                HashtableEx a1 = new HashtableEx();
                                a1["type"] = it.GetInt("type");
                                a1["num"] = it.GetInt("num");
                                selectCards.hashtableExArrayList.Add(a1);
                                selectCards.num = selectCards.num + 1;
                                continue;
                            }
                            else
                            {
                                cardBigTypeNumCurrect++;
                                cardBigType = it.GetInt("type");
                                HashtableEx a1 = new HashtableEx();
                                a1["type"] = it.GetInt("type");
                                a1["num"] = it.GetInt("num");
                                selectCards.hashtableExArrayList.Add(a1);
                                selectCards.num=selectCards.num + 1;
                                // Stops once both the run and the kickers are complete.
                                if (cardBigTypeNum == threeNum && cardBigTypeNumCurrect == threeNum)
                                {
                                    break;
                                }
                                continue;
                            }

                        }
                    }

                    //总之不能吧3带1中的一个当做从炸弹出来的把
                    if (it.GetInt("num") == 4 || (it.GetInt("type") == 1 && it.GetInt("num")==3))
                    {
                        // With bombs barred the scan stops here, and because the counts are not
                        // yet complete the result is cleared below.
                        if(boomCannotPlay)
                        {
                            break;
                        }
                        //炸弹也加入进来
                        HashtableEx a1 = new HashtableEx();
                        a1["type"] = it.GetInt("type");
                        a1["num"] = it.GetInt("num");
                        selectCards.hashtableExArrayList.Add(a1);
                        selectCards.num = 1;
                        // Setting clickNumExc clears this bomb below, which leaves num 0, so the
                        // general bomb search at the end makes the suggestion, with clickNum
                        // applied.
                        clickNumExc = true;
                        break;
                    }
                    //类型完全没有的找全牌（不能少一张）
                    if(it.GetInt("num") >= oneTypeNum && it.GetInt("type") != 2) { //单顺中不能有2


                    
                        // A kicker takes oneTypeNum cards from any non-2 entry holding at least
                        // that many, lower triples included. After threeNum kickers, further
                        // entries are skipped.
                        if (cardBigTypeNum == threeNum)
                        {
                            continue;
                        }

                        HashtableEx a1 = new HashtableEx();
                        a1["type"] = it.GetInt("type");
                        a1["num"] = oneTypeNum;
                        selectCards.hashtableExArrayList.Add(a1);
                        selectCards.num=selectCards.num + 1;
                        cardBigTypeNum = cardBigTypeNum + 1;
                    }
                    
                    if (cardBigTypeNum == threeNum && cardBigTypeNumCurrect == threeNum)
                    {
                        break;
                    }
                }
            }
            // The result is kept only if a run of exactly threeNum consecutive triples and
            // threeNum kicker entries were found and no bomb was met. Otherwise the list becomes
            // null and num 0.
            if (clickNumExc || (!(cardBigTypeNum == threeNum && cardBigTypeNumCurrect== threeNum)))
            {
                selectCards.hashtableExArrayList = null;
                selectCards.num = 0;
            }
        }
        else if (cardType == PlayOutCardJudge.CardType.PLAY_CARD_TYPE_DOUBLE_SHUN) {
            //二连
            var minCard = 0;
            // cardsNum is the number of entries in the played run, one per rank. minCard is the
            // raw rank of the first played entry.
            var cardsNum = playCards.Count;
            //假定最小的牌是方块3
            foreach (HashtableEx it in playCards) {
                if (playCards.Contains(it)) {
                    minCard = it.GetInt("type");
                    break;
                }
            }

            var cardsOne = new ArrayList();//单个的牌
            foreach(HashtableEx it in playerHandsPokers)
            {
                var num = it.GetInt("num");
                var type = it.GetInt("type");
                // Every rank with two or more cards becomes a pair candidate of num 2, so a triple
                // or a bomb can be broken up. Rank 1 is compared as 14 and rank 2 is left out,
                // while the stored type stays raw.
                if(num > 1)
                {
                    HashtableEx a1 = new HashtableEx();
                    a1["type"] = type;
                    a1["num"] = 2;

                    type = type == 1 ? 14 : type;
                    if (type == 2) { continue; }
                    if(type > minCard)
                    {
                        cardsOne.Add(a1);
                    }
                }
            }

            for (int i = 0; i < cardsOne.Count; i++)
            {
                var thisType = ((HashtableEx)cardsOne[i]).GetInt("type");
                // A window of cardsNum candidates starting at i is accepted when its first and
                // last ranks differ by exactly cardsNum - 1; only the two ends are checked. With
                // cardsNum 3, candidates 6, 7 and 8 give 8 - 6 = 2 and match.
                if (thisType > minCard && (i + (cardsNum - 1)) < cardsOne.Count)
                {
                    var lastType = ((HashtableEx)cardsOne[i + (cardsNum - 1)]).GetInt("type");
                    lastType = lastType == 1 ? 14 : (lastType == 2 ? 15 : lastType);
                    if (lastType - thisType == cardsNum - 1)
                    {
                        // clickNum skips that many matching windows, and each start position
                        // counts once.
                        if (clickNum > isSame)
                        {
                            isSame++;
                            continue;
                        }
                        for (int j = i; j < i+cardsNum; j++)
                        {
                            HashtableEx a1 = new HashtableEx();

                            a1["type"] = ((HashtableEx)cardsOne[j]).GetInt("type");
                            a1["num"] = 2;
                            if(selectCards.hashtableExArrayList==null)
                            {
                                selectCards.hashtableExArrayList = new ArrayList();
                            }
                            selectCards.hashtableExArrayList.Add(a1);
                            selectCards.num = selectCards.num + 1;
                        }
                        break;
                    }
                }
            }
        }
        else if (cardType == PlayOutCardJudge.CardType.PLAY_CARD_TYPE_SINGLE_SHUN) {
            //单顺
            var minCard = 0;
            var cardsNum = playCards.Count;
            //假定最小的牌是方块3
            foreach (HashtableEx it in playCards) {
                if (playCards.Contains(it)) {
                    minCard = it.GetInt("type");
                    break;
                }
            }

            // Same search as the pair run, taking one card per rank from any entry that still has
            // cards.
            var cardsOne = new ArrayList();//单个的牌
            foreach (HashtableEx it in playerHandsPokers) {
                var num = it.GetInt("num");
                var type = it.GetInt("type");
                if (num > 0) {
                    HashtableEx a1 = new HashtableEx();
                    a1["type"] = type;
                    a1["num"] = 1;

                    type = type == 1 ? 14 : type;
                    if (type == 2) { continue; }
                    if (type > minCard) {
                        cardsOne.Add(a1);
                    }
                }
            }

            for (int i = 0; i < cardsOne.Count; i++) {
                var thisType = ((HashtableEx)cardsOne[i]).GetInt("type");
                if (thisType > minCard && (i + (cardsNum - 1)) < cardsOne.Count) {
                    var lastType = ((HashtableEx)cardsOne[i + (cardsNum - 1)]).GetInt("type");
                    // Only the last rank is remapped here, so a run may end on rank 1, compared as
                    // 14.
                    lastType = lastType == 1 ? 14 : (lastType == 2 ? 15 : lastType);
                    if (lastType - thisType == cardsNum - 1) {
                        if (clickNum > isSame) {
                            isSame++;
                            continue;
                        }
                        for (int j = i; j < i + cardsNum; j++) {
                            HashtableEx a1 = new HashtableEx();

                            a1["type"] = ((HashtableEx)cardsOne[j]).GetInt("type");
                            a1["num"] = 1;
                            if (selectCards.hashtableExArrayList == null) {
                                selectCards.hashtableExArrayList = new ArrayList();
                            }
                            selectCards.hashtableExArrayList.Add(a1);
                            selectCards.num = selectCards.num + 1;
                        }
                        break;
                    }
                }
            }
        }
        // General bomb search for every pattern except a bomb, reached whenever the branch above
        // left num at 0.
        if (selectCards.num == 0 &&
            cardType != PlayOutCardJudge.CardType.PLAY_CARD_TYPE_BOMB) {
            //如果没有找到就笼统的找炸弹
            if (boomCannotPlay)
            {
                return selectCards;
            }
            foreach (HashtableEx it2 in playerHandsPokers) {
                if (playerHandsPokers.Contains(it2)) {

                    //检查炸弹
                    if (it2.GetInt("num") == 4 || (it2.GetInt("type") == 1 && it2.GetInt("num") == 3)) {
                        // isSame carries over from the branch above, so candidates already skipped
                        // there count toward clickNum here.
                        if (clickNum > isSame) {
                            isSame++;
                            continue;
                        }
                        var k = it2.GetInt("type") == 1 && it2.GetInt("num") == 3 ? 3 : it2.GetInt("num");
                        HashtableEx a1 = new HashtableEx();
                        a1["type"] = it2.GetInt("type");
                        a1["num"] = k;
                        // The list can be null here because the airplane branch clears it.
                        if (selectCards.hashtableExArrayList == null) {
                            selectCards.hashtableExArrayList = new ArrayList();
                        }
                        selectCards.hashtableExArrayList.Add(a1);
                        selectCards.num = 1;
                        break;
                    }
                }
            }

        }
        return selectCards;
    }

    /// <summary>
    /// hashtableExArrayList holds the suggested entries with "type" and "num". num is 0 when there
    /// is no suggestion, 1 for single-entry answers, 2 for a triple with a kicker, and the entry
    /// count for runs and airplanes.
    /// </summary>
    public struct MyStruct
    {
        public ArrayList hashtableExArrayList;
        public int num;
    }
}
