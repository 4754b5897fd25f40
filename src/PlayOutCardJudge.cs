/*
 * Classifies a set of selected cards into a play pattern, and decides whether the set may be
 * played, whether it beats the previous play, and whether a player may pass. Each ArrayList
 * element is a HashtableEx whose "type" holds a rank and whose "num" holds how many cards of that
 * rank the entry stands for. checkCardType tries the pattern checks in a fixed order, and every
 * check reads the shared count GlobalDataScript.playerOutCardsHashtableNum rather than counting
 * entries. CheckIsCanEatCard and SelectCardsIsLegal build on that result, and the checkIsEat
 * helpers compare two plays of one type by the rank of a key entry. PlayerPassJudge uses the small
 * checkPokers and checkPlayerPokers helpers to refuse a pass and show a tip. Apart from the
 * singleton, no method writes a field of the class, so results depend only on the arguments and
 * GlobalDataScript's fields.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayOutCardJudge
{
    /// <summary>
    /// Set once by getInstance and then returned for every later call.
    /// </summary>
    private static PlayOutCardJudge _instance;

    /// <summary>
    /// Value returned by checkCardType. CardsOnLegal (0) is returned whenever no pattern matches,
    /// and callers treat it as an illegal play.
    /// </summary>
    public enum CardType
    {
        CardsOnLegal = 0,
        PLAY_CARD_TYPE_SINGLE_SHUN = 1,	//单顺类型
        PLAY_CARD_TYPE_DOUBLE_SHUN = 2, //双顺类型
        PLAY_CARD_TYPE_THREE_SHUN_BAND_ONE = 3,	//3个相连带1个,包括2个相连带2个,3个相连带2个的情况
        PLAY_CARD_TYPE_FOUR_BAND_TWO = 4,	//4个带2个类型
        PLAY_CARD_TYPE_THREE_BAND_ONE = 5,	//3个带1个类型
        PLAY_CARD_TYPE_BOMB = 6,			//是否包含炸弹
        PLAY_CARD_TYPE_DOUBLE_SUB = 7,	//一对类型
        PLAY_CARD_TYPE_SINGLE = 8,		//单张牌,不包括双鬼
    }
    CardType mjMark;

    public PlayOutCardJudge()
    {

    }

    /// <summary>
    /// The constructor is also public, so calling new gives a separate instance. No method keeps
    /// per-instance data, so both behave the same.
    /// </summary>
    public static PlayOutCardJudge getInstance()
    {
        if (_instance == null)
            _instance = new PlayOutCardJudge();

        return _instance;
    }

    /// <summary>
    /// 最后一张牌时，判断手中牌时候存在最大牌
    /// </summary>
    /// <param name="handCards"></param>
    public bool isBigInHandCards(ArrayList handCards, ArrayList selectedCards)
    {
        // Index 0 is read before Count is checked, so an empty selectedCards throws here on the
        // ArrayList indexer.
        HashtableEx hsExSlectCards = (HashtableEx)selectedCards[0];
        int selectedType = 0;
        int selectedNum = 0;
        selectedNum = hsExSlectCards.GetInt("num");
        // Only a single selected entry is accepted, and its count must equal
        // isTheNextPlayerBaoPaiNum. Otherwise the method returns false before looking at the hand.
        if (selectedCards.Count > 1)
            return false;
        //判断报牌是否一致
        if (GlobalDataScript.getInstance().isTheNextPlayerBaoPaiNum != selectedNum)
            return false;

        //暂时将1变为14，2变为15，方便排序规则  
        if (hsExSlectCards.GetInt("type") == 1)
            selectedType = 14;
        else if (hsExSlectCards.GetInt("type") ==2)
            selectedType = 15;
        else
            selectedType = hsExSlectCards.GetInt("type");

        // Becomes true if any hand entry has a higher remapped rank and at least as many cards as
        // the selection. Example: selected single K (type 13, num 1) against a hand holding one A:
        // 1 becomes 14, 14 > 13 and 1 >= 1, so true. A hand of only Q and J gives false.
        bool isBig = false;
        for (int i = 0; i < handCards.Count; i++)
        {
            int cardType = ((HashtableEx)handCards[i]).GetInt("type");
            if (cardType == 1)
                cardType = 14;
            else if ( cardType == 2)
                cardType = 15;
            int cardNum = ((HashtableEx)handCards[i]).GetInt("num");
            if (cardType == 1)
                cardType = 14;
            else if ( cardType == 2)
                cardType = 15;

            if (cardType > selectedType &&cardNum>=selectedNum)
            {
                isBig = true;
            }
        }

        return isBig;
        
    }

    /// <summary>
    /// 判断牌是否可以打出
    /// </summary>
    /// <param name="newCards"></param>
    /// <param name="oldCards"></param>
    /// <returns></returns>
    public bool CheckIsCanEatCard(ArrayList newCards, ArrayList oldCards)
    {
        // On a lead, nothing has to be beaten, so any pattern other than CardsOnLegal is accepted
        // and oldCards is ignored. A lead is when the last play was this player's own
        // (previoursOutCardIndex equals myIndex) or isFirstOutCard is set. checkCardType returns
        // CardsOnLegal for a null list, so a null selection still gives false here.
        if (GlobalDataScript.getInstance().previoursOutCardIndex == GlobalDataScript.getInstance().myIndex
            || GlobalDataScript.getInstance().isFirstOutCard)
        {
            bool isCan = false;
            PlayOutCardJudge.CardType cardType = checkCardType(newCards);
            if (cardType != CardType.CardsOnLegal)
                isCan = true;

            return isCan;
        }
        
        bool isEat = false;
        // Outside a lead both lists are needed, and a null on either side refuses the play.
        if (newCards == null || oldCards == null)
            return isEat;

        // Both classifications read the same GlobalDataScript.playerOutCardsHashtableNum, so the
        // count that gates the patterns of newCards also gates those of oldCards.
        PlayOutCardJudge.CardType oldType = checkCardType(oldCards);
        PlayOutCardJudge.CardType newType = checkCardType(newCards);
        // A bomb beats any non-bomb previous play, even one classified as CardsOnLegal. Otherwise
        // the types must match, and two CardsOnLegal plays reach the default branch and give
        // false.
        if (newType == CardType.PLAY_CARD_TYPE_BOMB && oldType != CardType.PLAY_CARD_TYPE_BOMB)
        {
            return true;
        }
        else if (oldType != newType)
            return false;
        else
        {
            // Straights of singles and straights of pairs share one comparison, as do singles and
            // pairs. Each helper compares only a key entry's rank, so it relies on checkCardType
            // having already fixed the shape.
            switch (oldType)
            {
                case CardType.PLAY_CARD_TYPE_SINGLE_SHUN:
                case CardType.PLAY_CARD_TYPE_DOUBLE_SHUN:
                    isEat = checkIsEatShun(newCards, oldCards);
                    break;
                case CardType.PLAY_CARD_TYPE_THREE_SHUN_BAND_ONE:
                    isEat = checkIsEatThreeShun(newCards, oldCards);
                    break;
                case CardType.PLAY_CARD_TYPE_FOUR_BAND_TWO:
                    isEat = checkIsEatFourBandTwo(newCards, oldCards);
                    break;
                case CardType.PLAY_CARD_TYPE_THREE_BAND_ONE:
                    isEat = checkIsEatThreeBandOne(newCards, oldCards);
                    break;
                case CardType.PLAY_CARD_TYPE_BOMB:
                    isEat = checkIsEatBomb(newCards, oldCards);
                    break;
                case CardType.PLAY_CARD_TYPE_SINGLE:
                case CardType.PLAY_CARD_TYPE_DOUBLE_SUB:
                    isEat = checkIsEatSingleOrDouble(newCards, oldCards);
                    break;
                default:
                    break;
            }
        }
        
        return isEat;
    }

    /// <summary>
    /// 选中牌后的一系列判断 是否符合规则
    /// </summary>
    /// <param name="playCards"></param>
    /// <returns></returns>
    public bool SelectCardsIsLegal(ArrayList playCards)
    {
        // Legal only when checkfristCard finds a type 3 entry with red set to 1 and checkCardType
        // then finds a pattern. A selection with no such entry is refused whatever its shape.
        bool istrue = false;
        PlayOutCardJudge.CardType cardType = PlayOutCardJudge.CardType.CardsOnLegal;

        if (checkfristCard(playCards))
        {
            cardType = checkCardType(playCards);
        }
        else
        {
            cardType = PlayOutCardJudge.CardType.CardsOnLegal;
        }

        if (cardType == CardType.CardsOnLegal)
        { 
            istrue = false;
        }
        else
        {
            istrue = true;
        }
        return istrue;
    }

    /// <summary>
    /// 判断牌组是否包含四大天王
    /// </summary>
    /// <param name="array"></param>
    /// <returns></returns>
    public bool PlayerCardsIsContainFour3(ArrayList array)
    {
        // Each element is cast to Hashtable and wrapped in a new HashtableEx, while the other
        // methods cast elements to HashtableEx directly. The result is true if any entry has type
        // 3 with num 4; the loop keeps going after a match, but the result stays true.
        bool isContainFour3 = false;
        for (int i = 0; i < array.Count; i++)
        {
            HashtableEx tempHashEx = new HashtableEx((Hashtable)array[i]);

            if (tempHashEx.GetInt("num") == 4 && tempHashEx.GetInt("type")==3)
            {
                isContainFour3 = true;
            }
        }

        return isContainFour3;
    }

    /// <summary>
    /// 判断牌型是否包含炸弹
    /// </summary>
    /// <param name="array"></param>
    /// <returns></returns>
    public bool PlayerCardsIsContainBoom(ArrayList array)
    {
        // A bomb here is any entry holding four cards, or type 1 holding three. The scan stops at
        // the first match.
        bool isContainBoom = false;
        for (int i = 0; i < array.Count; i++)
        {
            HashtableEx tempHashEx = (HashtableEx)array[i];
            if (tempHashEx.GetInt("num") == 4 || (tempHashEx.GetInt("num") == 3 && tempHashEx.GetInt("type") == 1))
            {
                isContainBoom = true;
                break;
            }
        }

        return isContainBoom;
    }

    /// <summary>
    /// 判断是不是只有一个单牌2
    /// </summary>
    /// <param name="array"></param>
    /// <returns></returns>
    public bool PlayerCardsIs2(ArrayList array)
    {
        bool isContain2 = false;
        // Only the entry count and type are checked, not num. So one entry of type 2 with num 2
        // also returns true, and an empty list returns false.
        if (array.Count == 1 && ((HashtableEx)array[0]).GetInt("type") == 2)
        {
            isContain2 = true;
        }

        return isContain2;
    }

    /// <summary>
    /// 玩家是否为第一次出牌
    /// </summary>
    /// <param name="playCards"></param>
    /// <returns></returns>
    bool checkfristCard(ArrayList playCards)
    {
        bool isFrist = false;
        // A shared count below 1 rejects at once. Otherwise the result is true as soon as one
        // entry has type 3, at least one card and red equal to 1; the rest of the selection is not
        // inspected.
        if (GlobalDataScript.playerOutCardsHashtableNum < 1)
        {
            isFrist = false;
            return isFrist;
        }
        for (int i = 0; i < playCards.Count; i++)
        {
            if (((HashtableEx)playCards[i]).GetInt("type") == 3
                && ((HashtableEx)playCards[i]).GetInt("num") > 0
                && ((HashtableEx)playCards[i]).GetInt("red") == 1)
            {
                isFrist = true;
                break;
            }
        }
        return isFrist;
    }

    /// <summary>
    /// 判断手中牌是不是提示k必须打出
    /// </summary>
    /// <param name="playCards"></param>
    int checkPokersIsK(ArrayList playCards)
    {
        int pokerNum = 0;
        // Returns the card count of a previous play made of one type 13 entry, else 0.
        // PlayerPassJudge acts only on 1 or 2 and uses the value to choose the single-A or
        // pair-of-A message.
        if (playCards != null && playCards.Count == 1 && ((HashtableEx)playCards[0]).GetInt("type") == 13 && ((HashtableEx)playCards[0]).GetInt("num") > 0)
        {
            pokerNum = ((HashtableEx)playCards[0]).GetInt("num");
        }
        return pokerNum;
    }

    /// <summary>
    /// 判断手中牌是不是提示A必须打出
    /// </summary>
    /// <param name="playCards"></param>
    int checkPokersIsA(ArrayList playCards)
    {
        int pokerNum = 0;
        // Same shape as checkPokersIsK, for one type 1 entry. PlayerPassJudge acts only when this
        // returns 1.
        if (playCards != null && playCards.Count == 1 && ((HashtableEx)playCards[0]).GetInt("type") == 1 && ((HashtableEx)playCards[0]).GetInt("num") > 0)
        {
            pokerNum = ((HashtableEx)playCards[0]).GetInt("num");
        }
        return pokerNum;
    }

    /// <summary>
    /// 判断手中牌是不是提示对2必须打出
    /// </summary>
    /// <param name="playCards"></param>
    int checkPokersIsOne2(ArrayList playCards)
    {
        int pokerNum = 0;
        // Same shape, for one type 2 entry. Again, PlayerPassJudge acts only on a result of 1.
        if (playCards != null && playCards.Count == 1 && ((HashtableEx)playCards[0]).GetInt("type") == 2 && ((HashtableEx)playCards[0]).GetInt("num") > 0)
        {
            pokerNum = ((HashtableEx)playCards[0]).GetInt("num");
        }
        return pokerNum;
    }

    /// <summary>
    /// 判断手中牌是否拥有A
    /// </summary>
    /// <param name="handsCard"></param>
    bool checkPlayerPokersIsOneA(ArrayList handsCard, int numCard = 0)
    {
        bool isHaveOneA = false;
        // A numCard of 0 is read as 1. The loop stops at the first type 1 entry holding at least
        // numCard cards and returns false if that entry holds exactly three, which is the count
        // checkIsBombType treats as a type 1 bomb. Example: numCard 2 gives true with A×2, false
        // with A×3, and false with a single A.
        if (numCard == 0)
            numCard = 1;
        if (handsCard != null)
        {
            for (int i = 0; i < handsCard.Count; i++)
            {
                if (((HashtableEx)handsCard[i]).GetInt("type") == 1
                    && ((HashtableEx)handsCard[i]).GetInt("num") >= numCard)
                {
                    if (((HashtableEx)handsCard[i]).GetInt("num") == 3)
                    {
                        isHaveOneA = false;
                    }
                    else
                    {
                        isHaveOneA = true;
                    }
                    break;
                }
            }
        }
        return isHaveOneA;
    }

    /// <summary>
    /// 判断手中牌是否拥有对2
    /// </summary>
    /// <param name="handsCard"></param>
    bool checkPlayerPokersIsOne2(ArrayList handsCard, int numCard = 0)
    {
        // A numCard of 0 is read as 1. The result is true once any type 2 entry holds at least
        // numCard cards; unlike the A check, holding three still counts.
        bool isHaveOne2 = false;
        if (numCard == 0)
            numCard = 1;
        if (handsCard != null)
        {
            for (int i = 0; i < handsCard.Count; i++)
            {
                if (((HashtableEx)handsCard[i]).GetInt("type") == 2
                    && ((HashtableEx)handsCard[i]).GetInt("num") >= numCard)
                {
                    isHaveOne2 = true;
                    break;
                }
            }
        }
        return isHaveOne2;
    }

    /// <summary>
    /// 判断手中牌是否拥有炸弹
    /// </summary>
    /// <param name="handsCard"></param>
    bool checkPlayerPokersIsBomb(ArrayList handsCard)
    {
        // Uses the same bomb rule as PlayerCardsIsContainBoom, but scans the whole list without
        // stopping. A null list gives false.
        bool isHaveBomb = false;
        if (handsCard != null)
        {
            for (int i = 0; i < handsCard.Count; i++)
            {
                if (((HashtableEx)handsCard[i]).GetInt("num") == 4
                    || (((HashtableEx)handsCard[i]).GetInt("type") == 1
                    && ((HashtableEx)handsCard[i]).GetInt("num") == 3))
                {
                    isHaveBomb = true;
                }
            }
        }
        return isHaveBomb;
    }

    /// <summary>
    /// 判断牌是否是单张顺子类型 
    /// </summary>
    /// <param name="playCards"></param>
    /// <returns></returns>
    bool checkIsSingleShunType(ArrayList playCards)
    {
        // Needs a shared count of at least five, and every entry must hold exactly one card. Each
        // entry's type must be one more than the previous entry's, with type 1 read as 14 so A can
        // follow K, so entries must come in ascending order. Example: types 10, 11, 12, 13, 1
        // pass, since 1 becomes 14 = 13 + 1; types 3, 4, 6 fail at 6. The typed foreach throws if
        // an element is not a HashtableEx.
        if (playCards == null || GlobalDataScript.playerOutCardsHashtableNum < 5)
        {
            return false;
        }

        bool isSingleCardType = true;
        int tempType = 0;
        int tempIndex = 0;
        foreach (HashtableEx item in playCards)
        {
            if (item.GetInt("num") == 2 || item.GetInt("num") > 1)
            {
                isSingleCardType = false;
                break;
            }
            if (tempIndex == 0)
            {
                tempIndex++;
                tempType = item.GetInt("type");
            }
            else
            {
                int tempNum = item.GetInt("type");
                if (tempNum == 1)
                {
                    tempNum = 14;
                }
                if (tempType + 1 != tempNum || item.GetInt("num") != 1)
                {
                    isSingleCardType = false;
                    break;
                }
                else
                {
                    // The raw type is stored back, so an entry after an A passes only if it has
                    // type 2.
                    tempType = item.GetInt("type");
                }
            }
        }
        return isSingleCardType;
    }

    /// <summary>
    /// 判断牌是否是双张顺子类型 
    /// </summary>
    /// <param name="playCards"></param>
    /// <returns></returns>
    bool checkIsDoubleShunType(ArrayList playCards)
    {
        // Needs an even shared count of at least four and at least two entries. No entry may be
        // type 2 or hold more than two cards. Every entry after the first must hold exactly two
        // and be one rank above the previous one, with type 1 read as 14. Example: 5×2, 6×2, 7×2
        // passes; 5×2, 7×2 fails on the gap.
        if (playCards == null || GlobalDataScript.playerOutCardsHashtableNum < 4 ||
           GlobalDataScript.playerOutCardsHashtableNum % 2 != 0)
        {
            return false;
        }

        if (playCards.Count < 2)
        {
            return false;
        }

        bool isDoubleCardType = true;
        int tempType = 0;
        int tempIndex = 0;
        foreach (HashtableEx item in playCards)
        {
            if (!playCards.Contains(item))
                continue;
            if (item.GetInt("type") == 2 || item.GetInt("num") > 2)
            {
                isDoubleCardType = false;
                break;
            }
            if (tempIndex == 0)
            {
                tempIndex++;
                tempType = item.GetInt("type");
            }
            else
            {
                int tempNum = item.GetInt("type");
                if (tempNum == 1)
                {
                    tempNum = 14;
                }
                if (tempType + 1 != tempNum || item.GetInt("num") != 2)
                {
                    isDoubleCardType = false;
                    break;
                }
                else
                {
                    tempType = item.GetInt("type");
                }
            }
        }

        return isDoubleCardType;
    }

    /// <summary>
    /// 判断牌是否是三顺带牌
    /// </summary>
    /// <param name="playCards"></param>
    /// <returns></returns>
    bool checkIsThreeShunBandType(ArrayList playCards)
    {
        // Counts triples and the attached singles and pairs, all by entry rather than by card. The
        // scan ends and all counts are zeroed on any type 2 entry, a type 1 triple, an entry
        // holding four, or a triple that is not one raw rank above the previous triple.
        bool isThreeShunBandType = false;
        if (playCards == null && GlobalDataScript.playerOutCardsHashtableNum < 8)
        {
            return isThreeShunBandType;
        }

        int tempNumSingle = 0;
        int tempThreeCardsCount = 0;
        int tempSingleCardsCount = 0;//所带单牌数量
        int tempDoubleCardsCount = 0;//所带对牌数量
        int tempType = 0;
        foreach (HashtableEx item in playCards)
        {
            if (!playCards.Contains(item))
                continue;
            int tempCardColor = item.GetInt("type");
            int tempCardNum = item.GetInt("num");

            if (tempCardColor == 2 || (tempCardColor == 1 && tempCardNum == 3))//去除所带牌中含2的情况
            {
                tempThreeCardsCount = 0;
                tempSingleCardsCount = 0;
                tempDoubleCardsCount = 0;
                break;
            }

            // tempNumSingle marks that the first triple has been seen, so later triples go to the
            // adjacency check against tempType.
            if (tempCardNum == 3 && tempNumSingle == 0)//3个相连的牌
            {
                tempNumSingle = 1;
                tempThreeCardsCount = 1;
                tempType = tempCardColor;
            }
            else if (tempCardNum == 3)
            {
                if (tempType + 1 != tempCardColor)
                {
                    tempThreeCardsCount = 0;
                    tempSingleCardsCount = 0;
                    tempDoubleCardsCount = 0;
                    break;
                }

                tempType = tempCardColor;
                tempThreeCardsCount++;
            }
            else if (tempCardNum == 1)//所带单牌部分
            {
                tempSingleCardsCount++;
            }
            else if (tempCardNum == 2)//所带对子
            {
                tempDoubleCardsCount++;
            }
            else
            {
                tempThreeCardsCount = 0;
                tempSingleCardsCount = 0;
                tempDoubleCardsCount = 0;
                break;
            }
        }
        // Matches with at least two triples and one of two attachments: exactly as many single
        // entries as triples with no pairs, or as many pair entries as triples with no singles.
        // Example: 7×3, 8×3, 4×1, 9×1 gives 2 triples and 2 singles, so true. 7×3, 8×3, 4×2 gives
        // 2 triples and 1 pair, so false.
        if (tempThreeCardsCount > 1)
        {
            if (tempThreeCardsCount == tempSingleCardsCount && tempDoubleCardsCount == 0 || tempThreeCardsCount == tempDoubleCardsCount && tempSingleCardsCount == 0)
            {
                isThreeShunBandType = true;
            }
        }

        return isThreeShunBandType;
    }

    /// <summary>
    /// 判断牌是否是四张带两张
    /// </summary>
    /// <param name="playCards"></param>
    /// <returns></returns>
    bool checkIsFourBandOneType(ArrayList playCards)
    {
        // Accepts only a shared count of 6 or 8 and exactly three entries.
        if (playCards == null || GlobalDataScript.playerOutCardsHashtableNum < 6 || GlobalDataScript.playerOutCardsHashtableNum > 8 ||
            GlobalDataScript.playerOutCardsHashtableNum % 2 != 0)
        {
            return false;
        }

        if (playCards.Count != 3)
        {
            return false;
        }

        bool isFourBandOneType = false;
        int tempType = 0; //记录牌的类型
        int tempNum = 0;  //记录牌的张数
        int tempFirst = 0;//记录第一次牌的数量
        foreach (HashtableEx item in playCards)
        {
            if (!playCards.Contains(item))
                continue;

            // An entry is rejected outright if it is type 2 with fewer than four cards, holds
            // exactly three, or holds more than four.
            if (item.GetInt("type") == 2 && item.GetInt("num") < 4 || item.GetInt("num") > 4 || item.GetInt("num") == 3)//去除所带牌中含2的情况
            {
                return false;
            }

            // The first entry with fewer than four cards sets the reference type and count. A four
            // that comes first falls to the else branch instead.
            if (tempFirst == 0 && item.GetInt("num") < 4)
            {
                tempType = item.GetInt("type");
                tempNum = item.GetInt("num");
                tempFirst++;
            }
            else
            {
                //所带的牌只能为1对(必须相同)或了两个相同的牌，而不能为两个不同的单张或除了显示的4张牌还有其他牌等
                if (item.GetInt("num") != 4)
                {
                    // A later non-four entry fails if it has the reference type, a different
                    // count, or more than two cards. Example: 9×4, 5×1, 6×1 (count 6) passes, as
                    // does 9×4, 5×2, 6×2 (count 8).
                    if (item.GetInt("type") == tempType || item.GetInt("num") != tempNum || item.GetInt("num") > 2)
                    {
                        isFourBandOneType = false;
                        break;
                    }
                }
                // The first four sets the result to true, and a second four clears it and ends the
                // scan.
                if (item.GetInt("num") == 4 && !isFourBandOneType)
                {
                    isFourBandOneType = true;
                }
                else if (item.GetInt("num") == 4)
                {
                    isFourBandOneType = false;
                    break;
                }
            }
        }

        return isFourBandOneType;
    }

    /// <summary>
    /// 判断牌是否是三张带两张
    /// </summary>
    /// <param name="playCards"></param>
    /// <returns></returns>
    bool checkIsThreeBandOneType(ArrayList playCards)
    {
        // Accepts a shared count of 4 or 5 with exactly two entries: one triple and one entry of
        // one or two cards, in either order.
        if (playCards == null || GlobalDataScript.playerOutCardsHashtableNum < 4 || GlobalDataScript.playerOutCardsHashtableNum > 5)
        {
            return false;
        }

        if (playCards.Count != 2)
        {
            return false;
        }

        bool isThreeBandOneType = false;

        bool isFirstOne = false;
        bool isFirstThree = false;
        foreach (HashtableEx item in playCards)
        {
            if (!playCards.Contains(item))
                continue;
            int cardType = item.GetInt("type");
            int cardNum = item.GetInt("num");

            // Type 2 entries, a type 1 triple and any entry above three cards reject. Example: 8×3
            // with 4×1 (count 4) or with 4×2 (count 5) passes; 8×3 with 2×1 fails on the type 2.
            if (cardType == 2 || cardNum > 3 ||
                (cardType == 1 && cardNum == 3))
            {
                isThreeBandOneType = false;
                break;
            }

            if (isFirstOne && isFirstThree)
            {
                isThreeBandOneType = false;
                break;
            }

            if (cardNum < 3 && cardNum > 0)
            {
                isFirstOne = true;
            }
            else if (cardNum == 3 && !isThreeBandOneType)
            {
                isFirstThree = true;
                isThreeBandOneType = true;
            }
            else if (cardNum == 3)
            {
                isThreeBandOneType = false;
                break;
            }
        }
        return isThreeBandOneType;
    }

    /// <summary>
    /// 判断牌是否是炸弹类型
    /// </summary>
    /// <param name="playCards"></param>
    /// <returns></returns>
    bool checkIsBombType(ArrayList playCards)
    {
        // Requires a shared count of at most four and exactly one entry; checkCardType also
        // requires the count to be above two.
        if (playCards == null || GlobalDataScript.playerOutCardsHashtableNum > 4)
        {
            return false;
        }

        if (playCards.Count != 1)
        {
            return false;
        }

        bool isBombType = false;
        bool isHaveBomb = false;
        foreach (HashtableEx item in playCards)
        {
            if (!playCards.Contains(item))
                continue;
            if (item.GetInt("num") == 2 || item.GetInt("num") > 4)
            {
                isBombType = false;
                break;
            }
            if (isHaveBomb == true)
            {
                isBombType = false;
                break;
            }
            // The entry must hold four cards of any type except 1, or three of type 1. Example:
            // 9×4 and 1×3 are bombs; 1×4 and 9×3 are not.
            if ((item.GetInt("num") == 4 && item.GetInt("type") != 1) ||
                (item.GetInt("type") == 1 && item.GetInt("num") == 3))
            {
                isHaveBomb = true;
                isBombType = true;
            }
            else
            {
                continue;
            }
        }

        return isBombType;
    }

    /// <summary>
    /// 判断牌是否是一对类型
    /// </summary>
    /// <param name="playCards"></param>
    /// <returns></returns>
    bool checkIsDoubleSubType(ArrayList playCards)
    {
        // Needs a shared count of exactly two and exactly one entry, which must hold two cards.
        // Its type is not checked, so a pair of 2s qualifies.
        if (playCards == null || GlobalDataScript.playerOutCardsHashtableNum != 2)
        {
            return false;
        }

        if (playCards.Count != 1)
        {
            return false;
        }

        bool isDoubleSubType = false;

        bool isFirstDouble = false;
        foreach (HashtableEx item in playCards)
        {
            if (!playCards.Contains(item))
                continue;
            if (isFirstDouble)
            {
                isDoubleSubType = false;
                break;
            }
            else
            {
                isFirstDouble = true;
            }
            if (item.GetInt("num") == 2)
            {
                isDoubleSubType = true;
            }
        }
        return isDoubleSubType;
    }

    /// <summary>
    /// 判断牌是否是单张类型
    /// </summary>
    /// <param name="playCards"></param>
    /// <returns></returns>
    bool checkIsSingleCardType(ArrayList playCards)
    {
        // Same shape as checkIsDoubleSubType, for one entry holding one card.
        if (playCards == null || GlobalDataScript.playerOutCardsHashtableNum != 1)
        {
            return false;
        }

        if (playCards.Count != 1)
        {
            return false;
        }

        bool isSingleCardType = false;

        bool isFirstSingle = false;

        foreach (HashtableEx item in playCards)
        {
            if (!playCards.Contains(item))
                continue;
            if (isFirstSingle)
            {
                isSingleCardType = false;
                break;
            }
            else
            {
                isFirstSingle = true;
            }
            if (item.GetInt("num") == 1)
            {
                isSingleCardType = true;
            }
        }

        return isSingleCardType;
    }

    /// <summary>
    /// 判断牌是否是能大过前一手牌(同为顺子类型)
    /// </summary>
    /// <param name="newCards"></param>
    /// <param name="oldCards"></param>
    /// <returns></returns>
    bool checkIsEatShun(ArrayList newCards, ArrayList oldCards)
    {
        // The current and previous counts in GlobalDataScript must match, so both straights have
        // the same length. The method compares the raw type of each list's first entry, which the
        // type checks require to be the lowest rank. Example: old 3 to 7, new 4 to 8 gives 4 > 3,
        // so true.
        if (newCards == null || oldCards == null || GlobalDataScript.playerOutCardsHashtableNum != GlobalDataScript.playerPrevioursOutCardsHashtableNum)
        {
            return false;
        }

        ArrayList tempNewCards = new ArrayList();
        ArrayList tempOldCards = new ArrayList();

        bool isCanEatCard = false;
        foreach (HashtableEx item in newCards)
        {
            if (!newCards.Contains(item))
                continue;
            tempNewCards.Add(item);
            break;
        }
        foreach (HashtableEx item in oldCards)
        {
            if (!oldCards.Contains(item))
                continue;
            tempOldCards.Add(item);
            break;
        }
        if (tempNewCards.Count > 0 && tempOldCards.Count > 0 && ((HashtableEx)tempNewCards[0]).GetInt("type") > ((HashtableEx)tempOldCards[0]).GetInt("type") && ((HashtableEx)tempOldCards[0]).GetInt("num") == ((HashtableEx)tempOldCards[0]).GetInt("num"))
        {
            isCanEatCard = true;
        }
        return isCanEatCard;
    }

    /// <summary>
    /// 判断牌是否是能大过前一手牌(同为3个相连带2个牌类型)
    /// </summary>
    /// <param name="newCards"></param>
    /// <param name="oldCards"></param>
    /// <returns></returns>
    bool checkIsEatThreeShun(ArrayList newCards, ArrayList oldCards)
    {
        // Both counts must match. The loops do not break, so each side keeps the type of its last
        // triple entry, which for an ascending run is the highest triple. Example: old 7×3, 8×3
        // keeps 8 and new 9×3, 10×3 keeps 10, so 10 > 8 gives true. A side with no triple keeps 0.
        bool isCanEatCard = false;
        if (newCards == null || oldCards == null || GlobalDataScript.playerOutCardsHashtableNum != GlobalDataScript.playerPrevioursOutCardsHashtableNum)
        {
            return isCanEatCard;
        }

        int tempNewBegin = 0;
        int tempOldBegin = 0;

        foreach (HashtableEx item in newCards)
        {
            if (!newCards.Contains(item))
                continue;
            if (item.GetInt("num") == 3)
                tempNewBegin = item.GetInt("type");
        }

        foreach (HashtableEx item in oldCards)
        {
            if (!oldCards.Contains(item))
                continue;
            if (item.GetInt("num") == 3)
            {
                tempOldBegin = item.GetInt("type");
            }
        }

        if (tempNewBegin > tempOldBegin)
        {
            isCanEatCard = true;
        }

        return isCanEatCard;
    }

    /// <summary>
    /// 判断牌是否是能大过前一手牌(同为四张带两张)
    /// </summary>
    /// <param name="newCards"></param>
    /// <param name="oldCards"></param>
    /// <returns></returns>
    bool checkIsEatFourBandTwo(ArrayList newCards, ArrayList oldCards)
    {
        // With equal counts, compares the raw type of the first four-card entry on each side, and
        // the new play wins only when strictly higher. Example: old 9×4 with two singles against
        // new 10×4 with two singles gives true. If either side has no four, the result is false.
        if (newCards == null || oldCards == null || GlobalDataScript.playerOutCardsHashtableNum != GlobalDataScript.playerPrevioursOutCardsHashtableNum)
        {
            return false;
        }

        ArrayList newCardSet = new ArrayList();
        ArrayList oldCardSet = new ArrayList();

        bool isCanEatCard = false;

        foreach (HashtableEx item in newCards)
        {
            if (!newCards.Contains(item))
                continue;
            if (item.GetInt("num") == 4)
            {
                newCardSet.Add(item);
                break;
            }
        }

        foreach (HashtableEx item in oldCards)
        {
            if (!oldCards.Contains(item))
                continue;
            if (item.GetInt("num") == 4)
            {
                oldCardSet.Add(item);
                break;
            }
        }

        if (newCardSet.Count > 0 && oldCardSet.Count > 0 && newCardSet != null && oldCardSet != null && ((HashtableEx)newCardSet[0]).GetInt("type") > ((HashtableEx)oldCardSet[0]).GetInt("type"))
        {
            isCanEatCard = true;
        }
        return isCanEatCard;
    }

    /// <summary>
    /// 判断牌是否是能大过前一手牌(同为三张带一张)
    /// </summary>
    /// <param name="newCards"></param>
    /// <param name="oldCards"></param>
    /// <returns></returns>
    bool checkIsEatThreeBandOne(ArrayList newCards, ArrayList oldCards)
    {
        // Same comparison, on the first triple entry. Example: old 8×3 + 4×1 against new 10×3 +
        // 5×1 gives 10 > 8, true; equal triples give false.
        if (newCards == null || oldCards == null || GlobalDataScript.playerOutCardsHashtableNum != GlobalDataScript.playerPrevioursOutCardsHashtableNum)
        {
            return false;
        }

        ArrayList newCardSet = new ArrayList();
        ArrayList oldCardSet = new ArrayList();

        bool isCanEatCard = false;

        foreach (HashtableEx item in newCards)
        {
            if (!newCards.Contains(item))
                continue;
            if (item.GetInt("num") == 3)
            {
                newCardSet.Add(item);
                break;
            }
        }

        foreach (HashtableEx item in oldCards)
        {
            if (!oldCards.Contains(item))
                continue;
            if (item.GetInt("num") == 3)
            {
                oldCardSet.Add(item);
                break;
            }
        }

        if (newCardSet.Count > 0 && oldCardSet.Count > 0 && newCardSet != null && oldCardSet != null && ((HashtableEx)newCardSet[0]).GetInt("type") > ((HashtableEx)oldCardSet[0]).GetInt("type"))
        {
            isCanEatCard = true;
        }
        return isCanEatCard;
    }

    /// <summary>
    /// 判断牌是否是炸弹类型(同为炸弹)
    /// </summary>
    /// <param name="newCards"></param>
    /// <param name="oldCards"></param>
    /// <returns></returns>
    bool checkIsEatBomb(ArrayList newCards, ArrayList oldCards)
    {
        // No equal-count check is made here. The method takes the first bomb entry on each side
        // and reads type 1 as 14. Nothing beats an old bomb of type 3. Example: old 9×4 against
        // new 1×3 gives 14 > 9, true; old 3×4 against 1×3 gives false.
        if (newCards == null || oldCards == null)
        {
            return false;
        }

        ArrayList newBombCardSet = new ArrayList();
        ArrayList oldBombCardSet = new ArrayList();

        bool isCanEatCard = false;

        foreach (HashtableEx item in newCards)
        {
            if (!newCards.Contains(item))
                continue;
            if (item.GetInt("num") == 4 || (item.GetInt("type") == 1 && item.GetInt("num") == 3))
            {
                newBombCardSet.Add(item);
                break;
            }
        }

        foreach (HashtableEx item in oldCards)
        {
            if (!oldCards.Contains(item))
                continue;
            if (item.GetInt("num") == 4 || (item.GetInt("type") == 1 && item.GetInt("num") == 3))
            {
                oldBombCardSet.Add(item);
                break;
            }
        }

        if (newBombCardSet != null && oldBombCardSet != null && newBombCardSet.Count > 0 && oldBombCardSet.Count > 0)
        {
            int tempType1 = ((HashtableEx)newBombCardSet[0]).GetInt("type") == 1 ? 14 : ((HashtableEx)newBombCardSet[0]).GetInt("type");
            int tempType2 = ((HashtableEx)oldBombCardSet[0]).GetInt("type") == 1 ? 14 : ((HashtableEx)oldBombCardSet[0]).GetInt("type");
            if (tempType2 == 3)
            {
                isCanEatCard = false;
            }
            else if (tempType1 > tempType2)
            {
                isCanEatCard = true;
            }
        }

        return isCanEatCard;
    }

    /// <summary>
    /// 判断牌是否能大过前一手牌(同为单张或一对类型)
    /// </summary>
    /// <param name="newCards"></param>
    /// <param name="oldCards"></param>
    /// <returns></returns>
    bool checkIsEatSingleOrDouble(ArrayList newCards, ArrayList oldCards)
    {
        // With equal counts, compares the first entry of each side with A as 14 and 2 as 15. The
        // new entry must rank higher and hold the same number of cards. Example: old single K (13)
        // against new single 2 (15) gives true; old pair of A (14) against new pair of K (13)
        // gives false.
        if (newCards == null || oldCards == null || GlobalDataScript.playerOutCardsHashtableNum != GlobalDataScript.playerPrevioursOutCardsHashtableNum)
        {
            return false;
        }

        ArrayList newCardPair = new ArrayList();
        ArrayList oldCardPair = new ArrayList();

        foreach (HashtableEx item in newCards)
        {
            if (!newCards.Contains(item))
                continue;
            newCardPair.Add(item);
            break;
        }

        foreach (HashtableEx item in oldCards)
        {
            if (!oldCards.Contains(item))
                continue;
            oldCardPair.Add(item);
            break;
        }

        if (newCardPair != null && oldCardPair != null && newCardPair.Count > 0 && oldCardPair.Count > 0)
        {
            int tempType1 = ((HashtableEx)newCardPair[0]).GetInt("type") == 1 ? 14 : ((HashtableEx)newCardPair[0]).GetInt("type") == 2 ? 15 : ((HashtableEx)newCardPair[0]).GetInt("type");
            int tempType2 = ((HashtableEx)oldCardPair[0]).GetInt("type") == 1 ? 14 : ((HashtableEx)oldCardPair[0]).GetInt("type") == 2 ? 15 : ((HashtableEx)oldCardPair[0]).GetInt("type");
            if (tempType1 > tempType2 && ((HashtableEx)newCardPair[0]).GetInt("num") == ((HashtableEx)oldCardPair[0]).GetInt("num"))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 判断出牌堆的牌类型
    /// </summary>
    /// <param name="playCards"></param>
    /// <returns></returns>
    public CardType checkCardType(ArrayList playCards)
    {
        // The checks run in a fixed order and the first match wins. Example: count 4 with one
        // entry 9×4 skips the single straight, fails the pair straight on entry count, and skips
        // the triple run and four-band ranges. It then fails three-band on entry count and matches
        // BOMB.
        CardType type = CardType.CardsOnLegal;
        //选择牌不符合的情况
        //1.选择牌为空
        //2.空牌可打
        if (playCards == null || GlobalDataScript.playerOutCardsHashtableNum < 1)
        {
            return type;
        }

        // Count 8 with 7×3, 8×3, 4×1, 9×1 fails the single straight and then the pair straight on
        // the three-card entry, and only then matches the triple run.
        if (GlobalDataScript.playerOutCardsHashtableNum >= 5 && checkIsSingleShunType(playCards))//单张顺子
        {
            type = CardType.PLAY_CARD_TYPE_SINGLE_SHUN;
        }
        else if (GlobalDataScript.playerOutCardsHashtableNum >= 4 && GlobalDataScript.playerOutCardsHashtableNum % 2 == 0 && checkIsDoubleShunType(playCards))//双牌顺子
        {
            type = CardType.PLAY_CARD_TYPE_DOUBLE_SHUN;
        }
        else if (GlobalDataScript.playerOutCardsHashtableNum >= 8 && checkIsThreeShunBandType(playCards))//三顺带1牌型
        {
            type = CardType.PLAY_CARD_TYPE_THREE_SHUN_BAND_ONE;
        }
        else if (GlobalDataScript.playerOutCardsHashtableNum > 5 && GlobalDataScript.playerOutCardsHashtableNum < 9 && GlobalDataScript.playerOutCardsHashtableNum % 2 == 0 && checkIsFourBandOneType(playCards))//四带2牌型
        {
            type = CardType.PLAY_CARD_TYPE_FOUR_BAND_TWO;
        }
        else if (GlobalDataScript.playerOutCardsHashtableNum > 3 && GlobalDataScript.playerOutCardsHashtableNum < 6 && checkIsThreeBandOneType(playCards))//三带1牌型
        {
            type = CardType.PLAY_CARD_TYPE_THREE_BAND_ONE;
        }
        else if (GlobalDataScript.playerOutCardsHashtableNum > 2 && GlobalDataScript.playerOutCardsHashtableNum < 5 && checkIsBombType(playCards))//炸弹牌型
        {
            type = CardType.PLAY_CARD_TYPE_BOMB;
        }
        else if (GlobalDataScript.playerOutCardsHashtableNum == 2 && checkIsDoubleSubType(playCards))//一对类型
        {
            type = CardType.PLAY_CARD_TYPE_DOUBLE_SUB;
        }
        else if (GlobalDataScript.playerOutCardsHashtableNum == 1 && checkIsSingleCardType(playCards))//单个类型
        {
            type = CardType.PLAY_CARD_TYPE_SINGLE;
        }
        return type;
    }

    /// <summary>
    /// 判断牌是不是天炸
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public bool IsTianZha(ArrayList list)
    {
        // True for exactly one entry holding four cards of any type. This includes type 1, which
        // checkIsBombType does not accept as a bomb.
        bool tianZha = false;
        if (list.Count != 1)
        {
            tianZha = false;
            return tianZha;
        }
        if (((HashtableEx)list[0]).GetInt("num") == 4)
        {
            tianZha = true;
        }

        return tianZha;
    }

    /// <summary>
    /// 判断牌是否可以打出
    /// </summary>
    /// <param name="newCards"></param>
    /// <param name="oldCards"></param>
    /// <returns></returns>
    bool checkIsCanEatCard(ArrayList newCards, ArrayList oldCards)
    {
        // Same dispatch as CheckIsCanEatCard without the lead shortcut, so oldCards is always
        // compared and a null on either side gives false.
        bool isEat = false;
        if (newCards == null || oldCards == null)
            return isEat;

        PlayOutCardJudge.CardType oldType = checkCardType(oldCards);
        PlayOutCardJudge.CardType newType = checkCardType(newCards);
        if (newType == CardType.PLAY_CARD_TYPE_BOMB && oldType != CardType.PLAY_CARD_TYPE_BOMB)
        {
            return true;
        }
        else if (oldType != newType)
            return false;
        else
        {
            switch (oldType)
            {
                case CardType.PLAY_CARD_TYPE_SINGLE_SHUN:
                case CardType.PLAY_CARD_TYPE_DOUBLE_SHUN:
                    isEat = checkIsEatShun(newCards, oldCards);
                    break;
                case CardType.PLAY_CARD_TYPE_THREE_SHUN_BAND_ONE:
                    isEat = checkIsEatThreeShun(newCards, oldCards);
                    break;
                case CardType.PLAY_CARD_TYPE_FOUR_BAND_TWO:
                    isEat = checkIsEatFourBandTwo(newCards, oldCards);
                    break;
                case CardType.PLAY_CARD_TYPE_THREE_BAND_ONE:
                    isEat = checkIsEatThreeBandOne(newCards, oldCards);
                    break;
                case CardType.PLAY_CARD_TYPE_BOMB:
                    isEat = checkIsEatBomb(newCards, oldCards);
                    break;
                case CardType.PLAY_CARD_TYPE_DOUBLE_SUB:
                case CardType.PLAY_CARD_TYPE_SINGLE:
                    isEat = checkIsEatSingleOrDouble(newCards, oldCards);
                    break;
                default:
                    break;
            }
        }

        return isEat;
    }

    /// <summary>
    /// 判断牌是否比某张牌小
    /// </summary>
    /// <param name="list"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool JudgeSelectCardIsBig(ArrayList list, int num)
    {
        // Returns false as soon as any entry's raw type exceeds num, else true, so an empty list
        // gives true. A and 2 keep their raw values 1 and 2 here and count as low. Example: num 10
        // with types 5 and 1 gives true; with 5 and 12 it gives false.
        bool isBig = true;
        for (int i = 0; i < list.Count; i++)
        {
            if (((HashtableEx)list[i]).GetInt("type") > num)
            {
                isBig = false;
                break;
            }
        }
        return isBig;
    }

    /// <summary>
    /// 判断玩家是否pass
    /// </summary>
    public bool PlayerPassJudge(ArrayList previourCards, ArrayList handCards)
    {
        //判断是否为该玩家出牌,如果是，不判断
        if (GlobalDataScript.getInstance().previoursOutCardIndex == GlobalDataScript.getInstance().myIndex)
            return false;
        // Passing is refused (false) in three cases, checked in order, and each one shows a tip
        // through LoadTipPanel. The early return above also gives false when the previous play was
        // this player's own.
        bool canPass = true;
        int tipID = 0;
        #region//判断PK_K是否必须打出
        // Refused when the previous play was one or two K in a single entry and the hand holds at
        // least as many A, but not exactly three. Example: previous K×2 with hand A×2 gives tipID
        // 2 and the pair-of-A message; a hand of A×3 does not trigger it.
        tipID = checkPokersIsK(previourCards);
        if (tipID > 0 && tipID < 3 && checkPlayerPokersIsOneA(handCards, tipID))
        {
            string message = string.Empty;
            if (tipID == 1)
                message += "您当前必须出A";
            else
                message += "您当前必须出一对A";
            GameObjectManagerScript.getInstance().LoadTipPanel(message, "CardsTip",null,1);
            canPass = false;
            return canPass;
        }
        #endregion
        #region//判断PK_A是否必须打出
        // Refused when the previous play was a single A and the hand has any 2. A previous pair of
        // A gives tipID 2 and is not acted on.
        tipID = checkPokersIsA(previourCards);
        if (tipID == 1 && checkPlayerPokersIsOne2(handCards, tipID))
        {
            string message = string.Empty;
            if (tipID == 1)
                message += "您当前必须出2";
            GameObjectManagerScript.getInstance().LoadTipPanel(message, "CardsTip", null, 1);
            canPass = false;
            return canPass;
        }
        #endregion
        #region//判断PK_2是否必须打出
        // Refused when the previous play was a single 2 and the hand holds any bomb under the
        // four-cards or three-A rule.
        tipID = checkPokersIsOne2(previourCards);
        if (tipID == 1 && checkPlayerPokersIsBomb(handCards))
        {
            string message = string.Empty;
            if (tipID == 1)
                message += "您当前必须炸弹，否则以后不能使用炸弹了";
            GameObjectManagerScript.getInstance().LoadTipPanel(message, "CardsTip", null, 1);
            canPass = false;
            return canPass;
        }

        #endregion
        // None of the cases matched, so passing is allowed.
        return canPass;
    }

}
