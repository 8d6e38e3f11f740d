/*
 * Plays the coin-flight effect: CreateMoneyEffect builds one shared NormalPool on its first call,
 * awaits an instance of the coin effect prefab spawned from that pool, and hands the pool plus the
 * currency, start position, two curve angles, image count, total amount and callback to the
 * instance's MoneyEffect component.
 */
using GameFramework;
using GameFramework.ObjectPool;
using UnityEngine;
using UnityEngine.Events;

namespace Proj_CarFactory
{
    /// <summary>
    /// 活动界的特效管理类
    /// </summary>
    public static class CustomEffectControl
    {
        #region 支线特效名字

        /// <summary>
        /// 金币特效名称
        /// </summary>
        private static string moneyEffect = "model/effect/GetMoneyEffect";

        #endregion

        /// <summary>
        /// 金币的池子
        /// </summary>
        private static NormalPool pool = null;
        /// <summary>
        /// 金币的池子
        /// </summary>
        private static NormalPool moneyPool = null;



        #region 金币动态特效

        /// <summary>
        /// 创建金币的移动动画
        /// </summary>
        /// <param name="_virtualCurrency">货币类型</param>
        /// <param name="orignalPos">初始化坐标的位置</param>
        /// <param name="firstAngel">第一条贝赛尔曲线角度</param>
        /// <param name="lastAngel">第二条贝赛尔曲线角度</param>
        /// <param name="maxNum">金币图片数量</param>
        /// <param name="_getMoney">获取的总金币</param>
        /// <param name="_callback">OnUpdata回调接口</param>
        public static  async  void CreateMoneyEffect(VirtualCurrency _virtualCurrency,Vector3 orignalPos, int firstAngel, int lastAngel, int maxNum
            , System.Numerics.BigInteger _getMoney, UnityAction _callback = null)
        {
            // The field is static, so the pool is built once and every later call reuses it.
            if (pool == null)
            {
                pool = new NormalPool();
                pool.CreateObjectPool("moneyPool", 300, 10, null);
            }
            GameObject effectObject = (GameObject)await pool.Spawn(moneyEffect);

            MoneyEffect effect = effectObject.GetComponent<MoneyEffect>();
            // If the spawned object has no MoneyEffect, the null-conditional skips both calls and
            // the object is left without setup.
            effect?.SetPool(pool);

            effect?.SetOrignal(_virtualCurrency,orignalPos, firstAngel, lastAngel, maxNum, _getMoney, _callback);
        }




        #endregion
    }


}
