/*
 * Grants gold from the param, which may be a BigInteger or any value whose string form
 * GetPowByString parses; Buy and Use both just call Add.
 */
using GameFramework;
using Proj_CarFactory.Player;
using System.Numerics;
using UnityEngine;

namespace Proj_CarFactory.Items
{
	public class GoldItem : ItemsBase
	{
		public GoldItem(object param) : base(param)
		{
		}


		public override void Add()
		{
			// A null param logs an error and grants nothing.
			if (param == null)
			{
				Debug.LogError("添加金币参数不能为空");
				return;
			}
			BigInteger value;
			if (param is BigInteger bigInteger)
			{
				value = bigInteger;
			}
			else
			{
				value = GameFramework.BigNumExtension.GetPowByString(param.ToString());

			}
			// A zero amount is replaced by 100, so a BigInteger param of 0 grants 100 gold.
			if (value.IsZero)
            {
				value = 100;
			}
			ControlBase<PlayerControl>.I.AddVirtualCurrency(VirtualCurrency.Gold, value, 0,true);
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
