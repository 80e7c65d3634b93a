/*
 * Ties the purchase system to this component's lifetime. It registers itself for purchase events
 * on wake, initializes the purchase system on start and logs an error if that fails, and
 * unregisters when destroyed. The three purchase event callbacks take no action.
 */
using Lorroren.Purchase;
using Lorroren.ResourceManager;
using ValbeTec;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// 非常駐的な購入コントローラのクラス
	///
	/// EventSystemが存在する場合はMonoBehavioria系を使用可能
	/// </summary>
	public class AppPurchaseController : MonoBehaviour, IPurchaseEventListener
	{
		#region Commands

		/// <summary>
		/// 初期化コマンド
		///
		/// イベントハンドラの登録も兼ねる
		/// </summary>
		private void Awake()
		{
			// Registering in Awake, which runs before Start, means the listener is already in
			// place when initialization begins.
			PurchaseManager.AddPurchaseEventListener(this);
		}

		/// <summary>
		/// 開始コマンド
		///
		/// 購入システムの初期化を行う
		/// </summary>
		private void Start()
		{
			// 購入システムを初期化する
			// product は product listに定義が必要
			PurchaseManager.Initialize((result) =>
			{
				if (!result.succeeded)
				{
					Debug.LogError("課金機能は利用できません");
				}
			}
			);
		}

		/// <summary>
		/// 終了時コマンド
		///
		/// 終了時にハンドラの登録を解除する
		/// </summary>
		private void OnDestroy()
		{
			// 終了時にイベントハンドラは削除する
			PurchaseManager.RemovePurchaseEventListener(this);
		}

		#endregion

		#region IPurchaseEventListener impl

		public void OnPaymentStarted(string productId)
		{
		}

		public void OnPaymentFinished(PaymentResult payment)
		{
		}

		public void OnProvideCoinFinished(PurchaseResult result)
		{
		}

		#endregion

		#region static field

		// 初期化ハンドラ
		private static System.Action<InitializeResult> _InitializeHandler;

		#endregion
	}
}
