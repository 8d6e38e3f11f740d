/*
 * Handles the gold box item, whose count num comes from the param and defaults to 1. Buy charges
 * diamonds for num boxes and adds them, while Add only adds them, and both send BuyGoldBox and
 * RefreshGold. Use opens num boxes one by one, drawing each car type by weight from the gold box
 * reward pool, then sends the draws in one GainCarTypeData message followed by GoldOpen and
 * RefreshGold.
 */
using System.Collections.Generic;
using GameFramework;
using Proj_CarFactory.Box;
using Proj_CarFactory.CarType;

namespace Proj_CarFactory.Items
{
	public class GoldBoxItem : ItemsBase
	{
		/// <summary>
		/// Pairs a car type id with its draw weight for RandomHelper's weighted pick.
		/// </summary>
		public class CarWeight : RandomObject
		{
			public int id { get; set; }

			public CarWeight(int _id, int _weight)
			{
				id = _id;
				Weight = _weight;
			}
		}

		private int num = 1;
		public GoldBoxItem(object param) : base(param)
		{
			if (param != null)
			{
				num = System.Convert.ToInt32(param);
			}
		}

		public override void Add()
		{
			DataManagerPool.Instance.GetModel<BoxManager>().AddGoldNum(num);
			MsgDispatcher.SendMessage("BuyGoldBox");
			MsgDispatcher.SendMessageGetKey("RefreshGold");
		}

		public override void Buy()
		{
			base.Buy();
			// The diamond cost scales with num: a price of 50 and num 2 costs 100 diamonds.
			ItemsControl.I.ConsumeVirtualCurrency(VirtualCurrency.Diamond, 0 , DataManagerPool.Instance.GetModel<BoxManager>().GetGoldPrice() * num);
			DataManagerPool.Instance.GetModel<BoxManager>().AddGoldNum(num);
			MsgDispatcher.SendMessage("BuyGoldBox");
			MsgDispatcher.SendMessageGetKey("RefreshGold" );
			ReportManager.ReportEvent($"Day0_Box_Buy_{(int)BoxType.Gold}");
		}

        public override void Use()
        {
			List<CarTypeConfig> _carTypeConfigs = new List<CarTypeConfig>();
			// Each pass spends one box, draws one car type and reports one use event before the
			// batch is sent.
			for (int i = 0; i < num; i++)
			{
				DataManagerPool.Instance.GetModel<BoxManager>().ReductGoldNum(1);
				_carTypeConfigs.Add(Random());
				ReportManager.ReportEvent($"Day0_Box_Use_{(int)BoxType.Gold}");
			}
			// The flag sent with the configs is true here, where the copper and silver boxes send
			// false.
			MsgDispatcher.SendMessage("GainCarTypeData", _carTypeConfigs, true, PlayFunc.GoldBox);
			MsgDispatcher.SendMessage("GoldOpen");
			MsgDispatcher.SendMessageGetKey("RefreshGold");
		}
		private CarTypeConfig Random()
		{
			return 
			RandCarTypeConfig(); 
		}
		
		private CarTypeConfig RandCarTypeConfig()
		{
			List<CarWeight> carWeights=new List<CarWeight>();

			foreach (var reward in ControlBase<PlayFuncControl>.I.GetRewardPool(PlayFunc.GoldBox))
			{
				CarWeight carWeight = new CarWeight(reward.Value.itemId, reward.Value.weight);
				carWeights.Add(carWeight);
			}
			// The pick is read from index 0 of the returned list and resolved to its
			// CarTypeConfig.
			carWeights = RandomHelper.GetRandomWeight(carWeights); 
			return DataManagerPool.Instance.GetModel<CarTypeManager>().GetCarTypeConfigById(carWeights[0].id);
		}

	}
}
