/*
 * Turns a repeat car chip into diamonds: Add ignores the stored chip data and adds diamonds equal
 * to the configured price of the repeat chip item.
 */
using GameFramework;
using Proj_CarFactory.CarType;
using UnityEngine;

namespace Proj_CarFactory.Items
{
	public class RepeatChipItem : ItemsBase
	{
		private CarTypeItemData data;
		public RepeatChipItem(object param) : base(param)
		{
			if (param != null)
			{
				data = param as CarTypeItemData;
			}
		}

		public override void Add()
		{

			ControlBase<ItemsControl>.I.AddItem(ItemConst.diamond, ControlBase<ItemsControl>.I.GetItem(ItemConst.RepeatChipId).price);
		}
	}
}
