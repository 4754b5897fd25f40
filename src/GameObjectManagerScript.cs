/*
 * Shared helper, reached through getInstance, that instantiates prefabs from Resources/Prefab and
 * attaches them under a UI parent. LoadTipPanel first removes existing tip panels so a new one
 * replaces them, then fills in the text and starts its action. The other loaders attach dialogs
 * and generic prefabs to the canvas held by GlobalDataScript or to a given parent.
 */
using UnityEngine;

public class GameObjectManagerScript
{
    private static GameObjectManagerScript _instance;

    public Transform parent;

    private GameObject createPanel;

    public GameObjectManagerScript()
    {
    }

    /// <summary>
    /// The instance is created on the first call and the same one is returned afterwards.
    /// </summary>
    public static GameObjectManagerScript getInstance()
    {
        if (_instance == null)
        {
            _instance = new GameObjectManagerScript();
        }

        return _instance;
    }

    public GameObject LoadTipPanel(string str, string panelName = "TipPanel", Transform parentObj = null, int time = 1)
    {

        // These fixed clone names are looked up whatever panelName is passed. GameObject.Find
        // returns only one active object per name, so at most one of each kind is removed per
        // call.
        GameObject cards = GameObject.Find("CardsTip(Clone)");
        GameObject cardsBig = GameObject.Find("CardsBigTip(Clone)");
        GameObject other = GameObject.Find("TipPanel(Clone)");
        if (cards)
        {
            cards.GetComponent<TipPanelScript>().DestoryThisPanel();
        }

        if (cardsBig)
        {
            cardsBig.GetComponent<TipPanelScript>().DestoryThisPanel();
        }

        if (other)
        {
            other.GetComponent<TipPanelScript>().DestoryThisPanel();
        }

        GameObject panel =
            GameObject.Instantiate(
            Resources.Load("Prefab/" + panelName) as GameObject);


        if (parentObj == null)
        {
            // Assigning transform.parent keeps the world transform, which is why local scale and
            // position are reset right after.
            panel.transform.parent = GameObject.Find("Canvas").transform;
        }
        else
        {
            panel.transform.parent = parentObj;
        }

        panel.transform.localScale = Vector3.one;
        panel.transform.localPosition = new Vector3(0f, 0f);
        // time is passed through to the panel together with the text; the panel is started only
        // after its text is set.
        panel.GetComponent<TipPanelScript>().setText(str, time);

        panel.GetComponent<TipPanelScript>().startAction();

        return panel;
    }


    /// <summary>
    /// 弹出对话框
    /// </summary>
    /// <param name="titlestr"></param>
    /// <param name="msgstr"></param>
    public void loadDialog(string titlestr, string msgstr, DialogPanelScript.ButtonOnClick yesCallBack, DialogPanelScript.ButtonOnClick noCallBack)
    {
        GameObject httpdialog =
            GameObject.Instantiate(
                                               Resources.Load("Prefab/ImageBaseDialog") as GameObject);

        httpdialog.transform.parent = GlobalDataScript.getInstance().canvsTransfrom;
        httpdialog.transform.localScale = Vector3.one;
        httpdialog.transform.localPosition = Vector3.zero;

        // The dialog always shows both buttons' callbacks through the true flag passed to
        // setContent.
        httpdialog.GetComponent<DialogPanelScript>().setContent(titlestr, msgstr, true, yesCallBack, noCallBack);
    }


    public GameObject LoadPerfabByName(string prefabName, Transform parentObj)
    {
        // createPanel keeps only the most recently created object and is overwritten on each call.
        createPanel = GameObject.Instantiate(Resources.Load("Prefab/" + prefabName)) as GameObject;
        createPanel.transform.parent = parentObj;
        createPanel.transform.localScale = Vector3.one;
        createPanel.transform.position = new Vector3(600f, 400f);

        // Zeroing both offsets makes the rect's edges coincide with its anchors, which decides its
        // final placement after the fixed position above.
        createPanel.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        createPanel.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);

        return createPanel;
    }

    public static T loadPerfab<T>(string perfabName)
    {
        GameObject obj =  GameObject.Instantiate(Resources.Load("Prefab/" + perfabName)) as GameObject;
        // SetParent keeps the world position, and only the scale is reset here. GetComponent<T>
        // yields the component, or null if the prefab lacks it.
        obj.transform.SetParent(GlobalDataScript.getInstance().canvsTransfrom);
        obj.transform.localScale = Vector3.one;

        return obj.GetComponent<T>();
    }

}
