/*
 * Debug buttons that clear the friend list or fill it to the maximum. Both use one FriendLogic,
 * created on first use and kept for later clicks.
 */
using UnityEngine;
using Lorroren.Common;
using Lorroren.ResourceManager;

namespace Ralvizo {
    public class FriendDebug : MonoBehaviour {
        private FriendLogic _cFriendLogic;

        private FriendLogic cFriendLogic {
            get {
                return this._cFriendLogic ?? (this._cFriendLogic = new FriendLogic());
            }
        }

        public void OnClickClearButton() {
            this.cFriendLogic.FriendClear();
        }

        public void OnClickMaxButton() {
            this.cFriendLogic.FriendMax();
        }
    }
}
