/*
 * Error record that the bridge fills in on failure, holding a code from the enum below and the
 * native message text.
 */
namespace Lorroren.NativeInterfaces
{
	public class DaldatraIdentifierFetchErrorInfo
	{
		public ErrorCodeTypes ErrorCode;
		public string ErrorMessage;
		
		public enum ErrorCodeTypes
		{
			NetworkConnectionError = 100,
			InvalidResponseError = 101,
			SaveLocalError = 200,
			LoadLocalError = 201,
			UnKnownError = 999
        }
    }
}
