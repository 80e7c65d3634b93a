/*
 * A button that forwards the trap type set in the inspector to DebugBattleController.OnClickTrap
 * when clicked.
 */
using Ralvizo;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
        /// <summary>
        /// トラップボタン.
        /// </summary>
        public class DebugBattleTrapButtonView : MonoBehaviour {

                /// <summary>
                /// Serialized so each button instance in the scene carries its own trap type.
                /// </summary>
                [SerializeField]
                private BattleTrapType type;

                /// <summary>
                /// OnClick.
                /// </summary>
                public void OnClick() {
                        RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.OnClickTrap(this.type);
                }
        }
}
