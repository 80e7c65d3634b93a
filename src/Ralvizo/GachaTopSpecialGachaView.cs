/*
 * Builds the special gacha panel. Initialize reads the special info from the server gacha data,
 * fills the banner and texts, and clears old 3D models. It then creates, in objNewUnit, one 2D
 * entry and one 3D model per pick-up unit, sets the affordability flags and builds the bonus
 * icons. Afterwards Update rotates through the pick-up units, showing one pair every lifeTime
 * seconds. The draw handlers open the draw confirmation when it can be paid and the currency
 * purchase confirmation when it cannot. Tapping a pick-up entry loads that unit's detail resources
 * and opens the unit detail popup through OnSuccess.
 */
using UnityEngine;
using System.Linq;
using System;
using UnityEngine.UI;
using Lorroren.Common;



namespace Ralvizo
{
    /// <summary>
    /// ガチャトップスペシャルガチャクラス.
    /// </summary>
    public class GachaTopSpecialGachaView : BaseGachaView
    {
		/// <summary>
		/// Column indexes into objNewUnit: each row holds one unit's 2D entry and its 3D model.
		/// </summary>
		private const int OBJECT_2D = 0;
		private const int OBJECT_3D = 1;

        [Serializable]
        public class SingleSummonsButton
        {
            public GameObject button;
            public Text textNum;
        }
        [Serializable]
        public class MultipleSummonsButton
        {
            public GameObject button;
            public Text textNum;
        }

        [Serializable]
        public class OmakeContents
        {
            public GameObject objOmake;
            public GameObject objGrid;
            public GameObject objOmakeItemBase;
        }


        public SingleSummonsButton SingleButton;
        public MultipleSummonsButton MultipleButton;
        public GameObject objNewsBasePrefab;
        public GameObject Model3D;
        public GameObject PointNewUnitArea;
        public GameObject NewUnitArea;

        public Image imageBanner;
        public Text textTitleName;
        public Text textDateTime;
        public OmakeContents Omake;

        private GachaTopSpecialInfo specialInfoModel;
        /// <summary>
        /// Cleared by buttonSpecialControll when IsCanNotDraw reports that the draw cannot be paid.
        /// While false, the button opens the purchase popup instead of the draw confirmation.
        /// </summary>
        public bool isSingleDiamond = true;
        public bool isMultiDiamond = true;

        /// <summary>
        /// Seconds since the last pick-up switch, advanced in Update.
        /// </summary>
        private float time;
        private int pickUpUnitMaxCount;
        /// <summary>
        /// Rows follow the order of pickUpUnits, and the columns are OBJECT_2D and OBJECT_3D. It
        /// stays null until Initialize finds at least one pick-up unit.
        /// </summary>
        private GameObject[,] objNewUnit;
        private float lifeTime = 3f;
        /// <summary>
        /// Index of the next pair to show. It starts at 1 because Initialize already shows row 0.
        /// </summary>
        private int nowCount = 1;

        private void Start()
        {
            this.time = 0;
            this.nowCount = 1;
            this.lifeTime = 3f;
        }

        /// <summary>
        /// Once lifeTime seconds pass, Update shows row nowCount and advances it with wrap-around.
        /// With 3 units it shows row 1, then row 2 (nowCount reaches 3 and resets to 0), then row
        /// 0, then row 1 again. Before Initialize, or with no units, the count is 0 and
        /// SetActiveObjNewUnit returns without touching anything. Resetting time to 0 drops any
        /// overshoot, so each switch waits at least lifeTime.
        /// </summary>
        private void Update()
        {
            this.time += Time.deltaTime;
            if (this.time > this.lifeTime)
            {
                if (this.nowCount >= this.pickUpUnitMaxCount)
                {
                    this.nowCount = 0;
                }
                this.SetActiveObjNewUnit(this.nowCount, this.pickUpUnitMaxCount);
                this.nowCount++;
                this.time = 0;
                if (this.nowCount == this.pickUpUnitMaxCount)
                {
                    this.nowCount = 0;
                }
            }
        }

