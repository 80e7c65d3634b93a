namespace Lorroren.Http
{
	/// <summary>
	/// Response envelope: the response body and the logical errors the server reported. data and
	/// error are the body and the first error.
	/// </summary>
	public class TelvonexResContainer<Res>
	{
		public Res payload;
		public TelvonexResError[] errors;

		public Res data
		{
			get { return payload; }
		}

		public TelvonexResError error
		{
			get { return HasError() ? errors[0] : null; }
		}

		public bool HasError()
		{
			return errors != null && errors.Length > 0;
		}
	}
}
