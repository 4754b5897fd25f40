// The start's prefab builders: the trees the engine's prefab files would hold for every
// "Prefab/<name>" the scripts load, built in code.
using System.Collections.Generic;
using Assets.Script.GameScenes.Cards;
using Assets.Script.GameScenes.Players;
using Assets.Script.utilTool;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every builder makes its root with a null parent and fills the root script's public fields with
/// the children it creates. The script therefore holds the same references that wiring in a prefab
/// file would give it.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Only factories are stored here: method groups and lambdas are handed over uninvoked, so no
    /// tree exists until a factory is called, and each call builds a fresh one.
    /// </summary>
    public static void Register()
    {
        foreach (string tip in new[] { "TipPanel", "CardsTip", "CardsBigTip" })
        {
            // Each lambda captures its own copy of the name. For example, the "CardsTip" factory
            // builds a Tip whose root is named "CardsTip", while the "TipPanel" factory builds the
            // same shape under "TipPanel".
            string name = tip;
            Engine.RegisterPrefab(name, () => Tip(name));
        }
        // Builders that take no arguments are passed as method groups; a lambda appears only where
        // a builder needs a name or a close-method argument.
        Engine.RegisterPrefab("ImageBaseDialog", Dialog);
        Engine.RegisterPrefab("PanelEnterRoom", EnterRoom);
        Engine.RegisterPrefab("TicklingPanel", Tickling);
        // These four panels share one shape: a root script plus a single close button bound to the
        // named method on that script.
        Engine.RegisterPrefab("GamePlayFunBox", () => Closable<GamePlayFunBoxScript>("GamePlayFunBox", "OnClickClosePanelButton"));
        Engine.RegisterPrefab("PanelActivity", () => Closable<PanelActicity>("PanelActivity", "OnClickCloseButton"));
        Engine.RegisterPrefab("PanelRecharge", () => Closable<PanelRechargeScript>("PanelRecharge", "OnClickClosePanel"));
        Engine.RegisterPrefab("SystemMessageBox", () => Closable<SystemMessageBoxScript>("SystemMessageBox", "OnClickClosePanel"));
        Engine.RegisterPrefab("PersonMessageBox", PersonMessage);
        Engine.RegisterPrefab("PanelRank", Rank);
        Engine.RegisterPrefab("PanelRankItem", RankItem);
        Engine.RegisterPrefab("SetMusicPanelBox", SetMusic);
        Engine.RegisterPrefab("PanelSound", Sound);
        Engine.RegisterPrefab("PanelDissmissRoom", DissmissRoom);
        Engine.RegisterPrefab("GameResultPanel", GameResult);
        Engine.RegisterPrefab("PaneldanjuResultItem", DanjuItem);
        Engine.RegisterPrefab("PanelAllResultItem", AllItem);
        Engine.RegisterPrefab("HandCardPrefab", HandCard);
        // OutCardPrefab is a bare card face, while HandCardPrefab below adds a CardControl and a
        // body node around the same face.
        Engine.RegisterPrefab("OutCardPrefab", () => CardFace("OutCardPrefab").gameObject);
        // A lone Text node with a fixed label and no script or parent.
        Engine.RegisterPrefab("buchu", () => Build.Text("buchu", null, "不出").gameObject);
    }

    /// <summary>
    /// One shape serves three prefab names; only the root's name differs between them.
    /// </summary>
    static GameObject Tip(string name)
    {
        TipPanelScript tip = Build.Child<TipPanelScript>(name, null);
        tip.text = Build.Text("text", tip.transform);
        return tip.gameObject;
    }

    static GameObject Dialog()
    {
        // Only the no button is kept on the script as noButton. The yes button is reached only
        // through its click binding to OnClickYes.
        DialogPanelScript dialog = Build.Child<DialogPanelScript>("ImageBaseDialog", null);
        Transform t = dialog.transform;
        dialog.title = Build.Text("title", t);
        dialog.message = Build.Text("message", t);
        Build.Button(dialog, "OnClickYes", t, "yes");
        dialog.noButton = Build.Button(dialog, "OnClickNo", t, "no").gameObject;
        return dialog.gameObject;
    }

    static GameObject EnterRoom()
    {
        // The tree holds six input Texts (input0 to input5) and ten digit buttons named "0" to
        // "9", each with a child Text showing its digit.
        EnterRoomScript enter = Build.Child<EnterRoomScript>("PanelEnterRoom", null);
        Transform t = enter.transform;
        enter.inputTexts = new List<Text>();
        for (int i = 0; i < 6; i++)
        {
            enter.inputTexts.Add(Build.Text("input" + i, t));
        }
        enter.btnList = new List<GameObject>();
        for (int i = 0; i < 10; i++)
        {
            // With a null target, Build.Button adds no persistent listener, so the digit buttons
            // carry no click binding of their own; the script holds them only through btnList.
            Button digit = Build.Button(null, null, t, i.ToString());
            Build.Text("Text", digit.transform, i.ToString());
            enter.btnList.Add(digit.gameObject);
        }
        // The sure button is likewise unbound; it is named explicitly because its method argument
        // is null.
        enter.button_sure = Build.Button(null, null, t, "button_sure");
        // No name is given, so this button is named "deleteNumber" after its method.
        enter.button_delete = Build.Button(enter, "deleteNumber", t);
        Build.Button(enter, "OnClickClearButton", t);
        Build.Button(enter, "closeDialog", t);
        return enter.gameObject;
    }

    static GameObject Tickling()
    {
        TicklingPanelScript tickling = Build.Child<TicklingPanelScript>("TicklingPanel", null);
        tickling.msgText = Build.Text("msgText", tickling.transform);
        Build.Button(tickling, "OnClickSendBtn", tickling.transform);
        Build.Button(tickling, "OnClickCloseBtn", tickling.transform);
        return tickling.gameObject;
    }

    /// <summary>
    /// T must be a MonoBehaviour so that Child can add it as a component and Button can bind the
    /// close method to it as its target.
    /// </summary>
    static GameObject Closable<T>(string name, string close) where T : MonoBehaviour
    {
        T panel = Build.Child<T>(name, null);
        Build.Button(panel, close, panel.transform);
        return panel.gameObject;
    }

    static GameObject PersonMessage()
    {
        // The root is named "PersonMessageBox" even though the script type is spelled differently.
        PesonMessageBoxScript box = Build.Child<PesonMessageBoxScript>("PersonMessageBox", null);
        Transform t = box.transform;
        box.headIconImage = Build.Child<Image>("headIconImage", t);
        box.nameText = Build.Text("nameText", t);
        box.idText = Build.Text("idText", t);
        box.allPlayAccountText = Build.Text("allPlayAccountText", t);
        box.victoryAccount = Build.Text("victoryAccount", t);
        box.shenglvText = Build.Text("shenglvText", t);
        Build.Button(box, "OnClickClosePanelButton", t);
        return box.gameObject;
    }

    static GameObject Rank()
    {
        PanelRankScript rank = Build.Child<PanelRankScript>("PanelRank", null);
        // An empty container node; the panel's rows go under it.
        rank.rankItemsParent = Build.Node("rankItemsParent", rank.transform);
        Build.Button(rank, "OnClickClosePanel", rank.transform);
        return rank.gameObject;
    }

    /// <summary>
    /// A Text with an Outline effect added on the same GameObject, not on a child.
    /// </summary>
    static Text Outlined(string name, Transform parent)
    {
        Text text = Build.Text(name, parent);
        text.gameObject.AddComponent<Outline>();
        return text;
    }

    static GameObject RankItem()
    {
        PanelRankItemScript item = Build.Child<PanelRankItemScript>("PanelRankItem", null);
        Transform t = item.transform;
        // The background Image sits on the root object itself rather than on a child.
        item.itemBackground = item.gameObject.AddComponent<Image>();
        // The order matters to the script's indexing: index 0 is "rankWinBg" and index 1 is
        // "rankLoseBg".
        item.beijing = new[] { Build.Sprite("rankWinBg"), Build.Sprite("rankLoseBg") };
        item.resultImage = Build.Child<Image>("resultImage", t);
        item.roomID = Outlined("roomID", t);
        item.timeData = Outlined("timeData", t);
        item.playTimeHour = Outlined("playTimeHour", t);
        item.myScore = Outlined("myScore", t);
        // A fixed four slots, filled as otherPlayer0 to otherPlayer3.
        item.otherPlayerTextDatalist = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            item.otherPlayerTextDatalist[i] = Outlined("otherPlayer" + i, t);
        }
        return item.gameObject;
    }

    static GameObject SetMusic()
    {
        SetMusicPanelBoxScript box = Build.Child<SetMusicPanelBoxScript>("SetMusicPanelBox", null);
        Transform t = box.transform;
        box.musicSlider = Build.Child<Slider>("musicSlider", t);
        box.soundSlider = Build.Child<Slider>("soundSlider", t);
        // Four sprites in fixed order: 0 musicOff, 1 musicOn, 2 soundOff, 3 soundOn.
        box.loadTexture = new[] { Build.Sprite("musicOff"), Build.Sprite("musicOn"), Build.Sprite("soundOff"), Build.Sprite("soundOn") };
        // The Image is added to the button's own GameObject, so musicBtnObj is the button's image
        // and not a separate child.
        box.musicBtnObj = Build.Button(box, "OnClickMusicButton", t).gameObject.AddComponent<Image>();
        box.soundBtnObj = Build.Button(box, "OnClickSoundButton", t).gameObject.AddComponent<Image>();
        box.fangyanToggle = Build.Child<Toggle>("fangyanToggle", t);
        box.putonghuaToggle = Build.Child<Toggle>("putonghuaToggle", t);
        Build.Button(box, "OnClickClosePanel", t);
        return box.gameObject;
    }

    static GameObject Sound()
    {
        PanelSoundScript sound = Build.Child<PanelSoundScript>("PanelSound", null);
        Transform t = sound.transform;
        sound.inputText = Build.Text("inputText", t);
        Build.Button(sound, "btnClick", t);
        Build.Button(sound, "OnClickSnedBtn", t);
        Build.Button(sound, "CloseButton", t);
        return sound.gameObject;
    }

    static GameObject DissmissRoom()
    {
        PanelDissmissRoomScript panel = Build.Child<PanelDissmissRoomScript>("PanelDissmissRoom", null);
        Transform t = panel.transform;
        panel.shenqingPlayerText = Build.Text("shenqingPlayerText", t);
        panel.otherPlayerText = Build.Text("otherPlayerText", t);
        panel.otherPlayerText1 = Build.Text("otherPlayerText1", t);
        panel.tipsText = Build.Text("tipsText", t);
        // The CountDown sits on the tips Text, writes into that Text, and has the panel root as
        // its destoryObj.
        CountDown countDown = panel.tipsText.gameObject.AddComponent<CountDown>();
        countDown.text = panel.tipsText;
        countDown.destoryObj = panel.gameObject;
        panel.buttonObj = Build.Node("buttonObj", t);
        // Agree and refuse are placed under buttonObj, so toggling that one node shows or hides
        // both buttons together.
        Build.Button(panel, "OnClickAgreeButton", panel.buttonObj.transform);
        Build.Button(panel, "OnClickRefuseButton", panel.buttonObj.transform);
        // The wait text starts inactive; only its GameObject is stored.
        panel.waitText = Build.Text("waitText", t, "", false).gameObject;
        return panel.gameObject;
    }

    static GameObject GameResult()
    {
        GameResultJieSuan result = Build.Child<GameResultJieSuan>("GameResultPanel", null);
        Transform t = result.transform;
        // The single-round panel ("danju") and the overall panel ("all") are both created
        // inactive. Each has its own itemParent and its own ContinueGame binding to its own
        // script.
        PanelGameResultScript danju = Build.Child<PanelGameResultScript>("danju", t, false);
        danju.itemParent = Build.Node("itemParent", danju.transform);
        Build.Button(danju, "ContinueGame", danju.transform);
        PanelGameResultAllScript all = Build.Child<PanelGameResultAllScript>("all", t, false);
        all.itemParent = Build.Node("itemParent", all.transform);
        Build.Button(all, "ContinueGame", all.transform);
        Build.Button(all, "CloseButton", all.transform);
        Build.Button(all, "ShareButton", all.transform);
        result.danju = danju.gameObject;
        result.all = all.gameObject;
        // Build.Button has no active parameter, so the button is built active and hidden on the
        // next line.
        result.zongjiesuanBtn = Build.Button(result, "onClickZongJieSuanBtn", t, "zongjiesuanBtn").gameObject;
        result.zongjiesuanBtn.SetActive(false);
        return result.gameObject;
    }

    static GameObject DanjuItem()
    {
        PaneldanjuResultItem item = Build.Child<PaneldanjuResultItem>("PaneldanjuResultItem", null);
        Transform t = item.transform;
        // As in RankItem, the background Image is on the item root.
        item.resultBackgrond = item.gameObject.AddComponent<Image>();
        item.resultImage = Build.Child<Image>("resultImage", t);
        item.headIcon = Build.Child<Image>("headIcon", t);
        item.name = Build.Text("name", t);
        item.score = Build.Text("score", t);
        item.boom = Build.Text("boom", t);
        item.guan = Build.Text("guan", t);
        item.fangshui = Build.Text("fangshui", t);
        item.yuPai = Build.Text("yuPai", t);
        // Only the container's Transform is stored, not its GameObject.
        item.cardsParent = Build.Node("cardsParent", t).transform;
        return item.gameObject;
    }

    static GameObject AllItem()
    {
        PanelAllResultItem item = Build.Child<PanelAllResultItem>("PanelAllResultItem", null);
        Transform t = item.transform;
        item.headIcon = Build.Child<Image>("headIcon", t);
        item.fangzhuImage = Build.Child<Image>("fangzhuImage", t);
        item.name = Build.Text("name", t);
        item.score = Build.Text("score", t);
        item.boom = Build.Text("boom", t);
        item.beboom = Build.Text("beboom", t);
        item.zhuolaomazi = Build.Text("zhuolaomazi", t);
        item.bezhuolaomazi = Build.Text("bezhuolaomazi", t);
        item.yuPai = Build.Text("yuPai", t);
        return item.gameObject;
    }

    /// <summary>
    /// Each array has exactly one element: the "suit" and "point" child Images of the card.
    /// </summary>
    static Card CardFace(string name)
    {
        Card card = Build.Child<Card>(name, null);
        card.cardTexture = new[] { Build.Child<Image>("suit", card.transform) };
        card.cardPointTexture = new[] { Build.Child<Image>("point", card.transform) };
        return card;
    }

    /// <summary>
    /// The resulting tree is HandCardPrefab &gt; body &gt; suit, point. The Card's arrays still
    /// reference the same two Images after they are moved, so the card script and CardControl's
    /// body share them.
    /// </summary>
    static GameObject HandCard()
    {
        Card card = CardFace("HandCardPrefab");
        CardControl control = card.gameObject.AddComponent<CardControl>();
        control.body = Build.Node("body", card.transform).transform;
        // The images are reparented under body, so anything done to control.body moves or hides
        // the face images with it.
        card.cardTexture[0].transform.SetParent(control.body);
        card.cardPointTexture[0].transform.SetParent(control.body);
        return card.gameObject;
    }
}