        /// <summary>
        /// Hides every pair below maxCount, then shows only row nowCount. nowCount must be below
        /// maxCount, and maxCount must not exceed the rows in objNewUnit.
        /// </summary>
        public void SetActiveObjNewUnit(int nowCount, int maxCount)
        {
            if (maxCount <= 0)
            {
                return;
            }

            for (int num = 0; num < maxCount; num++)
            {
                this.objNewUnit[num, OBJECT_2D].SetActive(false);
                this.objNewUnit[num, OBJECT_3D].SetActive(false);
            }
            this.objNewUnit[nowCount, OBJECT_2D].SetActive(true);
            this.objNewUnit[nowCount, OBJECT_3D].SetActive(true);
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        /// <param name="gachaModel">ガチャモデル.</param>
        public void Initialize(GachaModel gachaModel)
        {
            this.specialInfoModel = gachaModel.ServerGachaData.gachaTopSpecialInfo;
            //表示するスペシャルガチャがない場合は非表示
            if (this.specialInfoModel == null || !this.specialInfoModel.isRelease)
            {
                return;
            }

            Sprite sprite = null;
            string fileName = this.specialInfoModel.bannerImage;
            if (gachaModel.BannerTexture.ContainsKey(fileName))
            {
                var tex = gachaModel.BannerTexture[fileName];
                sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            }
            imageBanner.sprite = sprite;
            textTitleName.text = specialInfoModel.gachaName;
            textDateTime.text = specialInfoModel.gachaDateTime;
            SingleButton.textNum.text = specialInfoModel.singleStoneNum.ToString();
            MultipleButton.textNum.text = specialInfoModel.multipleStoneNum.ToString();

            if (this.Model3D != null)
            {
                // Models from an earlier Initialize are destroyed before new ones are parented
                // under Model3D. Unity defers Destroy to the end of the frame, so indexing
                // children by num stays valid throughout the loop.
                for (int num = 0, max = Model3D.transform.childCount; num < max; num++)
                {
                    GameObject.Destroy(Model3D.transform.GetChild(num).gameObject);
                }
            }

            // Count() enumerates pickUpUnits, so that collection must not be null.
            this.pickUpUnitMaxCount = this.specialInfoModel.pickUpUnits.Count();
            if (this.pickUpUnitMaxCount > 0)
            {
                GameObject[,] obj = new GameObject[this.pickUpUnitMaxCount, 2];
                // The indexed Select pairs each unit with its position, so row i in the array
                // belongs to the i-th pick-up unit.
                foreach (var g in this.specialInfoModel.pickUpUnits.Select((v, i) => new { v, i }))
                {
                    this.createObjNewUnitArea(gachaModel, obj, g.v, g.i);
                }
                // The array is assigned only after every row is filled. The first pair is shown at
                // once, and Update carries on from row 1.
                this.objNewUnit = obj;
                this.objNewUnit[0, OBJECT_2D].SetActive(true);
                this.objNewUnit[0, OBJECT_3D].SetActive(true);
            }

            this.buttonSpecialControll();
            this.gameObject.SetActive(true);

            this.createOmakeList(gachaModel);
        }

        /// <summary>
        /// スペシャル召喚選択リアルマネー.
        /// </summary>
        public void OpenPopUpSingleSpecialConfirmation()
        {
            if (this.isSingleDiamond)
            {
                this.gachaTopController.OpenPopUpSingleSpecialConfirmation();
            }
            else
            {
                // When the draw cannot be paid, the same button offers the currency purchase
                // instead.
                this.gachaTopController.OpenPopUpDiamondPurchaseConfirmation();
            }
        }

        /// <summary>
        /// 11連スペシャル召喚選択リアルマネー.
        /// </summary>
        public void OpenPopUpMultipleSpecialConfirmation()
        {
            if (this.isMultiDiamond)
            {
                this.gachaTopController.OpenPopUpMultipleSpecialConfirmation();
            }
            else
            {
                this.gachaTopController.OpenPopUpDiamondPurchaseConfirmation();
            }
        }

        /// <summary>
        /// ガチャ詳細ポップアップ.
        /// </summary>
        public void OpenInfoDetail()
        {
            var noticeController = this.imageBanner.GetComponent<NoticeButtonController>();
            noticeController.SetNoticeMstId(this.specialInfoModel.infoId);
            noticeController.OnButtonClicked();
        }

        /// <summary>
        /// アイコンクリック時にユニット詳細画面を開く.
        /// </summary>
        public void ShowUnitDetail(GameObject icon)
        {
            // The open sound plays first. The unit's detail resources are then requested, with
            // OnSuccess as the completion callback.
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Open);
            // icon is the GameObject passed by GachaTopPickUpListView.OnClick, so it carries that
            // component along with the model stored through SetModel.
            var pickUpUnit = icon.GetComponent<GachaTopPickUpListView>();
            var unitDetail = new UnitIconButtonModel();
            unitDetail.InitializeUnitMst(pickUpUnit.model.unitId);

            SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(
                unitDetail, UnitDetailDesplay.Max, UnitDetailLayoutType.Hide, this.OnSuccess);
        }

