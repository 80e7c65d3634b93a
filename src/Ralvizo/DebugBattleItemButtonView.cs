/*
 * Button handler that gives the local player the item type set in the inspector, through
 * DebugBattleController.OnClickGetItem.
 */
using UnityEngine;

namespace Ralvizo
{
    public class DebugBattleItemButtonView : MonoBehaviour
    {
        [SerializeField]
        BattleItemType type;

        public void OnClick()
        {
            DebugBattleController.Instance.OnClickGetItem(type);
        }
    }
}
