/*
 * Registers the "Purchase" logger through a method Unity calls by itself on load.
 */
namespace Lorroren.Purchase
{
	using ValbeTec;
	using UnityEngine;
	
	public class PurchaseLogger : StaticUnityLoggerT<PurchaseLogger>
	{
		[RuntimeInitializeOnLoadMethodAttribute]
		public static void SetUp ()
		{
			PurchaseLogger.createLogger ("Purchase");
		}
	}
}
