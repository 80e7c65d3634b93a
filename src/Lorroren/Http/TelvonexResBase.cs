namespace Lorroren.Http
{
	/// <summary>
	/// Marks a response body received through TelvonexMsgPackDataAPI.
	/// </summary>
	public interface TelvonexResBase
	{
	}
}
