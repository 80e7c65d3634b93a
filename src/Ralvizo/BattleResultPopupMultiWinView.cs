/*
 * Writes the given item count as text into the popup's single label.
 */
using UnityEngine;

namespace Ralvizo {
public class BattleResultPopupMultiWinView : MonoBehaviour {

    [SerializeField] private UnityEngine.UI.Text textItemNum;

    public void SetUI( int iItemNum) {

        textItemNum.text = iItemNum.ToString();
    }
}
}
