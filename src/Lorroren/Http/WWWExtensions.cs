using System.Collections.Generic;

using UnityEngine;


namespace Lorroren.Http
{
	/// <summary>
	/// HTTP status of a finished WWW: taken from the "STATUS" response header
	/// ("HTTP/1.1 404 Not Found"), else from the start of the error text ("404 Not Found").
	/// </summary>
	public static class WWWExtensions
	{
		public static bool HasErrorStatusCode(this WWW www)
		{
			return 400 <= www.ErrorStatusCode();
		}

		/// 0 when no status can be read.
		public static int ErrorStatusCode(this WWW www)
		{
			string status;
			Dictionary<string, string> headers = www.responseHeaders;
			if (headers != null && headers.TryGetValue("STATUS", out status))
			{
				string[] parts = status.Split(' ');
				int code;
				if (parts.Length > 1 && int.TryParse(parts[1], out code))
					return code;
			}

			if (!string.IsNullOrEmpty(www.error) && www.error.Length >= 3)
			{
				int code;
				if (int.TryParse(www.error.Substring(0, 3), out code))
					return code;
			}
			return 0;
		}
	}
}
