/*
 * A property bag of layout values for a reward display, such as item count, rows, grid size, item
 * scale and font size, with no logic of its own.
 */
namespace Proj_CarFactory
{
    public class RewardStyleData
    {
        public int count { get; set; }
        public int rewardItemsRow { get; set; }
        public int contentRow { get; set; }
        public int rowSize { get; set; }
        public int colSize { get; set; }
        public double itemScale { get; set; }
        public int fontSize { get; set; }
    }
}
