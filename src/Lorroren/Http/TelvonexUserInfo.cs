namespace Lorroren.Http
{
	/// <summary>
	/// Identity sent in every request envelope; LoginInfo keeps it up to date.
	/// </summary>
	public static class TelvonexUserInfo
	{
		public static string Uuid { get; set; }

		public static string SessionId { get; set; }
	}
}
