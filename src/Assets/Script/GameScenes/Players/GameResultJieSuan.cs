/*
 * Switches the end-of-game result screen between a per-hand panel and a final-total panel, and
 * fills them from one result table whose three player entries sit under the keys "1", "2" and "3".
 */
using UnityEngine;

namespace Assets.Script.GameScenes.Players
{
    public class GameResultJieSuan : MonoBehaviour
    {
        public GameObject danju;                               //单局结算
        public GameObject all;                                 //总结算
        public GameObject zongjiesuanBtn;                                 //总结算按钮

        // Use this for initialization
        void Start()
        {

        }
        /// <summary>
        /// 总结算的按钮
        /// </summary>
        public void onClickZongJieSuanBtn()
        {
            all.SetActive(true);
            danju.SetActive(false);
            zongjiesuanBtn.SetActive(false);
        }
        internal void SetData(HashtableEx ex, string panelName)
        {
            // Any panelName other than "JieShuan_DanJu" is treated as the final result. Both
            // panels are filled and the per-hand one is shown first, and the total-result button
            // then reveals the totals through onClickZongJieSuanBtn.
            if (panelName == "JieShuan_DanJu")
            {
                danju.SetActive(true);
                all.SetActive(false);
                // i runs from 1 to 3, so three player entries are read and each one adds a row to
                // the panel.
                for (int i = 1; i < 4; i++)
                {
                    HashtableEx table = new HashtableEx(ex.GetMap(i.ToString()));
                    danju.GetComponent<PanelGameResultScript>().SetData(table);
                }
            }
            else
            {
                zongjiesuanBtn.SetActive(true);
                danju.SetActive(true);
                for (int i = 1; i < 4; i++)
                {
                    HashtableEx table = new HashtableEx(ex.GetMap(i.ToString()));
                    all.GetComponent<PanelGameResultAllScript>().SetData(table);
                    danju.GetComponent<PanelGameResultScript>().SetData(table);
                }
            }
        }
    }


}
