/*
 * Turns a mouse or touch drag into a slingshot-style jump for the local player's unit. Update
 * starts a drag on button down. While the button is held, Touching recomputes direction and
 * strength from the drag offset, scales and rotates the circle, and stores the resulting impulse
 * in v2InputDirectionJump. On release, EndTouch chooses a normal, double or down jump from the
 * unit's flags and the drag angle, and a coroutine applies the stored impulse to the Rigidbody2D.
 * Input is ignored before battle initialization, for units of other players, while iced, and once
 * the allowed jumps are used; idle time is counted toward a disconnect.
 */
using System.Collections;
using UnityEngine;

namespace Ralvizo
{
	public class SpringInput : MonoBehaviour
	{
		public Transform transArrowBody;
		public Transform transCircleResize; //路地丸大きさ変更Object
		public InputArrow[] inputArrow;
		public GameObject objCircleMax;
		public GameObject objDownArrow; //下入力表示
		public GameObject objIconConfusion;


		public Unit unit;
		public bool isIce;
		public bool isInput = false; //入力許可
		public bool isTouching = false; //タッチ中か
		public bool isReverseArrow = false; //矢印の左右を反転

		/// <summary>
		/// Not serialized, so it starts at 1; RotateCircle sets it to -1 or 1 every frame from
		/// isReverseArrow.
		/// </summary>
		[System.NonSerialized]
		public int iReverseArrow = 1; //反転係数

		public Vector2 v2TouchStartPos;
		public Vector2 v2InputDirection; //タッチの方向
		public Vector2 v2InputDirectionJump; //タッチの方向から割り出した、ジャンプに使う方向ベクトル

		/// <summary>
		/// Holds the drag angle in degrees from TMath.GetAim, after ReInsertSpringRange has
		/// adjusted it.
		/// </summary>
		public float fSpringRange = 0; //タッチの大きさ * 方向ベクトルを足した物
		public float fCircleStartSize; //路地丸の最小サイズ
		public float fCircleMaxSize; //路地丸の最大サイズ


		/// <summary>
		/// Max minus start circle scale, so a full drag (fSpringMagni 1) grows the circle from
		/// fCircleStartSize to fCircleMaxSize.
		/// </summary>
		private float fCircleSizeMagni; //リーサイズするときに使う
		/// <summary>
		/// After CalcTouchDirection this is the square root of that ratio, between 0 and 1.
		/// </summary>
		public float fSpringMagni; //タッチの大きさを最大距離で割った物

		public float fArrowImageSizeY;
		public float fArrowCircleMaxSizeY;

		private Vector3 tmpResizeCircleVector = Vector3.one;

		private Vector3 v3MousePosition = Vector3.zero;
		private Vector3 tmpRotateCircleVector = Vector3.zero;
		private Rigidbody2D rigidThis;
		
		/// <summary>
		/// Seconds of idle time counted by checkNonPlaying; reset to 0 whenever the player is
		/// touching, skilling or warping.
		/// </summary>
		private float nonPlayingSec; //未プレイ判定
		public bool isNonPlayingCheckTargetUser; //未プレイ判定あり
		
		void Start()
		{
			rigidThis = GetComponent<Rigidbody2D>();
			Init();
		}

		void Update()
		{
			if(!BattleBootstrap.Initialized) return;
			// Input is read only for the unit owned by this client's player.
			if(unit != null && !unit.Player.Myself) return;
			
			if(isInput && !isIce) 
			{
				checkNonPlaying();

				// Once the last allowed jump is in the air, this return also skips the
				// Touching/SetActiveInput block below for the frame.
				if((!unit.isCanDoubleJump && unit.isJumping) || ( unit.isCanDoubleJump && unit.isDoubleJumping))
				{
					return;
				}

				// A drag starts only when the press happens while BattleUIMainCanvas reports
				// isOnUI.
				if(Input.GetMouseButtonDown(0) && BattleUIMainCanvas.Instance.isOnUI) //タッチ開始
				{
					StartTouch();
				}
				
				if(Input.GetMouseButtonUp(0) && isTouching) //タッチ終了
				{
					EndTouch();
				}
			}

			// SetActiveInput(false) clears isTouching as well as hiding the arrow, so opening the
			// canvas cancels a drag without any jump.
			if(isTouching && !BattleUIMainCanvas.Instance.GetIsOpen()) //壊すかもしれないので
			{
				Touching();
			}
			else
			{
				SetActiveInput (false);
			}
		}
		
