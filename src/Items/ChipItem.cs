/*
 * Wraps a car chip reward: the constructor keeps the param only when it is a CarTypeItemData,
 * leaving null otherwise, and Add hands that data to CarTypeManager.
 */
using Proj_CarFactory.CarType;
using UnityEngine;

namespace Proj_CarFactory.Items
{
	public class ChipItem : ItemsBase
	{
		private CarTypeItemData data;
		public ChipItem(object param) : base(param)
		{
			if (param != null)
			{
				data = param as CarTypeItemData;
			}
		}

		public override void Add()
		{
			GameFramework.DataManagerPool.Instance.GetModel<CarTypeManager>().SetCarTypeDataByData(data);
		}
	}
}
