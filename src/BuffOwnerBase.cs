/*
 * Runs one timed buff. AddBuff stores the BuffData, and StartUseBuff restarts a TimeModule timer
 * for data.time. The timer's callbacks keep data.time as the time left and pass it to
 * EveryTimeEvent on each tick. At the end they reset the data, broadcast RemoveBuff and call
 * CompleteEvent. Subclasses supply the two event hooks and may override the start hook.
 */
namespace Proj_CarFactory
{
    using Buff;
    using GameFramework;
    using Proj_CarFactory.Port;
    using Proj_CarFactory.Sell;
    using UnityEngine;

    ///<summary>
    /// BUFF基类
    ///</summary>
    /// <remarks>
    /// 完整的时长信息和倒计时信息都统一到BuffData的信息中
    /// 运用route方式包装buff的逻辑，buff的功能，buff的持续性
    /// BUFF的表现层
    /// BUFF的数据管理应该由buff自己处理
    /// </remarks>

    public abstract class BuffOwnerBase : IBuffOwner
    {
        /// <summary>
        /// Handle of the running timer, -1 until StartUseBuff registers one; OnDispose removes it
        /// by this handle.
        /// </summary>
        private int serId = -1;
        public BuffData data;
        protected abstract void CompleteEvent();
        protected abstract void EveryTimeEvent(float time);
        public void AddBuff(BuffData buff)
        {
            data = buff;
        }
        public void StartUseBuff()
        {
            // The timer already running is removed before a new one is registered.
            GameFrameEntry.GetModule<TimeModule>().RemoveUnityTimer(this.serId);
            // The timer length is read from data, so AddBuff must run before this call.
            this.serId = GameFrameEntry.GetModule<TimeModule>().AddUnityTimer(data.time, false, Complete, UpdateTime, EveryTime);
            StartUseEvent();
        }
        protected virtual void StartUseEvent()
        {

        }
        private void Over()
        {
            data.time = 0;
            data.buffState = BuffState.UnUse;
            MsgDispatcher.SendMessage("RemoveBuff", data.type);
            MsgDispatcher.SendMessageGetKey("RemoveBuff" + data.type);
        }
        private void Complete()
        {
            // Over runs before CompleteEvent, so the hook already sees time 0 and state UnUse.
            Over();
            CompleteEvent();
        }
        private void UpdateTime(float time)
        {
            // Time left is the whole time minus the passed value: 7200 whole and 100 passed leaves
            // 7100.
            data.time = data.wholeTime - time;
        }
        private void EveryTime()
        {
            EveryTimeEvent(data.time);
        }
        public void OnDispose()
        {
            GameFrameEntry.GetModule<TimeModule>().RemoveUnityTimer(serId);
        }
    }
}
