using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static CarFactory.Tests.Game;

namespace CarFactory.Tests
{
    /// <summary>
    /// Research, boxes and car chips, the reward popup, the airdrop plane and tasks, played through the host.
    /// </summary>
    public class ProgressJobsTests
    {
        const string Player = "PlayerManager";
        const string Rich = "{\"Glod\":\"1000000000000\",\"Stock\":\"1000000\",\"Diamond\":10000,\"diamondReportTimes\":[0,0,0]}";

        /// <summary>Taps the plane every 5 s for 100 s: it is caught while it hovers (its wait is at most 60 s).</summary>
        static string[] CatchPlane()
        {
            return Enumerable.Range(0, 20).SelectMany(_ => new[] { "tap fj_1", "wait 5" }).ToArray();
        }

        static int Number(string screen, string name)
        {
            return int.Parse(Regex.Match(screen, "^  " + name + ": (\\d+)", RegexOptions.Multiline).Groups[1].Value);
        }

        [Fact]
        public void ResearchTabsBuyItemsAndInvestAllWithEachEffect()
        {
            using var game = new Game();
            Save(game, Player, Rich);
            string[] s = Shows(game.Play(Script(FirstCar, "tap btnInvest", "show", "tap btnInvestProject", "wait 2", "show",
                "tap btnInvestAll", "wait 2", "show", "tap toggleMarketInvest", "tap toggleUpdate", "show",
                "tap btnInvestProject", "wait 2", "show", "tap toggleGain", "tap btnInvestAll", "wait 2", "show",
                "tap toggleJewelInvest", "tap btnInvestProject", "show", "tap btnAirborneSupply", "tap btnInvestBack", "quit")));
            Assert.True(Has(s[0], "textInvestInfo: Stall 1: auto production") && Has(s[0], "textInvestInfo: All profit x2"));
            Assert.True(Has(s[0], "textProductRate: 0"));
            Assert.True(Has(s[1], "textProductRate: 999"));
            Assert.DoesNotContain("auto production", s[1]);
            // Invest all: profit x2, then the stall's work time x0.5 that the first buy unlocked.
            Assert.True(Has(s[2], "textProductRate: 3.99K"));
            Assert.DoesNotContain("InvestProjectItem", s[2]);
            Assert.True(Has(s[3], "toggleMoneyInvest [off]") && Has(s[3], "toggleUpdate [on]"));
            Assert.True(Has(s[3], "textInvestInfo: Stall 1: +10 levels"));
            Assert.DoesNotContain("btnInvestAll", s[3]);
            // Level 11: x11, and two speed-ups halve the work time twice.
            Assert.True(Has(s[4], "textProductRate: 175.96K") && Has(s[4], "textMarket: 999.9K"));
            // The stock bonus (+5% each) is bought in six rounds: 0.01 + 0.30 of the stock.
            Assert.True(Has(s[5], "textProductRate: 5.45M"));
            Assert.Contains("[PubRewardPopUI]", s[6]);
            Assert.True(Has(s[6], "textAirborneSupplyTip: Goldx19.62B") && Has(s[6], "textDiamond: 9990"));
            Assert.True(Has(s[6], "textGold: 1.01T"));
            s = Shows(game.Play(Script(Start, "wait 2", "tap btnInvest", "show", "tap toggleMarketInvest", "tap toggleUpdate",
                "show", "tap toggleGain", "show", "quit")));
            Assert.DoesNotContain("InvestProjectItem", s[0]);
            Assert.DoesNotContain("InvestProjectItem", s[1]);
            // The looping stock bonus is kept with its count and can still be bought.
            Assert.True(Has(s[0], "textProductRate: 5.45M") && Has(s[0], "textGold: 1.01T"));
            Assert.True(Has(s[2], "textInvestInfo: Stock bonus +5%") && Has(s[2], "textInvestValue: 100"));
            // The stock-tab levels cost their stock only.
            using var levels = new Game();
            Save(levels, Player, "{\"Glod\":\"4000\",\"Stock\":\"1000\"}");
            s = Shows(levels.Play(Script(FirstCar, "tap btnInvest", "tap toggleMarketInvest", "tap toggleUpdate",
                "tap btnInvestProject", "wait 2", "show", "quit")));
            Assert.True(Has(s[0], "textGold: 4K") && Has(s[0], "textMarket: 900"));
        }

