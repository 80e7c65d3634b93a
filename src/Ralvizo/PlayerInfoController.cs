/*
 * Player info page. Show turns on the loading indicator, hides every stats group, and requests
 * player info. The callback Initialize turns loading off, shows the groups, starts the name and
 * comment model coroutines and the colosseum class icon loads, and fills each stats view. It shows
 * the colosseum section only when combined play count is at least 1. The name and comment popups
 * call back into OnClickPlayerNameButton and OnClickPlayerCommentButton, which upload the text
 * and, on success, refresh both models and close the emoji caution popup. BackPage closes the
 * topmost open layer before leaving the page.
 */
using System.Collections;
using Ralvizo;
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// プレイヤー情報画面
    /// 主人公ステータス「：」
    /// プレイヤーの詳細や戦績など表示
    /// </summary>
    public class PlayerInfoController : PageRoot
    {
        /// <summary>
        /// Handed to PopupManager.SetObjInner on Show.
        /// </summary>
        public GameObject PopUpInner;       // ポップアップインナー
        public GameObject ObjPlayerName;            // プレイヤーネーム
        public GameObject ObjPlayerComment;         // プレイヤーコメント
        /// <summary>
        /// Must carry PlayerNamePopupModel; it is also the object passed to MakePopup when the name
        /// popup opens.
        /// </summary>
        public GameObject ObjPlayerNamePopUp;       // プレイヤーネームポップアップ
        public GameObject ObjPlayerCommentPopUp;    // プレイヤーコメントポップアップ
        /// <summary>
        /// Must carry PopupInner; it is closed after a successful name update.
        /// </summary>
        public GameObject ObjNameEmojiCautionPopup;      // 絵文字利用エラーポップアップ
        public GameObject ObjCommentEmojiCautionPopup;      // 絵文字利用エラーポップアップ

        /// <summary>
        /// Popup titles for MakePopup; empty by default unless set in the Inspector.
        /// </summary>
        public string PopUpTitlePlayerName = string.Empty;      // プレイヤーネームのポップアップタイトル
        public string PopUpTitlePlayerComment = string.Empty;   // プレイヤーコメントのポップアップタイトル

        /// <summary>
        /// Stats views filled by Initialize; each must be assigned because they are used without
        /// null checks.
        /// </summary>
        [SerializeField] private PlayerGuildInfoView playerGuildInfoView;   // 所属ギルドView
        [SerializeField] private PlayerHistoryView playerHistoryView;       // ログイン履歴View
        [SerializeField] private PlayerSynthesisPerformanceView synthesisPerformanceView;   // 総合成績View
        [SerializeField] private PlayerColosseumPerformanceView colosseumPerformanceView;   // コロシアム成績View
        [SerializeField] private PlayerFreeBattleView freeBattleView;                       // 協力成績View
        [SerializeField] private PlayerPrivateBattleView privateBattleView;                 // 討滅成績View

        /// <summary>
        /// Groups toggled together by updateViewObject: hidden while loading, shown once data
        /// arrives.
        /// </summary>
        [SerializeField] private GameObject objPlayerInfo;                  // プレイヤーグループ
        [SerializeField] private GameObject objSynthesisPerformance;        // 総合成績グループ
        [SerializeField] private GameObject objColosseumPerformance;        // コロシアム成績グループ
        [SerializeField] private GameObject objFreeBattle;                  // 協力成績グループ
        [SerializeField] private GameObject objPrivateBattle;               // 討滅成績グループ

        public override void Show(object[] parameters = null)
        {
            // Parameters are discarded; base.Show always receives null.
            base.Show(null);

            // Loading stays on until Initialize turns it off in the response callback.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, false);

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PopUpInner);

            // view部品の描画オフ
            updateViewObject(false);
            
            // Initialize runs only when PlayerService invokes this callback; no failure handler is
            // passed here.
            PlayerService.GetPlayerInfo((playerInfo) =>
            {
                Initialize(playerInfo);
            });
        }

        // view部品の描画切替
        void updateViewObject(bool active)
        {
            // All five groups share one state; updateViewObject does not toggle the colosseum view
            // object itself, which Initialize decides separately.
            objPlayerInfo.SetActive(active);
            objSynthesisPerformance.SetActive(active);
            objColosseumPerformance.SetActive(active);
            objFreeBattle.SetActive(active);
            objPrivateBattle.SetActive(active);
        }

        // プレイヤー名変更独自ポップアップ制御
        #region Player Name Pop Up Event

        //プレイヤーネームポップアップ表示
        public void OpenPopUpPlayerName()
        {
            // Refreshes the popup's name from stored data before MakePopup shows it, so reopening
            // discards unsent edits.
            ObjPlayerNamePopUp.GetComponent<PlayerNamePopupModel>().UpdatePlayerName();
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(PopUpTitlePlayerName,ObjPlayerNamePopUp, PopupManager.EnumTitle.On);
        }
        #endregion

        #region Initialize by PlayerInformation

        //プレイヤ情報データ取得,モデル,ビューを更新
        public void Initialize(PlayerInfoRes playerInfo)
        {
            // Ends the loading indicator started in Show.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);

            // view部品の描画オン
            updateViewObject(true);

            // プレイヤーネーム
            StartCoroutine( ObjPlayerName.GetComponent<PlayerNameModel>().InitializePlayerName());
            // These coroutines only refresh from local user data and finish after one yielded
            // frame.
            StartCoroutine( ObjPlayerNamePopUp.GetComponent<PlayerNamePopupModel>().InitializePopUpPlayerName());

            // プレイヤーコメント
            StartCoroutine( ObjPlayerComment.GetComponent<PlayerCommentModel>().InitializePlayerComment());
            // Both the inline comment and the popup comment are filled from the same stored
            // comment.
            StartCoroutine( ObjPlayerCommentPopUp.GetComponent<PlayerCommentPopupModel>().InitializePopUpPlayerComment());

            // 現在到達クラス
            StartCoroutine(SetReachingColosseumIcon(playerInfo));
            // 現在クラス
            StartCoroutine(SetCurrentColosseumIcon(playerInfo));

            // 所属ギルド
            playerGuildInfoView.SetUI(playerInfo.guildData);
            // ログイン履歴
            playerHistoryView.SetUI(playerInfo);
            // 総合成績
            synthesisPerformanceView.SetUI(playerInfo);
            // 協力戦績
            freeBattleView.SetUI(playerInfo);
            // 討滅戦績
            privateBattleView.SetUI( playerInfo );

            // コロシアム戦績
            // コロシアム参加数が0の場合はコロシアム戦績を表示しない
            if (playerInfo.colosseumUserData.playCount + playerInfo.battleUserCareerData.royalPlayCount >= 1)
            {
                colosseumPerformanceView.gameObject.SetActive(true);
                // SetUI runs only when the section is visible, so it always has at least one play
                // to report.
                colosseumPerformanceView.SetUI(playerInfo);
            }
            else
            {
                // When hidden, SetUI is skipped, and the view's labels and icons are not updated.
                colosseumPerformanceView.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Loads the highest-reached class icon, using maxColosseumClassMstId. The server is asked
        /// only when the cache has no sprite.
        /// </summary>
        private IEnumerator SetReachingColosseumIcon(PlayerInfoRes playerInfo)
        {
            // 現在到達クラスアイコン
            if (RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(playerInfo.colosseumUserData.maxColosseumClassMstId) == null)
            {
                // Waits for the loader's coroutine so the cache can be filled before the read
                // below.
                yield return StartCoroutine(RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.LoadColosseumClassSpriteFromServer(playerInfo.colosseumUserData.maxColosseumClassMstId));
            }
            // Reads from the cache again after the optional load and passes the result to the
            // synthesis view.
            synthesisPerformanceView.setReachingClassIcon(RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(playerInfo.colosseumUserData.maxColosseumClassMstId));
        }

        /// <summary>
        /// Same flow as SetReachingColosseumIcon but for colosseumClassMstId, the current class.
        /// </summary>
        private IEnumerator SetCurrentColosseumIcon(PlayerInfoRes playerInfo)
        {
            // 現在クラスアイコン
            if (RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(playerInfo.colosseumUserData.colosseumClassMstId) == null)
            {
                yield return StartCoroutine(RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.LoadColosseumClassSpriteFromServer(playerInfo.colosseumUserData.colosseumClassMstId));
            }
            // Writes into the current-class slot of the synthesis view.
            synthesisPerformanceView.setCurrentClassIcon(RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(playerInfo.colosseumUserData.colosseumClassMstId));  
        }

        #endregion
        
        #region Player Comment Pop Up Event

        //プレイヤーコメントポップアップ表示
        public void OpenPopUpPlayerComment()
        {
            // Reloads the stored comment into the popup before showing it, discarding unsent
            // edits.
            ObjPlayerCommentPopUp.GetComponent<PlayerCommentPopupModel>().UpdatePlayerComment();
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(PopUpTitlePlayerComment, ObjPlayerCommentPopUp, PopupManager.EnumTitle.On);
        }

        #endregion

        #region Server to Controller
        // プレイヤー名ポップアップ　Server Event

        // プレイヤー名をサーバーに送る
        public void OnClickPlayerNameButton(Text textPlayerName)
        {
            // Sends the label text. Only success updates anything; the error callback is empty, so
            // a failure leaves the popups as they are.
            PlayerService.UpdateUserName(textPlayerName.text,
                (UserDataOwnRes updateUserData) =>
                {
                    // 変更するのはUserDataRecordで取り扱うusrName　このプレイヤー名をuserDataRecord,もしくは，Modelで取得するために
                    ObjPlayerName.GetComponent<PlayerNameModel>().UpdatePlayerName();
                    // Both name displays reread stored user data, which the success path relies on
                    // having been updated.
                    ObjPlayerNamePopUp.GetComponent<PlayerNamePopupModel>().UpdatePlayerName();
                    // Closes the emoji caution popup even when it was not the path that led here.
                    ObjNameEmojiCautionPopup.GetComponent<PopupInner>().ClosePopup();
                },//成功した場合
                (AppResErrorContainer error) =>
                {
                }//エラー発生
                );
        }

        // プレイヤーコメントをサーバーに送る
        public void OnClickPlayerCommentButton(Text textPlayerComment)
        {
            // Only a success callback is supplied for the comment update.
            PlayerService.UpdateUserComment(textPlayerComment.text,
                (UserDataOwnRes updateUserData) =>
                {
                    // Refreshes the inline comment and the popup comment from stored data after
                    // the upload succeeds.
                    ObjPlayerComment.GetComponent<PlayerCommentModel>().UpdatePlayerComment();
                    ObjPlayerCommentPopUp.GetComponent<PlayerCommentPopupModel>().UpdatePlayerComment();
                    // Closes the comment emoji caution popup as part of every successful update.
                    ObjCommentEmojiCautionPopup.GetComponent<PopupInner>().ClosePopup();
                }//成功した場合
                );
        }
        #endregion

        #region override 戻るボタンセット

        /// <summary>
        /// Handles back in priority order: any error popup blocks it, then an open unit detail
        /// popup closes, then the newest active listed popup closes. Only when none of these apply
        /// does it play a sound and switch to the menu page. Each step returns, so one press closes
        /// one layer.
        /// </summary>
        public override void BackPage()
        {
            // Any error popup in the scene swallows the back action entirely.
            var errorPopUpController = FindObjectsOfType<AppErrorPopupController>();
            if (errorPopUpController.Length > 0)
            {
                return;
            }

            // Closes the unit detail popup with its tween and hides its back effect cover.
            var popupUnitDetail = (PopupUnitDetail)FindObjectOfType(typeof(PopupUnitDetail));
            if (popupUnitDetail != null && popupUnitDetail.isOpen == true)
            {
                popupUnitDetail.CloseTweenScale();
                popupUnitDetail.SetActiveUnitBackEffCover(false);
                return;
            }

            // Walks from the end so the most recently added popup is checked first; for Count 3 it
            // tries indices 2, 1 and 0 and closes only the first active one.
            for (var i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }

            // Leaving the page plays the decide sound and loads MenuTopPage in MenuScene with the
            // full-screen loading effect.
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                CommonConst.GENERAL_PAGE_PATH + "MenuScene",
                "MenuTopPage",
                null,
                LoadingWindow.LoadEffectType.FullScreenLoading);
        }
        #endregion override 戻るボタンセット

        /// <summary>
        /// Opened by the name popup when emoji are detected; shown without a title.
        /// </summary>
        public void OpenPopUpNameEmojiCaution()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, ObjNameEmojiCautionPopup, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// Called from PlayerCommentPopupView when the entered comment contains emoji.
        /// </summary>
        public void OpenPopUpCommentEmojiCaution()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, ObjCommentEmojiCautionPopup, PopupManager.EnumTitle.Off);   
        }
    }
}
