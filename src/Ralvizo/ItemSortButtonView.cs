/*
 * Drives the item sort button. A click sends OpenPopUpItemSort to the IItemPopUpEventHandler on
 * the nearest PageRoot above it. OnChengeButtonTitle then relabels the button from a sort model's
 * column and order.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Lorroren.Localize;

namespace Ralvizo {
    public class ItemSortButtonView : MonoBehaviour {
        public Text TextSortTitle;

        public void OnClickOpenPopUpButton () {
            // The event goes to the PageRoot found on this object or its nearest ancestor, and no
            // event data is passed.
            ExecuteEvents.Execute<IItemPopUpEventHandler>(GetComponentInParent<PageRoot>().gameObject, null,(controller, data) => {
                controller.OpenPopUpItemSort();
            });
        }

        /// <summary>
        /// Only UpdatedTime and Rarity change the title; any other column leaves the previous text
        /// in place.
        /// </summary>
        public void OnChengeButtonTitle (ItemSortMenuModel model) {
            switch (model.SelectedColumnType) {
                case SortColumnType.UpdatedTime:
                    // Descending selects the first localized label, and any other order selects
                    // the second.
                    TextSortTitle.text = model.SelectedSortType == SortType.Desc
                        ? T.Get().GetString("入手順")
                        : T.Get().GetString("古い順");
                    break;
                case SortColumnType.Rarity:
                    TextSortTitle.text = model.SelectedSortType == SortType.Desc
                        ? T.Get().GetString("レア度")
                        : T.Get().GetString("低レア順");
                    break;
            }
        }
    }
}
