/*
 * Drives the battle result screen's one-shot effects: rank up, colosseum class up or down, and the
 * experience, reward, score and friend panels. Class and rank data come from the shared
 * BattleResultCommonModel singleton. SetUIClass and SetUIRank push that data into the icons and
 * texts, and then an Animator trigger plays the effect. The class gauge and the experience gauge
 * also lock the bottom arrow buttons, and isPlayingAnim follows that lock. SetActive(false) fires
 * the "End" trigger and asks the BattleResultController on the same GameObject to check for an
 * area clear.
 */
using UnityEngine;
using Lorroren.Common;
using Ralvizo;

namespace Ralvizo {
public class BattleResultAnimView : MonoBehaviour {

    [SerializeField] private Animator animator;
    [SerializeField] private GameObject objCanvasSubUI;
    [SerializeField] private GameObject objCanvasDirection;

    [SerializeField] private GameObject objRankUpAnim;
    [SerializeField] private GameObject objClassUpAnim;
    [SerializeField] private GameObject objClassDownAnim;

    [SerializeField] private UnityEngine.UI.Image imageClassIconMain;
    [SerializeField] private UnityEngine.UI.Image imageClassIconAnim;
    [SerializeField] private UnityEngine.UI.Image imageClassIconNow;
    [SerializeField] private UnityEngine.UI.Image imageClassIconNext;
    [SerializeField] private UnityEngine.UI.Image imageRankIcon;

    [SerializeField] private UnityEngine.UI.Text textClassName;
    [SerializeField] private UnityEngine.UI.Text textClassRank;

    [SerializeField] private UnityEngine.UI.Text textRankBefore;
    [SerializeField] private UnityEngine.UI.Text textRankAfter;

    [SerializeField] private UnityEngine.UI.Button buttonBottomArrowLeft;
    [SerializeField] private UnityEngine.UI.Button buttonBottomArrowRight;

    [SerializeField] private Canvas[] canvasArray;

    [SerializeField] private BattleResultRewardExpView rewardExpView;
    [SerializeField] private BattleResultRewardItemSoloView itemSoloView;
    [SerializeField] private BattleResultCollosseumClassView classView;
    [SerializeField] private BattleResultRewardItemListView rewardItemView;
    [SerializeField] private BattleResultUserDetailListView userDetailListView;
    [SerializeField] private BattleResultFriendListView friendListView;

    public bool isClassUp = false;
    public bool isClassDown = false;
    public bool isRankUp = false;

    /// <summary>
    /// Where a Play method sets one of these *Animed flags, the flag makes that method run once;
    /// this class only ever sets them to true.
    /// </summary>
    public bool isClassUpAnimed = false;
    public bool isClassDownAnimed = false;
    public bool isRankUpAnimed = false;
    public bool isExpGuageAnim = false;
    public bool isSolorRewardAnimed = false;
    public bool isRewardItemAnimed = false;
    public bool isScoreAnimed = false;
    public bool isFriendMatorAnimed = false;
    
	/// <summary>
	/// Set only through SetActiveBottomButtonClick, as the inverse of the arrow buttons'
	/// interactable state, and read back by GetActive.
	/// </summary>
	private bool isPlayingAnim;//!< アニメーション中はtrue

    void Awake() {

        // Turns on every assigned canvas at startup, whatever its state in the scene; an empty
        // array does nothing.
        for (int i = 0, l = canvasArray.Length; i < l; i++)
            canvasArray[i].enabled = true;

    }

    /// <summary>
    /// Shows both canvases before firing the trigger so the rank-up animation is visible.
    /// </summary>
    public void PlayRankUp() {
        SetActive(true);

        animator.SetTrigger("RankUp");
    }

    public void PlayClassUp() {
        SetActive(true);

        animator.SetTrigger("ClassUp");
    }

    /// <summary>
    /// Locks the arrows and starts the class gauge tween once; the class view's SliderOnFinished
    /// unlocks them with SetActiveBottomButtonClick(true) when no further tween is needed.
    /// </summary>
    public void PlayAnimColosseumClassGuage() {
        if(!isClassUpAnimed) {
            isClassUpAnimed = true;
            SetActiveBottomButtonClick(false);
            classView.StartTween();
        }
    }

    /// <summary>
    /// Called by the class view when the gauge leaves the pre-battle class range; each helper acts
    /// only if its own flag on the model's colosseum data is set.
    /// </summary>
    public void PlayAnimColosseumClass() {
        playAnimClassUP();
        playAnimClassDown();
    }

    private void playAnimClassUP() {
        BattleResultColosseumUserDataModel.ColosseumUserDataEntity entity = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.ColosseumUserData;
        
        if(entity.isClassUp) {
            SoundManager.Instance.Play(Sound.Main.Se_Eff_ClassUp);
            // Rank-up and class-up share the animated UI, so the rank-up object is hidden here and
            // shown again only by PlayAnimRankUP.
            objRankUpAnim.SetActive(false);
            objClassUpAnim.SetActive(true);

            BattleResultColosseumUserDataModel.ColosseumUserDataEntity colosseumUserDataEntity = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.ColosseumUserData;
            ColosseumDataAccess colosseumDataAccess = new ColosseumDataAccess();
            // Next class id is one above the current class unless isLimitedMyClass reports it as
            // limited, e.g. class 5 gives 6, or 5 again when limited.
            bool isLimited = colosseumDataAccess.isLimitedMyClass(colosseumUserDataEntity.colosseumClassMstId);
            int iClassNext = !isLimited ? colosseumUserDataEntity.colosseumClassMstId + 1 : colosseumUserDataEntity.colosseumClassMstId;

            // Uses the model's current colosseumClassMstId, not the before id, for the main,
            // animation and now icons, and iClassNext for the next icon.
            SetUIClass(
                RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.ColosseumUserData.colosseumClassMstId),
                RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(iClassNext),
                RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.ColosseumUserData.largeName,
                RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.ColosseumUserData.middleName);

            PlayClassUp();
        }
    }

