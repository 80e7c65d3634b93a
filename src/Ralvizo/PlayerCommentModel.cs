/*
 * Reads the current user's stored comment through UserDataAccess and pushes it into the
 * PlayerCommentView on the same GameObject. The initializer does this synchronously and then
 * yields for one frame.
 */
using System.Collections;
using Ralvizo;
using UnityEngine;

namespace Ralvizo
{
    public class PlayerCommentModel : MonoBehaviour
    {
        /// <summary>
        /// One data-access instance is kept for the component's lifetime and reused on every
        /// update.
        /// </summary>
        private UserDataAccess userDataAccess = new UserDataAccess();

        public IEnumerator InitializePlayerComment()
        {
            UpdatePlayerComment();
            yield return null;
        }

        // コメント更新
        public void UpdatePlayerComment()
        {
            var userDataRecord = userDataAccess.GetUserData();
            GetComponent<PlayerCommentView>().SetUI(userDataRecord.comment);
        }
    }
}