		private void checkNonPlaying()
		{			
			// No idle time is counted after time-up or after the battle has ended.
			if(PhotonSingletonMonoBehaviour<BattleController>.Instance.Clock.IsTimeUp) return;
			if(PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleEnded) return;
			
			if(isNonPlayingCheckTargetUser 
				&& !PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleEnded
				&& PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleStarted)
			{
				if(!isTouching && !unit.isSkilling && !unit.isWarping)
				{
					nonPlayingSec += Time.deltaTime;
				
					if(nonPlayingSec > BattleConfig.NonPlayingKickSec)
					{
						// The flag is cleared before the disconnect request, so the request is
						// made only once.
						isNonPlayingCheckTargetUser = false;
						PhotonSingletonMonoBehaviour<BattleController>.Instance.DisconnectNonPlayingUser();
					}
				}
				else
				{
					nonPlayingSec = 0;
				}
			}
		}

		/// <summary>
		/// isInputVer2 set here flips the sign convention of every drag calculation below.
		/// </summary>
		private void Init()
		{
			GetArrowImageSize();
			InitArrowCircleSize();
			
			DataEntity.Instance.isInputVer2 = (OptionLogic.GetSpringInputType()
			                                   == Option.SpringInputType.Reverse) ? true : false;
		}

		#region 矢印初期化関係
		private void GetArrowImageSize()
		{ 
			for(int i = 0, length = inputArrow.Length; i < length; i++)
			{
				inputArrow[i].Init();
			}
			// Both limits come from the y scales that the scene objects have at Start.
			fCircleStartSize = transCircleResize.localScale.y;
			fCircleMaxSize = objCircleMax.transform.localScale.y;
			fCircleSizeMagni = fCircleMaxSize - fCircleStartSize;
		}

		private void InitArrowCircleSize()
		{
		}
		#endregion

		void StartTouch()
		{
			// This press position is the anchor that every drag offset and angle is measured from.
			v2TouchStartPos = Input.mousePosition;
			isTouching = true;
			SetActiveInput (true);
			if(unit.isOnBed)
			{
				unit.unitMotion.Ready();
			}
		}

		void EndTouch()
		{
			// Runs first because every branch below reads unit.isDownJumping.
			DownJumpJudge();
			isTouching = false;
			unit.colliderBlock.SetActiveCesspool(false);
			BattleUIMainCanvas.Instance.SetActiveUnitOrbit(false); //非アクティブ
			if(!unit.isCanDoubleJump)
			{
				if(unit.isOnBed) //二段ジャンプなく踏み台に乗っている
				{
					if(!unit.isDownJumping)
					{
						Jump();
					}
					else
					{
						StartCoroutine(DownJump());
					}
				}

				// Without double jump, a hit unit that is falling (old y velocity below 0) and not
				// jumping can also jump on release.
				if(unit.isRecieveAttack && !unit.isJumping && unit.v2OldVelocity.y < 0) //空中
				{
					if(!unit.isDownJumping)
					{
						Jump();
					}
					else
					{
						StartCoroutine(DownJump());
					}
				}
			}
			else
			{
				// With double jump, a release while already jumping becomes the second jump; for a
				// down jump the double-jump flag is set before the coroutine starts.
				if(!unit.isDoubleJumping)
				{
					if(!unit.isDownJumping)
					{
						if(unit.isJumping)
						{
							Jump(true);
						}
						else
						{
							Jump();
						}
					}
					else
					{
						if(unit.isJumping)
						{
							unit.SetIsDoubleJumping(true);
						}
						StartCoroutine(DownJump());
					}
				}
			}
			SetActiveInput (false);
		}

		void Touching()
		{
			CalcTouchDirection();

			ResizeCircle();

			RotateCircle();

			if(unit.isOnBed)
			{
				BattleUIMainCanvas.Instance.SetActiveUnitOrbit(true);
				transArrowBody.gameObject.SetActive(true);
			}
		}

