using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// ゲームの演出を統括するクラス  こっちのほうが使いやすい
	/// </summary>
	public class BattleDirection : RalvizoSingletonMonoBehaviour<BattleDirection>
	{
		/// <summary>
		/// ゲームスタートの時表示示される青いブロック.
		/// </summary>
		[SerializeField]
		GameObject objWaitBlock;

		/// <summary>
		/// ゲームスタートしたときの演出.
		/// </summary>
		[SerializeField]
		BattleDirectionGameStart directionGameStart;

		/// <summary>
		/// ゲームエンドした時の演出.
		/// </summary>
		[SerializeField]
		BattleDirectionGameEnd directionGameEnd;

		/// <summary>
		/// 演出1  キャラが入ってくる演出.
		/// </summary>
		[SerializeField]
		BattleDirectionStartUnitCutIn directionUnitCutIn;

		/// <summary>
		/// 演出2 カウント3までのやつ
		/// </summary>
		[SerializeField]
		BattleDirectionLastCountDown directionLastCountDown;

		/// <summary>
		/// 演出クリアー
		/// </summary>
		[SerializeField]
		BattleDirectionClear directionClear;

		/// <summary>
		/// 演出フェイルド
		/// </summary>
		[SerializeField]
		BattleDirectionFailed directionFailed;

		/// <summary>
		/// 演出デンジャラス
		/// </summary>
		[SerializeField]
		BattleDirectionDenger directionDenger;

		/// <summary>
		/// 演出勝利
		/// </summary>
		[SerializeField]
		BattleDirectionTeamWin directionTeamWin;

		/// <summary>
		/// 演出負け点の演出.
		/// </summary>
		[SerializeField]
		BattleDirectionTeamLose directionTeamLose;

		/// <summary>
		/// プレイヤー達の接続状況.
		/// </summary>
		[SerializeField]
		BattleDirectionPlayerReady directionPlayerReady;

		/// <summary>
		/// Uiクリティカル.
		/// </summary>
		[SerializeField]
		BattleDirectionCritical directionCritical;

		/// <summary>
		/// UIキラー.
		/// </summary>
		[SerializeField]
		BattleDirectionKiller directionKiller;

		/// <summary>
		/// UIヒット.
		/// </summary>
		[SerializeField]
		BattleDirectionHit directionHit;

		/// <summary>
		/// UIキルポインと.
		/// </summary>
		[SerializeField]
		BattleDirectionKillPoint directionKillPoint;

		/// <summary>
		/// UIレジスト.
		/// </summary>
		[SerializeField]
		BattleDirectionResist directionResist;

		/// <summary>
		/// プレイヤーの接続ブロック表示非表示切り替え.
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		public void SetPlayerConnecStatusBlockActive(bool active)
		{
			// Shows or hides the block holding the player connection count.
			directionPlayerReady.SetActivePlayerBlock(active);
		}

		/// <summary>
		/// プレイヤーの接続状況.
		/// </summary>
		/// <param name="iNum">なんにん接続状況.</param>
		public void SetPlayerConnecStatus(int iNum, int iMaxNum)
		{
			// The slider target is iNum / iMaxNum, so iMaxNum must not be zero.
			directionPlayerReady.SetUIPlayerNum(iNum, iMaxNum);
		}

		/// <summary>
		/// スタート時点のブロックを消したり
		/// </summary> 
		public void SetActiveWaitContect(bool isActive)
		{
			// The wait block is hidden when the unit cut-in starts and shown again when the team
			// win or lose animation ends.
			objWaitBlock.SetActive(isActive);
		}


		/// <summary>
		/// ゲームスタートの演出再生.
		/// </summary>
		public void PlayGameStart()
		{
			directionGameStart.StartAnim();
		}


		/// <summary>
		/// ゲームエンドの演出再生
		/// </summary>
		public void PlayGameEnd()
		{
			directionGameEnd.StartAnim();
		}

		/// <summary>
		/// スタートカットインの演出再生.
		/// </summary>
		public void PlayStartUnitCutIn()
		{
			// The wait block is closed at the same time the cut-in starts, so the cut-in is not
			// hidden behind it.
			directionUnitCutIn.StartAnim();
			//対戦開始ブロックを閉じる
			SetActiveWaitContect(false);
		}

		/// <summary>
		/// UIのサイズ変更
		/// </summary>
		public void SetUISize()
		{
			directionUnitCutIn.SetUISize();
		}
		/// <summary>
		/// クリアの演出再生.
		/// </summary>
		/// <param name="callback">コールバック</param>
		public void PlayStartClear(System.Action callback)
		{
			// The callback is run by BattleDirectionClear when its animation event fires, not when
			// this returns.
			directionClear.StartAnim(callback);
		}



		/// <summary>
		/// フェイルの演出再生
		/// </summary>
		public void PlayStartFailed()
		{
			directionFailed.StartAnim();
		}

		/// <summary>
		/// チーム勝利
		/// </summary>
		public void PlayStartTeamWin()
		{
			directionTeamWin.StartAnim();
		}

		/// <summary>
		/// チーム負け
		/// </summary>
		public void PlayStartTeamLose()
		{
			// The lose and win animations end by telling BattleController and reopening the wait
			// block.
			directionTeamLose.StartAnim();

		}

		/// <summary>
		/// 最後の３カウントダウン
		/// </summary>
		/// <param name="iCount">なんカウントから開始するかの数値.</param>
		public void PlayLastCountDown(int iCount)
		{
			// iCount is used directly as an index into the countdown sprite list, so it must be
			// within that list's range.
			directionLastCountDown.StartAnim(iCount);
		}

		/// <summary>
		/// カットインの演出再生
		/// </summary>
		/// <param name="spriteUnit">伝えたい対象</param>
		/// <param name="strPlayerName">プレイヤー名</param>
		/// <param name="iMyTeamId">自分のチーム名</param>
		/// <param name="iPlayerTeamId">伝えたい対象のチーム名</param>
		/// <param name="isTeamLeft">表示させる矢印の向き</param>
		public void MakeStartCutIn(Sprite spriteUnit, string strPlayerName, int iMyTeamId, int iPlayerTeamId, bool isTeamLeft)
		{
			// The cut-in receives both team ids so it can compare the player's team with the
			// viewer's.
			directionUnitCutIn.MakeStartCutIn(spriteUnit, strPlayerName, iMyTeamId, iPlayerTeamId, isTeamLeft);
		}

		/// <summary>
		/// のこり１０秒
		/// </summary>
		public void PlayStartDenger()
		{
			directionDenger.StartAnim();
		}



		/// <summary>
		/// クリティカル表示.
		/// </summary>
		/// <param name="v3Pos">座標を入れる</param>
		public void SetActiveCritical(Vector3 v3Pos)
		{
			// Each SetActive call takes a free pooled marker; if every marker is busy the call is
			// dropped with no display.
			directionCritical.SetActive(v3Pos);
		}


		/// <summary>
		/// キラー表示.
		/// </summary>
		/// <param name="v3Pos">座標を入れる</param>
		public void SetActiveKiller(Vector3 v3Pos)
		{
			directionKiller.SetActive(v3Pos);
		}


		/// <summary>
		/// レジスト表示.
		/// </summary>
		/// <param name="v3Pos">座標を入れる</param>
		public void SetActiveResist(Vector3 v3Pos)
		{
			directionResist.SetActive(v3Pos);
		}

		/// <summary>
		/// キルポインと表示.
		/// </summary>
		/// <param name="transTarget">対象のトランスフォーム</param>
		public void SetActiveKillPoint(Transform transTarget)
		{
			// Kill point follows a Transform instead of a fixed point, so the marker tracks a
			// moving target.
			directionKillPoint.SetActive(transTarget);
		}
		/// <summary>
		/// ヒット表示.
		/// </summary>
		/// <param name="v3Pos">座標を入れる</param>
		public void SetActiveHit(Vector3 v3Pos)
		{
			directionHit.SetActive(v3Pos);
		}

	}
}
