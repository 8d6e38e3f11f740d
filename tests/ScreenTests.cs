/*
 * Starts the program once in its own temporary data folder, waits out loading and taps the start
 * button, so every test in the class works on that one running game and its open screens. Each
 * test opens screens through UIModule, advances time with EngineLoop.Run between steps and ends by
 * checking that EngineLoop.Errors stayed empty. Tests in the "engine" collection are not run in
 * parallel by xUnit, since they share the engine's static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Reflection;
using CarFactory.Host;
using GameFramework;
using Proj_CarFactory;
using Proj_CarFactory.CarType;
using Proj_CarFactory.Items;
using Proj_CarFactory.Map;
using Proj_CarFactory.UI.MainMenu;
using Proj_CarFactory.UI.Rebuild;
using Proj_CarFactory.UI.TipUI;
using UnityEngine;
using Xunit;

namespace CarFactory.Tests
{
    /// <summary>
    /// The program started in this process once for the screen tests, and cleared away after them.
    /// </summary>
    public sealed class StartedGame : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form makes the folder name unique per run, so saves from other runs are
        /// never read; Dispose deletes it with everything in it.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "carfactory-" + Guid.NewGuid().ToString("N"));

        public StartedGame()
        {
            // Resetting comes before setting DataFolder and starting, so nothing left by an
            // earlier run leaks in; "wait 3" lets the loading screen finish before the start
            // button exists to be tapped.
            EngineLoop.Reset();
            EngineLoop.DataFolder = folder;
            Program.Start();
            Program.Execute("wait 3");
            Program.Execute("tap btnStartGame");
        }

        public void Dispose()
        {
            // Events are cleared before the engine is reset, so no handler registered by this
            // program outlives it; only then is the data folder removed.
            MsgDispatcher.ClearEvent();
            EngineLoop.Reset();
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Screens opened through UIModule.Show in the running program, with the arguments their callers give.
    /// </summary>
    [Collection("engine")]
    public class ScreenTests : IClassFixture<StartedGame>
    {
        /// <summary>
        /// Each binds all of its widgets (UtilityUI, shown only while the harbor boost runs, is opened by the harbor job).
        /// </summary>
        [Fact]
        public void EveryScreenOpensWithItsWidgetsBound()
        {
            // RebuildUI and MapPreviewUI are given the live map, AutoTypeDrawQualityUI this car,
            // and the tip boxes a no-op callback.
            MapData map = MapControl.I.mapData;
            CarTypeItemData car = DataManagerPool.Instance.GetModel<CarTypeManager>().GetCarTypeDataById(1, 101);
            Action ok = () => { };
            var screens = new List<(Type, object[])>
            {
                (typeof(MainPanelUI), new object[] { true }), (typeof(InvestUI), new object[0]),
                (typeof(StallUpdateUI), new object[0]), (typeof(AutoTypeDrawUI), new object[0]),
                (typeof(AutoTypeDrawQualityUI), new object[] { car }), (typeof(GlobalTravelUI), new object[0]),
                (typeof(EnergyRedPacketUI), new object[0]), (typeof(SelectAutoTypeUI), new object[0]),
                (typeof(PubRewardPopUI), new object[] { new List<RewardItemData> { new RewardItemData(1, "100") }, PlayFunc.TaskSystem }),
                (typeof(OfflineEarnUI), new object[] { 60f, new BigInteger(100) }), (typeof(SellUI), new object[0]),
                (typeof(HarborOpenUI), new object[0]), (typeof(HarborEarnUI), new object[0]),
                (typeof(AutoShowUI), new object[0]), (typeof(RebuildUI), new object[] { map }),
                (typeof(MapPreviewUI), new object[] { map }), (typeof(Proj_CarFactory.UI.GoldInfoUI.GoldInfoUI), new object[0]),
                (typeof(TipTextUI), new object[] { TipAnima.TipAnima_Alpha, TipAnima.TipAnima_Alpha }),
                (typeof(TipOneClickUI), new object[] { "tip", ok, TipAnima.TipAnima_Alpha, TipAnima.TipAnima_Alpha }),
                (typeof(TipTwoClickUI), new object[] { "tip", ok, ok, TipAnima.TipAnima_Alpha, TipAnima.TipAnima_Alpha }),
            };
            UIModule ui = GameFrameEntry.GetModule<UIModule>();
            // The two HUD screens are already open after the start, so they are checked here
            // instead of being opened.
            Assert.NotNull(ui.GetUI<MainSceneTopUI>());
            Assert.NotNull(ui.GetUI<MainSceneFunUI>());
            foreach ((Type type, object[] args) in screens)
            {
                // Show is generic, so it is built per type by reflection; the screen's arguments
                // travel inside one object array because Show takes them as a single params array.
                BaseUI screen = (BaseUI)typeof(UIModule).GetMethod("Show").MakeGenericMethod(type).Invoke(ui, new object[] { args });
                if (screen is SelectAutoTypeUI select)
                {
                    // SelectAutoTypeUI gets its data through SetData after Show, before the engine
                    // runs.
                    select.SetData(1);
                }
                // Half a second lets the screen finish opening and binding before its fields are
                // read.
                EngineLoop.Run(0.5f);
                Assert.Same(screen, ui.GetUI(type.Name));
                // DeclaredOnly limits the check to fields of the screen class itself; each is read
                // as UnityEngine.Object so that type's == operator decides whether it is unbound.
                string unbound = string.Join(", ", type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .Where(f => typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && f.GetValue(screen) as UnityEngine.Object == null)
                    .Select(f => f.Name));
                // The joined names are empty only when every widget field is bound, and the
                // message lists any that are not.
                Assert.True(unbound == "", type.Name + ": " + unbound);
                // Close takes no arguments, hence null; running afterwards lets it finish before
                // the next screen opens.
                typeof(UIModule).GetMethod("Close").MakeGenericMethod(type).Invoke(ui, null);
                EngineLoop.Run(0.5f);
            }
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheRewardPopupsAdClaimWaitsForAReadyVideo()
        {
            UIModule ui = GameFrameEntry.GetModule<UIModule>();
            int claimed = 0;
            // The callback counts claims, so each tap can be checked for whether the reward was
            // handed out.
            ui.Show<PubRewardPopUI>(new List<RewardItemData> { new RewardItemData(1, "100") }, PlayFunc.PlaneAD_A, (Action)(() => claimed++));
            EngineLoop.Run(0.5f);
            // With no video ready, the tap must neither claim nor close the popup.
            DBTSDK.AdsManager.VideoReady = false;
            try
            {
                Program.Execute("tap btnAirborneSupplyAd");
                Assert.Equal(0, claimed);
                Assert.NotNull(ui.GetUI<PubRewardPopUI>());
            }
            finally
            {
                // Restored in finally so a failed assert does not leave later tests in the shared
                // game without videos.
                DBTSDK.AdsManager.VideoReady = true;
            }
            Program.Execute("tap btnAirborneSupplyAd");
            EngineLoop.Run(0.5f);
            Assert.Equal(1, claimed);
            Assert.Null(ui.GetUI<PubRewardPopUI>());
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// A one-click box shows on each request, text tips show beside it, and its OK runs once however often it is tapped.
        /// </summary>
        [Fact]
        public void TipBoxesShowEachTimeBesideTextTipsAndTheirOkRunsOnce()
        {
            UIModule ui = GameFrameEntry.GetModule<UIModule>();
            int ok = 0;
            TipControl.I.ShowTip("first", () => ok++);
            EngineLoop.Run(0.5f);
            TipControl.I.ShowTip("text");
            EngineLoop.Run(0.5f);
            Assert.Empty(EngineLoop.Errors);
            Assert.NotNull(ui.GetUI<TipTextUI>());
            // The second tap must not run the OK callback again.
            Program.Execute("tap btnOKClick");
            Program.Execute("tap btnOKClick");
            EngineLoop.Run(0.5f);
            Assert.Equal(1, ok);
            Assert.Null(ui.GetUI<TipOneClickUI>());
            // A new request after the first box closed must open a fresh box, not be swallowed.
            TipControl.I.ShowTip("second", () => ok++);
            EngineLoop.Run(0.5f);
            Assert.NotNull(ui.GetUI<TipOneClickUI>());
            Program.Execute("tap btnOKClick");
            EngineLoop.Run(0.5f);
            Assert.Equal(2, ok);
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// Each press of the stall level button opens or closes its list.
        /// </summary>
        [Fact]
        public void TheStallLevelListOpensAndClosesOnEachPress()
        {
            UIModule ui = GameFrameEntry.GetModule<UIModule>();
            // The list transform is taken once; its scale after each press shows whether it is
            // open.
            Transform list = ui.Show<StallUpdateUI>().Get("objUpdateListGroup").transform;
            EngineLoop.Run(0.5f);
            // Expected scale after each press in turn: open, closed, open again.
            foreach (UnityEngine.Vector3 scale in new[] { UnityEngine.Vector3.one, UnityEngine.Vector3.zero, UnityEngine.Vector3.one })
            {
                Program.Execute("tap btnStallUp");
                EngineLoop.Run(0.5f);
                Assert.True(list.localScale == scale);
            }
            ui.Close<StallUpdateUI>();
            EngineLoop.Run(0.5f);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
