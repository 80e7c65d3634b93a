/*
 * Predicts the jump arc of the local player's unit and shows it as a row of fading icons. Start
 * fixes the screen scale and runs InitData, which waits for BattleBootstrap, builds one icon per
 * arc sample, hides the grid and takes the unit and its SpringInput. Each FixedUpdate after the
 * battle starts places the icons from the sample list when the grid is shown, then refills that
 * list in ViewDebugLine3 and may draw debug crosses. SetActiveGrid toggles the display, and
 * GetSlopeOrbit reads a slope from the same samples.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Ralvizo
{
	/// <summary>
	/// Battle UI unit orbit.
	/// </summary>
	public class BattleUIUnitOrbit : MonoBehaviour
	{
		/// <summary>
		/// オブジェのgObj.
		/// </summary>
		[SerializeField]
		GameObject objIconPrefab;


		/// <summary>
		/// オブジェのTransform.
		/// </summary>
		[SerializeField]
		Transform transGrid;

		/// <summary>
		/// オブジェリスト
		/// </summary>
		public List<Transform> transListIcons = new List<Transform>();

		/// <summary>
		/// Filled in step with transListIcons, so index i in both lists is the same icon; the loops
		/// count one list and index the other.
		/// </summary>
		public List<Image> imageListIcons = new List<Image>();


		/// <summary>
		/// バネ
		/// </summary>
		[SerializeField]
		SpringInput springInput;




		/// <summary>
		/// ユニット
		/// </summary>
		[SerializeField]
		Unit unit;

		/// <summary>
		/// メインカメラ.
		/// </summary>
		[SerializeField]
		Camera mainCamera;

		/// <summary>
		/// オブジェクトをズローに消していく時のスピードススピード
		/// </summary>
		[SerializeField, FloatLabel("α減らす量")]
		float fAlphaSpeed;

		/// <summary>
		/// Alpha値.
		/// </summary>
		private float fAlpha = 1f;

		/// <summary>
		/// タッチ中.
		/// </summary>
		private bool isTouch;

		/// <summary>
		/// Alphaが消え始まる数
		/// </summary>
		private int iAlphaCount;

		/// <summary>
		/// 画面の横縦コード
		/// </summary>
		float fScreenWidth;
		float fScreenHeight;


		/// <summary>
		/// スクリーン座標変更用
		/// </summary>
		private Vector3 v3PosWtoP;

		/// <summary>
		/// 弾道線2
		/// </summary>
		private List<Vector2> v2ListDebugLine2 = new List<Vector2>();

		/// <summary>
		/// デバッグ用のベクター
		/// </summary>
		private Vector2 v2 = Vector2.zero;

		/// <summary>
		/// デバッグ用の線の太さ
		/// </summary>
		private float iLineWidth = 0.5f;

		/// <summary>
		/// 弾道線リスト
		/// </summary>
		private List<Vector2> v2ListDebugLine = new List<Vector2>();

		/// <summary>
		/// アイテムをベッドに乗るか判定用.
		/// </summary>
		private bool isDebugOnBed;

		/// <summary>
		/// 前の角度
		/// </summary>
		float fOldSlope;


		/// <summary>
		/// 初期化
		/// </summary>
		void Start()
		{
			// Pixel-to-reference factors: on a 1080-pixel-wide screen fScreenWidth is 1080/320 =
			// 3.375, so a screen x of 540 becomes 160 in the 320 × 564 frame used for the icons.
			fScreenWidth = Screen.width / 320f;
			fScreenHeight = Screen.height / 564f;
			StartCoroutine(InitData());
		}


		IEnumerator InitData()
		{
			// The singletons read below are queried only after BattleBootstrap reports it is
			// initialised.
			yield return new WaitUntil(() => BattleBootstrap.Initialized);

			mainCamera = RalvizoSingletonMonoBehaviour<CameraController>.Instance.cameraMain;

			// One icon per arc sample: iOrbitNum is also the sample count in ViewDebugLine3, which
			// SetPosition relies on when it indexes samples by icon index.
			for (int i = 0, len = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iOrbitNum; i < len; i++)
			{
				GameObject obj = Instantiate(objIconPrefab);
				Transform objTrans = obj.transform;
				objTrans.SetParent(transGrid);
				objTrans.localPosition = Vector3.zero;
				objTrans.localScale = Vector3.one;
				transListIcons.Add(objTrans);
				imageListIcons.Add(obj.GetComponent<Image>());   // Imageを保持
			}


			//重たいから
			SetActiveGrid(false);
			initDataunit();
		}

		/// <summary>
		/// 弾道線に必要なデータをいれる
		/// </summary>
		void initDataunit()
		{
			//　自分のデータ挿入
			unit = PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.UnitModel.Unit;
			// ViewDebugLine3 reads springInput and unit.v3OldPos every FixedUpdate, so these need
			// to be assigned before the battle starts.
			springInput = unit.springInput;
		}

		/// <summary>
		/// fixdate
		/// </summary>
		void FixedUpdate()
		{
			// Nothing is computed until the bootstrap is done and the room reports that the battle
			// has started.
			if (!BattleBootstrap.Initialized)
			{
				return;
			}

			if (!PhotonRoomContext.HasBattleStarted) return;
			

			//表示がされてるとき
			if (isTouch)
			{
				// Icons use the samples from the previous FixedUpdate, because ViewDebugLine3
				// refills the list only after this call.
				SetPosition();
			}

			// The prediction is refilled every step even while the grid is hidden, so
			// GetSlopeOrbit and the debug view get current samples.
			ViewDebugLine3();

			if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.isAttackDebugLog)
			{
				ViewDebugLine2();
			}


		}

		/// <summary>
		/// 非表示の時にオフイにしてるれてるかを確認するため.
		/// </summary>
		public void SetActiveGrid(bool isActive)
		{
			//非表示にした時
			if (!isActive || !isTouch)
			{
				// Runs when hiding, or when showing from a hidden state: stale samples are dropped
				// and every icon is made transparent, so no old arc appears before SetPosition
				// places fresh points.
				v2ListDebugLine2.Clear();


				//表示をゼロにする
				Color c = Color.white;
				c.a = 0;

				for (int i = 0, len = transListIcons.Count; i < len; i++)
				{
					imageListIcons[i].color = c;
				}
			}

			// isTouch gates SetPosition in FixedUpdate.
			isTouch = isActive;

			transGrid.gameObject.SetActive(isActive);

		}

		/// <summary>
		/// areaDataのリストを起こした位置をスクリーンフ状態に変換して上げる処理
		/// </summary>
		void SetPosition()
		{
			// Alpha restarts at 1 on each call; the empty-list check covers the first step after
			// SetActiveGrid has cleared the samples.
			fAlpha = 1f;

			//リストが空でないとき
			if (v2ListDebugLine2.Count != 0)
			{
				//表示数よりもいっぱいになったら
				for (int i = 0, len = transListIcons.Count; i < len; i++)
				{
					imageListIcons[i].color = Color.white;

					// Sample i goes to icon i, so the list needs at least as many samples as there
					// are icons. Each sample is projected to screen pixels, rescaled to the 320 ×
					// 564 frame, and given z = 0.
					v3PosWtoP = v2ListDebugLine2[i];
					v3PosWtoP = mainCamera.WorldToScreenPoint(v3PosWtoP);
					v3PosWtoP.x /= fScreenWidth;
					v3PosWtoP.y /= fScreenHeight;
					v3PosWtoP.z = 0f;

					transListIcons[i].position = v3PosWtoP;
					// Icons before iAlphaCount stay opaque, and from there alpha drops by
					// fAlphaSpeed per icon: with fAlphaSpeed 0.1 and iAlphaCount 3, icons 0–2 show
					// 1, icon 3 shows 0.9 and icon 4 shows 0.8.
					if (iAlphaCount <= i)
					{
						fAlpha -= fAlphaSpeed;
						Color c = imageListIcons[i].color;
						c.a = fAlpha;
						imageListIcons[i].color = c;
					}
				}
			}


		}

		/// <summary>
		/// 弾道
		/// </summary>
		void ViewDebugLine3()
		{
			//ワープに切り替えった時の座標異常対策
			v2ListDebugLine2.Clear();

			// This local v2 shadows the field v2. The local holds the jump input with x divided by
			// fJumpForceXSetting, so its magnitude mixes the reduced x with the full y; the field
			// collects each output point.
			Vector2 v2 = springInput.v2InputDirectionJump;
			v2.x /= RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fJumpForceXSetting;

			// fSpringRange is in degrees and is converted to radians; cosine drives the horizontal
			// part and sine the vertical part.
			float fSpringCos = Mathf.Cos((springInput.fSpringRange) * Mathf.PI / 180f);
			float fSpringSin = Mathf.Sin((springInput.fSpringRange) * Mathf.PI / 180f);
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so samples are spaced
			// by that step times iOrbitTimeScale.
			float iTime = Time.deltaTime;
			float yPos = 0f;
			float yOldPos = 0f;
			bool isSlopeMinus = false;
			int iArrowTempl = 1;


			float upAirResistance = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fUpAirResistance;
			float downAirResistance = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fDownAirResistance;

			if (springInput.isReverseArrow)
			{
				// A reversed arrow mirrors the horizontal offset.
				iArrowTempl = -1;
			}
			this.v2 = Vector2.zero;
			for (int time = 0; time < RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iOrbitNum; time++)
			{

				v2.y = springInput.v2InputDirectionJump.y;
				// Step 0 gives timeSetting 0, so the first point is exactly the unit's stored
				// position.
				float timeSetting = iTime * time * RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iOrbitTimeScale;

				// These are set from the configured base values each step, scaled by the sample
				// time.
				upAirResistance = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fUpAirResistance * timeSetting;
				// Both resistances grow with sample time, so the effective gravity factor (1 +
				// resistance) rises along the arc.
				downAirResistance = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fDownAirResistance * timeSetting;

				//てっぺんついにいったことがあるとき重力の計算を変える
				if (!isSlopeMinus)
				{
					// Once a height comes out lower than the one before it, the arc counts as
					// falling: later samples use the down resistance, and iAlphaCount marks where
					// the icon fade begins. If no drop occurs, iAlphaCount keeps its earlier
					// value.
					if (yOldPos > yPos)
					{
						isSlopeMinus = true;
						downAirResistance = upAirResistance;
						iAlphaCount = time;
					}

					yOldPos = yPos;

					// Height is v·sinθ·t − ½·|g|(1 + r)·t², since Physics.gravity.y is negative.
					// With |v|·sinθ = 10, t = 0.5, gravity −9.81 and r = 0, this gives 5 − 1.226 =
					// 3.774.
					yPos = ((v2.magnitude * fSpringSin) * timeSetting - ((-(Physics.gravity.y * (1f + upAirResistance)) * timeSetting) * timeSetting) / 2);
				}
				else
				{
					// Past the apex the down resistance replaces the up one; the formula is
					// otherwise the same.
					yPos = ((v2.magnitude * fSpringSin) * timeSetting - ((-(Physics.gravity.y * (1f + downAirResistance)) * timeSetting) * timeSetting) / 2);
				}


				// Horizontal distance multiplies fJumpForceXSetting back in after the magnitude
				// was taken from the reduced x, and iArrowTempl picks the side.
				float xPos = v2.magnitude * RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fJumpForceXSetting * fSpringCos * timeSetting * iArrowTempl;

				// Both axes are divided by fOrbitSetting before the unit's stored position is
				// added, so the arc starts at the unit.
				xPos /= RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fOrbitSetting;
				yPos /= RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fOrbitSetting;

				xPos += unit.v3OldPos.x;
				yPos += unit.v3OldPos.y;

				this.v2.x = xPos;
				this.v2.y = yPos;



				// One point is added per step, giving iOrbitNum samples per call.
				v2ListDebugLine2.Add(this.v2);
			}
		}


		/// <summary>
		/// 弾道表示
		/// </summary>
		void ViewDebugLine2()
		{
			// A path is recorded only while the unit is off the bed. The first off-bed call after
			// being on the bed clears the old path, so a new one begins.
			if (!unit.isOnBed)
			{
				//ベッド
				if (isDebugOnBed)
				{
					//ワープに切り替えった
					v2ListDebugLine.Clear();
				}
				v2ListDebugLine.Add(new Vector2(unit.v3OldPos.x, unit.v3OldPos.y));
			}

			// Each recorded point is drawn as a red cross with half-width iLineWidth (0.5, so one
			// unit across); the predicted samples below get yellow crosses, all through
			// Debug.DrawLine and redrawn on each call.
			for (int i = 0, len = v2ListDebugLine.Count; i < len; i++)
			{
				Vector2 v2LineStart = new Vector2(v2ListDebugLine[i].x - iLineWidth, v2ListDebugLine[i].y);
				Vector2 v2LineEnd = new Vector2(v2ListDebugLine[i].x + iLineWidth, v2ListDebugLine[i].y);
				Vector2 v2LineUp = new Vector2(v2ListDebugLine[i].x, v2ListDebugLine[i].y - iLineWidth);
				Vector2 v2LineDown = new Vector2(v2ListDebugLine[i].x, v2ListDebugLine[i].y + iLineWidth);
				//　現在の弾道
				Debug.DrawLine(v2LineStart, v2LineEnd, Color.red);
				Debug.DrawLine(v2LineUp, v2LineDown, Color.red);


			}

			for (int i = 0, len = v2ListDebugLine2.Count; i < len; i++)
			{
				Vector2 v2LineStart = new Vector2(v2ListDebugLine2[i].x - iLineWidth, v2ListDebugLine2[i].y);
				Vector2 v2LineEnd = new Vector2(v2ListDebugLine2[i].x + iLineWidth, v2ListDebugLine2[i].y);
				Vector2 v2LineUp = new Vector2(v2ListDebugLine2[i].x, v2ListDebugLine2[i].y - iLineWidth);
				Vector2 v2LineDown = new Vector2(v2ListDebugLine2[i].x, v2ListDebugLine2[i].y + iLineWidth);
				//　元の弾道
				Debug.DrawLine(v2LineStart, v2LineEnd, Color.yellow);
				Debug.DrawLine(v2LineUp, v2LineDown, Color.yellow);
			}

			// Remembered so the next call can detect leaving the bed.
			isDebugOnBed = unit.isOnBed;

		}


		/// <summary>
		/// 弾道の角度を取得
		/// </summary>
		/// <returns></returns>
		public float GetSlopeOrbit()
		{
			// Needs at least six samples. Otherwise, for example right after SetActiveGrid has
			// cleared the list, it returns the value from the last successful call, or 0 before
			// any.
			if (v2ListDebugLine2.Count > 5)
			{
				fOldSlope = TMath.GetAim(v2ListDebugLine2[5], v2ListDebugLine2[0]);
			}

			return fOldSlope;

		}

	}
}
