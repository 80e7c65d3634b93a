/*
 * Shows the colosseum class points gauge on the battle result screen and animates it from
 * pre-battle to post-battle points. InitializeBattleResultUserView hides the view outside
 * colosseum battles. Otherwise a coroutine loads four class icons from the server, and setUI then
 * stores the point totals and class ranges. StartTween tweens within the before class range and
 * records any overflow in iCalcPoint. SliderOnFinished then either runs a second tween over the
 * after class range and starts the class effects on BattleResultAnimView, or unlocks the arrows
 * and sets the class-max display. StartTween reads the fields setUI fills, so it must come after
 * it.
 */
using UnityEngine;
using System.Collections;
using Lorroren.Common;
using uTools;
using Ralvizo;

namespace Ralvizo {
public class BattleResultCollosseumClassView : MonoBehaviour {

    [SerializeField] private UnityEngine.UI.Text textClassName;
    [SerializeField] private UnityEngine.UI.Text textGetPoint;
    [SerializeField] private UnityEngine.UI.Text textNowPoint;
    [SerializeField] private UnityEngine.UI.Text textSliderPoint;
    [SerializeField] private UnityEngine.UI.Text textBonus;

    [SerializeField] private UnityEngine.UI.Text textLowClassPoint;
    [SerializeField] private UnityEngine.UI.Text textNextClassPoint;

    [SerializeField] private UnityEngine.UI.Image imageClass;
    [SerializeField] private UnityEngine.UI.Image imageLowClass;
    [SerializeField] private UnityEngine.UI.Image imageNextClass;

    [SerializeField] private UnityEngine.UI.Slider sliderPoint;

    [SerializeField] private uTools.uTweenSlider tweenSlider;

    [SerializeField] private GameObject objClassMax;
    [SerializeField] private GameObject objClassNoMax;

    [SerializeField] private GameObject objBonusBlock;
    [SerializeField] private GameObject objBonusText;
    [SerializeField] private GameObject objPenaltyText;
    [SerializeField] private BattleResultAnimView animView;

    /// <summary>
    /// Taken from isLimitedMyClass on the before class id; it picks both next-class ids and decides
    /// whether a full gauge shows the class-max state.
    /// </summary>
    private bool isLimited = false;

    /// <summary>
    /// iGetPoint is the total gain from this battle and iNowPoint the points held before it, both
    /// stored by setUI.
    /// </summary>
    private int iGetPoint = 0;
    private int iNowPoint = 0;

    private int iBeforeMinClassValue;
    private int iBeforeMaxClassValue;

    private int iAfterMinClassValue;
    private int iAfterMaxClassValue;

    /// <summary>
    /// Nonzero after StartTween when the new total leaves the before range; SliderOnFinished treats
    /// nonzero as the signal to run a second tween, then zeroes it.
    /// </summary>
    private int iCalcPoint = 0;

    public void InitializeBattleResultUserView() {
        // Activated before the format check because coroutines can only be started on an active
        // GameObject; non-colosseum battles hide it again and stop here.
        this.gameObject.SetActive(true);

        if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.format != (int)BattleFormat.Colosseum) {
            this.gameObject.SetActive(false);
            return;
        }

       StartCoroutine(initializeBattleResultColosseum());
    }

    private IEnumerator initializeBattleResultColosseum() {

        BattleResultColosseumUserDataModel.ColosseumUserDataEntity colosseumUserData = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.ColosseumUserData;

        ColosseumDataAccess colosseumDataAccess = new ColosseumDataAccess();
        ColosseumClassMstRecord colosseumClassMstRecord = colosseumDataAccess.GetColosseumClassMst(colosseumUserData.colosseumClassMstId);
        ColosseumClassMstRecord beforeColsseumClassMst = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetBeforeColosseumClassMstRecord();

        // The limit is judged on the before class and applied to both next ids, e.g. before 3 and
        // current 4, not limited, give 4 and 5.
        isLimited = colosseumDataAccess.isLimitedMyClass(colosseumUserData.beforeColosseumClassMstId);
        int iClassNextBefor = !isLimited ? colosseumUserData.beforeColosseumClassMstId + 1 : colosseumUserData.beforeColosseumClassMstId;
        int iClassNext = !isLimited ? colosseumUserData.colosseumClassMstId + 1 : colosseumUserData.colosseumClassMstId;

        // Each icon load waits for the previous one; all four must be loaded before setUI reads
        // them with GetColosseumClassSprite.
        yield return StartCoroutine(generateColosseumClassIcon(colosseumUserData.colosseumClassMstId));
        yield return StartCoroutine(generateColosseumClassIcon(colosseumUserData.beforeColosseumClassMstId));
        yield return StartCoroutine(generateColosseumClassIcon(iClassNextBefor));
        yield return StartCoroutine(generateColosseumClassIcon(iClassNext));

        // Gain is normal plus additional points, and pre-battle points are the total minus that
        // gain, e.g. point 110, normal 25, additional 5 give gain 30 and pre-battle 80.
        setUI(colosseumUserData.largeName, colosseumUserData.normalGetPoint + colosseumUserData.additionalGetPoint,
            (colosseumUserData.point - (colosseumUserData.normalGetPoint +colosseumUserData.additionalGetPoint)),
            beforeColsseumClassMst.minPoint, beforeColsseumClassMst.maxPoint,
            colosseumClassMstRecord.minPoint, colosseumClassMstRecord.maxPoint,
            colosseumUserData.beforeColosseumClassMstId, iClassNextBefor
        );

        yield return null;
    }

