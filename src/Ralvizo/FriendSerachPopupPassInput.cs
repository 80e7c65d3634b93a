/*
 * Keypad entry for a five-character number. Each key press plays a sound and appends the key's
 * label to strNum. The display is right-aligned with full-width spaces, and the search button is
 * enabled only at exactly five characters. ClearNum resets the entry, the placeholder and the
 * button.
 */
using UnityEngine;
using System;
using uTools;
using Random = UnityEngine.Random;

namespace Ralvizo
{
	public class FriendSerachPopupPassInput : MonoBehaviour
	{
		#region インスペクタ用

		public UnityEngine.UI.Text textInput;
		public UnityEngine.UI.Button buttonSearch;

		#endregion

		public string strNum;

		/// <summary>
		/// 数字ボタン
		/// </summary>
		/// <param name="textButton"></param>
		public void OnClick(UnityEngine.UI.Text textButton)
		{
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select); // SE再生

			AddNum(textButton.text);
		}

		/// <summary>
		/// 入力UI設定
		/// </summary>
		/// <param name="strNum"></param>
		public void SetUIInput(string strNum)
		{
			this.textInput.text = strNum;
		}

		/// <summary>
		/// パススをAddする
		/// </summary>
		/// <param name="strNum"></param>
		public void AddNum(string strNum)
		{
			this.strNum += strNum;
			int iLength = this.strNum.Length;
			// 規定値超えたらはみ出した分はいらないのでカットする
			if (iLength > 5)
			{
				// After cutting the extra, the method returns before touching the button or the
				// display, so both keep their five-character state.
				this.strNum = this.strNum.Substring(0, 5);
				return;
			}

			// 文字数によりボタンのInteractable
			if (iLength == 5)
			{
				buttonSearch.interactable = true;
			}
			else
			{
				buttonSearch.interactable = false;
			}

			string str = string.Empty;
			// Left padding: for "12", three full-width spaces come before the digits, which keeps
			// them right-aligned in the five slots.
			int iEmpty = 5 - iLength;
			for (int i = 0; i < iEmpty; i++)
			{
				str += "　";
			}
			str += this.strNum;

			SetUIInput(str);
		}

		public void ClearNum(bool isSound = true)
		{
			if(isSound)
			{
				SoundManager.Instance.Play(Sound.Main.Se_Ui_Select); // SE再生
			}

			this.strNum = string.Empty;
			this.SetUIInput("・・・・・");
			buttonSearch.interactable = false;
		}
	}
}
