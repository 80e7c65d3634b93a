/*
 * Collects the trap components under this object when it starts. Each frame it drives the view
 * cycle of the subset chosen by CheckPoint, but only on the master client and only once the battle
 * has started. CheckPoint is a coroutine that waits one or two frames, then rebuilds that subset
 * from the traps lying inside a rectangle bounded by four transforms. The class also holds the
 * buffered RPC that applies a computed remaining HP to a player, the shared "invalid" effect, and
 * the CPU invincibility test that the trap handlers call before dealing damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ralvizo
{
	/// <summary>
	/// StageTrapシリーズのマスタークラス
	/// </summary>
	public class StageAllTrapController : PhotonSingletonMonoBehaviour<StageAllTrapController>
	{
		[SerializeField]
		private float continuationSec;

		// 全トラップリスト
		public List<StageTrapCommon> stageTrapList;

		// 表示を許可されたトラップリスト
		[SerializeField]
		private List<StageTrapCommon> stageViewTrapList=new List<StageTrapCommon>();

		private void Start()
		{
			// This overload skips components on inactive children. Results are appended to
			// whatever the serialized list already holds.
			StageTrapCommon[] traps = gameObject.GetComponentsInChildren<StageTrapCommon>();
			for (int i=0, n=traps.Length; i<n; i++)
			{
				stageTrapList.Add(traps[i]);
			}
		}

		void Update(){

			// 更新はMasterClientのみ
			if(PhotonNetwork.isMasterClient && PhotonRoomContext.HasBattleStarted){

				for (int i=0,n= stageViewTrapList.Count; i<n; i++)
				{
					stageViewTrapList[i].ControlView();
				}

			}
		}

		/// <summary>
		/// チェックポイント
		/// </summary>
		/// <returns>The point.</returns>
		/// <param name="transTop">Trans top.</param>
		/// <param name="transBottom">Trans bottom.</param>
		/// <param name="transLeft">Trans left.</param>
		/// <param name="transRight">Trans right.</param>
		public IEnumerator CheckPoint(Transform transTop, Transform transBottom, Transform transLeft, Transform transRight)
		{
			// 非同期処理などでゲームオブジェクトの生成が遅れてしまうケア
			if (!BattleBootstrap.Initialized)
			{
				// This is not a loop: an uninitialized bootstrap adds exactly one extra frame, so
				// the total wait is two frames instead of one.
				yield return null;
			}
			yield return null;

			// The list is replaced, not appended to, so traps kept by an earlier call drop out of
			// Update from this point on.
			stageViewTrapList = new List<StageTrapCommon>();

			int i=0;
			int len = stageTrapList.Count;
			while(i<len){
				var v3Pos = stageTrapList[i].transThis.position;
				// All four bounds are inclusive and z is ignored. For example, with left at x=5
				// and right at x=10, a trap at x=5 or x=10 is kept.
				if (transTop.position.y >= v3Pos.y)
				{
					if (transBottom.position.y <= v3Pos.y)
					{
						if (transLeft.position.x <= v3Pos.x)
						{
							if (transRight.position.x >= v3Pos.x)
							{
								stageViewTrapList.Add(stageTrapList[i]);
							}
						}
					}
				}
				
				i++;
			}
		}


		/// <summary>
		/// スタミナを減らす（ボム・火）
		/// </summary>
		[PunRPC]
		public void SetStaminaView(int userId, int remainHp)
		{
			PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);

			// The warning fires only when the new value would raise HP. The value is still applied
			// below either way.
			if(player.UnitModel.UnitParam.Hp < remainHp)
			{
				Debug.LogWarning("SetStaminaView remainHp: "+remainHp);
			}

            player.UpdateHp(remainHp);
		}

		/// <summary>
		/// 無敵状態の表示
		/// </summary>
		/// <param name="player">Player.</param>
		public void ViewEffectTrapInvalid(PlayerModel player)
		{
			PhotonSingletonMonoBehaviour<EffectController<EffectTrapInvalid>>.Instance.
					PlaySetTansform(player.UnitModel.Unit.objListEffPoint[1].transform, false);
		}


		/// <summary>
		/// CPUが「無敵」を獲得したかをチェック(そうでなければfalse)
		/// </summary>
		/// <param name="player"></param>
		public bool IsCpuDurability(PlayerModel player, bool isSkill)
		{
			// Skill-caused hits skip both checks and always return false here.
			if (!isSkill)
			{
				if (BattleLogic.IsConquestEnemyCpu(BattleDataEntity.Rule, player))
				{
					return true;
				}

				// クエストでCpuの場合は常時無敵
				if (BattleLogic.IsQuestCpu(BattleDataEntity.Format, player))
				{
					return true;
				}
			}
			return false;
		}
	}
}