        [Fact]
        public void InvestAllSpendsTheGoldAndATenthOfTheStockInAtMostSixRoundsAndGoldRewardWaitsForProduction()
        {
            using var game = new Game();
            Save(game, Player, "{\"Glod\":\"1700\",\"Stock\":\"2000\",\"Diamond\":10,\"diamondReportTimes\":[0,0,0]}");
            string[] s = Shows(game.Play(Script(FirstCar, "tap btnInvest", "tap toggleJewelInvest", "tap btnInvestProject",
                "tap toggleMoneyInvest", "tap btnInvestAll", "tap toggleMarketInvest", "tap btnInvestAll", "show", "quit")));
            Assert.True(Has(s[0], "textGold: 0") && Has(s[0], "textMarket: 1.8K"));
            Assert.True(Has(s[0], "textTip: No production yet") && Has(s[0], "textDiamond: 10"));
            using var rich = new Game();
            Save(rich, Player, Rich);
            s = Shows(rich.Play(Script(FirstCar, "tap btnInvest", "tap toggleMarketInvest", "tap btnInvestAll", "show", "quit")));
            Assert.True(Has(s[0], "textMarket: 999.4K"));
        }
        [Fact]
        public void BoxesAreBoughtAndOpenedAndTheAlbumShowsTheCarsAndTheirQualities()
        {
            using var game = new Game();
            Save(game, Player, Rich);
            string[] s = Shows(game.Play(Script(Start, "tap btnTreasureBox", "show", "tap btnATDAwardPay2", "show",
                "tap btnAirborneSupply", "tap btnATDAwardPay3", "tap btnAirborneSupply", "show", "tap btnATDAwardPay1",
                "tap btnAirborneSupply", "show", "tap toggleATD", "show", "tap toggleType2", "tap ATDFiledItem(Clone)", "show",
                "tap btnATDQBack", "tap toggleATDAward", "show", "quit")));
            Assert.True(Has(s[0], "textATDAwardPayValue1: 1K") && Has(s[0], "textATDAwardPayValue2: 50"));
            Assert.True(Has(s[0], "textATDAwardPayValue3: 200"));
            Assert.Matches("textATDAwardPayTimeDown2: 11:59:5\\d", s[0]);
            Assert.Matches("textATDAwardPayTimeDown3: 71:59:5\\d", s[0]);
            Assert.Contains("[PubRewardPopUI]", s[1]);
            Assert.Matches("textAirborneSupplyTip: Car \\d+ chip", s[1]);
            // New cars' first chips are never duplicates, so the two boxes cost exactly 50 + 200 diamonds.
            Assert.True(Has(s[2], "textDiamond: 9750"));
            Assert.True(Has(s[3], "textATDAwardPayValue1: 1.1K") && Has(s[3], "textGold: 999.99B"));
            Assert.True(Has(s[4], "textCollectInfo: Collected 9/11") && Has(s[4], "toggleType1 [on]"));
            Assert.True(Has(s[4], "textCarName: Car 101") && Has(s[4], "textCarName: Car 102"));
            Assert.DoesNotContain("btnATDAwardPay1", s[4]);
            Assert.Contains("[AutoTypeDrawQualityUI]", s[5]);
            Assert.True(Has(s[5], "textAutoName: Car 201") && Has(s[5], "textQualityValue: 400"));
            Assert.True(Has(s[6], "toggleATD [off]") && s[6].Contains("btnATDAwardPay1"));
            Assert.DoesNotContain("textCollectInfo", s[6]);
            string again = Shows(game.Play(Script(Start, "tap btnTreasureBox", "show", "quit")))[0];
            // The copper box may draw a repeat chip (+5 diamonds): the diamonds are those kept at quit.
            Assert.True(Has(again, "textATDAwardPayValue1: 1.1K") && Number(again, "textDiamond") == Number(s[6], "textDiamond"));
            Assert.Matches("textATDAwardPayTimeDown2: 11:59:\\d\\d", again);
        }

