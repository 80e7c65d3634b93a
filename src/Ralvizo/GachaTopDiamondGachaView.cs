/*
 * Fills the diamond summon area of the gacha top page from the server's diamond info: banner,
 * title, period, single and multiple costs, and a grid of bonus items. Initialize also records
 * whether the held count covers each cost, and the two button handlers use those flags to open
 * either the controller's confirmation popup or its diamond purchase popup. When the info is
 * missing or not released, Initialize returns before changing anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lorroren.Localize;
using Lorroren.Common;

namespace Ralvizo
{
    /// <summary>
    /// ガチャ：トップ画面のダイアガチャエリアのクラス
    /// ※ガチャトップのレスポンスデータを適応させる必要がある.
    /// </summary>
    public class GachaTopDiamondGachaView : BaseGachaView
    {
        /// <summary>
        /// 単発で行う際のボタン
        /// </summary>
        [Serializable]
        public class SingleSummonsButton
        {
            public GameObject button;
            public UnityEngine.UI.Text textNum;
        }
        public SingleSummonsButton SingleButton = null;

        /// <summary>
        /// 複数で行う際のボタン
        /// </summary>
        [Serializable]
        public class MultipleSummonsButton
        {
            public GameObject button;
            public UnityEngine.UI.Text textNum;
        }
        public MultipleSummonsButton MultipleButton = null;

        /// <summary>
        /// オマケ表示関連
        /// </summary>
        [Serializable]
        public class OmakeContents
        {
            public GameObject objOmake = null;
            public GameObject objGrid = null;
            public GameObject objOmakeItemBase = null;
        }
        public GameObject buttonDetail;
        public GameObject objNewsBasePrefab;

        /// <summary>
        /// アオリ画像
        /// </summary>
        public UnityEngine.UI.Image imageBanner;

        public UnityEngine.UI.Text textTitleName;
        public UnityEngine.UI.Text textDateTime;

        public OmakeContents Omake = null;


        /// <summary>
        /// Kept from Initialize for the button handlers and OpenInfoDetail, which read its costs
        /// and infoId.
        /// </summary>
        GachaTopDiamondInfo diamondInfoModel;
        /// <summary>
        /// Both flags start true and are only cleared in buttonDiamondControll; they decide between
        /// the confirmation and purchase popups.
        /// </summary>
        public bool isSingleDiamond = true;
        public bool isMultiDiamond = true;


        public void Initialize(GachaModel gachaModel)
        {
            //Modelから情報を取得
            diamondInfoModel = gachaModel.ServerGachaData.gachaTopDiamondInfo;

            // ガチャが存在しない、または非公開設定されている場合は何もしない
            if (diamondInfoModel == null || !diamondInfoModel.isRelease) return;

            //ガチャ名称と召喚金額を適応
            // アオリ文の適応
            Sprite banner = null;
            // A banner name missing from BannerTexture leaves the image with a null sprite rather
            // than failing.
            string bannerName = diamondInfoModel.bannerImage;
            if (gachaModel.BannerTexture.ContainsKey(bannerName) == true)
            {
                Texture2D textureData = gachaModel.BannerTexture[bannerName];
                // The sprite spans the whole texture, with its pivot at the bottom-left corner.
                banner = Sprite.Create(textureData, new Rect(0f, 0f, textureData.width, textureData.height), Vector2.zero);

            }
            imageBanner.sprite = banner;

            // タイトル
            textTitleName.text = diamondInfoModel.gachaName;

            // 開催期間
            textDateTime.text = diamondInfoModel.gachaDateTime;

            //表示金額の変更
            SingleButton.textNum.text = diamondInfoModel.singleStoneNum.ToString();
            MultipleButton.textNum.text = diamondInfoModel.multipleStoneNum.ToString();

            //金額によってボタンを制御
            buttonDiamondControll();

            // Activated after all texts are set and before the bonus items are created.
            this.gameObject.SetActive(true);

            //オマケ生成
            showOmake(gachaModel);
        }

        private void buttonDiamondControll()
        {
            //単発引くのに足りてなかったら区別する
            if (IsCanNotDraw(diamondInfoModel.singleStoneNum, diamondInfoModel.hasNum))
            {
                // Each cost is checked on its own against the same held count, so single can stay
                // available when multiple is not.
                isSingleDiamond = false;
            }
            //複数引くのに足りてなかったら区別する
            if (IsCanNotDraw(diamondInfoModel.multipleStoneNum, diamondInfoModel.hasNum))
            {
                isMultiDiamond = false;
            }
        }

        /// <summary>
        /// オマケの表示
        /// </summary>
        private void showOmake(GachaModel gachaModel)
        {
            // オマケがあるかどうか
            if (gachaModel.ServerGachaData.gachaTopDiamondInfo.multipleOmake.Count() > 0)
            {
                createOmakeObject(gachaModel,
                    gachaModel.ServerGachaData.gachaTopDiamondInfo.multipleOmake);
            }
            else
            {
                // With no bonus entries the whole bonus block is hidden.
                Omake.objOmake.SetActive(false);
            }
        }

        private void createOmakeObject<T>(GachaModel gachaModel, IList<T> omakeList) where T : MultipleOmakeList
        {
            foreach (var item in omakeList)
            {
                GameObject baseObject = Instantiate(Omake.objOmakeItemBase);
                Transform trans = baseObject.transform;
                // Parented without keeping world position, so the grid's layout places each icon.
                trans.SetParent(Omake.objGrid.transform, false);
                baseObject.GetComponent<GachaCommonItemIconView>().CreateItemIcon(item, gachaModel.OmakeItemIconTexture);
            }
        }

        #region 【ボタンイベント】
        /// <summary>
        /// ガチャボタン押下イベント：単発
        /// </summary>
        public void OpenPopUpSingleDiamondConfirmation()
        {
            // When the held count falls short, the purchase popup opens instead of the draw
            // confirmation.
            if (isSingleDiamond)
            {
                gachaTopController.OpenPopUpSingleDiamondConfirmation();
            }
            else
            {
                gachaTopController.OpenPopUpDiamondPurchaseConfirmation();
            }
        }

        /// <summary>
        /// ガチャボタン押下イベント：複数
        /// </summary>
        public void OpenPopUpMultipleDiamondConfirmation()
        {
            if (isMultiDiamond)
            {
                gachaTopController.OpenPopUpMultipleDiamondConfirmation();
            }
            else
            {
                gachaTopController.OpenPopUpDiamondPurchaseConfirmation();
            }

        }

        /// <summary>
        /// ボタン押下イベント：アオリ下詳細情報
        /// 「お知らせ」へ遷移
        /// </summary>
        public void OpenInfoDetail()
        {
            // Sets the info id on the banner's NoticeButtonController and triggers its click,
            // reusing that component to open the notice.
            NoticeButtonController scrip = imageBanner.GetComponent<NoticeButtonController>();
            scrip.SetNoticeMstId(diamondInfoModel.infoId);
            scrip.OnButtonClicked();
        }
    #endregion
    }
}
