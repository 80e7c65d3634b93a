/*
 * Turns collisions and skill hits between two players into knockback and damage, then sends the
 * result to every client over Photon RPCs. AttackProcess and AttackProcessSkill first drop hits
 * that should not land. GetElementCorrection then fills the shared correction fields that
 * GetDamage and CalcAddForceVelocity read, so it must run before either of them. Body hits go
 * through AttackPlayer, which picks a knockback vector from the attacker's motion state. Both
 * paths end in AttackAddForceAndCutHp, which sends the HP result (DefenderHpSync) and then the
 * knockback (UnitAddForce). The isCritical field is set for each hit and read when the knockback
 * RPC is sent, so a hit must set it before sending.
 */
#define ENABLE_VALBETEC

using UnityEngine;

namespace Ralvizo
{
public class Attack : PhotonSingletonMonoBehaviour<Attack>
{

	/// <summary>
	/// Damage multiplier built from element and ability rates and clamped to 0..2 by
	/// GetElementCorrection. GetDamage, the received-attack damage and the skill damage all read
	/// it, and it holds the value of the most recent hit.
	/// </summary>
	float elementCorrectionAtk;

	/// <summary>
	/// Knockback multiplier built the same way as elementCorrectionAtk and clamped to 0..2.
	/// CalcAddForceVelocity and the skill knockback read it.
	/// </summary>
	float elementCorrectionPow;

    /// <summary>
    /// Unclamped attacker ability power rate from the last GetElementCorrection call; when it is
    /// nonzero, AttackPlayer shows the attack-ability hit effect.
    /// </summary>
    float abilityCorrectionPowAtker;

    /// <summary>
    /// Unclamped defender ability power reduction from the last GetElementCorrection call; when it
    /// is nonzero and the attacker rate is zero, AttackPlayer shows the defence-ability effect.
    /// </summary>
    float abilityCorrectionPowDefer;

	/// <summary>
	/// Set by CheckCritical on each processed hit. When it is true, AttackPlayer and
	/// AttackProcessSkill replace the knockback with the fixed critical force, and
	/// AttackAddForceAndCutHp sends it to every client.
	/// </summary>
	bool isCritical;

    /// <summary>
    /// True when both units are invincible. AttackProcess clears it on each body hit, and when it
    /// is set AttackPlayer swaps the knockback for a small horizontal push.
    /// </summary>
    bool isInvicibleBoth;

    /// <summary>
    /// Set only by AttackProcess, and AttackPlayer zeroes the damage when it is true.
    /// AttackProcessSkill uses a local variable of the same name and leaves this field alone.
    /// </summary>
    bool isInvicibleDefender;

    /// <summary>
    /// True only in debug battles with the debug attack view's fixed-damage switch on; CalcHp then
    /// replaces the damage with the debug value.
    /// </summary>
    public static bool EnabledDebugDamageFixed => BattleConfig.IsDebug && RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.DebugBattleAttackView.EnabledDamegeFixed;

	// 攻撃処理

	public void AttackProcess(PlayerModel attackPlayer, PlayerModel defensePlayer, Collision2D collision)
	{
		// A defender that is warping, using a skill or caught in a tornado ignores body hits
		// entirely, before any state is changed.
		if (defensePlayer.UnitModel.Unit.isWarping) {
			return;
		}

		if (defensePlayer.UnitModel.Unit.isSkilling) {
			return;
		}

        if (defensePlayer.UnitModel.Unit.isTornading)
        {
            return;
        }

        // ユニットが無敵状態化どうか
        isInvicibleDefender = CheckInvicible(defensePlayer);

        // Cleared on every call so that a previous both-invincible hit cannot carry over into this
        // one.
        isInvicibleBoth = false;

        if (isInvicibleDefender ) {

            // 攻撃側も無敵状態化どうか

            bool hasAttInvicible = CheckInvicible(attackPlayer);

            // When only the defender is invincible, the hit does nothing and the attacker
            // rebounds. When both are invincible, processing continues and AttackPlayer later
            // applies the small push with zero damage.
            if ( hasAttInvicible ) {

                isInvicibleBoth = true;

            } else {

                // 攻撃側は無敵でない

                // 攻撃位置取得

                int attPot = 1;

                // The push points away from the collision object: if the object lies to the
                // attacker's right, attPot becomes -1 and the attacker is pushed left.
                if (collision.transform.position.x > attackPlayer.UnitModel.Unit.transThis.position.x )
                {
                    attPot = -1;
                }

                Vector2 soundBlastPower = new Vector2(RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fInvicibleBothAtkX * attPot, 0);

                var rBody2D = attackPlayer.UnitModel.Unit.rigidThis;

                // The velocity is replaced with a small upward value before the impulse, so the
                // rebound starts from that value rather than adding onto the attacker's current
                // motion.
                rBody2D.velocity = new Vector2(0.0f, 0.1f);

                rBody2D.AddForce( soundBlastPower, ForceMode2D.Impulse);



                return;
            }
        }

		// An attacker frozen by ice cannot land a hit.
		if( attackPlayer.UnitModel.Unit.springInput.isIce == true) {

			return;
		}

        // 前回の人と違う人にあたったら食らう
        if (attackPlayer.UnitModel.Unit.objOldAttack == defensePlayer.UnitModel.Unit.gameObject)
        {
            // objOldAttack is set in UnitAddForce on every client, so repeated contacts with the
            // same unit are ignored until objOldAttack changes.
            return;
        }

        // Must be set before AttackPlayer, which reads it for the knockback and passes it on in
        // the knockback RPC.
        isCritical = CheckCritical(defensePlayer);

		// Tutorial steps advance only when the local player hits an enemy; the down-attack step
		// also needs a downward jump.
		if (attackPlayer.Myself && defensePlayer.IsEnemy) {
			RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(BattleTutorialStepType.HowToAttack2);
			RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(BattleTutorialStepType.ItemRandom);

			if (attackPlayer.UnitModel.Unit.isDownJumping == true) {
				RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step (BattleTutorialStepType.AttackDown1);
			}
		}

		if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog == true ) {

			ValbeTec.StaticUnityLoggerT<Debug>.Log("*****************************************");
			ValbeTec.StaticUnityLoggerT<Debug>.Log("攻撃した: " + attackPlayer.UnitModel.Unit.gameObject.name);

		}

