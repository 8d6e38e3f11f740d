/*
 * Decides whether each feature module is Lock, Tips or Open from the number of unlocked stalls and
 * shows or hides its UI nodes to match. OnInit gets the ModuleOpenManager and subscribes to
 * Module_Open, which re-evaluates every configured module, and to OpenUI, which applies stored
 * states to the nodes of the UI just opened; OnDispose removes both listeners. A state change is
 * stored through the manager, applied to UIs already loaded, and announced with per-module
 * response and hint point messages.
 */
using System.Reflection;
using GameFramework;
using Proj_CarFactory.Stall;
using Proj_CarFactory.UI.TipUI;
using UnityEngine;
using UnityEngine.UI;

namespace Proj_CarFactory.Module
{
    /// <summary>
    /// 模块开放控制类
    /// </summary>
    public class ModuleOpenControl : ControlBase<ModuleOpenControl>, IControl
    {
        #region Property / Field

        public bool ActiveUpdate { get; set; }
        private ModuleOpenManager moduleOpenMgr;

        #endregion

        #region Public Method

        public void OnDispose()
        {
            MsgDispatcher.RemoveEventListener("Module_Open", AllModuleOpen);
            MsgDispatcher.RemoveEventListener("OpenUI", CheckModuleNodeOpen);
        }

        public void OnInit()
        {
            moduleOpenMgr = DataManagerPool.Instance.GetModel<ModuleOpenManager>();
            MsgDispatcher.AddEventListener("Module_Open", AllModuleOpen);
            MsgDispatcher.AddEventListener("OpenUI",CheckModuleNodeOpen);
        }
        /// <summary>
        /// Runs the full evaluation once without waiting for a Module_Open message.
        /// </summary>
        public void InitData()
        {
            AllModuleOpen(null);
        }

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
        }
        //检测当前界面哪些节点开放
        public void CheckModuleNodeOpen(object[] arg)
        {
            // The opened UI arrives as the first argument; if it is not a BaseUI the name is empty
            // and no node is touched.
            var param = arg[0] as BaseUI;
            var uiName = param?.GetType().Name ?? string.Empty;
            var moduleWidgets= moduleOpenMgr.CheckModuleOpen(uiName);
            if (param != null && moduleWidgets !=null && moduleWidgets.Count > 0)
            {
                for (int i = 0; i < moduleWidgets.Count; i++)
                {
                    // Only widgets recorded for this UI change; Tips and Open both show the node
                    // and Lock hides it.
                    if (moduleWidgets[i].UIName==uiName)
                    {
                        param.Get(moduleWidgets[i].widgetName)?.SetActive( moduleWidgets[i].state != ModuleState.Lock);
                    }
                }
            }
        }
        private void AllModuleOpen(object[] arg)
        {
            var num = StallGroup.I.unlockStallNum;
            // The event key carries the unlocked stall count, for example Day0_Car_Progress_4 with
            // four stalls unlocked.
            ReportManager.ReportOnceEvent($"Day0_Car_Progress_{num}",false);
            
            foreach(var module in ConfigMgr.Instance.dicModuleOpen.Values)
            {
                ModuleOpen(module.moduleId);
            }
        }