        [Fact]
        public void FreeBoxesComeWhenTheirTimeRanOutTenOpenAtOnceAndCopperGetsDearer()
        {
            using var game = new Game();
            Save(game, Player, Rich);
            Save(game, "BoxManager", "{\"silverCD\":43200,\"goldCD\":259200,\"CuNum\":10,\"saveTime\":0}");
            string[] s = Shows(game.Play(Script(Start, "tap btnTreasureBox", "show", "tap btnOpen2", "tap btnAirborneSupply",
                "tap btnOpen3", "tap btnAirborneSupply", "tap btnOpen1", "wait 1.5", "show", "tap btnAirborneSupply",
                "tap btnATDAwardPay1", "tap btnAirborneSupply", "tap btnATDAwardPay1", "tap btnAirborneSupply", "show", "quit")));
            Assert.True(Has(s[0], "textATDAwardNumber1: 10") && Has(s[0], "openTxt1: Open 10"));
            Assert.True(Has(s[0], "textATDAwardNumber2: 1") && Has(s[0], "textATDAwardNumber3: 1"));
            Assert.DoesNotContain("TimeDown", s[0]);
            Assert.Equal(10, Regex.Matches(s[1], "textAirborneSupplyTip: ").Count);
            // Opened, the free boxes start again at 12 hours and 3 days.
            Assert.Matches("textATDAwardPayTimeDown2: 11:59:5\\d", s[1]);
            Assert.Matches("textATDAwardPayTimeDown3: 71:59:5\\d", s[1]);
            // 1000 gold x 1.1 for each box bought.
            Assert.True(Has(s[1], "textATDAwardPayValue1: 1K"));
            Assert.True(Has(s[2], "textATDAwardPayValue1: 1.21K"));
        }

        [Fact]
        public void ACompleteChipSetRaisesTheQualityAndADuplicateGivesDiamonds()
        {
            using var game = new Game();
            Save(game, Player, Rich);
            Save(game, "CarTypeManager", "{\"carTypeList\":[{\"carId\":102,\"qualityId\":3},{\"carId\":202,\"qualityId\":3}]}");
            string[] s = Shows(game.Play(Script(Start, "tap btnTreasureBox", "tap btnATDAwardPay2", "show",
                "tap btnAirborneSupply", "show", "quit")));
            Assert.True(Has(s[0], "textAirborneSupplyTip: Repeat chip: +5 diamonds"));
            Assert.True(Has(s[1], "textDiamond: 9955"));
            using var near = new Game();
            Save(near, Player, Rich);
            Save(near, "CarTypeManager", "{\"carTypeList\":[{\"carId\":102,\"chipList\":[0,1,2]},{\"carId\":202,\"chipList\":[0,1,2]}]}");
            s = Shows(near.Play(Script(Start, "tap btnTreasureBox", "tap toggleATD", "show", "tap toggleATDAward",
                "tap btnATDAwardPay3", "show", "tap btnAirborneSupply", "tap toggleATD", "show", "quit")));
            Assert.True(Has(s[0], "textCollectInfo: Collected 9/11"));
            // The gold box draws only missing chips: the fourth completes the set.
            Assert.True(Has(s[1], "chipTxt: 4") && Has(s[1], "textDiamond: 9800"));
            Assert.True(Has(s[2], "textCollectInfo: Collected 10/11"));
            s = Shows(near.Play(Script(Start, "tap btnTreasureBox", "tap toggleATD", "show", "quit")));
            Assert.True(Has(s[0], "textCollectInfo: Collected 10/11"));
        }
        [Fact]
        public void ThePlaneComesOnItsTimerGivesItsRewardWhenTappedAndFliesOff()
        {
            using var game = new Game();
            string[] s = Shows(game.Play(Script(Start, "wait 25", "tap fj_1", "show", CatchPlane(), "show",
                "tap btnAirborneSupplyAd", "tap btnAirborneSupply", "show", CatchPlane(), "show", "quit")), tapsMayMiss: true);
            Assert.DoesNotContain("[PubRewardPopUI]", s[0]);
            Assert.Contains("[PubRewardPopUI]", s[1]);
            Assert.Matches("textAirborneSupplyTip: (Goldx|Stockx|Diamondx|Car 101 chip|Repeat chip)", s[1]);
            Assert.DoesNotContain("[PubRewardPopUI]", s[2]);
            Assert.Contains("[PubRewardPopUI]", s[3]);
        }

