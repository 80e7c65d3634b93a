/*
 * Login response that also carries the app's common key-value data.
 */
using Lorroren.Login;
namespace Ralvizo
{
	/// <summary>
	/// ログインに関わるAPIの返り値
	/// </summary>
	public class AppLoginRes : LoginResponse {

		public AppCommonKeyValueDataRes appCommonKeyValueData;
	}
}
