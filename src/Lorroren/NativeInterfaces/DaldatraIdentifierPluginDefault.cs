/*
 * Used in the editor in place of the Android plugin. FetchUUID calls the bridge's success handler
 * at once, passing the configured debug UUID and TTID joined by a comma.
 */
using ValbeTec;
using UnityEngine;
using Lorroren.Common;

namespace Lorroren.NativeInterfaces
{
	public class DaldatraIdentifierPluginDefault
	{
		/// <summary>
		/// プラグインの初期化
		/// </summary>
		public void Init ()
		{
		}

		/// <summary>
		/// ユーザーIDを取得する
		/// </summary>
		public void FetchUUID (DaldatraIdentifierBridge bridge)
		{
			var config = Common.DefaultContainer.Resolve<IDaldatraIdentifierConfig> ();
			bridge.OnSuccessFetchUUID (config.GetEditorDebugUUID () + "," + config.GetEditorDebugTTID ());
		}
	}
}