		#region ジャンプ処理
		/// <summary>
		/// When already airborne the impulse is delayed by fDoubleJumpDelay; isDoubleJump decides
		/// whether that airborne impulse first cancels vertical speed.
		/// </summary>
		public void Jump(bool isDoubleJump = false)
		{
			unit.SetGameObjectLayer(unit.layerName);
			if(unit.isJumping)
			{
				StartCoroutine(JumpAddForce(DataEntity.Instance.fDoubleJumpDelay, isDoubleJump));
			}
			else
			{
				StartCoroutine(JumpAddForce(0f, false));
			}
		}

		/// <summary>
		/// Velocity and the double-jump flag change at once, but v2InputDirectionJump is read only
		/// after fWait seconds.
		/// </summary>
		IEnumerator JumpAddForce(float fWait, bool isDoubleJump = false)
		{
			rigidThis.velocity = Vector2.zero;
			unit.SetIsDoubleJumping(isDoubleJump);
			yield return new WaitForSeconds(fWait);

			if(isDoubleJump)
			{
				rigidThis.velocity = Vector2.zero;
				// First an impulse opposite to the stored old vertical velocity, then the drag
				// impulse scaled separately on x and y by the double jump factors.
				rigidThis.AddForce(new Vector2(0, -1 * unit.v2OldVelocity.y), ForceMode2D.Impulse);
				Vector2 v2Jump = new Vector2(v2InputDirectionJump.x * DataEntity.Instance.fDoubleJumpRevisionX, v2InputDirectionJump.y * DataEntity.Instance.fDoubleJumpRevisionY);
				rigidThis.AddForce(v2Jump, ForceMode2D.Impulse);
				BattleTutorialController.Instance.Step(BattleTutorialStepType.AimTheGoal);
			}
			else
			{
				BattleTutorialController.Instance.Step(BattleTutorialStepType.ThroughTheBed);
				rigidThis.AddForce(v2InputDirectionJump, ForceMode2D.Impulse);
			}

			if(!unit.isSkilling)
			{
				unit.unitMotion.Jump();
			}
			unit.SetJumpFootEff();
			unit.isJumping = true;
			unit.isRecieveAttack = false;
			unit.v3JumpStartPos = unit.v3OldPos;
		}

		/// <summary>
		/// Moves the unit to the DOWN_ layer matching its layerName; Jump restores the normal layer
		/// through SetGameObjectLayer.
		/// </summary>
		public IEnumerator DownJump()
		{

			if(unit.layerName == LayerName.ENEMY_UNIT)
			{
				unit.gameObject.layer = LayerName.DOWN_ENEMY;
			}
			else if(unit.layerName == LayerName.OTHER_UNIT)
			{
				unit.gameObject.layer = LayerName.DOWN_OTHER_UNIT;
			}
			else
			{
				unit.gameObject.layer = LayerName.DOWN_UNIT;
			}
			
			rigidThis.velocity = Vector2.zero;

			// From the ground it waits one frame; in the air it waits fDoubleJumpDelay like an
			// airborne Jump.
			if(!unit.isJumping)
			{
				yield return null;
			}
			else
			{
				BattleTutorialController.Instance.Step(BattleTutorialStepType.AimTheGoal);
				yield return new WaitForSeconds(DataEntity.Instance.fDoubleJumpDelay);
			}
			
			BattleTutorialController.Instance.Step(BattleTutorialStepType.DoubleJump);

			unit.isJumping = true;
			unit.isDownJumping = true;
			unit.unitMotion.Jump();
			unit.SetJumpFootEff();
			rigidThis.AddForce(v2InputDirectionJump * DataEntity.Instance.fDownJumpForce, ForceMode2D.Impulse);
		}

