using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using GameFramework;
using GameFramework.Tools;
using Proj_CarFactory.Items;
using Proj_CarFactory.Player;
using UnityEngine;
using Xunit;
using static CarFactory.Tests.Game;

namespace CarFactory.Tests
{
    /// <summary>
    /// The framework rules the jobs rest on: timers, saves, weighted draws, big-number text and events.
    /// </summary>
    [Collection("engine")]
    public class FrameworkRulesTests
    {
        [Fact]
        public void SilverBoxTimerCountsDownAndFiresAfterTimeAway()
        {
            using var game = new Game();
            string output = game.Play(StartAndWaitOneSecond);
            // The free silver box is due 12 h after the first start; move its save back to 60 s before that (the real
            // seconds between the two starts also count).
            MoveBack(game, "BoxManager", "saveTime", 12 * 3600 - 60);
            output += game.Play(Script(StartAndWaitOneSecond, new[] { "tap btnTreasureBox", "show", "wait 55", "show" }));
            string[] shows = Shows(output);
            Assert.DoesNotContain("Exception", output);
            Assert.Matches("textATDAwardPayTimeDown2: 00:00:[0-5]\\d", shows[0]);
            Assert.DoesNotContain("textATDAwardNumber2", shows[0]);
            Assert.Contains("textATDAwardNumber2: 1", shows[1]);
            Assert.DoesNotContain("textATDAwardPayTimeDown2", shows[1]);
        }

        [Fact]
        public void PlayerSaveComesBackAfterRestartWithItsBigNumbers()
        {
            EngineLoop.Reset();
            string folder = Path.Combine(Path.GetTempPath(), "carfactory-" + Guid.NewGuid().ToString("N"));
            EngineLoop.DataFolder = folder;
            try
            {
                var saved = new PlayerData { Glod = "123456789012345678901234567890", Stock = "0", Diamond = 7, gameExitTime = 1700000000 };
                PlayerPrefs.SetString("PlayerManager", Json.ToJson(saved));
                var manager = new PlayerManager();
                manager.OnInit();
                manager.OnSave();
                manager.OnRelease();
                PlayerPrefs.Save();
                // A new start reads prefs.json again.
                EngineLoop.DataFolder = folder;
                PlayerData back = Json.ToObject<PlayerData>(new PlayerManager().ReadLocalData());
                Assert.Equal(saved.Glod, back.Glod);
                Assert.Equal(7, back.Diamond);
                Assert.Equal(1700000000, back.gameExitTime);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void NewDayIsSentOnceWhenTheDateChanges()
        {
            EngineLoop.Reset();
            string folder = Path.Combine(Path.GetTempPath(), "carfactory-" + Guid.NewGuid().ToString("N"));
            EngineLoop.DataFolder = folder;
            int sent = 0;
            MsgDispatcher.EventHandler count = args => sent++;
            MsgDispatcher.AddEventListener("GameEnterNewDay", count);
            try
            {
                GlobalData.CheckNewDay();
                Assert.Equal(0, sent);
                long yesterday = DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay - 1;
                PlayerPrefs.SetString("GlobalData_FirstDay", yesterday.ToString());
                PlayerPrefs.SetString("GlobalData_LastDay", yesterday.ToString());
                GlobalData.CheckNewDay();
                GlobalData.CheckNewDay();
                Assert.Equal(1, sent);
                Assert.Equal(1, GlobalData.Day);
            }
            finally
            {
                MsgDispatcher.RemoveEventListener("GameEnterNewDay", count);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void BoxDrawFollowsTheWeights()
        {
            var pool = new List<CuBoxItem.CarWeight> { new CuBoxItem.CarWeight(101, 0), new CuBoxItem.CarWeight(102, 1), new CuBoxItem.CarWeight(103, 3) };
            var drawn = new Dictionary<int, int> { [101] = 0, [102] = 0, [103] = 0 };
            for (int i = 0; i < 4000; i++)
            {
                drawn[RandomHelper.GetRandomWeight(pool)[0].id]++;
            }
            Assert.Equal(0, drawn[101]);
            Assert.InRange(drawn[103] / (double)drawn[102], 2.5, 3.6);
            // Two draws never give the same entry.
            List<CuBoxItem.CarWeight> two = RandomHelper.GetRandomWeight(pool, 2);
            Assert.Equal(new[] { 102, 103 }, two.Select(w => w.id).OrderBy(id => id));
        }

        [Fact]
        public void TableRowsAndLanguageTextsComeBackAsTheCallersReadThem()
        {
            var stalls = new Dictionary<object, Proj_CarFactory.StallConfig>();
            var cars = new Dictionary<object, Proj_CarFactory.CarTypeConfig>();
            var texts = new Dictionary<object, Proj_CarFactory.LanguageConfig>();
            ConfigRead.readConfig(stalls);
            ConfigRead.readConfig(cars);
            ConfigRead.readConfig(texts);
            Assert.True(ConfigRead.waitLoadComplate().IsCompletedSuccessfully);
            // Int ids are kept as int, so the callers' dic[id] finds them.
            Assert.Equal(9, stalls.Count);
            Assert.Equal("100", stalls[1].cost);
            Assert.Equal(1, cars[101].stallId);
            var lang = new LangModule();
            lang.SetLangData(texts.Values.ToDictionary(t => t.id, t => new LangData { id = t.id, en = t.en }));
            Assert.Equal("Car 101", lang.Get(cars[101].name.key));
        }

        [Fact]
        public void BigNumbersPrintWithTheirSuffix()
        {
            BigNumExtension.SetBigNumSymbol(new Dictionary<int, string> { [3] = "K", [6] = "M", [9] = "B", [12] = "T" });
            Assert.Equal("999", new BigInteger(999).BigToString());
            Assert.Equal("1K", new BigInteger(1000).BigToString());
            Assert.Equal("1.05K", new BigInteger(1050).BigToString());
            Assert.Equal("36.29K", new BigInteger(36299).BigToString());
            Assert.Equal("1.5M", new BigInteger(1500000).BigToString());
            Assert.Equal("1000T", BigInteger.Pow(10, 15).BigToString());
        }

        [Fact]
        public void EventsCarryTheirKeyAndSurviveListenerChanges()
        {
            var got = new List<object[]>();
            MsgDispatcher.EventHandler first = null;
            MsgDispatcher.EventHandler second = args => got.Add(args);
            first = args =>
            {
                got.Add(args);
                MsgDispatcher.RemoveEventListener("RulesTest", first);
            };
            MsgDispatcher.AddEventListener("RulesTest", first);
            MsgDispatcher.AddEventListener("RulesTest", second);
            // Red dots read the event key from the last argument.
            MsgDispatcher.SendMessageGetKey("RulesTest", 3);
            Assert.Equal(2, got.Count);
            Assert.Equal(new object[] { 3, "RulesTest" }, got[1]);
            // The first removed itself while the event ran; the second still hears the next one.
            MsgDispatcher.SendMessage("RulesTest", true);
            Assert.Equal(3, got.Count);
            Assert.Equal(new object[] { true }, got[2]);
            MsgDispatcher.RemoveEventListener("RulesTest", second);
            MsgDispatcher.SendMessage("RulesTest");
            Assert.Equal(3, got.Count);
        }
    }
}
