/*
 * Controls map relocation and the loaded map scene. OnInit must run first to fetch the MapManager,
 * whose MapData feeds the rebuild UI and the rebuild check. Rebuild advances the map through
 * MapManager and then swaps the scene object: it destroys the old map and awaits CreateMap, which
 * loads the prefab named by MapData.MapRes under the GameScene object and caches its
 * GameSceneMono. The port, hint point and car show calls forward to that cached component and do
 * nothing while it is null.
 */
using System.Threading.Tasks;
using DG.Tweening;
using GameFramework;
using Proj_CarFactory.CarShow;
using Proj_CarFactory.UI.Rebuild;
using UnityEngine;

namespace Proj_CarFactory.Map
{
	public class MapControl : ControlBase<MapControl>, IControl
	{
		private MapManager mapManager;

		private GameObject map;
		private GameObject mapParent;
		private GameSceneMono mapGameSceneMono;
		public bool ActiveUpdate { get; set; }

		public MapData mapData => mapManager.data;

		public void OnInit()
		{
			mapManager=DataManagerPool.Instance.GetModel<MapManager>();
		}

		public void ShowRebuildUI()
		{
			GameFrameEntry.GetModule<UIModule>().Show<RebuildUI>(mapData);
		}

		/// <summary>
		/// Relocation needs the car show count to reach the next map's RebuildCount and gold and
		/// stock to meet its costs, on any map but the last; for example RebuildCount 10 with 12
		/// cars passes the first test.
		/// </summary>
		public bool CheckReBuild()
		{
			int carNum = (int)GameStatisticsExpansion.GameValue(StatisticsEvent.CurrWorldCarShowCount);
			System.Numerics.BigInteger gold = (System.Numerics.BigInteger) GameStatisticsExpansion.GameValue(StatisticsEvent.GameCurrGlods);
			System.Numerics.BigInteger stock = (System.Numerics.BigInteger) GameStatisticsExpansion.GameValue(StatisticsEvent.GameCurrStock);
			if (carNum >= mapData.RebuildCount&& gold >= mapData.NeedGold&& stock>= mapData.NeedStock && !mapData.IsLastMap)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public async void Rebuild()
		{
			// On the last map the manager returns false and all scene work is skipped, though the
			// save below still runs.
			if (mapManager.Rebuild())
			{
				GameFrameEntry.GetModule<EffectModule>().Show(EffectDefine.Removal,Vector3.zero,null,SortingLayer.NameToID("UIMessage"),100);
				await new WaitForSeconds(0.8f);
				GameFrameEntry.GetModule<UIModule>().Close<RebuildUI>();
				GameStatisticsExpansion.AddEventCount(StatisticsEvent.ReBuildCount);
				// MapId has already advanced, so MapId - 1 is the map just left: moving from map 2
				// to 3 reports 2.
				ReportManager.ReportEvent($"Day0_Relocate_Progress_{mapManager.data.MapId - 1}");
				Debug.Log($"上报:第{mapManager.data.MapId - 1}次搬迁时");
				DataManagerPool.Instance.GetModel<CarShowManager>().ResetTimes();
				// The old map is destroyed before the new one loads, so the two are never both in
				// the scene.
				Object.Destroy(map);
				await CreateMap();
				GlobaDataManager.ReshStallMultiple();
				MsgDispatcher.SendMessage("Rebuild");
			}
			// This runs after the awaited steps, so after a successful move the saved data holds
			// the new MapId.
			mapManager.OnSave();
		}

		public async Task CreateMap()
		{
			if (mapParent==null)
			{
				// The GameScene parent is looked up once and reused for every later map.
				mapParent = GameObject.Find("GameScene");
			}

			map=await LoadHelper.LoadModelPrefab("SceneMap/"+ mapData.MapRes);
			map.transform.SetParent(mapParent.transform);
			mapGameSceneMono=map?.GetComponent<GameSceneMono>();
		}

		public void OpenPortCloseHintPoint()
		{
			mapGameSceneMono?.OpenPortCloseHintPoint();
		}

		public void ClosePortOpenHintPoint()
		{
			mapGameSceneMono?.ClosePortOpenHintPoint();
		}

		public void OpenCarShow()
		{
			mapGameSceneMono?.OpenCarShow();
		}

		public AudioSource GetPlaneAudioSource()
		{
			return mapGameSceneMono.GetPlaneAudioSource();
		}

		public void OnDispose()
		{
		}

		public void Updata(float elapseSeconds, float realElapseSeconds)
		{
		}
	}
}
