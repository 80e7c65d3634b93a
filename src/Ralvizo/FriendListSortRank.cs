using UnityEngine;
using System.Collections.Generic;
using Lorroren.Common;
#if ENABLE_VALBETEC
using ValbeTec;
#endif

namespace Ralvizo
{
    public class FriendListSortRank : MonoBehaviour
    {
        #region Field
        public List<GameObject> objListButton;
        public FriendListSortLogin friendSortLogin;
        public GameObject objGrid;
        public FriendListController controller;

        public List<FriendListButtonView> playerList = new List<FriendListButtonView>();

        private int iView = 0;
        #endregion

        #region public function

        #region Member function
        /// <summary>
        /// プレイヤーリスト作成
        /// </summary>
        public void SetPlayerList()
        {
            playerList.Clear();
            foreach (Transform item in objGrid.transform)
            {
                playerList.Add(item.GetComponent<FriendListButtonView>());
            }
        }
        #endregion

        #region UGUI member function
        /// <summary>
        /// クリック処理
        /// </summary>
        public void OnClick()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
            ChangeActive();
            friendSortLogin.Reset();
            controller.FriendListSortRank(iView == 1);
        }

        public void ChangeActive()
        {
            for (int i = 1, num = objListButton.Count; i < num; i++)
            {
                objListButton[i].SetActive(false);
            }
            ++iView;
            if (iView == objListButton.Count)
            {
                iView = 1;
            }
            objListButton[iView].SetActive(true);
        }

        /// <summary>
        /// リセット
        /// </summary>
        public void Reset()
        {
            for (int i = 0, num = objListButton.Count; i < num; i++)
            {
                objListButton[i].SetActive(false);
            }
            iView = 0;
            objListButton[0].SetActive(true);
        }
        #endregion
        #endregion
    }
}
