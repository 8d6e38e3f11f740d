namespace Proj_CarFactory.Items
{
	/// <summary>
	/// Base class for items. param is the raw count or data passed through the factory.
	/// </summary>
	public abstract class ItemsBase
	{
		protected object param { get; set; }
		
		public ItemsBase(object _param)
		{
			param = _param;
		}

		/// <summary>
		/// 添加物品
		/// </summary>
		public abstract void Add();

		/// <summary>
		/// 使用
		/// </summary>
		public virtual void Use()
		{
		
		}

		/// <summary>
		/// 购买
		/// </summary>
		public virtual void Buy()
		{
		
		}
	}
}
