/*
 * Scheduled operation that starts a bridge fetch in Prepare, then checks the bridge on each update
 * until a TTID or an error shows up. It reports through OnFinish or OnError, sets the result
 * status and destroys the bridge component, so the next fetch gets a new one.
 */
using System;

namespace Lorroren.NativeInterfaces
{
	internal class FetchUuidOperation : Lorroren.Coroutines.BasicOperation
	{
		public Action<string, string> OnFinish;
		public Action<DaldatraIdentifierFetchErrorInfo> OnError;
		
		public override void Prepare ()
		{
			DaldatraIdentifierBridge.Instance ().FetchUUID ();
		}
		
		protected override void update ()
		{
			var identifierManager = DaldatraIdentifierBridge.Instance ();
			if (!string.IsNullOrEmpty (identifierManager.GetTTID ())) {
				OnFinish (identifierManager.GetUUID (), identifierManager.GetTTID ());
				resultStatus = Lorroren.Coroutines.OperationResultStatus.Succeeded;
				UnityEngine.Object.Destroy (identifierManager);
			} else if (identifierManager.GetErrorInfo () != null) {
				OnError (identifierManager.GetErrorInfo ());
				resultStatus = Lorroren.Coroutines.OperationResultStatus.Failed;
				UnityEngine.Object.Destroy (identifierManager);
			}
		}
	}
}
