namespace Lorroren.Http
{
	/// <summary>
	/// Marks a request body sent through TelvonexMsgPackDataAPI.
	/// </summary>
	public interface TelvonexReqBase
	{
	}
}
