/*
 * Debug panel whose buttons forward to the chat singletons: each handler reads a count from its
 * input field with int.TryParse and passes it, with any toggle states, to InGameChat or
 * ChatBlockManager. InputMessageText sends a random string of the requested length built from
 * kana, lowercase Latin letters or both, as chosen by two toggles.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace Ralvizo
{
	public class ChatDebugWindow : MonoBehaviour
	{
		public InputField AddMultiGroupInput;
		public InputField AddMultiDirectInput;
		public InputField InviteMultiUserInput;
		public InputField InputMessageTextInput;

		public Toggle InviteMultiUserToggle;
		public Toggle InputMessageTextFullToggle;
		public Toggle InputMessageTextHalfToggle;

		public void AddMultiGroup() 
		{
			var addNum = 50;
			int.TryParse(AddMultiGroupInput.text, out addNum);
			InGameChat.Instance.AddMultiGroup(addNum);
		}

		public void AddMultiDirect() 
		{
			var addNum = 100;
			int.TryParse(AddMultiDirectInput.text, out addNum);
			InGameChat.Instance.AddMultiDirect(addNum);
		}

		public void DeleteAllChats() 
		{
			InGameChat.Instance.DeleteAllChats();
		}

		public void InviteMultiUser() 
		{
			var makeNum = 50;
			int.TryParse(InviteMultiUserInput.text, out makeNum);
			InGameChat.Instance.InviteMultiUser(InviteMultiUserToggle.isOn, makeNum);
		}

		public void DeleteAllMessages() 
		{
			InGameChat.Instance.DeleteAllMessages();
		}

		public void InputMessageText() 
		{
			var maxNum = 300;
			int.TryParse(InputMessageTextInput.text, out maxNum);
			ChatBlockManager.Instance.InputMessageText(RandomText(InputMessageTextFullToggle.isOn, InputMessageTextHalfToggle.isOn, maxNum));
		}

		/// <summary>
		/// Picks each character independently and evenly from the combined pool, since Random.Range
		/// with ints excludes the upper bound; with both toggles on the pool holds 46 kana plus 26
		/// letters, so each position has a 26/72 chance of being Latin. A length of zero or less
		/// yields an empty string.
		/// </summary>
		private string RandomText(bool includeZenkaku, bool includeHankaku, int textLength) 
		{
			if (!includeZenkaku && !includeHankaku) return string.Empty;

			var zenkakuChars = "あいうえおかきくけこさしすせそたちつてとなにぬねのはひふへほまみむめもやゆよらりるれろわをん";
			var hankakuChars = "abcdefghijklmnopqrstuvwxyz";
			var candidates = ((includeZenkaku ? zenkakuChars : "") + (includeHankaku ? hankakuChars : "")).ToCharArray();
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < textLength; i++)
			{
				// ランダムに文字を 1 文字取得し、StringBuilder に追加していく
				sb.Append(candidates[Random.Range(0, candidates.Length)]);
			}

			return sb.ToString();
		}
	}
}