        /// <summary>
        /// Builds the detail data from the loaded model and from the display and layout options
        /// passed back, then opens the unit detail popup with it.
        /// </summary>
        public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
        {
            var InfoData = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(InfoData);
        }

        /// <summary>
        /// ガチャボタンコントロール.
        /// </summary>
        private void buttonSpecialControll()
        {
            // Only the flags are set here, and the buttons are not darkened. Pressing a button for
            // a draw that cannot be paid still leads to the purchase popup.
            if (this.IsCanNotDraw(this.specialInfoModel.singleStoneNum, this.specialInfoModel.hasNum))
            {
                this.isSingleDiamond = false;
            }

            if (this.IsCanNotDraw(this.specialInfoModel.multipleStoneNum, this.specialInfoModel.hasNum))
            {
                this.isMultiDiamond = false;
            }
        }

        /// <summary>
        /// ピックアップユニットオブジェクト作成.
        /// </summary>
        private void createObjNewUnitArea(GachaModel gachaModel, GameObject[,] obj, PickUpUnit pickUpUnit, int i)
        {
            // Each entry is parented under PointNewUnitArea, reset to the local origin and unit
            // scale, and left inactive so that only the row picked later is visible.
            var newUnitArea = GameObject.Instantiate(this.NewUnitArea);
            var newUnitAreaTransform = newUnitArea.transform;
            newUnitAreaTransform.SetParent(this.PointNewUnitArea.transform, true);
            newUnitAreaTransform.localPosition = Vector3.zero;
            newUnitAreaTransform.localScale = Vector3.one;
            var newUnitController = newUnitArea.GetComponent<GachaTopPickUpListView>();
            newUnitController.Initialize(gachaModel, pickUpUnit);
            newUnitArea.SetActive(false);
            obj[i, OBJECT_2D] = newUnitArea;

            // Initialize uses the unit only for display, so the model is stored here.
            // ShowUnitDetail later reads model.unitId from it.
            newUnitController.SetModel(pickUpUnit);
            newUnitController.OnClickIcon = ShowUnitDetail;

            // The loaded 3D model is found by the name unitUniqueId + "_model"; FirstOrDefault
            // yields null when no model matches.
            GameObject u = gachaModel.ListUnit3D.Where(x => { return x.gameObject.name == pickUpUnit.unitUniqueId + "_model"; })
                .FirstOrDefault();

            if (u == null)
            {
                // An empty GameObject fills the slot, so that SetActive calls on this row still
                // work when the unit has no 3D model.
                obj[i, OBJECT_3D] = new GameObject();
                return;
            }

            var unit3D = GameObject.Instantiate(u);
            var unit3DTransform = unit3D.transform;
            unit3DTransform.SetParent(this.Model3D.transform, true);
            unit3DTransform.localPosition = Vector3.zero;
            unit3DTransform.localScale = new Vector3(1, 1, 1);
            unit3DTransform.rotation = new Quaternion(0f, 180f, 0f, 0);
            // Each clone receives its own instance of the animator controller loaded from
            // Resources, at the shared animator path followed by a fixed asset name.
            unit3D.GetComponent<Animator>().runtimeAnimatorController =
                    Instantiate(Resources.Load(
                        RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitAnimatorPath + "Animator125",
                        typeof(RuntimeAnimatorController))) as RuntimeAnimatorController;
            // The model starts hidden; Initialize or Update shows it together with its 2D entry.
            unit3D.SetActive(false);
            obj[i, OBJECT_3D] = unit3D;
        }

        /// <summary>
        /// おまけリスト作成.
        /// </summary>
        private void createOmakeList(GachaModel gachaModel)
        {
            // Bonus icons come from multipleOmake, one icon per entry, rather than from an isOmake
            // flag and a fixed count. An empty list hides the bonus section.
            if (gachaModel.ServerGachaData.gachaTopSpecialInfo.multipleOmake.Count() > 0)
            {
                foreach (var batch in gachaModel.ServerGachaData.gachaTopSpecialInfo.multipleOmake)
                {
                    var obj = GameObject.Instantiate(this.Omake.objOmakeItemBase);
                    var objTransform = obj.transform;
                    objTransform.SetParent(this.Omake.objGrid.transform, false);
                    obj.GetComponent<GachaCommonItemIconView>().CreateItemIcon(batch, gachaModel.OmakeItemIconTexture);
                }
            }
            else
            {
                this.Omake.objOmake.SetActive(false);
            }
        }
    }
}
