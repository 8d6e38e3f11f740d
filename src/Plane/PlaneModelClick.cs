using GameFramework;
using Proj_CarFactory.Items;
using Proj_CarFactory.Module;
using Proj_CarFactory.UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;


namespace Proj_CarFactory.Plane
{
    public class PlaneModelClick : ModelClick
    {
        /// <summary>
        /// Check is on when StallUpdateUI is closed or MainPanelUI is open, so it is off only while
        /// the level-up window is open over the game, where the plane is raised to be tapped.
        /// </summary>
        protected override bool NeedCheck()
        {
            var levelUpClosed = GameFrameEntry.GetModule<UIModule>().GetUI<StallUpdateUI>() == null;
            var mainPanelClosed = GameFrameEntry.GetModule<UIModule>().GetUI<MainPanelUI>() == null;
            needCheck = levelUpClosed || !mainPanelClosed;
            return needCheck;
        }
    }
}
