using UnityEngine;


namespace Lorroren.Http.Util
{
	/// <summary>
	/// Whether the device reports any network connection.
	/// </summary>
	public static class Reachability
	{
		public static bool Reachable
		{
			get
			{
				return Application.internetReachability != NetworkReachability.NotReachable;
			}
		}
	}
}
