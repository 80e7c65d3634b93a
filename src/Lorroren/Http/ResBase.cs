namespace Lorroren.Http
{
	/// <summary>
	/// Base of response bodies.
	/// </summary>
	public class ResBase
	{
	}
}
