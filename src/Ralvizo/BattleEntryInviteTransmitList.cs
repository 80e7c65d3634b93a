/*
 * Keeps the rows of chat rooms chosen for an invitation and sends the invitation to all of them.
 * The panel slides in when the first row is added and toggles again whenever a removal leaves the
 * list empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo {
    public class BattleEntryInviteTransmitList : MonoBehaviour {
        [SerializeField] GameObject objListPrefab;
        [SerializeField] Transform transGrid;
        [SerializeField] uTools.uTweenPosition tweePosition;

        List<BattleEntryInviteTransmitListPrefab> objListPlayer = new List<BattleEntryInviteTransmitListPrefab>();
        //==========================================================================================
        // リスト追加削除

        public void AddList (ChatRoomDataRecord roomData) {
            // There is no duplicate check, so adding the same room twice creates two rows.
            var obj = Instantiate(objListPrefab);
            var trans = obj.transform;
            trans.SetParent(transGrid);
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;

            var invitePlayerList = obj.GetComponent<BattleEntryInviteTransmitListPrefab>();
            objListPlayer.Add(invitePlayerList);
            invitePlayerList.SetUI(roomData);

            if (objListPlayer.Count == 1) {
                tweePosition.Toggle();
            }
        }

        public void RemoveList (ChatRoomDataRecord roomData) {
            objListPlayer.RemoveAll((transmit) => {
                // Rows with null room data are removed along with the matching ones, and each
                // removed row's GameObject is destroyed.
                if (transmit.roomData == null || transmit.roomData.chatRoomDataId == roomData.chatRoomDataId) {
                    Destroy(transmit.gameObject);
                    return true;
                }
                return false;
            });
            if (objListPlayer.Count <= 0) {
                tweePosition.Toggle();
            }
        }

        //==========================================================================================
        // 招待送る。招待押したら

        public void SendInviteMessage () {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("SendInviteMessage: " + PhotonRoomContext.RoomName);

            var stage = PhotonRoomContext.StageName;
            var title = PhotonRoomContext.RoomName;
            // Rows with null room data are left out; the stage name and room name come from the
            // current Photon room context.
            InGameChat.Instance.SendInvitationMessage(objListPlayer.Where(transmit => transmit.roomData != null).Select(transmit => transmit.roomData).ToList(), stage, title);
        }
    }
}
