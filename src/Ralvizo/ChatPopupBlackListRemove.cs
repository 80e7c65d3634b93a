/*
 * Removal confirmation: SetUI remembers the relation and shows its name with the set text.
 * RemoveList unblocks only when the popup's selected row has the same userId, and in the callback
 * updates the empty marker and destroys that row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatPopupBlackListRemove : MonoBehaviour
    {
        public Text textComment;
        public string strComment;

        private RelationshipDataRecord relation;

        public void SetUI(RelationshipDataRecord r)
        {
            relation = r;
            textComment.text = r.name + strComment;
        }

        public void RemoveList()
        {
            ChatPopupBlackList blackListPopup = RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.ChatPopupBlackList;
            if (blackListPopup != null && blackListPopup.CurrentBlockUser != null)
            {
                if (blackListPopup.CurrentBlockUser.Relation.userId == relation.userId)
                {
                    InGameChat.Instance.UnblockUser(relation.userId, () =>
                    {
                        // The count still includes the row being removed, so a count of 1 means it
                        // was the last one and the empty marker is shown.
                        blackListPopup.objNoData.SetActive(blackListPopup.objGrid.GetComponentsInChildren<ChatPopupBlackListPrefab>().Length == 1);
                        Destroy(blackListPopup.CurrentBlockUser.gameObject);
                    });
                }
            }

        }
    }
}
