/*
 * Plays the one-by-one reveal of objects obtained from a gacha pull or an evolution. Init runs at
 * Start: it shows a loading cover, pauses the Animator and saves the star positions.
 * AnimationInitStart copies the controller's response into parallel per-entry arrays, and
 * LoadGetCharaImg loads their images and starts one model load per entry with a model. When every
 * expected model is ready, unitGetAnimationStart clamps the rarities and GetAnimeRedraw shows the
 * entry at nowCnt. A tap after the one-second timer advances nowCnt, and after the last entry the
 * next page opens. Animator events call the AnimeEvent and SePlay methods, which read the same
 * arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;
using Lorroren.ResourceManager;

namespace Ralvizo
{
	public class UnitGetManager : MonoBehaviour
	{
		/// <summary>
		/// AnimationDataLoad and goNextScene read the responses stored on this controller, so Show
		/// must store one before AnimationInitStart runs.
		/// </summary>
		public UnitGetAnimeController MyController;

		#region unitGetAnime
		/// <summary>
		/// Holds the Animator that Init fetches and pauses, and that GetAnimeRedraw restarts for
		/// each entry.
		/// </summary>
		[SerializeField]
		//アニメ　始点となるオブジェクト
		private GameObject MainContent;
		//キャラ毎アニメ再生位置
		[SerializeField]
		private int nowCnt;
		//総獲得キャラ
		[SerializeField]
		private int getUnitNum;

		/// <summary>
		/// timer_getUnitAnimeEnd sets this one second after an entry is drawn, and DisplayBtTap
		/// clears it on each advance, so taps made earlier are ignored.
		/// </summary>
		[SerializeField]
		//アニメ中の入力を受け付けるか
		private bool isUnitDispAnimeEnd;

		/// <summary>
		/// Becomes true half a second after the star animation starts and is cleared on each
		/// advance; SePlayStarAppear plays star sounds only while it is true.
		/// </summary>
		public bool isRareStarDisp;

		/// <summary>
		/// Holds the looping ripple-sound coroutine so displayReset can stop it before the next
		/// entry is drawn.
		/// </summary>
		IEnumerator			charaBackFlareSeCoroutine;

		/// <summary>
		/// Covers the screen from Init until unitGetAnimationStart hides it, which is while
		/// resources load.
		/// </summary>
		[SerializeField]
		//ダミーのロード画面用
		private GameObject dummyLoadingRect;

		[SerializeField]
		//キャラ名
		private Text textCharaName;
		[SerializeField]
		//キャラ絵
		private Image imgChara;
		[SerializeField]
		//New!!表示
		private GameObject objNewIcon;

		[SerializeField]
		//キャラモデルのインスタンス生成親
		private GameObject trgModelParent;
		[SerializeField]
		//生成したモデルを入れておく
		private GameObject createCharaModel;

		[SerializeField]
		//背景
		private Image imgBg;
		//レア度の文言表示
		[SerializeField]
		private Image imgRareTextBg;
		//レア度の星
		[SerializeField]
		private List<Image> imgRareStar;
		//レア度の星　出現エフェクト
		[SerializeField]
		private List<ParticleSystem> effRareStarAppear;

		[SerializeField]
		//レア度毎の表現　背景
		private List<Sprite> bgImg;

		[SerializeField]
		private GameObject rareStarAll;
		[SerializeField]
		//所持アイテム　レア度
		private GameObject rareStarAll_item;

		//ガチャアニメ
		[SerializeField]
		private Animator aniUnitGetAll;
		#endregion
		#region gachaData
		/// <summary>
		/// Keyed by the full file paths built in LoadGetCharaImg, and the sprite loop looks the
		/// textures up with those same strings.
		/// </summary>
		[SerializeField]
		private IDictionary<string, Texture2D> getCharaImgTexture;
		/// <summary>
		/// Counts the model loads expected. LoadGetCharaModel compares its finished count with this
		/// value before it starts the animation.
		/// </summary>
		[SerializeField]
		private int modelCnt;//キャラが3Dモデル持ちなら加算
		/// <summary>
		/// Counts finished model loads; isLoadEndCharaModel makes the start call happen once, even
		/// if more loads finish after the threshold.
		/// </summary>
		private int loadEndCharaModel;
		//3Dモデル読み込み完了フラグ
		private bool isLoadEndCharaModel;
		#endregion

		#region sceneParentMaker
		/// <summary>
		/// Init saves these objects' scene positions into objRareStarPos, and
		/// AnimeEvent_rareStarDisp later moves them to saved slots chosen by the maximum rarity.
		/// </summary>
		[SerializeField]
		private GameObject[] objRareStar = new GameObject[1];
		[SerializeField]
		private Vector3[] objRareStarPos = new Vector3[1];
		//星のUI部分
		[SerializeField]
		private Sprite[] imgRareStarPattern = new Sprite[1];

		/// <summary>
		/// Init records the positions of the item stars into objRareStarPos_item in the same way as
		/// the unit stars.
		/// </summary>
		[SerializeField]
		//アイテム獲得時の星
		private Image[] imgRareStar_item = new Image[1];
		[SerializeField]
		private Vector3[] objRareStarPos_item = new Vector3[1];

		#endregion
		#region rrareTextBg
		//レア度毎の表現　エフェクト
		[SerializeField]
		private GameObject[] effBgLight = new GameObject[1];
		/// <summary>
		/// Switched in parallel with effBgLight by the slot chosen in GetAnimeRedraw.
		/// </summary>
		[SerializeField]
		private GameObject[] effBgFlare = new GameObject[1];
		#endregion
		#region bgChara
		//レア度毎の表現　キャラクターの文言
		[SerializeField]
		private GameObject[] objRareText = new GameObject[1];
		#endregion

		/// <summary>
		/// Filled in path order by LoadGetCharaImg, so index i matches entry i of the per-entry
		/// arrays.
		/// </summary>
		[SerializeField]
		//外部参照用　キャラ絵
		public List<Sprite> readyGetCharaImgs = new List<Sprite> ();
		/// <summary>
		/// Receives each model instance in the order its load finishes, which can differ from entry
		/// order; per-entry lookups use getCharaModles instead.
		/// </summary>
		[SerializeField]
		//外部参照用　キャラモデル
		public List<GameObject> readyGetCharaModel = new List<GameObject> ();
		/// <summary>
		/// Filled from bgImg in Init. GetAnimeRedraw uses index 0 for items and the rarity minus 2
		/// for units.
		/// </summary>
		[SerializeField]
		//外部参照用　背景画像
		public List<Sprite> readyBgImgs = new List<Sprite> ();

		//キャラ種類　キャラorアイテム
		[SerializeField]
		private int[] getObjType = new int[1];
		//レア度
		[SerializeField]
		private int[] rareData = new int[1];
		/// <summary>
		/// unitGetAnimationStart raises this value to at least the clamped rarity and caps it at 6;
		/// it sets how many star slots are shown.
		/// </summary>
		[SerializeField]
		private int[] rareMaxData = new int[1];
		[SerializeField]
		private string[] getCharaName = new string[1];
		/// <summary>
		/// A value of 1 shows the New icon and plays its sound, and 0 hides the icon; any other
		/// value leaves the icon as it was.
		/// </summary>
		[SerializeField]
		private int[] isNew = new int[1];
		/// <summary>
		/// AnimationDataLoad appends one ID per entry, and LoadGetCharaImg reads getObjType at the
		/// same indices.
		/// </summary>
		[SerializeField]
		//キャラの絵画像ファイル参照用ID
		private List<string> getCharaIDs = new List<string> ();
		/// <summary>
		/// An empty string marks an entry with no model. LoadGetCharaImg parses every non-empty
		/// value with int.Parse, so these IDs must be numeric.
		/// </summary>
		[SerializeField]
		//キャラのモデル画像ファイル参照用ID
		private List<string> getCharaIDs3D = new List<string> ();

		[SerializeField]
		//[テスト作業用]設置してあるテクスチャをそのまま使って、アニメを作る
		private Texture2D[] getCharaImages = new Texture2D[1];
		[SerializeField]
		//[テスト作業用]設置してあるモデルをそのまま使って、アニメを作る
		private GameObject[] getCharaModles = new GameObject[1];
		/// <summary>
		/// When true, Init plays from the inspector arrays after 1.5 seconds, AnimationInitStart
		/// loads nothing, GetAnimeRedraw keeps the current sprite and goNextScene switches no page.
		/// </summary>
		[SerializeField]
		//テスト再生するか
		private bool isTestPlay = true;
		//アニメタイプ　ガチャならtrue　進化ならfalse
		public bool isAnimeTypeGacha = true;
		/// <summary>
		/// When false, no models are loaded or shown, and LoadGetCharaImg starts the animation as
		/// soon as the images are ready.
		/// </summary>
		[SerializeField]
		//3Dモデル出すかどうか
		private bool is3dModelDisp = true;
		#region Unity Lifecycle
		// Use this for initialization
		void Start ()
		{
			Init ();
		}

		void Update ()
		{
			// Polls for a tap every frame, so a press anywhere on screen can advance the reveal.
			tapWork ();
		}
		#endregion

		#region UnitGetAnme
		/// <summary>
		/// 初期化
		/// </summary>
		private void Init ()
		{
			//ローディング挟むならダミー稼働
			var img = dummyLoadingRect.GetComponent<Image> ();
			// Makes the cover image fully opaque white before it is shown.
			img.color = new UnityEngine.Color (1f, 1f, 1f, 1f);
			loadingDispCtr (true);
			SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_Before);
			//ガチャアニメ
			aniUnitGetAll = MainContent.GetComponent<Animator> ();
			//一旦停止
			aniUnitGetAll.speed = 0;


			// Both star groups stay hidden until the animation events turn them on.
			rareStarAll.SetActive (false);
			rareStarAll_item.SetActive (false);

			//初期位置を保存しておく(動的に移動させたいため)
			objRareStarPos = new Vector3[objRareStar.Length];
			for (var i = 0; i < objRareStar.Length; i++) {
				// These positions must be saved before anything moves the stars, because the
				// display methods later index them as fixed slots.
				objRareStarPos [i] = objRareStar [i].transform.localPosition;
			}

			//アイテム用も同様
			objRareStarPos_item = new Vector3[imgRareStar_item.Length];
			for (var i = 0; i < imgRareStar_item.Length; i++) {
				objRareStarPos_item [i] = imgRareStar_item [i].transform.localPosition;
			}
			//背景画像を事前にリストに入れておく
			for (var i = 0; i < bgImg.Count; i++) {
				// readyBgImgs grows on each Init call.
				readyBgImgs.Add (bgImg [i]);
			}

			// Test play starts from the serialized arrays and skips the response-driven load.
			if (isTestPlay) {
				StartCoroutine (firstWait (1.5f));
				return;
			}

		}

		/// <summary>
		/// ガチャスタート
		/// </summary>
		public void AnimationInitStart ()
		{
			if (!isTestPlay) {
				// Outside test play, this is the path that starts a real reveal.
				AnimationDataLoad ();
			}

		}
		#region 整形処理
		/// <summary>
		/// ガチャパラメータ配列の整形
		/// </summary>
		private void AnimationDataLoad ()
		{
			if (isAnimeTypeGacha) {
				// getUnitNum and all the per-entry arrays are sized from the number of returned
				// objects, so every index stays parallel.
				getUnitNum = MyController.gachaExecRes.objectInfo.Length;
				getObjType = new int[getUnitNum];
				rareData = new int[getUnitNum];
				rareMaxData = new int[getUnitNum];
				getCharaName = new string[getUnitNum];
				isNew = new int[getUnitNum];
				getCharaModles = new GameObject[getUnitNum];
				for (int i = 0; i < MyController.gachaExecRes.objectInfo.Length; i++) {
					getObjType [i] = MyController.gachaExecRes.objectInfo [i].objectType;
					int rarity = MyController.gachaExecRes.objectInfo [i].rarity;
					//50だったら5みたいな
					rareData [i] = rarity / 10;
					// Max rarity uses the same division by ten, which truncates: 45 becomes 4.
					int maxRarity = MyController.gachaExecRes.objectInfo [i].maxRarity;
					rareMaxData [i] = maxRarity / 10;
					getCharaName [i] = MyController.gachaExecRes.objectInfo [i].objectName;
					isNew [i] = MyController.gachaExecRes.objectInfo [i].isNew;
					var str = MyController.gachaExecRes.objectInfo [i].img;
					getCharaIDs.Add (str);
					//モデルの有無判定ここから
					str = "";
					// Only unit entries count toward modelCnt, and only their img3d is kept.
					if (getObjType [i] == GachaCode.UnitType) {
						str = MyController.gachaExecRes.objectInfo [i].img3d;
						modelCnt++;
					}
					getCharaIDs3D.Add (str);
					//モデルの有無判定ここまで
				}
			}
			else {
				//進化
				getUnitNum = 1;
				// An evolution reveals one unit, so each array gets a single slot.
				getObjType = new int[getUnitNum];
				rareData = new int[getUnitNum];
				rareMaxData = new int[getUnitNum];
				getCharaName = new string[getUnitNum];
				isNew = new int[getUnitNum];
				//本体整形
				getObjType [0] = GachaCode.UnitType;
				// The evolved unit's rarity is scaled the same way as gacha rarities.
				var rarity = MyController.unitEvolutionRes.afterUnitEvolution.rarity;
				rareData [0] = rarity / 10;
				var maxRarity = MyController.unitEvolutionRes.afterUnitEvolution.maxRarity;
				rareMaxData [0] = maxRarity / 10;
				getCharaName [0] = MyController.unitEvolutionRes.afterUnitEvolution.name;
				// An evolution result never shows the New icon.
				isNew [0] = 0;

				getCharaModles = new GameObject[getUnitNum];
				var str = MyController.unitEvolutionRes.afterUnitEvolution.image;
				getCharaIDs.Add (str);
				// The image ID also serves as the model ID, so it must parse as an integer in
				// LoadGetCharaImg.
				getCharaIDs3D.Add (str);
				// This evolution entry always counts toward modelCnt.
				modelCnt++;
			}
			//load開始
			StartCoroutine ("LoadGetCharaImg");
		}
		#endregion
		#region Load関連
		/// <summary>
		/// ガチャで獲得したキャラの画像リソースを読み込む
		/// </summary>
		private IEnumerator LoadGetCharaImg ()
		{
			// Full resource paths, one per entry, in entry order.
			var _getCharaImg = new List<string> ();
			for (int i = 0; i < getCharaIDs.Count; i++) {
				// Types other than unit or item keep an empty path.
				string _fileName = string.Empty;
				if (getObjType [i] == GachaCode.UnitType) {
					_fileName = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitStandImagePath + getCharaIDs [i] + ".png";
				} else if (getObjType [i] == GachaCode.ItemType) {
					_fileName = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemBigIconImagePath + getCharaIDs [i] + ".png";
				}
				_getCharaImg.Add (_fileName);
			}
			// Loads every path in one coroutine, then keeps the textures keyed by path in
			// getCharaImgTexture.
			using (var loader = new TextureLoader (_getCharaImg)) {
				yield return StartCoroutine (loader);
				getCharaImgTexture = loader.DetachContents ();
			}

			for (int i = 0; i < _getCharaImg.Count; i++) {
				string fileName = _getCharaImg [i];
				// Each sprite covers the whole texture with a bottom-left pivot.
				Sprite newSprite = Sprite.Create (getCharaImgTexture [fileName], new Rect (0f, 0f, (float)getCharaImgTexture [fileName].width, (float)getCharaImgTexture [fileName].height), Vector2.zero);
				readyGetCharaImgs.Add (newSprite);
			}
			//キャラモデルの読み込み開始
			bool _isModel = false;
			// Each model load runs as its own coroutine, so the loads finish in any order.
			if (is3dModelDisp) {
				for (int i = 0; i < getCharaIDs.Count; i++) {
					if (getCharaIDs3D [i] != string.Empty) {
						_isModel = true;
						// The entry index is passed along so the model lands at the matching slot
						// in getCharaModles.
						int _setCharaID = int.Parse (getCharaIDs3D [i]);
						//キャラモデルの読み込み開始
						StartCoroutine (LoadGetCharaModel (_setCharaID, i));
					}
				}
			}
			// With no model to wait for, the animation starts here instead of in
			// LoadGetCharaModel.
			if (!_isModel) {
				//モデルがなければそのまま開始
				unitGetAnimationStart ();
			}

		}

		/// <summary>
		/// ガチャで獲得したキャラのプレハブを読み込む
		/// </summary>
		/// <returns>The get chara model.</returns>
		/// <param name="charaID">Chara I.</param>
		/// <param name="arrayIndex">Array index.</param>
		private IEnumerator LoadGetCharaModel (int charaID, int arrayIndex)
		{
			// The bundle path is built from the numeric model ID, and the asset inside it is named
			// after the same ID.
			using (LoadAssetBundleOperation assetBundlerLoader = AssetBundleManager.CreateLoadAssetBundleOperation (string.Concat ("prefabs/model/battle/character/", charaID, "/", charaID, "_model"), true)) {
				yield return StartCoroutine (assetBundlerLoader);
				using (var assetLoader = assetBundlerLoader.CreateAssetLoader ()) {
					var request = assetLoader.LoadAssetAsync (string.Concat (charaID, "_model"));
					yield return StartCoroutine (request);
					var _loadUnitModel = request.asset as GameObject;
					// The instance is parented and reset to the local origin, then kept inactive
					// until GetAnimeRedraw shows it for its entry.
					GameObject _model = GameObject.Instantiate (_loadUnitModel);
					_model.transform.parent = trgModelParent.transform;
					_model.transform.localPosition = Vector3.zero;
					_model.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
					_model.transform.localRotation = Quaternion.identity;
					_model.SetActive (false);

					readyGetCharaModel.Add (_model);

					// Storing by arrayIndex keeps entry order even though the loads complete out
					// of order.
					getCharaModles [arrayIndex] = _model;
					//全モデル読み込み完了でアニメ開始
					if (!isLoadEndCharaModel) {
						loadEndCharaModel++;
						// Example: two unit entries make modelCnt 2, so the second completion
						// starts the animation.
						if (loadEndCharaModel >= modelCnt) {
							isLoadEndCharaModel = true;
							unitGetAnimationStart ();
						}
					}
				}
			}

		}
		#endregion
		/// <summary>
		/// テスト再生用の待機
		/// </summary>
		/// <returns>The wait.</returns>
		/// <param name="waitTime">Wait time.</param>
		private IEnumerator firstWait (float waitTime = 0f)
		{
			// Waits so the scene can settle before the test reveal starts.
			yield return new WaitForSeconds (waitTime);
			//アニメに必要な情報を取得する過程
			for (int i = 0; i < rareData.Length; i++) {

				//キャラモデルの生成
				if (is3dModelDisp) {
					// Test mode clones the inspector models, but GetAnimeRedraw shows the
					// getCharaModles prefab references themselves.
					GameObject _model = Instantiate (getCharaModles [i], Vector3.zero, Quaternion.identity);
					_model.transform.parent = trgModelParent.transform;
					_model.transform.localPosition = Vector3.zero;
					_model.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
					_model.transform.localRotation = Quaternion.identity;
					_model.SetActive (false);
					//とりあえず　ガチャと合わせてリストに入れておこう。
					readyGetCharaModel.Add (_model);

				}

			}
			//アニメ始めるよ！
			unitGetAnimationStart ();
		}
		#region サブ処理
		/// <summary>
		/// ガチャアニメ開始前の整形
		/// アニメ再生
		/// </summary>
		private void unitGetAnimationStart ()
		{
			//獲得予定キャラ数を定義	
			getUnitNum = rareData.Length;

			//レアリティ調整
			for (int i = 0; i < rareData.Length; i++) {
				// Units are clamped to 3..6 and items to 0..6. The max is raised to at least the
				// rarity and capped at 6: a unit with rarity 2 and max 1 becomes 3 and 3.
				if (getObjType [i] == GachaCode.UnitType) {
					//キャラなら3～6
					if (rareData [i] > 6) {
						rareData [i] = 6;
					}
					if (rareData [i] < 3) {
						rareData [i] = 3;
					}
				} else if (getObjType [i] == GachaCode.ItemType) {
					//アイテムなら0～6
					if (rareData [i] > 6) {
						rareData [i] = 6;
					}
					if (rareData [i] < 0) {
						rareData [i] = 0;
					}
				}
				//最大レア度がレア度より小さい場合は上書き
				if (rareMaxData [i] < rareData [i]) {
					rareMaxData [i] = rareData [i];
				}
				if (rareMaxData [i] > 6) {
					rareMaxData [i] = 6;
				}
			}
			// Removes the loading cover once the data is ready.
			loadingDispCtr (false);
			GetAnimeRedraw ();
		}

		/// <summary>
		/// ガチャアニメを行う
		/// </summary>
		private void GetAnimeRedraw ()
		{
			if (!isTestPlay) {
				imgChara.sprite = readyGetCharaImgs [nowCnt];
			}
			// Only unit entries show a model; createCharaModel remembers it so displayReset can
			// destroy it.
			if (getObjType [nowCnt] == GachaCode.UnitType && is3dModelDisp) {
				createCharaModel = getCharaModles [nowCnt];
				createCharaModel.SetActive (true);
			}
			textCharaName.text = "" + getCharaName [nowCnt];
			if (isNew [nowCnt] == 1) {
				objNewIcon.SetActive (true);
			} else if (isNew [nowCnt] == 0) {
				objNewIcon.SetActive (false);
			}

			//レアリティ格納
			var _rareNum = rareData [nowCnt];
			// Unit rarities 3..6 map to effect slots 0..3 and items use slot 4. A slot past the
			// array length leaves all effects off.
			var _setBg = rareData [nowCnt] - 3;
			if (getObjType [nowCnt] == GachaCode.ItemType) {
				_setBg = 4;
			}

			//背景エフェクトのオンオフ切り替え
			for (int i = 0; i < effBgLight.Length; i++) {
				if (i == _setBg) {
					effBgLight [i].SetActive (true);
				} else {
					effBgLight [i].SetActive (false);
				}
			}
			for (int i = 0; i < effBgFlare.Length; i++) {
				if (i == _setBg) {
					effBgFlare [i].SetActive (true);
				} else {
					effBgFlare [i].SetActive (false);
				}
			}

			int _setRareText = 0;
			if (getObjType [nowCnt] == GachaCode.UnitType) {
				// Example: a unit of rarity 5 uses background 3, while items keep background 0.
				_setRareText = _rareNum - 3 + 1;
			}
			//レア度毎の背景画像に変更する
			imgBg.sprite = readyBgImgs [_setRareText];
			// Resumes the Animator that Init paused.
			aniUnitGetAll.speed = 1;
			if (getObjType [nowCnt] == GachaCode.UnitType) {
				// Restarts the state from its first frame for every entry. Only rarities 3 to 5
				// have an appear sound, so rarity 6 plays none here.
				aniUnitGetAll.Play ("appear_chara", 0, 0);
				//レア度毎のSE
				switch (_rareNum) {
				case 3:
					SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_Appear3);
					break;
				case 4:
					SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_Appear4);
					break;
				case 5:
					SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_Appear5);
					break;
				}
			} else if (getObjType [nowCnt] == GachaCode.ItemType) {
				aniUnitGetAll.Play ("appear_item", 0, 0);
				SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_Appear3);
			}

			// Taps are accepted again one second after each entry starts.
			StartCoroutine (timer_getUnitAnimeEnd (1f));
		}

		private void loadingDispCtr (bool isDisp)
		{
			dummyLoadingRect.SetActive (isDisp);
		}
		/// <summary>
		/// スキップして次のシーンへ
		/// </summary>
		public void SkipBtPush ()
		{
			goNextScene ();
		}
		/// <summary>
		/// 次のシーン移動	
		/// ガチャなら、ガチャ結果画面へ、進化は進化完了画面へ
		/// </summary>
		private void goNextScene ()
		{
			// In test play, reaching the end of the reveal leaves this page open.
			if (!isTestPlay) {
				object[] param = null;

				if (isAnimeTypeGacha) {
					param = new object[]{ 
						MyController.gachaExecRes
					};
					//通信して結果が帰ってきた場合
					if (networkCheck ()) {
						//複数キャラなら複数結果画面へ
						if (getUnitNum > 1) {
							// More than one obtained object opens the multiple-result page, and
							// exactly one opens the single-result page.
							PageSwitcher.Instance.SwitchPage (CommonConst.GENERAL_PAGE_PATH + "GachaScene", "GachaMultipleResultPage", param, LoadingWindow.LoadEffectType.FullScreenLoading);
						} else {
							PageSwitcher.Instance.SwitchPage (CommonConst.GENERAL_PAGE_PATH + "GachaScene", "GachaSingleResultPage", param, LoadingWindow.LoadEffectType.FullScreenLoading);
						}
					} else {
						// With no connection, the error popup opens and the page stays.
						AppUtilty.OpenNetWorkErrorPopup ("通信エラー", "通信エラーが発生しました。ガチャ結果は獲得・消費履歴を確認ください。");
					}

				} else {
					param = new object[]{ 
						MyController.unitEvolutionRes
					};
					//進化完了画面へ
					PageSwitcher.Instance.SwitchPage (CommonConst.GENERAL_PAGE_PATH + "UnitScene", "UnitEvolutionPage", param, LoadingWindow.LoadEffectType.FullScreenLoading);
				}
			}

		}
		private bool networkCheck ()
		{
			bool isNetworkCheck = true;
			// Checks only the device's reachability state; no request is sent.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				isNetworkCheck = false;
			}
			return isNetworkCheck;
		}
		/// <summary>
		/// 画面タップ
		/// </summary>
		private void tapWork ()
		{
			if (Input.GetMouseButtonDown (0)) {
				// Button 0 also reports a primary touch, so a tap on screen and a direct call to
				// DisplayBtTap follow the same path.
				DisplayBtTap ();
			}
		}

		public void DisplayBtTap ()
		{
			ValbeTec.StaticUnityLoggerT<Debug>.Log ("画面をタップしました");
			// The guard ignores taps during an entry's animation and after nowCnt has passed the
			// last entry.
			if (isUnitDispAnimeEnd && nowCnt < rareData.Length) {
				nowCnt++;
				isUnitDispAnimeEnd = false;
				isRareStarDisp = false;

				// Shows the next entry while one remains; after the last entry, nowCnt equals
				// getUnitNum and the page moves on.
				if (nowCnt < getUnitNum) {
					ValbeTec.StaticUnityLoggerT<Debug>.Log ("次のキャラいきまーす！");
					displayReset ();
					GetAnimeRedraw ();
				} else {
					//全部獲得したよ～～次のシーンに行くよ
					ValbeTec.StaticUnityLoggerT<Debug>.Log ("全部獲得したので次のシーンに遷移しますー");
					goNextScene ();
				}
			}
		}

		/// <summary>
		/// 次のキャラ表示前に表示をリセット
		/// </summary>
		private void displayReset ()
		{
			//文言
			for (int i = 0; i < objRareText.Length; i++) {
				// Only the first three text objects are reset, with hide states for rarities 3 to
				// 5.
				if (i < 3) {
					string statusName = "rare" + (i + 3) + "_hide";
					objRareText [i].GetComponent<Animator> ().Play (statusName, 0, 0);
				}
			}
			//星アイテム
			rareStarAll.SetActive (false);
			rareStarAll_item.SetActive (false);
			//モデルを破棄する
			if (createCharaModel != null && is3dModelDisp) {
				// Destroys the shown instance, which is the model slot of the previous entry.
				Destroy (createCharaModel);
			}
			//背景エフェクト音を止める
			if (charaBackFlareSeCoroutine != null) {
				// Stops the ripple loop so it does not sound under the next entry.
				StopCoroutine (charaBackFlareSeCoroutine);
			}

		}
		#endregion
		#endregion

		#region AnimeEvent
		/// <summary>
		/// レア度文言表示
		/// </summary>
		public void AnimeEvent_rareStart ()
		{
			//文言表示
			//レア度　絵
			if (getObjType [nowCnt] == GachaCode.UnitType) {
				var _setrareNum = rareData [nowCnt];
				//今回は3～5点なので
				var statusName = string.Empty;
				statusName = "rare" + _setrareNum;

				// Rarity 3 uses text object 0, so the index depends on the 3..6 clamp in
				// unitGetAnimationStart.
				var textRareNum = objRareText [_setrareNum - 3].gameObject;

				textRareNum.GetComponent<Animator> ().Play (statusName, 0, 0);
				textRareNum.SetActive (true);
			}
		}
		/// <summary>
		/// レア度星アニメ
		/// </summary>
		public void AnimeEvent_rareStarAppear ()
		{
			//星を一旦非表示
			for (int i = 0; i < imgRareStar.Count; i++) {
				// objRareStar is indexed with imgRareStar's count, so both lists must be the same
				// length.
				objRareStar [i].SetActive (false);
			}

			rareStarAll.SetActive (true);
			rareStarAll.GetComponent<Animator> ().Play ("rareStar", 0, 0);
			// Star sounds are enabled half a second after the star animation starts.
			StartCoroutine (waitAnimation (0.5f, delegate {
				isRareStarDisp = true;
			}));
		}

		/// <summary>
		/// レア度星の表示
		/// </summary>
		public void AnimeEvent_rareStarDisp ()
		{
			var _setRareNum = nowCnt;
			// After the last tap nowCnt can equal the length, so this event handler uses the last
			// entry instead.
			if (_setRareNum >= rareData.Length) {
				_setRareNum = rareData.Length - 1;
			}

			var _rareNum = rareData [_setRareNum];
			for (int i = 0; i < imgRareStar.Count; i++) {
				//最大レア度を基準に表示を分ける
				if (i >= rareMaxData [_setRareNum]) {
					objRareStar [i].SetActive (false);
				} else {
					//表示位置を設定
					objRareStar [i].SetActive (true);
					// Uses the last saved positions: with a max of 4, the four stars take saved
					// slots 2 to 5.
					objRareStar [i].transform.localPosition = objRareStarPos [6 - rareMaxData [_setRareNum] + i];
				}

				if (i < _rareNum) {
					imgRareStar [i].color = new UnityEngine.Color (1f, 1f, 1f, 1f);
					// Every lit star uses the sprite for the entry's rarity, so rarity 5 uses
					// pattern 4.
					imgRareStar [i].sprite = imgRareStarPattern [_rareNum - 1];
					if (effRareStarAppear [i] != null) {
						effRareStarAppear [i].gameObject.SetActive (true);
					}

				} else {
					// Stars beyond the rarity stay in place but are made fully transparent.
					imgRareStar [i].color = new UnityEngine.Color (1f, 1f, 1f, 0f);
					if (effRareStarAppear [i] != null) {
						effRareStarAppear [i].gameObject.SetActive (false);
					}

				}
			}
		}

		/// <summary>
		/// レア度星の表示（所持アイテム表記用）
		/// </summary>
		public void AnimeEvent_rareStarItemAppear ()
		{
			var _setRareNum = nowCnt;
			if (_setRareNum >= rareData.Length) {
				_setRareNum = rareData.Length - 1;
			}

			if (getObjType [_setRareNum] == GachaCode.ItemType) {
				var _rareNum = rareData [_setRareNum];
				// Items of rarity 0 show no stars at all.
				if (_rareNum > 0) {
					rareStarAll_item.SetActive (true);
					for (int i = 0; i < imgRareStar_item.Length; i++) {
						if (i < _rareNum) {
							imgRareStar_item [i].gameObject.SetActive (true);
							imgRareStar_item [i].sprite = imgRareStarPattern [_rareNum - 1];
							// Same slot rule as the unit stars, but based on the item's rarity, so
							// rarity 2 uses slots 4 and 5.
							imgRareStar_item [i].transform.localPosition = objRareStarPos_item [(6 - rareData [_setRareNum]) + i];

						} else {
							imgRareStar_item [i].gameObject.SetActive (false);
						}
					}
				}
			}

		}

		/// <summary>
		/// 星が現れたタイミングで使う
		/// </summary>
		public void SePlayStarAppear ()
		{
			//レア度に合わせてSEを出力
			if (isRareStarDisp) {
				// Indexes with nowCnt without clamping it; sounds exist only for rarities 3 to 5.
				var _rareNum = rareData [nowCnt];
				switch (_rareNum) {
				case 3:
					SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_Star3);
					break;
				case 4:
					SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_Star4);
					break;
				case 5:
					SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_Star5);
					break;
				}
			}
		}

		/// <summary>
		/// 獲得したキャラが初獲得の場合New!!のSEを出力
		/// </summary>
		public void SePlayNew ()
		{
			var _setRareNum = nowCnt;
			if (_setRareNum >= rareData.Length) {
				_setRareNum = rareData.Length - 1;
			}

			if (isNew [_setRareNum] == 1) {
				SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_New);
			}
		}

		/// <summary>
		/// 背景のエフェクトの効果音（キャラとアイテム別）
		/// </summary>
		public void SePlayCharaBackFlare ()
		{
			var _setRareNum = nowCnt;
			if (_setRareNum >= rareData.Length) {
				_setRareNum = rareData.Length - 1;
			}

			//レア度に合わせてSEを出力
			if (getObjType [_setRareNum] == GachaCode.ItemType) {
				//アイテムの場合
				SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_FirstRipple3);
			} else if (getObjType [_setRareNum] == GachaCode.UnitType) {
				var _rareNum = rareData [_setRareNum];
				switch (_rareNum) {
				case 3:
					SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_FirstRipple3);
					break;
				case 4:
					SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_FirstRipple4);
					break;
				case 5:
					SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_FirstRipple5);
					break;
				}
			}
			//背景エフェクト音の繰り返し　停止させるために保持しておく
			charaBackFlareSeCoroutine = charaBackFlare (2f);
			StartCoroutine (charaBackFlareSeCoroutine);
		}
		/// <summary>
		/// 背景エフェクトの音出し
		/// </summary>
		/// <returns>The back flare.</returns>
		/// <param name="setTimer">Set timer.</param>
		private IEnumerator charaBackFlare (float setTimer = 2f)
		{
			bool flg = false;
			// flg is never set, so the ripple sound repeats every setTimer seconds until
			// StopCoroutine ends the loop.
			while (!flg) {
				yield return new WaitForSeconds (setTimer);
				SoundManager.Instance.Play (Sound.Main.Se_Eff_GetUnit_Ripple);
			}
		}
		#endregion
		#region UnitGetManager
		/// <summary>
		/// 指定時間後にガチャアニメ終了　タップ受け付け開始
		/// </summary>
		private IEnumerator timer_getUnitAnimeEnd (float waitTime = 0.2f)
		{
			yield return new WaitForSeconds (waitTime);

			// Opens tap handling once the delay has passed.
			getUnitAnimeEnd ();
		}
		/// <summary>
		/// ガチャアニメ終了　タップ受け付け開始
		/// </summary>
		private void getUnitAnimeEnd ()
		{
			isUnitDispAnimeEnd = true;

		}

		/// <summary>
		/// 指定時間後に処理を実行する
		/// </summary>
		/// <returns>The animation.</returns>
		/// <param name="waitTime">Wait time.</param>
		/// <param name="action">Action.</param>
		private IEnumerator waitAnimation (float waitTime, System.Action action)
		{
			yield return new WaitForSeconds (waitTime);
			// Runs the callback once, after the delay.
			action ();
		}
		#endregion

	}
}
