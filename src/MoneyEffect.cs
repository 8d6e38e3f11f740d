/*
 * Plays a currency pickup animation. SetOrignal picks the gold or diamond sprite and target icon,
 * credits the player once and starts SwapnMoney, which moves a coin out to random points around
 * the start. Each finished move enqueues the coin, and Update then retargets the shared tween to
 * the top bar icon. Each arrival sends FlyMoney or FlyDiamond, or calls the callback, then hides
 * the coin after 0.4 s. Once arrivals reach maxnum, this object goes back to the pool. One coin
 * object and one tween serve every spawn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using GameFramework;

namespace Proj_CarFactory
{
    /// <summary>
    /// 金币收集特效
    /// </summary>
    public class MoneyEffect : MonoBehaviour
    {
        #region 金币，钻石的父节点名称字符串
        /// <summary>
        /// Child names looked up in MainSceneTopUI to find the icon the coins fly to.
        /// </summary>
        private const string goldIconStr = "imgGoldIcon";
        private const string diamondIconStr = "imgDiamondIcon";
        #endregion
        public Sprite moneySprite;
        public Sprite diamondSprite;
        //管理每个飞到右侧的金币
        public List<GameObject> money;
        //为了获取金币和钻石经过右侧坐标
        public GameObject moneyParent;
        //金币模型
        public GameObject moneyBoom;
        //金币图片
        public Image moneyImg;
        //到达右侧先到达的金币列表
        private Queue<GameObject> arriveFirstMoney;
        //生成到现在的金币数量
        private int arrivedCount;
        //金币飞起的起始角度
        private int angel0;
        //金币飞起的最终角度
        private int angel1;
        //最大飞起金币数量
        private int maxnum;
        //获得金币的数量
        private System.Numerics.BigInteger getMoney;
        //回调函数
        private UnityAction callback;
        //通货类型信息
        private VirtualCurrency virtualCurrency;
        // 左上角md坐标
        Vector3 pos = new Vector3(-1, 9.2f, 0);
        // 第三象限终点
        int[] radius = { 10, 40 };
        private GameFramework.ObjectPool.NormalPool pool;
        /// <summary>
        /// Instantiated the first time and reactivated on later spawns, so every spawn moves this
        /// one object.
        /// </summary>
        private GameObject moneyL;
        /// <summary>
        /// Built once with SetAutoKill(false) so it survives completion and can be given new values
        /// and restarted.
        /// </summary>
        private Tweener tweener;

        //金币的飞起效果
        private IEnumerator SwapnMoney()
        {
            int i = 0;
            while (i < maxnum)
            {
                // Waits 0.1 s halfway through. With maxnum 10 the pause comes before the sixth
                // spawn (i == 5); with 7, integer division puts it at i == 3.
                if (i == (maxnum / 2))
                {
                    yield return new WaitForSeconds(0.1f);
                }
                Vector3 moneyTarget = RandomCalculationJumpPoint();
                if (moneyL == null)
                {
                    moneyL = Instantiate(moneyBoom, moneyParent.transform, false);
                }
                else
                {
                    moneyL?.SetActive(true);
                }
                // Resets the coin to moneyParent's origin, which SetOrignal moved to the start
                // position.
                moneyL.transform.localPosition = Vector3.zero;
                // Captured so the completion callback enqueues the object used by this spawn.
                GameObject moneyNow = moneyL;
                if (tweener == null)
                {
                    tweener = moneyL.transform.DOMove(moneyTarget, 0.4f).SetEase(Ease.OutCirc).OnComplete(() =>
                    {
                        arriveFirstMoney.Enqueue(moneyNow);
                    }).SetAutoKill(false);
                }
                else
                {
                    // The flight to the bar left the tween speed based; the spawn takes 0.4 s again.
                    tweener?.ChangeValues(moneyL.transform.position, moneyTarget, 0.4f).SetSpeedBased(false).SetEase(Ease.OutCirc)
                        .OnComplete(() => { arriveFirstMoney.Enqueue(moneyNow); }).Restart();
                }
                i++;
            }
        }

        /// <summary>
        /// Shared 0.4 s wait used by both the hide and the pool coroutines.
        /// </summary>
        private WaitForSeconds waitSeconds = new WaitForSeconds(0.4f);
        public void SetPool(GameFramework.ObjectPool.NormalPool _pool)
        {
            pool = _pool;
        }
        //设置初始化信息
        public void SetOrignal(VirtualCurrency _virtualCurrency, Vector3 orignalPos, int firstAngel, int lastAngel, int maxNum, System.Numerics.BigInteger _getMoney, UnityAction _callback = null)
        {
            if (_virtualCurrency == VirtualCurrency.Gold)
            {
                moneyImg.sprite = moneySprite;
                pos = GameFrameEntry.GetModule<UIModule>().GetUI<Proj_CarFactory.UI.MainMenu.MainSceneTopUI>().Get(goldIconStr).transform.position;
            }
            else
            {
                moneyImg.sprite = diamondSprite;
                pos = GameFrameEntry.GetModule<UIModule>().GetUI<Proj_CarFactory.UI.MainMenu.MainSceneTopUI>().Get(diamondIconStr).transform.position;
            }
            Transform uiTip = GameFrameEntry.GetModule<UIModule>().UIRoot.Find(EUINode.UITip.ToString()).transform;
            // Moved under the UITip node of the UI root so the effect draws with the tip layer.
            transform.SetParent(uiTip);
            virtualCurrency = _virtualCurrency;
            moneyParent.transform.position = orignalPos;
            angel0 = firstAngel;
            angel1 = lastAngel;
            maxnum = maxNum;
            // Arrivals are counted again for this run, as a pooled effect comes back with the last count.
            arrivedCount = 0;
            callback = _callback;
            // BigInteger division truncates: 1005 over 10 coins gives 100. Gold credits that one
            // share, while a diamond always adds 1. maxNum 0 throws a division by zero here.
            getMoney = _getMoney / maxnum;
            if (virtualCurrency == VirtualCurrency.Gold)
            {
                ControlBase<ItemsControl>.I.AddVirtualCurrency(VirtualCurrency.Gold, getMoney);
            }
            else
            {
                ControlBase<ItemsControl>.I.AddVirtualCurrency(VirtualCurrency.Diamond, 1);
            }
            // Created on the first run and emptied on reuse, so no arrival from an earlier run
            // carries over. Update reads this queue, so SetOrignal must run before the object
            // updates.
            if (arriveFirstMoney == null)
            {
                arriveFirstMoney = new Queue<GameObject>();
            }
            else
            {
                arriveFirstMoney?.Clear();
            }
            StartCoroutine(SwapnMoney());
        }

        // 1. 生成随机数
        // 2. 计算金币终点坐标
        private Vector3 RandomCalculationJumpPoint()
        {
            int randomAngel = RandomHelper.Random(angel0, angel1);
            int randomRadius = RandomHelper.Random(radius[0], radius[1]);
            // Scales the random radius to world units: a random value of 35 gives 1 unit, and 10
            // gives about 0.29.
            float convertRadius = randomRadius / 35.0f;
            return GetRadiusPos(randomAngel, convertRadius);
        }

        // 根据角度和半径计算坐标  sin和cos都是弧度制
        private Vector3 GetRadiusPos(float Angel, float radius)
        {
            // Degrees become radians here: angle 90 with radius 1 lands 1 unit above moneyParent
            // at the same x.
            float targetX = this.moneyParent.transform.position.x + radius * Mathf.Cos(Angel * Mathf.PI / 180);
            float targetY = this.moneyParent.transform.position.y + radius * Mathf.Sin(Angel * Mathf.PI / 180);
            return new Vector3(targetX, targetY, this.moneyParent.transform.position.z);
        }

        private void Update()
        {
            // Drains every arrival queued since the last frame.
            while (arriveFirstMoney.Count > 0)
            {
                GameObject moneyQue = arriveFirstMoney.Dequeue();
                // SetSpeedBased makes 0.8 a speed in units per second, so flight time grows with
                // the distance to the icon.
                tweener.ChangeValues(moneyQue.transform.position, pos, 0.8f).SetSpeedBased().SetEase(Ease.InCirc)
                    .OnComplete(() =>
                    {
                        if (callback == null)
                        {
                            if (virtualCurrency == VirtualCurrency.Gold)
                            {
                                MsgDispatcher.SendMessage("FlyMoney");
                            }
                            else
                            {
                                MsgDispatcher.SendMessage("FlyDiamond");
                            }
                        }
                        else
                        {
                            callback();
                        }
                        arrivedCount++;
                        StartCoroutine(MoneyActive(moneyQue));
                        // With 10 coins the tenth arrival starts the return to the pool, 0.4 s
                        // later.
                        if (arrivedCount >= maxnum)
                        {
                            StartCoroutine(PoolSwapn());
                        }
                    }).Restart();
            }
        }

        private IEnumerator MoneyActive(GameObject moneyQue)
        {
            yield return waitSeconds;
            moneyQue?.SetActive(false);
        }
        private IEnumerator PoolSwapn()
        {
            yield return waitSeconds;
            // The pool comes from SetPool; without one, the object stays where it is.
            pool?.UnSpawn(this.gameObject);
        }
    }
}