		AttackPlayer( attackPlayer, defensePlayer, collision );

	}

    // 攻撃処理Skill
    public void AttackProcessSkill(PlayerModel attackPlayer, PlayerModel defensePlayer, float fAttackerPower, float fSkillAtk , int iPos )
    {

        // Keeps the power as passed in, for the debug log, because fAttackerPower is scaled below.
        float fDefaultPower = fAttackerPower;

        if (defensePlayer.UnitModel.Unit.isWarping)
        {
            return;
        }

        if (defensePlayer.UnitModel.Unit.isSkilling)
        {
            return;
        }

        if (defensePlayer.UnitModel.Unit.isTornading)
        {
            return;
        }

        // ユニットが無敵状態化どうか
        bool isInvicibleDefender = CheckInvicible(defensePlayer);

        // Unlike body hits, an invincible defender simply ignores the skill, and the attacker does
        // not rebound.
        if (isInvicibleDefender)
        {
            return;
        }

        isCritical = CheckCritical(defensePlayer);

        Vector2 dataForce;

        float fArrow = 0;

        // エレメント補正
        GetElementCorrection(attackPlayer, defensePlayer);


        if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog == true)
        {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("スキルのパワー" + fAttackerPower);
        }


		// ステータス補正: なしは1.0

		fAttackerPower *= RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fStatusPowerSetting;

        float fBouncePow = fAttackerPower * elementCorrectionPow;


        // The knockback magnitude is the square root of power times the element rate. For example,
        // power 800 with status setting 1.0 and element rate 1.0 gives sqrt(800) ≈ 28.28 on each
        // axis before the angle is applied.
        fBouncePow = Mathf.Pow(fBouncePow, 0.5f);

        dataForce.x = fBouncePow;
        dataForce.y = fBouncePow;

        // スキルと真逆の位置に打ち上がるように設定

        if ( iPos > 0 )
        {

            // A positive iPos launches at the minimum angle, anything else at its mirror, 180
            // minus that angle. With a minimum of 30 degrees that gives 30 or 150, so the push
            // goes right or left.
            fArrow = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinRange;
        }
        else
        {

            fArrow = 180 - RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinRange;
        }


