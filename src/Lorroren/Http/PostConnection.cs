/*
 * Builds POST requests: the body given to Create is kept and passed, with the URL and headers, to
 * the WWW that createWWW builds.
 */
using System.Collections.Generic;

using UnityEngine;


namespace Lorroren.Http
{
	/// <summary>
	/// POST request of the given body with the connection's headers.
	/// </summary>
	public class PostConnection : Connection
	{
		private byte[] postData;


		public static PostConnection Create(string url, byte[] postData, Dictionary<string, string> headers = null)
		{
			return new PostConnection(url, postData, headers);
		}


		protected PostConnection(string url, byte[] postData, Dictionary<string, string> headers)
			: base(url, headers)
		{
			// The array reference is stored, not copied, so changes made before createWWW runs
			// reach the request.
			this.postData = postData;
		}


		protected override WWW createWWW()
		{
			// Passing the body makes WWW send a POST.
			return new WWW(Url, postData, Headers);
		}
	}
}
