/*
 * Item types and stage subtypes; stage subtypes run from 1 to 8.
 */
using UnityEngine;
using Proj_CarFactory.Module;

namespace Proj_CarFactory.Items {
    public enum ItemType {
        Virtual = 0,
        Stage = 1,
        /// <summary>
        /// ItemType has only two values: Item and Currency equal Virtual (0), while Box and Car
        /// equal Stage (1).
        /// </summary>
        Item = Virtual,
        Currency = Virtual,
        Box = Stage,
        Car = Stage,
    }
    public enum StageSubType {
        GoldsIncome = 1,
        AddProfit = 2,
        GiftBag = 3,
        CuBox = 4,
        SliverBox = 5,
        GoldBox = 6,
        CarChip = 7,
        RepeatCarChip = 8,
    }
}
