/*
 * Drives one networked character in a 2D battle: physics callbacks and FixedUpdate track its
 * velocity, landing, jump phase and stalls, while Update turns the model and the jump aura. On the
 * owning client, contact with an enemy unit while airborne starts an attack through the Attack
 * singleton, and contact with a BED or WALL object can count as landing, which clears the jump and
 * attack flags. Many of these public flags are also read and written by other components.
 * FixedUpdate samples velocity first, then gravity, the top check and the freeze check use it, and
 * v3OldPos is stored last. Tuning values come from DataEntity.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;


namespace Ralvizo
{
	public class Unit: Photon.MonoBehaviour
	{
        /// <summary>
        /// Set through SetPlayer; landing, freezing, thawing and SetJumpFootEff dereference it, so
        /// SetPlayer must run before any of them.
        /// </summary>
        public PlayerModel Player{ get; private set; }
        public Transform transThis;
		public Rigidbody2D rigidThis;
		public SpringInput springInput;
		public UnitMotion unitMotion;
		public Transform transModelBlock;
		public ColliderBlock colliderBlock;
		public FootCollider footCollider;
		public HeadCollider headCollider;
		public GameObject objInputBlock;
		public List<GameObject> objListSkillPoint;
		public List<GameObject> objListEffPoint;
		public List<GameObject> objModelList;
		public UnitAI unitAI;
		public bool isCanDoubleJump;
		public bool isCanInfiniteJump;
		public bool isOnBed;
		public bool isJumping;
		public bool isDoubleJumping;		//2段目のジャンプを使った場合
		public bool isDownJumping;
		public bool isAttack;
		public bool isRecieveAttack;
		public bool isInvicible;
		public bool isFreezing;
		public bool isAI;
		public bool isUpFlyEnterPassBlock;
		public bool isSkilling;
		public bool isWarping;
		public bool isTornading;
		public bool JumpEffActivation;	// ジャンプ上昇時の足からのエフェクト
		[NonSerialized]
		public Transform transJumpAura;
		[NonSerialized]
		public GameObject objSkillCharge;
		[NonSerialized]
		public GameObject objSkillHave;
		[NonSerialized]
		public GameObject objInvicibelEff;
		public int layerName;

		/// <summary>
		/// CheckTop sets UpFly while vertical velocity is positive and switches to DownFly on the
		/// first step it is not, which starts the roll motion and the blast window once per jump.
		/// </summary>
		public enum EnumJumpStatus
		{
			UpFly,
			DownFly,
		}

		/// <summary>
		/// RotateChara matches Left's value times 90, which is 90 degrees of yaw, and matches Right
		/// against 270 directly.
		/// </summary>
		public enum EnumRotate
		{
            Left = 1,	//左向き、角度マイナス
			Right = 2,	//右向き、角度プラス
		}

		public EnumJumpStatus enumJumpStatus;
		public EnumRotate enumRotate;
		[NonSerialized]
		public Vector2 v2OldVelocity;

		[NonSerialized]
		public float fTopToDownRange;
		[NonSerialized]
		public float fRecieveAttackTopToDownRange;
		[NonSerialized]
		public float fRecieveAttackDamage;
		[NonSerialized]
		public Vector2 v2RecieveAttackVelocity;

		public SkinnedMeshRenderer	meshRenderListModel;
		[NonSerialized]
		public Material				materialListDefault;
		[NonSerialized]
		public Material				materialListInvicible;
		[NonSerialized]
		public Material				materialListInvisible;

		[NonSerialized]
		public Vector3 v3OldPos;

		[NonSerialized]
		public Vector3 v3JumpStartPos;

		/// <summary>
		/// Heading from the previous physics position to the current one plus 90 degrees, used as
		/// the jump aura's z rotation.
		/// </summary>
		private float fMoveRange;

		[NonSerialized]
		public GameObject objOldAttack;
        public bool isMine { get { return photonView.isMine; } }

        /// <summary>
        /// Countdown in seconds loaded from fBlastEffTime when the unit starts falling; isBlastEff
        /// stays true until it drops below zero.
        /// </summary>
        public float fTimeCounterBlastEff;
		public bool isBlastEff;

		/// <summary>
		/// Flipped on every blinking Modelblink call, so the model alternates between hidden and
		/// shown each physics step.
		/// </summary>
		private bool isModelBlinking;
		/// <summary>
		/// Set when a stall made the body kinematic; the next CheckFreeze call releases it, so the
		/// body stays kinematic for one step.
		/// </summary>
		private bool isFreexeRecovery;
		/// <summary>
		/// Consecutive physics steps with an unchanged position.
		/// </summary>
		private int  iFreezeCount;
		
// ----------------------------------------------------------------------------------------------------------
//	Update
// ----------------------------------------------------------------------------------------------------------

		void Update()
        {
			// RotateChara reads v3OldPos, which only FixedUpdate refreshes, so facing follows
			// movement since the last physics step.
			RotateChara();
			RotateJumpAura();
        }

        public void SetPlayer(PlayerModel player)
        {
            Player = player;
        }

		/// <summary>
		/// Hold the two contact points from the last two-contact bed check.
		/// </summary>
		Vector2 v2DebugCollisionBed0 = new Vector2(0, 0);
		Vector2 v2DebugCollisionBed1 = new Vector2(0, 0);
		float iLineWidth = 1f;

		/// <summary>
		/// Draws a red cross at the first stored contact and a yellow cross at the second, each arm
		/// iLineWidth long either side, on the owner only.
		/// </summary>
		private void ViewDebugLine()
		{
			if (isMine == false)
			{
				return;
			}
			
			Vector2 v2Start = new Vector2(v2DebugCollisionBed0.x - iLineWidth, v2DebugCollisionBed0.y);
			Vector2 v2End = new Vector2(v2DebugCollisionBed0.x + iLineWidth, v2DebugCollisionBed0.y);
            Debug.DrawLine(v2Start, v2End, Color.red);

			v2Start = new Vector2(v2DebugCollisionBed0.x, v2DebugCollisionBed0.y - iLineWidth);
			v2End = new Vector2(v2DebugCollisionBed0.x, v2DebugCollisionBed0.y + iLineWidth);
            Debug.DrawLine(v2Start, v2End, Color.red);

			v2Start = new Vector2(v2DebugCollisionBed1.x - iLineWidth, v2DebugCollisionBed1.y);
			v2End = new Vector2(v2DebugCollisionBed1.x + iLineWidth, v2DebugCollisionBed1.y);
            Debug.DrawLine(v2Start, v2End, Color.yellow);

			v2Start = new Vector2(v2DebugCollisionBed1.x, v2DebugCollisionBed1.y - iLineWidth);
			v2End = new Vector2(v2DebugCollisionBed1.x, v2DebugCollisionBed1.y + iLineWidth);
            Debug.DrawLine(v2Start, v2End, Color.yellow);
		}

// ----------------------------------------------------------------------------------------------------------
//	当たり判定
// ----------------------------------------------------------------------------------------------------------

		private void OnCollisionEnter2D(Collision2D collision)
		{
            // Runs before the ownership check, so breakable walls react on every client.
            CheckWall(collision);
			if (isMine == false)
			{
				return;
			}

			// An attack needs the unit to be airborne and in a jump or down jump, and the other
			// unit to be on a different team.
			if (isOnBed == false && collision.gameObject.tag == TagName.UNIT)
			{
				
				if (isJumping == false && isDownJumping == false)
				{
					return;
				}
				PlayerModel player0 = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(photonView);
				PlayerModel player1 = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);
				if (player0.TeamId == player1.TeamId)
				{
					return;
				}

				// Set before AttackProcess so OnCollisionStay2D does not repeat the attack; only a
				// landing clears it.
				isAttack = true;
                PhotonSingletonMonoBehaviour<Ralvizo.Attack>.Instance.AttackProcess(player0, player1, collision);

			}
			if (collision.gameObject.tag == TagName.BED || collision.gameObject.tag == TagName.WALL)
			{
				// Records whether the unit was rising when it touched the block; CheckOnBed
				// refuses to land while this is true, and the exit handler clears it.
				if (v2OldVelocity.y > 0)
				{
					isUpFlyEnterPassBlock = true;
				}
				else
				{
					isUpFlyEnterPassBlock = false;
				}
			}
			CheckOnBed(collision, true);
		}

		/// <summary>
		/// Same attack rule as on enter, but skipped once isAttack is set and without the isOnBed
		/// requirement.
		/// </summary>
		private void OnCollisionStay2D(Collision2D collision)
		{
			if(isMine == false)
			{
				return;
			}
			if (collision.gameObject.tag == TagName.UNIT)
			{
				if(isAttack)
				{
					return;
				}
				if (isJumping == false && isDownJumping == false)
				{
					return;
				}
				PlayerModel player0 = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(photonView);
				PlayerModel player1 = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayer(collision);
				if (player0.TeamId == player1.TeamId)
				{
					return;
				}
				isAttack = true;
                PhotonSingletonMonoBehaviour<Ralvizo.Attack>.Instance.AttackProcess(player0, player1, collision);
			}
			CheckOnBed(collision, true);
		}

		private void OnCollisionExit2D(Collision2D collision)
		{
            // Any exit, from a unit or a block, clears it on every client; on the owner a
            // persisting bed contact can set it again through OnCollisionStay2D.
            isOnBed = false;
			//  Does not done in others
			if(isMine == false)
			{
				return;
			}
            isUpFlyEnterPassBlock = false;
		}

		/// <summary>
		/// Must be run with StartCoroutine; velocity is zeroed and one frame passes before the
		/// impulse, so the knockback does not stack on the previous motion.
		/// </summary>
		public IEnumerator GetAttackAddForce(Vector2 velocity)
		{
			rigidThis.velocity = Vector2.zero;
			yield return null;
			rigidThis.AddForce(velocity, ForceMode2D.Impulse);  //値は正
			unitMotion.Damaged_B();
            // Enables blinking while rising in CheckTop and the extra jump at the end of the blast
            // window.
            isRecieveAttack = true;
		}

		public void SetUnitContactEff(Vector2 velocity, Vector2 contactPoint)
		{
			// Thresholds are compared with squared speed: velocity (3, 4) gives 25. Power at or
			// above the third threshold plays no effect.
			float power = velocity.sqrMagnitude;
			if (power < RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fListCharaContactEffViewPower[0])
			{
				PhotonSingletonMonoBehaviour<EffectController<EffectUnitContact1>>.Instance.PlaySetPosition(contactPoint);
			}
			else if (power < RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fListCharaContactEffViewPower[1])
			{
				PhotonSingletonMonoBehaviour<EffectController<EffectUnitContact2>>.Instance.PlaySetPosition(contactPoint);
			}
			else if (power < RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fListCharaContactEffViewPower[2])
			{
				PhotonSingletonMonoBehaviour<EffectController<EffectUnitContact3>>.Instance.PlaySetPosition(contactPoint);
			}
		}

		public void SetActiveBlastEff(Vector2 velocity)
		{
			// Below the first threshold the small blast and Damaged_S are used, below the second
			// the large blast and Damaged_B; stronger hits change nothing.
			float power = velocity.sqrMagnitude;
			if (power < RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fListUnitBlastEffViewPower[0])
			{
				colliderBlock.SetActiveBlastS(true);
				colliderBlock.SetActiveBlastL(false);
				unitMotion.Damaged_S();
			}
			else if (power < RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fListUnitBlastEffViewPower[1])
			{
				colliderBlock.SetActiveBlastS(false);
				colliderBlock.SetActiveBlastL(true);
				unitMotion.Damaged_B();
			}
		}

		public void SetSoundBlast(Vector2 velocity)
		{
			// Uses the same thresholds as SetActiveBlastEff, so the sound tier matches the blast
			// tier.
			float power = velocity.sqrMagnitude;
			if (power < RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fListUnitBlastEffViewPower[0])
			{
				//SE　キャラの被弾小
				SoundManager.Instance.Play(Sound.Battle.Se_Unit_HitEnemy_A);
			}
			else if (power < RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fListUnitBlastEffViewPower[1])
			{
				//SE　キャラの被弾大
				SoundManager.Instance.Play(Sound.Battle.Se_Unit_HitEnemy_B);
			}
		}

		/// <summary>
		/// A landing is considered only when the unit is not rising and did not enter the block
		/// while rising.
		/// </summary>
		private void CheckOnBed(Collision2D collision,bool isActive)
		{
			if (collision.gameObject.tag == TagName.BED || collision.gameObject.tag == TagName.WALL)
			{
				if (v2OldVelocity.y <= 0 && isUpFlyEnterPassBlock == false)
				{

					// Two contacts must share the same integer-truncated y, so 2.3 and 2.9 both
					// pass as 2. The foot must then be within plus or minus fOnBedAdjust of that
					// height to land; otherwise, unless the layer is PASS_FLOOR, the contact goes
					// to the head collider. Other contact counts do nothing.
					if (collision.contacts.Length == 2)
					{
                        v2DebugCollisionBed0 = collision.contacts[0].point;
						v2DebugCollisionBed1 = collision.contacts[1].point;
						if ((int)v2DebugCollisionBed0.y == (int)v2DebugCollisionBed1.y)
						{
							// foot position vs. collision position
							float fRayHeight = footCollider.transThis.position.y - v2DebugCollisionBed0.y;
							if (-RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fOnBedAdjust <= fRayHeight &&
								fRayHeight <= RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fOnBedAdjust)
							{
								CheckOnBedSetActive(isActive);
							}
							else if (collision.gameObject.layer != LayerName.PASS_FLOOR)
							{
								headCollider.OnColliderBed(collision);
							}
						}
					}
					else if (collision.contacts.Length == 1)
					{
						// A single contact point counts as a landing without the height test.
						CheckOnBedSetActive(isActive);
					}
				}
			}
		}

		/// <summary>
		/// The landing effect and motion run only on the change from airborne to landed; the flag
		/// resets and the head list reset run on every call, including each step of a persisting
		/// contact.
		/// </summary>
		private void CheckOnBedSetActive(bool isActive)
		{
            if (isOnBed == false)
            {
                if (isActive)
                {
                    PhotonSingletonMonoBehaviour<EffectController<EffectUnitLanding>>.Instance.PlaySetPosition(footCollider.transThis.position);
					unitMotion.Land();
					// Restores the unit's own layer on the body, foot and head.
					SetGameObjectLayer(layerName);
					springInput.v2InputDirection = Vector2.zero;
					springInput.v2InputDirectionJump = Vector2.zero;
                    if (Player.Myself)
                    {
                        RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetActiveUnitOrbit(false);
                    }
					if (isDownJumping == true)
					{
						RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(BattleTutorialStepType.DoubleJump);
					}

					if (isAI == true)
					{
						unitAI.StartMoveWait();
					}

					//　ジャンプ中に衝撃吸収モーションが入った時のため
					colliderBlock.SetActiveBlastS(false);
					colliderBlock.SetActiveBlastL(false);
					fTopToDownRange = 1f;
				}

			}
			isOnBed = isActive;
			// Cleared on every call, including each step of a persisting bed contact.
			objOldAttack = null;
			if (isActive)
			{
				isAttack = false;
				isJumping = false;
				isDoubleJumping = false;
				isRecieveAttack = false;
			}

			InitHeadData();
		}

        private void InitHeadData()
        {
            headCollider.InitObjList();
        }

        /// <summary>
        /// Contact with a BREAK_WALL block is handed to the head collider regardless of ownership
        /// or direction.
        /// </summary>
        public void CheckWall(Collision2D collision)
        {
            if (collision.gameObject.tag == TagName.BED || collision.gameObject.tag == TagName.WALL)
            {
                if (collision.gameObject.layer == LayerName.BREAK_WALL)
                {
                    headCollider.OnColliderBed(collision);
                }
            }
        }

        /// <summary>
        /// Saved by FreezePosition and given back as an impulse by ThawPosition; a thaw without an
        /// earlier freeze applies the last saved value, zero at first.
        /// </summary>
        private Vector2 v2FreezeOldvelocity = new Vector2();
        /// <summary>
        /// Owner only; the body turns kinematic and, for the local player, input is disabled.
        /// </summary>
        public void FreezePosition()
        {
            if (isMine == true)
            {
                rigidThis.isKinematic = true;
                v2FreezeOldvelocity = rigidThis.velocity;
                rigidThis.velocity = Vector2.zero;
				if (Player.Myself)
				{
					springInput.isInput = false;
				}
				isFreezing = true;
			}
        }

        public void ThawPosition()
        {
            if (isMine == true)
            {
                rigidThis.isKinematic = false;
                rigidThis.AddForce(v2FreezeOldvelocity, ForceMode2D.Impulse);  //値は正
				if (Player.Myself)
				{
					springInput.isInput = true;
				}
                isFreezing = false;
			}
        }

// ----------------------------------------------------------------------------------------------------------
//	Ajust Fly
// ----------------------------------------------------------------------------------------------------------
		private void FixedUpdate()
		{
			// Until the battle is initialized nothing here runs, including the v3OldPos update.
			if (!BattleBootstrap.Initialized)
			{
				return;
			}
			
			//  Update Speed
			if (!isMine)
			{
				v2OldVelocity.x = this.transThis.position.x - v3OldPos.x;
				v2OldVelocity.y = this.transThis.position.y - v3OldPos.y;
			}
			else
			{
				Vector3 velo = rigidThis.velocity;
				v2OldVelocity.x = velo.x;
				v2OldVelocity.y = velo.y;
			}

			//  Calculating degrees of up and down moving
			fMoveRange = TMath.GetAim(transThis.position, v3OldPos)+90f;
			
			//  Air Resistance
			OriginGravity();
			
			// CheckTop and CheckFreeze must run before v3OldPos is overwritten, since CheckFreeze
			// compares the current position with the previous one.
			CheckTop();
			CheckFreeze();
			v3OldPos = transThis.position;
            
		}

		/// <summary>
		/// Adds a downward impulse every physics step on every client, sized by fUpAirResistance
		/// while rising and fDownAirResistance otherwise.
		/// </summary>
		private void OriginGravity()
		{
			if (v2OldVelocity.y > 0)
			{
				rigidThis.AddForce(RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fUpAirResistance * -Vector2.up, ForceMode2D.Impulse);  //値は正
			}
			else
			{
				rigidThis.AddForce(RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fDownAirResistance * -Vector2.up, ForceMode2D.Impulse);  //値は正
			}
		}

		private void CheckTop()
		{
			// Clears any blink offset each step; Modelblink may hide the model again below.
			transModelBlock.localPosition = Vector3.zero;
			//  When not on bed
			if (isOnBed == false)
			{
				if (v2OldVelocity.y > 0)
				{
					enumJumpStatus = EnumJumpStatus.UpFly;
					fTopToDownRange = 1f;
					fRecieveAttackTopToDownRange = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fRecieveAttackToTopRange;
					if (isRecieveAttack)
					{
						Modelblink(transModelBlock);	//　ジャンプ上昇中の点滅				
					}
				}
				else
				{
					// Runs once per jump, on the first non-rising step after rising.
					if (enumJumpStatus == EnumJumpStatus.UpFly)
					{
						JumpEffActivation = false;
						enumJumpStatus = EnumJumpStatus.DownFly;
						if (isSkilling == false)
						{
							unitMotion.Roll();
						}
						SetGameObjectLayer(layerName);
						fTimeCounterBlastEff = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fBlastEffTime;
						isBlastEff = true;
					}
					//	下降時状態
					if (isDownJumping == true)
					{
						fTopToDownRange = 1f;
					}
					else
					{
						fTopToDownRange = 0.5f;
					}
					//衝撃吸収モーション中
					if (isBlastEff)
					{
						// Inside FixedUpdate, Time.deltaTime is the fixed step, so a 0.5-second
						// window at 0.02 seconds per step lasts 25 steps.
						fTimeCounterBlastEff -= Time.deltaTime;
						if (fTimeCounterBlastEff < 0)
						{
							isBlastEff = false;
							colliderBlock.SetActiveBlastS(false);
							colliderBlock.SetActiveBlastL(false);
							//トップからは一度ジャンプできる
							if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isBlastTopInput == true)
							{
								if (isMine == true && isAI == false && isFreezing == false && isRecieveAttack == true)
								{
									if (isCanDoubleJump == false)
									{
										isJumping = false;
									}
									else
									{
										isJumping = true;
										isDoubleJumping = false;
									}
								}
							}
						}
					}
					Modelblink(transModelBlock);
					fRecieveAttackTopToDownRange = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fRecieveAttackToDownRange;
				}
			}
			//	着地中
			else
			{
				// While landed, the aura hides once vertical speed is under 0.05, including any
				// downward speed.
				if (v2OldVelocity.y < 0.05f)
				{
					SetActiveJumpAura(false);
				}
			}
		}

		/// <summary>
		/// Blinks only once the jump is spent: a single-jump unit that has jumped, or a double-jump
		/// unit that used its second jump. Hiding moves the model to a far world position.
		/// </summary>
		private void Modelblink(Transform obj)
		{
			if ((isCanDoubleJump == false && isJumping == true) || (isCanDoubleJump == true && isDoubleJumping == true))
			{
				if (isModelBlinking == true)
				{
					obj.position = new Vector3(0f, 10000f, 0f);
				}
				else
				{
					obj.localPosition = Vector3.zero;
				}
				isModelBlinking = !isModelBlinking;
			}
			else
			{
				obj.localPosition = Vector3.zero;
			}
		}

// ----------------------------------------------------------------------------------------------------------
//  Rotate Chara
// ----------------------------------------------------------------------------------------------------------

		private void RotateChara()
		{
			if (isMine == false)
			{
				return;
			}
			//　コマンド中はキャラを回転させない
			if (isSkilling == false)
			{
				// The vector points from the current position back to the previous one, so moving
				// in +x gives yaw 270, which maps to Right.
				Vector3 v3Velocity = v3OldPos - transThis.position;
				v3Velocity.y = 0;
				v3Velocity.z = 0;
				//値が小さいとキャラが小刻みに動くため若干大きめな値を入れている
				//（原因は今1f遅れで動かしている建物の影響と思われる）
				if (v3Velocity.magnitude > 0.02f)
				{
					transModelBlock.rotation = Quaternion.LookRotation(v3Velocity);		// 進路方向に回転
				}
				Vector3 v3Angle = transModelBlock.rotation.eulerAngles;
				// When the unit is not moving, the stored rotation already carries the tilt, so
				// neither branch matches and fBodyAngle is not added twice.
				if ((int)v3Angle.y == EnumRotate.Left.GetHashCode() * 90)
				{
					enumRotate = EnumRotate.Left;
					v3Angle.y -= RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fBodyAngle;
				}
				else if ((int)v3Angle.y == 270)
				{
					enumRotate = EnumRotate.Right;
					v3Angle.y += RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fBodyAngle;
				}
				transModelBlock.rotation = Quaternion.Euler(v3Angle);
			}
		}

		/// <summary>
		/// Faces yaw 0; RotateChara replaces this on the next movement unless a skill is in
		/// progress.
		/// </summary>
		public void RotateFlont()
		{
			transModelBlock.rotation = Quaternion.Euler(Vector3.zero);
		}

		public void SetActiveJumpAura(bool isActive)
		{
			transJumpAura.gameObject.SetActive(isActive);
		}

        public void SetJumpFootEff()
        {
            int iElement = Player.UnitModel.UnitParam.Element;
			// Sent to all clients and buffered for late joiners, with the element and the last
			// physics-step position.
			PhotonSingletonMonoBehaviour<EffectUnitJumpFootController>.Instance.photonView.RPC("SetActiveJumpFootEff", PhotonTargets.AllBuffered, iElement, v3OldPos, false);
		}

		public void SetActiveSkillCharge(bool isActive)
		{
			objSkillCharge.SetActive(isActive);
		}

		public void SetActiveSkillHave(bool isActive)
		{
			objSkillHave.SetActive(isActive);
		}

		/// <summary>
		/// With infinite jump the flag can only be cleared, so the second jump is never marked used
		/// and Modelblink does not blink for that unit.
		/// </summary>
		public void SetIsDoubleJumping(bool isActive)
		{
			if (isCanInfiniteJump == false)
			{
				isDoubleJumping = isActive;
			}
			else
			{
				if (isActive == false)
				{
					isDoubleJumping = isActive;
				}
			}
		}

		public void RotateJumpAura()
		{
			// The aura turns only during a jump or down jump.
			if (isJumping || isDownJumping)
			{
				transJumpAura.eulerAngles = new Vector3(0, 0,fMoveRange);
			}
		}

		public void ChangeModelSize(Vector3 v3Size)
		{
			transModelBlock.localScale = v3Size;
		}

		/// <summary>
		/// Children get the inverse scale to keep their world size: size 2 gives them 0.5. A size
		/// of zero makes these inverse scales infinite.
		/// </summary>
		public void ChangeUnitSize(float size)
		{
			Vector3 v3Size = Vector3.one * size;
			transThis.localScale = v3Size;
			springInput.transArrowBody.localScale = new Vector3(1 / v3Size.x, 1 / v3Size.y, 1 / v3Size.z);
			for (int i = 0, iMax = colliderBlock.objListSkillSponePoint.Count; i < iMax; i++)
			{
				colliderBlock.objListSkillSponePoint[i].transform.localScale = new Vector3(1 / v3Size.x, 1 / v3Size.y, 1 / v3Size.z);
			}
		}

		/// <summary>
		/// Ends a down jump by restoring the unit's layer; remote copies always restore it.
		/// </summary>
		public void ChangeLayer()
		{
			//足場通過から処理を抜けた
			if (isDownJumping == true)
			{
				SetGameObjectLayer(layerName);
				isDownJumping = false;
			}
			//自分以外のキャラがレイヤーを変更した
			if (isMine == false)
			{
				SetGameObjectLayer(layerName);
			}
		}

		/// <summary>
		/// Swaps the renderer's shared material to the asset prepared for this state.
		/// </summary>
		public void ChangeShaderInvicible()
		{
			meshRenderListModel.sharedMaterial = materialListInvicible;
		}

		public void ChangeShaderInvisible()
		{
			meshRenderListModel.sharedMaterial = materialListInvisible;
		}

		public void ChangeShaderDefault()
		{
			meshRenderListModel.sharedMaterial = materialListDefault;
		}

		/// <summary>
		/// Only the body, foot and head objects change layer; other children keep theirs.
		/// </summary>
		public void SetGameObjectLayer(int iLayer)
		{
			gameObject.layer = iLayer;
			colliderBlock.footCollider.gameObject.layer = iLayer;
			colliderBlock.headCollider.gameObject.layer = iLayer;
		}


		/// <summary>
		/// Stall detection on the owner. Since &amp;&amp; binds tighter than ||, it applies when
		/// airborne without skill or freeze, when landed with all four jump flags set, or when
		/// airborne in an unfrozen down jump.
		/// </summary>
		private void CheckFreeze()
		{
			if (isMine)
			{
				//回復処理
				if (isFreexeRecovery == true)
				{
					iFreezeCount = 0;
					rigidThis.isKinematic = false;
					isFreexeRecovery = false;
					if (isAI == true)
					{
						unitAI.StartMoveWait();
					}
				}
				//停止チェック
				if (isOnBed == false && isSkilling == false && isFreezing == false ||
					isOnBed == true && isJumping == true && isDownJumping == true && isDoubleJumping == true ||
					isOnBed == false && isDownJumping == true && isFreezing == false)
				{
					//現在位置と前回位置を比べ、同じ位置なら
					if (v3OldPos == transThis.position)
					{
						// Unity's Vector3 equality is approximate, so tiny drift still counts as
						// unchanged; the eleventh straight unchanged step makes the body kinematic
						// for one step.
						iFreezeCount++;
						if (iFreezeCount > 10)
						{
							rigidThis.isKinematic = true;
							isFreexeRecovery = true;
							isDownJumping = false;
						}
					}
					//現在位置と前回位置が違うなら回数をリセット
					else
					{
						iFreezeCount = 0;
					}
				}
			}
		}
	}
}
