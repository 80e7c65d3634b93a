/*
 * Shows one ticket gacha panel. Initialize takes the ticket info as an argument, then fills the
 * banner, title, costs and held ticket count, each count with a counter suffix. It darkens any
 * draw button that cannot be paid for, shows the panel, keeps the given canvas and builds
 * placeholder bonus items. The single and multiple handlers pass this same ticket info on to the
 * inherited gachaTopController. OpenInfoDetail also hands the stored canvas to the notice
 * controller.
 */
using UnityEngine;
using System;
using UnityEngine.UI;



namespace Ralvizo
{
    /// <summary>
    /// ガチャトップチケットガチャクラス.
    /// </summary>
    public class GachaTopTicketGachaView : BaseGachaView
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

		/// <summary>
		/// Set from the Initialize argument, and the object both confirmation handlers pass on.
		/// </summary>
		private GachaTicketInfo ticketInfoModel;

        /// <summary>
        /// Assigned only after the early return in Initialize. With no released ticket gacha, it
        /// keeps whatever was set on the component.
        /// </summary>
        public GameObject canvas;
        public SingleSummonsButton SingleButton;
        public MultipleSummonsButton MultipleButton;
        public GameObject objNewsBasePrefab;
        public Image imageBanner;
        public Text textTicketTitleName;
        public Text textDateTime;
        public Text textTicketNum;
        public OmakeContents Omake;
        public bool isOmake = false;
        public bool isSingleTicket = true;
        public bool isMultiTicket = true;
        public int intOmakeNum = 3;

        /// <summary>
        /// 初期化.
        /// </summary>
        /// <param name="gachaModel">ガチャモデル.</param>
		public void Initialize (GachaModel gachaModel, GachaTicketInfo gachaTicket, GameObject objCanvas)
        {
			this.ticketInfoModel = gachaTicket;

            //表示するチケットガチャがない場合は非表示
            if (this.ticketInfoModel == null || !this.ticketInfoModel.isRelease)
            {
                return;
            }

            Sprite sprite = null;
			string fileName = this.ticketInfoModel.bannerImage;
            // A missing texture leaves sprite null, so the banner is cleared.
            if (gachaModel.BannerTexture.ContainsKey(fileName))
            {
                var tex = gachaModel.BannerTexture[fileName];
                sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            }
            this.imageBanner.sprite = sprite;

			this.textTicketTitleName.text = this.ticketInfoModel.gachaName;
            // The date text is emptied so that no earlier value stays on screen.
            this.textDateTime.text = string.Empty;
			// The counter suffix is appended to each number, so these texts are not plain numbers.
			this.SingleButton.textNum.text = this.ticketInfoModel.singleStoneNum.ToString() + "枚";
			this.MultipleButton.textNum.text = this.ticketInfoModel.multipleStoneNum.ToString() + "枚";
			this.textTicketNum.text = this.ticketInfoModel.hasNum.ToString() + "枚";

            // This sets isSingleTicket and isMultiTicket, which the confirmation handlers check
            // afterwards.
            this.buttonTicketControll();
            this.gameObject.SetActive(true);

            // canvas is stored here for OpenInfoDetail, which passes it through SetCommonObject.
            this.canvas = objCanvas;
            this.createOmakeList();
        }

        /// <summary>
        /// 単発チケット召喚.
        /// </summary>
        public void OpenPopUpSingleTicketConfirmation()
        {
            if (this.isSingleTicket)
            {
				// The controller receives the ticket info, so it knows which ticket gacha to
				// confirm.
				this.gachaTopController.OpenPopUpSingleTicketConfirmation(this.ticketInfoModel);
            }
        }

        /// <summary>
        /// 11連チケット召喚.
        /// </summary>
        public void OpenPopUpMultipleTicketConfirmation()
        {
            if (this.isMultiTicket)
            {
				this.gachaTopController.OpenPopUpMultipleTicketConfirmation(this.ticketInfoModel);
            }
        }

        /// <summary>
        /// ガチャ詳細ポップアップ.
        /// </summary>
        public void OpenInfoDetail()
        {
            var noticeController = this.imageBanner.GetComponent<NoticeButtonController>();
			noticeController.SetNoticeMstId(this.ticketInfoModel.infoId);
            // Unlike the medal and special views, the notice controller here also receives the
            // canvas, before OnButtonClicked.
            noticeController.SetCommonObject(this.canvas);
            noticeController.OnButtonClicked();
        }

        /// <summary>
        /// チケットガチャボタンコントロール.
        /// </summary>
        private void buttonTicketControll()
        {
			// Each button is tested separately against the held count; a failing one is darkened
			// and its flag cleared.
			if (this.IsCanNotDraw(this.ticketInfoModel.singleStoneNum, this.ticketInfoModel.hasNum))
            {
                this.SetBlackOutButton(this.SingleButton.button, this.SingleButton.imageGachaText, this.SingleButton.imageIcon, this.SingleButton.textNum);
                this.isSingleTicket = false;
            }

			if (this.IsCanNotDraw(this.ticketInfoModel.multipleStoneNum, this.ticketInfoModel.hasNum))
            {
                this.SetBlackOutButton(this.MultipleButton.button, this.MultipleButton.imageGachaText, this.MultipleButton.imageIcon, this.MultipleButton.textNum);
                this.isMultiTicket = false;
            }
        }

        /// <summary>
        /// おまけリスト作成.
        /// </summary>
        private void createOmakeList()
        {           
            if (this.isOmake)
            {
                // With isOmake true, intOmakeNum empty clones are added to the grid; otherwise the
                // section is hidden.
                for (int num = 0; num < this.intOmakeNum; num++)
                {
                    var obj = GameObject.Instantiate(this.Omake.objOmakeItemBase);
                    var objTransform = obj.transform;
                    objTransform.SetParent(this.Omake.objGrid.transform, false);
                }
            }
            else
            {
                this.Omake.objOmake.SetActive(false);
            }
        }
    }
}
