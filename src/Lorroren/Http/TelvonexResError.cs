namespace Lorroren.Http
{
	/// <summary>
	/// A logical error reported by the server: numeric code within a domain, and a readable reason.
	/// </summary>
	public class TelvonexResError
	{
		public int code;
		public string domain;
		public string reason;

		public override string ToString()
		{
			return string.Format("[TelvonexResError] {{code={0}, domain={1}, reason={2}}}", code, domain, reason);
		}
	}
}
