/*
 * Drives one bomb trap. Start loads its timings from the display settings, runs the shared
 * initialization, then builds the particle stages and the explosion object. While the bomb is
 * visible, Update counts down: it steps through the particle stages in equal slices of the view
 * time and calls EndViewSync once the total time has passed. When the view finishes, the stages
 * are hidden and, if the bomb is still visible, the explosion briefly widens the circle collider.
 * A unit owned by this client is passed to StageTrapBombCommon once per distinct entering object.
 * Any unit contact asks the master client to end the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ralvizo
{
	/// <summary>
	/// ボムトラップ本体
	/// </summary>
    public class StageTrapBomb : StageTrapCommon
	{
		/// <summary>
		/// ExplosionCollider爆発範囲用
		/// </summary>
		float fBombColliderDefaultSize;

		#region パーティクル

		// パーティクルPrefabリスト
		public List<GameObject> objListParticlePrefab;

		// パーティクルリスト
		[System.NonSerialized]
		public List<GameObject> objListParticle;

		// パーティクルのリスト
        public List<List<ParticleSystem>> particleListEffect;

		// 爆発パーティクルPrefab
		public GameObject objExplosionParticlePrefab;

		// 爆発パーティクル
		[System.NonSerialized]
		public GameObject objExplosionParticle;

		// エフェクトの切り替える更新の間隔
		private float fEffChangeSpan;

		// 現在の更新位置
		private int iEffNo;

		// 演出時間カウンタ
		private float fTimeCounter;

		// 更新時間カウンタ
		private float fTimeCounterSpan;

		#endregion


		// 前にコリジョンに触れたコライダー
		GameObject objOldEnter;





		private void Start () 
		{
			firstViewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.BombFirstViewTime;
			waitTimeMin = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.BombWaitTimeMin;
			waitTimeMax = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.BombWaitTimeMax;
			viewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.BombViewTime;
			
			InitData();
			InitDataParticel();

		}
			
		/// <summary>
		/// パーティクルの初期化
		/// </summary>
		public void InitDataParticel()
		{
			// The model is raised by 0.5, the same local offset given to every particle object
			// below.
			objModel.transform.localPosition = new Vector3(0.0f, 0.5f, 0.0f);

            objListParticle = new List<GameObject>();
			objListParticle.Clear();
			particleListEffect = new List<List<ParticleSystem>>();
			particleListEffect.Clear();
			for (int i=0, iCnt=objListParticlePrefab.Count; i<iCnt; i++)
			{
				GameObject objParticle = Instantiate(objListParticlePrefab[i]);
				var objParticleT = objParticle.transform;
				objParticleT.SetParent(transThis);
				objParticleT.localPosition = new Vector3(0.0f, 0.5f, 0.0f);
				objParticleT.localScale = Vector3.one;
				objParticleT.localEulerAngles = Vector3.zero;
				objParticle.SetActive(false);
				objListParticle.Add(objParticle);
                // Every prefab must carry StageTrapEffParticle. Its list becomes stage i, so
                // particleListEffect[i] pairs with objListParticle[i].
                var listTemp = objParticle.GetComponent<StageTrapEffParticle>().particleListEffect;
                particleListEffect.Add(listTemp);
			}

			GameObject objExp = Instantiate(objExplosionParticlePrefab);
			var objExpT = objExp.transform;
			objExpT.SetParent(transThis);
			objExpT.localPosition = new Vector3(0.0f, 0.5f, 0.0f);
			objExpT.localScale = Vector3.one;
			objExpT.localEulerAngles = Vector3.zero;
			objExp.SetActive(false);
			objExplosionParticle = objExp;

			// The radius from the inspector is saved so the explosion can restore it afterwards.
			fBombColliderDefaultSize = circleCollider.radius;
			// These use +=, so each call to this method adds another handler pair.
			onStarted += OnStartView;
			onFinished += OnFinishedView;

			// The trap starts hidden and is flagged ready only after all particles and handlers
			// are in place.
			SetActive(false);
			isReady = true;
		}



		private void Update () 
		{
			if (isView)
			{
				UpdateEff();
			}
		}

		/// <summary>
		/// エフェクトの更新
		/// </summary>
		public void UpdateEff()
		{
			float deltaTime = Time.deltaTime;

			// fTimeCounter tracks the whole showing, while fTimeCounterSpan tracks the current
			// stage.
			fTimeCounter -= deltaTime;
			fTimeCounterSpan -= deltaTime;

			// パーティクルの更新
			if (fTimeCounterSpan < 0.0f)
			{
				// Worked example: with 3 stages and BombViewTime 3s, each span is 1s. At 1s stage
				// 0 hands over to 1, at 2s stage 1 hands over to 2, and at 3s ChangeEffectColor(2)
				// does nothing while iEffNo becomes 3.
				if (iEffNo < particleListEffect.Count)
				{
					ChangeEffectColor(iEffNo);
					fTimeCounterSpan = fEffChangeSpan;
					iEffNo++;
				}
			}

			// エフェクトを終了させるかどうか
			if (fTimeCounter < 0.0f)
			{
				// fTimeCounter is not reset here, only in OnStartView. Once it is negative, this
				// call repeats every frame for as long as isView stays true.
				EndViewSync(true);
			}
		}
			
		/// <summary>
		/// パーティクルの切り替え
		/// </summary>
		/// <param name="iEffNo">I effect no.</param>
		public void ChangeEffectColor(int iEffNo)
		{
			// The last stage has no successor, so it keeps emitting until OnFinishedView turns it
			// off.
			if (iEffNo < particleListEffect.Count-1)
			{
				// 現在表示しているエフェクトを非表示にする
				for (int i=0, iCnt=particleListEffect[iEffNo].Count; i<iCnt; i++)
				{
					// Emission is stopped instead of deactivating the object, so particles already
					// emitted can fade while the next stage starts.
					particleListEffect[iEffNo][i].enableEmission = false;
				}

				// 次に表示するエフェクトをきり替える
				objListParticle[iEffNo+1].SetActive(true);
				for (int i=0, iCnt=particleListEffect[iEffNo+1].Count; i<iCnt; i++)
				{
					particleListEffect[iEffNo+1][i].enableEmission = true;
				}
			}
		}



		public void OnStartView()
		{
			// Clearing the last-entered object lets any unit be hit again during a new showing.
			objOldEnter = null;
			fTimeCounter = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.BombViewTime;
			// The view time is split evenly across the stages. For example, 4.0s over 4 stages
			// gives 1.0s per stage.
			fEffChangeSpan = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.BombViewTime / particleListEffect.Count;
			fTimeCounterSpan = fEffChangeSpan;
			iEffNo = 0;
			objListParticle[iEffNo].SetActive(true);
			for (int i=0, iCnt=particleListEffect[iEffNo].Count; i<iCnt; i++)
			{
				particleListEffect[iEffNo][i].enableEmission = true;
			}
		}

		public void OnFinishedView()
		{
			for (int i=0, iCnt=objListParticle.Count; i<iCnt; i++)
			{
				objListParticle[i].SetActive(false);
			}

			for (int i=0, iCnt=particleListEffect.Count; i<iCnt; i++)
			{
				for (int j=0, jCnt=particleListEffect[i].Count; j<jCnt; j++)
				{
					particleListEffect[i][j].enableEmission = false;
				}
			}
			
			// The explosion plays only if isView is still true when this handler runs.
			if (isView)
			{
				ExplosionEffView();
			}
		}

		public void ExplosionEffView()
		{
			// A zero-second WaitForSeconds still yields, so the explosion turns on on a later
			// frame. It turns off BombExpHitTime seconds after this call.
			StartCoroutine(SetActiveExplosionEff(true, 0f));
			StartCoroutine(SetActiveExplosionEff(false, RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.BombExpHitTime));
		}

		public IEnumerator SetActiveExplosionEff(bool isActive, float fTime)
		{
			yield return new WaitForSeconds(fTime);
			
            if (isActive)
			{
				// The enlarged radius applies only while the explosion is on. Turning it off
				// restores the saved radius and leaves the collider disabled.
				circleCollider.radius = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.BombExpHitSize;
			}
			else
			{
                circleCollider.radius = fBombColliderDefaultSize;
			}
            circleCollider.enabled = isActive;
            objExplosionParticle.SetActive(isActive);
		}

		private void OnTriggerEnter2D(Collider2D collision)
		{
			if (collision.gameObject.tag == TagName.UNIT)
			{
				PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);
				// Damage is applied only by the client that owns the unit, so each hit is resolved
				// once.
				if (player.UnitModel.Unit.isMine)
				{
					// Only the most recent object is remembered. A unit that enters twice in a row
					// is hit once, but if A, then B, then A enter, A is hit twice.
					if (objOldEnter == null || objOldEnter != collision.gameObject)
					{
						int cutRate = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.BombCutHpRate;
						PhotonSingletonMonoBehaviour<StageTrapBombCommon>.Instance.EnterTrap(player, cutRate,
							RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.BombAddForceX,
							RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.BombAddForceY, true);

						// 前にコリジョンに触れたコライダーの記録
						objOldEnter = collision.gameObject;
					}
				}
				// This runs for every unit contact, owned or not, so the master client may get
				// several requests for one touch.
				photonView.RPC("EndViewSync", PhotonTargets.MasterClient, new object[] { true });
			}
		}
	}
}
