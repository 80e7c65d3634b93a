/*
 * Fills and drives a unit detail popup built from Unity UI objects. A caller builds an
 * UnitDetailData and calls SetUI, which resets the toggles, layout group, stand images, 3D model
 * and voices, and runs UpdateUI to refresh the texts, bars, stars, rarity effect and icons.
 * SetInnerObj parents the popup into a container and starts the open tween, which one frame later
 * centres the stand scroll on defaultUnitNo. When several stand images exist, finishing a swipe
 * runs OnFinishScroll, which rebuilds the data for the centred slot through UnitLogic and reruns
 * UpdateUI. Toggle handlers write favourite and selection state through data-access objects and
 * play sounds, guarded by the isSetUI, isClose and isClickUnitDetail flags. Close resets the
 * toggles, hands the popup back to PopupManager and fires the one-shot OnPopupClose callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.Localize;
using UnityEngine;
using uTools;
using UnityEngine.UI;

namespace Ralvizo
{
	public class PopupUnitDetail : MonoBehaviour
	{
		/// <summary>
		/// Values a caller fills before SetUI; OnFinishScroll gets fresh instances from
		/// UnitLogic.UpdateUnitDetailData. strUnitLv and strUnitMaxLv must hold integer text,
		/// because SetUI and UpdateUI pass both to int.Parse, which throws on anything else.
		/// </summary>
		public class UnitDetailData
		{
			/// <summary>
			/// Also indexes spriteListRareStar in SetUIStar and picks the rarity effect in
			/// SetUIRareEffect, where only values 1 to 6 change anything.
			/// </summary>
			[IntLabel("星の数")]
			public int iStarNum;

			[IntLabel("星の数最大")]
			public int iStarMaxNum;

			/// <summary>
			/// Compared with ElementType values for the rarity effect, and used as the inner index
			/// into the skill icon sprites, so it must be in range there.
			/// </summary>
			[IntLabel("属性")]
			public int iElement;

			/// <summary>
			/// Outer index into spriteListSkillIcon in UpdateUI.
			/// </summary>
			[IntLabel("スキルID")]
			public int iSkillId;

			[StringLabel("ユニット名")]
			public string strUnitName;

			[StringLabel("ユニット番号")]
			public string strUnitNo;

			[StringLabel("ユニットレベル")]
			public string strUnitLv;

			[StringLabel("ユニット最大レベル")]
			public string strUnitMaxLv;

			[StringLabel("型")]
			public string strType;

			[StringLabel("サイズ")]
			public string strSize;

			[StringLabel("ジャンプ力")]
			public string strJump;

			[StringLabel("Luck")]
			public string strLuck;

			/// <summary>
			/// A name equal to string.Empty hides this ability block in UpdateUI and keeps it
			/// hidden when SwitchUnitDetail restores the blocks.
			/// </summary>
			[StringLabel("アビリティ名1")]
			public string strAbility1Name;

			[StringLabel("アビリティ名情報1")]
			public string strAbility1Info;

			[StringLabel("アビリティ名2")]
			public string strAbility2Name;

			[StringLabel("アビリティ名情報2")]
			public string strAbility2Info;

			[StringLabel("スキル名")]
			public string strSkillName;

			[StringLabel("スキル内容")]
			public string strSkillInfo;

			[StringLabel("スキルレベル")]
			public string strSkillLv;

			[StringLabel("スキル最大レベル")]
			public string strSkillMaxLv;

			[StringLabel("スキル経験値")]
			public string strSkillExp;

			[StringLabel("スキルATK")]
			public string strSkillAtk;

			[StringLabel("スキルPOW")]
			public string strSkillPow;

			[StringLabel("スキルクールタイム")]
			public string strSkillCoolTime;

			[StringLabel("フレーバーテキスト")]
			public string strUnitFlaver;

			[StringLabel("ユニットセリフ")]
			public string strUnitComment;

			[StringLabel("声優")]
			public string strCV;

			[StringLabel("タイトル")]
			public string strTitle;

			/// <summary>
			/// Each stat fills both a number label and a slider; the three Tas Max values only
			/// decide whether the plus markers show.
			/// </summary>
			[IntLabel("DEF")]
			public int iDef;

			[IntLabel("DEF Tas")]
			public int iDefTas;

			[IntLabel("DEF Tas Max")]
			public int iDefTasMax;

			[IntLabel("ATK")]
			public int iAtk;

			[IntLabel("ATK Tas")]
			public int iAtkTas;

			[IntLabel("ATK Tas Max")]
			public int iAtkTasMax;

			[IntLabel("POW")]
			public float fPow;

			[IntLabel("POW Tas")]
			public float fPowTas;

			[IntLabel("POW Tas Max")]
			public float fPowTasMax;

			/// <summary>
			/// Applied to the toggles by SetUI only; UpdateUI leaves both toggles as they are.
			/// </summary>
			[BoolLabel("保護")]
			public bool isFavorite;

			[BoolLabel("選抜")]
			public bool isSelection;

			/// <summary>
			/// Key for the favourite and selection writes and for voice initialisation.
			/// </summary>
			public long userUnitDataId;

			/// <summary>
			/// Index of the stand slot that SetCenterScroll centres one frame after opening.
			/// </summary>
			public int defaultUnitNo;

			public Sprite spriteUnitStandImage;

			/// <summary>
			/// Seven entries match the default length of imageArrayUnitStand; SetUIUnitImage
			/// indexes the image array with this array's indexes, so this one must not be longer.
			/// Read only when spriteUnitStandImage is null.
			/// </summary>
			public Sprite[] spriteArrayUnitStandImage = new Sprite[7];

			public Sprite spriteUnitIconImage;

			public Sprite spriteElementIconImage;

			public Sprite spriteRareFrameImage;

			/// <summary>
			/// SetUIModel instantiates this and sets the controller on its Animator, so the prefab
			/// needs an Animator component.
			/// </summary>
			public GameObject objUnitModelPrefab;

			public RuntimeAnimatorController animModel;

			public List<UnitVoiceMstRecord> unitVoiceList;

			public UnitDetailLayoutType layoutType;

			/// <summary>
			/// Max shows objGachaUI and objMaxSkillLv; any other value hides both.
			/// </summary>
			public UnitDetailDesplay desplay;

			/// <summary>
			/// Indexed by stand slot; UpdateScrollToggle treats a null entry after the centred slot
			/// as having no next unit.
			/// </summary>
			public UnitIconButtonModel[] unitIconButtonModelList;
		}

		/// <summary>
		/// Copied in UpdateUI, so after a swipe the favourite and selection writes go to the
		/// centred unit.
		/// </summary>
		private long userUnitDataId;

		private UnitDetailLayoutType layoutType;

		private UnitIconButtonModel[] unitIconButtonModelList;

		/// <summary>
		/// Index of the centred stand slot: reset to 0 by SetUI, updated by OnFinishScroll, read by
		/// OnClick2DExpand.
		/// </summary>
		private int scrollPos;

		/// <summary>
		/// False while SetUI runs, so OnClickFavorite and OnClickSelection skip sound and tween if
		/// they run during setup.
		/// </summary>
		private bool isSetUI;

		private int defaultUnitNo;

		/// <summary>
		/// Claimed by CheckOpenDetail and released by Close.
		/// </summary>
		public bool isOpen;

		/// <summary>
		/// True only while Close resets the toggles; PlaySoundSelect and StatusArrowRotate stay
		/// silent and SwitchUnitDetail returns early.
		/// </summary>
		private bool isClose;

		/// <summary>
		/// True only inside SwitchUnitDetail while it sets toggleUserStatusBg, so StatusArrowRotate
		/// does not add a second select sound if it runs then.
		/// </summary>
		private bool isClickUnitDetail;

		[SerializeField]
		private PopupUnitDetailEffect rareEffect;

		[SerializeField]
		private PopupUnitDetail2DExpand detail2DExpand;

		[SerializeField]
		private PopupUnitDetail3DRotate detail3DRotate;

		[SerializeField]
		private PopupUnitDetailTween detailTween;

		[SerializeField]
		private Text textUnitName;

		[SerializeField]
		private Image imageElementIcon;

		[SerializeField]
		private Image imageRareFrame;

		[SerializeField]
		private Image imageUnitIcon;

		[SerializeField]
		private Image imageUnitStand;

		[SerializeField]
		private Image imageUnitLvMax;

		[SerializeField]
		private Image imageSkillIcon;

		[SerializeField]
		private Text textUnitLv;

		[SerializeField]
		private Text textUnitMaxLv;

		[SerializeField]
		private Text textType;

		[SerializeField]
		private Text textDef;

		[SerializeField]
		private Text textDefTas;

		[SerializeField]
		private Text textAtk;

		[SerializeField]
		private Text textAtkTas;

		[SerializeField]
		private Text textPow;

		[SerializeField]
		private Text textPowTas;

		[SerializeField]
		private Text textSize;

		[SerializeField]
		private Text textJump;

		[SerializeField]
		private Text textAbility1Name;

		[SerializeField]
		private Text textAbility1Info;

		[SerializeField]
		private Text textAbility2Name;

		[SerializeField]
		private Text textAbility2Info;

		[SerializeField]
		private Text textSkillName;

		[SerializeField]
		private Text textSkillInfo;

		[SerializeField]
		private Text textSkillLv;

		[SerializeField]
		private Text textSkillLvMax;

		[SerializeField]
		private Text textSkillLvMaxValue;

		[SerializeField]
		private Text textSkillAtk;

		[SerializeField]
		private Text textSkillPow;

		[SerializeField]
		private Text textSkillCoolTime;

		[SerializeField]
		private Text textUnitFlaver;

		[SerializeField]
		private Text textUnitComment;

		[SerializeField]
		private Text textCV;

		[SerializeField]
		private Text textTitle;

		[SerializeField]
		private Slider sliderDef;

		[SerializeField]
		private Slider sliderDefTas;

		[SerializeField]
		private Slider sliderPow;

		[SerializeField]
		private Slider sliderPowTas;

		[SerializeField]
		private Slider sliderAtk;

		[SerializeField]
		private Slider sliderAtkTas;

		[SerializeField]
		private Transform transThis;

		[SerializeField]
		private GameObject objUnitBackEffCover;

		[SerializeField]
		private GameObject objUnitModelCover;

		[SerializeField]
		private GameObject objAbilityBlock1;

		[SerializeField]
		private GameObject objAbilityBlock2;

		[SerializeField]
		private GameObject objSkillBlock;

		[SerializeField]
		private GameObject[] objArrayNormalUI;

		[SerializeField]
		private GameObject[] objArrayFriendUI;

		[SerializeField]
		private GameObject[] objArrayGachaUI;

		[SerializeField]
		private GameObject[] objArrayEvolutionUI;

		[SerializeField]
		private GameObject[] objArrayStoneChangeUI;

		[SerializeField]
		private GameObject[] objArrayBattleUI;

		[SerializeField]
		private GameObject[] objArrayHideUI;

		[SerializeField]
		private GameObject[] objArrayCanvas;

		[SerializeField]
		private Toggle toggleFavorite;

		[SerializeField]
		private Toggle toggleSelection;

		[SerializeField]
		private Toggle toggleUserStatusBg;

		[SerializeField]
		private Toggle toggle2D;

		[SerializeField]
		private Toggle toggleVoice;

		[SerializeField]
		private Toggle toggleSwitch;

		[SerializeField]
		private Text[] unitVoiceText;

		[SerializeField]
		private ScrollRect scrollUnitStand;

		[SerializeField]
		private Image[] imageArrayUnitStand = new Image[7];

		[SerializeField]
		private GameObject objGachaUI;

		[SerializeField]
		private CenterOnChild centerOnChild;

		[SerializeField]
		private Text textToggleBack;

		[SerializeField]
		private Text textToggleNext;

		[SerializeField]
		private UnitDetailVoice unitDetailVoice;

		[SerializeField]
		private GameObject objTextTasPlusAtk;

		[SerializeField]
		private GameObject objTextTasPlusDef;

		[SerializeField]
		private GameObject objTextTasPlusPow;

		[SerializeField]
		private GameObject objMaxSkillLv;

		/// <summary>
		/// Receives the favourite and then the selection toggle state; BackObj clears it after one
		/// call, so each opening needs a new subscriber.
		/// </summary>
		public Action<bool, bool> OnPopupClose;

		/// <summary>
		/// Model instance this popup owns; SetUIModel destroys it before making the next.
		/// </summary>
		private GameObject objModel;

		public GameObject[] objArrayStarBg;

		public GameObject[] objArrayStarBody;

		/// <summary>
		/// Current rarity effect instance; its name is set to the prefab's name so MakeRareEffect
		/// can spot a repeat.
		/// </summary>
		private GameObject objEffRare;

		[SerializeField]
		private Transform objStatusArrow;

		[SerializeField]
		private uTweenScale tweenScaleFavo;

		[SerializeField]
		private uTweenScale tweenScaleSelection;

		[SerializeField]
		private GameObject obj2D;

		[SerializeField]
		private GameObject obj2DScroll;

		[SerializeField]
		private GameObject obj3D;

		/// <summary>
		/// Status background state saved when SwitchUnitDetail forces it on, restored when switched
		/// back.
		/// </summary>
		[SerializeField]
		private bool oldStatusBg;

		/// <summary>
		/// Set by UpdateUI and read by SwitchUnitDetail to restore only the ability blocks that
		/// have content.
		/// </summary>
		private bool hasAbility1;

		private bool hasAbility2;
		
		public PopupUnitDetail()
		{
		}
		
		/// <summary>
		/// Returns true if the popup is already open; otherwise marks it open and returns false, so
		/// only the first caller gets false until Close runs.
		/// </summary>
		public bool CheckOpenDetail()
		{
			if (this.isOpen)
			{
				return true;
			}
			this.isOpen = true;
			return false;
		}
		
		public void SetUI(PopupUnitDetail.UnitDetailData unitData)
		{
			// Cleared first so toggle handlers that fire during setup give no sound or tween; set
			// again at the end.
			this.isSetUI = false;
			this.defaultUnitNo = unitData.defaultUnitNo;
			// Runs before the toggles are set and stores userUnitDataId, so any favourite or
			// selection write caused by the toggle assignments below uses this unit's id.
			this.UpdateUI(unitData);
			this.scrollPos = 0;
			this.toggleFavorite.isOn = unitData.isFavorite;
			this.toggleSelection.isOn = unitData.isSelection;
			this.unitIconButtonModelList = unitData.unitIconButtonModelList;
			// The handler is called directly because setting isOn to the value it already has does
			// not raise onValueChanged, and the 2D view must be shown either way.
			this.toggle2D.isOn = true;
			this.OnClick2D3DChange(this.toggle2D);
			this.SetUIUnitImage(unitData.spriteUnitStandImage, unitData.spriteArrayUnitStandImage);
			this.SetUIModel(unitData.objUnitModelPrefab, unitData.animModel);
			this.SetActiveUnitUI(unitData.layoutType);
			this.SetUIElementIconImage(unitData.spriteElementIconImage);
			this.SetUIVoice(unitData.unitVoiceList, unitData.userUnitDataId);
			this.SetUnitLevelMax(int.Parse(unitData.strUnitLv), int.Parse(unitData.strUnitMaxLv));
			this.isSetUI = true;
		}
		
		/// <summary>
		/// Refreshes the texts, bars, stars, effect and icons for one unit but leaves toggles,
		/// layout, stand images, model and voices alone, which lets OnFinishScroll reuse it for a
		/// swiped-to unit.
		/// </summary>
		public void UpdateUI(PopupUnitDetail.UnitDetailData unitData)
		{
			this.userUnitDataId = unitData.userUnitDataId;
			this.layoutType = unitData.layoutType;
			this.textUnitName.text = unitData.strUnitName;
			this.textUnitLv.text = unitData.strUnitLv;
			this.textUnitMaxLv.text = unitData.strUnitMaxLv;
			this.textType.text = unitData.strType;
			this.textDef.text = unitData.iDef.ToString();
			this.textDefTas.text = unitData.iDefTas.ToString();
			this.textAtk.text = unitData.iAtk.ToString();
			this.textAtkTas.text = unitData.iAtkTas.ToString();
			// "F1" keeps one decimal place, so a POW of 12.34 reads "12.3".
			this.textPow.text = unitData.fPow.ToString("F1");
			this.textPowTas.text = unitData.fPowTas.ToString("F1");
			this.textSize.text = unitData.strSize;
			this.textJump.text = unitData.strJump;
			this.objSkillBlock.SetActive(true);
			// Remembered so SwitchUnitDetail can restore the blocks without the data.
			this.hasAbility1 = unitData.strAbility1Name != string.Empty;
			this.hasAbility2 = unitData.strAbility2Name != string.Empty;
			if (unitData.strAbility1Name != string.Empty)
			{
				this.textAbility1Name.text = unitData.strAbility1Name;
				this.textAbility1Info.text = unitData.strAbility1Info;
				this.SetActiveAbility1(true);
			}
			else
			{
				this.SetActiveAbility1(false);
			}
			if (unitData.strAbility2Name != string.Empty)
			{
				this.textAbility2Name.text = unitData.strAbility2Name;
				this.textAbility2Info.text = unitData.strAbility2Info;
				this.SetActiveAbility2(true);
			}
			else
			{
				this.SetActiveAbility2(false);
			}
			this.textSkillName.text = unitData.strSkillName;
			this.textSkillInfo.text = unitData.strSkillInfo;
			this.textSkillLv.text = unitData.strSkillLv;
			this.textSkillLvMax.text = unitData.strSkillMaxLv;
			this.textSkillLvMaxValue.text = unitData.strSkillMaxLv;
			this.textSkillAtk.text = unitData.strSkillAtk;
			this.textSkillPow.text = unitData.strSkillPow;
			this.textSkillCoolTime.text = unitData.strSkillCoolTime;
			this.textUnitFlaver.text = unitData.strUnitFlaver;
			this.textUnitComment.text = unitData.strUnitComment;
			this.textCV.text = unitData.strCV;
			this.textTitle.text = unitData.strTitle;
			// Each bar's maximum comes from ViewElementEintity; a Unity Slider clamps value into
			// its range, so a DEF of 1200 against a maximum of 1000 fills the bar while the label
			// still reads 1200.
			this.sliderDef.maxValue = (float)RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxDef;
			this.sliderDef.value = (float)unitData.iDef;
			this.sliderDefTas.maxValue = (float)RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxDefTas;
			this.sliderDefTas.value = (float)unitData.iDefTas;
			this.sliderAtk.maxValue = (float)RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxAtk;
			this.sliderAtk.value = (float)unitData.iAtk;
			this.sliderAtkTas.maxValue = (float)RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxAtkTas;
			this.sliderAtkTas.value = (float)unitData.iAtkTas;
			this.sliderPow.maxValue = (float)RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxPow;
			this.sliderPow.value = unitData.fPow;
			this.sliderPowTas.maxValue = (float)RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxPowTas;
			this.sliderPowTas.value = unitData.fPowTas;
			this.SetUIStar(unitData.iStarNum, unitData.iStarMaxNum);
			this.SetUIRareFrameImage(unitData.spriteRareFrameImage);
			// The icon is picked first by skill id, then by element.
			this.SetUISkillIcon(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListSkillIcon[unitData.iSkillId].spriteSkillElement[unitData.iElement]);
			this.SetUIElementIconImage(unitData.spriteElementIconImage);
			this.SetUnitLevelMax(int.Parse(unitData.strUnitLv), int.Parse(unitData.strUnitMaxLv));
			this.SetUIRareEffect(unitData.iElement, unitData.iStarNum);
			this.SetUIUnitIconImage(unitData.spriteUnitIconImage);
			this.showTasText(unitData.iAtkTasMax, unitData.iDefTasMax, unitData.fPowTasMax);
			this.updateUiMaxParam(unitData.desplay);
		}
		
		/// <summary>
		/// Two modes: a single stand sprite gives a fixed image, otherwise the sprite array fills
		/// the swipeable slots. With both null nothing changes.
		/// </summary>
		public void SetUIUnitImage(Sprite spriteStand, Sprite[] spriteArrayStand)
		{
			if (spriteStand != null)
			{
				for (int i = 0; i < this.imageArrayUnitStand.Length; i++)
				{
					this.imageArrayUnitStand[i].gameObject.SetActive(false);
				}
				// Only slot 0 shows the single sprite.
				this.imageArrayUnitStand[0].gameObject.SetActive(true);
				this.imageArrayUnitStand[0].sprite = spriteStand;
				this.imageArrayUnitStand[0].transform.parent.gameObject.SetActive(true);
				// Scrolling is off and the swipe callback removed, so no unit reload can start
				// from this view.
				this.scrollUnitStand.enabled = false;
				this.centerOnChild.onFinished = null;
			}
			else if (spriteArrayStand != null)
			{
				// Records whether any slot got a sprite.
				bool flag = false;
				int i = 0;
				while (i < spriteArrayStand.Length)
				{
					if (spriteArrayStand[i] != null)
					{
						flag = true;
						this.imageArrayUnitStand[i].gameObject.SetActive(true);
						this.imageArrayUnitStand[i].sprite = spriteArrayStand[i];
						this.imageArrayUnitStand[i].transform.parent.gameObject.SetActive(true);
					}
					else
					{
						// A slot without a sprite hides its parent, so the scroll has nothing to
						// land on there.
						this.imageArrayUnitStand[i].transform.parent.gameObject.SetActive(false);
					}
					i++;
				}
				if (flag)
				{
					this.scrollUnitStand.enabled = true;
					this.centerOnChild.enabled = true;
					// When centring finishes, OnFinishScroll loads the unit for the centred slot.
					this.centerOnChild.onFinished = new CenterOnChild.OnFinished(this.OnFinishScroll);
				}
				else
				{
					// With no sprites at all, every slot parent is hidden and scrolling, centring
					// and the callback are all turned off.
					for (int j = 0; j < this.imageArrayUnitStand.Length; j++)
					{
						this.imageArrayUnitStand[j].transform.parent.gameObject.SetActive(false);
					}
					this.scrollUnitStand.enabled = false;
					this.centerOnChild.onFinished = null;
					this.centerOnChild.enabled = false;
				}
			}
		}
		
		public void SetUIUnitIconImage(Sprite spriteIcon)
		{
			this.imageUnitIcon.sprite = spriteIcon;
		}
		
		public void SetUIElementIconImage(Sprite spriteElement)
		{
			this.imageElementIcon.sprite = spriteElement;
		}
		
		public void SetUIRareFrameImage(Sprite rareFrame)
		{
			this.imageRareFrame.sprite = rareFrame;
		}
		
		public void SetActiveAbility1(bool isActive)
		{
			this.objAbilityBlock1.SetActive(isActive);
		}
		
		public void SetActiveAbility2(bool isActive)
		{
			this.objAbilityBlock2.SetActive(isActive);
		}
		
		public void SetUISkillIcon(Sprite spriteSkill)
		{
			this.imageSkillIcon.sprite = spriteSkill;
		}
		
		public void SetUIModel(GameObject objModelPrefab, RuntimeAnimatorController animator)
		{
			// The old model goes even when the new prefab is null, leaving no model shown.
			if (this.objModel != null)
			{
				UnityEngine.Object.Destroy(this.objModel);
			}
			if (objModelPrefab == null)
			{
				return;
			}
			this.objModel = UnityEngine.Object.Instantiate(objModelPrefab);
			Transform transform = this.objModel.transform;
			transform.SetParent(this.objUnitModelCover.transform);
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			// Local rotation is a half turn about Y relative to objUnitModelCover.
			transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			Animator component = this.objModel.GetComponent<Animator>();
			component.runtimeAnimatorController = animator;
		}
		
		/// <summary>
		/// Backgrounds show the maximum, filled stars the current count. With iNum 4 and iMaxNum 6,
		/// six backgrounds and four filled stars show.
		/// </summary>
		public void SetUIStar(int iNum, int iMaxNum)
		{
			for (int i = 0; i < this.objArrayStarBg.Length; i++)
			{
				if (i < iMaxNum)
				{
					this.objArrayStarBg[i].SetActive(true);
				}
				else
				{
					this.objArrayStarBg[i].SetActive(false);
				}
			}
			// Looked up by the filled count, so all filled stars share one sprite; iNum must be a
			// valid index into spriteListRareStar.
			Sprite sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListRareStar[iNum];
			for (int i = 0; i < this.objArrayStarBody.Length; i++)
			{
				if (i < iNum)
				{
					this.objArrayStarBody[i].SetActive(true);
					this.objArrayStarBody[i].GetComponent<Image>().sprite = sprite;
				}
				else
				{
					this.objArrayStarBody[i].SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// Rarity 1 or 2 removes the effect, 3 uses the shared obj123 prefab, and 4, 5 and 6 each
		/// use their own. Any other rarity, or an element outside these five, leaves the current
		/// effect as it was.
		/// </summary>
		public void SetUIRareEffect(int iElement, int iRare)
		{
			if (iElement == (int)ElementType.Fire)
			{
				if (iRare == 1 || iRare == 2)
				{
					UnityEngine.Object.Destroy(this.objEffRare);
				}
				else if (iRare == 3)
				{
					this.MakeRareEffect(this.rareEffect.fire.obj123);
				}
				else if (iRare == 4)
				{
					this.MakeRareEffect(this.rareEffect.fire.obj4);
				}
				else if (iRare == 5)
				{
					this.MakeRareEffect(this.rareEffect.fire.obj5);
				}
				else if (iRare == 6)
				{
					this.MakeRareEffect(this.rareEffect.fire.obj6);
				}
			}
			else if (iElement == (int)ElementType.Water)
			{
				if (iRare == 1 || iRare == 2)
				{
					UnityEngine.Object.Destroy(this.objEffRare);
				}
				else if (iRare == 3)
				{
					this.MakeRareEffect(this.rareEffect.water.obj123);
				}
				else if (iRare == 4)
				{
					this.MakeRareEffect(this.rareEffect.water.obj4);
				}
				else if (iRare == 5)
				{
					this.MakeRareEffect(this.rareEffect.water.obj5);
				}
				else if (iRare == 6)
				{
					this.MakeRareEffect(this.rareEffect.water.obj6);
				}
			}
			else if (iElement == (int)ElementType.Wind)
			{
				if (iRare == 1 || iRare == 2)
				{
					UnityEngine.Object.Destroy(this.objEffRare);
				}
				else if (iRare == 3)
				{
					this.MakeRareEffect(this.rareEffect.wind.obj123);
				}
				else if (iRare == 4)
				{
					this.MakeRareEffect(this.rareEffect.wind.obj4);
				}
				else if (iRare == 5)
				{
					this.MakeRareEffect(this.rareEffect.wind.obj5);
				}
				else if (iRare == 6)
				{
					this.MakeRareEffect(this.rareEffect.wind.obj6);
				}
			}
			else if (iElement == (int)ElementType.Light)
			{
				if (iRare == 1 || iRare == 2)
				{
					UnityEngine.Object.Destroy(this.objEffRare);
				}
				else if (iRare == 3)
				{
					this.MakeRareEffect(this.rareEffect.light.obj123);
				}
				else if (iRare == 4)
				{
					this.MakeRareEffect(this.rareEffect.light.obj4);
				}
				else if (iRare == 5)
				{
					this.MakeRareEffect(this.rareEffect.light.obj5);
				}
				else if (iRare == 6)
				{
					this.MakeRareEffect(this.rareEffect.light.obj6);
				}
			}
			else if (iElement == (int)ElementType.Dark)
			{
				if (iRare == 1 || iRare == 2)
				{
					UnityEngine.Object.Destroy(this.objEffRare);
				}
				else if (iRare == 3)
				{
					this.MakeRareEffect(this.rareEffect.dark.obj123);
				}
				else if (iRare == 4)
				{
					this.MakeRareEffect(this.rareEffect.dark.obj4);
				}
				else if (iRare == 5)
				{
					this.MakeRareEffect(this.rareEffect.dark.obj5);
				}
				else if (iRare == 6)
				{
					this.MakeRareEffect(this.rareEffect.dark.obj6);
				}
			}
		}
		
		private void MakeRareEffect(GameObject objEffect)
		{
			if (this.objEffRare != null)
			{
				// Same prefab as before, so the running instance is kept and not restarted.
				if (this.objEffRare.name == objEffect.name)
				{
					return;
				}
				UnityEngine.Object.Destroy(this.objEffRare);
			}
			this.objEffRare = UnityEngine.Object.Instantiate(objEffect);
			Transform transform = this.objEffRare.transform;
			transform.SetParent(this.objUnitBackEffCover.transform);
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			// Instantiate gives the copy a "(Clone)" suffix; restoring the prefab's name lets the
			// comparison above match next time.
			transform.name = objEffect.name;
		}
		
		public void SetUIVoice(List<UnitVoiceMstRecord> unitVoiceList, long userUnitDataId)
		{
			// When Initialize returns false the voice labels keep their previous state.
			if (!this.unitDetailVoice.Initialize(userUnitDataId))
			{
				return;
			}
			// Each label's parent and grandparent are hidden first, so rows beyond the new list
			// stay hidden.
			foreach (Text text in this.unitVoiceText)
			{
				text.transform.parent.gameObject.SetActive(false);
				text.transform.parent.parent.gameObject.SetActive(false);
			}
			// Runs from last to first; unitVoiceText needs at least as many entries as
			// unitVoiceList.
			for (int j = unitVoiceList.Count - 1; j >= 0; j--)
			{
				this.unitVoiceText[j].text = unitVoiceList[j].label;
				this.unitVoiceText[j].transform.parent.gameObject.SetActive(true);
				this.unitVoiceText[j].transform.parent.parent.gameObject.SetActive(true);
			}
		}
		
		/// <summary>
		/// Level 80 of 80 shows the max image instead of the number; 79 of 80 shows the number.
		/// </summary>
		public void SetUnitLevelMax(int currentLv, int maxLv)
		{
			if (currentLv == maxLv)
			{
				this.imageUnitLvMax.gameObject.SetActive(true);
				this.textUnitLv.gameObject.SetActive(false);
			}
			else
			{
				this.imageUnitLvMax.gameObject.SetActive(false);
				this.textUnitLv.gameObject.SetActive(true);
			}
		}
		
		public void StatusArrowRotate(Toggle toggle)
		{
			// Silent while closing or while SwitchUnitDetail, which plays its own sound, is
			// changing the status background.
			if (!this.isClickUnitDetail && !this.isClose)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
			}
			if (toggle.isOn)
			{
				// Half turn about Z while the toggle is on, back to zero when off.
				this.objStatusArrow.localEulerAngles = new Vector3(0f, 0f, 180f);
			}
			else
			{
				this.objStatusArrow.localEulerAngles = Vector3.zero;
			}
		}
		
		public void OnClickFavorite(Toggle toggle)
		{
			// The insert or delete happens even during SetUI; only the sound and tween depend on
			// isSetUI.
			UnitFavoriteDataAccess unitFavoriteDataAccess = new UnitFavoriteDataAccess();
			if (toggle.isOn)
			{
				unitFavoriteDataAccess.InsertUnitFavoriteData(this.userUnitDataId);
				if (this.isSetUI)
				{
					this.PlaySoundSelect();
					// The scale tween plays only when the flag is turned on.
					this.tweenScaleFavo.Toggle();
				}
			}
			else
			{
				if (this.isSetUI)
				{
					this.PlaySoundSelect();
				}
				unitFavoriteDataAccess.DeleteUnitFavoriteData(this.userUnitDataId);
			}
		}
		
		public void OnClickSelection(Toggle toggle)
		{
			UnitSelectionDataAccess unitSelectionDataAccess = new UnitSelectionDataAccess();
			if (toggle.isOn)
			{
				unitSelectionDataAccess.InsertUnitSelectionData(this.userUnitDataId);
				if (this.isSetUI)
				{
					this.PlaySoundSelect();
					this.tweenScaleSelection.Toggle();
				}
			}
			else
			{
				if (this.isSetUI)
				{
					this.PlaySoundSelect();
				}
				unitSelectionDataAccess.DeleteUnitSelectionData(this.userUnitDataId);
			}
		}
		
		public void OnClick2D3DChange(Toggle toggle)
		{
			if (!toggle.isOn)
			{
				this.obj2DScroll.SetActive(false);
				this.obj3D.SetActive(true);
				// Rotation is reset each time the 3D view is entered.
				this.OnClick3DRotate();
			}
			else
			{
				this.obj2DScroll.SetActive(true);
				this.obj3D.SetActive(false);
			}
		}
		
		public void OnClick2DExpand(bool isActive)
		{
			if (isActive)
			{
				// The expanded view shows the sprite of the centred slot.
				this.imageUnitStand.sprite = this.imageArrayUnitStand[this.scrollPos].sprite;
				this.detail2DExpand.SetActiveExpand(true);
				this.detail2DExpand.StartExpand();
				this.obj2D.SetActive(true);
				this.obj2DScroll.SetActive(false);
				this.obj3D.SetActive(false);
			}
			else
			{
				this.detail2DExpand.SetActiveExpand(false);
				this.detail2DExpand.ResetExpand();
			}
		}
		
		public void OnClick3DRotate()
		{
			this.detail3DRotate.ResetRotate();
			this.detail3DRotate.SetActiveRotate(true);
		}
		
		public void SetInnerObj(GameObject objInner)
		{
			// Parents the popup's own transform into the container and resets its placement.
			this.transThis.SetParent(objInner.transform);
			this.transThis.localPosition = Vector3.zero;
			this.transThis.localScale = Vector3.one;
			// A zero sizeDelta makes the rect exactly the area between its anchors.
			this.transThis.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
			this.objUnitBackEffCover.SetActive(true);
			for (int j = 0; j < this.objArrayCanvas.Length; j++)
			{
				this.objArrayCanvas[j].SetActive(true);
			}
			// Opens only after the canvases are active.
			this.OpenTweenScale();
		}
		
		public void SetActiveUnitBackEffCover(bool isActive)
		{
			this.objUnitBackEffCover.SetActive(isActive);
		}
		
		public void OpenTweenScale()
		{
			this.detailTween.TweenForward();
			// Centring is left to the coroutine, which waits a frame after this call.
			base.StartCoroutine(this.SetCenterScroll());
		}
		
		public void CloseTweenScale()
		{
			// Voices are stopped only for the Normal layout.
			if (this.layoutType == UnitDetailLayoutType.Normal)
			{
				this.unitDetailVoice.StopAllVoice();
			}
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);
			this.detailTween.TweenReverse();
		}
		
		public IEnumerator SetCenterScroll()
		{
			// Waits one frame, then snaps without animation.
			yield return null;
			// defaultUnitNo must be a valid index into imageArrayUnitStand.
			this.centerOnChild.CenterOnNoAnim(this.imageArrayUnitStand[this.defaultUnitNo].transform.parent, true);
			yield break;
		}
		
		public void Close()
		{
			this.isOpen = false;
			// Set before BackObj so the toggle resets there make no sound.
			this.isClose = true;
			this.BackObj();
		}
		
		private void BackObj()
		{
			this.toggleVoice.isOn = false;
			this.toggleSwitch.isOn = false;
			this.toggleUserStatusBg.isOn = false;
			// Cleared before toggle2D is reset, and still before the popup is handed back.
			this.isClose = false;
			this.toggle2D.isOn = true;
			for (int i = 0; i < this.objArrayCanvas.Length; i++)
			{
				this.objArrayCanvas[i].SetActive(false);
			}
			// PopupManager takes the popup back before the callback runs.
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.InnerBack(base.gameObject.transform);
			if (this.OnPopupClose != null)
			{
				// Reports the final toggle states, then drops the subscriber so it fires once.
				this.OnPopupClose(this.toggleFavorite.isOn, this.toggleSelection.isOn);
				this.OnPopupClose = null;
			}
		}
		
		/// <summary>
		/// Hides all seven groups first, then shows only the one for layoutType, so an object
		/// placed in several groups ends active only if it is in the chosen one. A layout with no
		/// case leaves every group hidden.
		/// </summary>
		private void SetActiveUnitUI(UnitDetailLayoutType layoutType)
		{
			for (int p = 0; p < this.objArrayNormalUI.Length; p++)
			{
				this.objArrayNormalUI[p].SetActive(false);
			}
			int q = 0;
			while (q < this.objArrayFriendUI.Length)
			{
				this.objArrayFriendUI[q].SetActive(false);
				q++;
			}
			for (int r = 0; r < this.objArrayGachaUI.Length; r++)
			{
				this.objArrayGachaUI[r].SetActive(false);
			}
			int s = 0;
			while (s < this.objArrayEvolutionUI.Length)
			{
				this.objArrayEvolutionUI[s].SetActive(false);
				s++;
			}
			int t = 0;
			while (t < this.objArrayStoneChangeUI.Length)
			{
				this.objArrayStoneChangeUI[t].SetActive(false);
				t++;
			}
			int u = 0;
			while (u < this.objArrayBattleUI.Length)
			{
				this.objArrayBattleUI[u].SetActive(false);
				u++;
			}
			int v = 0;
			while (v < this.objArrayHideUI.Length)
			{
				this.objArrayHideUI[v].SetActive(false);
				v++;
			}
			switch (layoutType)
			{
			case UnitDetailLayoutType.Normal:
			{
                    int num = 0;
                    while (num < this.objArrayNormalUI.Length)
					{
						this.objArrayNormalUI[num].SetActive(true);
                        num++;
					}
				break;
			}
			case UnitDetailLayoutType.Friend:
			{
                    int num = 0;
                    while (num < this.objArrayFriendUI.Length)
					{
						this.objArrayFriendUI[num].SetActive(true);
                        num++;
					}
				break;
			}
			case UnitDetailLayoutType.Gacha:
			{
                    int num = 0;
                    while (num < this.objArrayGachaUI.Length)
					{
						this.objArrayGachaUI[num].SetActive(true);
                        num++;
					}
				break;
			}
			case UnitDetailLayoutType.Evolution:
			{
                    int num = 0;
                    while (num < this.objArrayEvolutionUI.Length)
					{
						this.objArrayEvolutionUI[num].SetActive(true);
                        num++;
					}
				break;
			}
			case UnitDetailLayoutType.StoneChange:
			{
                    int num = 0;
                    while (num < this.objArrayStoneChangeUI.Length)
					{
						this.objArrayStoneChangeUI[num].SetActive(true);
                        num++;
					}
				break;
			}
			case UnitDetailLayoutType.Battle:
			{
                    int num = 0;
                    while (num < this.objArrayBattleUI.Length)
					{
						this.objArrayBattleUI[num].SetActive(true);
                        num++;
					}
				break;
			}
			case UnitDetailLayoutType.Hide:
			{
                    int num = 0;
                    while (num < this.objArrayHideUI.Length)
					{
						this.objArrayHideUI[num].SetActive(true);
                        num++;
					}
				break;
			}
			}
		}
		
		public void SwitchUnitDetail(Toggle toggle)
		{
			// Does nothing while Close is resetting the toggles.
			if (this.isClose)
			{
				return;
			}
			this.PlaySoundSelect();
			// Guards StatusArrowRotate for the status background change below.
			this.isClickUnitDetail = true;
			if (toggle.isOn)
			{
				// The old state is saved before it is forced on, so switching back restores it.
				this.oldStatusBg = this.toggleUserStatusBg.isOn;
				this.toggleUserStatusBg.isOn = true;
				this.objAbilityBlock1.SetActive(false);
				this.objAbilityBlock2.SetActive(false);
				this.objSkillBlock.SetActive(false);
			}
			else
			{
				this.toggleUserStatusBg.isOn = this.oldStatusBg;
				// Restored from the flags UpdateUI stored, so empty abilities stay hidden.
				this.objAbilityBlock1.SetActive(this.hasAbility1);
				this.objAbilityBlock2.SetActive(this.hasAbility2);
				this.objSkillBlock.SetActive(true);
			}
			this.isClickUnitDetail = false;
		}
		
		/// <summary>
		/// Finds the slot whose parent is centerOnChild's target, rebuilds that unit's data with
		/// Max display and Normal layout, refreshes the view and the back/next labels. If no slot
		/// matches, nothing changes.
		/// </summary>
		public void OnFinishScroll()
		{
			for (int j = 0; j < this.imageArrayUnitStand.Length; j++)
			{
				if (this.imageArrayUnitStand[j].transform.parent.transform == this.centerOnChild.targetObjTrans)
				{
					this.scrollPos = j;
					// The icon model is given the model already on screen before its data is
					// rebuilt.
					this.unitIconButtonModelList[j].unit3DModel = this.objModel;
					PopupUnitDetail.UnitDetailData unitData = UnitLogic.UpdateUnitDetailData(this.unitIconButtonModelList[j], UnitDetailDesplay.Max, UnitDetailLayoutType.Normal);
					// UpdateUI also copies the rebuilt userUnitDataId and layoutType into this
					// popup.
					this.UpdateUI(unitData);
					this.UpdateScrollToggle(j);
					break;
				}
			}
		}
		
		/// <summary>
		/// Reads the entries before and after pos. For pos 0 the back button hides and next shows
		/// only if entry 1 is not null; for pos 3 back uses entry 2 and next uses entry 4 when
		/// present.
		/// </summary>
		private void UpdateScrollToggle(int pos)
		{
			// Index pos + 1 is read without a bounds check, so the list needs at least pos + 2
			// entries.
			int index = pos + 1;
			// Clamped to 0 so pos 0 does not read index -1.
			int pos2 = Mathf.Max(0, pos - 1);
			UnitIconButtonModel unitIconButtonModel = this.unitIconButtonModelList[pos2];
			UnitIconButtonModel unitIconButtonModel2 = this.unitIconButtonModelList[index];
			if (pos == 0)
			{
				if (unitIconButtonModel2 != null)
				{
					// The label is a localised string looked up with a key of ★ followed by the
					// unit's rarity.
					this.textToggleNext.text = T.Get().GetString("★" + UnitLogic.GetUnitRarity(unitIconButtonModel2.UnitMst.rarity));
				}
				this.textToggleBack.transform.parent.gameObject.SetActive(false);
				this.textToggleNext.transform.parent.gameObject.SetActive(unitIconButtonModel2 != null);
			}
			else if (unitIconButtonModel2 == null)
			{
				this.textToggleBack.text = T.Get().GetString("★" + UnitLogic.GetUnitRarity(unitIconButtonModel.UnitMst.rarity));
				this.textToggleBack.transform.parent.gameObject.SetActive(true);
				this.textToggleNext.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				this.textToggleBack.text = T.Get().GetString("★" + UnitLogic.GetUnitRarity(unitIconButtonModel.UnitMst.rarity));
				this.textToggleNext.text = T.Get().GetString("★" + UnitLogic.GetUnitRarity(unitIconButtonModel2.UnitMst.rarity));
				this.textToggleBack.transform.parent.gameObject.SetActive(true);
				this.textToggleNext.transform.parent.gameObject.SetActive(true);
			}
		}
		
		/// <summary>
		/// Each plus marker shows only when its maximum is nonzero; with atkTasMax 0 the ATK marker
		/// hides.
		/// </summary>
		private void showTasText(int atkTasMax, int defTasMax, float powTasMax)
		{
			if (atkTasMax == 0)
			{
				this.objTextTasPlusAtk.SetActive(false);
			}
			else
			{
				this.objTextTasPlusAtk.SetActive(true);
			}
			if (defTasMax == 0)
			{
				this.objTextTasPlusDef.SetActive(false);
			}
			else
			{
				this.objTextTasPlusDef.SetActive(true);
			}
			// An exact comparison: only a POW maximum of exactly 0 hides the marker.
			if (powTasMax == 0f)
			{
				this.objTextTasPlusPow.SetActive(false);
			}
			else
			{
				this.objTextTasPlusPow.SetActive(true);
			}
		}
		
		public void OnClickToggleBack(Toggle toggle)
		{
			// Moves the centring one slot; when the swipe callback is set, OnFinishScroll then
			// loads that unit.
			this.centerOnChild.Back();
		}
		
		public void OnClickToggleNext(Toggle toggle)
		{
			this.centerOnChild.Next();
		}

		public void updateUiMaxParam(UnitDetailDesplay desplay)
		{
			// Only the Max display shows the gacha object and the max skill level object.
			if (desplay == UnitDetailDesplay.Max)
			{
				this.objGachaUI.SetActive(true);
				this.objMaxSkillLv.SetActive(true);
			}
			else
			{
				this.objGachaUI.SetActive(false);
				this.objMaxSkillLv.SetActive(false);
			}
		}
		
		public void PlaySoundSelect()
		{
			// Silent while Close is resetting the toggles.
			if (this.isClose)
			{
				return;
			}
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
		}
		
		public void StatusArrowActive(Toggle toggle)
		{
			// While the toggle is on, the arrow is hidden and the status background toggle
			// component is disabled, so it cannot be used.
			this.objStatusArrow.gameObject.SetActive(!toggle.isOn);
			this.toggleUserStatusBg.enabled = !toggle.isOn;
		}
		
		public void SwitchAbilityExplanation(Toggle toggle)
		{
			if (toggle.isOn)
			{
				// A name of "-" keeps the first ability's info hidden even with the toggle on.
				bool active = this.textAbility1Name.text == "-";
				this.textAbility1Info.gameObject.SetActive(!active);
			}
			else
			{
				this.textAbility1Info.gameObject.SetActive(false);
			}
		}
	}
}
