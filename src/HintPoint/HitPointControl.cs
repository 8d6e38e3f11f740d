/*
 * Places and clears hint dot prefabs on UI buttons. AttachHintPoint resolves the button name to a
 * node id and pairs the button and guid with a condition. It records the pair in
 * hintPointEventMapping and in buttonDic under "node_guid". Conditions later call
 * CheckHintCount(nodeId, guid), which finds the button by that key, totals condition values with
 * module-open gating, and creates or removes the dot. hintCacheDic records the intended shown
 * state per button and guid, which stops duplicate dots. OnInit must run before RegisterCondition
 * or PreRegisterCondition, and those must run before attaching buttons that share their
 * conditions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GameFramework;
using Proj_CarFactory.Module;
using UnityEngine;

namespace Proj_CarFactory.HintPoint
{
    public class HitPointControl : ControlBase<HitPointControl>, IControl
    {
        /// <summary>
        /// Shared conditions keyed by node id. Adding the same id twice throws, so
        /// RegisterCondition and PreRegisterCondition can each run only once.
        /// </summary>
        private Dictionary<int, HintPointCondition> conditionDic;

        /// <summary>
        /// Per button, the condition attached for each guid. A button's entry is added but never
        /// removed; only its guid keys are.
        /// </summary>
        private Dictionary<GameObject, Dictionary<int, HintPointCondition>> hintPointEventMapping;

        /// <summary>
        /// Maps "node_guid" strings to buttons, so conditions that know only their node id and guid
        /// can find the button to redraw.
        /// </summary>
        private Dictionary<string, GameObject> buttonDic;

        //储存控件已经显示和不显示的状态
        private Dictionary<GameObject, Dictionary<int, bool>> hintCacheDic;

        /// <summary>
        /// Unity appends "(Clone)" to instantiated objects, so RemoveHintPoint finds a dot only if
        /// the hintStyle prefab is named HintPoint or hintPointScene.
        /// </summary>
        private string hintPointName = "HintPoint(Clone)";
        private string hintPointSceneName = "hintPointScene(Clone)";
        /// <summary>
        /// A scratch key rebuilt by each call: node 13 with guid 2 gives "13_2".
        /// </summary>
        private string nodeGuidStr;

        private string concat = "_";

        public bool ActiveUpdate { get; set; }

        public void OnDispose()
        {
        }

        public void OnInit()
        {
            hintPointEventMapping = new Dictionary<GameObject, Dictionary<int, HintPointCondition>>();
            conditionDic = new Dictionary<int, HintPointCondition>();
            buttonDic = new Dictionary<string, GameObject>();
            hintCacheDic = new Dictionary<GameObject, Dictionary<int, bool>>();
        }

        public void RegisterCondition()
        {
            // Each constructor runs TipsEvent, whose CheckHintCount call returns early because no
            // button is in buttonDic yet. The value waits in condition until a button attaches.
            conditionDic.Add(UIMonitorId.CuId,
                new CuHintCondition(ConfigMgr.Instance.UIMonitorDic[UIMonitorId.CuId]));
            conditionDic.Add(UIMonitorId.SilverId,
                new SliverHintCondition(ConfigMgr.Instance.UIMonitorDic[UIMonitorId.SilverId]));
            conditionDic.Add(UIMonitorId.GoldId,
                new GoldHintCondition(ConfigMgr.Instance.UIMonitorDic[UIMonitorId.GoldId]));
            conditionDic.Add(UIMonitorId.ScienceGold,
                new ScienceGoldHintCondition(ConfigMgr.Instance.UIMonitorDic[UIMonitorId.ScienceGold]));
            conditionDic.Add(UIMonitorId.ScienceStock,
                new ScienceStockHintCondition(ConfigMgr.Instance.UIMonitorDic[UIMonitorId.ScienceStock]));
            // Toggle ids 11 to 19 give nine conditions, one for each stall 1 to 9 by nodeId % 10.
            for (int i = UIMonitorId.CarTypeToggle1; i <= UIMonitorId.CarTypeToggle9; i++)
            {
                conditionDic.Add(i,
                    new CarTypeToggleHitCondition(ConfigMgr.Instance.UIMonitorDic[i]));
            }

           
            conditionDic.Add(UIMonitorId.Sell,
                new SellHintCondition(ConfigMgr.Instance.UIMonitorDic[UIMonitorId.Sell]));
            conditionDic.Add(UIMonitorId.Port,
                new PortHintCondition(ConfigMgr.Instance.UIMonitorDic[UIMonitorId.Port]));
            conditionDic.Add(UIMonitorId.CarShow,
                new CarShowHintCondition(ConfigMgr.Instance.UIMonitorDic[UIMonitorId.CarShow]));
            conditionDic.Add(UIMonitorId.Rebuild,
                new RebuildHintCondition(ConfigMgr.Instance.UIMonitorDic[UIMonitorId.Rebuild]));
        }

        public void PreRegisterCondition()
        {
            // Travel is registered only here, not by RegisterCondition; a second call throws on
            // the duplicate key.
            conditionDic.Add(UIMonitorId.Travel,
                new TravelHintCondition(ConfigMgr.Instance.UIMonitorDic[UIMonitorId.Travel]));
        }

        public void Updata(float elapseSeconds, float realElapseSeconds)
        {
        }

        public void AttachHintPoint(GameObject thisButton, int guid = 0, object param = null)
        {
            // This is the first guid for this button, so the button's guid table is built here.
            if (!hintPointEventMapping.ContainsKey(thisButton))
            {
                Dictionary<int, HintPointCondition> dic = new Dictionary<int, HintPointCondition>();
                int n = -1;
                // TryGetValue sets its out value to 0 on a miss, so a miss is kept as -1 for this
                // check.
                n = ConfigMgr.Instance.uiNodeMapping.TryGetValue(thisButton.name, out int node) ? node : -1;
                // A name missing from uiNodeMapping logs an error and returns before anything is
                // recorded or drawn.
                if (n == -1)
                {
                    Debug.LogError("uinodeconfig表没找到节点" + thisButton.name);
                    return;
                }

                nodeGuidStr = n + concat + guid;
                // Add throws if this node and guid pair is already registered, for instance by a
                // second button with the same name.
                buttonDic.Add(nodeGuidStr, thisButton); //添加节点
                HintPointCondition con;
                conditionDic.TryGetValue(n, out con);
                // The node has no shared condition, so a plain HintPointCondition is built from
                // its monitor config and listens through the base TipsEvent handler.
                if (con == null)
                {
                    //如果node查找不到对应节点，如赛车类型节点根据每条记录生成的，找到对应id，取配置其中的第一个配置
                    UIMonitorConfigConfig config;
                    ConfigMgr.Instance.UIMonitorDic.TryGetValue(n, out config);
                    con = new HintPointCondition(config, guid, param);
                }
                else
                {
                    // Guid 0 reuses the shared instance, so every guid-0 button on a node reads
                    // one value. Any other guid gets a fresh condition of the same concrete type,
                    // built through its (config, guid, param) constructor, which subscribes
                    // separately.
                    if (guid != 0)
                    {
                        UIMonitorConfigConfig config;
                        ConfigMgr.Instance.UIMonitorDic.TryGetValue(n, out config);
                        con = (HintPointCondition)
                            System.Activator.CreateInstance(con.GetType(), new object[] { config, guid, param });
                    }
                }

                dic.Add(guid, con);
                hintPointEventMapping.Add(thisButton, dic);
            }
            else
            {
                // The button is already known, so a guid it does not have yet is added by the same
                // steps as above.
                if (!hintPointEventMapping[thisButton].ContainsKey(guid))
                {
                    int n = -1;
                    n = ConfigMgr.Instance.uiNodeMapping.TryGetValue(thisButton.name, out int node) ? node : -1;
                    if (n == -1)
                    {
                        Debug.LogError("uinodeconfig表没找到节点" + thisButton.name);
                        return;
                    }

                    nodeGuidStr = n + concat + guid;
                    buttonDic.Add(nodeGuidStr, thisButton); //添加节点

                    HintPointCondition con;
                    conditionDic.TryGetValue(n, out con);
                    if (con == null)
                    {
                        //如果node查找不到对应节点，如赛车类型节点根据每条记录生成的，找到对应id，取配置其中的第一个配置
                        UIMonitorConfigConfig config;
                        ConfigMgr.Instance.dicUIMonitorConfig.TryGetValue(n, out config);
                        con = new HintPointCondition(config, guid, param);
                    }
                    else
                    {
                        if (guid != 0)
                        {
                            UIMonitorConfigConfig config;
                            ConfigMgr.Instance.UIMonitorDic.TryGetValue(n, out config);
                            con = (HintPointCondition)
                                System.Activator.CreateInstance(con.GetType(), new object[] { config, guid, param });
                        }
                    }

                    hintPointEventMapping[thisButton].Add(guid, con);
                }
                else
                {
                    // A repeated button and guid leaves the existing condition in place; the
                    // refresh below still runs.
                    Debug.LogError(string.Format("请检查{0}{1}", thisButton, guid));
                }
            }

            // Draws or clears the dot right away from the condition's current value, since
            // registration may have evaluated it before the button existed.
            CheckHintCount(thisButton, guid);
        }

        public void RemoveHintEvent(GameObject thisButton, int guid = 0)
        {
            Dictionary<int, HintPointCondition> dic;
            hintPointEventMapping.TryGetValue(thisButton, out dic);

            HintPointCondition con = null;
            if (dic != null)
            {
                dic.TryGetValue(guid, out con);
            }
            // Detaches the condition's event listeners before it is dropped from the table.
            con?.OnDispose();

            if (hintPointEventMapping.ContainsKey(thisButton))
            {
                // Only the guid key goes. The button stays in hintPointEventMapping, so a later
                // attach takes the known-button branch.
                hintPointEventMapping[thisButton].Remove(guid);
            }

            int n = -1;
            n = ConfigMgr.Instance.uiNodeMapping.TryGetValue(thisButton.name, out int node) ? node : -1;
            if (n == -1)
            {
                Debug.LogError("uinodeconfig表没找到节点" + thisButton.name);
                return;
            }

            nodeGuidStr = n + concat + guid;
            // Without this key, CheckHintCount(nodeId, guid) finds no button and returns, so
            // events for the removed guid stop redrawing.
            buttonDic.Remove(nodeGuidStr);

            // Only this guid's cache is dropped; the button's other guids keep theirs, so their
            // next refresh does not create a second dot.
            if (hintCacheDic.ContainsKey(thisButton))
            {
                hintCacheDic[thisButton].Remove(guid);
            }
        }

        /// <summary>
        /// Guid 0 sums every condition on the button and stops at the first positive total. A
        /// closed module adds nothing and keeps the running count at 0 or above.
        /// </summary>
        private async void CheckHintCount(GameObject thisButton, int guid)
        {
            int count = 0;
            Dictionary<int, HintPointCondition> hintPointEventDic;
            // Only AttachHintPoint calls this, after the button's entry exists, so the lookup
            // succeeds.
            hintPointEventMapping.TryGetValue(thisButton, out hintPointEventDic);
            HintPointCondition condition;
            if (guid == 0)
            {
                // Guid 0 aggregates every guid on the button. For example, an open-module value 0
                // followed by a module-free value 2 gives count 2 and a dot.
                foreach (var keyValue in hintPointEventDic.Values)
                {
                    int moduleId;
                    ConfigMgr.Instance.uiNode_moduleIdMapping.TryGetValue(keyValue.config.nodeId, out moduleId);
                    ModuleOpenItemData moduleData = ControlBase<ModuleOpenControl>.I.GetModuleData(moduleId);
                    if (moduleData != null)
                    {
                        if (moduleData.state == ModuleState.Open)
                        {
                            count += keyValue.condition;
                            if (count > 0)
                            {
                                break;
                            }
                        }
                        else
                        {
                            count = System.Math.Max(count, 0);
                        }
                    }
                    else
                    {
                        count += keyValue.condition;
                    }
                }
            }
            else
            {
                // Any other guid looks only at its own condition, and a closed module forces 0.
                hintPointEventDic.TryGetValue(guid, out condition);
                if (condition != null)
                {
                    int moduleId;
                    ConfigMgr.Instance.uiNode_moduleIdMapping.TryGetValue(condition.config.nodeId, out moduleId);
                    ModuleOpenItemData moduleData = ControlBase<ModuleOpenControl>.I.GetModuleData(moduleId);
                    if (moduleData != null)
                    {
                        if (moduleData.state == ModuleState.Open)
                        {
                            count = condition.condition;
                        }
                        else
                        {
                            count = 0;
                        }
                    }
                    else
                    {
                        count = condition.condition;
                    }
                }
            }

          
            if (count > 0)
            {
                // The button name maps to the same node id found at attach time, which keys the
                // monitor config for the dot's style.
                int uiMonitorConfigId = ConfigMgr.Instance.uiNodeMapping[thisButton.name];
                await CreateHintPoint(thisButton, guid, ConfigMgr.Instance.UIMonitorDic[uiMonitorConfigId]);
            }
            else
            {
                RemoveHintPoint(thisButton, guid);
            }
        }

        /// <summary>
        /// Conditions call this after their value changes; it recomputes the dot for the button
        /// registered under this node and guid.
        /// </summary>
        public async Task CheckHintCount(int nodeId, int guid = 0)
        {
            int count = 0;
            nodeGuidStr = nodeId + concat + guid;
            GameObject thisButton;
            buttonDic.TryGetValue(nodeGuidStr, out thisButton);
            // No button is attached for this node and guid yet, or it was removed, so there is
            // nothing to draw.
            if (thisButton == null)
            {
                return;
            }

            Dictionary<int, HintPointCondition> hintPointEventDic;
            // buttonDic and hintPointEventMapping are filled together and mapping entries are
            // never removed, so this lookup finds the button.
            hintPointEventMapping.TryGetValue(thisButton, out hintPointEventDic);
            HintPointCondition condition;
            if (guid == 0)
            {
                foreach (var keyValue in hintPointEventDic.Values)
                {
                    int moduleId;
                    ConfigMgr.Instance.uiNode_moduleIdMapping.TryGetValue(keyValue.config.nodeId, out moduleId);
                    ModuleOpenItemData moduleData = ControlBase<ModuleOpenControl>.I.GetModuleData(moduleId);
                    if (moduleData != null) //设置关联模块，如果关联模块是开启状态，则数量会叠加，否则和0比较，返回叠加最大的一个
                    {
                        if (moduleData.state == ModuleState.Open)
                        {
                            count += keyValue.condition;
                            if (count > 0)
                            {
                                break;
                            }
                        }
                        else
                        {
                            count = System.Math.Max(count, 0);
                        }
                    }
                    else
                    {
                        count += keyValue.condition;
                    }
                }
            }
            else
            {
                if (hintPointEventDic == null)
                {
                    return;
                }

                hintPointEventDic.TryGetValue(guid, out condition);

                if (condition != null)
                {
                    int moduleId;
                    ConfigMgr.Instance.uiNode_moduleIdMapping.TryGetValue(condition.config.nodeId, out moduleId);
                    ModuleOpenItemData moduleData = ControlBase<ModuleOpenControl>.I.GetModuleData(moduleId);
                    if (moduleData != null)
                    {
                        if (moduleData.state == ModuleState.Open)
                        {
                            count = condition.condition;
                        }
                        else
                        {
                            count = 0;
                        }
                    }
                    else
                    {
                        count = condition.condition;
                    }
                }
            }

            if (count > 0)
            {
                // Here the monitor config is keyed directly by the node id passed in.
                await CreateHintPoint(thisButton, guid, ConfigMgr.Instance.UIMonitorDic[nodeId]);
            }
            else
            {
                RemoveHintPoint(thisButton, guid);
            }
        }

        /// <summary>
        /// The cache is marked true before the await. A second call during the asset load returns
        /// early and does not make a duplicate dot, and a dot hidden during the load is not made.
        /// </summary>
        private async Task CreateHintPoint(GameObject button, int guid, UIMonitorConfigConfig config)
        {
            if (hintCacheDic.ContainsKey(button))
            {
                if (hintCacheDic[button].ContainsKey(guid))
                {
                    //如果控件存在，该记录也有，但是已经设置为显示，所以取消本次操作
                    if (hintCacheDic[button][guid])
                    { 
                        // Already marked shown means a dot exists or is loading, so nothing more
                        // is done.
                        return;
                    } 
                    else
                    {
                        hintCacheDic[button][guid] = true;
                    }
                }
                else
                {
                    hintCacheDic[button].Add(guid, true);
                }
            }
            else
            {
                //在没储存控件的状态下添加记录，且设置为显示
                var temp = new Dictionary<int, bool>();
                temp.Add(guid, true);
                hintCacheDic.Add(button, temp);
            }

            // Loads the style prefab named by config.hintStyle; the cached state above may change
            // while this awaits.
            GameObject hintPointAsset = await LoadHelper.LoadAsset<GameObject>(config.hintStyle);
            // A RemoveHintPoint during the load has marked the dot hidden again: none is made.
            if (!hintCacheDic.TryGetValue(button, out Dictionary<int, bool> shown) || !shown.TryGetValue(guid, out bool show) || !show)
            {
                return;
            }
            GameObject GO_hintPoint = Object.Instantiate(
                hintPointAsset, button.transform);
            GO_hintPoint.transform.SetParent(button.transform);
            RectTransform rect_hintPoint = GO_hintPoint.GetComponent<RectTransform>();
            // hintType is cast to RectTransform.Edge (Left 0, Right 1, Top 2, Bottom 3) and the
            // dot is pinned to that edge with zero inset, keeping its width as size. For example,
            // hintType 1 sets it flush on the right.
            rect_hintPoint.SetInsetAndSizeFromParentEdge((RectTransform.Edge)config.hintType, 0, rect_hintPoint.sizeDelta.x);
            // offect then overrides the anchored position as x and y.
            rect_hintPoint.anchoredPosition = new Vector2((float)config.offect[0], (float)config.offect[1]);
            // scale supplies the x and y scale.
            GO_hintPoint.transform.localScale = new Vector3((float)config.scale[0], (float)config.scale[1]);
        }

        private void RemoveHintPoint(GameObject button, int guid)
        {
            // Marks the guid hidden, adding the record if needed, so a CreateHintPoint still
            // loading sees false and stops.
            if (hintCacheDic.ContainsKey(button))
            {
                //如果控件有记录
                if (hintCacheDic[button].ContainsKey(guid))
                {
                    {
                        //如果该记录设置为显示
                        if (hintCacheDic[button][guid])
                            hintCacheDic[button][guid] = false;
                    }
                }
                else
                {
                    hintCacheDic[button].Add(guid, false);
                }
            }
            else
            {
                //如果没有控件储存，添加该控件，且该记录设置为不显示
                var temp = new Dictionary<int, bool>();
                temp.Add(guid, false);
                hintCacheDic.Add(button, temp);
            }

            //执行删除操作
            Transform hintPoint_tra = button.transform.Find(hintPointName);
            // Find checks direct children only. The dot is found by name, not by guid, so
            // whichever dot sits under the button is destroyed, and only the first match per call.
            if (hintPoint_tra == null)
                hintPoint_tra = button.transform.Find(hintPointSceneName);
            if (hintPoint_tra == null)
                return;
            // Unity's Destroy takes effect at the end of the frame, so the child can still be
            // found until then.
            Object.Destroy(hintPoint_tra.gameObject);
        }
    }
   
}
