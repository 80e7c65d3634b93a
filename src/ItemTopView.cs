/*
 * Shows the empty-list title when the item count is below one, and writes the owned-item count
 * (prefixed with a slash) and the displayed sort count into two labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTopView : MonoBehaviour {
    public GameObject ObjNoDataTitle;
    public Text TextItemHasNum;
    public Text TextSortDispNum;

    public void SetActiveNoDataTile (int count) {
        if (count < 1) {
            this.ObjNoDataTitle.SetActive (true);
        } else {
            this.ObjNoDataTitle.SetActive (false);
        }
    }

    public void SetItemNum (int hasNum, int sortDipNum) {
        this.TextItemHasNum.text = "/" + hasNum.ToString ();
        this.TextSortDispNum.text = sortDipNum.ToString ();
    }
}