        if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog == true)
        {

            ValbeTec.StaticUnityLoggerT<Debug>.Log("スキルのパワー 角度変前: " + dataForce);
        }

        // 0.017453292 is pi/180 and converts degrees to radians. For example, 28.28 at 30 degrees
        // gives x ≈ 24.5 and y ≈ 14.14. Unlike AttackPlayer, no per-axis minimum is enforced
        // afterwards.
        dataForce.x = dataForce.x * (Mathf.Cos(fArrow * 0.017453292f));
        dataForce.y = dataForce.y * (Mathf.Sin(fArrow * 0.017453292f));

        if (isCritical == true)
        {
            // A critical skill hit uses the fixed critical force, with the sign of x set by iPos
            // in the same way as the angle.
            dataForce.x = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fCriticalAtkX * (iPos > 0 ? 1 : -1);
            dataForce.y = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fCriticalAtkY;
        }

        // Skill damage scales only with the element rate, not with the attacker and defender stats
        // that GetDamage uses.
        float fAtk = fSkillAtk * elementCorrectionAtk;

        if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog == true)
        {

            ValbeTec.StaticUnityLoggerT<Debug>.Log("スキルのパワー" + fDefaultPower + " , 角度 : " + fArrow + ", 属性補正 : " + elementCorrectionPow + ", クリティカル? : " + isCritical + ", 角度変換後結果 : " + dataForce + " , 結果 sqrMagnitude : " + dataForce.sqrMagnitude);
        }



        // Status effects from the skill are applied before the HP and knockback RPCs are sent.
        AddEffectBySkill(attackPlayer, defensePlayer);

        // Skill hits pass the defender's last stored position as the contact point, which is then
        // used for the critical effect and passed to the defender's Damage call.
        AttackAddForceAndCutHp(attackPlayer,
                            defensePlayer,
                            dataForce,
                            defensePlayer.UnitModel.Unit.v3OldPos,
                            fAtk,
                            true);

    }

    /// <summary>
    /// Returns the unit's invincible flag and, as a side effect, stops an invincible unit dead,
    /// even when it is called on the attacker.
    /// </summary>
    bool CheckInvicible(PlayerModel defensePlayer)
    {

        Unit defenseUnit = defensePlayer.UnitModel.Unit;

        // 防御側無敵時

        if (defenseUnit.isInvicible == true)
        {

            defenseUnit.rigidThis.velocity = Vector2.zero;

        }

        return defenseUnit.isInvicible;
    }

	/// <summary>
	/// Criticals happen only against a defender at 0 HP or less. Random.Range(0, 100) yields 0..99,
	/// so HpZeroRandomCritical acts as a percent chance; for example, 25 succeeds on 25 of the 100
	/// outcomes.
	/// </summary>
	bool CheckCritical(PlayerModel defensePlayer) {

		if (defensePlayer.UnitModel.UnitParam.Hp <= 0) {

			int random = Random.Range(0, 100);

			if (random < RalvizoSingletonMonoBehaviour<DataEntity>.Instance.HpZeroRandomCritical) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Combines the element matchup with the attacker's element-attack ability and the defender's
	/// element-defence ability: base rate plus attacker add minus defender sub, clamped to 0..2.
	/// For example, AttackRate 1.2 + 0.5 - 0 = 1.7 stays as is, while PowerRate 1.5 + 1.0 - 0 = 2.5
	/// becomes 2. The results are written to fields, so callers read them after this call.
	/// </summary>
	public void GetElementCorrection(PlayerModel attackPlayer, PlayerModel defensePlayer) {

		float min = 0;
		float powmin = 0;
		float max = 2;
		float powmax = 2;

		var elementCorrectionRate = attackPlayer.UnitModel.UnitElement.GetCorrection(defensePlayer);
		var abilityCorrectionAttRate = attackPlayer.UnitModel.UnitAbility.ElementAttack.Get(defensePlayer);
		var abilityCorrectionDefRate = defensePlayer.UnitModel.UnitAbility.ElementDefense.Get(attackPlayer);

		float calcAttRate = elementCorrectionRate.AttackRate + abilityCorrectionAttRate.AddRateAttack - abilityCorrectionDefRate.SubRateAttack;
		float calcPowRate = elementCorrectionRate.PowerRate + abilityCorrectionAttRate.AddRatePower - abilityCorrectionDefRate.SubRatePower;

		calcAttRate = calcAttRate < min ? min : calcAttRate;
		calcPowRate = calcPowRate < powmin ? powmin : calcPowRate;

		calcAttRate = calcAttRate > max ? max : calcAttRate;
		calcPowRate = calcPowRate > powmax ? powmax : calcPowRate;

		elementCorrectionAtk = calcAttRate;
		elementCorrectionPow = calcPowRate;
		// The raw ability rates are kept unclamped and are used only to choose the hit effect in
		// AttackPlayer.
		abilityCorrectionPowAtker = abilityCorrectionAttRate.AddRatePower;
		abilityCorrectionPowDefer = abilityCorrectionDefRate.SubRatePower;
	}


	/// <summary>
	/// Builds the knockback vector and damage for a body collision from the attacker's state. An
	/// active jumping attack uses stats and the launch angle. An attacker already flying from a hit
	/// passes on its own stored knockback. Anything else reuses the attacker's last velocity. Later
	/// steps can override the result for falling attackers, per-axis minimums, criticals, traps and
	/// double invincibility.
	/// </summary>
	public void AttackPlayer(PlayerModel attackPlayer, PlayerModel defensePlayer, Collision2D collision) {

		var attackUnit = attackPlayer.UnitModel.Unit;

		Vector2 dataForce = Vector2.zero;


		float fAtk = 0; // ダメージ

		int forceArrow = 1;

		// 攻撃位置取得

		if (collision.transform.position.x < attackUnit.transThis.position.x)
		{
			// forceArrow is -1 when the collision object lies left of the attacker, so the forced
			// horizontal knockback heads toward the defender's side.
			forceArrow = -1;
		}


		// エレメント補正

		GetElementCorrection(attackPlayer, defensePlayer);


        var atkRange = attackUnit.springInput.fSpringRange;

        // 攻撃していてかつジャンプ中の攻撃(復帰以外)

        if ( ( attackUnit.isAttack == true && attackUnit.isJumping == true ) )
		{

			// Low-pointing launch angles are clamped into the range from the minimum angle to its
			// mirror. With a minimum of 30, an angle of 10 becomes 30, and both -120 and 170
			// become 150. Angles between 30 and 150 pass unchanged.
			if (-90 < atkRange && atkRange <= RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinRange )
			{
				atkRange = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinRange;
			}
			else if (180 - RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinRange <= atkRange  || -180 <= atkRange && atkRange <= -90)
			{
				atkRange = 180 - RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinRange;
			}

			dataForce = GetAddForceVelocity(attackPlayer, defensePlayer);

			// Converts degrees to radians; iReverseArrow flips the horizontal sign according to
			// the spring input.
			dataForce.x = dataForce.x * (Mathf.Cos(atkRange * 0.017453292f) * attackUnit.springInput.iReverseArrow);
			dataForce.y = dataForce.y * (Mathf.Sin(atkRange * 0.017453292f));

			if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog == true) {
				ValbeTec.StaticUnityLoggerT<Debug>.Log("角度: " + atkRange + "    角度変換後吹っ飛ばし: " + dataForce);
			}

			// Only this branch computes stat-based damage; the final else branch leaves fAtk at 0.
			fAtk = GetDamage(attackPlayer, defensePlayer);

			// ブレーキ

			attackUnit.springInput.v2InputDirection = Vector2.zero;

		}
		else if(attackUnit.isRecieveAttack == true) 
		{

			// An attacker still flying from a previous hit passes on the knockback it received,
			// which AddForceUnit stored. The vector is mirrored toward the defender and scaled by
			// fRecieveAttackTopToDownRange, which also scales the damage.
			dataForce = attackUnit.v2RecieveAttackVelocity;

			if (collision.transform.position.x < attackUnit.transThis.position.x)
			{
				dataForce.x = dataForce.x * -1;
			}

			dataForce = dataForce * attackUnit.fRecieveAttackTopToDownRange;

			fAtk = attackUnit.fRecieveAttackDamage * attackUnit.fRecieveAttackTopToDownRange * elementCorrectionAtk;

		} else {

			// Plain contact reuses the attacker's last recorded velocity and deals no damage.
			dataForce = attackUnit.v2OldVelocity;
		}


		// When the attacker is not down-jumping and not rising, the hit is weakened to the minimum
		// force with zero damage. This applies always for launch angles of 30..150, and for
		// shallower angles only once the unit has dropped below its jump start height.
		if ( attackUnit.isDownJumping == false && attackPlayer.UnitModel.Unit.v2OldVelocity.y <= 0  )
		{

			if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog == true ) {

				ValbeTec.StaticUnityLoggerT<Debug>.Log( " 射出角度: " + attackUnit.springInput.fSpringRange );

			}

            if( attackUnit.springInput.fSpringRange < 30 || attackUnit.springInput.fSpringRange > 150  ) 
            {


					if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog == true)
					{
						ValbeTec.StaticUnityLoggerT<Debug>.Log(" 現在の座標Y: " + attackUnit.v3OldPos.y + " ジャンプ開始位置Y:  " + attackUnit.v3JumpStartPos.y);
					}

					if (attackUnit.v3OldPos.y < attackUnit.v3JumpStartPos.y) { 

						dataForce = new Vector2(RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinX * forceArrow, RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinY);

						fAtk = 0;

						if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog == true)
						{
							ValbeTec.StaticUnityLoggerT<Debug>.Log("頂点越えた後: " + dataForce);
						}
					}

            } else {

					dataForce = new Vector2(RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinX * forceArrow, RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinY);

					fAtk = 0;

					if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog == true)
					{
						ValbeTec.StaticUnityLoggerT<Debug>.Log("頂点越えた後: " + dataForce);
					}

            }

		}

		// Each axis is pushed out to at least its minimum magnitude while keeping its sign, and
		// zero counts as positive. For example, with a minimum of 3, x = 0 or 1.5 becomes 3 and x
		// = -1 becomes -3.
		if (0 <= dataForce.x && dataForce.x < RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinX) {
			dataForce.x = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinX;
		} else if (0 > dataForce.x && dataForce.x > -RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinX) {
			dataForce.x = -RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinX;
		}

		if (0 <= dataForce.y && dataForce.y < RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinY) {
			dataForce.y = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinY;
		} else if (0 > dataForce.y && dataForce.y > -RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinY) {
			dataForce.y = -RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinY;
		}

		// Only one override applies, in priority order: critical first, then an attacker shrunk by
		// the Minimum trap (minimum force, no damage), then a shrunk defender (small force, damage
		// kept).
		if (isCritical == true)
		{
			dataForce.x = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fCriticalAtkX * forceArrow;
			dataForce.y = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fCriticalAtkY;

		} else if (attackPlayer.UnitModel.StateByTrap.Check(BattleTrapType.Minimum)) {

			dataForce.x = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinX * forceArrow;
			dataForce.y = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackVelocityMinY;
			fAtk        = 0;

		} else if (defensePlayer.UnitModel.StateByTrap.Check(BattleTrapType.Minimum)) {

			dataForce.x = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fSmallAtkX * forceArrow;
			dataForce.y = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fSmallAtkY;

		}

		// Hit effects show only on the attacker's own client and only for non-critical hits. The
		// condition covers the cases the falling check above did not weaken, and it also accepts a
		// vertical velocity of exactly zero.
		if (attackPlayer.Myself && isCritical == false)
		{
            if ( attackPlayer.UnitModel.Unit.isDownJumping == true || ((attackPlayer.UnitModel.Unit.isDownJumping == false && attackPlayer.UnitModel.Unit.v2OldVelocity.y >= 0) ||
                 ((attackUnit.springInput.fSpringRange < 30 || attackUnit.springInput.fSpringRange > 150) && attackUnit.v3OldPos.y >= attackUnit.v3JumpStartPos.y)) )
            {

                // A shrunk attacker shows no effect. Otherwise an attacker ability rate takes
                // precedence over a defender one, and the plain hit effect plays when both are
                // zero.
                if (attackPlayer.UnitModel.StateByTrap.Check(BattleTrapType.Minimum) == false ) { 

                    // ディレクション: 攻撃
                    if (abilityCorrectionPowAtker != 0)
                    {
                        // 攻撃アビリティ検知エフェクト
                        RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetActiveKiller(collision.contacts[0].point);

                    }
                    else if (abilityCorrectionPowDefer != 0)
                    {
                        // 防御アビリティ検知エフェクト
                        RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetActiveResist(collision.contacts[0].point);
                    }
                    else
                    {
                        // ヒットエフェクト
                        RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetActiveHit(collision.contacts[0].point);
                    }
                }
            }
        }

		// The attacker stops on contact unless the defender is also attacking, in which case the
		// attacker keeps its motion.
		if (defensePlayer.UnitModel.Unit.isAttack == false)
		{
			attackUnit.rigidThis.velocity = Vector2.zero;
		}

        // どっちも無敵の時ちょっととばす

        if ( isInvicibleBoth == true)
        {

            if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog == true)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.Log("攻撃・守備が両方無敵の時　　ちょっととばす");
            }
             
            // The vertical component is zero, and the damage is zeroed below because the defender
            // is invincible too.
            dataForce = new Vector2(RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fInvicibleBothAtkX * forceArrow, 0  );
        }

        attackUnit.SetSoundBlast(dataForce);

		if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog == true ) {

			ValbeTec.StaticUnityLoggerT<Debug>.Log("吹っ飛ばし最終値: " + dataForce + "   吹っ飛ばし最終値ベクトル: " + dataForce.sqrMagnitude);

		}

        if (isInvicibleDefender ==  true)
        {
            fAtk = 0;
        }

        // The collision's first contact point positions the effects on every client.
        AttackAddForceAndCutHp(     attackPlayer,
                                    defensePlayer,
                                    dataForce,
                                    collision.contacts[0].point,
                                    fAtk,
                                    false);

    }

    /// <summary>
    /// Computes knockback from stats. GetDamageCorrection turns the defender's HP loss into a
    /// multiplier, and CalcAddForceVelocity combines it with the attacker's Power and the
    /// defender's Defense and Bounce. This reads elementCorrectionPow, so GetElementCorrection must
    /// run first.
    /// </summary>
    public Vector2 GetAddForceVelocity(PlayerModel attackPlayer, PlayerModel defensePlayer) {

		Vector2 result = Vector2.zero;

		var targetParam = defensePlayer.UnitModel.UnitParam;
		var damageRecorrect = GetDamageCorrection(targetParam.Hp, targetParam.MaxHp);

        result = CalcAddForceVelocity(attackPlayer.UnitModel.UnitParam.Power, defensePlayer.UnitModel.UnitParam.Defense, defensePlayer.UnitModel.UnitParam.Bounce, damageRecorrect);

        return result;
	}

    public Vector2 AddForcePtoE() {

        Vector2 result = Vector2.zero;

        return result;
    }

    /// <summary>
    /// Uses a logistic curve in the Power/Defense ratio: 2000 / (1 + 1.5·exp(-1.6·(ratio - 1))).
    /// Equal stats give exp(0) = 1 and 2000 / 2.5 = 800, and a higher ratio approaches 2000. The
    /// value is then multiplied by the status setting, the HP correction, the element rate and the
    /// bounce, and square-rooted; for example, 800 · 1 · 1 · 1 gives ≈ 28.28. Both axes get the
    /// same value, and the caller applies the angle.
    /// </summary>
    public Vector2 CalcAddForceVelocity(float attackerPower, float defenderDefence, float fBounce, float damageCorrection)
    {
        Vector2 result = Vector2.zero;

        float calcResult = 0;

        float cAtkPowRateUnit = 0;
        float cAtkPowRate = 0;
        float cBouncePow = 0;
        float cBouncePowExp = 0;
        float cBouncePowMinusExp = 0;

		calcResult = Mathf.Exp( -1.6f * (-1 + attackerPower/defenderDefence ) );

		cAtkPowRateUnit = calcResult;

		calcResult = 2000 * 1 / (1 + 1.5f * (calcResult));

		cAtkPowRate = calcResult;

		// ステータス補正: なしは1.0

		calcResult = calcResult * RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fStatusPowerSetting;

		cBouncePowMinusExp = calcResult;

        float fDamageRate = damageCorrection * elementCorrectionPow * fBounce;

        calcResult = calcResult * fDamageRate;

		cBouncePowExp = calcResult;

		calcResult = Mathf.Pow(calcResult, 0.5f);

		cBouncePow = calcResult;

		result.x = calcResult;
        result.y = calcResult;


        if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog == true)
        {
            ValbeTec.StaticUnityLoggerT<Debug>.Log(" 攻撃ユニットのパワー 元数値: " + attackerPower + " \n  守備ユニットのデフェンス 元数値: " + defenderDefence +
                " \n  EXP(-1.6 * (-1 + (自身のPOW / 相手のDEF)) " + cAtkPowRateUnit + " \n   800 * 2.5 / (1 + 1.5 * (EXP(-1.6 * (-1 + (自身のPOW / 相手のDEF)) " + cAtkPowRate + " \n  Entity吹っ飛び補正 " +
                RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fStatusPowerSetting + " ,  Entity吹っ飛び補正計算 " + cBouncePowMinusExp + " \n  ダメージ補正 : " + damageCorrection + " ,  属性補正 : " + elementCorrectionPow + " ,  吹っ飛び補正 : " + fBounce + " ,  \n  ユニットのパワー * (ダメージ補正 * 属性補正 * 吹っ飛び補正) : "  + cBouncePowExp + " \n  ユニットのパワー * (ダメージ補正 * 属性補正 * 吹っ飛び補正) ^ ( 1 / 2 ): " + cBouncePow + " \n  吹っ飛び最小値補正計算★結果 : " + result);
        }

        return result;
    }

    /// <summary>
    /// 7·(1 - hp/max)² + 1 grows from 1 at full HP to 2.75 at half HP and 8 at zero HP, so damaged
    /// units fly farther.
    /// </summary>
    public float GetDamageCorrection(float remainHp, float maxHp)
    {
        var damageCorrection = (7 * Mathf.Pow(1 - (remainHp / maxHp), 2) + 1);

		return damageCorrection;
	}

	/// <summary>
	/// Uses a logistic curve in the Attack/Defense ratio: 280 / (1 + 2.5·exp(-0.9·(ratio - 1))).
	/// Equal stats give 280 / 3.5 = 80, and the result approaches 280 for much stronger attackers.
	/// The integer Random.Range(-3, 3) adds -3..2, so with element rate 1.0 the result is 77..82.
	/// </summary>
	public float GetDamage( PlayerModel attackPlayer, PlayerModel defensePlayer ) {

		var ret = 0f;

		var attParam = attackPlayer.UnitModel.UnitParam;

		var cAtkPowRateUnit = (float)attParam.Attack / (float)defensePlayer.UnitModel.UnitParam.Defense;

		var cAtkPowRate = Mathf.Exp( -0.9f * (-1 + cAtkPowRateUnit) );
		var cAtkPow = 280 * 1 / (1 + 2.5f * cAtkPowRate );

		var random = Random.Range(-3, 3);

		ret = cAtkPow * elementCorrectionAtk + random;

		if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog == true)
		{

			ValbeTec.StaticUnityLoggerT<Debug>.Log("ユニットの攻撃力: " + attackPlayer.UnitModel.UnitParam.Attack + " , ユニットの防御力: " + defensePlayer.UnitModel.UnitParam.Defense + " , 属性補正 : " + elementCorrectionAtk + " \n" +
			                                      "                               自身のATK / 相手のDEF) : " + cAtkPowRateUnit + " \n " +
			                                      "                      EXP(-0.9 * (-1 + (ATK / DEF)) : " + cAtkPowRate + " \n"  +
			                                      " 80 * 3.5 / (1 + 2.5 * EXP(-0.9 * (-1 + (ATK / DEF)))  : " + cAtkPow + " \n "
			                                     + " ランダム  : " + random + " \n " +
			                                     " ★ダメージ : " + ret);
		}

		return ret;
	}

    /// <summary>
    /// Applies the attacker skill's added effect to the defender as the matching stage trap, with
    /// duration and rate taken from StageTrapEntity. Any other effect type adds nothing.
    /// </summary>
    void AddEffectBySkill(PlayerModel attackPlayer, PlayerModel defensePlayer)
    {

        BattleUnitModel.UnitSkillParameter attParam = attackPlayer.UnitModel.UnitSkillParam;
        var life = 0;
        var rate = 0;

        // 攻撃側スキルの追加効果

        switch ((BattleTrapType)attParam.AddEffectType)
        {
            case BattleTrapType.Ice:
                {

                    life = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.IceSeconds;

                    // 汎用処理
                    PhotonSingletonMonoBehaviour<StageTrapIceCommon>.Instance.EnterTrap(defensePlayer, life, true);
                }

                break;
            case BattleTrapType.Burn:
                {

                    life = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.BurnSeconds;
                    rate = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.BurnCutHpRate;

                    PhotonSingletonMonoBehaviour<StageTrapBurnCommon>.Instance.EnterTrap(defensePlayer, life, rate, true);
                }
                break;
            case BattleTrapType.Dark:
                {
                    life = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.DarkSeconds;

                    PhotonSingletonMonoBehaviour<StageTrapDarkCommon>.Instance.EnterTrap(defensePlayer, life, true);
                }
                break;
            case BattleTrapType.Slow:
                {
                    life = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.SlowSeconds;
                    rate = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.SlowDownJumpRate;

                    PhotonSingletonMonoBehaviour<StageTrapSlowCommon>.Instance.EnterTrap(defensePlayer, life, rate, true);
                }


                break;
            case BattleTrapType.Minimum:

                life = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.MinimumSeconds;
                rate = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.MinimumCutStatusRate;

                PhotonSingletonMonoBehaviour<StageTrapMinimumCommon>.Instance.EnterTrap(defensePlayer, life, rate, true);

                break;

            case BattleTrapType.Tornado:

                life = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.ConfusionSeconds;

                PhotonSingletonMonoBehaviour<StageTrapTornadoCommon>.Instance.EnterTrap(defensePlayer, life, true);

                break;

        }
    }


	/// <summary>
	/// Runs on every client, including clients that join later, because it is sent AllBuffered. The
	/// shared visual and bookkeeping steps run everywhere. The physical knockback and input lock
	/// run only on the client that owns the defender's PhotonView.
	/// </summary>
	[PunRPC]
	public void UnitAddForce(int attackerUserId, int defenderUserId, Vector2 flyVelocity, Vector2 contactPoint, int iDamage, bool _isCritical , bool isSkill ) {


		// 攻撃対象の取得
		var attackPlayer  = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(attackerUserId);

		// 被攻撃対象の取得
		var defensePlayer = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(defenderUserId);

		// Damage receives the knockback and contact point before any early return, so it runs even
		// for a skilling defender that ignores the rest of the hit.
		defensePlayer.Damage(attackPlayer, flyVelocity, contactPoint);

		var defenseUnit = defensePlayer.UnitModel.Unit;


		if ( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isReceiveAttackEnter == true) {
			// 被攻撃処理開始
			defenseUnit.SetGameObjectLayer(LayerName.RECEIVE_ATTACK_UNIT);
		}

        // A defender in the middle of a skill ignores the rest, except an Aura skill user hit by a
        // skill.
        if ( defenseUnit.isSkilling == true )
        {
            if (defensePlayer.UnitModel.UnitSkill.SkillType != BattleSkillType.Aura || isSkill == false)
            {
                return; 
            }
        }

        defenseUnit.SetActiveBlastEff(flyVelocity);

        if (defensePlayer.UnitModel.StateByTrap.Check(BattleTrapType.Ice) )
        {
            // 氷状態で氷スキルに当たった時は落ちない

            if ( isSkill == true && attackPlayer.UnitModel.UnitSkillParam.AddEffectType == ((int)BattleTrapType.Ice )) {

            } else {

                // ユニットを落下させる

                PhotonSingletonMonoBehaviour<StageTrapIceCommon>.Instance.SetFallTrap(defensePlayer, false);

            }
        }

		if (_isCritical) {
			RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetActiveCritical(contactPoint);
		}

        // Recorded on every client, so AttackProcess ignores a repeat hit on the same unit
        // wherever the collision is detected.
        attackPlayer.UnitModel.Unit.objOldAttack = defensePlayer.UnitModel.Unit.gameObject;

        // 衝突対象
        if (defensePlayer.UnitModel.PhotonView.isMine == false)
		{
			return;

		}

		// フリーズ中ほどけるとき追加

        if ( defenseUnit.isFreezing == true )
        {

            defenseUnit.ThawPosition();
        }

        // 無敵だったら攻撃食らわないように

        if (defenseUnit.isInvicible  == true )
        {
          return ;
        }

        // ダメージ表示

        if ( defensePlayer.Myself == true && iDamage > 0)
        {

            // The defender's own damage number appears at the third effect spawn point; the
            // attacker's number is shown in DefenderHpSync.
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIDamagePointMyself(iDamage,defensePlayer.UnitModel.Unit.colliderBlock.objListEffSponePoint[2].transform.position, BattleUnitElementModel.ElementRelation.Equal);

        }

        RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetActiveUnitOrbit(false);

        // 入力制御オフ

		defenseUnit.springInput.SetActiveInput( false );

		// 吹っ飛ばし

		AddForceUnit(defenseUnit, flyVelocity);
	}

	/// <summary>
	/// Resets the velocity to a small upward value, applies the knockback as an impulse and marks
	/// the unit as airborne and receiving an attack. The knockback is stored in
	/// v2RecieveAttackVelocity, so if this unit then collides with another, AttackPlayer passes it
	/// on.
	/// </summary>
	public void AddForceUnit(Unit unit, Vector2 flyVelocity) {

		var rigid = unit.rigidThis;

		rigid.velocity = new Vector2(0.0f, 0.1f);

		rigid.AddForce(flyVelocity, ForceMode2D.Impulse);

		unit.SetSoundBlast(flyVelocity);

		unit.isRecieveAttack      = true;

		// A rising v2OldVelocity keeps AttackPlayer's falling check from weakening a hit this unit
		// makes while flying, until the value is next updated.
		unit.v2OldVelocity        = new Vector2(0, 3);

		if (unit.isCanDoubleJump)
		{

			unit.SetIsDoubleJumping(true);

			unit.isJumping = true;

		}
		else
		{

			unit.isJumping = true;

		}

		unit.v2RecieveAttackVelocity = flyVelocity;
    }

	/// <summary>
	/// Runs on the attacker's side and broadcasts the HP result. When the remaining HP from
	/// BattleCalcLogic is zero or less, the reported damage becomes the defender's current HP; for
	/// example, a defender with 30 HP hit for 50 reports 30.
	/// </summary>
	public void CalcHp(PlayerModel attackPlayer, PlayerModel defensePlayer, int damage, Vector2 contactPoint) {

		if( EnabledDebugDamageFixed == true && attackPlayer.Myself == true ) {

			damage = RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.DebugBattleAttackView.DamegeFixedValue;

		}

		int hp = BattleCalcLogic.GetAttackRemainHp(defensePlayer, damage);

		damage = (hp > 0 ? damage : defensePlayer.UnitModel.UnitParam.Hp);

		// AllBuffered delivers the result to current clients and to clients that join later.
		photonView.RPC("DefenderHpSync", PhotonTargets.AllBuffered, attackPlayer.UserId, defensePlayer.UserId, hp, damage, contactPoint);
	}

	/// <summary>
	/// Applied on every client. Only the attacker's own client shows the damage number, coloured by
	/// the element relation, and then PlayerController records the remaining HP and damage.
	/// </summary>
	[PunRPC]
	public void DefenderHpSync(int attackerUserId, int defenderUserId, int remainHp, int damage, Vector2 contactPoint)
	{

		var attackPlayer  = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(attackerUserId);

		var defensePlayer = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(defenderUserId);

		if (attackPlayer.Myself == true && damage > 0 ) {
            BattleUnitElementModel.ElementRelation elementRelation = BattleUnitElementModel.GetElementRelation(attackPlayer.UnitModel.UnitElement.Element, defensePlayer.UnitModel.UnitElement.Element);
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIDamagePoint(damage, defensePlayer.UnitModel.Unit.colliderBlock.objListEffSponePoint[2].transform.position , elementRelation);
		}

		PhotonSingletonMonoBehaviour<PlayerController>.Instance.UpdateDamagePoint(attackPlayer, defensePlayer, remainHp, damage);


	}

	/// <summary>
	/// The shared end point of body and skill hits. Damage is truncated to an int; for example,
	/// 79.8 becomes 79. The HP RPC is sent before the knockback RPC, and isCritical is read from
	/// the field at this moment.
	/// </summary>
	public void AttackAddForceAndCutHp(PlayerModel attackPlayer, PlayerModel defensePlayer, Vector2 _v2Velocity, Vector2 contactPoint, float damage, bool isSkill)
	{

		CalcHp(attackPlayer, defensePlayer, (int)damage, contactPoint);

		// 衝突した人全員に対して吹き飛ばし処理を実装する

		photonView.RPC("UnitAddForce", PhotonTargets.AllBuffered, attackPlayer.UserId, defensePlayer.UserId, _v2Velocity, contactPoint , (int)damage , isCritical , isSkill );

	}

}
}
