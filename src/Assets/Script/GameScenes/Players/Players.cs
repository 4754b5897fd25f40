/*
 * Drives one player seat at the card table. It fills the seat from an AvatarVO and loads the head
 * picture. It deals hand cards hidden and reveals them one by one, shows played cards or a pass
 * marker, and handles the local player's play, pass and hint buttons. Hand and selected cards live
 * in shared state on GlobalDataScript: GetCard appends to playerCurrentHandCardsTransformList, and
 * the play handlers fill the static playerOutCardsList from it and trim the list after sending.
 * Plays and passes go out through SocketClients as api requests carrying roomId, and each seat
 * subscribes to the static chat delegate in Start and unsubscribes in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Net;
using Assets.Script.Net.request;
using ICSharpCode.SharpZipLib.GZip;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Script.GameScenes.Players
{
    public class Players : MonoBehaviour
    {
        /// <summary>
        /// Signature of the static chat broadcast; the string is the text to show.
        /// </summary>
        public delegate void SetChatLabel(String _str);

        /// <summary>
        /// Invoking chat calls SetMyChatPanelData on each seat that has subscribed; only a seat
        /// whose GameObject is named Player_D shows the text.
        /// </summary>
        public static SetChatLabel chat;

        /// <summary>
        /// Shown in place of buttonsObj when OnClickOutCardButton holds back a play;
        /// ChongXinXuanZhe and JiXuChuPai both hide it again.
        /// </summary>
        public GameObject tipButtons;
        public GameObject jiesan;
        public GameObject tuichu;
        /// <summary>
        /// Button group hidden when a play or pass goes through OnClickOutCardButton or
        /// OnClickNoOutCardButton.
        /// </summary>
        public GameObject buttonsObj;
        public GameObject buchuButtonObj;
        public Dir dir;
        public AvatarVO config;
        [NonSerialized] public List<int> cards;
        [NonSerialized] public playeScenePrefabScript parent;
        /// <summary>
        /// Hand card transforms made by AddShouPai, kept so Init() can destroy them later.
        /// </summary>
        [NonSerialized] public List<Transform> cardsT = new List<Transform>();

        public Text PlayerName;
        public Text score;
        public Image head;
        /// <summary>
        /// Parent of this seat's hand cards; its child order is the order in which
        /// PlayCardsAnimation reveals them.
        /// </summary>
        public Transform shoupaiBox;
        public Transform outCardBox;
        public GameObject markGameObject;
        public Text markNumText;

        public Text diaoxian;

        public Transform systemSound;
        public Transform preparePic;
        private string headUrl;
        private Texture2D texture2D;
        /// <summary>
        /// Counts failed head downloads; LoadImg stops starting new loads once this reaches 3.
        /// </summary>
        private int loadImgTimes;
        public bool fangzhubo = false;
        /// <summary>
        /// Index of the next hidden hand card that PlayCardsAnimation shows; SetCards resets it to
        /// 0.
        /// </summary>
        private int cardIndex;

        public Text chatText;

        /// <summary>
        /// Set when the player passes while PlayerCardsIs2 holds for the previous play and the hand
        /// holds a boom. While true, OnClickOutCardButton refuses boom selections, and
        /// OnClickHintButton passes the flag to the hint search.
        /// </summary>
        public bool boomCannotPlay = false;
        /// <summary>
        /// Which suggestion OnClickHintButton asks for next; each successful hint adds 1, and
        /// playing or passing resets it to 0.
        /// </summary>
        private int clickNum;
        /// <summary>
        /// Cards raised so far by the current PutupCards call, compared with the group's num to
        /// stop early.
        /// </summary>
        private int putupNum;

        //设置掉线文本
        public void SetDiaoxianActive(bool bo)
        {
            if (diaoxian != null)
            {
                diaoxian.gameObject.SetActive(bo);
            }
        }

        private void Start()
        {
            // The handler is added here and removed when the seat is destroyed.
            chat += SetMyChatPanelData;
        }

        private void OnDestroy()
        {
            chat -= SetMyChatPanelData;
        }

        public void SortCards()
        {
            // The loop moves each child to index 0, which reverses the order of the hand.
            foreach (Transform t in shoupaiBox.transform)
            {
                t.transform.SetSiblingIndex(0);
            }
        }

        public void Init(playeScenePrefabScript parent, AvatarVO vo)
        {
            markNumText.text = "0";
            markGameObject.SetActive(false);
            config = vo;
            this.parent = parent;
            PlayerName.text = vo.account.nickname;
            score.text = vo.scores.ToString();
            SetState("prepare", true);
            headUrl = vo.account.headicon;
            StartCoroutine(LoadImg());
            // Exactly one of jiesan and tuichu is shown, chosen by the global isfangzhu flag
            // rather than by anything in vo.
            if (GlobalDataScript.getInstance().isfangzhu)
            {
                jiesan.SetActive(true);
                tuichu.SetActive(false);
            }
            else
            {
                jiesan.SetActive(false);
                tuichu.SetActive(true);
            }
        }

        private IEnumerator LoadImg()
        {
            // A null, empty or "0" headicon means no download, and the head image is left as it
            // is.
            if (headUrl != null && headUrl != string.Empty && headUrl != "0")
            {
                WWW www = new WWW(headUrl);
                yield return www;
                try
                {
                    // On a download error a new load is started, three in all, and this pass ends
                    // without reading the error texture.
                    if (www.error != null)
                    {
                        if (++loadImgTimes < 3)
                        {
                            StartCoroutine(LoadImg());
                        }
                        yield break;
                    }
                    // The downloaded texture becomes a sprite covering the whole image, with its
                    // pivot at the bottom-left corner (0,0).
                    texture2D = www.texture;
                    byte[] bytes = texture2D.EncodeToPNG();
                    Sprite tempSp = Sprite.Create(texture2D,
                        new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0, 0));
                    head.sprite = tempSp;
                }
                catch (Exception e)
                {
                    // Failures while building the sprite are only logged, so the seat keeps its
                    // previous head image.
                    Debug.Log("LoadImg" + e.Message);
                }
            }
        }

        /// <summary>
        /// 清空我的出牌和手牌
        /// </summary>
        public void CleanOutCardsAndShouPai()
        {
            // Resets the mark counter to 0 and hides its marker, as Init(parent, vo) does.
            markNumText.text = "0";
            if (markGameObject != null)
            {
                markGameObject.SetActive(false);
            }

            if (shoupaiBox != null)
            {
                // childCount is read once. Destroy only takes effect at the end of the frame, so
                // GetChild(i) still finds every child during the loop.
                int childCount = shoupaiBox.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    Destroy(shoupaiBox.GetChild(i).gameObject);
                }
            }

            if (outCardBox != null)
            {
                int childCount = outCardBox.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    Destroy(outCardBox.GetChild(i).gameObject);
                }
            }
        }

        /// <summary>
        /// 只清空我的出牌
        /// </summary>
        public void CleanOutCards()
        {
            // Same deferred-Destroy loop as above, but with no null check on outCardBox.
            int childCount = outCardBox.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Destroy(outCardBox.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Resets the seat between hands: the score is reread from config, hand and played cards
        /// are destroyed and the sound icon is hidden.
        /// </summary>
        public void Init()
        {
            score.text = config.scores.ToString();
            cards = null;
            for (int i = 0; i < cardsT.Count; i++)
            {
                // Unity's bool conversion is false for a destroyed object, so cards already
                // destroyed by a play are skipped.
                if (cardsT[i])
                {
                    Destroy(cardsT[i].gameObject);
                }
            }
            foreach (Transform VARIABLE in shoupaiBox)
            {
                Destroy(VARIABLE.gameObject);
            }

            foreach (Transform VARIABLE in outCardBox)
            {
                Destroy(VARIABLE.gameObject);
            }

            systemSound.gameObject.SetActive(false);
            // cardsT is cleared only after the loop, since the loop indexes it.
            cardsT.Clear();
        }

        internal void RemovePlayerSMag()
        {
            // Blanks the seat's head, name, score and prepare picture; cards are left alone.
            head.sprite = null;
            preparePic.gameObject.SetActive(false);
            PlayerName.text = string.Empty;
            score.text = string.Empty;
        }

        public void SetBuChuButtonActive(bool active)
        {
            buchuButtonObj.SetActive(active);
        }

        public void SetCards(List<GlobalDataScript.ServerCardsDataStruct> _data)
        {
            cardIndex = 0;

            for (int i = 0; i < _data.Count; i++)
            {
                AddShouPai(_data[i]);
                // Each card is created hidden by AddShouPai. The reveal chain starts only after
                // the last one is added, so an empty list starts nothing.
                if (i == _data.Count - 1)
                {
                    StartCoroutine(PlayCardsAnimation());
                }
            }
        }

        /// <summary>
        /// Each run waits 0.08 s, shows the child at cardIndex and starts a fresh run for the next.
        /// A 13-card hand is therefore fully shown after about 13 × 0.08 = 1.04 s, and the chain
        /// ends once cardIndex reaches the child count.
        /// </summary>
        private IEnumerator PlayCardsAnimation()
        {
            yield return new WaitForSeconds(0.08f);
            if (shoupaiBox.transform.childCount > 0 && cardIndex < shoupaiBox.transform.childCount)
            {
                shoupaiBox.transform.GetChild(cardIndex).gameObject.SetActive(true);
                cardIndex += 1;
                if (cardIndex >= shoupaiBox.transform.childCount)
                {
                    StopCoroutine(PlayCardsAnimation());
                }
                else
                {
                    StartCoroutine(PlayCardsAnimation());
                }
            }
        }

        /// <summary>
        /// 不出
        /// </summary>
        public void OnClickNoOutCardButton()
        {
            ArrayList myCardsHand = DataDealScript.CardsDataToTable(GlobalDataScript.getInstance().playerCurrentHandCardsTransformList);
            // When PlayerCardsIs2 holds for the previous play and the hand holds a boom, the pass
            // is sent at once without PlayerPassJudge, and boomCannotPlay is set so that a later
            // boom play is refused.
            if (PlayOutCardJudge.getInstance().PlayerCardsIs2(GlobalDataScript.getInstance().previoursCardsData) && PlayOutCardJudge.getInstance().PlayerCardsIsContainBoom(myCardsHand))
            {
                SetCardsDown();
                buttonsObj.SetActive(false);
                SetBuChuButtonActive(false);
                SetClockActive(false);
                boomCannotPlay = true;
                Hashtable p = new Hashtable();
                p["roomId"] = GlobalDataScript.loginResponseData.roomId2;
                p["uid"] = GlobalDataScript.loginResponseData.account.uuid;
                SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "pass", p));
                return;
            }

            // With isHavePlayerBaoPai set and the previous play a single group of num 1, passing
            // may be blocked so the player has to play.
            if (GlobalDataScript.getInstance().isHavePlayerBaoPai)
            {
                ArrayList myCards = DataDealScript.CardsDataToTable(GlobalDataScript.getInstance().playerCurrentHandCardsTransformList);
                ArrayList lastCards = GlobalDataScript.getInstance().previoursCardsData;
                if (lastCards.Count == 1 && ((HashtableEx) lastCards[0]).GetInt("num") == 1)
                {
                    // Asks for the first suggestion (index 0, boom not blocked). Its first group
                    // is used only when data.num is 1; otherwise the empty HashtableEx is read
                    // instead.
                    var data = CardsTipScript.getInstance().CheckHandsPokersIsEatCard(myCards, lastCards, 0, false);
                    HashtableEx lastCardHashtable = (HashtableEx) lastCards[0];
                    HashtableEx myHashtable = new HashtableEx((Hashtable)null);
                    if (data.num == 1)
                    {
                        myHashtable = (HashtableEx) data.hashtableExArrayList[0];
                    }

                    int myCardsType = myHashtable.GetInt("type");
                    int lastNum = lastCardHashtable.GetInt("num");
                    int lastCardsType = lastCardHashtable.GetInt("type");
                    // Types 1 and 2 are moved to 14 and 15 so they compare above lower-numbered
                    // types; for example, a hint of type 1 becomes 14 and beats a last card of
                    // type 13.
                    if (myCardsType == 1)
                    {
                        myCardsType = 14;
                    }
                    else if (myCardsType == 2)
                    {
                        myCardsType = 15;
                    }

                    if (lastCardsType == 1)
                    {
                        lastCardsType = 14;
                    }
                    else if (lastCardsType == 2)
                    {
                        lastCardsType = 15;
                    }

                    // Passing is refused with a tip when the suggestion outranks the last card, or
                    // the last card is type 2 (15), and the search found something. lastNum == 1
                    // already holds from the outer check.
                    if ((myCardsType > lastCardsType && lastNum == 1) || lastCardsType == 15)
                    {
                        if (data.hashtableExArrayList != null &&
                            data.num != 0)
                        {
                            GameObjectManagerScript.getInstance().LoadTipPanel("您现在必须出相应的牌型", "CardsTip", null);
                            return;
                        }
                    }
                }
            }

            // The selection is lowered and the hint counter reset before PlayerPassJudge runs. If
            // the judge refuses, nothing is sent and the buttons stay up.
            SetCardsDown();
            clickNum = 0;
            Hashtable hash = new Hashtable();
            hash["roomId"] = GlobalDataScript.loginResponseData.roomId2;
            hash["uid"] = GlobalDataScript.loginResponseData.account.uuid;
            ArrayList myCardsHand2 =
                DataDealScript.CardsDataToTable(GlobalDataScript.getInstance().playerCurrentHandCardsTransformList);
            bool passJudge = PlayOutCardJudge.getInstance()
                .PlayerPassJudge(GlobalDataScript.getInstance().previoursCardsData, myCardsHand2);
            if (passJudge)
            {
                buttonsObj.SetActive(false);
                SetBuChuButtonActive(false);
                SetClockActive(false);
                SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "pass", hash));
            }
        }

        internal void SetMyChatPanelData(String chatStr)
        {
            if (transform != null)
            {
                // Every subscribed seat receives the chat call, so the name check limits the
                // display to the Player_D seat.
                if (transform.name == "Player_D")
                {
                    chatText.transform.parent.gameObject.SetActive(true);
                    chatText.text = chatStr;
                    StartCoroutine(SetChatActive());
                }
            }
        }

        /// <summary>
        /// Shows text on this seat directly, without the Player_D filter; SetChatActive hides it 3
        /// seconds later.
        /// </summary>
        internal void SetChatPanelData(String chatStr)
        {
            chatText.transform.parent.gameObject.SetActive(true);
            chatText.text = chatStr;
            StartCoroutine(SetChatActive());
        }

        /// <summary>
        /// 设置
        /// </summary>
        /// <returns></returns>
        IEnumerator SetChatActive()
        {
            yield return new WaitForSeconds(3f);
            chatText.transform.parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// 出牌按钮
        /// </summary>
        public void OnClickOutCardButton()
        {
            // Rebuilds playerOutCardsList from the cards whose CardControl isSelected, so the play
            // always matches the current selection.
            clickNum = 0;
            bool IsCanOutCard = true;
            GlobalDataScript.playerOutCardsList.Clear();
            for (int i = 0; i < GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Count; i++)
            {
                Transform go = GlobalDataScript.getInstance().playerCurrentHandCardsTransformList[i];
                bool isOutCard = go.GetComponent<Cards.CardControl>().isSelected;
                if (isOutCard)
                {
                    GlobalDataScript.playerOutCardsList.Add(go);
                }
            }

            // CardsDataToTable turns the selected transforms into HashtableEx groups, read below
            // through num and type.
            ArrayList cardOutHashtableList = DataDealScript.CardsDataToTable(GlobalDataScript.playerOutCardsList);
            //炸弹不可拆分
            if (cardOutHashtableList.Count == 1 &&
                ((HashtableEx) cardOutHashtableList[0]).GetInt("num") == 3 &&
                GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Count == 3)
            {
                // This branch covers playing a whole three-card hand that forms one three-card
                // group. If the last play was someone else's and the group type isn't 1, the click
                // is ignored with no tip; otherwise the cards are sent without the checks below.
                if (GlobalDataScript.getInstance().previoursOutCardIndex != GlobalDataScript.getInstance().myIndex &&
                    ((HashtableEx) cardOutHashtableList[0]).GetInt("type") != 1)
                {
                    return;
                }

                SetClockActive(false);
                SetBuChuButtonActive(false);
                buttonsObj.SetActive(false);
                //删除预制体
                for (int i = 0; i < GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Count; i++)
                {
                    Transform go =
                        GlobalDataScript.getInstance().playerCurrentHandCardsTransformList[i];
                    bool picked = go.GetComponent<Cards.CardControl>().isSelected;
                    if (picked)
                    {
                        // A selected card is destroyed only if it is still a child of shoupaiBox.
                        foreach (Transform Transform in shoupaiBox)
                        {
                            if (Transform == go)
                            {
                                Destroy(go.gameObject);
                            }
                        }
                    }
                }

                Hashtable hash = new Hashtable();
                hash["roomId"] = GlobalDataScript.loginResponseData.roomId2;
                Hashtable playCards = new Hashtable();
                hash["playCards"] = playCards;
                GlobalDataScript.playerOutCardsHashtableNum = GlobalDataScript.playerOutCardsList.Count;
                playCards["cards"] = DataDealScript.HashtableExConverToHashTable(cardOutHashtableList);
                // The num sent counts selected cards, not entries in cards.
                playCards["num"] = GlobalDataScript.playerOutCardsList.Count;
                SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "playCard", hash));
                // Removal runs after the destroy loop so the indexed loop over the hand list never
                // sees it shrink.
                for (int j = 0; j < GlobalDataScript.playerOutCardsList.Count; j++)
                {
                    GlobalDataScript.getInstance().playerCurrentHandCardsTransformList
                        .Remove(GlobalDataScript.playerOutCardsList[j]);
                }

                return;
            }

            //炸弹
            if (cardOutHashtableList.Count == 1 &&
                ((HashtableEx) cardOutHashtableList[0]).GetInt("num") == 4)
            {
                // With boomCannotPlay set, two selections are refused with a tip: a single
                // four-card group, or one whose first group is three cards of type 1, whatever
                // else is selected.
                if (boomCannotPlay)
                {
                    IsCanOutCard = false;
                    GameObjectManagerScript.getInstance().LoadTipPanel("炸弹未按规定使用，请拆分或按四带二使用", "CardsTip", null);
                    return;
                }
            }
            else if (cardOutHashtableList.Count > 0 &&
                     ((HashtableEx) cardOutHashtableList[0]).GetInt("num") == 3 &&
                     ((HashtableEx) cardOutHashtableList[0]).GetInt("type") == 1)
            {
                if (boomCannotPlay)
                {
                    IsCanOutCard = false;
                    GameObjectManagerScript.getInstance().LoadTipPanel("炸弹未按规定使用，请拆分或按四带二使用", "CardsTip", null);
                    return;
                }
            }

            Hashtable hash2 = new Hashtable();
            hash2["roomId"] = GlobalDataScript.loginResponseData.roomId2;
            Hashtable playCards2 = new Hashtable();
            hash2["playCards"] = playCards2;

            // Stored before the checks, so these statics hold the attempted play even when it is
            // refused.
            GlobalDataScript.playerOutCardsHashtable = cardOutHashtableList;
            GlobalDataScript.playerOutCardsHashtableNum = GlobalDataScript.playerOutCardsList.Count;
            // The first play of a round must pass IsTianZha when isHaveFour3Boom is set, and
            // SelectCardsIsLegal otherwise. isFirstOutCard is cleared as soon as a play passes,
            // before it is sent.
            if (GlobalDataScript.getInstance().isFirstOutCard)
            {
                if (GlobalDataScript.getInstance().isHaveFour3Boom)
                {
                    if (PlayOutCardJudge.getInstance().IsTianZha(cardOutHashtableList))
                    {
                        GlobalDataScript.getInstance().isFirstOutCard = false;
                        IsCanOutCard = true;
                    }
                    else
                    {
                        GameObjectManagerScript.getInstance().LoadTipPanel("您必须出天炸", "CardsTip", null);
                        IsCanOutCard = false;
                    }
                }
                else
                {
                    if (PlayOutCardJudge.getInstance().SelectCardsIsLegal(cardOutHashtableList))
                    {
                        GlobalDataScript.getInstance().isFirstOutCard = false;
                        IsCanOutCard = true;
                    }
                    else
                    {
                        GameObjectManagerScript.getInstance().LoadTipPanel("当前牌型不符合规则", "CardsTip", null);
                        IsCanOutCard = false;
                    }
                }
            }
            else
            {
                // Later plays must beat previoursCardsData according to CheckIsCanEatCard.
                if (PlayOutCardJudge.getInstance().CheckIsCanEatCard(cardOutHashtableList,
                    GlobalDataScript.getInstance().previoursCardsData))
                {
                    if (GlobalDataScript.getInstance().isTheNextPlayerBaoPai)
                    {
                        bool _isCanEatCard = PlayOutCardJudge.getInstance()
                            .CheckIsCanEatCard(cardOutHashtableList,
                                GlobalDataScript.getInstance().previoursCardsData);
                        if (_isCanEatCard)
                        {
                            // When the next player has baopai and isBigInHandCards returns true
                            // for the hand and selection, the play is held back and tipButtons
                            // replaces the normal buttons.
                            if (PlayOutCardJudge.getInstance().isBigInHandCards(
                                    DataDealScript.CardsDataToTable(GlobalDataScript.getInstance()
                                        .playerCurrentHandCardsTransformList),
                                    cardOutHashtableList))
                            {
                                GameObjectManagerScript.getInstance().LoadTipPanel(
                                    "您选择的不是手牌里面最大的牌!!!", "CardsTip", null);
                                tipButtons.SetActive(true);
                                buchuButtonObj.SetActive(false);
                                buttonsObj.SetActive(false);
                                IsCanOutCard = false;
                            }
                        }
                        else
                        {
                            IsCanOutCard = true;
                        }
                    }
                    else
                    {
                        IsCanOutCard = true;
                    }
                }
                else
                {
                    GameObjectManagerScript.getInstance().LoadTipPanel("当前牌型不符合规则", "CardsTip", null);
                    IsCanOutCard = false;
                }
            }

            // An accepted play follows the same order as the three-card branch: hide controls,
            // destroy cards, send, then trim the hand list.
            if (IsCanOutCard)
            {
                SetClockActive(false);
                SetBuChuButtonActive(false);
                buttonsObj.SetActive(false);
                //删除预制体

                for (int i = 0; i < GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Count; i++)
                {
                    Transform go =
                        GlobalDataScript.getInstance().playerCurrentHandCardsTransformList[i];
                    bool picked = go.GetComponent<Cards.CardControl>().isSelected;
                    if (picked)
                    {
                        foreach (Transform Transform in shoupaiBox)
                        {
                            if (Transform == go)
                            {
                                Destroy(go.gameObject);
                            }
                        }
                    }
                }

                GlobalDataScript.playerOutCardsHashtableNum = GlobalDataScript.playerOutCardsList.Count;
                playCards2["cards"] = DataDealScript.HashtableExConverToHashTable(cardOutHashtableList);
                playCards2["num"] = GlobalDataScript.playerOutCardsList.Count;

                SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "playCard", hash2));
                //剔除
                for (int j = 0; j < GlobalDataScript.playerOutCardsList.Count; j++)
                {
                    GlobalDataScript.getInstance().playerCurrentHandCardsTransformList
                        .Remove(GlobalDataScript.playerOutCardsList[j]);
                }
            }
        }

        /// <summary>
        /// Drops a held-back selection: clears playerOutCardsList, brings back the normal buttons
        /// and lowers every hand card.
        /// </summary>
        public void ChongXinXuanZhe()
        {
            //重新选择手牌
            GlobalDataScript.playerOutCardsList.Clear();
            tipButtons.SetActive(false);
            buttonsObj.SetActive(true);
            buchuButtonObj.SetActive(true);
            SetCardsDown();
        }

        /// <summary>
        /// Sends the current selection as it stands, running none of OnClickOutCardButton's checks.
        /// Selected cards are destroyed without the shoupaiBox parent test used there.
        /// </summary>
        public void JiXuChuPai()
        {
            clickNum = 0;
            GlobalDataScript.playerOutCardsList.Clear();
            for (int i = 0; i < GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Count; i++)
            {
                Transform go = GlobalDataScript.getInstance().playerCurrentHandCardsTransformList[i];
                bool isOutCard = go.GetComponent<Cards.CardControl>().isSelected;
                if (isOutCard)
                {
                    GlobalDataScript.playerOutCardsList.Add(go);
                }
            }

            ArrayList cardOutHashtableList = DataDealScript.CardsDataToTable(GlobalDataScript.playerOutCardsList);

            Hashtable hash2 = new Hashtable();
            hash2["roomId"] = GlobalDataScript.loginResponseData.roomId2;
            Hashtable playCards2 = new Hashtable();
            hash2["playCards"] = playCards2;

            GlobalDataScript.playerOutCardsHashtable = cardOutHashtableList;
            GlobalDataScript.playerOutCardsHashtableNum = GlobalDataScript.playerOutCardsList.Count;
            {
                SetClockActive(false);
                SetBuChuButtonActive(false);
                tipButtons.SetActive(false);
                //删除预制体
                for (int i = 0; i < GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Count; i++)
                {
                    Transform go = GlobalDataScript.getInstance().playerCurrentHandCardsTransformList[i];
                    bool picked = go.GetComponent<Cards.CardControl>().isSelected;
                    if (picked)
                    {
                        Destroy(go.gameObject);
                    }
                }

                GlobalDataScript.playerOutCardsHashtableNum = GlobalDataScript.playerOutCardsList.Count;
                playCards2["cards"] = DataDealScript.HashtableExConverToHashTable(cardOutHashtableList);
                playCards2["num"] = GlobalDataScript.playerOutCardsList.Count;
                SocketClients.Ins.Send(AbsRequest.GetAbsRequest("api", "playCard", hash2));
                //剔除
                for (int j = 0; j < GlobalDataScript.playerOutCardsList.Count; j++)
                {
                    GlobalDataScript.getInstance().playerCurrentHandCardsTransformList
                        .Remove(GlobalDataScript.playerOutCardsList[j]);
                }
            }
        }

        /// <summary>
        /// 提示
        /// </summary>
        public void OnClickHintButton()
        {
            // On the first play of a round, each card is asked to raise itself through
            // Putup3redCard, and clickNum is not used.
            if (GlobalDataScript.getInstance().isFirstOutCard)
            {
                for (int j = 0; j < GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Count; j++)
                {
                    Transform go = GlobalDataScript.getInstance().playerCurrentHandCardsTransformList[j];
                    go.GetComponent<Cards.CardControl>().Putup3redCard();
                }
            }
            else
            {
                putupNum = 0;

                ArrayList myCardsHand =
                    DataDealScript.CardsDataToTable(GlobalDataScript.getInstance().playerCurrentHandCardsTransformList);
                ArrayList lastCards = GlobalDataScript.getInstance().previoursCardsData;
                // clickNum chooses which suggestion comes back, so repeated presses step through
                // the hints; boomCannotPlay is handed to the search.
                var data = CardsTipScript.getInstance().CheckHandsPokersIsEatCard(myCardsHand, lastCards, clickNum,
                    boomCannotPlay);
                // No suggestion at index 0 means the press becomes a pass. No suggestion at a
                // later index wraps clickNum back to 0 and asks again, which recurses at most
                // once, since index 0 either finds something or passes.
                if (data.hashtableExArrayList == null || data.hashtableExArrayList.Count == 0)
                {
                    if (clickNum == 0)
                    {
                        OnClickNoOutCardButton();
                    }
                    else
                    {
                        clickNum = 0;
                        OnClickHintButton();
                    }
                }
                else
                {
                    // Cards raised by an earlier hint are lowered first, then each suggested group
                    // raises up to its num matching cards.
                    SetCardsDown();
                    ArrayList hashtableExArrayList = data.hashtableExArrayList;
                    for (int i = 0; i < hashtableExArrayList.Count; i++)
                    {
                        putupNum = 0;
                        PutupCards((HashtableEx) data.hashtableExArrayList[i],
                            ((HashtableEx) data.hashtableExArrayList[i]).GetInt("num"));
                    }

                    // For example, after two successful presses clickNum is 2, so the third press
                    // asks for the third suggestion.
                    clickNum++;
                }
            }
        }

        /// <summary>
        /// Walks the hand in order and lets each CardControl decide whether it matches list. It
        /// stops once num cards are up, so with four matching cards and num 2 only the first two in
        /// the list rise.
        /// </summary>
        private void PutupCards(HashtableEx list, int num)
        {
            if (GlobalDataScript.getInstance().playerCurrentHandCardsTransformList == null ||
                GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Count == 0)
            {
                return;
            }

            for (int j = 0; j < GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Count; j++)
            {
                if (putupNum == num)
                {
                    break;
                }

                Transform go = GlobalDataScript.getInstance().playerCurrentHandCardsTransformList[j];
                bool putUpCards = go.GetComponent<Cards.CardControl>().PutupCards(list);
                if (putUpCards)
                {
                    putupNum++;
                }
            }
        }

        /// <summary>
        /// Sends every hand card back to its start position with SetCardStartPo; a null or empty
        /// hand list makes this a no-op.
        /// </summary>
        private void SetCardsDown()
        {
            if (GlobalDataScript.getInstance().playerCurrentHandCardsTransformList == null ||
                GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Count == 0)
            {
                return;
            }

            for (int j = 0; j < GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Count; j++)
            {
                Transform go = GlobalDataScript.getInstance().playerCurrentHandCardsTransformList[j];
                go.GetComponent<Cards.CardControl>().SetCardStartPo();
            }
        }

        /// <summary>
        /// A null list shows the pass marker built from the buchu prefab. Otherwise one
        /// OutCardPrefab copy is added per card, so an empty list adds nothing.
        /// </summary>
        public void OutCard(List<GlobalDataScript.ServerCardsDataStruct> _cardsData = null)
        {
            Transform _transform;
            if (_cardsData == null)
            {
                _transform = SetBuChuTexture("buchu");
                _transform.SetParent(outCardBox);
                // SetParent keeps world scale by default, so localScale is reset to match
                // outCardBox.
                _transform.localScale = Vector3.one;
            }
            else
            {
                for (int i = 0; i < _cardsData.Count; i++)
                {
                    _transform = GetCard(dir, CardType.outCards, _cardsData[i], "OutCardPrefab");
                    _transform.SetParent(outCardBox);
                    _transform.localScale = Vector3.one;
                }
            }
        }

        public void RemoveParentChilds()
        {
            // Same clearing as CleanOutCards, but returns early when outCardBox is unset.
            if (outCardBox == null)
            {
                return;
            }

            var childCount = outCardBox.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Destroy(outCardBox.transform.GetChild(i).gameObject);
            }
        }

        public void SetActive(bool b)
        {
        }

        public void AddShouPai(GlobalDataScript.ServerCardsDataStruct _struct)
        {
            Transform _transform = GetCard(dir, CardType.shoupai, _struct,
                "HandCardPrefab");
            // The card stays hidden until PlayCardsAnimation reveals it. GetCard has already
            // appended it to the global hand list, and cardsT keeps it for Init().
            _transform.gameObject.SetActive(false);
            cardsT.Add(_transform);
            _transform.SetParent(shoupaiBox);
            _transform.localScale = Vector3.one;
        }

        public Transform clockObj;

        public void SetClockActive(bool active)
        {
            // An unset clockObj makes this a no-op.
            if (clockObj)
            {
                clockObj.gameObject.SetActive(active);
            }
        }

        IEnumerator SetSoundUIActive(int destoryTime)
        {
            yield return new WaitForSeconds(destoryTime);
            systemSound.gameObject.SetActive(false);
        }

        /// <summary>
        /// With sound, systemSound is shown or hidden and then hidden after destroyTime seconds (2
        /// by default); prepare toggles preparePic, and any other name is ignored.
        /// </summary>
        public void SetState(string picName, bool bo, int destroyTime = 2)
        {
            if (picName == "sound")
            {
                systemSound.gameObject.SetActive(bo);
                StartCoroutine(SetSoundUIActive(destroyTime));
            }
            else if (picName == "prepare")
            {
                preparePic.gameObject.SetActive(bo);
            }
        }

        /// <summary>
        /// Loads Prefab/&lt;loadPrefabName&gt; from Resources and instantiates it, and a Card
        /// component, if present, gets the card data. Hand cards are also appended to the global
        /// playerCurrentHandCardsTransformList, created on first use, which the play and hint
        /// handlers iterate.
        /// </summary>
        public Transform GetCard(Dir dir, CardType type, GlobalDataScript.ServerCardsDataStruct _struct,
            string loadPrefabName)
        {
            Transform _transform =
                Resources.Load<GameObject>(string.Format("Prefab/" + loadPrefabName)).transform;
            _transform = GameObject.Instantiate(_transform.gameObject).transform;
            Card card = _transform.GetComponent<Card>();
            if (card)
            {
                card.SetCardTextureAndPiont(_struct);
            }

            if (type == CardType.shoupai)
            {
                if (GlobalDataScript.getInstance().playerCurrentHandCardsTransformList == null)
                {
                    GlobalDataScript.getInstance().playerCurrentHandCardsTransformList = new List<Transform>();
                }

                GlobalDataScript.getInstance().playerCurrentHandCardsTransformList.Add(_transform);
            }

            return _transform;
        }

        /// <summary>
        /// Instantiates Prefab/&lt;loadPrefabName&gt; with no card data; OutCard uses it for the
        /// buchu marker.
        /// </summary>
        public Transform SetBuChuTexture(string loadPrefabName)
        {
            Transform _transform =
                Resources.Load<GameObject>(string.Format("Prefab/" + loadPrefabName)).transform;
            _transform = GameObject.Instantiate(_transform.gameObject).transform;

            return _transform;
        }

        public void ClickXiangQing()
        {
        }
    }
}
