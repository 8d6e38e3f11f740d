/*
 * Keeps the active buffs keyed by BuffType and reacts to the AddBuff and RemoveBuff messages.
 * Adding goes through BuffUtil.CreateBuff, which receives the dictionary by ref, and then starts
 * the returned buff. Both adding and removing finish by asking GlobaDataManager to recompute the
 * stall multiple. Dispose unsubscribes and disposes every buff still held.
 */
using Proj_CarFactory.Buff;
using GameFramework;
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework.Tools;

namespace Proj_CarFactory.Buff
{
    public class BuffControl : ControlBase<BuffControl>, IControl
    {
        List<int> buffTimerId;
        public Dictionary<BuffType, BuffOwnerBase> buffs;

        public bool ActiveUpdate { get; set; }

        public void OnDispose()
        {
            MsgDispatcher.RemoveEventListener("AddBuff", AddBuff);
            MsgDispatcher.RemoveEventListener("RemoveBuff", RemoveBuff);
            foreach (var item in buffs)
            {
                item.Value.OnDispose();
            }
        }

        public void OnInit()
        {
            buffTimerId = new List<int>();
            buffs = new Dictionary<BuffType, BuffOwnerBase>();
            MsgDispatcher.AddEventListener("AddBuff", AddBuff);
            MsgDispatcher.AddEventListener("RemoveBuff", RemoveBuff);
        }

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
        }
        /// <summary>
        /// arg[0] must be a BuffType. The optional arg[1] is a duration passed through
        /// Convert.ToInt32, so fractional values are rounded. Without arg[1], -1 is passed to
        /// CreateBuff.
        /// </summary>
        private void AddBuff(object[] arg)
        {
            if(arg==null || arg.Length == 0)
            {
                Debug.LogError("buff类型为空");
                return;
            }

            float Addtime = -1;
            if(arg.Length>1)
            {
                Addtime = Convert.ToInt32(arg[1]);
            }

            BuffType type = (BuffType)arg[0];
            BuffOwnerBase buffOwner =  BuffUtil.CreateBuff(type,ref buffs, Addtime);
            buffOwner.StartUseBuff();
            GlobaDataManager.ReshStallMultiple();
        }
        private void RemoveBuff(object[] arg)
        {
            if (arg == null || arg.Length == 0)
            {
                Debug.LogError("移除buff类型为空");
                return;
            }

            // Only drops the dictionary entry; the removed buff's OnDispose is not called here.
            BuffType type = (BuffType)arg[0];
            if(buffs.ContainsKey(type))
            {
                buffs.Remove(type);
            }
            GlobaDataManager.ReshStallMultiple();
        }
        
    }
}
