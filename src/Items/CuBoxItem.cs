/*
 * Handles the copper box item, whose count num comes from the param and defaults to 1. Buy charges
 * gold for num boxes and adds them, Add only adds them, and Use opens num boxes one by one, each
 * drawing a car type by weight from the copper box reward pool. Every path ends with a RefreshCu
 * message so listeners can update the shown box count.
 */
using System.Collections.Generic;
using GameFramework;
using Proj_CarFactory.Box;
using Proj_CarFactory.CarType;

namespace Proj_CarFactory.Items
{
	public class CuBoxItem : ItemsBase
	{
		/// <summary>
		/// Pairs a car type id with its draw weight so the reward pool can go through
		/// RandomHelper's weighted pick.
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
		public CuBoxItem(object param) : base(param)
		{
			if (param != null)
			{
				num = System.Convert.ToInt32(param);
			}
		}

		public override void Buy()
		{
			base.Buy();
			// The cost scales with num: a price of 200 and num 3 charges 600 gold before the 3
			// boxes are added.
			ItemsControl.I.ConsumeVirtualCurrency(VirtualCurrency.Gold, DataManagerPool.Instance.GetModel<BoxManager>().GetCuPrice() * num);
			DataManagerPool.Instance.GetModel<BoxManager>().AddCuNum(num);
			MsgDispatcher.SendMessageGetKey("RefreshCu" );
			ReportManager.ReportEvent($"Day0_Box_Buy_{(int)BoxType.Cu}");
		}

		public override void Add()
		{
			DataManagerPool.Instance.GetModel<BoxManager>().AddCuNum(num);
			MsgDispatcher.SendMessageGetKey("RefreshCu" );
		}

        public override void Use()
        {
			List<CarTypeConfig> _carTypeConfigs = new List<CarTypeConfig>();
			//为了节省服务器压力 多次开启时，先不访问服务器沦出一个
			for (int i = 0; i < num; i++)
			{
				// Each pass spends one box, draws one car type and reports one use event, so num
				// boxes give num configs in the list sent after the loop.
				DataManagerPool.Instance.GetModel<BoxManager>().ReductCuNum(1);
				_carTypeConfigs.Add(Random());
				ReportManager.ReportEvent($"Day0_Box_Use_{(int)BoxType.Cu}");
			}
			//统一访问服务器
			MsgDispatcher.SendMessage("GainCarTypeData", _carTypeConfigs, false, PlayFunc.CuBox);
			MsgDispatcher.SendMessageGetKey("RefreshCu");
		}
		private CarTypeConfig Random()
		{
			return RandCarTypeConfig(); 
		}
		
		private CarTypeConfig RandCarTypeConfig()
		{
			List<CarWeight> carWeights=new List<CarWeight>();

			// Every entry in the copper box reward pool becomes a candidate carrying its
			// configured weight.
			foreach (var reward in ControlBase<PlayFuncControl>.I.GetRewardPool(PlayFunc.CuBox))
			{
				CarWeight carWeight = new CarWeight(reward.Value.itemId, reward.Value.weight);
				carWeights.Add(carWeight);
			}
			// The pick is read from index 0 of the list GetRandomWeight returns, and its id is
			// resolved to a CarTypeConfig.
			carWeights = RandomHelper.GetRandomWeight(carWeights);

			return DataManagerPool.Instance.GetModel<CarTypeManager>().GetCarTypeConfigById(carWeights[0].id);
		}

	}
}
