/*
 * A button that switches a DebugBattleResultDetailView between the local player's points and the
 * other players' points, using the target type set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using Ralvizo;

namespace Ralvizo {

        /// <summary>
        /// Battle-Quest結果画面詳細の対象プレイヤー切り替えボタン.
        /// </summary>
        public class DebugBattleResultDetailTargetPlayerButtonView : MonoBehaviour {

                public DebugBattleResultDetailView DebugBattleResultDetailView;         //!< デバッグBattle-Quest結果画面詳細View.
                public DebugBattleResultDetailView.TargetPlayerType Type;               //!< プレイヤー種別.
                public Text ButtonText;                                                 //!< ボタンテキスト.

                /// <summary>
                /// OnClick.
                /// </summary>
                public void OnClick() {
                        this.DebugBattleResultDetailView.SetTargetPlayer(this.Type);
                }
        }
}
