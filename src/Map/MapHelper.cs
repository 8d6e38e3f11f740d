/*
 * Looks up rebuild table rows: a missing id logs an error and returns null, and the highest map id
 * is taken as the table's entry count.
 */
using GameFramework;

namespace Proj_CarFactory.Map
{
	public class MapHelper
	{
		public static RebuildConfig GetRebuildMap(int id)
		{
			if (!ConfigMgr.Instance.dicRebuild.TryGetValue(id, out RebuildConfig config))
			{
				GameFramework.CLog.Error($"在搬迁表中未找到ID为[{id}]的数据");
			}
			return config;
		}

		public static int GetMaxMapId()
		{
			return ConfigMgr.Instance.dicRebuild.Count;
		}
	}
}
