/*
 * Opens the sell screen when the player clicks this object's collider.
 */
namespace Proj_CarFactory.Sell
{
    using GameFramework;
    using UI.MainMenu;
    using UnityEngine;

    public class SellEnter : MonoBehaviour
    {
        private void OnMouseDown()
        {
            GameFrameEntry.GetModule<UIModule>().Show<SellUI>();
        }
    }
}
