/*
 * Shows one player slot in the free-matching room: the player's name, a lazily created unit icon,
 * and the ready, edit, COM and reset controls. SetUI fills the icon from a
 * BattlePlayerButtonModel. The click handlers switch the slot between CPU and human through
 * PhotonRoomContext and pass edit requests to the page controller. A long tap on the icon fetches
 * the unit's detail data, loads its resources and opens the unit detail popup, going through
 * showUnitDetail and then OnSuccess.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    public class BattleEntryFreeMatchingPlayerPrefab : MonoBehaviour {
        [SerializeField] GameObject objUnitIconBasePrefab;
        [SerializeField] GameObject objReadyIcon;
        [SerializeField] GameObject objComButton;
        [SerializeField] GameObject objEditButton;
        [SerializeField] GameObject objResetButton;
        [SerializeField] GameObject objIconCom;

        [SerializeField] Transform transCover;

        [SerializeField] Text textPlayerName;

        [SerializeField] UnitIcon unitIcon;
        [SerializeField] UnitIconLongTap longTap;
        /// <summary>
        /// OnClickEdit and OnLongTapUnitIcon read this field. SetUI's parameter of the same name
        /// does not assign it, and OnClickCom and OnClickReset read the model from this GameObject
        /// instead.
        /// </summary>
        [SerializeField] BattlePlayerButtonModel model;

        BattleEntryFreeMatchingController controller { get { return (BattleEntryFreeMatchingController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; } }

        void MakeUnit () {
            // An icon already set in the inspector or made earlier is kept. The long-tap handlers
            // are attached only when the icon is created here, so they are never attached twice.
            if (unitIcon == null) {
                var iconObj = Instantiate(objUnitIconBasePrefab);
                var iconTransform = iconObj.transform;
                iconTransform.SetParent(transCover);
                iconTransform.localPosition = Vector3.zero;
                iconTransform.localScale = Vector3.one;
                unitIcon = iconObj.GetComponent<UnitIcon>();

                longTap.OnLongTapStart += OnLongTapUnitIcon;
                longTap.OnTapFinish += OnClick;
            }
        }

        //==========================================================================================
        // 設定

        public void SetUI (string strPlayerName, BattlePlayerButtonModel model) {
            textPlayerName.text = strPlayerName;
            MakeUnit();

            // With a null model, only the name is set and the icon is created; ready, edit and
            // icon visibility stay as they were.
            if (model != null) {
                var unitIconSprite = RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.GetUnitSprite(model.UnitMstId);

                var icon = new UnitIcon.UnitIconData();
                icon.iLv = model.UnitLevel;
                icon.iLvMax = model.UnitLevelMax;
                icon.iStar = model.Rarity;
                icon.iStarMax = model.MaxRarity;
                icon.iElement = model.Element;

                // CPU slots drop rarity and the unit sprite and hide stars, level and element;
                // human slots show all three with the loaded sprite.
                if (model.IsCpu) {
                    icon.iStar = 0;
                    icon.iStarMax = 0;
                    icon.spriteUnit = null;
                    unitIcon.SetUI(icon);
                    unitIcon.SetActiveAll(false);
                    unitIcon.SetActiveStar(false);
                    unitIcon.SetActiveLv(false);
                    unitIcon.SetActiveElement(false);
                }
                else {
                    icon.spriteUnit = unitIconSprite;
                    unitIcon.SetUI(icon);
                    unitIcon.SetActiveAll(false);
                    unitIcon.SetActiveStar(true);
                    unitIcon.SetActiveLv(true);
                    unitIcon.SetActiveElement(true);
                }
                // A CPU icon is visible only when CpuOn is set; a human player's icon is always
                // visible.
                if (model.IsCpu) {
                    unitIcon.gameObject.SetActive(model.CpuOn);
                }
                else {
                    unitIcon.gameObject.SetActive(true);
                }

                // Overrides any earlier SetActiveEdit call, hiding edit once the player is ready.
                objEditButton.SetActive(!model.EntryReady);
            }
        }

        //==========================================================================================
        // ボタンのトグル

        public void SetToggle () {
            // Inverts the ready icon's current active state.
            SetActiveReady(!objReadyIcon.GetActive());
        }

        //==========================================================================================
        // アクティブ設定

        public void SetActiveReady (bool isActive) {
            objReadyIcon.SetActive(isActive);
        }
        public void SetActiveCom (bool isActive) {
            objComButton.SetActive(isActive);
        }
        public void SetActiveComIcon (bool isActive) {
            objIconCom.SetActive(isActive);
        }
        public void SetActiveEdit (bool isActive) {
            objEditButton.SetActive(isActive);
        }

        public void SetActiveReset (bool isActive) {
            objResetButton.SetActive(isActive);
        }

        //==========================================================================================
        // ボタン

        public void OnClickEdit () {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
            controller.OnClickPartyEdit(model);
        }
        public void OnClickCom () {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("コンピューターにする");
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
            // COM and reset swap places so only one of the pair shows, and OnClickReset does the
            // reverse. The CPU flag is written for the UserId of the model on this same GameObject
            // before ResizeMaxPlayers is called.
            SetActiveCom(false);
            SetActiveReset(true);

            var data = GetComponent<BattlePlayerButtonModel>();

            PhotonRoomContext.SetCpuOn(data.UserId, true);
            PhotonRoomContext.ResizeMaxPlayers();
        }
        public void OnClickReset () {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("リセットする");
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);
            SetActiveCom(true);
            SetActiveReset(false);

            var data = GetComponent<BattlePlayerButtonModel>();

            PhotonRoomContext.SetCpuOn(data.UserId, false);
            PhotonRoomContext.ResizeMaxPlayers();
        }

        public void OnClick () {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("on click");
        }

        public void OnLongTapUnitIcon () {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Open);
            ValbeTec.StaticUnityLoggerT<Debug>.LogFormat("AreaNo {0}    UserName {1}    UnitMstId {2}   userUnitDataId {3}", model.AreaNum, model.UserName, model.UnitMstId, model.UserUnitDataId);
            // A UserId of 0 or below skips the request, so no popup opens. The request is
            // asynchronous.
            if (model.UserId > 0) {
                UnitService.GetUnitDetailData(model.UserUnitDataId, unitDetailDataRes => {
                    showUnitDetail(unitDetailDataRes);
                });
            }
        }

        /// <summary>
        /// Rebuilds a user unit record from the detail response, wraps it in a button model and
        /// starts the resource load in Battle layout, with OnSuccess passed as the load callback.
        /// </summary>
        void showUnitDetail (UnitDetailDataRes res) {
            UserUnitDataRecord data = UnitLogic.GetUserUnitDataFromDetailData(res.unitDetailDataRecord);
            var unitIconButtonModel = new UnitIconButtonModel();
            unitIconButtonModel.Initialize(data);

            SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(unitIconButtonModel, UnitDetailDesplay.Current, UnitDetailLayoutType.Battle, OnSuccess);
        }

        /// <summary>
        /// Converts the loaded model into detail data for the given display and layout, then opens
        /// the unit detail popup with it.
        /// </summary>
        public void OnSuccess (UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType) {
            var data = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(data);
        }
    }
}
