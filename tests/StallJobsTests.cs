/*
 * Plays whole sessions of the game through Game.Play as command scripts and reads back the screens
 * dumped by each "show", in order, through Shows. Several tests play a second session on the same
 * Game to prove that what the first left at quit is restored, and some seed saved manager data
 * first. The gold asserts follow step-by-step arithmetic from the start of the script, so changing
 * a wait or a tap count shifts every later number.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static CarFactory.Tests.Game;

namespace CarFactory.Tests
{
    /// <summary>
    /// Start screen, HUD, stalls (unlock, production, level-up), module unlocking and tips, played through the host.
    /// </summary>
    public class StallJobsTests
    {
        /// <summary>n collections from a stall, each after waiting a production cycle.</summary>
        static string[] Taps(int n, string wait = "1", string stall = "Stall1")
        {
            // For n = 2 this gives "wait 1", "tap Stall1", "wait 1", "tap Stall1": every tap
            // follows its own wait, so each one collects a finished car.
            return Enumerable.Range(0, n).SelectMany(_ => new[] { "wait " + wait, "tap " + stall }).ToArray();
        }

        /// <summary>The gold shown on the HUD (below 1000, where it is written out).</summary>
        static int Gold(string screen)
        {
            // Multiline lets ^ and $ match each line, and \r? accepts CRLF output; a shortened
            // value such as "72.5K" does not match, leaving an empty group that int.Parse rejects
            // with a FormatException.
            return int.Parse(Regex.Match(screen, "^  textGold: ([0-9]+)\r?$", RegexOptions.Multiline).Groups[1].Value);
        }

        [Fact]
        public void StartScreenOpensAfterLoadingClearsItsRedDotAndComesBackFromHome()
        {
            using var game = new Game();
            // The privacy and user-agreement taps clear the start screen's red dot; btnStartGame
            // hides the start screen and btnHome brings it back.
            string[] s = Shows(game.Play("show", "wait 3", "show", "tap btnPivacyBtn", "tap btnUserDeal", "show",
                "tap btnStartGame", "show", "tap btnHome", "show", "tap btnStartGame", "show", "quit"));
            Assert.Contains("[LoadingUI]", s[0]);
            Assert.DoesNotContain("[MainPanelUI]", s[0]);
            Assert.Contains("[MainPanelUI]", s[1]);
            Assert.Contains("redPoint: !", s[1]);
            Assert.DoesNotContain("redPoint", s[2]);
            Assert.DoesNotContain("[MainPanelUI]", s[3]);
            Assert.Contains("[MainPanelUI]", s[4]);
            Assert.DoesNotContain("[MainPanelUI]", s[5]);
            // A second session on the same data: the start screen opens after loading again, and
            // the cleared red dot stays cleared.
            string again = Shows(game.Play("wait 3", "show", "quit"))[0];
            Assert.Contains("[MainPanelUI]", again);
            Assert.DoesNotContain("redPoint", again);
        }

        [Fact]
        public void HudShowsCurrenciesRefreshesGoldAndOpensSettingsAndMoneyInfo()
        {
            using var game = new Game();
            string[] s = Shows(game.Play(Script(Start, "show", "tap Stall1", "tap CarTypeItem(Clone)", Taps(1), "show",
                "tap btnobjMainMore", "wait 0.5", "show", "tap btnAudioBGM", "tap btnAudioEffect", "tap btnCloseSettingBtn",
                "wait 0.5", "show", "tap btnMoneyInfo", "show", "tap btnClose", "show", "quit")));
            Assert.True(Has(s[0], "textGold: 0") && Has(s[0], "textMarket: 0") && Has(s[0], "textDiamond: 0"));
            Assert.True(Has(s[0], "textProductRate: 0"));
            Assert.True(Has(s[1], "textGold: 10"));
            Assert.Contains("btnAudioBGM", s[2]);
            Assert.DoesNotContain("btnAudioBGM", s[3]);
            Assert.Contains("[GoldInfoUI]", s[4]);
            // Gold shows twice, once on the HUD and once on the money info screen.
            Assert.Equal(2, Regex.Matches(s[4], "textGold: 10").Count);
            Assert.DoesNotContain("[GoldInfoUI]", s[5]);
            string prefs = File.ReadAllText(Path.Combine(game.DataFolder, "prefs.json"));
            // Spaces are stripped so the check does not depend on how prefs.json is indented.
            Assert.Contains("\"GlobalData_MusicVolume\":\"f:0\"", prefs.Replace(" ", ""));
            Assert.Contains("\"GlobalData_SoundVolume\":\"f:0\"", prefs.Replace(" ", ""));
        }

        [Fact]
        public void NextStallOpensOnlyWhenAffordableAndChoosingItsCarChargesThePrice()
        {
            using var game = new Game();
            // 49 collections give 490 gold, too little for stall 2; three more make 520, the car
            // screen opens, and choosing the car leaves 20 (500 charged); one stall-2 car then
            // adds 100, for 120.
            string[] s = Shows(game.Play(Script(Start, "tap Stall1", "show", "tap CarTypeItem(Clone)", Taps(49),
                "tap Stall2", "show", Taps(3), "tap Stall2", "show", "tap CarTypeItem(Clone)", "show",
                "wait 2.5", "tap Stall2", "show", "quit")));
            Assert.Contains("[SelectAutoTypeUI]", s[0]);
            Assert.DoesNotContain("[SelectAutoTypeUI]", s[1]);
            Assert.True(Has(s[1], "textGold: 490"));
            Assert.Contains("[SelectAutoTypeUI]", s[2]);
            Assert.True(Has(s[3], "textGold: 20"));
            Assert.True(Has(s[4], "textGold: 120"));
            // the car stall 2 was making at quit is finished while loading (+100), then one more (+100)
            string again = Shows(game.Play(Script(Start, "tap Stall2", "wait 2.5", "tap Stall2", "show", "quit")))[0];
            // 120 + 100 + 100 = 320.
            Assert.True(Has(again, "textGold: 320"));
        }

        [Fact]
        public void StallCollectsByTapAndHoldAndProducesByItselfAfterItsResearch()
        {
            using var game = new Game();
            // The first tap comes before a cycle ends (0 gold); holding collects like a tap (20);
            // 18 more make 200, which the research takes, leaving 0 at 10/s.
            string[] s = Shows(game.Play(Script(FirstCar, "tap Stall1", "show", Taps(1), "show", "wait 1", "hold Stall1 0.5",
                "show", Taps(18), "tap btnInvest", "tap btnInvestProject", "tap btnInvestBack", "wait 2", "show",
                "wait 10", "tap Stall1", "show", "quit")));
            Assert.True(Has(s[0], "textGold: 0"));
            Assert.True(Has(s[1], "textGold: 10"));
            Assert.True(Has(s[2], "textGold: 20"));
            Assert.True(Has(s[3], "textGold: 0") && s[3].Contains("textProductRate: 10/s"));
            // The range allows for where the ten seconds fall against the production cycle.
            Assert.InRange(Gold(s[4]), 100, 120);
            string again = Shows(game.Play(Script(Start, "wait 5", "tap Stall1", "show", "quit")))[0];
            Assert.True(Has(again, "textProductRate: 10"));
            // Five seconds at 10/s add at least 50; 999 keeps the value in the range Gold can
            // read.
            Assert.InRange(Gold(again), Gold(s[4]) + 50, 999);
        }

        [Fact]
        public void HoldingAStallOnTheLevelUpScreenLevelsItUpWhileGoldLasts()
        {
            using var game = new Game();
            // 300 gold buys Lv2, Lv3 and Lv4 (100 each); then the car made at Lv1 before (10) and one at Lv4 (40)
            string[] s = Shows(game.Play(Script(FirstCar, Taps(30), "wait 1", "tap btnLevelUp", "hold Stall1 1", "show",
                "tap btnAutoUpdateBack", "tap Stall1", Taps(1), "show", "quit")));
            Assert.True(Has(s[0], "textGold: 0"));
            Assert.True(Has(s[1], "textGold: 50"));
            string again = Shows(game.Play(Script(Start, "tap Stall1", Taps(1), "show", "quit")))[0];
            // 50 from the first session, then the car left at quit plus one more at Lv4: 50 + 40 +
            // 40 = 130.
            Assert.True(Has(again, "textGold: 130"));
        }

        [Fact]
        public void ModuleShowsItsTipWhileLockedAndOpensWithTheSecondStall()
        {
            using var game = new Game();
            // After 50 collections the same tap opens RebuildUI instead of the tip, and it stays
            // open across a restart.
            string[] s = Shows(game.Play(Script(FirstCar, "tap Removal", "show", Taps(50), "wait 1", "tap Removal", "show",
                "quit")));
            Assert.True(Has(s[0], "textTip: Unlocks with 2 stalls"));
            Assert.DoesNotContain("[RebuildUI]", s[0]);
            Assert.Contains("[RebuildUI]", s[1]);
            string again = Shows(game.Play(Script(Start, "tap Removal", "show", "quit")))[0];
            Assert.Contains("[RebuildUI]", again);
            // A save from before the other modules were configured: they start locked.
            using var older = new Game();
            Save(older, "ModuleOpenManager", "{\"moduleOpenItemDatas\":[{\"id\":1,\"state\":2}]}");
            // The seeded save holds only one module entry, and Removal still reports itself
            // locked.
            s = Shows(older.Play(Script(FirstCar, "tap Removal", "show", "quit")));
            Assert.True(Has(s[0], "textTip: Unlocks with 2 stalls"));
        }

        [Fact]
        public void TipsStackUpToThreeAndFade()
        {
            using var game = new Game();
            string[] s = Shows(game.Play(Script(Start, "tap Removal", "tap Removal", "tap Removal", "tap Removal", "show",
                "wait 3", "show", "quit")));
            // Four taps, but no more than three tips are shown at once.
            Assert.Equal(3, Regex.Matches(s[0], "textTip: Unlocks with 2 stalls").Count);
            Assert.DoesNotContain("textTip", s[1]);
        }

        /// <summary>
        /// Stall 1 (cost 100, rate 1.07): the price of n levels from level L is 100 × 1.07^(L−1) × (1.07^n − 1) / 0.07,
        /// rounded to hundreds: x1 at Lv1 = 100, x10 at Lv2 = 1500, x25 at Lv12 = 13300; Max at Lv37 with 2730 gold
        /// buys 2 levels for 2400. A collection gives 10 × level.
        /// </summary>
        [Fact]
        public void LevelUpStepsChargeTheirGeometricCost()
        {
            using var game = new Game();
            // Gold trace: 10 × 10 = 100 buys Lv2; 75 × 20 = 1500 buys x10 to Lv12; 111 × 120 =
            // 13320 less 13300 leaves 20; with 2730 at Lv37, Max's 2400 leaves 330.
            string[] s = Shows(game.Play(Script(FirstCar,
                Taps(10), "tap btnLevelUp", "tap Stall1", "show", "tap btnAutoUpdateBack",
                Taps(75), "tap btnLevelUp", "tap btnStallUp", "tap toggleUp2", "tap Stall1", "show", "tap btnAutoUpdateBack",
                Taps(111, "0.3"), "tap btnLevelUp", "tap toggleUp3", "tap Stall1", "show", "tap btnAutoUpdateBack",
                // the first of these collects the car made at Lv12 while the screen was open: 20 + 120 + 7 × 370
                Taps(8, "0.3"), "tap btnLevelUp", "tap toggleUpMax", "tap Stall1", "show", "quit")));
            Assert.True(Has(s[0], "textGold: 0"));
            Assert.True(Has(s[1], "textGold: 0") && Has(s[1], "textStallUpValue: +10"));
            Assert.True(Has(s[2], "textGold: 20") && Has(s[2], "textStallUpValue: +25"));
            Assert.True(Has(s[3], "textGold: 330") && Has(s[3], "textStallUpValue: +Max"));
            // Stall 2 (cost 1000) at Lv11 with 79.2K gold: Max buys the 19 levels the gold allows (73.5K).
            using var rich = new Game();
            // 93500, less 500 for the car and 13800 for ten levels from Lv1 (1000 × (1.07^10 − 1)
            // / 0.07 = 13816, rounded), leaves 79.2K; 79.2K − 73.5K = 5.7K.
            Save(rich, "PlayerManager", ("Glod", "93500"));
            s = Shows(rich.Play(Script(FirstCar, "tap Stall2", "tap CarTypeItem(Clone)", "tap btnLevelUp", "tap btnStallUp",
                "tap toggleUp2", "tap Stall2", "show", "tap toggleUpMax", "tap Stall2", "show", "quit")));
            Assert.True(Has(s[0], "textGold: 79.2K") && Has(s[1], "textGold: 5.7K"));
            // Lv1 with 1390 gold: 10 levels cost 1381.6, rounded 1400, so Max buys the 9 the gold allows (1200).
            using var near = new Game();
            Save(near, "PlayerManager", ("Glod", "1390"));
            s = Shows(near.Play(Script(FirstCar, "tap btnLevelUp", "tap btnStallUp", "tap toggleUpMax", "tap Stall1", "show", "quit")));
            // 1390 − 1200 = 190.
            Assert.True(Has(s[0], "textGold: 190"));
        }

        /// <summary>
        /// Rate = output 10 × level per cycle; the cycle halves from level 5 (SpeedUpConfig), so Lv4 makes 40/s, Lv5 100/s.
        /// </summary>
        [Fact]
        public void ProductionRateFollowsLevelAndSpeedUp()
        {
            using var game = new Game();
            // Twenty collections pay for the research; the 45-second wait lets auto production
            // earn enough for three level-ups to Lv4, where 10 × 4 per one-second cycle is 40/s;
            // at Lv5 the halved cycle makes 50 twice a second, 100/s.
            string[] s = Shows(game.Play(Script(FirstCar, Taps(20), "tap btnInvest", "tap btnInvestProject",
                "tap btnInvestBack", "wait 45", "tap Stall1", "tap btnLevelUp", "tap Stall1", "tap Stall1", "tap Stall1",
                "tap btnAutoUpdateBack", "wait 1.5", "show", "tap btnLevelUp", "tap Stall1", "tap btnAutoUpdateBack",
                "wait 1.5", "show", "quit")));
            Assert.True(Has(s[0], "textProductRate: 40"));
            Assert.True(Has(s[1], "textProductRate: 100"));
        }
    }
}
