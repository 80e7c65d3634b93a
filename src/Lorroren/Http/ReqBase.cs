namespace Lorroren.Http
{
	/// <summary>
	/// Base of request bodies. Every request can be sent in the Telvonex envelope.
	/// </summary>
	public class ReqBase : TelvonexReqBase
	{
	}
}
