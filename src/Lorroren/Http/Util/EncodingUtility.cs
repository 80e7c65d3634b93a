namespace Lorroren.Http.Util
{
	public class EncodingUtility
	{
		/// <summary>
		/// URL building.
		/// </summary>
		public static class UrlString
		{
			/// <summary>
			/// Joins two URL parts with exactly one slash between them:
			/// Join("http://a/b/", "/c") is "http://a/b/c".
			/// </summary>
			public static string Join(string baseUrl, string path)
			{
				if (string.IsNullOrEmpty(baseUrl))
					return path;
				if (string.IsNullOrEmpty(path))
					return baseUrl;
				return baseUrl.TrimEnd('/') + "/" + path.TrimStart('/');
			}
		}
	}
}
