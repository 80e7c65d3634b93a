/*
 * Refreshes the comment popup by reading the stored user comment and handing it to the
 * PlayerCommentPopupView on the same GameObject. It builds a new UserDataAccess on every call, and
 * the initializer yields once after updating.
 */
using Ralvizo;
using System.Collections;
using UnityEngine;

namespace Ralvizo
{
    public class PlayerCommentPopupModel : MonoBehaviour
    {
        public IEnumerator InitializePopUpPlayerComment()
        {
            UpdatePlayerComment();
            yield return null;
        }

        // コメント更新
        public void UpdatePlayerComment()
        {
            // Created per call, so no access state survives between refreshes.
            UserDataAccess userDataAccess = new UserDataAccess();
            UserDataRecord userDataRecord = userDataAccess.GetUserData();
            GetComponent<PlayerCommentPopupView>().SetUI(userDataRecord.comment);
        }
    }
}
