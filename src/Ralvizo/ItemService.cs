/*
 * Fetches user item data and the item master, handing the caller's callback straight to Post with
 * a null failure delegate and cachable set to true.
 */
using System;

namespace Ralvizo
{
    public static class ItemService
    {
        static readonly string BASE_URL = "/api/item";

        static readonly string GET_USESR_ITEM_DATA = BASE_URL + "/get_item_data";
        static readonly string GET_ITEM_MST = BASE_URL + "/get_item_mst";

        // ユーザーデータ
        public static void GetUserItemData(Action<UserItemDataRes> callback)
        {
            // callback is not wrapped, so it reaches Post as given.
            AppMsgPackDataApi.Post<UserItemDataRes>(GET_USESR_ITEM_DATA, callback, null, cachable: true);
        }

        // アイテムマスター取得
        public static void GetItemMst(Action<ItemMstSelectRes> callback)
        {
            AppMsgPackDataApi.Post<ItemMstSelectRes>(GET_ITEM_MST, callback, null, cachable: true);
        }
    }
}
