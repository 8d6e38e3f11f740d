/*
 * Item that grants stock currency: Buy and Use both call Add, which turns param into a BigInteger
 * and adds it through PlayerControl.
 */
using System.Numerics;
using GameFramework;
using Proj_CarFactory.Player;
using UnityEngine;

namespace Proj_CarFactory.Items
{
    public class StockItem : ItemsBase
    {
        public StockItem(object param) : base(param)
        {
        }
        public override void Add()
        {
            if (param == null)
            {
                Debug.LogError("添加市值参数不能为空");
                return;
            }

            BigInteger add;
            if (param is BigInteger)
            {
                add = (BigInteger)param;
            }
            else
            {
                // A param that is not a BigInteger is parsed from its string form by
                // GetPowByString.
                add = BigNumExtension.GetPowByString(param.ToString(), true);
            }

            // A zero amount, whether passed directly or produced by parsing, is replaced by 1000.
            if (add.IsZero)
            {
                add = new BigInteger(1000);
            }

            ControlBase<PlayerControl>.I.AddVirtualCurrency(VirtualCurrency.Stock, add, 0, true);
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
