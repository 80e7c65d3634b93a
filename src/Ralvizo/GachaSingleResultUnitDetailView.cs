/*
 * Shows the outcome of one gacha draw and prepares the buttons for drawing again. GachaResult
 * first calls SetUI, which fills the name and badges of the first result object and starts a
 * coroutine that loads its textures and builds the icon. It then calls gachaResultDisplay, which
 * shows the button group for the response's gacha type, fills the cost texts and the holdings
 * area, and starts building the bonus (omake) list. The type display methods also clear the
 * availability flags that the OpenPopUp click handlers read, so GachaResult has to run before
 * those handlers behave as intended.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using Lorroren.Localize;
using Lorroren.ResourceManager;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class GachaSingleResultUnitDetailView : BaseGachaView
    {
        /// <summary>
        /// Ticket entry whose scheduleId matches the result, chosen in ticketResultDisplay and
        /// handed to the ticket confirmation popups; it stays null until a ticket result has been
        /// displayed.
        /// </summary>
        private GachaTicketInfo ticketInfoModel;

        /// <summary>
        /// Button group bound in the Inspector: obj is the root that buttonSetActive toggles, and
        /// the two nested slots hold the single and multiple draw buttons with the text that shows
        /// each cost.
        /// </summary>
        [System.Serializable]
        public class SpecialSummonsButton
        {
            public GameObject obj;

            [System.Serializable]
            public class DiamondSingle
            {
                public GameObject button;
                public Text textNum;
            }
            public DiamondSingle SingleButton;

            [System.Serializable]
            public class DiamondMultiple
            {
                public GameObject button;
                public Text textNum;
            }
            public DiamondMultiple MultipleButton;
        }
        public SpecialSummonsButton SpecailGachaButton;

        [System.Serializable]
        public class DiamondSummonsButton
        {
            public GameObject obj;

            [System.Serializable]
            public class DiamondSingle
            {
                public GameObject button;
                public Text textNum;
            }
            public DiamondSingle SingleButton;

            [System.Serializable]
            public class DiamondMultiple
            {
                public GameObject button;
                public Text textNum;
            }
            public DiamondMultiple MultipleButton;
        }
        public DiamondSummonsButton DiamondGachaButton;

        /// <summary>
        /// Unlike the special and diamond groups, the ticket and medal slots also hold the two
        /// images that are passed to SetBlackOutButton when a draw is not possible.
        /// </summary>
        [System.Serializable]
        public class TicketSummonsButton
        {
            public GameObject obj;

            [System.Serializable]
            public class DiamondSingle
            {
                public GameObject button;
                public Image imageGachaText;
                public Image imageIcon;
                public Text textNum;
            }
            public DiamondSingle SingleButton;

            [System.Serializable]
            public class DiamondMultiple
            {
                public GameObject button;
                public Image imageGachaText;
                public Image imageIcon;
                public Text textNum;
            }
            public DiamondMultiple MultipleButton;
        }
        public TicketSummonsButton TicketGachaButton;

        [System.Serializable]
        public class MedalSummonsButton
        {
            public GameObject obj;

            [System.Serializable]
            public class DiamondSingle
            {
                public GameObject button;
                public Image imageGachaText;
                public Image imageIcon;
                public Text textNum;
            }
            public DiamondSingle SingleButton;

            [System.Serializable]
            public class DiamondMultiple
            {
                public GameObject button;
                public Image imageGachaText;
                public Image imageIcon;
                public Text textNum;
            }
            public DiamondMultiple MultipleButton;
        }
        public MedalSummonsButton MedalGachaButton;

        public Text textUnitName;
        /// <summary>
        /// Large picture of the result: a unit's stand image or an item's big icon, set to null
        /// when that texture was not loaded.
        /// </summary>
        public UnityEngine.UI.Image image2DUnit;
        public GameObject objUnitIconBasePrefab;
        public GameObject objItemIconBasePrefab;
        /// <summary>
        /// Parent of the small icon; its children are destroyed before each new icon is added, so
        /// only one icon remains.
        /// </summary>
        public GameObject unitIcon;
        public GameObject iconPresentBox;
        public GameObject iconNew;

        [System.Serializable]
        public class PossessionAreaContents
        {
            public UnityEngine.UI.Text textItemName;
            public UnityEngine.UI.Image imageItemIcon;
            public UnityEngine.UI.Text textItemNum;
        }
        public PossessionAreaContents PossessionArea;

        [System.Serializable]
        public class OmakeContents
        {
            public GameObject objOmake;
            public GameObject objGrid;
            public GameObject objOmakeItemBase;
        }
        public OmakeContents Omake;

        /// <summary>
        /// Indexed by currency: 0 for diamonds (special and diamond gacha), 1 for tickets, 2 for
        /// medals, so the list needs three entries before a medal result is shown.
        /// </summary>
        public List<Sprite> spriteListUseItemIcon;
        /// <summary>
        /// Record of the last unit result, assigned only from setUnitView through SetModel;
        /// OnClickShowUnitDetail reads its userUnitLogId, and item results leave it unchanged.
        /// </summary>
        public ObjectRecord model;

        /// <summary>
        /// Copied from the response on each display; while true, every OpenPopUp handler opens the
        /// unit-over popup instead of a draw popup.
        /// </summary>
        private bool isUserUnitLimit;
        /// <summary>
        /// Availability flags start true and are only ever cleared by the button*Controll methods;
        /// the two diamond flags are shared by the special and diamond gacha.
        /// </summary>
        private bool isSingleDiamond = true;
        private bool isMultiDiamond = true;
        private bool isMultiMedal = true;
        private bool isSingleMedal = true;
        private bool isSingleTicket = true;
        private bool isMultiTicket = true;

        public int GachaType { get; set; }

        // ガチャ結果更新
        public IEnumerator GachaResult(GachaExecRes resData, GachaModel modelData)
        {
            // SetUI only starts the texture coroutine and does not wait for it, so the buttons and
            // holdings area are filled in this same frame, before the images appear; yield return
            // 0 then waits one frame.
            SetUI(resData);
            gachaResultDisplay(resData, modelData);
            yield return 0;
        }
        /// <summary>
        /// Juge of integer.
        /// </summary>
        private bool isJuge(int isFlg)
        {
            // 1 maps to true; 0 or any other value maps to false.
            return isFlg == 1;
        }

        public void SetUI(GachaExecRes resData)
        {
            // Only the first object is shown; with an empty objectInfo nothing here changes, yet
            // gachaResultDisplay still runs afterwards.
            ObjectRecord obj = resData.objectInfo.FirstOrDefault();
            if (obj == null)
            {
                return;
            }

            textUnitName.text = obj.objectName;
            SetActiveNew(isJuge(obj.isNew));
            SetActivePresentBox(obj.isPresent);

            // The whole response is passed so that setImagePath collects paths for every object,
            // although only objInfo is drawn.
            StartCoroutine(LoadObjectSync(resData, obj));
        }

        /// <summary>
        /// Loads the object sync.
        /// </summary>
        private IEnumerator LoadObjectSync(GachaExecRes resData, ObjectRecord objInfo)
        {
            // Two paths per object of type 1 or 2 and none for other types, so the dictionary may
            // lack a key and the view methods check with ContainsKey.
            var objectImageFilePaths = setImagePath(resData);

            IDictionary<string, Texture2D> objectIconTexture;
            using (var loader = new TextureLoader(objectImageFilePaths))
            {
                // The contents are detached inside the using block, before the loader is disposed
                // at its end, and are then used by the view methods.
                yield return StartCoroutine(loader);
                objectIconTexture = loader.DetachContents();
            }

            // Unity defers Destroy until the end of the frame, so the children keep their indices
            // while the loop walks 0 to len - 1, with len read once.
            for (int i = 0, len = unitIcon.transform.childCount; i < len; i++)
            {
                GameObject.Destroy(unitIcon.transform.GetChild(i).gameObject);
            }

            // 1 builds an item icon and 2 a unit icon; any other type leaves unitIcon empty and
            // image2DUnit as it was.
            if (objInfo.objectType == 1)
            {
                setItemView(objInfo, objectIconTexture);
            }
            else if (objInfo.objectType == 2)
            {
                setUnitView(objInfo, objectIconTexture);
            }
        }

        /// <summary>
        /// Sets the item view.
        /// </summary>
        private void setItemView(ObjectRecord objInfo, IDictionary<string, Texture2D> itemIconTexture)
        {
            // Puts a new item icon under unitIcon, shows the big icon in image2DUnit and the small
            // icon inside ItemIcon; lookup keys are built the same way as in setImagePath, so both
            // must change together.
            Sprite iconSprite = null;
            Sprite bigIconSprite = null;
            GameObject itemIconObj = GameObject.Instantiate(objItemIconBasePrefab);
            itemIconObj.transform.SetParent(unitIcon.transform, false);

            if (itemIconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemBigIconImagePath + objInfo.img + ".png"))
            {
                Texture2D iconSpriteTexture = itemIconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemBigIconImagePath + objInfo.img + ".png"];
                // The sprite covers the whole texture and its pivot, Vector2.zero, is the
                // bottom-left corner.
                bigIconSprite = Sprite.Create(iconSpriteTexture, new Rect(0, 0, iconSpriteTexture.width, iconSpriteTexture.height), Vector2.zero);
            }

            // Assigned even when null, which clears a picture left over from an earlier result.
            image2DUnit.sprite = bigIconSprite;

            if (itemIconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + objInfo.img + ".png"))
            {

                Texture2D iconSpriteTexture = itemIconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + objInfo.img + ".png"];
                iconSprite = Sprite.Create(iconSpriteTexture, new Rect(0, 0, iconSpriteTexture.width, iconSpriteTexture.height), Vector2.zero);
            }

            ItemIcon itemIcon = itemIconObj.GetComponent<ItemIcon>();

            itemIcon.SetUI(
                iStar: objInfo.rarity,
                iElement: objInfo.element,
                spriteItem: iconSprite);
        }

        /// <summary>
        /// Unit View SetUp
        /// </summary>
        private void setUnitView(ObjectRecord objInfo, IDictionary<string, Texture2D> unitIconTexture)
        {
            // Same steps as setItemView for a unit, using the stand image for the large picture
            // and the unit icon path for the small one, then records the unit in model.
            Sprite iconSprite = null;
            Sprite bigIconSprite = null;
            GameObject unitObj = GameObject.Instantiate(objUnitIconBasePrefab);
            unitObj.transform.SetParent(unitIcon.transform, false);

            if (unitIconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitStandImagePath + objInfo.img + ".png"))
            {
              
                Texture2D iconSpriteTexture = unitIconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitStandImagePath + objInfo.img + ".png"];
                bigIconSprite = Sprite.Create(iconSpriteTexture, new Rect(0, 0, iconSpriteTexture.width, iconSpriteTexture.height), Vector2.zero);
            }

            image2DUnit.sprite = bigIconSprite;

            if (unitIconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + objInfo.img + ".png"))
            {

                Texture2D iconSpriteTexture = unitIconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + objInfo.img + ".png"];
                iconSprite = Sprite.Create(iconSpriteTexture, new Rect(0, 0, iconSpriteTexture.width, iconSpriteTexture.height), Vector2.zero);
            }

            UnitIcon unitIconComponent = unitObj.GetComponent<UnitIcon>();
            UnitIcon.UnitIconData unitIconData = new UnitIcon.UnitIconData();

			// Level is fixed at 1 because the result shows no level; the level label is hidden a
			// few lines below.
			unitIconData.iLv = 1;
            unitIconData.iStar = objInfo.rarity;
            unitIconData.iStarMax = objInfo.maxRarity;
            unitIconData.iElement = objInfo.element;
            unitIconData.spriteUnit = iconSprite;
            unitIconComponent.SetUI(
                unitIconData);
            unitIconComponent.SetActiveLv(false);
            unitIconComponent.SetActiveNew(false);
            // Runs only for units, which is what gives OnClickShowUnitDetail a record to open.
            SetModel(objInfo);
        }

        // ガチャ結果画像パスをセットする
        List<string> setImagePath(GachaExecRes resData)
        {
            // Example: a type 2 object with img "a" adds strUnitStandImagePath + "a.png" and then
            // strUnitIconImagePath + "a.png"; the order differs from items, but lookups are by
            // key, so order does not matter.
            List<string> imagePathList = new List<string>();
            foreach (var resDataContents in resData.objectInfo)
            {
                if (resDataContents.objectType == 1)
                {
                    imagePathList.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + resDataContents.img + ".png");
                    imagePathList.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemBigIconImagePath + resDataContents.img + ".png");
                }
                else if (resDataContents.objectType == 2)
                {
                    imagePathList.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitStandImagePath + resDataContents.img + ".png");
                    imagePathList.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + resDataContents.img + ".png");
                }
            }

            return imagePathList;
        }

        // ガチャ結果表示
        void gachaResultDisplay(GachaExecRes resData, GachaModel modelData)
        {
            //　ガチャボタン表示
            // 1:特別編成 2:ダイヤ 3:メダル　4:チケット
            if (resData.gachaType == GachaCode.SpecialType)
            {
                // The branches compare against the GachaCode constants; a type matching none of
                // them leaves the button groups, holdings area and omake panel as they were.
                specialResultDisplay(resData, modelData);
            }
            else if (resData.gachaType == GachaCode.DiamondType)
            {
                diamondResultDisplay(resData, modelData);
            }
            else if (resData.gachaType == GachaCode.MedalType)
            {
                medalResultDisplay(resData, modelData);
            }
            else if (resData.gachaType == GachaCode.TicketType)
            {
                ticketResultDisplay(resData, modelData);
            }

            // Runs for every type, including unmatched ones, so the unit-limit flag and GachaType
            // always follow the latest response.
            setUserUnitLimit(resData);
            GachaType = resData.gachaType;
        }

        //　特別編成表示
        void specialResultDisplay(GachaExecRes resData, GachaModel modelData)
        {
            // Shows only the special group and hides the other three; each display method starts
            // the same way with its own group.
            buttonSetActive(true, false, false, false);
            // Special and diamond results show the server's multiple-draw bonus list, while medal
            // and ticket results pass an empty array so the panel is hidden.
            showOmake(modelData.ServerGachaData.gachaTopSpecialInfo.multipleOmake);

            SpecailGachaButton.SingleButton.textNum.text = modelData.ServerGachaData.gachaTopSpecialInfo.singleStoneNum.ToString();
            SpecailGachaButton.MultipleButton.textNum.text = modelData.ServerGachaData.gachaTopSpecialInfo.multipleStoneNum.ToString();
            // The first argument is a localization key, looked up in setPossessionArea before
            // display.
            setPossessionArea("所持 ダイヤ", modelData.ServerGachaData.gachaTopSpecialInfo.hasNum.ToString(), spriteListUseItemIcon[0]);

            // Special and diamond buttons are not blacked out here; only the flags are cleared, so
            // a click then opens the diamond purchase confirmation.
            buttonSpecialControll(modelData);
        }

        void setUserUnitLimit(GachaExecRes resData)
        {
            isUserUnitLimit = resData.isUserUnitLimit;
        }

        // 特別編成ダイヤガチャ可能回数による制御をする
        void buttonSpecialControll(GachaModel modelData)
        {
            // IsCanNotDraw gets the draw cost first and the held amount second; the single and
            // multiple checks run separately, so either flag can be cleared alone.
            if (IsCanNotDraw(modelData.ServerGachaData.gachaTopSpecialInfo.singleStoneNum, modelData.ServerGachaData.gachaTopSpecialInfo.hasNum))
                isSingleDiamond = false;

            if (IsCanNotDraw(modelData.ServerGachaData.gachaTopSpecialInfo.multipleStoneNum, modelData.ServerGachaData.gachaTopSpecialInfo.hasNum))
                isMultiDiamond = false;
        }

        //　ダイヤガチャ表示
        void diamondResultDisplay(GachaExecRes resData, GachaModel modelData)
        {
            buttonSetActive(false, true, false, false);
            showOmake(modelData.ServerGachaData.gachaTopDiamondInfo.multipleOmake);

            DiamondGachaButton.SingleButton.textNum.text = modelData.ServerGachaData.gachaTopDiamondInfo.singleStoneNum.ToString();
            DiamondGachaButton.MultipleButton.textNum.text = modelData.ServerGachaData.gachaTopDiamondInfo.multipleStoneNum.ToString();
            setPossessionArea("所持 ダイヤ", modelData.ServerGachaData.gachaTopDiamondInfo.hasNum.ToString(), spriteListUseItemIcon[0]);

            buttonDiamondControll(modelData);
        }

        // ダイヤガチャ可能回数による制御をする
        void buttonDiamondControll(GachaModel modelData)
        {
            if (IsCanNotDraw(modelData.ServerGachaData.gachaTopDiamondInfo.singleStoneNum, modelData.ServerGachaData.gachaTopDiamondInfo.hasNum))
                isSingleDiamond = false;

            if (IsCanNotDraw(modelData.ServerGachaData.gachaTopDiamondInfo.multipleStoneNum, modelData.ServerGachaData.gachaTopDiamondInfo.hasNum))
                isMultiDiamond = false;
        }

        //　メダルガチャ表示
        void medalResultDisplay(GachaExecRes resData, GachaModel modelData)
        {
            buttonSetActive(false, false, true, false);
            // A zero-length array makes showOmake hide the bonus panel.
            showOmake(empty<MultipleOmakeList>());

            MedalGachaButton.SingleButton.textNum.text = modelData.ServerGachaData.gachaMedalInfo.singleStoneNum.ToString();
            MedalGachaButton.MultipleButton.textNum.text = modelData.ServerGachaData.gachaMedalInfo.multipleStoneNum.ToString();
            setPossessionArea("所持 メダル", modelData.ServerGachaData.gachaMedalInfo.hasNum.ToString(), spriteListUseItemIcon[2]);

            buttonMedalControll(modelData);
        }

        // メダルガチャ可能回数による制御をする
        void buttonMedalControll(GachaModel modelData)
        {
            if (IsCanNotDraw(modelData.ServerGachaData.gachaMedalInfo.singleStoneNum, modelData.ServerGachaData.gachaMedalInfo.hasNum))
            {
                // A medal button that cannot draw is blacked out and its flag cleared, after which
                // its click handler does nothing.
                SetBlackOutButton(MedalGachaButton.SingleButton.button, MedalGachaButton.SingleButton.imageGachaText, MedalGachaButton.SingleButton.imageIcon, MedalGachaButton.SingleButton.textNum);
                isSingleMedal = false;
            }

            if (IsCanNotDraw(modelData.ServerGachaData.gachaMedalInfo.multipleStoneNum, modelData.ServerGachaData.gachaMedalInfo.hasNum)) {
                SetBlackOutButton(MedalGachaButton.MultipleButton.button, MedalGachaButton.MultipleButton.imageGachaText, MedalGachaButton.MultipleButton.imageIcon, MedalGachaButton.MultipleButton.textNum);
                isMultiMedal = false;
            }
        }

        //　チケットガチャ表示
        void ticketResultDisplay(GachaExecRes resData, GachaModel modelData)
        {
            buttonSetActive(false, false, false, true);
            showOmake(empty<MultipleOmakeList>());

            // The first ticket entry with the response's scheduleId supplies the costs, the count
            // held and the data passed to the ticket popups.
            ticketInfoModel = modelData.ServerGachaData.gachaTicketInfo.FirstOrDefault(x => x.scheduleId == resData.scheduleId);
            TicketGachaButton.SingleButton.textNum.text = ticketInfoModel.singleStoneNum.ToString() + "枚";
            TicketGachaButton.MultipleButton.textNum.text = ticketInfoModel.multipleStoneNum.ToString() + "枚";
            setPossessionArea("所持 チケット", ticketInfoModel.hasNum.ToString() + "枚", spriteListUseItemIcon[1]);
            // The ticket holdings hide the icon image even though setPossessionArea assigned it a
            // sprite; none of the other display methods sets enabled back to true.
            PossessionArea.imageItemIcon.enabled = false;

            buttonTicketControll(modelData);
        }

        // チケットガチャ可能回数による制御をする
        void buttonTicketControll(GachaModel modelData)
        {
            if (IsCanNotDraw(ticketInfoModel.singleStoneNum, ticketInfoModel.hasNum))
            {
                SetBlackOutButton(TicketGachaButton.SingleButton.button, TicketGachaButton.SingleButton.imageGachaText, TicketGachaButton.SingleButton.imageIcon, TicketGachaButton.SingleButton.textNum);
                isSingleTicket = false;
            }

            if (IsCanNotDraw(ticketInfoModel.multipleStoneNum, ticketInfoModel.hasNum))
            {
                SetBlackOutButton(TicketGachaButton.MultipleButton.button, TicketGachaButton.MultipleButton.imageGachaText, TicketGachaButton.MultipleButton.imageIcon, TicketGachaButton.MultipleButton.textNum);
                isMultiTicket = false;
            }
        }

        // 所持エリアをセットする
        void setPossessionArea(string txtHasName, string strHasNum, Sprite sprIcon)
        {
            // txtHasName is a key resolved through T.Get().GetString, not text shown as is.
            PossessionArea.textItemName.text = T.Get().GetString(txtHasName);
            PossessionArea.textItemNum.text = strHasNum;
            PossessionArea.imageItemIcon.sprite = sprIcon;
            // Resizes the image to the pixel size of the new sprite.
            PossessionArea.imageItemIcon.SetNativeSize();
        }

        // ガチャボタンを制御する
        void buttonSetActive(bool isSpecial, bool isDiamond, bool isMedal, bool isTicket)
        {
            SpecailGachaButton.obj.SetActive(isSpecial);
            DiamondGachaButton.obj.SetActive(isDiamond);
            MedalGachaButton.obj.SetActive(isMedal);
            TicketGachaButton.obj.SetActive(isTicket);
        }

        public TItem[] empty<TItem>()
        {
            // Gives medal and ticket results a zero-length list for showOmake.
            return (TItem[])Enumerable.Empty<TItem>();
        }

        void showOmake<TOmake>(IList<TOmake> omakeList) where TOmake : MultipleOmakeList
        {
            // With entries, the panel is switched on only at the end of the coroutine, after the
            // icons load; with none, it is hidden at once.
            if (omakeList.Count() > 0)
            {
                StartCoroutine(CreateOmakeObject(omakeList));
            }
            else
            {
                Omake.objOmake.SetActive(false);
            }
        }

        IEnumerator CreateOmakeObject<TOmake>(IList<TOmake> omakeList) where TOmake : MultipleOmakeList
        {
            // One item icon path per bonus entry, built from objectImage with the same prefix and
            // suffix as item icons.
            var itemIconFilePaths = new List<string>();
            foreach (var omake in omakeList)
            {
                itemIconFilePaths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + omake.objectImage + ".png");
            }

            IDictionary<string, Texture2D> itemIconTexture;
            using (var loader = new TextureLoader(itemIconFilePaths))
            {
                yield return StartCoroutine(loader);
                itemIconTexture = loader.DetachContents();
            }

            // One copy of objOmakeItemBase is added to objGrid per entry; objGrid's existing
            // children are not removed in this method, so each call adds to what is there.
            foreach (var omake in omakeList)
            {
                GameObject obj = Instantiate(Omake.objOmakeItemBase);
                Transform objtrans = obj.transform;
                objtrans.SetParent(Omake.objGrid.transform, false);
                obj.GetComponent<GachaCommonItemIconView>().CreateItemIcon(omake, itemIconTexture);
            }
            // Activated only after every entry has been built.
            Omake.objOmake.SetActive(true);
        }
        
        public void OpenPopUpSingleSpecialConfirmation()
        {
            // Every handler checks the unit limit first; a full box always wins over currency
            // checks.
            if (isUserUnitLimit)
            {
                gachaSingleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            // Special and diamond handlers fall back to the diamond purchase confirmation when the
            // flag is false, while ticket and medal handlers do nothing in that case.
            if (isSingleDiamond)
            {
                gachaSingleResultController.OpenPopUpSingleSpecialConfirmation();
            }
            else
            {
                gachaSingleResultController.OpenPopUpDiamondPurchaseConfirmation();
            }
        }

        public void OpenPopUpMultipleSpecialConfirmation()
        {
            if (isUserUnitLimit)
            {
                gachaSingleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            if (isMultiDiamond)
            {
                gachaSingleResultController.OpenPopUpMultipleSpecialConfirmation();
            }
            else
            {
                gachaSingleResultController.OpenPopUpDiamondPurchaseConfirmation();
            }
        }

        public void OpenPopUpSingleDiamondConfirmation()
        {
            if (isUserUnitLimit)
            {
                gachaSingleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            if (isSingleDiamond)
            {
                gachaSingleResultController.OpenPopUpSingleDiamondConfirmation();
            }
            else
            {
                gachaSingleResultController.OpenPopUpDiamondPurchaseConfirmation();
            }
        }

        public void OpenPopUpMultipleDiamondConfirmation()
        {
            if (isUserUnitLimit)
            {
                gachaSingleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            if (isMultiDiamond)
            {
                gachaSingleResultController.OpenPopUpMultipleDiamondConfirmation();
            }
            else
            {
                gachaSingleResultController.OpenPopUpDiamondPurchaseConfirmation();
            }
        }

        public void OpenPopUpSingleTicketConfirmation()
        {
            if (isUserUnitLimit)
            {
                gachaSingleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            if (isSingleTicket)
            {
                // Passes the entry chosen in ticketResultDisplay; only ticket popups need the
                // schedule data.
                gachaSingleResultController.OpenPopUpSingleTicketConfirmation(ticketInfoModel);
            }
        }

        public void OpenPopUpMultipleTicketConfirmation()
        {
            if (isUserUnitLimit)
            {
                gachaSingleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            if (isMultiTicket)
            {
                gachaSingleResultController.OpenPopUpMultipleTicketConfirmation(ticketInfoModel);
            }
        }

        public void OpenPopUpSingleMedalConfirmation()
        {
            if (isUserUnitLimit)
            {
                gachaSingleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            if (isSingleMedal)
            {
                gachaSingleResultController.OpenPopUpSingleMedalConfirmation();
            }
        }

        public void OpenPopUpMultipleMedalConfirmation()
        {

            if (isUserUnitLimit)
            {
                gachaSingleResultController.OpenPopUpUnitOverCommon();
                return;
            }

            if (isMultiMedal)
            {
                gachaSingleResultController.OpenPopUpMultipleMedalConfirmation();
            }
        }

        public void SetActiveNew(bool isActive)
        {
            iconNew.SetActive(isActive);
        }

        public void SetActivePresentBox(bool isActive)
        {
            iconPresentBox.SetActive(isActive);
        }

        /// <summary>
        /// Needs model, which only a unit result sets; plays the open sound, then starts loading
        /// the detail resources with OnSuccess as the callback.
        /// </summary>
        public void OnClickShowUnitDetail()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Open);
            UnitIconButtonModel buttonModel = new UnitIconButtonModel();
            buttonModel.Initialize(model.userUnitLogId);

            SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(
                buttonModel,
                UnitDetailDesplay.Current,
                UnitDetailLayoutType.Gacha,
                OnSuccess);
        }

        public void OnSuccess(UnitIconButtonModel res, Ralvizo.UnitDetailDesplay desplay, Ralvizo.UnitDetailLayoutType layoutType)
        {
            // Builds the detail data from the loaded model with the display mode and layout passed
            // back, then opens the popup.
            PopupUnitDetail.UnitDetailData unitDetailData = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(unitDetailData);
        }

        public ObjectRecord SetModel(ObjectRecord objectRecordModel)
        {
            // Stores the record and returns it.
            return model = objectRecordModel;
        }
    }
}
