using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static CarFactory.Tests.Game;

namespace CarFactory.Tests
{
    /// <summary>
    /// Sales, harbor, car show, relocation and the travel wheel, played through the host from the start.
    /// </summary>
    public class BuildingJobsTests
    {
        /// <summary>First car, 20 gold collected, then the car show is held: one show, stock 4.</summary>
        static readonly string[] CarShowHeld = Script(FirstCar, "wait 3", "tap Stall1", "wait 3", "tap Stall1",
            "tap CarShowObj", "tap btnTimeCountDown", "quit");

        static readonly string[] TwoStalls = { "tap Stall1", "tap CarTypeItem(Clone)", "tap Stall2", "tap CarTypeItem(Clone)" };

        static int Count(string screen, string text)
        {
            return Regex.Matches(screen, Regex.Escape(text)).Count;
        }

        static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        [Fact]
        public void SalesTimeHiresStaffAndAManagerWhoseRateEndsWithTheTime()
        {
            using var game = new Game();
            string[] s = Shows(game.Play(Script(FirstCar, "tap SellObj", "show", "tap btnAddSellTime",
                "tap objSellAddStaff/StaffManagerItem(Clone)/btnStaffManager1",
                "tap objSellAddManager/StaffManagerItem(Clone)/btnStaffManager1", "wait 2", "show", "quit")));
            Assert.True(Has(s[0], "textSellRateValue: x1") && Has(s[0], "textSellWorkTime: Sell time 00:00:00"));
            Assert.Equal(0, Count(s[0], "btnStaffManagerAfterAd"));
            Assert.True(Has(s[1], "textSellRateValue: x1.2"));
            Assert.Matches("Sell time 01:59:5\\d", s[1]);
            Assert.Equal(2, Count(s[1], "btnStaffManagerAfterAd"));
            // A minute of sell time left: it counts on, then the staff go and the manager stays.
            Save(game, "SellManager", ("time", 60), ("saveTime", Now));
            s = Shows(game.Play(Script(Start, "tap SellObj", "show", "wait 60", "show", "quit")));
            Assert.True(Has(s[0], "textSellRateValue: x1.2"));
            Assert.Matches("Sell time 00:00:[0-5]\\d", s[0]);
            Assert.True(Has(s[1], "textSellRateValue: x1") && Has(s[1], "textSellWorkTime: Sell time 00:00:00"));
            Assert.Equal(1, Count(s[1], "btnStaffManagerAfterAd"));
            // Time added while a minute is left: the staff stay until the new end.
            Save(game, "SellManager", ("time", 60), ("saveTime", Now));
            s = Shows(game.Play(Script(Start, "tap SellObj", "tap btnAddSellTime",
                "tap objSellAddStaff/StaffManagerItem(Clone)/btnStaffManager1", "wait 61", "show", "quit")));
            Assert.True(Has(s[0], "textSellRateValue: x1.2"));
            Assert.Equal(2, Count(s[0], "btnStaffManagerAfterAd"));
        }

        [Fact]
        public void SellTimeIsAddedOnlyBelowItsUpperBound()
        {
            using var game = new Game();
            string[] s = Shows(game.Play(Script(FirstCar, "tap SellObj", Enumerable.Repeat("tap btnAddSellTime", 4).ToArray(),
                "show", "wait 2", "tap btnAddSellTimeNotAD", "wait 2", "show", "tap btnAddSellTimeNotAD", "show")));
            // 2 h a video up to the 8 h bound; once the time is just below it, one more video still adds (the other
            // button runs the same handler).
            Assert.True(Has(s[0], "textSellWorkTime: Sell time 08:00:00"));
            Assert.DoesNotContain("btnAddSellTime (button)", s[0]);
            Assert.Matches("Sell time 09:59:5\\d", s[1]);
            Assert.Matches("Sell time 09:59:5\\d", s[2]);
            Assert.True(Has(s[2], "textTip: Sell time is full"));
        }

        [Fact]
        public void HarborBoostDoublesCountsDownPaysItsShareAndCoolsDownUntilTheAd()
        {
            using var game = new Game();
            string[] s = Shows(game.Play(Script(FirstCar, "tap PortObj", "show", "tap btnHarborOpenAd", "tap btnHarborOpen", "wait 5",
                "tap Stall1", "show", "wait 300", "show", "tap btnHarborEarn", "tap PortObj", "wait 2", "show", "quit")));
            // A new game starts with the full cooldown, which the ad clears.
            Assert.True(Has(s[0], "textHarborOpenValue: 2") && Has(s[0], "textNextFreeTip: Next free open in"));
            Assert.Matches("textNextFreeTime_M: 29", s[0]);
            Assert.Contains("[UtilityUI]", s[1]);
            Assert.Matches("textHarborTime: 000:04:5\\d", s[1]);
            Assert.True(Has(s[1], "textGold: 20"));
            // A fifth of the 20 gold gained during the boost.
            Assert.True(Has(s[2], "textHarborEarnValue: 4"));
            Assert.DoesNotContain("[UtilityUI]", s[2]);
            Assert.True(Has(s[3], "textNextFreeTip: Next free open in") && Has(s[3], "textNextFreeTime_M: 24"));
            Assert.DoesNotContain("btnHarborOpen (button)", s[3]);
            s = Shows(game.Play(Script(Start, "tap PortObj", "show", "tap btnHarborOpenAd", "show", "quit")));
            Assert.Matches("textNextFreeTime_M: 2[34]", s[0]);
            Assert.True(Has(s[1], "textNextFreeTip: Free open ready"));
            Assert.Contains("btnHarborOpen (button)", s[1]);
        }