		/// <summary>
		/// Marks a down jump when the drag angle lies between a and 180 - a degrees. Example: with
		/// a = 20, angles 20 through 160 count as down; with the range setting off, a is 0 and 0
		/// through 180 count.
		/// </summary>
		private void DownJumpJudge()
		{
			float fTouchMove = 0f;
			if (DataEntity.Instance.isInputVer2)
			{
				fTouchMove = TMath.GetAim(Input.mousePosition, v2TouchStartPos);
			}
			else
			{
				fTouchMove = TMath.GetAim(v2TouchStartPos, Input.mousePosition);
			}
			
			float a = 0f;
			if(DataEntity.Instance.isArrowRangeSetting)
			{
				a = DataEntity.Instance.fArrowDownSita;
			}
			
			if(a <= fTouchMove && fTouchMove <= 180 - a)
			{
				unit.isDownJumping = true;
			}
			else
			{
				unit.isDownJumping = false;
			}
		}
		#endregion

		#region 矢印表示更新
		private void CalcTouchDirection()
		{

			// These offsets are overwritten below from the angle, so only the drag's angle and
			// distance reach the result.
			float fX = 0;
			float fY = 0;
			
			if (DataEntity.Instance.isInputVer2)
			{
				fX = Input.mousePosition.x - v2TouchStartPos.x;
				fY = Input.mousePosition.y - v2TouchStartPos.y;
			}
			else
			{
				fX = v2TouchStartPos.x - Input.mousePosition.x;
				fY = v2TouchStartPos.y - Input.mousePosition.y;
			}
			
			if (DataEntity.Instance.isInputVer2)
			{
				fSpringMagni = Vector2.Distance(Input.mousePosition, v2TouchStartPos);
			}
			else
			{
				fSpringMagni = Vector2.Distance(v2TouchStartPos, Input.mousePosition);
			}

			// Caps the distance at fInputDistanceMax, so after the division the value is between 0
			// and 1.
			if(DataEntity.Instance.fInputDistanceMax < fSpringMagni)
			{
				fSpringMagni = DataEntity.Instance.fInputDistanceMax;
			}
			if(-DataEntity.Instance.fInputDistanceMax > fSpringMagni)
			{
				fSpringMagni = -DataEntity.Instance.fInputDistanceMax;
				
			}
			
			fSpringMagni = fSpringMagni / DataEntity.Instance.fInputDistanceMax;

			if(fSpringMagni > 1f)
			{
				fSpringMagni = 1f;
			}
			

			// The square root makes short drags stronger: a quarter of the max distance gives 0.5.
			fSpringMagni = Mathf.Pow(fSpringMagni, 0.5f);

			if (DataEntity.Instance.isInputVer2)
			{
				fSpringRange = TMath.GetAim(v2TouchStartPos, Input.mousePosition);
			}
			else
			{
				fSpringRange = TMath.GetAim(Input.mousePosition, v2TouchStartPos);
			}

			// fX uses the raw angle but fY uses the angle from ReInsertSpringRange, so on a bed
			// only the vertical part is moved away from near-horizontal.
			fX = fSpringMagni * Mathf.Cos(fSpringRange * Mathf.Deg2Rad);

			fSpringRange = ReInsertSpringRange(fSpringRange);

			fY = fSpringMagni * Mathf.Sin(fSpringRange * Mathf.Deg2Rad);

			float fSpeed = PlayerController.Instance.MyPlayer.UnitModel.UnitParam.Jump;
			// Example: a Jump stat of 100 gives 100 / 100 + 2 = 3.
			fSpeed = fSpeed / 100 + 2f;
			SetDirectionJump(new Vector2(fX, fY), fSpeed);
		}

		public void SetDirectionJump(Vector2 v2Direction, float fSpeed)
		{
			v2InputDirection = v2Direction;
			// Direction times speed and fStatusSpeedSetting, then x alone times
			// fJumpForceXSetting; the jump coroutines apply this vector.
			v2InputDirectionJump = v2InputDirection * fSpeed * DataEntity.Instance.fStatusSpeedSetting;
			v2InputDirectionJump.x *= DataEntity.Instance.fJumpForceXSetting;
		}

		/// <summary>
		/// On a bed, angles within fArrowDownSita of horizontal are pushed to that margin: with 15,
		/// 170 becomes 165 and -5 becomes 15. Off a bed the angle passes through unchanged.
		/// </summary>
		public float ReInsertSpringRange(float _fSpringRange)
		{
			if(unit.isOnBed)
			{
				if((180 - DataEntity.Instance.fArrowDownSita <= _fSpringRange && _fSpringRange <= 180) || 
				   (-180 <= _fSpringRange && _fSpringRange <= -180 + DataEntity.Instance.fArrowDownSita))
					_fSpringRange = 180 - DataEntity.Instance.fArrowDownSita;
				else if(DataEntity.Instance.fArrowDownSita >= _fSpringRange && _fSpringRange >= - DataEntity.Instance.fArrowDownSita)
					_fSpringRange = DataEntity.Instance.fArrowDownSita;
			}
			
			return _fSpringRange;
		}

