using System;
using System.Collections.Generic;

namespace GameFramework
{
    public static class UIUtils
    {
        /// <summary>
        /// Shows one item per data entry: existing items are reused (activated and passed to refreshItem),
        /// createItem makes the missing ones (it must add them to items), and surplus items are hidden.
        /// </summary>
        public static void RefreshList<TItem, TData>(List<TItem> items, List<TData> datas, Action<TItem, TData> refreshItem, Action<TData> createItem) where TItem : BaseItem
        {
            int count = items.Count;
            for (int i = 0; i < datas.Count; i++)
            {
                if (i < count)
                {
                    items[i].SetActive(true);
                    refreshItem(items[i], datas[i]);
                }
                else
                {
                    createItem(datas[i]);
                }
            }
            for (int i = datas.Count; i < count; i++)
            {
                items[i].SetActive(false);
            }
        }
    }
}
