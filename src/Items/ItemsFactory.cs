/*
 * Builds the ItemsBase for an item id in two steps. The base constructor reads the item's config
 * and calls FactoryCreate; in ItemsFactory that switch on config.type creates an
 * ItemsVirtualFactory or ItemsStageFactory, whose constructor runs the base constructor again and
 * so dispatches to its override, which switches on config.subType to create the concrete item.
 * That inner factory's item becomes this one's. When a type or subtype matches no case, item stays
 * null.
 */
using GameFramework.Tools;

namespace Proj_CarFactory.Items
{
	public class ItemsFactory : IFactory
	{
		protected ItemsConfig config;
		public ItemsBase item { get; set; }
		protected object param;

		public ItemsFactory(int itemId,object _param)
		{
			config = ConfigMgr.Instance.dicItems[itemId];
			param = _param;
			// FactoryCreate is virtual, so inside a subclass this call runs the override, after
			// config and param are set.
			FactoryCreate();
		}
		public virtual void FactoryCreate()
		{
			switch (config.type)
			{
				case ((int)ItemType.Virtual):
					// The inner factory looks the config up again from config.id before building
					// the item.
					item = new ItemsVirtualFactory(config.id,param).item;
					break;
				case ((int)ItemType.Stage):
					item=new ItemsStageFactory(config.id,param).item;
					break;
			}
		}
	}


	public class ItemsStageFactory : ItemsFactory
	{
		public ItemsStageFactory(int itemId,object _param) : base(itemId,_param)
		{ }
		public override void FactoryCreate()
		{
			switch (config.subType)
			{
				case ((int)StageSubType.CuBox):
					item = new CuBoxItem(param);
					break;
				case ((int)StageSubType.SliverBox):
					item = new SliverBoxItem(param);
					break;
				case ((int)StageSubType.GoldBox):
					item = new GoldBoxItem(param);
					break;
				case ((int)StageSubType.CarChip):
					item = new ChipItem(param);
					break;
				case ((int)StageSubType.RepeatCarChip):
					item = new RepeatChipItem(param);
					break;
			}
		}
	}

	public class ItemsVirtualFactory : ItemsFactory
	{

		public ItemsVirtualFactory(int itemId,object _param) : base(itemId,_param)
		{ }
		public override void FactoryCreate()
		{
			switch (config.subType)
			{
				case ((int)VirtualSubType.Golds):
					item = new GoldItem(param);
					break;
				case ((int)VirtualSubType.stocks):
					item = new StockItem(param);
					break;
				case ((int)VirtualSubType.Diamonds):
					item = new DiamondItem(param);
					break;
			}
		}

	}
}
