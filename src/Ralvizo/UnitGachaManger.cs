/*
 * Runs the two-cut gacha draw animation. Init shows cut 1, hides cut 2, caches both Animators,
 * loads two background textures and hides the speech balloons. In test play the animation starts
 * after 1.5 seconds; otherwise AnimationInitStart first reads the gacha type, show pattern and
 * unit count from the controller's result. AnimationStart sets isLoadFix, which lets Update turn a
 * tap, a downward drag and a release into cut 1 clips. Later steps such as the cut change, sky
 * object swap, UFO, bomb, shake and page change come from animation events forwarded by
 * UnitGachaAnimationEventCtr. For diamond and ticket draws, animationID 54 and above selects the
 * alternate drag and sky objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lorroren.ResourceManager;
using Lorroren.Common;

namespace Ralvizo
{
	public class UnitGachaManger : MonoBehaviour
	{
		public enum SceneIds
		{
			Shot,
			Sky
		}

		public enum GachaTypes
		{
			Daiamond,
			Ticket,
            Medal
		}

        public GachaAnimeController	MyController;

		/// <summary>
		/// Set to Shot in Init; displayTapWork only reacts to input while it is Shot.
		/// </summary>
		public SceneIds nowScene = SceneIds.Shot;
		private Animator cut1Animator;
		private Animator cut2Animator;

		[SerializeField] GameObject dummyLoadingRect; 

		public GameObject[] sceneCuts = new GameObject[1];
		/// <summary>
		/// Keeps touch input ignored until AnimationStart has run.
		/// </summary>
		private bool isLoadFix = false;
		/// <summary>
		/// isTap, isDrag and isRelease only ever go from false to true here, so press, drag and
		/// release each fire once per run.
		/// </summary>
		private bool isTap = false;
		private bool isDrag = false;
		private bool isRelease = false;
		private Vector3	tapStartPos = Vector3.zero;

		public GameObject[] dragObjs = new GameObject[1];
		/// <summary>
		/// Holds the drag object during cut 1 and is switched to the sky object by skyObjRedraw and
		/// SkyObjChange; the shake in dragObjBureWork moves whichever is current.
		/// </summary>
		private GameObject nowDragObj;
		public GameObject[] dragObjEff = new GameObject[1];
		private bool isDragBure = false;
		public GameObject[] dragFukidasi = new GameObject[1];
		private Text[]	dragFukidasiText = new Text[1];
		public Image	dragBg;
		private Texture2D[] dragBgs = new Texture2D[1];

		public GameObject[] moveObjs = new GameObject[1];
		public GameObject[] moveEff = new GameObject[1];
		public GameObject[] bombObjs = new GameObject[1];

		public GameObject effChange;
		public GameObject effUFO;
		public GameObject gabureTrg;
		public GameObject[] zoomTrg = new GameObject[1];

		/// <summary>
		/// Target local z for the zoom-in; CameraAnimeZoom later returns the targets to z 0.
		/// </summary>
		public float zoomSetZ = -500f;	// カメラズーム位置
		public float zoomAdjust;	// カメラズーム移動量調整

		public GachaTypes nowGachaType;
		public int animationID = 1;		// アニメID
		public int getUnitNum = 3;			// 獲得ユニット数

		[SerializeField] private bool isTestPlay = true;

		// ========================================================================================================
		// Base
		// ========================================================================================================
		private void Start ()
		{
			Init ();
		}

		private void Update ()
		{
			displayTapWork ();
			dragObjBureWork ();
		}

		private void Init ()
		{
			loadingDispCtr (true);

			nowScene = SceneIds.Shot;
			// sceneCuts needs at least two entries: index 0 is the shot cut and index 1 the sky
			// cut.
			sceneCuts [0].SetActive (true);
			sceneCuts [1].SetActive (false);

			cut1Animator = sceneCuts [0].transform.GetComponent<Animator> ();
			cut2Animator = sceneCuts [1].transform.GetComponent<Animator> ();

			dragBgs = new Texture2D[2];
			string imgPath = "Creative/SystemEffect/images/UnitGacha/";
			// Index 0 is the city background and index 1 the store background; with the as cast,
			// an asset that is not a Texture2D gives null.
			dragBgs [0] = Instantiate (Resources.Load (imgPath + "BgGachaCity"), Vector3.zero, Quaternion.identity) as Texture2D;
			dragBgs [1] = Instantiate (Resources.Load (imgPath + "BgGachaStore"), Vector3.zero, Quaternion.identity) as Texture2D;

			dragFukidasiText = new Text[dragFukidasi.Length];
			for( int i = 0 ; i < dragFukidasi.Length ; ++i ) {
				// Each balloon must have a child named "TextBalloon" carrying a Text component.
				dragFukidasiText[i] = dragFukidasi[i].transform.FindChild ("TextBalloon").GetComponent<Text>();
				dragFukidasi [i].SetActive (false);
			}

			if( isTestPlay ) {
				StartCoroutine ( startWait (1.5f) );
			}
		}

		// 初期化開始
		public void AnimationInitStart ()
		{
			if( isTestPlay == false ) {
                AnimationDataLoad ();
			}
		}

		// データ読み込み
		private void AnimationDataLoad ()
		{
			// ガチャタイプ
			int getType = MyController.gachaExecRes.gachaType;

			// Special draws are shown as diamond draws; a type matching none of the codes keeps
			// the previous nowGachaType, which is the inspector value on a first run.
			if( getType == GachaCode.SpecialType || getType == GachaCode.DiamondType ) {
                nowGachaType = GachaTypes.Daiamond;

            } else if( getType == GachaCode.MedalType ) {
                nowGachaType = GachaTypes.Medal;
            } else if( getType == GachaCode.TicketType ) {
                nowGachaType = GachaTypes.Ticket;
            }

			// アニメID
			animationID = MyController.gachaExecRes.showPattern;

			// 獲得ユニット数
            getUnitNum = MyController.gachaExecRes.objectInfo.Length;
	
			// 背景
            if( getType == GachaCode.MedalType ) {
                Texture2D dragBg_Red = dragBgs[1];
                dragBg.sprite = Sprite.Create (dragBg_Red, new Rect(0,0,dragBg_Red.width,dragBg_Red.height), Vector2.zero);
            }

			AnimationStart ();
		}

		private IEnumerator startWait (float waitTime = 0f)
		{
			yield return new WaitForSeconds (waitTime);
		
			AnimationStart ();
		}

		// アニメーション再生開始
		private void AnimationStart ()
		{
			// Input is unlocked first, then stage 0 of the drag effect and the matching drag
			// object are shown before the loading cover is hidden.
			isLoadFix = true;
			cut1Animator.Play ("UnitGacha_Cut1_1", 0, 0f);
			dragAnimeEffectCtr ();
			dragObjRedrawFirst ();
			loadingDispCtr (false);

        }

        /// <summary>
        /// Called through the animation event forwarder when cut 1 ends. It swaps to cut 2, plays
        /// its clip from the start and picks the sky object.
        /// </summary>
        public void SceneNext ()
		{
			// シーン切替
			sceneCuts [0].SetActive (false);
			sceneCuts [1].SetActive (true);
			cut2Animator.Play ("UnitGacha_Cut2", 0, 0f);

			skyObjRedraw ();

			//SE再生
			SingletonMonoBehaviour<SoundManager>.Instance.Play (Sound.Main.Se_Eff_Gacha_Fly);
		}

		// スキップボタン
		public void SkipBtPush ()
		{
			
			if( isTestPlay == false ) {
				ValbeTec.StaticUnityLoggerT<Debug>.Log ("Skip_キャラ獲得画面へ");
				object[] parameters = null;
				parameters = new object[]{ MyController.gachaExecRes };
				// networkCheck only looks at reachability. When it fails, a popup appears and no
				// page change happens; otherwise more than one unit goes to the multiple result
				// page.
				if ( networkCheck () ) {
					if (getUnitNum > 1) {
						SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "GachaScene", "GachaMultipleResultPage", parameters, LoadingWindow.LoadEffectType.FullScreenLoading);
					} else {
						SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "GachaScene", "GachaSingleResultPage", parameters, LoadingWindow.LoadEffectType.FullScreenLoading);
					}
				} else {
					AppUtilty.OpenNetWorkErrorPopup ("通信エラー", "通信エラーが発生しました。ガチャ結果は獲得・消費履歴を確認ください。");
				}
			}
			
		}

		private void loadingDispCtr (bool isDisp)
		{
			dummyLoadingRect.SetActive ( isDisp );
		}
        // ========================================================================================================
        // Display
        // ========================================================================================================
        // TapOnWork
        private void displayTapWork ()
		{
			if (isLoadFix) {
				if (nowScene == SceneIds.Shot) {
					// The first press records where the tap started and plays the pull sound;
					// later presses are ignored because isTap stays true.
					if (Input.GetMouseButtonDown (0)) {
						if (isTap == false) {
							isTap = true;
							tapStartPos = Input.mousePosition;

							//SE再生
							SingletonMonoBehaviour<SoundManager>.Instance.Play (Sound.Main.Se_Eff_Gacha_Pull);
						}
					}

					// A release only counts after a drag has been detected; it plays the release
					// clip and shows stage 2 of the drag effect.
					if (Input.GetMouseButtonUp (0)) {
						if (isTap) {
							if (isDrag) {
								if (isRelease == false) {
									isRelease = true;
									cut1Animator.Play ("UnitGacha_Cut1_3release", 0, 0f);
									dragAnimeEffectCtr (2);

									//SE再生
									SingletonMonoBehaviour<SoundManager>.Instance.Play (Sound.Main.Se_Eff_Gacha_Release);
								}
							}
						}
					}

					if (isTap) {
						if (isDrag == false) {
							Vector3 nowTap = Input.mousePosition;
							if (nowTap.y < tapStartPos.y) {
								// Mouse y grows upward, so a falling y is a downward drag. It must
								// travel at least 1% of screen height: on a 1920-pixel screen that
								// is 19.2 pixels before the hold clip and stage 1 effect start.
								if (Mathf.Abs (tapStartPos.y - nowTap.y) >= Screen.height / 100f) {
									isDrag = true;
									cut1Animator.Play ("UnitGacha_Cut1_2hold", 0, 0f);
									dragAnimeEffectCtr (1);
								}
							}
						}
					}
				}
			}
		}

		private void dragObjRedrawFirst ()
		{
			bool isNormal = true;
			// Diamond and ticket draws with animationID 54 or more use the alternate object; medal
			// draws always count as normal.
			if( nowGachaType != GachaTypes.Medal && animationID >= 54 ) {
				isNormal = false;
			}
            
			dragObjRedraw ( nowGachaType, isNormal );
		}

		// dragObj
		private void dragObjRedraw (GachaTypes gType, bool isNormal = true)
		{
			// dragObjs needs five entries: 0 and 1 are diamond normal and alternate, 2 and 3 are
			// ticket normal and alternate, and 4 is medal.
			if (gType == GachaTypes.Daiamond) {
				if (isNormal) {
					nowDragObj = dragObjs [0];
				} else {
					nowDragObj = dragObjs [1];
				}
			} else if (gType == GachaTypes.Ticket) {
				if (isNormal) {
					nowDragObj = dragObjs [2];
				} else {
					nowDragObj = dragObjs [3];
				}
            } else if( gType == GachaTypes.Medal ) {
                nowDragObj = dragObjs[4];
            }

			for (int i = 0; i < dragObjs.Length; i++) {
				dragObjs [i].SetActive (false);
			}
			nowDragObj.SetActive (true);
		}

		// dragObjEff
		private void dragAnimeEffectCtr (int trgEff = 0)
		{
			// すべて非表示
			for (int i = 0; i < dragObjEff.Length; i++) {
				dragObjEff [i].SetActive (false);
			}

			// The index is the stage times 2, plus 1 for the alternate look. For example, a hold
			// (stage 1) on a diamond draw with animationID 55 shows dragObjEff[3], so six entries
			// are needed.
			int getTrg = 2 * trgEff;		// 0:開始,1:ホールド中,2:リフト中
			bool isNormal = true;
			if( nowGachaType != GachaTypes.Medal && animationID >= 54 ) {
				isNormal = false;
			}

			if( isNormal == false ) {
				getTrg += 1;
			}

            dragObjEff[getTrg].SetActive(true);
		}

		/// dragObjBure
		private void dragObjBureWork ()
		{
			if (isDragBure) {
				float buresa = 10f;
				// Each frame the object is pulled toward a new random offset within ±10 on x and
				// y; z is set to 0.
				Vector3 setPos = new Vector3 (Random.Range (-buresa, buresa), Random.Range (-buresa, buresa), 0f);
				// t is deltaTime / 0.05, about 0.33 at 60 fps; Vector3.Lerp clamps it to 1, so at
				// 20 fps or slower the object jumps straight to the offset.
				Vector3 setLerpPos = Vector3.Lerp (nowDragObj.transform.localPosition, setPos, (Time.deltaTime / 0.05f));
				nowDragObj.transform.localPosition = setLerpPos;

			}
		}
		public void dragObjBureWorkCtr (bool isFlg = false)
		{
			isDragBure = isFlg;
			if (isFlg == false) {
				// Stopping the shake puts the object back at the local origin.
				nowDragObj.transform.localPosition = Vector3.zero;
			}

		}

		// dragFukidasi
		public void FukidasiStart ()
		{
        }

        private IEnumerator dragFukidasiAnimation (float waitTime = 0f)
		{
			int cnt = 0;

			while (cnt < dragFukidasi.Length) {
				dragFukidasi [cnt].SetActive (true);
                string setStr = string.Empty;
				if (Random.Range (0, 2) < 1) {
					setStr = "行け！";
				} else {
                    setStr = "離せ！";
                }
				dragFukidasiText[cnt].text = setStr;

				cnt++;
				yield return new WaitForSeconds (0.1f);
			}
		}

		// moveObj
		private void skyObjRedraw ()
		{
			// moveObjs uses the same index layout as dragObjs: 0 and 1 for diamond, 2 and 3 for
			// ticket, and 4 for medal, with the alternate chosen by animationID 54 or more.
			if (nowGachaType == GachaTypes.Daiamond) {
				nowDragObj = moveObjs [0];
				if (animationID >= 54) {
					nowDragObj = moveObjs [1];
				}
			} else if (nowGachaType == GachaTypes.Ticket) {
				nowDragObj = moveObjs [2];
				if (animationID >= 54) {
					nowDragObj = moveObjs [3];
				}
            } else if( nowGachaType == GachaTypes.Medal ) {
                nowDragObj = moveObjs[4];
            }

			for (int i = 0; i < moveObjs.Length; i++) {
				moveObjs [i].SetActive (false);
			}
			nowDragObj.SetActive (true);
		}

		public void SkyObjChange ()
		{
			// Only patterns 52 and 53 change mid-flight. Diamond and ticket swap to the alternate
			// sky object with an effect and a sound, while the zoom also runs for medal draws.
			if (animationID == 52 || animationID == 53) {
				if (nowGachaType == GachaTypes.Daiamond) {
					moveObjs [0].SetActive (false);
					moveObjs [1].SetActive (true);
					nowDragObj = moveObjs [1];
				} else if (nowGachaType == GachaTypes.Ticket) {
					moveObjs [2].SetActive (false);
					moveObjs [3].SetActive (true);
					nowDragObj = moveObjs [3];
				}

                if( nowGachaType != GachaTypes.Medal ) {  
				    effChange.SetActive (true);
				    //SE再生
				    SingletonMonoBehaviour<SoundManager>.Instance.Play (Sound.Main.Se_Eff_Gacha_Change);
                }

				CameraAnimeZoom ();
			}
		}

		public void AppearUFO ()
		{
            if (nowGachaType != GachaTypes.Medal)
            {
                // The UFO only appears for these four patterns, and never on medal draws.
                if (animationID == 42 || animationID == 51 || animationID == 53 || animationID == 55)
                {
                    effUFO.SetActive(true);
                    //SE再生
                    SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Eff_Gacha_Ufo);
                }
            }
        }

		public void BombAppears ()
		{
			// One unit uses bombObjs[0]; any other count uses bombObjs[1].
			if (getUnitNum == 1) {
				bombObjs [0].SetActive (true);
			} else {
				bombObjs [1].SetActive (true);
			}

			//SE再生
			SingletonMonoBehaviour<SoundManager>.Instance.Play (Sound.Main.Se_Eff_Gacha_Impact);
			GabureStart ();
		}

		// シーンチェンジ
		public void SceneChangeUnitGet ()
		{
			// Same network rule as the skip button, but always to the unit get animation page
			// behind a white mask.
			if( isTestPlay == false ) {
				object[] parameters = null;
				parameters = new object[]{ MyController.gachaExecRes };
				if (networkCheck ()) {
					ValbeTec.StaticUnityLoggerT<Debug>.Log ("シーン遷移_ユニット獲得結果へ");

					SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "UnitGet/UnitGetAnimeScene", "GetAnimePage", parameters, LoadingWindow.LoadEffectType.FullScreenWhiteMask);
				} else {
					AppUtilty.OpenNetWorkErrorPopup ("通信エラー", "通信エラーが発生しました。ガチャ結果は獲得・消費履歴を確認ください。");
				}
			}
		}

		// 接続状態判定
		private bool networkCheck ()
		{
			bool result = true;
			// Only NotReachable counts as offline; any other reachability passes.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				result = false;
			}
			return result;
		}

		// 演出
		public void GabureStart ()
		{
			// The shake starts 0.1 seconds after the bomb.
			StartCoroutine (GabureWork (0.1f));
		}

		private IEnumerator GabureWork (float waitTime = 0f)
		{
			yield return new WaitForSeconds (waitTime);

			// For about 0.6 seconds the target is pulled each frame toward a random x and y within
			// ±100, keeping its z, then snapped to the origin.
			float gabureTime = 0.6f;
			float passTime = 0f;
			while (passTime < gabureTime) {
				passTime += Time.deltaTime;
				float addPt = 100f;
				Vector3 setPos = new Vector3 (Random.Range (-addPt, addPt), Random.Range (-addPt, addPt), gabureTrg.transform.localPosition.z);
				Vector3 setLerpPos = Vector3.Lerp (gabureTrg.transform.localPosition, setPos, (Time.deltaTime / 0.05f));
				gabureTrg.transform.localPosition = setLerpPos;

				yield return null;
			}
			gabureTrg.transform.localPosition = Vector3.zero;
		}

		// カメラズーム
		public void CameraAnimeZoom ()
		{
			// Zooms toward zoomSetZ and, 0.3 seconds later, starts a second zoom back to z 0; both
			// coroutines can run at once, each pushing the targets toward its own goal.
			StartCoroutine (CameraAnimeZoomWork (zoomSetZ));
			StartCoroutine (WaiteAction (0.3f, () => {
				StartCoroutine (CameraAnimeZoomWork (0f));
			}));
		}

		private IEnumerator CameraAnimeZoomWork (float goalPosZ)
		{

			// Each step moves half the remaining distance times deltaTime times zoomAdjust. For
			// example, from z 0 toward -500 with deltaTime 0.016 and zoomAdjust 10, the step is
			// -40. zoomAdjust must be positive or the loop below never ends.
			float movePt = (goalPosZ - zoomTrg [0].transform.localPosition.z) * 0.5f * Time.deltaTime * zoomAdjust;
			for (int i = 0; i < zoomTrg.Length; i++) {
				zoomTrg [i].transform.localPosition = new Vector3 (zoomTrg [i].transform.localPosition.x, zoomTrg [i].transform.localPosition.y, zoomTrg [i].transform.localPosition.z + movePt);
			}

			// Distance is measured on zoomTrg[0] only; every target moves by that same step.
			// Within 50 units, each one is snapped to the goal z.
			float dis = Mathf.Abs (goalPosZ - zoomTrg [0].transform.localPosition.z);
			while (dis > 50f) {
				movePt = (goalPosZ - zoomTrg [0].transform.localPosition.z) * 0.5f * Time.deltaTime * zoomAdjust;
				for (int i = 0; i < zoomTrg.Length; i++) {
					zoomTrg [i].transform.localPosition = new Vector3 (zoomTrg [i].transform.localPosition.x, zoomTrg [i].transform.localPosition.y, zoomTrg [i].transform.localPosition.z + movePt);
				}
				dis = Mathf.Abs (goalPosZ - zoomTrg [0].transform.localPosition.z);

				yield return null;
			}
			for (int i = 0; i < zoomTrg.Length; i++) {
				zoomTrg [i].transform.localPosition = new Vector3 (zoomTrg [i].transform.localPosition.x, zoomTrg [i].transform.localPosition.y, goalPosZ);
			}
		}

		/// <summary>
		/// Runs the callback once after waitTime seconds.
		/// </summary>
		private IEnumerator WaiteAction (float waitTime, System.Action action)
		{
			yield return new WaitForSeconds (waitTime);

			action ();
		}
	}
}
