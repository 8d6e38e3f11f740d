using GameFramework;
using GameFramework.Procedure;
using Proj_CarFactory.Guide;
using Proj_CarFactory.HintPoint;
using Proj_CarFactory.Map;
using Proj_CarFactory.Module;
using Proj_CarFactory.Plane;
using Proj_CarFactory.Player;
using Proj_CarFactory.Research;
using Proj_CarFactory.Stall;
using Proj_CarFactory.TaskSystem;
using Proj_CarFactory.UI.MainMenu;

namespace Proj_CarFactory.Procedure
{
    /// <summary>
    /// Builds the map and binds the scene to the controllers, opens the HUD and the start screen;
    /// the start screen's first "MainPanel_StartGame" starts tasks, guide and offline earnings.
    /// </summary>
    public class ProcedureStarGame : ProcedureBase
    {
        protected internal override async void OnEnter()
        {
            await MapControl.I.CreateMap();
            // Stalls saved in Loop read the work-time multiples as they start.
            GlobaDataManager.InitGlobaDataManager();
            StallGroup.I.InitData();
            PlaneControl.I.InitData(null);
            ModuleOpenControl.I.InitData();
            ResearchControl.I.StartResearch();
            HitPointControl.I.RegisterCondition();
            HitPointControl.I.PreRegisterCondition();
            UIModule uiModule = GameFrameEntry.GetModule<UIModule>();
            uiModule.Show<MainSceneTopUI>();
            MainSceneFunUI funUI = uiModule.Show<MainSceneFunUI>();
            MsgDispatcher.AddEventListener("MainPanel_StartGame", MainPanel_StartGame);
            MsgDispatcher.AddEventListener("Rebuild", Rebuild);
            uiModule.Show<MainPanelUI>(true);
            // The HUD's box and research dots are fed by the conditions registered above: once it has
            // attached them, those conditions report the state at start again.
            await funUI.Await();
            foreach (string refresh in new[] { "RefreshCu", "RefreshSilver", "RefreshGold", "RefreshMoney", "RefreshMarkeyValue" })
            {
                MsgDispatcher.SendMessageGetKey(refresh);
            }
        }

        /// <summary>
        /// A move to a new map replaced the scene map: its stalls are bound like the first map's.
        /// </summary>
        private void Rebuild(params object[] arg)
        {
            StallGroup.I.InitData();
        }

        /// <summary>
        /// isInit is false when the HUD's Home button reopened the start screen: nothing to start.
        /// </summary>
        private void MainPanel_StartGame(params object[] arg)
        {
            if (!(bool)arg[0])
            {
                return;
            }
            TaskSystemControl.I.StartTaskSystem();
            MsgDispatcher.SendMessage("Logic_TaskReshUI");
            GuideSystem.I.StartGuideSystem();
            OfflineControl.I.EnterGameCheckOffline();
            PlayerControl.I.ActiveUpdate = true;
            MineGameMain.EnterGame = true;
        }
    }
}
