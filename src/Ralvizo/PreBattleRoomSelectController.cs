/*
 * Room selection page. Show resets the page, registers its popup container, connects the private
 * match logic, starts fetching lobby data and leaves any current room. A room button click then
 * moves to the unit select page for that room.
 */
using UnityEngine;
using System.Collections;
using System;        // Action
using System.Collections.Generic;
using Lorroren;         // ID(リソースファイル')
using Lorroren.Common;  // UIWindowManager: ポップアップ管理用
using ValbeTec;

namespace Ralvizo
{
    public class PreBattleRoomSelectController : PageRoot
    {
        public GameObject PupupInner;

        // ロジック
        private bool waitingSwitchPage = false;

        // バトル前処理。ユーザ情報などを取得
        private System.Collections.IEnumerator transitionNextScene(string roomName)
        {
            // 次のシーン(ルーム)へ遷移
            PreBattleLogic.TransitionUnitSelectScene(roomName);

            yield break;
        }

        public override void Show(object[] parameters = null)
        {
            base.Show(null);
            // Clearing the flag here lets room clicks work again each time the page is shown.
            this.waitingSwitchPage = false;

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);

            RalvizoSingletonMonoBehaviour<PrivateMatchLogic>.Instance.Connect();

            // ロビー情報取得
            base.StartCoroutine(BattleEntryLogic.GetDataOnLobby());

            RalvizoSingletonMonoBehaviour<PrivateMatchLogic>.Instance.LeaveRoom();
        }

        public void OnClickRoomButton(string roomName)
        {
            // Clicks are ignored until a positive user id exists, while joining is not possible,
            // or while a transition is already pending.
            if (BattleDataEntity.UserId <= 0)
            {
                return;
            }

            if (!RalvizoSingletonMonoBehaviour<PrivateMatchLogic>.Instance.CanJoinRoom())
            {
                return;
            }

            if (waitingSwitchPage)
            {
                return;
            }

            // The flag is set before the coroutine starts, so repeated clicks in the meantime
            // return early.
            waitingSwitchPage = true;
            StartCoroutine(transitionNextScene(roomName));
        }
    }
}
