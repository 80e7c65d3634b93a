namespace Ralvizo {
	public class EmojiLogic 
	{

		public const string ChangeString = "*";
		/// <summary>
		/// 絵文字か判定する
		/// </summary>
		/// <param name="c">1文字</param>
		public static bool IsEmoji(char c) 
		{

			// Any UTF-16 surrogate counts as an emoji, which includes non-emoji characters outside
			// the BMP. BMP emoji that are not surrogates are not detected.
			return char.IsSurrogate(c);
		}

		/// <summary>
		/// 文字列を置き換えた文字列に判定する
		/// 今はアスタリスク「*」のみ
		/// </summary>
		/// <param name="text">検索対象文字列</param>
		/// <returns>変更された場合はtrue それ以外はfalse</returns>
		public static bool IsChangedEmoji(string text)
		{
			// Returns true for any asterisk, including one the user typed, not only replaced
			// emoji.
			return text.IndexOf(ChangeString) > -1;
		}

		/// <summary>
		/// 絵文字をChangeString, デフォルトはアスタリスク「*」に変更する
		/// </summary>
		/// <param name="vars">オリジナルの文字列</param>
		/// <param name="maxStrLength">表示可能な最大文字列</param>
		/// <param name="newVar">変更する文字列、デフォルトはアスタリスク「*」</param>
		public static string Convert(string vars, int maxStrLength, string newVar = ChangeString) 
		{
			string result = string.Empty;
      
			// 絵文字チェック	
			bool emojiflag = false;
			// Each surrogate pair becomes one newVar, and the flag skips the low half.
			// maxStrLength counts output chars, e.g. "ab😀cd" with max 3 gives "ab*".
			foreach (char c in vars.ToCharArray()) 
			{
				if(result.Length >= maxStrLength)
				{
					break;
				}

        if (emojiflag)
        {
          emojiflag = false;
        }
				else if (IsEmoji(c)) 
				{
					result += newVar;
					emojiflag = true;
				}
				else
				{
					result += c;
				}
			}

			return result;
		}
	}
}
