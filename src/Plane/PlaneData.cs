/*
 * Holds a read-only pair of an item id and a string parameter. PlaneManager keeps it between
 * SetData and GetReward and then passes both values to ItemsControl.AddItem.
 */
using GameFramework;
using LitJson;
using Proj_CarFactory.Items;
using Proj_CarFactory.UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;


namespace Proj_CarFactory.Plane
{
    public class PlaneData
    {
        public int itemId { get; private set; }
        public string param { get; private set; }

        public PlaneData(int itemID, string _param)
        {
            itemId = itemID;
            param = _param;
        }
    }
}
