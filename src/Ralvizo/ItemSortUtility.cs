using System.Collections.Generic;
using System.Linq;

namespace Ralvizo
{
    /// <summary>
    /// Filters and sort of the item list, driven by the choices of ItemSortMenuModel (the item
    /// counterpart of UnitSortUtility). The cells are built once; sorting hides them all and then
    /// shows the passing ones in the sorted order.
    /// </summary>
    public static class ItemSortUtility
    {
        public static void clear(List<ItemIconButtonView> cellList)
        {
            foreach (ItemIconButtonView cell in cellList)
            {
                cell.gameObject.SetActive(false);
            }
        }

        public static IEnumerable<ItemIconButtonModel> filterAttributeType(IEnumerable<ItemIconButtonModel> query, List<int> elementPassList)
        {
            if (elementPassList == null || elementPassList.Count == 0)
            {
                return query;
            }
            return query.Where(model => elementPassList.Contains(model.ItemMst.element));
        }

        public static IEnumerable<ItemIconButtonModel> filterCategoryType(IEnumerable<ItemIconButtonModel> query, List<int> categoryPassList)
        {
            if (categoryPassList == null || categoryPassList.Count == 0)
            {
                return query;
            }
            return query.Where(model => categoryPassList.Contains(model.ItemMst.categoryType));
        }

        /// <summary>
        /// Orders by the column; the order is kept for equal values and for None.
        /// </summary>
        public static IEnumerable<ItemIconButtonModel> sortColumnType(IEnumerable<ItemIconButtonModel> query, SortColumnType columnType, SortType sortType)
        {
            if (sortType == SortType.None)
            {
                return query;
            }
            switch (columnType)
            {
                case SortColumnType.UpdatedTime:
                    return sortType == SortType.Desc ? query.OrderByDescending(model => model.UserItemData.updatedTime) : query.OrderBy(model => model.UserItemData.updatedTime);
                case SortColumnType.Rarity:
                    return sortType == SortType.Desc ? query.OrderByDescending(model => model.ItemMst.rarity) : query.OrderBy(model => model.ItemMst.rarity);
                default:
                    return query;
            }
        }

        /// <summary>
        /// The cells whose item is in passKeys (user item ids), in the order of passKeys.
        /// </summary>
        public static List<ItemIconButtonView> updateListDataUsingModel(IEnumerable<ItemIconButtonView> cellList, List<int> passKeys)
        {
            var cells = new List<ItemIconButtonView>();
            foreach (int userItemId in passKeys)
            {
                cells.AddRange(cellList.Where(cell => cell.itemIconButtonModel.UserItemData.userItemId == userItemId));
            }
            return cells;
        }

        /// <summary>
        /// Shows the cells and moves them to the end of their parent one by one, so the grid lays
        /// them out in list order.
        /// </summary>
        public static void execute(List<ItemIconButtonView> cellList)
        {
            foreach (ItemIconButtonView cell in cellList)
            {
                cell.gameObject.SetActive(true);
                cell.transform.SetAsLastSibling();
            }
        }
    }
}
