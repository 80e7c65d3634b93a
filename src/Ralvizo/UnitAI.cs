/*
 * Drives a unit on its own while isAI is set. Each frame it counts down a random wait, then picks
 * a weighted random action from the move pattern's probability list. It then aims a spring jump at
 * the chosen target, or uses a skill or an item, and restarts the wait later. A skill cool-down
 * runs alongside; when it expires, it marks the skill ready and broadcasts the charge effect over
 * Photon. A freeze check restarts the wait when the unit sits still on a bed. InitData has to run
 * first, since it fetches the unit, player and move pattern that the rest of the code reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
namespace Ralvizo
{
	public class UnitAI : AI
	{
		public SpringInput springInput;
		public BattleSearchBlock searchBlock;
		public Transform transThis;
		public EscapeLine.EnumLineSide enumEscapeLine;
		private PlayerModel player;
		private Unit unit;
		private AiMovePatternModel movePattern;
		public bool isAI;
		private bool isMoveWaitCount = false;
		public float fTimeCounter;
		public GameObject objTarget;
		public List<float> fListActionRange1;
		public List<float> fListActionRange2;
		/// <summary>
		/// isCountSkill and isSkillReady are always opposite, because SetActiveSkillCoolTime sets
		/// both from one argument.
		/// </summary>
		private bool isCountSkill = false;
		private bool isSkillReady = false;
		private float fSkillCounter = 0f;
		/// <summary>
		/// Bed2 holds the last jittered aim point, so the debug view can draw a line to it.
		/// </summary>
		private Vector2 v2DebugCollisionBed0 = new Vector2(0f, 0f);
		private Vector2 v2DebugCollisionBed1 = new Vector2(0f, 0f);
		private Vector2 v2DebugCollisionBed2 = new Vector2(0f, 0f);
		private float fDebugLine = 5f;
		private int iRandomAction = 0;
		/// <summary>
		/// Counts still frames for CheckFreeze; it is reset only when it triggers.
		/// </summary>
		private int iFreezeCount = 0;
		public void Initialize()
		{
			InitData();
			StartMoveWait();
		}
		/// <summary>
		/// Nothing runs while isAI is false, so the timers pause rather than reset when the AI is
		/// turned off.
		/// </summary>
		private void Update()
		{
			if (isAI)
			{
				CountMoveWait();
				CountSkillCoolTime();
				CheckFreeze();
				if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog)
				{
					ViewDebugLine();
				}
			}
		}
		private void ViewDebugLine()
		{
			// Two white vertical lines, each 2 × fDebugLine = 10 units tall, mark fAIDownJumpWidth
			// on either side of the unit.
			v2DebugCollisionBed0 = new Vector2(transThis.position.x, transThis.position.y);
			v2DebugCollisionBed1 = v2DebugCollisionBed0;
			v2DebugCollisionBed0.x += RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAIDownJumpWidth;
			v2DebugCollisionBed1.x -= RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAIDownJumpWidth;
			Vector2 vector = new Vector2(v2DebugCollisionBed0.x, v2DebugCollisionBed0.y - fDebugLine);
			Vector2 vector2 = new Vector2(v2DebugCollisionBed0.x, v2DebugCollisionBed0.y + fDebugLine);
			Debug.DrawLine(vector, vector2, Color.white);
			vector = new Vector2(v2DebugCollisionBed1.x, v2DebugCollisionBed1.y - fDebugLine);
			vector2 = new Vector2(v2DebugCollisionBed1.x, v2DebugCollisionBed1.y + fDebugLine);
			Debug.DrawLine(vector, vector2, Color.white);
			if (!(objTarget == null))
			{
				Vector2 vector3 = new Vector2(objTarget.transform.position.x, objTarget.transform.position.y);
				// A yellow square of side 2 × JumpAccuracy around the target shows where a
				// jittered aim can land; the red line joins the last aim point to the unit.
				Vector2 vector4 = new Vector2(vector3.x - movePattern.JumpAccuracy, vector3.y + movePattern.JumpAccuracy);
				Vector2 vector5 = new Vector2(vector3.x - movePattern.JumpAccuracy, vector3.y - movePattern.JumpAccuracy);
				Vector2 vector6 = new Vector2(vector3.x + movePattern.JumpAccuracy, vector3.y + movePattern.JumpAccuracy);
				Vector2 vector7 = new Vector2(vector3.x + movePattern.JumpAccuracy, vector3.y - movePattern.JumpAccuracy);
				Debug.DrawLine(vector4, vector6, Color.yellow);
				Debug.DrawLine(vector5, vector7, Color.yellow);
				Debug.DrawLine(vector4, vector5, Color.yellow);
				Debug.DrawLine(vector6, vector7, Color.yellow);
				vector4 = new Vector2(v2DebugCollisionBed2.x, v2DebugCollisionBed2.y);
				vector5 = new Vector2(transThis.position.x, transThis.position.y);
				Debug.DrawLine(vector4, vector5, Color.red);
			}
		}
		public void InitData()
		{
			transThis = base.transform;
			unit = GetComponent<Unit>();
			player = unit.Player;
			movePattern = player.UnitModel.AiMovePattern;
			springInput = GetComponent<SpringInput>();
			// Starts the first skill cool-down with the skill not ready.
			SetActiveSkillCoolTime(false);
		}
		public void SetActiveAI(bool isActive)
		{
			if (springInput != null)
			{
				// Manual spring input is turned off while the AI is active and turned back on when
				// it is not.
				springInput.isInput = !isActive;
			}
			unit.isAI = isActive;
			isAI = isActive;
		}
		private void CountSkillCoolTime()
		{
			if (!isCountSkill)
			{
				return;
			}
			fSkillCounter -= Time.deltaTime;
			// Once the counter drops below zero the skill becomes ready.
			// SetActiveSkillCoolTime(true) also stops the counting, so the charge-effect RPC goes
			// out once per cool-down.
			if (0f > fSkillCounter)
			{
				SetActiveSkillCoolTime(true);
				player.UnitModel.UnitSkill.photonView.RPC("SetSkillChargeEffect", PhotonTargets.All, new object[]
				{
					true
				});
			}
		}
		public void SetSkillCoolTimeReduction(float fTime)
		{
			// Cuts the remaining time directly: 10 seconds left minus 4 leaves 6. While the skill
			// is already ready, counting is off and the counter is reset when the next cool-down
			// starts.
			fSkillCounter -= fTime;
		}
		private void CountMoveWait()
		{
			if (!isMoveWaitCount)
			{
				return;
			}
			fTimeCounter -= Time.deltaTime;
			// Ice and freezing hold the timer at or below zero until they end; the action is then
			// picked on the first free frame.
			if (0f >= fTimeCounter && !unit.springInput.isIce && !unit.isFreezing)
			{
				// SetMovePatern stops the wait count, so any early return below leaves the unit
				// idle until something calls StartMoveWait, such as CheckFreeze.
				SetMovePatern();
				// The jump fires only once the unit is not rising. A unit able to double jump is
				// blocked only during a double jump; any other unit is blocked while jumping or
				// down-jumping.
				if (unit.v2OldVelocity.y <= 0f)
				{
					if (unit.isCanDoubleJump)
					{
						if (unit.isDoubleJumping)
						{
							return;
						}
					}
					else
					{
						if (unit.isJumping)
						{
							return;
						}
						if (unit.isDownJumping)
						{
							return;
						}
					}
					// ItemUse has already acted inside SetMovePatern and fires no jump.
					if (this.iRandomAction != AI.EnumActionPatern.ItemUse.GetHashCode())
					{
						// isToDown picks a down jump instead of the aimed spring jump. Only the
						// down jump restarts the wait here, and the flag is cleared either way.
						if (!isToDown)
						{
							springInput.Jump(true);
						}
						else
						{
							unit.isDownJumping = true;
							StartCoroutine(springInput.DownJump());
							StartMoveWait();
						}
						isToDown = false;
					}
				}
			}
		}
		public void StartMoveWait()
		{
			isMoveWaitCount = true;
			// The wait is a random float between JumpWaitMinSec and JumpWaitMaxSec; a pattern of 1
			// to 3 seconds gives any value in that range.
			fTimeCounter = Random.Range(movePattern.JumpWaitMinSec, movePattern.JumpWaitMaxSec);
		}
		private void SetMovePatern()
		{
			isMoveWaitCount = false;
			bool isItem = player.Item.CheckHaveItem();
			// The action weights depend on which escape-line side is set; item possession and
			// skill readiness are passed to GetRandomIndex as well.
			List<float> probabilityList = movePattern.GetProbabilityList(enumEscapeLine);
			this.iRandomAction = GetRandomIndex(probabilityList, isItem, isSkillReady);
			if (this.iRandomAction == AI.EnumActionPatern.Center.GetHashCode())
			{
				objTarget = SearchStageCenter();
				CalcJumpForce();
			}
			else if (this.iRandomAction == AI.EnumActionPatern.LowStaminaTarget.GetHashCode())
			{
				objTarget = PhotonSingletonMonoBehaviour<PlayerController>.Instance.SearchLowestHpOpponentUnit(base.gameObject);
				CalcJumpForce();
			}
			else if (this.iRandomAction == AI.EnumActionPatern.NearTarget.GetHashCode())
			{
				objTarget = PhotonSingletonMonoBehaviour<PlayerController>.Instance.SearchNearOpponentPlayer(base.gameObject);
				CalcJumpForce();
			}
			else if (this.iRandomAction == AI.EnumActionPatern.NearObj.GetHashCode())
			{
				// The block list is refreshed before a random block is picked from it.
				searchBlock.SetTargetList();
				objTarget = RandomBlock(searchBlock.objListTargetBlock);
				CalcJumpForce();
			}
			else if (this.iRandomAction == AI.EnumActionPatern.Top.GetHashCode())
			{
				CalcTopJumpForce();
			}
			else if (this.iRandomAction == AI.EnumActionPatern.ItemUse.GetHashCode())
			{
				// The skill takes precedence over an item; with neither available, the wait simply
				// restarts so the AI tries again.
				if (isSkillReady && player.IsAlive && !player.UnitModel.Unit.isSkilling)
				{
					player.Skill();
					SetActiveSkillCoolTime(false);
				}
				else if (player.Item.CheckHaveItem())
				{
					PhotonSingletonMonoBehaviour<StageAllItemController>.Instance.UseItem(player);
				}
				else
				{
					player.UnitModel.Unit.unitAI.StartMoveWait();
				}
			}
			else if (this.iRandomAction == AI.EnumActionPatern.ItemTarget.GetHashCode())
			{
				objTarget = PhotonSingletonMonoBehaviour<PlayerController>.Instance.SearchItemBox();
				CalcJumpForce();
			}
		}
		private void CalcJumpForce()
		{
			float num = (float)player.UnitModel.UnitParam.Jump;
			// The jump stat becomes a multiplier: 150 gives 150 / 100 + 2 = 3.5.
			num = num / 100f + 2f;
			if (objTarget == null)
			{
				// A missing target falls back to the stage center.
				objTarget = SearchStageCenter();
			}
			float num2 = 0f;
			float num3 = 0f;
			float num4 = Random.Range(movePattern.JumpMin, movePattern.JumpMax);
			Vector3 vector = ReviseTargetPosition(unit.transThis.position, objTarget.transform.position);
			// Each axis gets its own jitter within ±JumpAccuracy, so an accuracy of 0.5 moves the
			// aim by up to half a unit in x and in y.
			float a = Random.Range(-movePattern.JumpAccuracy, movePattern.JumpAccuracy);
			vector.x += a;
			a = Random.Range(-movePattern.JumpAccuracy, movePattern.JumpAccuracy);
			vector.y += a;
			v2DebugCollisionBed2 = new Vector2(vector.x, vector.y);
			float num5 = 0f;
			// The angle is in degrees and is passed through ReInsertSpringRange before use.
			num5 = TMath.GetAim(unit.transThis.position, vector);
			num5 = springInput.ReInsertSpringRange(num5);
			// Degrees are converted to radians for the trig: 60° at magnitude 10 gives (5, 8.66).
			num2 = num4 * Mathf.Cos(num5 * (float)Math.PI / 180f);
			num3 = num4 * Mathf.Sin(num5 * (float)Math.PI / 180f);
			springInput.SetDirectionJump(new Vector2(num2, num3), num);
			// The final angle and magnitude are stored on springInput as well as applied.
			springInput.fSpringRange = num5;
			springInput.fSpringMagni = num4;
		}
		private void CalcTopJumpForce()
		{
			float num = (float)player.UnitModel.UnitParam.Jump;
			num = num / 100f + 2f;
			float num2 = 0f;
			float num3 = 0f;
			float num4 = Random.Range(movePattern.JumpMin, movePattern.JumpMax);
			// A fixed 90° gives a cosine of about 0 and a sine of 1, so the whole magnitude goes
			// straight up.
			float num5 = 90f;
			num2 = num4 * Mathf.Cos(num5 * (float)Math.PI / 180f);
			num3 = num4 * Mathf.Sin(num5 * (float)Math.PI / 180f);
			springInput.SetDirectionJump(new Vector2(num2, num3), num);
			springInput.fSpringMagni = num4;
			springInput.fSpringRange = num5;
		}
		public void BossDead()
		{
			// The colliders are switched off and an upward impulse is applied, so the body is
			// launched without touching anything; isAI is cleared so the AI stops acting.
			unit.ThawPosition();
			unit.colliderBlock.gameObject.SetActive(false);
			unit.GetComponent<BoxCollider2D>().enabled = false;
			unit.GetComponent<CircleCollider2D>().enabled = false;
			unit.rigidThis.AddForce(new Vector2(0f, RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fBossDeadForceY), ForceMode2D.Impulse);
			isAI = false;
			StartCoroutine(BossDeadEff());
		}
		public IEnumerator BossDeadEff()
		{
			yield return new WaitForSeconds(RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fBossDeadEffTime);
			// After fBossDeadEffTime seconds, the death effect plays 3 units above the unit,
			// turned 180° around z.
			Vector3 pos = unit.transThis.position;
			pos.y += 3f;
			PhotonSingletonMonoBehaviour<EffectController<EffectUnitDead>>.Instance.PlaySetPositionAndRotation(pos, new Vector3(0f, 0f, 180f), true, false);
		}
		public void SetActiveSkillCoolTime(bool isActive)
		{
			isSkillReady = isActive;
			isCountSkill = !isActive;
			fSkillCounter = player.UnitModel.UnitSkillParam.CoolTime;
			// A cool time of zero or below falls back to 45 seconds.
			if (fSkillCounter <= 0f)
			{
				fSkillCounter = 45f;
			}
		}
		private void CheckFreeze()
		{
			// Only the owning client counts. A unit counts as stuck when it stands on a bed at
			// exactly its previous position and is not waiting, skilling or frozen.
			if (unit.isMine && unit.isOnBed && !isMoveWaitCount && !unit.isSkilling && !unit.isFreezing && unit.v3OldPos == unit.transThis.position)
			{
				this.iFreezeCount++;
				// After 51 counted frames the wait restarts; the frames need not be consecutive.
				if (this.iFreezeCount > 50)
				{
					StartMoveWait();
					this.iFreezeCount = 0;
				}
			}
		}
		public float GetSkillCoolTimeCounter()
		{
			return fSkillCounter;
		}
	}
}
