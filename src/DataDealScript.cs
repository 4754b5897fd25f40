/*
 * Packs card objects into per-point tables for sending to the server, converts between Hashtable
 * and HashtableEx forms, and expands the server's per-point tables back into one record per card
 * colour. CardsDataToTable feeds each card through SetSendToServerData, which merges cards of the
 * same point into a single entry holding type, four colour flags and a num count.
 * HashtableExConverToHashTable then rewrites those entries with int values, and CardsDataDeal
 * reads entries of the same shape from the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class DataDealScript
{
    public DataDealScript()
    {

    }

    //向服务器提交数据的接口
    public static ArrayList CardsDataToTable(List<Transform> list)
    {
        ArrayList cardList = new ArrayList();

        for (int i = 0; i < list.Count; i++)
        {
            Card _card = list[i].GetComponent<Card>();
            cardList = SetSendToServerData(cardList, _card);
        }

        return cardList;
    }


    /// <summary>
    /// Merges one card into the entry list, adding a new entry only when no entry has the card's
    /// point yet.
    /// </summary>
    private static ArrayList SetSendToServerData(ArrayList list, Card _card)
    {
        HashtableEx has = new HashtableEx();

        string cardType = _card.cardPoint;

        // The caller's list is mutated in place as well as returned.


        bool isHave = false;
        HashtableEx chazhao = new HashtableEx();
        // Linear search over the entries by the string form of "type"; the first match wins.
        for (int i = 0; i < list.Count; i++)
        {
            if (((HashtableEx)list[i])["type"].ToString() == cardType)
            {
                chazhao = (HashtableEx)list[i];
                isHave = true;
                break;
            }

        }

        if (isHave)
        {
            // A colour is stored as a flag, not a count: two red 5s leave red at 1 while num
            // becomes 2.
            chazhao[_card.cardColor] = 1;
            chazhao["num"] = int.Parse(chazhao.GetString("num")) + 1;
        }
        else
        {
            // A new entry starts with all four colours at 0, so that every key read later by
            // int.Parse exists.
            has.Add("type", _card.cardPoint);
            has.Add("red", 0);
            has.Add("block", 0);
            has.Add("black", 0);
            has.Add("plum", 0);

            // A colour outside these four leaves every flag at 0 while num is still 1.
            if (_card.cardColor == "red")
            {
                has["red"] = 1;
            }
            if (_card.cardColor == "plum")
            {
                has["plum"] = 1;
            }
            if (_card.cardColor == "block")
            {
                has["block"] = 1;
            }
            if (_card.cardColor == "black")
            {
                has["black"] = 1;
            }
            has.Add("num", 1);

            list.Add(has);
        }

        return list;




    }
    //将Hashtable数组转成HashtableEx数组
    public static ArrayList HashtableListToHashtableExList(ArrayList list)
    {
        ArrayList cardList = new ArrayList();
        for (int i = 0; i < list.Count; i++)
        {
            HashtableEx has = new HashtableEx((Hashtable)list[i]);
            cardList.Add(has);
        }
        return cardList;
    }

    //该方法是为了解决HashtableEx不能够被json转换的问题
    public static ArrayList HashtableExConverToHashTable(ArrayList tableList)
    {
        ArrayList list = new ArrayList();
        for (int i = 0; i < tableList.Count; i++)
        {
            Hashtable has = new Hashtable();
            // int.Parse throws unless each value is integer text, so a card point such as "5"
            // works but a non-numeric point fails here.
            has["type"] = int.Parse(((HashtableEx)tableList[i]).GetString("type"));
            has["red"] = int.Parse(((HashtableEx)tableList[i]).GetString("red"));
            has["black"] = int.Parse(((HashtableEx)tableList[i]).GetString("black"));
            has["block"] = int.Parse(((HashtableEx)tableList[i]).GetString("block"));
            has["plum"] = int.Parse(((HashtableEx)tableList[i]).GetString("plum"));
            has["num"] = int.Parse(((HashtableEx)tableList[i]).GetString("num"));
            list.Add(has);
        }

        return list;
    }


    //服务器传数据回来，需要解析出来该数据
    //解析服务器的数据并存到list数组中
    public static List<GlobalDataScript.ServerCardsDataStruct> CardsDataDeal(ArrayList list)
    {
        List<GlobalDataScript.ServerCardsDataStruct> cardList = new List<GlobalDataScript.ServerCardsDataStruct>();
        for (int i = 0; i < list.Count; i++)
        {
            HashtableEx has = new HashtableEx();
            has.SetData((Hashtable)list[i]);

            GlobalDataScript.ServerCardsDataStruct data;
           
            
            data = new GlobalDataScript.ServerCardsDataStruct();
            // Entries whose num is 0 produce no records.
            if (int.Parse(has.GetString("num")) == 0)
            {
                continue;
            }
            data.cardPoint = has.GetString("type");
            // One record is added for each nonzero flag, in the order red, black, block, plum. num
            // does not repeat records: {type:"5", red:1, black:1, num:2} yields two records with
            // cardPoint "5", typed red and then black.
            if (int.Parse(has.GetString("red")) != 0)
            {
                data.type = "red";
                cardList.Add(data);
            }
            if (int.Parse(has.GetString("black")) != 0)
            {
                data.type = "black";
                cardList.Add(data);
            }
            if (int.Parse(has.GetString("block")) != 0)
            {
                data.type = "block";
                cardList.Add(data);
            }
            if (int.Parse(has.GetString("plum")) != 0)
            {
                data.type = "plum";
                cardList.Add(data);
            }

        }
        return cardList;
    }

}