		/// <summary>
		/// 路地丸のリサイズ処理
		/// </summary>
		void ResizeCircle()
		{
			// Squaring undoes the square root, so scale grows linearly with drag distance: half
			// the max distance gives start + 0.5 * (max - start).
			float fSizeY = Mathf.Pow(fSpringMagni, 2) * fCircleSizeMagni + fCircleStartSize;
				
			if(fSizeY < 0) fSizeY *= -1;

			tmpResizeCircleVector.x = fSizeY;
			tmpResizeCircleVector.y = fSizeY;
			transCircleResize.localScale = tmpResizeCircleVector;
			for(int i = 0, length = inputArrow.Length; i < length; i++)
			{
				// Arrows receive the start/current ratio, which falls from 1 toward start/max as
				// the circle grows.
				inputArrow[i].SetScale(fCircleStartSize / fSizeY);
			}
		}

		/// <summary>
		/// 路地丸の回転処理
		/// </summary>
		void RotateCircle()
		{
			v3MousePosition.x = Input.mousePosition.x - v2TouchStartPos.x;
			v3MousePosition.y = Input.mousePosition.y - v2TouchStartPos.y;

			if(isReverseArrow)
			{
				iReverseArrow = -1;
			}
			else
			{
				iReverseArrow = 1;
			}

			v3MousePosition.x *= iReverseArrow;
			// Mirrors the impulse that CalcTouchDirection stored earlier this frame, so
			// isReverseArrow affects the jump as well as the display.
			v2InputDirectionJump.x *= iReverseArrow;

			float fSizeX = TMath.GetAim(Vector3.zero, v3MousePosition);
			tmpRotateCircleVector = Vector3.zero;
			
			if(unit.isOnBed)
			{

				// On a bed the angle comes from the canvas orbit slope, not the drag, and
				// near-horizontal slopes are clamped to the fArrowDownSita margins.
				fSizeX = BattleUIMainCanvas.Instance.GetSlopeOrbit();

				if(-DataEntity.Instance.fArrowDownSita <= fSizeX && fSizeX <= DataEntity.Instance.fArrowDownSita)
				{

					tmpRotateCircleVector.z = -DataEntity.Instance.fArrowDownSita;
					transCircleResize.eulerAngles = tmpRotateCircleVector;
				}
				else if(180 >= fSizeX && fSizeX >= 180 - DataEntity.Instance.fArrowDownSita ||
						-180 <= fSizeX && fSizeX <= -180 + DataEntity.Instance.fArrowDownSita)
				{
					tmpRotateCircleVector.z = -180 + DataEntity.Instance.fArrowDownSita;
					transCircleResize.eulerAngles = tmpRotateCircleVector;
				}
				else
				{
					tmpRotateCircleVector.z = fSizeX;
					transCircleResize.eulerAngles = tmpRotateCircleVector;
				}
			}
			else
			{
				if (DataEntity.Instance.isInputVer2)
				{
					// With isInputVer2 the drag points away from the jump, so the circle is turned
					// 180 degrees.
					tmpRotateCircleVector.z = fSizeX - 180;
				}
				else
				{
					tmpRotateCircleVector.z = fSizeX;
				}
				
				transCircleResize.eulerAngles = tmpRotateCircleVector;
			}
		}
		#endregion

		#region 矢印共同
		public void SetActiveInput(bool isActive)
		{
			transArrowBody.gameObject.SetActive (isActive);
			// Clearing isTouching here is how Update and EndTouch end a drag.
			isTouching = isActive;
			unit.colliderBlock.SetActiveCesspool(isActive);
		}

		public void SetReverseArrow(bool isReverse)
		{
			isReverseArrow = isReverse;
		}
		#endregion
	}
}