        private void ModuleOpen(int moduleId)
        {
            // The evaluation starts from the stored state, so a branch that assigns nothing keeps
            // it.
            ModuleOpenItemData moduleOpenItemData = moduleOpenMgr.GetData(moduleId);
            ModuleOpenConfig config = GetConig(moduleOpenItemData.id);
            ModuleState state = moduleOpenItemData.state;

            // With no separate tips threshold a module only moves to Open once openParam is
            // reached; below it a Cycle module drops back to Lock and any other keeps its stored
            // state.
            if (config.tipsParam == 0 || config.tipsParam == config.openParam)
            {
                if (StallGroup.I.unlockStallNum >= config.openParam)
                {
                    state = ModuleState.Open;
                }
                else
                {
                    if (config.LockType == (int)ModuleLockType.Cycle)
                    {
                        state = ModuleState.Lock;
                    }
                }
            }
            else
            {
                // With two thresholds, for example tipsParam 3 and openParam 5, five or more
                // stalls give Open and three or four give Tips.
                if (StallGroup.I.unlockStallNum >= config.openParam)
                {
                    state = ModuleState.Open;
                }
                else if (StallGroup.I.unlockStallNum >= config.tipsParam)
                {
                    state = ModuleState.Tips;
                }
                else
                {
                    // Below tipsParam a Cycle module locks, while any other module becomes Tips
                    // unless it is still Lock, so this method never relocks a non-Cycle module
                    // once shown.
                    if (config.LockType == (int)ModuleLockType.Cycle)
                    {
                        state = ModuleState.Lock;
                    }
                    else
                    {
                        if (state!=ModuleState.Lock)
                        {
                            state = ModuleState.Tips;
                        }
                    }
                }
            }

            // An unchanged state ends here, so no save, node update or message happens.
            if (moduleOpenItemData.state == state)
            {
                return;
            }
            // The manager saves at once and returns its stored entry, now holding the new state.
            moduleOpenItemData=moduleOpenMgr.ModuleOpen(moduleId,state);
            ModuleOpenConfig tmpConfig = ConfigMgr.Instance.dicModuleOpen[moduleOpenItemData.id];
            if (tmpConfig.UINodeId.Length>0)
            {
                for (int i = 0; i < tmpConfig.UINodeId.Length; i++)
                {
                    UINodeConfigConfig tmpNode = ConfigMgr.Instance.dicUINodeConfig[tmpConfig.UINodeId[i]];
                    // Only UIs that are currently loaded are updated; a missing UI or node is
                    // skipped.
                    BaseUI tmpUI = GameFrameEntry.GetModule<UIModule>().GetUI(tmpNode.uiName);
                    if (tmpUI!=null)
                    {
                        GameObject nodeObj=tmpUI.Get(tmpNode.node);
                        if (nodeObj==null)
                        {
                            continue;
                        }
                        nodeObj.SetActive(moduleOpenItemData.state != ModuleState.Lock);
                    }
                }
            }
            // Listeners keyed by module id hear every change, and the hint point flag is true only
            // for Open.
            MsgDispatcher.SendMessage("Module_OpenResponse"+moduleOpenItemData.id);
            if (moduleOpenItemData.state==ModuleState.Open)
            {
                MsgDispatcher.SendMessageGetKey("Module_OpenHintPoint"+moduleOpenItemData.id,true);
            }
            else
            {
                MsgDispatcher.SendMessageGetKey("Module_OpenHintPoint"+moduleOpenItemData.id,false);
            }
        }
        public ModuleOpenConfig GetConig(int id)
        {
            // Returns null when the id is not configured.
            ConfigMgr.Instance.dicModuleOpen.TryGetValue(id, out ModuleOpenConfig config);
            return config;
        }

        public ModuleOpenItemData GetModuleData(int moduleId)
        {
            return moduleOpenMgr.GetData(moduleId);
        }

        public void ClearModuleOpen()
        {
            moduleOpenMgr.ClearModuleOpen();
        }

        public bool GetModuleIsOpen(int moduleId)
        {
            ModuleOpenItemData data = GetModuleData(moduleId);
            return data.state == ModuleState.Open;
        }

		/// <summary>
		/// Returns true after showing a tip when the module's openParam exceeds the unlocked stall
		/// count and it is not Open; for example openParam 6 with 4 stalls shows the tip formatted
		/// with 6.
		/// </summary>
		public static bool GetShowTips(int constOpen)
        {
            var result = false;
            var stallNum = StallGroup.I.unlockStallNum;
            var cfg = ModuleOpenControl.I.GetConig(constOpen);
            if (cfg.openParam > stallNum && !ModuleOpenControl.I.GetModuleIsOpen(constOpen))
            {
                string strTips = GameFrameEntry.GetModule<LangModule>().GetFormat("CF.ModuleOpen.Tips", cfg.openParam);
                TipControl.I.ShowTip(strTips, TipAnima.TipAnima_Alpha);
                result = true;
            }

            return result;
        }
        #endregion
        
    }
}
