/*
 * Runs a countdown each frame, destroys destoryObj once the time drops below zero, and about every
 * half second rewrites text with the minutes and seconds left, worded for a game that will
 * continue or one that will end by default.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Script.utilTool
{
    public class CountDown : MonoBehaviour
    {
        /// <summary>
        /// 统计每场游戏时间
        /// 
        /// 
        /// </summary>
        public GameObject destoryObj;
        /// <summary>
        /// Seconds left. SetTimeStartNum must set this before the first Update, because from zero
        /// the first subtraction goes negative and destroyObj is destroyed at once.
        /// </summary>
        float _time;
        public Text text;
        int total = 7200;
        bool _continue;
        private float ss = 0;
        public void Update()
        {
            _time -= Time.deltaTime;
            if (_time < 0)
            {
                _time = 0;
                Destroy(destoryObj);

            }
            ss += Time.deltaTime;
            if (ss > 0.5f)
            {
                if (_continue)
                {
                    // The fraction is dropped before splitting: 125.7 seconds floors to 125, which
                    // gives 2 minutes and 5 seconds.
                    var mins = Mathf.FloorToInt(_time % 3600) / 60;
                    var secds = Mathf.FloorToInt(_time % 3600) % 60;
                    text.text = "牌局将在" + mins.ToString() + " ：" + secds + "秒后继续";
                    ss = 0;
                }
                else
                {

                    var mins = Mathf.FloorToInt(_time % 3600) / 60;
                    var secds = Mathf.FloorToInt(_time % 3600) % 60;
                    text.text = "牌局将在" + mins.ToString() + " ：" + secds + "秒后默认结束";
                    ss = 0;
                }


            }
        }
        public void showTime()
        {
            total -= 1;
        }

        /// <summary>
        /// 设置倒数数值
        /// </summary>
        /// <param name="num">默认情况倒数</param>
        /// <param name="isContinue">已经决定继续游戏的倒数</param>
        public void SetTimeStartNum(int num, bool isContinue)
        {
            _continue = isContinue;
            // Starting above the 0.5 threshold makes the next Update show the new time at once.
            ss = 1;
            _time = num;
        }
    }
}
