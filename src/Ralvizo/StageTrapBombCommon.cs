/*
 * Resolves bomb hits. When StageTrapBomb calls EnterTrap, it does so only on the client that owns
 * the unit. EnterTrap drops dead, invincible or durable, warping, skilling and CPU-invincible
 * players, in that order. It then has StageAllTrapController set the remaining HP on all clients
 * through a buffered RPC, and knocks the unit back locally. The knockback direction comes from
 * comparing x positions, and its strength is scaled by an HP-based correction and the unit's bomb
 * durability rate. AddForceUnit disables input, waits a frame, and then applies the force through
 * Attack.
 */
using UnityEngine;
using System.Collections;

namespace Ralvizo
{
	public class StageTrapBombCommon : PhotonSingletonMonoBehaviour<StageTrapBombCommon>
	{
		/// <summary>
		/// ボムトラップの判定
		/// </summary>
		public void EnterTrap(PlayerModel player, int cutHpRate, float fAddForceX, float fAddForceY, bool isOriginalBomb)
		{
			// Death回避
			if (!player.IsAlive)
			{
				return;
			}

			// 無敵・耐久スキルのフィルタ
			if (durability(player, isOriginalBomb))
			{
				return;
			}

			// ワープ中
			if (player.UnitModel.Unit.isWarping)
			{
				return;
			}

			// スキル中
			if (player.UnitModel.Unit.isSkilling)
			{
				return;
			}

			// Cpuの無敵処理
			if (PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.IsCpuDurability(player, false))
			{
				PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.ViewEffectTrapInvalid(player);
				return;
			}

			// この状態でBombを受けると残りHP
            int remainHp = BattleCalcLogic.GetTrapBombRemainHp(player, cutHpRate, isOriginalBomb);
			
			// HP is computed once and sent as a value, so every client ends up with the same
			// number.
			PhotonSingletonMonoBehaviour<StageAllTrapController>.Instance.photonView.RPC("SetStaminaView", PhotonTargets.AllBuffered, new object[]{
				player.UserId, // トラップを踏んだプレイヤーのUserId
				remainHp // 計算後のHP
			});

            Vector2 velocity = calcVelocity(player, fAddForceX, fAddForceY, isOriginalBomb);

            // The knockback is started only on this client.
            StartCoroutine(AddForceUnit(player.UnitModel.Unit, velocity));

            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Trap_Bomb);
		}

		/// <summary>
		/// ふっ飛ばし
		/// </summary>
		/// <param name="unit">Unit.</param>
		/// <param name="v2Velocity">V2 velocity.</param>
		private IEnumerator AddForceUnit(Unit unit, Vector2 v2Velocity)
		{
			// Input and the orbit display are disabled both before and after the one-frame wait,
			// so anything that re-enables them during that frame is overridden.
			unit.rigidThis.velocity = Vector3.zero;
			unit.springInput.SetActiveInput(false);
			RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetActiveUnitOrbit(false);

			yield return null;

			unit.springInput.SetActiveInput(false);
			RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetActiveUnitOrbit(false);
            Attack.Instance.AddForceUnit(unit, v2Velocity);
        }

		/// <summary>
		/// 無敵・耐久スキルの判定
		/// </summary>
		private bool durability(PlayerModel player, bool isOriginalBomb)
		{
			// 無敵の時
			if (player.UnitModel.Unit.isInvicible)
			{
				// Invincibility blocks every bomb hit, whether or not it is an original bomb.
				return true;
			}

			// 耐久スキルのフィルタ
			if (isOriginalBomb && player.UnitModel.UnitAbility.TrapDurability.CanInvalidation(BattleTrapType.Bomb))
			{
				// The durability skill applies only to original bombs, and it shows the invalid
				// effect when it cancels a hit.
				PhotonSingletonMonoBehaviour<EffectController<EffectTrapInvalid>>.Instance.
					PlaySetTansform(player.UnitModel.Unit.objListEffPoint[1].transform, false);
				return true;
			}
			return false;
		}

		/// <summary>
		/// 吹っ飛び計算
		/// </summary>
		/// <returns>The velocity.</returns>
		/// <param name="player">Player.</param>
		/// <param name="fAddForceX">Add force x.</param>
		/// <param name="fAddForceY">Add force y.</param>
		private Vector2 calcVelocity(PlayerModel player, float fAddForceX, float fAddForceY, bool isOriginalBomb)
		{
			Unit unit = player.UnitModel.Unit;

			// transform here is this shared component's own transform, so the side is judged from
			// its position, not from the bomb that was entered.
			Vector2 fResult = new Vector2(fAddForceX, fAddForceY);
			// プレイヤーから見て左にバラまいてる時
			if (transform.position.x > unit.transThis.position.x)
			{
				// For example, a force of (3,5) becomes (-3,5) when this object is to the right of
				// the unit.
				fResult.x *= -1.0f;
			}

			// てかてかボム
			float addForceCorrection = PhotonSingletonMonoBehaviour<Attack>.Instance.
				GetDamageCorrection(player.UnitModel.UnitParam.Hp, player.UnitModel.UnitParam.MaxHp);

            //耐久の技量チェック
            float durabilityRate = 1.0f;
            if (isOriginalBomb)
            {
                // The rate is a percentage reduction. GetRate 30 gives (100-30)/100 = 0.7, and any
                // rate above 100 is clamped to 0 on the next line.
                durabilityRate = (100 - player.UnitModel.UnitAbility.TrapDurability.GetRate(BattleTrapType.Bomb)) / 100f;
                durabilityRate = durabilityRate >= 0f ? durabilityRate : 0f;
                // A rate of 0 cancels the knockback and shows the invalid effect, but the HP
                // change has already been sent.
                if (durabilityRate == 0f)
                {
                    PhotonSingletonMonoBehaviour<EffectController<EffectTrapInvalid>>.Instance.
                        PlaySetTansform(player.UnitModel.Unit.objListEffPoint[1].transform, false);
                }
            }
            // The square root softens the correction, turning 4 into 2 and 0.25 into 0.5.
            addForceCorrection = Mathf.Pow(addForceCorrection, 0.5f);

			// Worked example: (3,5) * 2 * 0.7 = (4.2, 7.0).
			return fResult * addForceCorrection * durabilityRate;
		}

	}
}