    /// <summary>
    /// Fills the same class UI as class-up but shows objClassDownAnim directly, with no Animator
    /// trigger and no SetActive(true) call for the canvases.
    /// </summary>
    private void playAnimClassDown() {
        BattleResultColosseumUserDataModel.ColosseumUserDataEntity entity = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.ColosseumUserData;
        if(entity.isClassDown) {
            BattleResultColosseumUserDataModel.ColosseumUserDataEntity colosseumUserDataEntity = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.ColosseumUserData;
            ColosseumDataAccess colosseumDataAccess = new ColosseumDataAccess();
            bool isLimited = colosseumDataAccess.isLimitedMyClass(colosseumUserDataEntity.colosseumClassMstId);
            int iClassNext = !isLimited ? colosseumUserDataEntity.colosseumClassMstId + 1 : colosseumUserDataEntity.colosseumClassMstId;

            SetUIClass(
                RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.ColosseumUserData.colosseumClassMstId),
                RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(iClassNext),
                RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.ColosseumUserData.largeName,
                RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.ColosseumUserData.middleName);

            SoundManager.Instance.Play(Sound.Main.Se_Eff_ClassDown);
            objClassDownAnim.SetActive(true);
        }
    }

    public void PlayAnimRankUP() {
		// Runs at most once and only if the model reports a rank up; the rank-up object is shown
		// and the class-up object hidden because both sit in the same animated UI.
		if (!isRankUpAnimed && RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.IsRankUp()) {
            SoundManager.Instance.Play(Sound.Main.Se_Eff_RankUp);
            isRankUpAnimed = true;
            objRankUpAnim.SetActive(true);
            objClassUpAnim.SetActive(false);

            BattleResultRewardDataModel.BattleUserRankLogEntity battleUserRankLogEntity = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleUserRankLog;
            // Ranks are shown as plain number text, before then after.
            SetUIRank(battleUserRankLogEntity.beforeUserRank.ToString(), RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleUserRankLog.afterUserRank.ToString());
            PlayRankUp();
        }
    }

    /// <summary>
    /// Locks the bottom arrows and starts the experience gauge tween, at most once.
    /// </summary>
    public void PlayAnimExpGuage() {
        if(!isExpGuageAnim) {
            isExpGuageAnim = true;
            SetActiveBottomButtonClick(false);
            rewardExpView.StartTween();
        }
    }

    public void PlayAnimSoloItem() {
        if(!isSolorRewardAnimed) {
            isSolorRewardAnimed = true;
            itemSoloView.StartAnim();
        }
    }

    /// <summary>
    /// The reward list, score and friend panels each start their view's PlayAnim once and then set
    /// their flag.
    /// </summary>
    public void PlayAnimRewardItem() {
        if(!isRewardItemAnimed) {
            rewardItemView.PlayAnim();
            isRewardItemAnimed = true;
        }
    }

    public void PlayAnimScore() {
        if(!isScoreAnimed) {
            userDetailListView.PlayAnim();
            isScoreAnimed = true;
        }
    }

    public void PlayAnimFriendMator() {
        if(!isFriendMatorAnimed) {
            friendListView.PlayAnim();
            isFriendMatorAnimed = true;
        }
    }

    /// <summary>
    /// True while the bottom arrows are locked by a gauge animation.
    /// </summary>
    public bool GetActive() {
        return isPlayingAnim;
    }

    /*
        bool isActive true : Canvas の有効化  false : AnimatorのちにCanvasを無効にする
    */
    public void SetActive(bool isActive) {
        // Only hiding does extra work: the End trigger and the area clear check run before both
        // canvases are switched off.
        if(!isActive) {
            animator.SetTrigger("End");
            CheckAreaClear ();
        }

        objCanvasSubUI.SetActive(isActive);
        objCanvasDirection.SetActive(isActive);
    }

    /// <summary>
    /// Button state and isPlayingAnim are kept opposite, so unlocking the arrows also marks that no
    /// animation is playing.
    /// </summary>
    public void SetActiveBottomButtonClick(bool isActive) {
        buttonBottomArrowLeft.interactable = isActive;
        buttonBottomArrowRight.interactable = isActive;
        isPlayingAnim = !isActive;
    }

    /// <summary>
    /// Requires a BattleResultController on this same GameObject; GetComponent returns null without
    /// one, and the call would then throw.
    /// </summary>
    public void CheckAreaClear() {
        GetComponent<BattleResultController> ().CheckAreaClear ();
    }

    /// <summary>
    /// Forwards to the BattleResultController on this GameObject, with the same precondition as
    /// CheckAreaClear.
    /// </summary>
    public void viewTutorialResultTips() {
        GetComponent<BattleResultController> ().viewTutorialResultTips ();
	}

    /// <summary>
    /// The current class sprite goes to the animated, main and now images, and the next sprite to
    /// the next-class image only.
    /// </summary>
    public void SetUIClass(Sprite spriteIcon, Sprite spriteIconNext, string strClassName, string strClassRank) {
        imageClassIconAnim.sprite = spriteIcon;
        imageClassIconMain.sprite = spriteIcon;
        imageClassIconNow.sprite = spriteIcon;

        imageClassIconNext.sprite = spriteIconNext;

        textClassName.text = strClassName;
        textClassRank.text = strClassRank;
    }

    public void SetUIRank(string strBefore, string strAfter) {
        textRankBefore.text = strBefore;
        textRankAfter.text = strAfter;
    }
}
}
