using System.Collections.Generic;
using System.Linq;
using GameFramework;
using UnityEngine;

namespace Proj_CarFactory.Guide
{
	/// <summary>
	/// Loads, merges and saves tutorial step progress.
	/// </summary>
	[ModelRegister("Proj_CarFactory")]
	public class GuideManager : DataManagerBase
	{
		internal Dictionary<int, GuideData> dicGuides;

		public override void OnInit()
		{
			string jsonstr = ReadLocalData();
			if (!string.IsNullOrEmpty(jsonstr))
			{
				var datas = GameFramework.Tools.Json.ToObject<GuideJsonData>(jsonstr);
				this.dicGuides = new Dictionary<int, GuideData>();
				if (datas != null)
				{
					foreach (var guidedata in datas.datas)
					{
						// Add throws on duplicate SIDs in the saved data. Steps no longer in config
						// are dropped, as they have no config to be set from.
						if (ConfigMgr.Instance.dicGuide.ContainsKey(guidedata.SID))
						{
							this.dicGuides.Add(guidedata.SID, guidedata);
						}
					}
				}

			}
			InitData();
		}

		/// <summary>
		/// Adds config steps that are new and reapplies config to saved ones. Steps saved but
		/// absent from config were dropped on loading.
		/// </summary>
		void InitData()
		{
			if (dicGuides == null)
			{
				dicGuides = new Dictionary<int, GuideData>();
			}

			foreach (var config in ConfigMgr.Instance.dicGuide.Values)
			{
				if (!dicGuides.TryGetValue(config.id, out GuideData guidedata))
				{
					guidedata = new GuideData();
					dicGuides.Add(config.id, guidedata);
				}

				// A step interrupted mid-run is restarted from Active on the next launch.
				if (guidedata.state == EGuideState.Runing)
				{
					guidedata.state = EGuideState.Active;
				}

				guidedata.SetData(config);
			}

			// 完成集合中需完成的任务
			var dicQueryGuide = new Dictionary<int, List<GuideData>>(); // <当前集合ID,指引数据>
			foreach (var item in dicGuides.Values)
			{
				if (!dicQueryGuide.TryGetValue(item.GuideList, out List<GuideData> listData))
				{
					listData = new List<GuideData>();
					dicQueryGuide.Add(item.GuideList, listData);
				}
				listData.Add(item);
			}

			// Per list: if a focus step exists, its state decides the whole list. If it is Over,
			// every step is Over; otherwise all go back to Lock, so a partly played list restarts
			// from the start.
			foreach (var list in dicQueryGuide.Values)
			{
				// 查找额外任务
				GuideData focusGuide = null;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].IsFoucs)
					{
						focusGuide = list[i];
						break;
					}
				}
				if (focusGuide != null)
				{
					if (focusGuide.state == EGuideState.Over)
					{
						for (int i = 0; i < list.Count; i++)
						{
							list[i].state = EGuideState.Over;
						}
					}
					else
					{
						for (int i = 0; i < list.Count; i++)
						{
							list[i].state = EGuideState.Lock;
						}
					}
				}
			}

        }

		public override void OnRelease()
		{
		}

		public override void OnSave()
		{
			string json = GameFramework.Tools.Json.ToJson(new GuideJsonData() { datas = dicGuides.Values.ToList() });
			SaveLocalData(json);
		}
	}


}
