/*
 * Drives one fire trap. Start loads the burn timings, runs the shared initialization, then this
 * class's InitData, which hooks the particle emission to view start and finish, hides the trap and
 * marks it ready. When a unit tagged UNIT that this client owns enters the trap, it is handed to
 * StageTrapBurnCommon with the configured seconds and HP cut rate.
 */
using UnityEngine;

namespace Ralvizo
{
	public class StageTrapBurn : StageTrapCommon
	{
		private void Start () 
		{
			firstViewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.BurnFirstViewTime;
			waitTimeMin = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.BurnWaitTimeMin;
			waitTimeMax = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.BurnWaitTimeMax;
			viewTime = RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>.Instance.BurnViewTime;

			// This class declares its own InitData with the same name, so the shared
			// initialization has to be called through base, before the handlers are hooked.
			base.InitData();
			
			InitData();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void InitData()
		{
			onStarted += OnStartView;
			onFinished += OnFinishedView;

			SetActive(false);
			isReady = true;
		}

		public void OnStartView()
		{
			// The particle object is only activated, never deactivated here. OnFinishedView only
			// stops emission, so existing particles fade out.
			objParticle.SetActive(true);
			for (int i=0, iCnt=particleListEffect.Count; i<iCnt; i++)
			{
				particleListEffect[i].enableEmission = true;
			}
		}
		public void OnFinishedView()
		{
			for (int i=0, iCnt=particleListEffect.Count; i<iCnt; i++)
			{
				particleListEffect[i].enableEmission = false;
			}
		}

		private void OnTriggerEnter2D(Collider2D collision)
		{
			if (collision.gameObject.tag == TagName.UNIT)
			{
				PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);
				// Only the owning client reports the hit. Repeat entries are filtered by the Burn
				// state check in StageTrapBurnCommon.
				if (player.UnitModel.Unit.isMine)
				{
					// 効果時間
					int seconds = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.BurnSeconds;

					// ダメージ割合
					int cutRate = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.BurnCutHpRate;

					PhotonSingletonMonoBehaviour<StageTrapBurnCommon>.Instance.EnterTrap(player, seconds, cutRate);
				}
			}
		}
	}
}
