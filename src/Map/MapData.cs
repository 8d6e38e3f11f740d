/*
 * Holds the player's current map id and the values derived from the rebuild table for that map and
 * the next one. Only MapId is set directly; SetData must run after it changes or after loading to
 * fill the configs, rates, unlock prices and rebuild costs. Rebuild moves to the next map and
 * refreshes them.
 */
using System.Numerics;
using GameFramework;

namespace Proj_CarFactory.Map
{
	public class MapData
	{
		public int MapId = 1;
		private RebuildConfig config;
		private RebuildConfig nextMapConfig;

		public string MapName => config.mapName.Value;
		public float rate { get; private set; }
		public BigInteger[] stallUnLockPrice { get; private set; }
		public string Des => config.des.Value;
		public string MapRes => config.res;
		public string mineMap => config.img;
		public string previewMap => config.bigImg;

		public string NextMapName => nextMapConfig.mapName.Value;
		public float NextRate { get; private set; }
		public BigInteger[] NextStallUnLockPrice { get; private set; }
		public string NextDes => nextMapConfig.des.Value;
		public string NextMapRes => nextMapConfig.res;
		public string NextMineMap => nextMapConfig.img;
		public string NextPreviewMap => nextMapConfig.bigImg;
		
		/// <summary>
		/// The rebuild requirements come from the next map's row: the cars, gold and stock needed
		/// to move there.
		/// </summary>
		public int RebuildCount => nextMapConfig.rebuild;
		public BigInteger NeedGold { get; private set; }
		public BigInteger NeedStock { get; private set; }
		public bool IsLastMap { get; private set; }

		public void SetData()
		{
			config = MapHelper.GetRebuildMap(MapId);
			int max = MapHelper.GetMaxMapId();
			// A map is the last one when its id reaches the table's entry count, for example id 5
			// in a five row table.
			IsLastMap = MapId >= max;
			//如果是最后一个则次一个是自己
			if (IsLastMap)
			{
				nextMapConfig = config;
			}
			else
			{
				nextMapConfig = MapHelper.GetRebuildMap(MapId+1);
			}
			// Rates are stored in ten-thousandths, so a configured 15000 gives 1.5.
			rate = config.rate / 10000f;
			NextRate = nextMapConfig.rate / 10000f;
			stallUnLockPrice = StingToBigNum(config.unlock);
			NextStallUnLockPrice = StingToBigNum(nextMapConfig.unlock);
			// Costs are parsed from config strings into BigInteger by GetPowByString.
			NeedGold = GameFramework.BigNumExtension.GetPowByString(nextMapConfig.moneyNum);
			NeedStock = GameFramework.BigNumExtension.GetPowByString(nextMapConfig.cup );
		}

		public bool Rebuild()
		{
			// On the last map nothing changes and false is returned.
			if (IsLastMap)
				return false;
			MapId++;
			SetData();
			return true;
		}

		private BigInteger[] StingToBigNum(string[] str)
		{
			// Each unlock string becomes one BigInteger at the same index.
			BigInteger[] bigIntegers=new BigInteger[str.Length];
			for (int i = 0; i < str.Length; i++)
			{
				bigIntegers[i] = GameFramework.BigNumExtension.GetPowByString(str[i]);
			}
			return bigIntegers;
		}
	}
}
