/*
 * Drives the home page: each Show checks the app version's beta flag to toggle the multiplayer
 * click, runs the base show, then initialize starts music, sets the popup depth root, loads
 * notices, wires buttons once and fires requests for party icons, presents and the mission badge.
 * Party icons come from coroutines that read the active deck, load up to three stand images and
 * hand sprites to circleView. Joining a room resolves the typed number on the server, takes free
 * or private format from its last letter, fills MatchingDataEntity and opens the deck page.
 * BackPage closes a popup before falling back to the top page.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ralvizo;
using ValbeTec;
using Lorroren;
using Lorroren.Common;
using System;
using Lorroren.ResourceManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using MessagePack;

namespace Ralvizo
{
	/// <summary>
	/// battleFormat and battleDeckDisplayMode hold the room type chosen by
	/// checkRoomNoAndTransitToDeck until they are passed to the deck page.
	/// </summary>
	public class HomeController : PageRoot
	{
	    /// <summary>ポップアップdepth管理用オブジェクト</summary>
	    public GameObject PopupInner;
        public HomeContensView contentsView;
        public CircleUnitView circleView;

        /// <summary>
        /// Inspector-set list of navigation buttons; addBtnEvent turns each entry that has a button
        /// into a click that plays its sound and switches page.
        /// </summary>
        [SerializeField] private PageSwitchButtonGroup buttonGroup;
        [SerializeField] private GameObject NewMissionIcon;
        [SerializeField] private GameObject PresentNotReceivedIcon;
        [SerializeField] private Button informationBtn;
        [SerializeField] private NoticeButtonController noticeButtonCon;
        [SerializeField] private Button multiBattleBtn;
        [SerializeField] private GameObject objPasswordInput;
        [SerializeField] private GameObject objInvalidRoomNo;
        [SerializeField] private GameObject objWaitLastBattleEnd;

        private BattleDeckDisplayMode battleDeckDisplayMode;
        private BattleFormat battleFormat;
        /// <summary>
        /// Set by the first addBtnEvent call so repeated Show calls don't stack duplicate listeners
        /// on the same buttons.
        /// </summary>
        private bool isBtnEventAdded;

        [SerializeField] private GameObject battleBtnArrow;
        [SerializeField] private GameObject objBackButtonPopup;

        #region StartProcess
        /// <summary>
        /// isCBT only starts an asynchronous version request, so the multiplayer click state is
        /// applied when that reply arrives, possibly after initialize has run.
        /// </summary>
        public override void Show(params object[] parameters)
        {
            //CBT用 ここから
            isCBT();
            //CBT用 ここまで
            base.Show(parameters);
		    initialize();
        }

		/// <summary>
		/// Runs on every Show; the button listeners below are added only on the first call.
		/// </summary>
		void initialize()
        {
            //サウンド
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Bgm_Main);
            //ポップアップdepth管理用
            PopupManager.Instance.SetObjInner(PopupInner);
            //noticeList
            noticeButtonCon.LoadNewNoticeMstList();
            //addBtnEvent
            addBtnEvent();
            //setParty
            StartCoroutine(setParty());
            //プレゼント配布
            deliveryDistribution();
            //ミッションアイコン
            setNewMissionIcon();
            // The quest tutorial cursor stays visible until every tutorial battle is cleared; any
            // result other than true shows it.
            contentsView.SetActiveTutorialCursorQuest(BattleEntryLogic.IsAllTutorialBattleCleared() != true);

            var bda = new BattleDataAccess();
            var colosseumBatle = bda.GetBattleMstToHeldColosseum();
            // The arrow shows only while a colosseum battle is held; a null result hides it.
            if (colosseumBatle != null)
            {
                battleBtnArrow.SetActive(true);
            }
            else
            {
                battleBtnArrow.SetActive(false);
            }

            // Chat and the tutorial lead are launched on every Show, not only the first.
            InGameChat.Instance.Launch();
            
            TutorialLeadView.Instance.PlayTutorialLead();

        }

        /// <summary>
        /// Adds listeners once; later calls return without adding them again.
        /// </summary>
        void addBtnEvent()
        {
            if (isBtnEventAdded)
            {
                return;
            }
            isBtnEventAdded = true;

            informationBtn.onClick.AddListener(() => noticeButtonCon.OnButtonClicked());

            multiBattleBtn.onClick.AddListener(() => OnClickShowPasswordInput());

            // Entries without a button are skipped; each listener captures its own entry, so a
            // click plays that entry's sound, Se_Ui_Open by default, then switches to its scene
            // and page.
            buttonGroup.switchBtnList.ToList().ForEach(info =>
            {
                if (info.btnObj != null)
                {
                    info.btnObj.onClick.AddListener(() => {
                        SoundManager.Instance.Play(info.sound);
                        switchPage(info.sceneName, info.pageName);
                    });
                }
            });
        }

        /// <summary>
        /// A null or empty sceneName switches by page name alone, e.g. sceneName "" with pageName
        /// "X" calls SwitchPage("X"); otherwise the scene-and-page overload is used.
        /// </summary>
        void switchPage(string sceneName, string pageName)
        {
            if(string.IsNullOrEmpty(sceneName))
            {
                SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(pageName);
            }
            else
            {
                SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(sceneName, pageName);
            }
        }

        /// <summary>
        /// Reads the active deck number, empties the cached user unit dictionary, builds a fresh
        /// UnitDeck and starts setUnitImage for that deck's main data without waiting for it.
        /// </summary>
        private IEnumerator setParty()
        {

            var activeDeckRecord = new UnitDeckActiveAccess().GetUnitDeckData();
            var activeDeckNo = activeDeckRecord.deckNo;

            UnitDataCacheEntity.userUnitDataDic.Clear();

            var unitDeck = new UnitDeck();
            unitDeck.Initialize();

            UnitDeck.UnitDeckMainData mainDeckData = unitDeck.GetMainDeckData(activeDeckNo);

			StartCoroutine(setUnitImage(mainDeckData));
            
			yield return 0;
        }

        /// <summary>
        /// A null deck does nothing. Each filled slot (main, sub1, sub2) queues its image path on
        /// one TextureLoader and records it under a slot key, so after the single load each texture
        /// can be looked up per slot.
        /// </summary>
        private IEnumerator setUnitImage(UnitDeck.UnitDeckMainData mainDeckData)
        {
            if (mainDeckData == null)
            {
                yield break;
            }

			var imagePathDict = new Dictionary<string, string>();

			IDictionary<string, Texture2D> texList;
			using (var tLoader = new TextureLoader())
			{
				if (mainDeckData.IsMainUnit())
				{
					var mainImagePath = getUnitImagePath(mainDeckData.unitMstRecord.image);
					tLoader.Add(mainImagePath);
					imagePathDict.Add("main", mainImagePath);
				}

				if (mainDeckData.isSubUnit1())
				{
					var sub1ImagePath = getUnitImagePath(mainDeckData.subUnit1.unitMstRecord.image);
					tLoader.Add(sub1ImagePath);
					imagePathDict.Add("sub1", sub1ImagePath);
				}

				if (mainDeckData.isSubUnit2())
				{
					var sub2ImagePath = getUnitImagePath(mainDeckData.subUnit2.unitMstRecord.image);
					tLoader.Add(sub2ImagePath);
					imagePathDict.Add("sub2", sub2ImagePath);
				}

				yield return StartCoroutine(tLoader);
				texList = tLoader.DetachContents();
			}

            // Slots that are empty, or whose texture didn't load, stay null and reach
            // SetUIUnitIcon as null sprites; created sprites cover the whole texture with the
            // pivot at the bottom-left.
            Sprite mainSprite = null;
            Sprite sub1Sprite = null;
            Sprite sub2Sprite = null;

            if (imagePathDict.ContainsKey("main"))
            {
                Texture2D mainTex;
                texList.TryGetValue(imagePathDict["main"], out mainTex);
                if (mainTex != null)
                {
                    mainSprite = Sprite.Create(mainTex, new Rect(0, 0, mainTex.width, mainTex.height), Vector2.zero);
                }
            }

            if (imagePathDict.ContainsKey("sub1"))
            {
                Texture2D sub1Tex;
                texList.TryGetValue(imagePathDict["sub1"], out sub1Tex);
                if (sub1Tex != null)
                {
                    sub1Sprite = Sprite.Create(sub1Tex, new Rect(0, 0, sub1Tex.width, sub1Tex.height), Vector2.zero);
                }
            }

            if (imagePathDict.ContainsKey("sub2"))
            {
                Texture2D sub2Tex;
                texList.TryGetValue(imagePathDict["sub2"], out sub2Tex);
                if (sub2Tex != null)
                {
                    sub2Sprite = Sprite.Create(sub2Tex, new Rect(0, 0, sub2Tex.width, sub2Tex.height), Vector2.zero);
                }
            }

            circleView.SetUIUnitIcon(mainSprite, sub1Sprite, sub2Sprite);
            circleView.GetDeckData(mainDeckData);
        }

        /// <summary>
        /// Joins the stand-image folder from ViewElementEintity with the name and ".png", e.g.
        /// folder "units/" and name "a1" give "units/a1.png".
        /// </summary>
        private string getUnitImagePath(string imageName)
        {
            return string.Format("{0}{1}.png", ViewElementEintity.Instance.strUnitStandImagePath, imageName);
		}

        /// <summary>
        /// Zero or a negative id hides the badge.
        /// </summary>
        void setPresentNotReceivedIcon()
        {
            PresentService.getOldestPresentDataId(oldestPresentDataIdSelectRes =>
            {
                //受け取っていないものがあるとき
                if (oldestPresentDataIdSelectRes.oldestPresentDataId > 0)
                {
                    PresentNotReceivedIcon.SetActive(true);
                }
                else
                {
                    PresentNotReceivedIcon.SetActive(false);
                }
            });
        }

        /// <summary>
        /// The present badge is refreshed only inside the delivery response, so presents delivered
        /// by this call are counted.
        /// </summary>
        void deliveryDistribution()
        {
            PresentService.deliveryDistribution(deliveryDistributionRes =>
            {
                Debug.Log("MyPageController::deliveryDistribution(). Res.");
                setPresentNotReceivedIcon();
            });
        }

        /// <summary>
        /// The count covers new plus cleared missions; zero hides the badge.
        /// </summary>
        void setNewMissionIcon()
        {
            MissionService.getNewMissionAndClearedMissionCount(newMissionCountRes =>
            {
                //新規ミッションがあるとき
                if (newMissionCountRes.newMissionAndClearedMissionCount > 0)
                {
                    NewMissionIcon.SetActive(true);
                }
                else
                {
                    NewMissionIcon.SetActive(false);
                }
            });
        }
        #endregion


        #region マルチ入口
        /// <summary>
        /// Opens the room-number popup; backing out of it clears the entered digits.
        /// </summary>
        public void OnClickShowPasswordInput()
        {
            // バックボタンが押された時動作を実装
            Action backButtonCallback = () =>
            {
                objPasswordInput.GetComponent<FriendSerachPopupPassInput>().ClearNum(false);
            };

            PopupManager.Instance.MakePopup(string.Empty, objPasswordInput, PopupManager.EnumTitle.Off, backButtonCallback);
        }

        /// <summary>
        /// The number is read before the input is cleared, so the coroutine keeps the value even
        /// though the popup field is reset straight away.
        /// </summary>
        public void OnClickJoinMultiBattle()
        {
            string roomName = objPasswordInput.GetComponent<FriendSerachPopupPassInput>().strNum;

            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            StartCoroutine(getRoomNo(roomName));
            objPasswordInput.GetComponent<FriendSerachPopupPassInput>().ClearNum(false);
        }

        /// <summary>
        /// Waits for IsBattleClose to finish, then asks the server for the room only when a number
        /// was typed; an empty entry ends here without any popup.
        /// </summary>
        IEnumerator getRoomNo(string roomName)
        {
            yield return StartCoroutine(BattleEntryTopLogic.IsBattleClose());

            if (!string.IsNullOrEmpty(roomName))
            {
                GroupMatchingService.GetRoomNo(roomName, res => StartCoroutine(checkRoomNoAndTransitToDeck(roomName, res)));
            }
        }

        /// <summary>
        /// roomNoLong decides the outcome: empty shows the invalid-room popup and clears the stored
        /// room name; a trailing F means a free match, which also needs the last battle to have
        /// ended; a trailing P means a private match; any other ending is invalid.
        /// </summary>
        IEnumerator checkRoomNoAndTransitToDeck(string roomName, BattleRoomNoRes res)
        {
            var ownRoomNoFull = res.roomNoLong;

            if (string.IsNullOrEmpty(ownRoomNoFull))
            {
                PopupManager.Instance.MakePopup(string.Empty, objInvalidRoomNo, PopupManager.EnumTitle.Off, null);
                MatchingDataEntity.ClearRoomName();
                yield break;
            }

            if (ownRoomNoFull.EndsWith("F"))
            {
                this.battleFormat = BattleFormat.Free;
                this.battleDeckDisplayMode = BattleDeckDisplayMode.PartyMatchSub;

                yield return StartCoroutine(BattleEntryTopLogic.GetIsEndLastBattle());

                // If the last battle hasn't ended, the wait popup appears and no matching data is
                // written.
                if (BattleEntryTopLogic.IsEndLastBattle != true)
                {
                    PopupManager.Instance.MakePopup(string.Empty, objWaitLastBattleEnd, PopupManager.EnumTitle.Off, null);
                    yield break;
                }
            }
            else if (ownRoomNoFull.EndsWith("P"))
            {
                this.battleFormat = BattleFormat.Private;
                this.battleDeckDisplayMode = BattleDeckDisplayMode.PrivateMatchSub;
            }
            else
            {
                PopupManager.Instance.MakePopup(string.Empty, objInvalidRoomNo, PopupManager.EnumTitle.Off, null);
                yield break;
            }

            // Format and display mode go to the deck page as parameters, while owner, room name,
            // stage and rule are stored in MatchingDataEntity with the top page as inflow channel.
            object[] param = { this.battleFormat, this.battleDeckDisplayMode };
            MatchingDataEntity.inflowChannel = InflowChannel.Top;
            MatchingDataEntity.roomOwner = res.userId;
            MatchingDataEntity.roomName = roomName;
            MatchingDataEntity.stageId = res.stageId;
            MatchingDataEntity.ruleId = res.ruleId;
            BattleEntryLogic.TransitToDeckPage(param);
        }
        #endregion

        /// <summary>
        /// Any app error popup blocks back handling entirely; an open notice popup is closed before
        /// other popups are considered.
        /// </summary>
        public override void BackPage()
        {
            if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }
            else
            {
                var noticePopup = FindObjectOfType<NoticePopupController>();
                if (noticePopup != null)
                {
                    noticePopup.OnCloseButtonClicked();
                    return;
                }
            }

            // Walks the viewing list from its end and closes the first active popup found; only
            // when none is active does it return to TopPage in TopScene.
            for (var i = PopupManager.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }

            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "TopScene", "TopPage");
        }

          //CBT用targetプロパティを確認してクリック無効処理
        private void isCBT()
        {
                    // The reply decides the multiplayer click: a betaFlag equal to
                    // APP_BETAFLAG_CBT disables it, any other value enables it.
                    AppVersionService.GetAppVersionMst(res =>
            {
                if (CommonConst.APP_BETAFLAG_CBT == res.appVersionMstRecord.betaFlag)
                {
                    contentsView.SetActiveClickMulti(false);
                }else{
                    contentsView.SetActiveClickMulti(true);
                }
			});
            }

		/// <summary>
		/// Serializable so the button list appears in the inspector; sceneName may be left empty to
		/// stay in the current scene.
		/// </summary>
		[Serializable]
		private class PageSwitchButtonGroup
		{
			[SerializeField]
			public SwitchButtonInfo[] switchBtnList;

			[Serializable]
			public class SwitchButtonInfo
			{
				[SerializeField]
				public Button btnObj;
				[SerializeField]
				public string sceneName;
				[SerializeField]
				public string pageName;
				[SerializeField]
				public Sound.Main sound = Sound.Main.Se_Ui_Open;
			}
		}
	}
}
