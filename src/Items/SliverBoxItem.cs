/*
 * Handles the silver box item, whose count num comes from the param and defaults to 1. Buy charges
 * diamonds for num boxes and adds them, Add only adds them, and both send BuySilverBox and
 * RefreshSilver. Use opens num boxes one by one, drawing each car type by weight from the silver
 * box reward pool, then sends all draws in one GainCarTypeData message followed by SilverOpen and
 * RefreshSilver.
 */
using System.Collections.Generic;
using GameFramework;
using Proj_CarFactory.Box;
using Proj_CarFactory.CarType;

namespace Proj_CarFactory.Items
{
	public class SliverBoxItem : ItemsBase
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

		private int num=1;

		public SliverBoxItem(object param) : base(param)
		{
			if (param != null)
			{
				 num=System.Convert.ToInt32( param);
			}
		}

        public override void Add()
		{
			DataManagerPool.Instance.GetModel<BoxManager>().AddSilverNum(num);
			MsgDispatcher.SendMessage("BuySilverBox");
			MsgDispatcher.SendMessageGetKey("RefreshSilver");
			
		}

		public override void Buy()
		{
			base.Buy();
			// The diamond cost scales with num: a price of 30 and num 4 costs 120 diamonds.
			ItemsControl.I.ConsumeVirtualCurrency(VirtualCurrency.Diamond, 0 , DataManagerPool.Instance.GetModel<BoxManager>().GetSilverPrice() * num);
			DataManagerPool.Instance.GetModel<BoxManager>().AddSilverNum(num);
			MsgDispatcher.SendMessage("BuySilverBox");
			MsgDispatcher.SendMessageGetKey("RefreshSilver" );
			ReportManager.ReportEvent($"Day0_Box_Buy_{(int)BoxType.Silver}");
		}

        public override void Use()
        {
			List<CarTypeConfig> _carTypeConfigs = new List<CarTypeConfig>();
			// Each pass spends one box, draws one car type and reports one use event, so the sent
			// list holds num configs.
			for (int i = 0; i < num; i++)
			{
				DataManagerPool.Instance.GetModel<BoxManager>().ReductSilverNum(1);
				_carTypeConfigs.Add(Random());
				ReportManager.ReportEvent($"Day0_Box_Use_{(int)BoxType.Silver}");
			}
			MsgDispatcher.SendMessage("GainCarTypeData", _carTypeConfigs, false, PlayFunc.SliverBox);
			MsgDispatcher.SendMessage("SilverOpen");
			MsgDispatcher.SendMessageGetKey("RefreshSilver");
		}
		private CarTypeConfig Random()
		{

			return RandCarTypeConfig();
		}
		
		private CarTypeConfig RandCarTypeConfig()
		{
			List<CarWeight> carWeights=new List<CarWeight>();

			foreach (var reward in ControlBase<PlayFuncControl>.I.GetRewardPool(PlayFunc.SliverBox))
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
