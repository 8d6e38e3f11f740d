/*
 * Pairs a reward item id with an untyped count value.
 */
namespace Proj_CarFactory.Items
{
	public class RewardItemData
	{
		public int itemId;
		public object itemCount;

        public RewardItemData(int id, object obj)
        {
			itemId = id;
			itemCount = obj;
        }
    }  
}
