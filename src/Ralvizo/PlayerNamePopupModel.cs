/*
 * Reads the current user's name and passes it to the PlayerNamePopupView on the same GameObject.
 * The coroutine runs that update at once and then yields a single frame.
 */
using UnityEngine;
using System.Collections;

namespace Ralvizo
{
	/// <summary>
	/// プレイヤー名変更ポップアップを管理するモデルクラス
	/// </summary>
	public class PlayerNamePopupModel : MonoBehaviour {

		public PlayerNamePopupModel() {
		}

		/// <summary>
		/// プレイヤー名変更ポップアップの中身を設定
		/// </summary>
		public IEnumerator InitializePopUpPlayerName() {
			UpdatePlayerName();
			yield return null;
		}

		/// <summary>
		/// プレイヤー名変更ポップアップのUI初期化
		/// </summary>
		public void UpdatePlayerName() {
			UserDataAccess userDataAccess = new UserDataAccess();
			UserDataRecord userDataRecord = userDataAccess.GetUserData();
			GetComponent<PlayerNamePopupView>().SetUI(userDataRecord.name);
		}
	}
}
