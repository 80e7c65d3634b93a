/*
 * Runs one breakable block row whose health is kept in step across clients through Photon RPCs.
 * AttackWall computes the remaining health and broadcasts SetDamageRPC, and each client then
 * either redraws the damage stage or calls Kill. Kill disables both colliders, plays break effects
 * and starts a countdown. CountRebirth advances that countdown when something calls it each frame,
 * and at zero it broadcasts RebirthRPC to restore the row. The "ブロック設置" context menu builds the
 * block models and sizes the colliders from the block count and block size.
 */
using Lorroren.Common;
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
	public class BreakWall : Photon.MonoBehaviour
	{

		public enum EnumBlockWall
		{
			[ EnumLabel ( "ブロック" ) ]	Block,			
			[ EnumLabel ( "壁" ) ]		Wall,
		}

		/// <summary>
		/// One damage stage: objMaterial is the parent of the models shown while the health
		/// percentage is at or below fDamagePercent.
		/// </summary>
		[ System.Serializable ]
		public class DamageMaterial
		{
			public float		fDamagePercent;			//ダメージを受けた時の体力パーセント
			public GameObject	objMaterial;			//モデル変更におけるマテリアル情報
		}

		//外から変更できる
				[ IntLabel ( "ブロックの体力" ) ] 					public int		iHp;				//ブロックの体力
				[ IntLabel ( "ブロックの体力最大値" ) ] 				public int		iHpMax;				//ブロックの体力最大値
				[ EnumLabel ( "属性" ) ]								public BlockEntity.EnumElement		enumElement;//属性
				[ FloatLabel ( "壊れてから復活するまでの時間" ) ] 	public float		fRebirthTime;		//壊れてから復活するまでの時間
				[ IntLabel ( "ブロックの数X" ) ] 					public int			iBlockNumX;			//ブロックの数X
				[ IntLabel ( "ブロックの数Y" ) ] 					public int			iBlockNumY;			//ブロックの数Y
				public	BoxCollider2D				boxColliderGround;								//床コライダー情報
				public	BoxCollider2D				boxColliderBounce;								//壁コライダー情報
        public	List < DamageMaterial > 	listDamageMaterial;								//ダメージを受ける毎にマテリアルを変える

		//外部から変更できない
		private	bool		isRebirth;								//復活フラグ
		/// <summary>
		/// Seconds left until rebirth. Kill sets it from fRebirthTime and CountRebirth decrements
		/// it.
		/// </summary>
		private	float		fTimeCounter;							//復活カウンター
		[ SerializeField ]
		private	Vector2		v2ColliderGroundSize;	//	地面のコライダーのサイズ
		/// <summary>
		/// Every child model under all damage-stage parents, gathered in InitData. Kill plays one
		/// break effect at each of their positions.
		/// </summary>
		public List < GameObject > objListBockModel;							//	ブロックのモデル
		/// <summary>
		/// Break-effect colours copied by GetColor, which keeps only the first two entries of the
		/// element's list.
		/// </summary>
		public List < Color32 > colorMaterial;

		void Start () 
		{
			InitData (); 
		}

		//----------------------------------------------
		//		データ初期化
		//----------------------------------------------
		private void InitData ()
		{
			// Starts at full health, so ChangeMaterial shows the stage whose threshold covers 100
			// percent.
			iHp = iHpMax;
			ChangeMaterial ();	

			//消えた時のエフェクトのマテリアル
			objListBockModel = new List<GameObject>();
			for ( int i = 0 ; i < listDamageMaterial.Count; i++ )
			{
				for( int j = 0; j < listDamageMaterial[i].objMaterial.transform.childCount; j ++ )
				{
					objListBockModel.Add ( listDamageMaterial[i].objMaterial.transform.GetChild(j).gameObject );
				}
			}	
		}

		//----------------------------------------------
		//		カラー	ブレイクエフェクトで使用する色
		//----------------------------------------------
		private void GetColor ( List<Color32 > colorList )
		{
			colorMaterial = new List < Color32 >();
			// Reads indices 0 and 1 only, so the supplied list needs at least two colours.
			for ( int i = 0; i < 2 ; i ++ )
			{
				colorMaterial.Add ( colorList[i]  );
			}
		}


		//----------------------------------------------
		//		ブロック設置
		//----------------------------------------------
		[ ContextMenu ("ブロック設置")]
		private void SetBoxColliderSize ()
		{
			//設置したブロックの削除
			for ( int i = 0 , num = listDamageMaterial.Count ; i < num; i++ )
			{
				// Goes backwards because DestroyImmediate removes the child at once and shifts the
				// later indices down.
				for( int j = listDamageMaterial [i].objMaterial.transform.childCount - 1; j >= 0; j-- )
				{
					DestroyImmediate(listDamageMaterial [i].objMaterial.transform.GetChild(j).gameObject);
				}
			}
			// Offset that centres the row. With 4 blocks of width 1 it is 4/2*1 - 0.5 = 1.5, so
			// blocks sit at x = -1.5, -0.5, 0.5 and 1.5. Each row j sits at y = -1 - j.
			float fPositionX = ( iBlockNumX / 2f ) * v2ColliderGroundSize.x - ( v2ColliderGroundSize.x / 2f );
			for ( int i = 0 ; i < iBlockNumX ; i ++ )
			{
				for ( int j = 0 ; j < iBlockNumY ; j ++ )
				{
					Vector3 v3Position = new Vector3 
						( (v2ColliderGroundSize.x * i) - fPositionX , -1 - j  , 0 );

					// The element lookup runs for every block, and each pass overwrites
					// colorMaterial with that element's colours.
					BlockEntity.StageBlockClass block = BlockEntity.Instance.GetStageBlockClass ( enumElement );
					GetColor ( block.colorListBreakEff );

					// Places one copy of the block model under each damage stage at this position.
					MakeModelObj ( block.materialListBreakBlock , BlockEntity.Instance.objBreakBlockModel , v3Position );
				}
			}

			// The ground collider spans the whole row. Its x offset is (4*1 - 1)/2 - 1.5 = 0 for
			// the example above, and its y offset puts its top edge at local y 0.
			boxColliderGround.size = new Vector2 ( v2ColliderGroundSize.x * iBlockNumX , v2ColliderGroundSize.y  );
			boxColliderGround.offset = new Vector2 ( ( v2ColliderGroundSize.x * iBlockNumX - v2ColliderGroundSize.x ) / 2 - fPositionX 
				, - boxColliderGround.size.y / 2 );

			// The bounce collider fills the rest of the row height below the ground collider. With
			// 3 rows and a ground height of 0.2, it is 2.8 tall with a y offset of -1.4 - 0.2 =
			// -1.6.
			boxColliderBounce.size = new Vector2 ( v2ColliderGroundSize.x * iBlockNumX , (iBlockNumY-v2ColliderGroundSize.y)  );
			boxColliderBounce.offset = new Vector2 ( ( v2ColliderGroundSize.x * iBlockNumX - v2ColliderGroundSize.x ) / 2 - fPositionX 
				, - boxColliderBounce.size.y / 2 - boxColliderGround.size.y );
		}

		//----------------------------------------------
		//		モデルを作成
		//----------------------------------------------
		private void MakeModelObj ( List< Material > objListMaterial , GameObject objModel , Vector3 v3Position ) 
		{
			//モデルを作成
			for ( int i = 0, num = listDamageMaterial.Count; i < num ; i ++ )
			{
				GameObject obj = Instantiate ( objModel );
								Transform trans = obj.transform;
								// objListMaterial is indexed by stage, so it needs at least as
								// many materials as listDamageMaterial has entries.
								trans.parent = listDamageMaterial[i].objMaterial.transform;
								trans.localPosition = v3Position;
								trans.localScale = Vector3.one;
								trans.localEulerAngles = Vector3.zero;
				MeshRenderer meshRenderer = obj.GetComponent< MeshRenderer >();
										meshRenderer.material = objListMaterial[i];

				meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				meshRenderer.receiveShadows = false;
				meshRenderer.useLightProbes = false;
				meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
				// The block copies are marked static and draw with shadows, light probes and
				// reflection probes all off.
				obj.isStatic = true;
			}
		}

		//------------------------------------------------
		//		ブロック復活カウント
		//------------------------------------------------
		public void CountRebirth ()
		{
			// Does nothing unless Kill has started a countdown. It relies on Time.deltaTime, so it
			// is meant to be called once per frame.
			if ( isRebirth )
			{
				fTimeCounter -= Time.deltaTime;
				if ( fTimeCounter <= 0f )
				{
					// Buffered, so players who join later also replay the rebirth.
					photonView.RPC ( "RebirthRPC" , PhotonTargets.AllBuffered );
				}
			}
		}

		//-------------------------------------------------
		//		RPC　ブロック復活
		//-------------------------------------------------
		[ PunRPC ]
		public void RebirthRPC ()
		{
			// Reverses everything Kill did: health back to maximum, colliders on, and the
			// full-health stage shown.
			isRebirth = false;
			iHp = iHpMax;
			boxColliderGround.enabled = true;
			boxColliderBounce.enabled = true;
			ChangeMaterial ();
		}

		//----------------------------------------------
		//		壁に攻撃を受けた時のホスト側の処理
		//----------------------------------------------
		public void AttackWall ( int damage )
		{
			// The remaining health is computed from this client's iHp and may go negative.
			// SetDamageRPC treats any value at or below zero as a break.
			int remainStamina = iHp - damage;

			SoundManager.Instance.Play ( Sound.Battle.Se_Unit_HitBlock );
			// AllBuffered sends the new health to every client, including ones that join later.
			photonView.RPC ( "SetDamageRPC" , PhotonTargets.AllBuffered , remainStamina );
		}

		//--------------------------------------------------
		//		RPC　壁に攻撃を受けた時の処理
		//--------------------------------------------------
		[ PunRPC ]
		public void SetDamageRPC ( int remainStamina )
		{
			iHp = remainStamina;
			if ( iHp <= 0 )
			{
				Kill ();
			}
			else
			{
				ChangeMaterial ();
			}
		}

		//--------------------------------------------
		//		ブロック破壊
		//--------------------------------------------
		public void Kill ()
		{
			// Forcing health to 0 makes ChangeMaterial hide every stage, because its percentage
			// check needs a value above 0.
			iHp = 0;
			boxColliderGround.enabled = false;
			boxColliderBounce.enabled = false;
			isRebirth = true;
			fTimeCounter = fRebirthTime;
			ChangeMaterial ();


			//---------戦闘中にブロックから出現する演出
			for ( int i = 0 , num = objListBockModel.Count ; i < num ; i ++ )
			{					//色				//位置		//アイテムの派生用
				// Plays one break effect per collected block model, all with the same
				// colorMaterial colours.
				PhotonSingletonMonoBehaviour < EffectController < EffectBreakWall > >.Instance.PlaySetPositionAndColor ( colorMaterial ,
					objListBockModel [i].transform.position ,false ,false);				
			}

			SoundManager.Instance.Play ( Sound.Battle.Se_Unit_BreakBlock );
		}

		//----------------------------------------------
		//		ブロックのマテリアル情報を更新
		//----------------------------------------------
		private void ChangeMaterial ()
		{
			// Example: 30 of 120 health gives 25.
			float fHpPercentage = ( ( float ) iHp / ( float ) iHpMax ) * 100;

			for ( int i = 0, num = listDamageMaterial.Count; i < num ; i ++ )
			{	
				// Every stage is hidden first so that at most one stage is visible afterwards.
				listDamageMaterial [ i ].objMaterial.SetActive ( false );
			}
			if ( fHpPercentage > 0f )
			{
				for ( int i = 0, num = listDamageMaterial.Count; i < num ; i ++ )
				{	
					// Stages are checked in list order and the first match wins, so thresholds
					// need ascending order. With 30, 60, 100, a block at 40 percent shows the 60
					// stage.
					if ( fHpPercentage <= listDamageMaterial [ i ].fDamagePercent )
					{
						listDamageMaterial [ i ].objMaterial.SetActive ( true );
						break;
					}
				}
			}
		}

		//----------------------------------------------
		//		ブロックのモデルを作る
		//----------------------------------------------
		public void MakeMaterialObject ( List < GameObject > _objList )
		{
			// Adds one instance per stage, taking _objList[i] for stage i and placing it at that
			// stage's local origin.
			for ( int i = 0 , num = listDamageMaterial.Count ; i < num ; i ++ )
			{
				GameObject obj = Instantiate ( _objList[i] );
				Transform trans = obj.transform;
									trans.parent = listDamageMaterial [ i ].objMaterial.transform;
									trans.localPosition = Vector3.zero;
									trans.localScale = Vector3.one;
			}
		}

		//----------------------------------------------
		//		ブロック情報を同期
		//----------------------------------------------
		public void ResponseSyncWallStatus ( int userServerId )
		{
			// Sends this client's current health to the others, tagged with the user id that asked
			// for it.
			photonView.RPC( "SyncWallStatuss" , PhotonTargets.OthersBuffered , userServerId , iHp );
		}

		//-----------------------------------------------
		//		RPC　ブロック情報を同期する
		//-----------------------------------------------
		[ PunRPC ]
		public void SyncWallStatuss ( int userServerId , int hp )
		{
			// Only the client whose own id matches applies the value; everyone else ignores it.
			if ( BattleDataEntity.UserId == userServerId )
			{
				if ( hp <= 0 )
				{
					Kill ();
				}
				else
				{
					this.iHp = hp;
					ChangeMaterial ();
				}
			}
		}
	}
}
