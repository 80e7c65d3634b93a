/*
 * Shows a carousel of three unit icons, a main unit and two sub units, arranged around a Y-axis
 * pivot that the player spins by dragging sideways. A drag turns transRotate directly. On release,
 * OnEndDrag picks the nearest 120-degree stop and Update eases the rotation there over fSpeed
 * seconds. When the ease lands, ChangeArrow shows the attack, defense and power of the unit at
 * that stop, switches the front-unit arrow and replays the gauge tweens. GetDeckData has to be
 * called to load the three units' records and the slider maxima before stats can appear, and
 * fRange is the angle shared between the drag handlers and the per-frame easing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ralvizo
{
  public class CircleUnitView : MonoBehaviour, IBeginDragHandler, IDragHandler , IEndDragHandler
  {
    #region Serialize Field

    [SerializeField] // ステータス
    private Text textAtk;
    [SerializeField]
    private Text textAtkTas;
    [SerializeField]
    private Text textDef;
    [SerializeField]
    private Text textDefTas;
    [SerializeField]
    private Text textPow;
    [SerializeField]
    private Text textPowTas;

    [SerializeField]
    private Slider sliderAtk;
    [SerializeField]
    private Slider sliderAtkTas;
    [SerializeField]
    private Slider sliderDef;
    [SerializeField]
    private Slider sliderDefTas;
    [SerializeField]
    private Slider sliderPow;
    [SerializeField]
    private Slider sliderPowTas;
    [SerializeField]
    private GameObject objAtkTextTasPlus;
    [SerializeField]
    private GameObject objDefTextTasPlus;
    [SerializeField]
    private GameObject objPowTextTasPlus;

    [SerializeField] // 回転用
    private RectTransform transRotate;

    [SerializeField] // ユニットPrefab
    private CircleUnitPrefab unitPrefabMain;
    [SerializeField]
    private CircleUnitPrefab unitPrefabSub1;
    [SerializeField]
    private CircleUnitPrefab unitPrefabSub2;

    [SerializeField] // 手前にいるユニットを判断するための矢印
    private GameObject objMainArrow;

    [SerializeField]
    private GameObject objSubArrow;
    /// <summary>
    /// Seconds the snap ease takes; SetLerp divides the elapsed time by this value.
    /// </summary>
    [SerializeField] // スピード
    private float fSpeed;

    [SerializeField] // スケール
    private float fScale;

    [SerializeField] // 暗くする色
    private float fColor;
    #endregion
    #region Fiedl

    /// <summary>
    /// Set by OnEndDrag, and cleared either by OnBeginDrag or when SetLerp lands within 0.1 degrees
    /// of the stop.
    /// </summary>
    private bool isLerp; // 補完中か

    /// <summary>
    /// Current rotation in degrees; Rotate adds to it during a drag, and SetLerp copies it back
    /// from the transform every frame.
    /// </summary>
    public float fRange; // 範囲

    /// <summary>
    /// Pointer position of the previous drag event, so each OnDrag turns only by the movement since
    /// the last one.
    /// </summary>
    private Vector2 v2DisPoint; // リズームを判断する場所

    private float fStartRange; // 補完開始位置
    /// <summary>
    /// Only ever set to 0, 120, 240 or 360, which is what lets ChangeArrow compare it exactly.
    /// </summary>
    private float fEndRange; // 補完終了位置

    private float fStartTime; // 補完開始時間

    /// <summary>
    /// Read once in Start; Rotate uses it to scale drag distance to the screen size.
    /// </summary>
    private float fScreenHeight;
    /// <summary>
    /// These records are null when the deck or that sub unit is absent, and setUnitData then shows
    /// the empty state.
    /// </summary>
    private UserUnitDataRecord mainUnitData;
    private UserUnitDataRecord subUnitData1;
    private UserUnitDataRecord subUnitData2;
    private UnitMstRecord mainMstData;
    private UnitMstRecord subMstData1;
    private UnitMstRecord subMstData2;
    [SerializeField]
    private GameObject atkGuageTween;
    [SerializeField]
    private GameObject defGuageTween;
    [SerializeField]
    private GameObject powGuageTween;
    #endregion

    #region Private Method
    // Use this for initialization
    void Start()
    {
      unitPrefabMain.SetData(this.fScale, this.fColor);
      unitPrefabSub1.SetData(this.fScale, this.fColor);
      unitPrefabSub2.SetData(this.fScale, this.fColor);
      this.fScreenHeight = Screen.height;
    }

    /// <summary>
    /// UI設定
    /// </summary>
    /// <param name="spriteMain"></param>
    /// <param name="spriteSub1"></param>
    /// <param name="spriteSub2"></param>
    public void SetUIUnitIcon( Sprite spriteMain , Sprite spriteSub1 , Sprite spriteSub2)
    {
      unitPrefabMain.SetUI(spriteMain);
      unitPrefabSub1.SetUI(spriteSub1);
      unitPrefabSub2.SetUI(spriteSub2);
    }

    /// <summary>
    /// データ設定
    /// </summary>
    /// <param name="deckData"></param>
    public void GetDeckData(UnitDeck.UnitDeckMainData deckData)
    {
      // A null deck clears all six records, and each sub unit is cleared on its own when only that
      // one is missing.
      if (deckData != null)
      {
        mainUnitData = deckData.userUnitDataRecord;
        mainMstData = deckData.unitMstRecord;
      }
      else
      {
        mainUnitData = null;
        mainMstData = null;
      }

      if (deckData != null && deckData.subUnit1 != null)
      {
        subUnitData1 = deckData.subUnit1.userUnitDataRecord;
        subMstData1 = deckData.subUnit1.unitMstRecord;
      }
      else
      {
        subUnitData1 = null;
        subMstData1 = null;
      }
      if (deckData != null && deckData.subUnit2 != null)
      {
        subUnitData2 = deckData.subUnit2.userUnitDataRecord;
        subMstData2 = deckData.subUnit2.unitMstRecord;
      }
      else
      {
        subUnitData2 = null;
        subMstData2 = null;
      }
      // Maxima are set before any value because a Unity Slider clamps its value to its range, so a
      // stale smaller maximum would cut off the new stat.
      setSliderStatusMaxValue();
      // The main unit's stats are shown here whatever the current rotation is; the other units'
      // stats appear only after an ease lands on their stop.
      setUnitData( mainUnitData , mainMstData );
    }

    /// <summary>
    /// ユニットステータス
    /// </summary>
    /// <param name="userUnitData"></param>
    /// <param name="unitMstData"></param>
    private void setUnitData(UserUnitDataRecord userUnitData , UnitMstRecord unitMstData)
    {
      // Expects unitMstData to be non-null whenever userUnitData is, because the additional maxima
      // are read from it.
      if (userUnitData != null)
      {
        this.textAtk.text = userUnitData.unitAttack.ToString();
        this.textDef.text = userUnitData.unitDefense.ToString();
        // Power is formatted with one decimal, e.g. 12 becomes "12.0" and 8.5 stays "8.5".
        this.textPow.text = userUnitData.unitPower.ToString("F1");
        this.sliderAtk.value = (float)userUnitData.unitAttack;
        this.sliderDef.value = (float)userUnitData.unitDefense;
        this.sliderPow.value = (float)userUnitData.unitPower;
        this.sliderAtkTas.value = (float)userUnitData.additionalAttack;
        this.sliderDefTas.value = (float)userUnitData.additionalDefense;
        this.sliderPowTas.value = (float)userUnitData.additionalPower;

        // If any one of the three additional maxima is zero, all three plus labels are hidden
        // together and their texts are left as they were, though the additional sliders still
        // receive their values.
        if (unitMstData.additionalAttackMax == 0 || unitMstData.additionalDefenseMax == 0 || unitMstData.additionalPowerMax == 0)
        {
          this.objAtkTextTasPlus.SetActive(false);
          this.objDefTextTasPlus.SetActive(false);
          this.objPowTextTasPlus.SetActive(false);
        }
        else
        {
          this.textAtkTas.text = userUnitData.additionalAttack.ToString();
          this.textDefTas.text = userUnitData.additionalDefense.ToString();
          this.textPowTas.text = userUnitData.additionalPower.ToString("F1");
          this.objAtkTextTasPlus.SetActive(true);
          this.objDefTextTasPlus.SetActive(true);
          this.objPowTextTasPlus.SetActive(true);
        }
      }
      else
      {
        setDefaultData();
      }
      // The gauge tween objects are switched on in both branches, including the empty state.
      this.atkGuageTween.SetActive(true);
      this.defGuageTween.SetActive(true);
      this.powGuageTween.SetActive(true);
    }

    /// <summary>
    /// スライダータス最大値設定
    /// </summary>
    private void setSliderStatusMaxValue()
    {
      // Limits come from the shared ViewElementEintity instance, so every unit is measured against
      // the same scale rather than its own master data.
      this.sliderAtk.maxValue = (float)ViewElementEintity.Instance.iUnitStatusMaxAtk;
      this.sliderAtkTas.maxValue = (float)ViewElementEintity.Instance.iUnitStatusMaxAtkTas;
      this.sliderDef.maxValue = (float)ViewElementEintity.Instance.iUnitStatusMaxDef;
      this.sliderDefTas.maxValue = (float)ViewElementEintity.Instance.iUnitStatusMaxDefTas;
      this.sliderPow.maxValue = ViewElementEintity.Instance.iUnitStatusMaxPow;
      this.sliderPowTas.maxValue = ViewElementEintity.Instance.iUnitStatusMaxPowTas;
    }

    /// <summary>
    /// ステータスのデフォルトデータ
    /// </summary>
    private void setDefaultData()
    {
      // Empty state: dashes for the numbers, empty gauges and hidden plus labels.
      this.textAtk.text = "-";
      this.textDef.text = "-";
      this.textPow.text = "-";
      this.sliderAtk.value = 0;
      this.sliderDef.value = 0;
      this.sliderPow.value = 0;
      this.sliderAtkTas.value = 0;
      this.sliderDefTas.value = 0;
      this.sliderPowTas.value = 0;
      this.objAtkTextTasPlus.SetActive(false);
      this.objDefTextTasPlus.SetActive(false);
      this.objPowTextTasPlus.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
      // Update only drives the snap ease; rotation during a drag happens in the event handlers.
      this.SetLerp();
    }

    /// <summary>
    /// 矢印を付け替える
    /// </summary>
    void ChangeArrow()
    {
      // A stop of 120 maps to the second sub unit and 240 to the first. Both 0 and 360 fall to the
      // last branch, the main unit, since they are the same facing.
      if (this.fEndRange == 120.0f)
      {//ユニット右にいる
        this.setUnitData(this.subUnitData2 , this.subMstData2);
        this.objSubArrow.SetActive(true);
        this.objMainArrow.SetActive(false);
        this.startTweenGuageAnim();
      }
      else if (this.fEndRange == 240.0f)
      {
        this.setUnitData(this.subUnitData1, this.subMstData1);
        //ユニット左にいる
        this.objSubArrow.SetActive(true);
        this.objMainArrow.SetActive(false);
        this.startTweenGuageAnim();
      }
      else
      {
        this.setUnitData(this.mainUnitData , this.mainMstData);
        //ユニット中央にいる
        this.objSubArrow.SetActive(false);
        this.objMainArrow.SetActive(true);
        this.startTweenGuageAnim();
      }
    }

    /// <summary>
    /// 補完をかける前にTweenをしなくてはならないので補完その物
    /// </summary>
    void SetLerp()
    {
      if (isLerp)
      {
        //現在時間 - 補完開始時間
        float time = Time.timeSinceLevelLoad - this.fStartTime;
        // Fraction of the ease completed, which LerpAngle clamps to 1. For example, fSpeed 0.5
        // with 0.25 s elapsed gives 0.5, halfway, and from 0.5 s onward the angle sits at the
        // stop.
        float timer = time / this.fSpeed;

        // LerpAngle turns the short way round, so easing from 350 to 360 moves 10 degrees, and
        // from 10 to 0 moves back 10 rather than forward 350.
        float fLerp = Mathf.LerpAngle(this.fStartRange, this.fEndRange, timer);
        this.transRotate.localEulerAngles = new Vector3(0f, fLerp, 0f);

        // Snaps onto the stop once within 0.1 degrees and stops easing, so ChangeArrow runs once
        // per completed ease.
        if (Mathf.Abs(fLerp - this.fEndRange) < 0.1f)
        {
          this.transRotate.localEulerAngles = new Vector3(0f, this.fEndRange, 0f);
          this.isLerp = false;
          this.ChangeArrow();
        }
      }
      // Resynced every frame, whether easing or not, so the next drag starts from the angle the
      // transform actually has.
      this.fRange = this.transRotate.localEulerAngles.y;
    }
    #endregion
    #region IBeginDragHandler Member
    public void OnBeginDrag(PointerEventData eventData)
    {
      // Cancels any ease still running so the drag and SetLerp don't both write the rotation; an
      // interrupted ease never reaches ChangeArrow.
      this.isLerp = false;
      this.v2DisPoint = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
      // The delta is previous minus current position, so moving the pointer left gives a positive
      // x and increases the angle.
      this.Rotate(this.v2DisPoint - eventData.position);
      this.v2DisPoint = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
      this.isLerp = true;
      this.fStartTime = Time.timeSinceLevelLoad;
      // The ease starts from wherever the drag left the angle, timed on the same clock that
      // SetLerp reads.
      this.fStartRange = this.fRange;
      //Range 0~360
      //0~120
      if (0 <= this.fRange && this.fRange <= 120.0f)
      {
        // Each branch picks the nearer of the two stops around fRange, with ties going to the
        // lower stop: 70 goes to 120 (50 < 70), 60 goes to 0, 300 goes to 240 and 350 goes to 360.
        if (120.0f - this.fRange < this.fRange)
        {
          this.fEndRange = 120.0f;
        }
        else
        {
          this.fEndRange = 0f;
        }
      }
      else if (120.0f < this.fRange && this.fRange <= 240.0f)
      {
        if (240.0f - this.fRange < this.fRange - 120.0f)
        {
          this.fEndRange = 240.0f;
        }
        else
        {
          this.fEndRange = 120.0f;
        }
      }
      else if (240.0f < this.fRange && this.fRange <= 360.0f)
      {
        if (360.0f - this.fRange < this.fRange - 240.0f)
        {
          this.fEndRange = 360.0f;
        }
        else
        {
          this.fEndRange = 240.0f;
        }
      }
    }

    public void Rotate(Vector2 v2Dis)
    {
      // Every drag step moves the three gauges back to fixed positions at x -300, 20 units apart,
      // and startTweenGuageAnim plays them again when the next ease lands.
      this.atkGuageTween.GetComponent<RectTransform>().localPosition = new Vector3(-300, -15, 0);
      this.defGuageTween.GetComponent<RectTransform>().localPosition = new Vector3(-300, -35, 0);
      this.powGuageTween.GetComponent<RectTransform>().localPosition = new Vector3(-300, -55, 0);

      // Drag distance is scaled against a 568-pixel reference height, so a 20-pixel drag on a
      // 1136-pixel screen turns 10 degrees.
      this.fRange += (v2Dis.x / (this.fScreenHeight / 568f));

      if (this.fRange < 0)
      {
        this.fRange = 360f + v2Dis.x;
      }
      // Wraps at 360, e.g. 365 becomes 5.
      if (this.fRange >= 360)
      {
        this.fRange -= 360.0f;
      }
      this.fRange = Mathf.Abs(this.fRange);
      this.transRotate.localEulerAngles = new Vector3(0f, this.fRange, 0f);
    }

    private void startTweenGuageAnim()
    {
      // Each gauge's position tween is rewound with ResetBegin and then played forward, so the
      // gauges replay on every stop change.
      this.atkGuageTween.GetComponent<uTools.uTweenPosition>().ResetBegin();
      this.defGuageTween.GetComponent<uTools.uTweenPosition>().ResetBegin();
      this.powGuageTween.GetComponent<uTools.uTweenPosition>().ResetBegin();

      this.atkGuageTween.GetComponent<uTools.uTweenPosition>().Play(uTools.PlayDirection.Forward);
      this.defGuageTween.GetComponent<uTools.uTweenPosition>().Play(uTools.PlayDirection.Forward);
      this.powGuageTween.GetComponent<uTools.uTweenPosition>().Play(uTools.PlayDirection.Forward);


    }
    #endregion
  }
}
