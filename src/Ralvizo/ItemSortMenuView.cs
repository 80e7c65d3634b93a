/*
 * Passes the sort menu's freshly gathered state to the controller when OK is pressed.
 */
using UnityEngine;

namespace Ralvizo {
    public class ItemSortMenuView : BaseItemView {
        public void OnClickSortOkButton () {
            controller.OnClickSortOkButton (this.GetComponent<ItemSortMenuModel> ().GetFlushData ());
        }
    }
}