        [Fact]
        public void HarborBoostEndsAtLoadAndTheCooldownCountsTheTimeAway()
        {
            using var game = new Game();
            // Closed 1000 s ago with 100 s of boost left: the boost is over and, as the cooldown also runs during
            // the boost, all 1000 s come off its 1800 s.
            Save(game, "PortManager", ("time", 100), ("CDTime", 1800), ("saveTime", Now - 1000));
            string[] s = Shows(game.Play(Script(Start, "tap PortObj", "show", "quit")));
            Assert.DoesNotContain("[UtilityUI]", s[0]);
            Assert.Matches("textNextFreeTime_M: 1[23]", s[0]);
        }

        [Fact]
        public void CarShowResetsTheStallsForStockAndCountsDownUntilTheAdCutsIt()
        {
            using var game = new Game();
            string[] s = Shows(game.Play(Script(FirstCar, "wait 3", "tap Stall1", "wait 3", "tap Stall1", "tap CarShowObj",
                "show", "tap btnTimeCountDown", "show", "tap CarShowObj", "wait 2", "show", "tap btnAutoShowBack", "tap Stall1", "show", "quit")));
            Assert.True(Has(s[0], "textBeforeMarketValue: 0") && Has(s[0], "textAfterMarketValue: 4"));
            Assert.Contains("btnTimeCountDown (button)", s[0]);
            Assert.True(Has(s[1], "textGold: 0") && Has(s[1], "textMarket: 4"));
            Assert.Matches("Next show in 23:59:5\\d", s[2]);
            Assert.DoesNotContain("btnTimeCountDown (button)", s[2]);
            Assert.Contains("[SelectAutoTypeUI]", s[3]);
            s = Shows(game.Play(Script(Start, "tap CarShowObj", "show", "tap btnTimeCountDownWatchAd", "show",
                "tap btnTimeCountDownWatchAd", "show", "quit")));
            Assert.True(Has(s[0], "textMarket: 4"));
            Assert.Matches("Next show in 23:59:[0-5]\\d", s[0]);
            Assert.Matches("Next show in 11:59:[0-5]\\d", s[1]);
            Assert.Contains("btnTimeCountDown (button)", s[2]);
        }

        [Fact]
        public void CarShowAddsStockFromTheGoldSinceTheLastShowAndItsCountdownRunsWhileAway()
        {
            using var game = new Game();
            // Stock + CarShowA/1e4 x gold^(CarShowB/1e7) = 500 + 1 x 1000000^0.5.
            Save(game, "PlayerManager", ("Glod", "0"), ("Stock", "500"), ("Diamond", 0), ("lastTimeCarShowGlod", "1000000"));
            Save(game, "CarShowManager", ("countDown", 86400), ("times", 1), ("saveTime", Now - 3600));
            string[] s = Shows(game.Play(Script(Start, "tap CarShowObj", "show", "quit")));
            Assert.True(Has(s[0], "textBeforeMarketValue: 500") && Has(s[0], "textAfterMarketValue: 1.5K"));
            Assert.Matches("Next show in 22:59:[0-5]\\d", s[0]);
            // The show resets the bought "All profit x2": the stall pays 10 again.
            using var researched = new Game();
            Save(researched, "ResearchManager", "{\"id\":[1],\"count\":[1]}");
            s = Shows(researched.Play(Script(FirstCar, "tap CarShowObj", "tap btnTimeCountDown", "tap Stall1", "tap CarTypeItem(Clone)",
                "wait 1", "tap Stall1", "show", "quit")));
            Assert.True(Has(s[0], "textGold: 10"));
        }

