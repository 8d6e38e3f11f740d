/*
 * Keeps each module's state in a dictionary by id and saves them as a JSON list in local data. On
 * first run every configured module starts Lock; on load the saved list fills the dictionary.
 * Callers receive the dictionary's own entries, so a state set through ModuleOpen shows in GetData
 * at once, and ModuleOpen and ClearModuleOpen save right after changing states.
 */
using GameFramework;
using GameFramework.Tools;
using System.Collections.Generic;

namespace Proj_CarFactory.Module
{
  [ModelRegister("Proj_CarFactory")]
  public class ModuleOpenManager : DataManagerBase
  {
    private ModelOpenData data;
    
    private Dictionary<int, ModuleOpenItemData> moduleDic;
    public override void OnInit()
    {
      string configStr = ReadLocalData();
      if (string.IsNullOrEmpty(configStr))
      {
        data = new ModelOpenData();
        moduleDic = new Dictionary<int, ModuleOpenItemData>();
        data.moduleOpenItemDatas = new List<ModuleOpenItemData>();
        foreach(var module in ConfigMgr.Instance.dicModuleOpen.Values)
        {
          ModuleOpenItemData model = new ModuleOpenItemData();
          model.id = module.moduleId;
          model.state = ModuleState.Lock;
          data.moduleOpenItemDatas.Add(model);
          // The list and the dictionary share the same entry objects.
          moduleDic.Add(model.id, model);
        }
      }
      else
      {
        data = Json.ToObject<ModelOpenData>(configStr);
        moduleDic = new Dictionary<int, ModuleOpenItemData>();
				for (int i = 0; i < data.moduleOpenItemDatas.Count; i++)
				{
          // Duplicate ids in the saved list would make Dictionary.Add throw.
          moduleDic.Add(data.moduleOpenItemDatas[i].id, data.moduleOpenItemDatas[i]);
				}
        // A module configured after the save starts as Lock, as on first run.
        foreach(var module in ConfigMgr.Instance.dicModuleOpen.Values)
        {
          if (!moduleDic.ContainsKey(module.moduleId))
          {
            moduleDic.Add(module.moduleId, new ModuleOpenItemData() { id = module.moduleId, state = ModuleState.Lock });
          }
        }
      }
    }
    
    public override void OnRelease()
    {
    }
    public override void OnSave()
    {
			// The list is rebuilt from the dictionary, so entries added at load and absent from
			// the loaded list are saved too.
			data.moduleOpenItemDatas = new List<ModuleOpenItemData>(moduleDic.Values);
			string jsStr = Json.ToJson(data);
      SaveLocalData(jsStr);
    }



    public ModuleOpenItemData GetData(int id)
    {
			// Returns null for an unknown id.
			moduleDic.TryGetValue(id, out ModuleOpenItemData data);
			return data;
    
    }

    /// <summary>
    /// 模块开放
    /// </summary>
    public ModuleOpenItemData ModuleOpen(int id, ModuleState state)
    {
			// An unknown id changes nothing and returns null.
			if (moduleDic.ContainsKey(id))
			{
        moduleDic[id].state = state;
        OnSave();
				return moduleDic[id];
			}
      return null;
    }
		/// <summary>
		/// 重置模块功能显示状态
		/// </summary>
		public void ClearModuleOpen()
		{
			foreach (var item in moduleDic.Values)
			{
        item.state = ModuleState.Lock;
        // Each save writes the whole dictionary, so the last one holds every module as Lock.
        OnSave();
      }
		}

    public List<ModuleWidget> CheckModuleOpen(string uiName)
		{
      List<ModuleWidget> uiNameList = new List<ModuleWidget>();
      // A UI with no custom module entry returns null rather than an empty list.
      if (ConfigMgr.Instance.customModuleOpenDic.ContainsKey(uiName))
      {
        Dictionary<string,ModuleOpenConfig> ModuleDic = ConfigMgr.Instance.customModuleOpenDic[uiName];
        foreach(var module in ModuleDic.Values)
        {
          // Each widget carries its module's current state, one per UI node id of that module: a
          // module with two node ids gives two widgets with the same state.
          ModuleState state = GetData(module.moduleId).state;
          for (int j = 0; j < module.UINodeId.Length; j++)
          {
            UINodeConfigConfig tmpNode = ConfigMgr.Instance.dicUINodeConfig[module.UINodeId[j]];
            ModuleWidget moduleWidget = new ModuleWidget(tmpNode.uiName, tmpNode.node, state);
            uiNameList.Add(moduleWidget);
					}
        }
        return uiNameList;
      }
      return null;
    }
  }

}
