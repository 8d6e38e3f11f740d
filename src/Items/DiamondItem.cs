/*
 * Grants diamonds; Buy and Use both call Add, which refuses a null param and otherwise converts it
 * to an int amount.
 */
using GameFramework;
using Proj_CarFactory.Player;
using UnityEngine;

namespace Proj_CarFactory.Items
{
	public class DiamondItem : ItemsBase
	{
		public DiamondItem(object param) : base(param)
		{
		}

		public override void Add()
		{
			if (param == null)
			{
				Debug.LogError("添加钻石参数不能为空");
				return;
			}
			ControlBase<PlayerControl>.I.AddVirtualCurrency(VirtualCurrency.Diamond, 0,System.Convert.ToInt32(param), true);
		}

		public override void Buy()
		{
			Add();
		}

        public override void Use()
        {
			Add();
		}
    }
}
