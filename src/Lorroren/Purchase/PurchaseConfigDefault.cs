/*
 * Default IPurchaseConfig that builds every endpoint by joining the base URL given to the
 * constructor with a fixed path. Purchase logging is always on, and client logs go in a folder
 * under the persistent data path. Every member is virtual, so a subclass can change one value and
 * inherit the rest.
 */
using System.Linq;

namespace Lorroren.Purchase
{
	using static Lorroren.Http.Util.EncodingUtility;
	using FileManager;
	
	public class PurchaseConfigDefault : IPurchaseConfig
	{
		string baseUrl;
		public PurchaseConfigDefault(string baseUrl)
		{
			this.baseUrl = baseUrl;
		}
		
		public virtual bool IsPurchaseLogEnabled ()
		{
			return true;
		}
		
		public virtual string GetClientLogDirectory ()
		{
			// The folder name is a fixed string. Changing it moves where client logs are written
			// and read.
			return FileManager.GetPersistentDataPath("a5de58c0-e236-4fbf-b26e-6402912dfb90");
		}

		public virtual string GetProductListUrl ()
		{
			return UrlString.Join(baseUrl , "api/purchase/google_play/product_list");
		}

		public virtual string GetPayloadUrl ()
		{
			return UrlString.Join(baseUrl , "api/purchase/google_play/start");
		}

		public virtual string GetProvideUrl ()
		{
			return UrlString.Join(baseUrl , "api/purchase/google_play/add_coin");
		}

		public virtual string GetClientLogUrl ()
		{
			return UrlString.Join(baseUrl , "api/purchase/app_store/log");
		}

		public virtual string GetGainLogUrl ()
		{
			return UrlString.Join(baseUrl , "api/purchase/log/gain");
		}

		public virtual string GetSpentLogUrl ()
		{
			return UrlString.Join(baseUrl , "api/purchase/log/spent");
		}

		public virtual string GetAgeLimitationsUrl ()
		{
			return UrlString.Join(baseUrl , "api/purchase/age/list_ages");
		}
		
		public virtual string GetAgeLimitationStatusUrl ()
		{
			return UrlString.Join(baseUrl , "api/purchase/age/status");
		}

		public virtual string GetAgeLimitationsAnswerUrl ()
		{
			return UrlString.Join(baseUrl , "api/purchase/age/answer");
		}
	}
}
