/*
 * Counts battle time down in whole seconds once started. The master client broadcasts the
 * remaining time to every client through a buffered RPC, and each client keeps the lower of its
 * own value and the one received. At zero, a client marks time up, pauses, and notifies the
 * observers added with Register. Initialize sets the limit, CountDownStart begins the ticking, and
 * Pause halts it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
	// バトル内のタイマーモデル。
	public class ClockModel : MonoBehaviour
	{
		[SerializeField]
		private int remainingTime = 0;


		[SerializeField]
		private bool isTimeUp = false;

		private int initialTime;

		[SerializeField]
		private bool pause = false;
		private bool hasCountDownStarted = false;

		/// <summary>
		/// Last wall-clock second seen (0 to 59); a tick happens when the current second differs
		/// from it.
		/// </summary>
		private int timer;

		private List<Action<ClockModel>> observerList = new List<Action<ClockModel>>();


		public ClockModel()
		{
		}


		public int RemainingTime
		{
			get { return this.remainingTime; }
		}


		public bool IsTimeUp
		{
			get { return this.isTimeUp; }
		}

		/// <summary>
		/// Example: a limit of 180 with 45 remaining gives 135.
		/// </summary>
		public int SpentTime { get { return this.initialTime - this.remainingTime; } }


		// --------------------------------------------------

		public void Initialize(int limitTime)
		{
			// Call before CountDownStart; observers are notified so they see the starting value.
			this.initialTime   = limitTime;
			this.remainingTime = limitTime;
			this.notify();
		}

		// --------------------------------------------------

		public void Register(Action<ClockModel> observer)
		{
			this.observerList.Add(observer);
		}

		// --------------------------------------------------

		public void CountDownStart()
		{
			// Stores the current second, so the first decrement happens when that second changes.
			this.hasCountDownStarted = true;
			this.timer = DateTime.Now.Second;
			if (PhotonNetwork.isMasterClient) {
				PhotonRoomContext.SetHasBattleStarted();
			}
		}


		/// ---------------------------------------
		/// <summary>
		///  時間を進める
		/// </summary>
		/// ---------------------------------------
		private void Update()
		{
			// No tick while paused, before CountDownStart, or while disconnected from Photon.
			if (this.pause) { return; }

			if (!this.hasCountDownStarted) { return; }

			if (!PhotonNetwork.connected) { return; }

			this.countDown();
		}


		private void countDown()
		{
			if(this.isTimeUp) { this.remainingTime = 0; }

			DateTime now = DateTime.Now;
			// Example: timer 59 and current second 0 differ, so one second is taken off.
			if (now.Second == this.timer) { return; }
			this.timer = now.Second;
			
			// At most one decrement per frame; a frame stall of 3 seconds still counts as only 1.
			--this.remainingTime;

			if(this.remainingTime <= 0)
			{
				this.remainingTime = 0;
				this.isTimeUp = true;
				this.pause = true;
			}

			// Only the master broadcasts, and countDown itself notifies no one; observers hear
			// about changes through SyncRemainingTime.
			if (PhotonNetwork.isMasterClient) {
				PhotonSingletonMonoBehaviour<ClockController>.Instance.photonView.RPC("SyncRemainingTime", PhotonTargets.AllBuffered, this.remainingTime);
			}
		}


		// 送られてきた時間を設定
		public void SyncRemainingTime(int time)
		{
			//遅いほうの時間を採用する
			if (this.remainingTime > time) {
				// Keeps the lower value: local 30 with 31 received stays 30, while 28 received
				// sets 28.
				this.remainingTime = time;
			}

			if(this.remainingTime <= 0)
			{
				this.remainingTime = 0;
				this.isTimeUp      = true;
				this.pause         = true;

				// 停止オブジェクトを表示
				// HACK: このままUpdate処理でActivateしてしまうと、負荷が高く不具合発生時にクロックの再始動が不可となる為、同期処理内で表示
				PhotonSingletonMonoBehaviour<BattleUIClock>.Instance.SetActiveStopButton(false);

				//停止ボタンの説明を消す
				RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.SetActiveTutorialContents(false);
			}

			// Observers are notified on every sync, even when the value did not change.
			this.notify();
		}

		// --------------------------------------------------

		private void notify()
		{
			this.observerList.ForEach(observer => observer.Invoke(this));
		}


		public void Pause(bool enable)
		{
			this.pause = enable;
		}


		public void DebugBattleEnd()
		{
			if (!BattleConfig.IsDebug) { return; }
			PhotonSingletonMonoBehaviour<BattleController>.Instance.Pause(false);
			// Debug only; sends 0 through the same RPC, so every client reaches time-up the normal
			// way.
			PhotonSingletonMonoBehaviour<ClockController>.Instance.photonView.RPC("SyncRemainingTime", PhotonTargets.AllBuffered, 0);
		}


		public void DebugChangeRemainTime(int seconds)
		{
			if (!BattleConfig.IsDebug) { return; }
			PhotonSingletonMonoBehaviour<BattleController>.Instance.Pause(false);
			PhotonSingletonMonoBehaviour<ClockController>.Instance.photonView.RPC("SyncRemainingTime", PhotonTargets.AllBuffered, seconds);
		}
	}
}
