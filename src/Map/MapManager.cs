/*
 * Persists MapData as JSON in local data, starting a fresh MapData at map 1 on first run, and
 * calls SetData after either path so derived fields are rebuilt from the config tables.
 */
using GameFramework;
using GameFramework.Tools;
using UnityEngine;

namespace Proj_CarFactory.Map
{
	[ModelRegister("Proj_CarFactory")]
	public class MapManager : DataManagerBase
	{
		internal MapData data;

		public override void OnInit()
		{
			string configStr = ReadLocalData();
			if (string.IsNullOrEmpty(configStr))
			{
				data = new MapData();
			}
			else
			{
				data = Json.ToObject<MapData>(configStr);
			}
			data.SetData();
		}

		public override void OnRelease()
		{
		}

		public override void OnSave()
		{
			SaveLocalData(Json.ToJson(data));
		}

		/// <summary>
		/// Only changes MapId and derived data; saving is left to OnSave.
		/// </summary>
		internal bool Rebuild() => data.Rebuild();

		public bool IsLastMap() => data.IsLastMap;
	}
}
