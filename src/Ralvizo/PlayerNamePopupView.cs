/*
 * Drives the name-change popup. SetUI fills the input with the stored name, and OnChangePlayerName
 * rewrites emoji in the typed text whenever it changes. The OK button either opens the emoji
 * warning popup or hands the input's text component to the controller so it can update the name.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;
using ValbeTec;

namespace Ralvizo
{
	/// <summary>
	/// プレイヤー名変更ポップアップを管理するViewクラス
	/// </summary>
	public class PlayerNamePopupView : BasePlayerInfoView {
		public Text TextTitle;						//!< プレイヤー名変更ポップアップのタイトル
		public Text TextPlaceholder;				//!< プレイヤー名変更ポップアップのプレースホルダー
		public GameObject InputFieldPlayerName;		//!< プレイヤー名入力用のテキストエリア
	
	    /// <summary>
	    /// プレイヤー名の更新ボタンを押した際の処理
	    /// </summary>
		public void OnClickPlayerNameOKButton(){

			//入力補助文字とされているEmoji文字が存在したら警告ダイアログを表示する
			if(EmojiLogic.IsChangedEmoji(InputFieldPlayerName.GetComponent<InputField>().text))
			{
				//警告ダイアログを表示する
				controller.OpenPopUpNameEmojiCaution();
			}
			else
			{
				UpdatePlayerName();
			}
		}

		/// <summary>
		/// プレイヤー名を更新
		/// </summary>
		public void UpdatePlayerName() {
			controller.OnClickPlayerNameButton(InputFieldPlayerName.GetComponent<InputField>().textComponent);
		}

		/// <summary>
		/// プレイヤー名のUI設定
		/// </summary>
		public void SetUI(string playerName){
			// A null or empty name leaves the placeholder and the input untouched, so the popup
			// keeps its default placeholder text.
			if(playerName == null || playerName == string.Empty){
				return ;
			}
	        TextPlaceholder.text = string.Empty;
	        InputFieldPlayerName.GetComponent<InputField>().text = playerName;
		}

		/// <summary>
		/// プレイヤー名に入力した場合に絵文字を変換する
		/// </summary>
		public void OnChangePlayerName()
		{
			var input = InputFieldPlayerName.GetComponent<InputField>().text;
			InputFieldPlayerName.GetComponent<InputField>().text = Ralvizo.EmojiLogic.Convert (input, CommonConst.PLAYER_NAME_MAX_TEXT, "*");
		}
	}
}
