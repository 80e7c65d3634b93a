/*
 * Keeps the given user record and shows its name followed by the inspector-set strComment text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class ChatPopupBlackListConfirm : MonoBehaviour
    {
        public Text textComment;
        public string strComment;
        private UserDataRecord userData;

        public void SetUI(UserDataRecord userDataRecord)
        {
            userData = userDataRecord;
            textComment.text = userData.name + this.strComment;
        }
    }
}
