namespace Lorroren.Http
{
	/// <summary>
	/// default config
	/// </summary>
    public class ConnectionDefaultConfig : IConnectionConfig
    {

		/// <summary>
		/// You can change it
		/// </summary>
		/// <returns>The crypt key.</returns>
		public virtual string GetCryptKey()
        {
            return "YOUR_CRYPT_KEY";
        }

		/// <summary>
		/// Decide the timeout
		/// </summary>
		/// <returns>The request timeout.</returns>
		public virtual float GetRequestTimeout()
        {
			// Request timeout in seconds.
			return 15f;
		}

		/// <summary>
		/// Changing this number is not simply recommended
		/// </summary>
		/// <returns>The connect max retry.</returns>
		public virtual int GetConnectMaxRetry()
        {
			// Retry and concurrency limits are shared by all connections, so raising them
			// multiplies load on the server.
			return 3;
		}

		/// <summary>
		/// Changing this number is not simply recommended
		/// </summary>
		/// <returns>The max concurrent connection.</returns>
		public virtual int GetMaxConcurrentConnection()
		{
			return 5;
		}

		/// <summary>
		/// Sets the max concurrent local connection.
		/// </summary>
		/// <returns>The max concurrent local connection.</returns>
		public virtual int GetMaxConcurrentLocalConnection()
		{
			// Zero means no limit on local connections.
			return 0; //0 is unlimited
		}
    }
}