    private IEnumerator generateColosseumClassIcon(int colosseumClassId) {
        yield return StartCoroutine(RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.LoadColosseumClassSpriteFromServer(colosseumClassId));
    }

    private void setUI(string strClassName, int iGetPoint, int iNowPoint, int iBeforeMinClassValue, int iBeforeMaxClassValue, int iAfterMinClassValue, int iAfterMaxClassValue, int iClassNow, int iClassNext) {

        textGetPoint.text = iGetPoint.ToString();
        // Pre-battle points plus gain is the post-battle total, 110 in the example above.
        textNowPoint.text = (iNowPoint + iGetPoint).ToString();

        // The slider caption and range labels show the before class range until SliderOnFinished
        // switches them to the after range.
        textSliderPoint.text = iBeforeMaxClassValue.ToString();

        textLowClassPoint.text = iBeforeMinClassValue.ToString();
        textNextClassPoint.text = iBeforeMaxClassValue.ToString();

        imageClass.sprite = RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(iClassNow);
        imageLowClass.sprite = RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(iClassNow);
        imageNextClass.sprite = RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(iClassNext);

        sliderPoint.minValue = 0;
        sliderPoint.maxValue = 1;
        // Gauge is normalised to 0..1 over the before range, e.g. 80 in 0..100 gives 0.8.
        sliderPoint.value = (float)(iNowPoint - iBeforeMinClassValue) / (float)(iBeforeMaxClassValue - iBeforeMinClassValue);

        this.iGetPoint = iGetPoint;
        // iCalcPoint starts equal to the gain; StartTween overwrites it.
        this.iCalcPoint = this.iGetPoint;

        this.iNowPoint = iNowPoint;

        this.iBeforeMinClassValue = iBeforeMinClassValue;
        this.iBeforeMaxClassValue = iBeforeMaxClassValue;

        this.iAfterMinClassValue = iAfterMinClassValue;
        this.iAfterMaxClassValue = iAfterMaxClassValue;
    }

    public void setActiveNextClassIcon(bool isActive) {
        imageNextClass.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// isUp picks the bonus text or the penalty text, and iPoint is shown as given.
    /// </summary>
    public void SetUIBonus(bool isActive, bool isUp, int iPoint) {
        objBonusBlock.SetActive(isActive);
        objBonusText.SetActive(isUp);
        objPenaltyText.SetActive(!isUp);
        textBonus.text = iPoint.ToString();
    }

    /// <summary>
    /// At max the class-max object is shown and the next-class icon hidden; otherwise the reverse.
    /// </summary>
    private void setActiveClassMax(bool isMax) {
        objClassMax.SetActive(isMax);
        objClassNoMax.SetActive(!isMax);
        setActiveNextClassIcon(!isMax);
    }

    public void StartTween() {
        tweenSlider.from = (float)(iNowPoint - iBeforeMinClassValue) / (float)(iBeforeMaxClassValue - iBeforeMinClassValue);

        // Three cases on the new total: at or below the before min tweens to 0, at or above the
        // max tweens to 1, otherwise inside the range. With range 0..100, 80+30=110 tweens to 1
        // with iCalcPoint 10, and 80+10=90 tweens to 0.9 with iCalcPoint 0.
        if(iNowPoint + iGetPoint <= iBeforeMinClassValue) {
            tweenSlider.to = 0f;
            // Example: pre-battle 20, gain -30, range 0..100 gives target 0 and iCalcPoint
            // 0-20-30=-50, which is nonzero, so a second tween follows.
            iCalcPoint = iBeforeMinClassValue - iNowPoint + iGetPoint;
            
        } else if(iNowPoint + iGetPoint >= iBeforeMaxClassValue) {
            tweenSlider.to = 1f;
            iCalcPoint = (iNowPoint + iGetPoint) - iBeforeMaxClassValue;
        } else {
            iCalcPoint = 0;
            tweenSlider.to = (float)(iNowPoint + iGetPoint- iBeforeMinClassValue) / (float)(iBeforeMaxClassValue - iBeforeMinClassValue);
        }

        // Restores the 0..1 slider range before replaying the tween from its new start value.
        sliderPoint.minValue = 0;
        sliderPoint.maxValue = 1;
        tweenSlider.ResetBegin();
        tweenSlider.Play(PlayDirection.Forward);
    }

    public void SliderOnFinished() {
        // Second phase: the gauge restarts from the opposite end (full for a loss, empty for a
        // gain) and tweens over the after class range. For example, 110 in 100..200 gives 0.1.
        // iCalcPoint is zeroed so a later call takes the other branch.
        if(iCalcPoint != 0) {

            if(iGetPoint < 0)
                tweenSlider.from = 1f;
            else 
                tweenSlider.from = 0f;

            tweenSlider.to = (float)((iNowPoint + iGetPoint) - iAfterMinClassValue) / (float)(iAfterMaxClassValue - iAfterMinClassValue);

            sliderPoint.minValue = 0;
            sliderPoint.maxValue = 1;

            iCalcPoint = 0;
            tweenSlider.ResetBegin();
            tweenSlider.Play(PlayDirection.Forward);
            animView.PlayAnimColosseumClass();
        } else {
            // Final phase unlocks the arrows, which also clears the anim view's isPlayingAnim; a
            // full gauge shows class max only when the before class is limited.
            animView.SetActiveBottomButtonClick(true);

            if(sliderPoint.value >= 1f ) {
                setActiveClassMax(isLimited);
            } else {
                setActiveClassMax(false);
            }

        }

        // Both branches switch the range labels to the after class.
        textLowClassPoint.text = iAfterMinClassValue.ToString();
        textNextClassPoint.text = iAfterMaxClassValue.ToString();
    }
}
}