        [Fact]
        public void RelocationMovesToTheNextMapWhoseStallsWork()
        {
            using var game = new Game();
            Shows(game.Play(CarShowHeld));
            Save(game, "PlayerManager", ("Glod", "200000"), ("Stock", "1000"));
            string[] s = Shows(game.Play(Script(Start, TwoStalls, "tap Removal", "show", "tap btnLookMineMap", "show", "tap btnClose", "tap btnReBuild", "wait 3", "show",
                "tap Stall1", "wait 1", "show", "tap Removal", "show", "quit")));
            Assert.True(Has(s[0], "txtMapTitle: Desert City") && Has(s[0], "txtRotaText: Profit 200%"));
            Assert.True(Has(s[0], "txtFPValue: 1/1") && Has(s[0], "txtFPValue: 1K/1K"));
            Assert.True(Has(s[1], "txtMapTitle: Desert City"));
            Assert.Contains("[MapPreviewUI]", s[1]);
            Assert.DoesNotContain("[RebuildUI]", s[2]);
            Assert.True(Has(s[2], "textGold: 199.5K"));
            // The new map's first stall pays, at twice the rate.
            Assert.Matches("textGold: 199\\.5[1-9]K", s[3]);
            Assert.True(Has(s[4], "txtFPValue: ——/——"));
            s = Shows(game.Play(Script(Start, "tap Removal", "show", "quit")));
            Assert.True(Has(s[0], "txtMapTitle: Desert City") && Has(s[0], "txtFPValue: ——/——"));
        }

        [Fact]
        public void RelocationWaitsForEveryCondition()
        {
            using var game = new Game();
            Shows(game.Play(CarShowHeld));
            // Stall 2 costs 500 on the first start; each case is one condition short.
            var cases = new[] { ("100499", "1000", 1, TwoStalls), ("100000", "999", 1, new string[0]), ("100000", "1000", 0, new string[0]) };
            foreach (var (gold, stock, shows, stalls) in cases)
            {
                Save(game, "PlayerManager", ("Glod", gold), ("Stock", stock));
                Save(game, "CarShowManager", ("times", shows));
                string[] s = Shows(game.Play(Script(Start, stalls, "tap Removal", "tap btnReBuild", "show", "quit")));
                Assert.Contains("[RebuildUI]", s[0]);
                Assert.True(Has(s[0], "txtMapTitle: Desert City"));
            }
        }

        [Fact]
        public void TravelWheelSpendsEnergyForSingleAndDoubleSpinsAndRedPacketsRefillIt()
        {
            using var game = new Game();
            string[] s = Shows(game.Play(Script(Start, "tap btnGlobalTravel", "show", "tap btnStartGlobalTravel", "wait 15",
                "show", "tap btnAirborneSupply", "tap btnDoubleEnergy", "tap btnStartGlobalTravel", "wait 15", "show",
                "tap btnAirborneSupply", "tap btnRedPacket", "show", "tap btnGetERP", "show", "quit")));
            Assert.True(Has(s[0], "textEnergyPercent: 20 / 20") && Has(s[0], "textDoubel: ×1"));
            Assert.True(Has(s[1], "textEnergyPercent: 19 / 20"));
            Assert.Contains("[PubRewardPopUI]", s[1]);
            Assert.True(Has(s[2], "textEnergyPercent: 17 / 20") && Has(s[2], "textDoubel: ×2"));
            Assert.Contains("[PubRewardPopUI]", s[2]);
            Assert.Equal(3, Count(s[3], "btnGetERP"));
            Assert.True(Has(s[4], "textEnergyPercent: 22 / 20"));
            Assert.Equal(2, Count(s[4], "btnGetERP"));
            s = Shows(game.Play(Script(Start, "tap btnGlobalTravel", "tap btnRedPacket", "show", "quit")));
            Assert.True(Has(s[0], "textEnergyPercent: 22 / 20"));
            Assert.Equal(2, Count(s[0], "btnGetERP"));
        }

        [Fact]
        public void TravelEnergyRefillsHourlyRedPacketsOpenWhenItRunsOutAndComeBackNextDay()
        {
            using var game = new Game();
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            Save(game, "TravelManager", ("Power", 0), ("redNum", 2), ("lastAddTime", Now), ("day", today));
            string[] s = Shows(game.Play(Script(Start, "tap btnGlobalTravel", "show", "tap btnStartGlobalTravel", "show",
                "tap btnGetERP", "show", "quit")));
            Assert.True(Has(s[0], "textEnergyPercent: 0 / 20"));
            // No energy: the start button opens the red packets; the last one gives 10.
            Assert.Contains("[EnergyRedPacketUI]", s[1]);
            Assert.Equal(1, Count(s[1], "btnGetERP"));
            Assert.True(Has(s[2], "textEnergyPercent: 10 / 20"));
            Save(game, "TravelManager", ("Power", 0), ("lastAddTime", Now - 7200), ("day", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")));
            s = Shows(game.Play(Script(Start, "tap btnGlobalTravel", "show", "tap btnRedPacket", "show", "quit")));
            Assert.True(Has(s[0], "textEnergyPercent: 2 / 20"));
            Assert.Equal(3, Count(s[1], "btnGetERP"));
        }
    }
}
