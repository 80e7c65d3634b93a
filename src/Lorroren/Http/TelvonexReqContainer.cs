namespace Lorroren.Http
{
	/// <summary>
	/// Request envelope: the caller's identity from TelvonexUserInfo and the request body.
	/// </summary>
	public class TelvonexReqContainer<Req>
	{
		public string uuid;
		public string sessionId;
		public Req payload;

		public TelvonexReqContainer()
		{
		}

		public TelvonexReqContainer(Req payload)
		{
			this.uuid = TelvonexUserInfo.Uuid;
			this.sessionId = TelvonexUserInfo.SessionId;
			this.payload = payload;
		}
	}
}
