/*
 * Shows the medal gacha panel on the gacha top screen. Initialize reads the medal info from the
 * server gacha data and fills in the banner, title, draw costs and owned medal count. It then
 * darkens any draw button that cannot be paid for, shows the panel and builds the bonus list. The
 * isSingleMedal and isMultiMedal flags set during that pass decide whether each button handler
 * passes the request on to the inherited gachaTopController. Initialize must run before the
 * handlers and OpenInfoDetail, because they read the cached medal info.
 */
using UnityEngine;
using System;
using UnityEngine.UI;



namespace Ralvizo
{
    /// <summary>
    /// ガチャトップメダルガチャクラス.
    /// </summary>
    public class GachaTopMedalGachaView : BaseGachaView
    {
        [Serializable]
        public class SingleSummonsButton
        {
            public GameObject button;
            public Image imageGachaText;
            public Image imageIcon;
            public Text textNum;
        }
        [Serializable]
        public class MultipleSummonsButton
        {
            public GameObject button;
            public Image imageGachaText;
            public Image imageIcon;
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
        public Image imageBanner;
        public Text textMedalTitleName;
        public Text textMedalNum;
        public OmakeContents Omake;

        /// <summary>
        /// Cached by Initialize and null until then; OpenInfoDetail and buttonMedalControll
        /// dereference it without a check.
        /// </summary>
        private GachaMedalInfo medalInfoModel;
        public bool isOmake = false;
        /// <summary>
        /// These flags start true, and this class only ever clears them. A later Initialize that
        /// finds enough medals does not turn a button back on.
        /// </summary>
        public bool isMultiMedal = true;
        public bool isSingleMedal = true;
        /// <summary>
        /// Number of placeholder bonus items cloned when isOmake is true; 0 or a negative value
        /// creates none.
        /// </summary>
        public int intOmakeNum = 3;

        /// <summary>
        /// 初期化.
        /// </summary>
        /// <param name="gachaModel">ガチャモデル.</param>
        public void Initialize(GachaModel gachaModel)
        {
            this.medalInfoModel = gachaModel.ServerGachaData.gachaMedalInfo;
            //表示するメダルガチャがない場合は非表示
            if (this.medalInfoModel == null || !this.medalInfoModel.isRelease)
            {
                return;
            }

            Sprite sprite = null;
            string fileName = this.medalInfoModel.bannerImage;
            // A missing texture leaves sprite null, so the banner image is cleared rather than
            // keeping an earlier sprite.
            if (gachaModel.BannerTexture.ContainsKey(fileName))
            {
                var tex = gachaModel.BannerTexture[fileName];
                // The sprite covers the whole texture, with its pivot at the bottom-left corner
                // (Vector2.zero).
                sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            }
            this.imageBanner.sprite = sprite;

            this.textMedalTitleName.text = this.medalInfoModel.gachaName;
            this.SingleButton.textNum.text = this.medalInfoModel.singleStoneNum.ToString();
            this.MultipleButton.textNum.text = this.medalInfoModel.multipleStoneNum.ToString();
            this.textMedalNum.text = this.medalInfoModel.hasNum.ToString();

            // This runs after the text setup and before the panel is shown. It sets the
            // availability flags that the confirmation handlers check.
            this.buttonMedalControll();
            this.gameObject.SetActive(true);

            this.createOmakeList();
        }

        /// <summary>
        /// 単発メダル召喚選択時にターゲットメダル選択画面を開く.
        /// </summary>
        public void OpenPopUpSingleMedalConfirmation()
        {
            if (this.isSingleMedal)
            {
                this.gachaTopController.OpenPopUpSingleMedalConfirmation();
            }
        }

        /// <summary>
        /// 11連メダル召喚選択時にターゲットメダル選択画面を開く.
        /// </summary>
        public void OpenPopUpMultipleMedalConfirmation()
        {
            if (this.isMultiMedal)
            {
                this.gachaTopController.OpenPopUpMultipleMedalConfirmation();
            }
        }

        /// <summary>
        /// ガチャ詳細ポップアップ.
        /// </summary>
        public void OpenInfoDetail()
        {
            var noticeController = this.imageBanner.GetComponent<NoticeButtonController>();
            noticeController.SetNoticeMstId(this.medalInfoModel.infoId);
            noticeController.OnButtonClicked();
        }

        /// <summary>
        /// メダル召喚ボタンコントロール.
        /// </summary>
        private void buttonMedalControll()
        {
            // The single and multiple costs are each tested against the same owned count, so one
            // button can be darkened while the other stays usable.
            if (this.IsCanNotDraw(this.medalInfoModel.singleStoneNum, this.medalInfoModel.hasNum))
            {
                this.SetBlackOutButton(this.SingleButton.button, this.SingleButton.imageGachaText, this.SingleButton.imageIcon, this.SingleButton.textNum);
                this.isSingleMedal = false;
            }

            if (this.IsCanNotDraw(this.medalInfoModel.multipleStoneNum, this.medalInfoModel.hasNum))
            {
                this.SetBlackOutButton(this.MultipleButton.button, this.MultipleButton.imageGachaText, this.MultipleButton.imageIcon, this.MultipleButton.textNum);
                this.isMultiMedal = false;
            }
        }

        /// <summary>
        /// おまけリスト作成.
        /// </summary>
        private void createOmakeList()
        {           
            if (this.isOmake)
            {
                // The clones are only parented to the grid, with worldPositionStays false so they
                // follow the grid's layout; no item data is put into them.
                for (int num = 0; num < intOmakeNum; num++)
                {
                    var obj = GameObject.Instantiate(this.Omake.objOmakeItemBase);
                    var objTransform = obj.transform;
                    objTransform.SetParent(this.Omake.objGrid.transform, false);
                }
            }
            else
            {
                // With isOmake false, the whole bonus section is hidden instead.
                this.Omake.objOmake.SetActive(false);
            }
        }
    }
}
