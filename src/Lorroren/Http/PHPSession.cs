/*
 * Sets a PHP session cookie on a connection when a session id is stored, replacing any existing
 * Cookie header.
 */
using ValbeTec;


namespace Lorroren.Http
{
	public static class PHPSession
	{
		public static string SessionId;

		public static void AddSessionIdSupport(this Connection request)
		{
			if (!string.IsNullOrEmpty(SessionId))
			{
				HttpLogger.LogFormat("Connection SessionID = {0}", SessionId);
				request.Headers["Cookie"] = "PHPSESSID=" + SessionId + ";";
			}
		}
	}
}