        [Fact]
        public void TheRewardPopupClaimsAtOnceOrAfterTheAdVideo()
        {
            using var game = new Game();
            int cycles = 14, ads = 0, plain = 0;
            string[] s = Shows(game.Play(Script(Start, Enumerable.Range(0, cycles).SelectMany(_ => Script(CatchPlane(), "show",
                "tap btnAirborneSupplyAd", "show", "tap btnAirborneSupply", "show")).ToArray(), "quit")), tapsMayMiss: true);
            for (int i = 0; i < cycles; i++)
            {
                string popup = s[3 * i], afterAd = s[3 * i + 1], afterClaim = s[3 * i + 2];
                Assert.Contains("[PubRewardPopUI]", popup);
                Assert.DoesNotContain("[PubRewardPopUI]", afterClaim);
                Match diamonds = Regex.Match(popup, "textAirborneSupplyTip: (Diamondx|Repeat chip: \\+)(\\d+)");
                int gain = diamonds.Success ? int.Parse(diamonds.Groups[2].Value) : 0;
                if (popup.Contains("btnAirborneSupplyAd (button)"))
                {
                    // The video ends as watched: only then is the reward given, and the popup closes.
                    ads++;
                    Assert.DoesNotContain("[PubRewardPopUI]", afterAd);
                    Assert.Equal(Number(popup, "textDiamond") + gain, Number(afterAd, "textDiamond"));
                }
                else
                {
                    plain++;
                    Assert.Contains("[PubRewardPopUI]", afterAd);
                    if (popup.Contains("Diamondx"))
                    {
                        Assert.Equal(Number(popup, "textDiamond") + gain, Number(afterClaim, "textDiamond"));
                    }
                }
            }
            Assert.True(ads > 0 && plain > 0);
        }

        [Fact]
        public void TheTaskShowsItsProgressPaysItsRewardAndTheNextTaskFollows()
        {
            using var game = new Game();
            Save(game, Player, "{\"Glod\":\"1000000\",\"Stock\":\"0\",\"diamondReportTimes\":[0,0,0]}");
            string[] s = Shows(game.Play(Script(FirstCar, "wait 1", "show", "tap btnTaskInfo", "show", "tap Stall2",
                "tap CarTypeItem(Clone)", "wait 2", "show", "tap btnTaskInfo", "show", "tap btnAirborneSupply", "show", "quit")));
            Assert.True(Has(s[0], "textTaskInfo: Open 2 stalls(0/1)"));
            Assert.DoesNotContain("[PubRewardPopUI]", s[1]);
            Assert.True(Has(s[2], "textTaskInfo: Open 2 stalls<color=#32EC23>(Done)</color>"));
            Assert.True(Has(s[3], "textAirborneSupplyTip: Goldx100") && Has(s[3], "textTaskInfo: Reach 1000 stock(0/1K)"));
            Assert.True(Has(s[4], "textGold: 999.6K"));
            Save(game, Player, "{\"Stock\":\"5000\"}");
            s = Shows(game.Play(Script(Start, "wait 2", "show", "tap btnTaskInfo", "show", "tap btnAirborneSupply", "show", "quit")));
            Assert.True(Has(s[0], "textTaskInfo: Reach 1000 stock<color=#32EC23>(Done)</color>"));
            Assert.True(Has(s[1], "textAirborneSupplyTip: Diamondx10"));
            Assert.True(Has(s[2], "textDiamond: 10"));
            Assert.DoesNotContain("textTaskInfo", s[2]);
            string again = Shows(game.Play(Script(Start, "wait 2", "show", "quit")))[0];
            Assert.DoesNotContain("textTaskInfo", again);
            Assert.True(Has(again, "textDiamond: 10"));
        }
    }
}
