/*
 * Holds one present record and, for item and unit presents, the master row it points to, for a
 * present entry object. Initialize attaches the object under a parent through the BasePresentView
 * on the same GameObject, resets its local position and scale, then branches on presentType to a
 * per-type initializer. UpdateData repeats only that branching. The item and unit initializers
 * look up their master by objectId, while the gold, coin and medal initializers only store the
 * record. The methods are virtual so subclasses can extend each present type.
 */
using UnityEngine;
using System;

namespace Ralvizo
{
	/// <summary>
	///  プレゼントモデルのルートクラス
	/// </summary>
	public class BasePresentModel : MonoBehaviour {
		protected PresentDataRecord presentData;				//!< プレゼントされた内容
		protected ItemMstRecord itemMst;				//!< ベースとなるアイテムマスタ
		protected UnitMstRecord unitMst;				//!< ベースとなるユニットマスタ
		protected ItemMstAccess itemMstAccess = new ItemMstAccess();			//!< アイテムマスタアクセサ
		protected UnitMstAccess unitMstAccess = new UnitMstAccess();			//!< ユニットマスタアクセサ

		/// <summary>
		/// プレゼント内容
		/// </summary>
		public PresentDataRecord PresentData{
			get{ return presentData; }
		}

		/// <summary>
		/// アイテムマスタ
		/// </summary>
		public ItemMstRecord ItemMst{
			get{ return itemMst; }
		}

		/// <summary>
		///ユニットマスタ
		/// </summary>
		public UnitMstRecord UnitMst{
			get{ return unitMst; }
		}
		
		/// <summary>
		/// If the master lookup throws, the error is logged and itemMst is left null, so any reader
		/// of ItemMst must handle null.
		/// </summary>
		public virtual void itemPresentInitialize (PresentDataRecord keyRecord)
		{
			this.presentData = keyRecord;
			try {
				itemMst = itemMstAccess.GetDataByMstId (keyRecord.objectId);
			} catch (Exception e){
				ValbeTec.StaticUnityLoggerT<Debug>.LogError ("アイテムマスタ取得エラー = " + e.Message);
				itemMst = null;
			}
			if (itemMst==null) {
				return;
			}
		}
		
		public virtual void unitPresentInitialize (PresentDataRecord keyRecord)
		{
			this.presentData = keyRecord;
			try {
				unitMst = unitMstAccess.GetDataByUnitMstId (keyRecord.objectId);
			} catch (Exception e){
				ValbeTec.StaticUnityLoggerT<Debug>.LogError ("ユニットマスタ取得エラー = " + e.Message);
				unitMst = null;
			}
			if (unitMst==null) {
				return;
			}
		}
		
		public virtual void goldPresentInitialize (PresentDataRecord keyRecord)
		{
			this.presentData = keyRecord;
		}
		
		public virtual void coinPresentInitialize (PresentDataRecord keyRecord)
		{
			this.presentData = keyRecord;
		}
		
		public virtual void medalPresentInitialize (PresentDataRecord keyRecord)
		{
			this.presentData = keyRecord;
		}

		/// <summary>
		/// Needs a BasePresentView on the same GameObject. SetParent keeps the world position, so
		/// the reset of localPosition and localScale that follows snaps the object onto the
		/// parent's origin at unit scale.
		/// </summary>
		public virtual void Initialize(GameObject parent, PresentDataRecord keyRecord)
		{
			this.GetComponent<BasePresentView>().SetParent(parent);
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			//種別判定
			if ( keyRecord.presentType == PresentLineList.PRESENT_TYPE_ITEM ){
				itemPresentInitialize (keyRecord);
			} else if ( keyRecord.presentType == PresentLineList.PRESENT_TYPE_UNIT ){
				unitPresentInitialize (keyRecord);
			} else if ( keyRecord.presentType == PresentLineList.PRESENT_TYPE_GOLD ){
				goldPresentInitialize (keyRecord);
			} else if ( keyRecord.presentType == PresentLineList.PRESENT_TYPE_COIN ){
				coinPresentInitialize (keyRecord);
			} else if ( keyRecord.presentType == PresentLineList.PRESENT_TYPE_MEDAL ){
				medalPresentInitialize (keyRecord);
			}
		}
		
		/// <summary>
		/// Does not reparent, unlike Initialize. A presentType that matches none of the five
		/// constants leaves every field unchanged. The master field for the other kind, itemMst or
		/// unitMst, keeps whatever an earlier call stored.
		/// </summary>
		public virtual void UpdateData(PresentDataRecord keyRecord)
		{
			//種別判定
			if ( keyRecord.presentType == PresentLineList.PRESENT_TYPE_ITEM ){
				itemPresentInitialize (keyRecord);
			} else if ( keyRecord.presentType == PresentLineList.PRESENT_TYPE_UNIT ){
				unitPresentInitialize (keyRecord);
			} else if ( keyRecord.presentType == PresentLineList.PRESENT_TYPE_GOLD ){
				goldPresentInitialize (keyRecord);
			} else if ( keyRecord.presentType == PresentLineList.PRESENT_TYPE_COIN ){
				coinPresentInitialize (keyRecord);
			} else if ( keyRecord.presentType == PresentLineList.PRESENT_TYPE_MEDAL ){
				medalPresentInitialize (keyRecord);
			}
		}

	}
}
