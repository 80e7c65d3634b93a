/*
 * Sets the area clear popup text to the area name plus a fixed all-stages-cleared message, and
 * shows the item count.
 */
using UnityEngine;
using Lorroren.Common;
using Ralvizo;

namespace Ralvizo {
public class BattleResultPopupAreaClearView : MonoBehaviour {

    [SerializeField] private UnityEngine.UI.Text textClearComment;
    [SerializeField] private UnityEngine.UI.Text textItemNum;

    public void SetUI(string strAreaName, int iItemNum) {

        textClearComment.text = strAreaName + "の \nステージをすべてクリア!";
        textItemNum.text = iItemNum.ToString();
    }
}
}
