/*
 * Base hint condition that listens on each configured event name and turns each event into an int.
 * It keeps the latest value per event key, asks HitPointControl to redraw the dot, and publishes
 * the largest value on the node's message. Subclasses override ConditionChange to compute the
 * value, and may override RegisteredEvents to bind their own handler per event instead of
 * TipsEvent. When the node maps to a module, that module's open message also triggers the first
 * handler. OnDispose detaches every listener the constructor added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework;
using Proj_CarFactory.Module;
using UnityEngine;

namespace Proj_CarFactory.HintPoint
{
    public class HintPointCondition
    {
        public UIMonitorConfigConfig config;

        /// <summary>
        /// Holds the delegates passed to AddEventListener, so OnDispose removes the same instances.
        /// </summary>
        private List<MsgDispatcher.EventHandler> handleList;

        //存事件的List
        protected List<Action<object[]>> actions;

        /// <summary>
        /// Key是条件，Value是数值
        /// </summary>
        private Dictionary<string, int> conditionDic;

        //记录点击的button具体某个属性
        protected object param;

        protected int guid;

        protected ModuleOpenItemData moduleData;
        /// <summary>
        /// The latest computed value; after TipsEvent it holds the maximum over all event keys, and
        /// HitPointControl reads it to decide whether a dot shows.
        /// </summary>
        public int condition = 0;

        public HintPointCondition(UIMonitorConfigConfig _config, int _guid = 0, object _param = null)
        {
            config = _config;
            guid = _guid;
            param = _param;
            actions = new List<Action<object[]>>();

            handleList = new List<MsgDispatcher.EventHandler>();

            conditionDic = new Dictionary<string, int>();
            // This virtual hook runs before any subclass constructor body. It must leave at least
            // one action per configured event, or actions[i] below throws.
            RegisteredEvents();
            for (int i = 0; i < config.tipsEvent.Length; i++)
            {
                conditionDic.Add(config.tipsEvent[i], 0);
                handleList.Add(actions[i].Invoke);
                MsgDispatcher.AddEventListener(config.tipsEvent[i], handleList[i]);
            }

            int moduleId;
            ConfigMgr.Instance.uiNode_moduleIdMapping.TryGetValue(config.nodeId, out moduleId);
            moduleData = ControlBase<ModuleOpenControl>.I.GetModuleData(moduleId);
            if (moduleData != null)
            {
                MsgDispatcher.AddEventListener("Module_OpenHintPoint" + moduleData.id, handleList[0]);
            }
        }

        protected virtual void RegisteredEvents()
        {
            for (int i = 0; i < config.tipsEvent.Length; i++)
            {
                actions.Add(TipsEvent);
            }
        }

        /// <summary>
        /// TipsEvent：触发HintPointCondition，检查该节点是否需要提示;需要后续处理的请重载
        /// </summary>
        public async void TipsEvent(params object[] arg)
        {
            ConditionChange(arg);
            string eventKey = (string)arg[arg.Length - 1]; //取最后一个为当前执行函数的标识，多个监听会触发多个方法，触发时次方法会被调用
            ChangeConditionDic(condition, eventKey);
            // The constructor seeds one zero per configured event, so this count is already
            // reached when subclasses call TipsEvent.
            if (conditionDic.Count >= config.tipsEvent.Length)
            {
                //全部参数返回才行
                //取数值最大的一个，赋值给condition
                condition = conditionDic.First(a => a.Value == conditionDic.Values.Max()).Value;
                string msg = ConfigMgr.Instance.dicUINodeConfig[config.nodeId].node;
                await ControlBase<HitPointControl>.I.CheckHintCount(config.nodeId, guid);
                MsgDispatcher.SendMessageGetKey(msg, condition);
            }
        }

        protected virtual void ConditionChange(params object[] arg)
        {
            int.TryParse(arg[0].ToString(), out condition);
        }

        /// <summary>
        /// ChangeConditionDic：修改条件字典
        /// </summary>
        /// <param name="condit">功能解锁状态</param>
        /// <param name="strKey">key值</param>
        private void ChangeConditionDic(int condit, string strKey)
        {
            // The module open message only re-triggers evaluation and is not stored, so it never
            // adds an entry that counts toward the maximum.
            if (moduleData != null && strKey == "Module_OpenHintPoint" + moduleData.id)
            {
                return;
            }
            
            if (!conditionDic.ContainsKey(strKey))
            {
                //条件数组的长度等于字典数量
                conditionDic.Add(strKey, condit);
            }
            else
            {
                conditionDic[strKey] = condit;
            }
        }

        public void OnDispose()
        {
            for (int i = 0; i < config.tipsEvent.Length; i++)
            {
                MsgDispatcher.RemoveEventListener(config.tipsEvent[i], handleList[i]);
            }
            
            if (moduleData != null)
            {
                MsgDispatcher.RemoveEventListener("Module_OpenHintPoint" + moduleData.id, handleList[0]);
            }
        }
    }
}
