/*
 * Runs a homing skill. setData picks a model by the unit's element, and SetDataModel spawns one
 * child body per count, each with a staggered delay. When the skill starts, a coroutine waits one
 * frame, aims every body at an opponent and clears the unit's isSkilling flag. iShootedNum rises
 * once per aimed body. When MinusShootedNum brings it to zero, the unit's layer and position are
 * restored, the camera zoom reverses for the local player, an AI unit enters its move wait, and
 * Clear is called. iExplosionNum falls with each MinusExplosionNum call and hides the view at
 * zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
	public class UnitSkillHoming : BaseUnitSkill
	{
		[SerializeField]
		private GameObject objHomingPrefab;						//エフェクト用プレハブ
		public Transform transTarget;							//ターゲット

		private Vector2 v2Forward;								//自分の前方向
		private Vector3 v3StartPos;								//スタート位置
		private float fStartTime;								//スタートから何秒後か
		private bool isFollow;									//追従状態か
		private GameObject objModel;							//モデル
		private List<UnitSkillHomingBody> listHomingBody;		//スキルエフェクト達
		private int iShootedNum;								//発射された数
		private int iExplosionNum;								//爆発した数


		//=========================================
		//	スキルデータセット
		//=========================================
		protected override void setData(PlayerModel player)
		{
			//スキルタイプ
			skillType = BattleSkillType.Homing;

			//サウンドタイプ
			seType = Sound.Battle.Se_Skill_Homing;

			//スキルデータセット
			BattleUnitModel unit = player.UnitModel;
			// Element is one-based: element 1 selects entry 0 of objListSkillHoming.
			SetDataModel(RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objListSkillHoming[unit.UnitParam.Element - 1], unit.UnitSkillParam.Number, unit.UnitSkillParam.Size);
		}

		//=========================================
		//	データのセットアップ
		//=========================================
		/// <summary>
		/// モデルデータ
		/// </summary>
		/// <param name="_objModel">表示モデル</param>
		/// <param name="iNum">並べる個数</param>
		/// <param name="fSize">大きさ倍率</param>
		public void SetDataModel(GameObject _objModel, int iNum, float fSize)
		{
			//リスト初期化
			listHomingBody = new List<UnitSkillHomingBody>();

			//大きさ
			if (fSize <= 0f) { fSize = RalvizoSingletonMonoBehaviour<UnitSkillEntity>.Instance.fHomingTime; }

			//リストの数だけ作成
			for (int i = 0; i < iNum; i++)
			{
				//ホーミングプレファブを作成
				GameObject obj = Instantiate(objHomingPrefab);
				obj.name = "Homing";
				Transform trans = obj.transform;
				trans.SetParent(transform);
				trans.localPosition = Vector3.zero;
				trans.localScale = Vector3.one;

				//スクリプトからデータセットを行う
				UnitSkillHomingBody script = obj.GetComponent<UnitSkillHomingBody>();
				// Each body gets its index and a delay of fHomingTimeSpan times that index: with a
				// span of 0.2, bodies 0, 1 and 2 get 0, 0.2 and 0.4.
				script.SetDataModel(this, _objModel, i, RalvizoSingletonMonoBehaviour<UnitSkillEntity>.Instance.fHomingTimeSpan * i,
					fSize);

				//リストへ追加
				listHomingBody.Add(script);
			}

			//アクティブにする
			SetActive(true);
		}

		//==========================================
		//	ターゲット設定
		//==========================================
		public void SetTarget()
		{
			//ターゲットを検索
			List<PlayerModel> enemyList = PhotonSingletonMonoBehaviour<PlayerController>.Instance.SearchNearOpponentPlayerList(unit.gameObject);
			int index_enemyList = 0;
			int index_num = listHomingBody.Count;
			// One explosion is awaited per body. The count is set, not added to, because the hides
			// made when the bodies were set up have already lowered it.
			iExplosionNum = index_num;
			int max_enemyList = enemyList.Count;

			// With more bodies than enemies, the overflow all aims at list entry 0: for 2 enemies
			// and 5 bodies the targets are 0, 1, 0, 0, 0, because the index is reset to 0 for
			// every body past the enemy count.
			for (int index_homing = 0; index_homing < index_num; index_homing++)
			{
				if (max_enemyList == 0)
				{
					// 敵がいない場合はターゲットなし
					listHomingBody[index_homing].SetTarget(null);
				}
				else
				{
					// 敵の数を超えた分は最も近い敵をターゲットにする
					if (index_homing >= max_enemyList)
						index_enemyList = 0;
					listHomingBody[index_homing].SetTarget(enemyList[index_enemyList].UnitModel.UnitObject);
				}
				// Every body is counted, even one with a null target, so MinusShootedNum has to be
				// called once per body before the reset below runs.
				this.AddShootedNum();
				++index_enemyList;
			}
		}

		//==========================================
		//	発射された数を足す
		//==========================================
		public void AddShootedNum()
		{
			iShootedNum++;
		}

		//==========================================
		//	発射された数を減らす
		//==========================================
		public void MinusShootedNum()
		{
			iShootedNum--;
			// Uses <= so a count pushed below zero runs the reset again on each further call.
			if (iShootedNum <= 0)
			{
				unit.SetGameObjectLayer(unit.layerName);
				unit.ThawPosition();

				//戻りを開始
				if (player.Myself)
				{
					RalvizoSingletonMonoBehaviour<MainCamera>.Instance.SkillZoomReverse();
				}

				//AIの場合には止まっている時間からはじめるようにする
				if (unit.isAI)
				{
					unit.unitAI.StartMoveWait();
				}

				//スキル情報リセット
				Clear();
			}
		}

		//==========================================
		//	エフェクトを消す数を減らす
		//==========================================
		public void MinusExplosionNum()
		{
			iExplosionNum--;
			if (iExplosionNum <= 0) { SetActiveViewing(false); }
		}

		//==========================================
		//	アクティブ設定
		//==========================================
		public void SetActive(bool isActive)
		{
			// Deactivating this object also deactivates every child homing body in the hierarchy.
			gameObject.SetActive(isActive);
		}

		//==========================================
		//	ホーミングを非アクティブにする
		//==========================================
		[PunRPC]
		public void rpcSkillInActive(int id)
		{
			// id is the list index each body received in SetDataModel, and the body is hidden with
			// no delay. An id outside the list throws ArgumentOutOfRangeException.
			StartCoroutine(listHomingBody[id].SetActive(false, 0f));
		}

		//==========================================
		//	スキル開始
		//==========================================
		protected override void actionStart()
		{
			StartCoroutine(StartSkillDelay());
		}


		//==========================================
		//	スキル終了時
		//==========================================
		protected override void actionEnd()
		{

		}

		//==========================================
		//	スキル発動
		//==========================================
		private IEnumerator StartSkillDelay()
		{
			//wait
			transThis.position = new Vector3(0f, 0f, 10000f);
			// SetTarget only runs after one frame in which this object sits at z 10000; the object
			// then returns to the origin.
			yield return null;
			transThis.position = new Vector3(0f, 0f, 0f);

			//ターゲット設定
			SetTarget();

			//スキル状態を終了する
			unit.isSkilling = false;
		}
	}
}
