/*
 * Display panel of player stats with setter methods. Each setter copies the given strings straight
 * into labels without formatting. After the CenterOnChild scroller finishes centering,
 * OnFinishedScroll shows or hides the left and right arrows depending on which page is centered.
 * The handler is subscribed in Start, so arrow updates begin only once this component has started.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{

    /// <summary>
    /// プレイヤー情報表示
    /// </summary>
    public class PlayerInfoStats : MonoBehaviour
    {
        /// <summary>
        /// Receives the sprite passed to SetUIUnit2D.
        /// </summary>
        public Image imageUnit2D; // ユニット情報

        /// <summary>
        /// Filled by SetUIPlayerComment; the comment is not localized or trimmed.
        /// </summary>
        public Text textComment; // プレイヤーコメント
        public Text textPlayerName; // プレイヤー名

        // 総合成績
        #region
        public Text textAllBattle; // 総合成績 参加数
        public Text textAllWin; // 総合成績勝利数
        public Text textAllKill; // 総合成績討伐数
        #endregion

        // 外界を知る者たち戦績
        #region
        public Text textStageCallenge; // 外界を知る着戦績　挑戦数
        public Text textClear; // 外界を知る着戦績　クリア数
        public Text textAdventChallenge; // 外界を知る着戦績　アドベント挑戦数
        public Text textAdventClear; // 外界を知る着戦績　アドベントクリア数
        public Text textNoContinueClear; // 外界を知る着戦績　ノーコンティニュークリア数
        #endregion

        // 協力チャレンジ成績
        #region
        public Text textFreeBattle; // 協力チャレンジ戦績　戦闘数
        public Text textFreeWin; // 協力チャレンジ戦績　勝数
        public Text textFreeLose; // 協力チャレンジ戦績　負数
        #endregion

        // 夢幻討滅戦成績
        #region
        public Text textDreamBattle; // 夢幻討滅戦成績　戦闘数
        public Text textDreamWin; // 夢幻討滅戦成績　勝数
        public Text textDreamLose; // 夢幻討滅戦成績　負数
        #endregion

        // コロシアム戦成績
        #region
        public Text textColloRank; // コロシアム戦戦績　ランク
        public Text textColloBattle; // コロシアム戦戦績　戦闘数
        public Text textColloWin; // コロシアム戦戦績　勝数
        public Text textColloLose; // コロシアム戦戦績　負数
        #endregion

        /// <summary>
        /// The arrows are toggled only by OnFinishedScroll; their starting state comes from the
        /// scene.
        /// </summary>
        public GameObject objArrowLeft;     // 左矢印
        public GameObject objArrowRight;    // 右矢印

        /// <summary>
        /// Must be assigned before Start, which subscribes to its onFinished event.
        /// </summary>
        public CenterOnChild centerOnChild;

        /// <summary>
        /// Compared by reference against the scroller's centered target to decide whether the left
        /// edge is reached.
        /// </summary>
        public GameObject objStatsLeft;         // 総合成績テキスト
        public GameObject objStatsRight;        // クエストテキスト

        /// <summary>
        /// Subscribes once in Start; the handler is never removed in this class.
        /// </summary>
        void Start()
        {
            centerOnChild.onFinished += OnFinishedScroll;
        }

        /// <summary>
        /// Compares the centered target's GameObject with the two edge pages. For example,
        /// centering objStatsLeft hides the left arrow and shows the right one.
        /// </summary>
        public void OnFinishedScroll()
        {
            // スクロールが左端に行くと左の矢印が消える
            if (centerOnChild.targetObjTrans.gameObject == objStatsLeft)
            {
                // The left edge is centered, so only the right arrow stays visible.
                objArrowLeft.SetActive(false);
                objArrowRight.SetActive(true);
            }
                // スクロールが右端に行くと右の矢印が消える
            else if (centerOnChild.targetObjTrans.gameObject == objStatsRight)
            {
                // The right edge is centered, so only the left arrow stays visible.
                objArrowLeft.SetActive(true);
                objArrowRight.SetActive(false);
            }
            else
            {
                // Any other centered page shows both arrows.
                objArrowLeft.SetActive(true);
                objArrowRight.SetActive(true);
            }
        }

        /// <summary>
        /// Replaces the sprite without resizing the image.
        /// </summary>
        public void SetUIUnit2D(Sprite spriteUnit)
        {
            imageUnit2D.sprite = spriteUnit;
        }

        public void SetUIPlayerName(string strPlayerName)
        {
            textPlayerName.text = strPlayerName;
        }

        public void SetUIPlayerComment(string strComment)
        {
            textComment.text = strComment;
        }

        /// <summary>
        /// All three values must already be formatted strings; nothing is converted here.
        /// </summary>
        public void SetUIALL(string strAllBattle, string strAllWin, string strAllKill)
        {
            textAllBattle.text = strAllBattle;
            textAllWin.text = strAllWin;
            textAllKill.text = strAllKill;
        }

        /// <summary>
        /// Parameter order must match the label order shown on the fields.
        /// </summary>
        public void SetUISoro(string strStageChallenge, string strClear, string strAdventChallenge, string strAdventClear, string strNoContinue)
        {
            textStageCallenge.text = strStageChallenge;
            textClear.text = strClear;
            textAdventChallenge.text = strAdventChallenge;
            textAdventClear.text = strAdventClear;
            textNoContinueClear.text = strNoContinue;
        }

        /// <summary>
        /// Battle, win and lose are set in that order.
        /// </summary>
        public void SetUIFree(string strFreeBattle, string strFreeWin, string strFreeLose)
        {
            textFreeBattle.text = strFreeBattle;
            textFreeWin.text = strFreeWin;
            textFreeLose.text = strFreeLose;
        }

        /// <summary>
        /// The win value comes from the second parameter.
        /// </summary>
        public void SetUIDream(string strDreamBattle, string dtrDreamWin, string strDreamLose)
        {
            textDreamBattle.text = strDreamBattle;
            textDreamWin.text = dtrDreamWin;
            textDreamLose.text = strDreamLose;
        }

        /// <summary>
        /// Rank first, then battle, win and lose.
        /// </summary>
        public void SetUIColloseum(string strColloRank, string strColloBattle, string strColloWin, string strColloLose)
        {
            textColloRank.text = strColloRank;
            textColloBattle.text = strColloBattle;
            textColloWin.text = strColloWin;
            textColloLose.text = strColloLose;
        }
    }
}
