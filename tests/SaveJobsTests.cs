using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace CarFactory.Tests
{
    /// <summary>
    /// Offline earnings, red dots, the guide and saving, each played through the host from the start.
    /// </summary>
    public class SaveJobsTests
    {
        internal static readonly string[] Start = { "wait 3", "tap btnStartGame", "wait 1" };

        /// <summary>
        /// Parks the first car in stall 1 and collects it 21 times: 210 gold.
        /// </summary>
        internal static readonly string[] Earn210 = new[] { "tap Stall1", "tap CarTypeItem(Clone)" }
            .Concat(Enumerable.Repeat(new[] { "wait 1", "tap Stall1" }, 21).SelectMany(s => s)).ToArray();

        /// <summary>
        /// Buys the 200-gold research: stall 1 produces on its own.
        /// </summary>
        internal static readonly string[] AutoProduce = { "tap btnInvest", "tap btnInvestProject", "tap btnInvestBack" };

        internal static string[] Script(params IEnumerable<string>[] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        /// <summary>
        /// Each `show` in the output, in order (the text before its "[scene]" line).
        /// </summary>
        internal static string[] Shows(string output)
        {
            return output.Split("[scene]");
        }

        /// <summary>
        /// Moves a saved time field of a manager back, as if that much time had passed since.
        /// </summary>
        internal static void MoveBack(Game game, string manager, string field, int seconds)
        {
            string file = Path.Combine(game.DataFolder, "prefs.json");
            var prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
            JsonNode data = JsonNode.Parse(prefs[manager].Substring(2));
            data[field] = (int)data[field] - seconds;
            prefs[manager] = "s:" + data.ToJsonString();
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }

        static bool Dotted(string screen, string button)
        {
            return Regex.IsMatch(screen, "  " + button + " \\(button\\)\\r?\\n  HintPoint\\(Clone\\)");
        }

        [Fact]
        public void OfflineEarningsAreOfferedPlainAndDoubledIntoTheStall()
        {
            using var game = new Game();
            string output = game.Play(Script(Start, Earn210, AutoProduce, new[] { "quit" }));
            MoveBack(game, "PlayerManager", "gameExitTime", 3600);
            output += game.Play(Script(Start, new[] { "show", "tap btnGetOfflineEarn", "tap Stall1", "wait 1", "show", "quit" }));
            MoveBack(game, "PlayerManager", "gameExitTime", 3600);
            output += game.Play(Script(Start, new[] { "tap btnOfflineEarnBack", "tap Stall1", "wait 1", "show" }));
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
            string output = game.Play(Script(Start, new[] { "show" }, Earn210, new[] { "wait 1", "show", "tap btnInvest", "show" },
                new[] { "tap btnInvestProject", "tap btnInvestBack", "wait 1", "show" }));
            string[] shows = Shows(output);
            Assert.DoesNotContain("Exception", output);
            Assert.False(Dotted(shows[0], "btnInvest"));
            Assert.True(Dotted(shows[1], "btnInvest"));
            Assert.Matches("toggleMoneyInvest \\[on\\]\\r?\\n  HintPoint\\(Clone\\)", shows[2]);
            Assert.False(Dotted(shows[3], "btnInvest"));
            Assert.Contains("textGold: 10", shows[3]);
        }

        [Fact]
        public void GuideStepsAdvanceOnClickMoneyAndEventAndAreSaved()
        {
            using var game = new Game();
            string output = game.Play(Script(Start, new[] { "show", "tap Stall1", "show", "tap CarTypeItem(Clone)", "wait 1", "show" }));
            output += game.Play(Script(Start, new[] { "show" }, Earn210.Skip(2), new[] { "wait 1", "show", "tap btnInvest", "show" },
                new[] { "tap btnInvestProject", "wait 1", "show" }));
            output += game.Play(Script(Start, new[] { "show" }));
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
            string output = game.Play(Script(Start, Earn210, AutoProduce, new[] { "tap SellObj", "tap btnAddSellTime", "tap btnSellBack", "quit" }));
            output += game.Play(Script(Start, new[] { "show", "tap btnInvest", "show", "tap btnInvestBack", "tap SellObj", "show" }));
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
