/*
 * Data types for module states: ModelOpenData is the saved list of per-module id and state
 * entries, and ModuleWidget ties one node of a named UI to the state that node should reflect.
 */
using System.Collections.Generic;

namespace Proj_CarFactory.Module 
{
  public class ModelOpenData
  {
    public List<ModuleOpenItemData> moduleOpenItemDatas;
  }
  public class ModuleOpenItemData
  {
    /// <summary>
    /// 模块id
    /// </summary>
    public int id;
    /// <summary>
    /// 模块状态
    /// </summary>
    public ModuleState state;
  }
  public class ModuleWidget
  {
    public string UIName;
    public string widgetName;
    public ModuleState state;
    
    public ModuleWidget(string _UIName,string _widgetName, ModuleState _state)
    {
      widgetName = _widgetName;
      state = _state;
      UIName = _UIName;
    }
  }
}
