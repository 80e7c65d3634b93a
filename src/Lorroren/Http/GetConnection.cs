/*
 * Builds GET requests by handing the base Connection a WWW that has no body.
 */
using System.Collections.Generic;

using UnityEngine;


namespace Lorroren.Http
{
	/// <summary>
	/// GET request with the connection's headers.
	/// </summary>
	public class GetConnection : Connection
	{
		public static GetConnection Create(string url, Dictionary<string, string> headers = null)
		{
			return new GetConnection(url, headers);
		}


		protected GetConnection(string url, Dictionary<string, string> headers)
			: base(url, headers)
		{
		}


		protected override WWW createWWW()
		{
			// With null post data, WWW sends a GET carrying the connection's URL and headers.
			return new WWW(Url, null, Headers);
		}
	}
}
