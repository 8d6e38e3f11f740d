using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static CarFactory.Tests.Game;

namespace CarFactory.Tests
{
    /// <summary>
    /// Offline earnings, red dots, the guide and saving, each played through the host from the start.
    /// </summary>
    public class SaveJobsTests
    {
        /// <summary>
        /// Parks the first car in stall 1 and collects it 21 times: 210 gold.
        /// </summary>
        static readonly string[] Earn210 = new[] { "tap Stall1", "tap CarTypeItem(Clone)" }
            .Concat(Enumerable.Repeat(new[] { "wait 1", "tap Stall1" }, 21).SelectMany(s => s)).ToArray();

        /// <summary>
        /// Buys the 200-gold research: stall 1 produces on its own.
        /// </summary>
        static readonly string[] AutoProduce = { "tap btnInvest", "tap btnInvestProject", "tap btnInvestBack" };

        static bool Dotted(string screen, string button)
        {
            return Regex.IsMatch(screen, "  " + button + " \\(button\\)\\r?\\n  HintPoint\\(Clone\\)");
        }

        [Fact]
        public void OfflineEarningsAreOfferedPlainAndDoubledIntoTheStall()
        {
            using var game = new Game();
            string output = game.Play(Script(StartAndWaitOneSecond, Earn210, AutoProduce, new[] { "quit" }));
            MoveBack(game, "PlayerManager", "gameExitTime", 3600);
            output += game.Play(Script(StartAndWaitOneSecond, new[] { "show", "tap btnGetOfflineEarn", "tap Stall1", "wait 1", "show", "quit" }));
            MoveBack(game, "PlayerManager", "gameExitTime", 3600);
            output += game.Play(Script(StartAndWaitOneSecond, new[] { "tap btnOfflineEarnBack", "tap Stall1", "wait 1", "show" }));
            string[] shows = Shows(output);
            Assert.DoesNotContain("Exception", output);
            // One hour at 10 gold a second: 36K, doubled by the video, then 36K more taken plainly.
            Assert.Contains("[OfflineEarnUI]", shows[0]);
            Assert.Contains("textTime_HH: 1", shows[0]);
            Assert.Contains("textOfflineEarnRate: x2", shows[0]);
            // 10 gold for each whole second away: the real seconds between quit and start may be 0 ("36K").
            Assert.Matches("textOfflineEarnValue: 36(\\.\\d+)?K", shows[0]);
            Assert.Matches("textGold: 72\\.\\d+K", shows[1]);
            Assert.DoesNotContain("[OfflineEarnUI]", shows[1]);
            Assert.Matches("textGold: 108\\.\\d+K", shows[2]);
        }

        [Fact]
        public void ResearchDotShowsWhileAffordableAndGoesWhenBought()
        {
            using var game = new Game();
            string output = game.Play(Script(StartAndWaitOneSecond, new[] { "show" }, Earn210, new[] { "wait 1", "show", "tap btnInvest", "show" },
                new[] { "tap btnInvestProject", "tap btnInvestBack", "wait 1", "show", "quit" }));
            // A save with a research affordable and a silver box held: both dots show at start.
            Save(game, "PlayerManager", ("Glod", "600"));
            Save(game, "BoxManager", ("silverNum", 1));
            output += game.Play(Script(StartAndWaitOneSecond, "show", "quit"));
            string[] shows = Shows(output);
            Assert.DoesNotContain("Exception", output);
            Assert.False(Dotted(shows[0], "btnInvest"));
            Assert.True(Dotted(shows[1], "btnInvest"));
            Assert.Matches("toggleMoneyInvest \\[on\\]\\r?\\n  HintPoint\\(Clone\\)", shows[2]);
            Assert.False(Dotted(shows[3], "btnInvest"));
            Assert.Contains("textGold: 10", shows[3]);
            Assert.True(Dotted(shows[4], "btnInvest") && Dotted(shows[4], "btnTreasureBox"));
        }

        [Fact]
        public void GuideStepsAdvanceOnClickMoneyAndEventAndAreSaved()
        {
            using var game = new Game();
            // A save holding a step that the config no longer has: the guide still loads.
            Save(game, "GuideManager", "{\"datas\":[{\"SID\":99,\"state\":1}]}");
            string output = game.Play(Script(StartAndWaitOneSecond,
                new[] { "show", "tap Stall1", "show", "tap CarTypeItem(Clone)", "wait 1", "show" }));
            output += game.Play(Script(StartAndWaitOneSecond, new[] { "show" }, Earn210.Skip(2), new[] { "wait 1", "show", "tap btnInvest", "show" },
                new[] { "tap btnInvestProject", "wait 1", "show" }));
            output += game.Play(Script(StartAndWaitOneSecond, new[] { "show" }));
            string[] shows = Shows(output);
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("txtDialog: Tap the empty stall", shows[0]);
            Assert.Contains("txtDialog: Choose the car", shows[1]);
            Assert.Contains("txtDialog: Tap the stall to collect", shows[2]);
            // The new start goes on where the first left off.
            Assert.Contains("txtDialog: Tap the stall to collect", shows[3]);
            Assert.Contains("txtDialog: Open the research", shows[4]);
            Assert.Contains("txtDialog: Research auto production", shows[5]);
            Assert.DoesNotContain("[GuideUI]", shows[6]);
            Assert.DoesNotContain("[GuideUI]", shows[7]);
        }

        [Fact]
        public void QuitAndNewStartKeepTheManagersData()
        {
            using var game = new Game();
            string output = game.Play(Script(StartAndWaitOneSecond, Earn210, AutoProduce,
                new[] { "tap SellObj", "tap btnAddSellTime", "tap btnSellBack", "quit" }));
            output += game.Play(Script(StartAndWaitOneSecond,
                new[] { "show", "tap btnInvest", "show", "tap btnInvestBack", "tap SellObj", "show" }));
            string[] shows = Shows(output);
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("textGold: 10", shows[0]);
            Assert.Contains("textProductRate: 10", shows[0]);
            Assert.DoesNotContain("[GuideUI]", shows[0]);
            Assert.DoesNotContain("auto production", shows[1]);
            Assert.Contains("All profit x2", shows[1]);
            Assert.Contains("Sell time 01:59:", shows[2]);
        }
    }
}
