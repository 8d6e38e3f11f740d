using Xunit;

namespace CarFactory.Tests
{
    /// <summary>
    /// Each job run through the host example as the player plays it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void FirstStallCarEarnsGoldThatIsCollected()
        {
            using var game = new Game();
            string screen = game.Play(System.IO.File.ReadAllLines("example.txt"));
            Assert.DoesNotContain("Exception", screen);
            Assert.Contains("textGold: 10", screen);
        }
    }
}
