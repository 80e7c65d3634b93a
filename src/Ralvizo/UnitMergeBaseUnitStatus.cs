/*
 * Drives the base-unit status panel of a unit merge screen. It builds the unit icon under a frame,
 * fills the attack, defense, power, level and skill texts and sliders from the before and after
 * merge records, and colours each label by whether its value rose, fell or reached its cap.
 * UpdateUnitIcon and UpdateUnitStatusData fill the panel from a UnitMergeData the caller supplies.
 * UpdatedStatus and UpdateUnitParameter instead rebuild merge data through UnitMergeLogic, using
 * the UnitPageManager's base unit id and material list. UpdateUnitParameter queues two gauge
 * animations in sliderAnimeList; each finish callback removes one entry, and the merge-gauge sound
 * stops once the list is empty, so the beforeRecord and unitMergeData fields must stay valid until
 * both callbacks have run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using uTools;
using UnityEngine.UI;
using Lorroren.Common;
namespace Ralvizo {
	public class UnitMergeBaseUnitStatus : MonoBehaviour {
		/// <summary>
		/// Result of comparing a before value with an after value; ChangeColor maps each member to
		/// one of the UnitPageManager status colours.
		/// </summary>
		public enum EnumStatusChange{
			None,
			Up,
			Down,
			Max
		}
		public GameObject objUnitIconBasePrefab;
		public GameObject objUnitIconFrame;
		public GameObject objBaseEffectPrefab;
		//base事のエフェクト
		public GameObject objBaseEffect;
		//増強加算が発生していたら表示するプラスマーク
		public GameObject objAtkTextTasPlus;
		public GameObject objAtkLastTasObject;
		public GameObject objDefTextTasPlus;
		public GameObject objDefLastTasObject;
		public GameObject objPowTextTasPlus;
		public GameObject objPowLastTasObject;
		public GameObject objTextAfterLvValue;
		public GameObject objMaxObject1;
		public Text textUnitName;
		public Text textLuck;
		public Text textAtk;
		public Text textAtkTas;
		public Text textAtkTasMax;
		public Text textDef;
		public Text textDefTas;
		public Text textDefTasMax;
		public Text textPow;
		public Text textPowTas;
		public Text textPowTasMax;
		//LvGauge
		public Text textLvAfter;
		public Text textExp;
		//SmpGauge
		//数値
		public Text textSmp;
		public Text textSmpLvBefore;
		public Text textSMPArrow;
		public Text textSmpLvAfter;
		public Text textSmpMaxLv;
		//LvGaugeUI
		public Slider sliderExp;
		public Slider sliderSmpExp;
		//パラメータUI
		public Slider sliderAtk;
		public Slider sliderAtkTas;
		public Slider sliderDef;
		public Slider sliderDefTas;
		public Slider sliderPow;
		public Slider sliderPowTas;
		//Guageの色
		public Image imageUnitExp;
		public Image imageSkillExp;
		public Image imageSkillIcon;
		/// <summary>
		/// Component on the instantiated icon. It is assigned only when MakeUnitIcon actually
		/// creates an icon, so it keeps the previous reference when the frame already has a child.
		/// </summary>
		UnitIcon unitIcon;
		UnitMergeData unitMergeData;
		/// <summary>
		/// Base unit as it was before merging. UpdateUnitParameter and its label colouring also
		/// compare against this record, so it must be set by UpdateUnitIcon or UpdateUnitStatusData
		/// first.
		/// </summary>
		UserUnitDataRecord beforeRecord;
		UserUnitDataRecord afterRecord;
		/// <summary>
		/// Gauge animations still running. Each finish callback removes one entry, so the count
		/// alone, not which entry is removed, decides when the gauge sound stops and when
		/// CheckMergeAnime turns false.
		/// </summary>
		List<UnitLogic.SliderBarAnimation> sliderAnimeList = new List<UnitLogic.SliderBarAnimation>();
		/// <summary>
		/// Kept across calls. If the texture dictionary lacks the icon key, the previous sprite is
		/// reused (null on first use), and UpdateUnitParameter uses it as well.
		/// </summary>
		private Sprite baseUnitIconSprite;
		private bool isUnitDetail = false;

		/// <summary>
		/// Removes leftovers from an earlier showing: tweens still attached to the two exp gauges
		/// and any icon under the frame, so that MakeUnitIcon builds a fresh icon.
		/// </summary>
		private void OnEnable(){
			uTweenSlider sliderUnitTween = sliderExp.GetComponent<uTweenSlider>();
			if(sliderUnitTween){
				Destroy(sliderUnitTween);
			}
			uTweenSlider sliderSkillTween = sliderSmpExp.GetComponent<uTweenSlider>();
			if(sliderSkillTween){
				Destroy(sliderSkillTween);
			}
			removeBaseUnitIcon();
		}

		public void UpdateUnitIcon(UnitMergeData unitMergeData, IDictionary<string, Texture2D> iconTexture,
				UnitIconButtonModel unitIconButtonModel) {
			beforeRecord = unitMergeData.beforeUserUnitDataRecord;
			UnitMstRecord unitMstRecord = unitMergeData.unitMstRecord;
			// Dropping queued animations makes CheckMergeAnime report false until new ones are
			// queued.
			sliderAnimeList.Clear();
			// Must run before SetNewIcon and SetUIUnitIcon, because both of them dereference
			// unitIcon.
			MakeUnitIcon();
			SetNewIcon (false);
			// The key is the icon image path followed by the master image name and ".png"; if it
			// is missing, no new sprite is made.
			if (iconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath+ unitMergeData.unitMstRecord.image + ".png")) {
				Texture2D texture = iconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMergeData.unitMstRecord.image+ ".png"];
				// The sprite spans the whole texture, with its pivot at the bottom-left corner
				// (Vector2.zero).
				baseUnitIconSprite =Sprite.Create(texture, new Rect(0,0, texture.width, texture.height), Vector2.zero);
			}
			UnitIcon.UnitIconData unitdata = new UnitIcon.UnitIconData();
			// The icon shows the level before merging, together with the cap, rarity and element
			// from the master record.
			unitdata.iLv = beforeRecord.unitLevel;
			unitdata.iLvMax = unitMstRecord.maxLevel;
			unitdata.iStar = unitMstRecord.rarity;
			unitdata.iStarMax = unitMstRecord.maxRarity;
			unitdata.iElement = unitMstRecord.element;
			unitdata.spriteUnit = baseUnitIconSprite;
			SetUIUnitIcon(unitdata);
			UnitIconBaseView unitIconBaseView = objUnitIconFrame.GetComponent<UnitIconBaseView> ();
			unitIconBaseView.Initialize (unitIconButtonModel);
			//ロングタップ
			unitIconBaseView.OnLongTapStart = ShowUnitDetail;
		}
		public void ShowUnitDetail(GameObject icon){
			// Stays true until OnPopupClose runs and can be read through IsUnitDetail.
			isUnitDetail = true;
			UnitIconBaseView unitIcon = icon.GetComponent<UnitIconBaseView> ();
			//modelの値をdetailに渡すだけで描画するか判断したいので
			SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(unitIcon.unitIconButtonModel,
			                                UnitDetailDesplay.Current, UnitDetailLayoutType.Normal, OnSuccess);
		}
		public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, 
			UnitDetailLayoutType layoutType){
			PopupUnitDetail.UnitDetailData popupData = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
			// The close handler is hooked before the popup opens, so closing it resets
			// isUnitDetail; its two flags are ignored.
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.unitDetail.OnPopupClose = OnPopupClose;
			//詳細OpenHide
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(popupData);
		}
		public void OnPopupClose(bool favorite, bool selection){
			isUnitDetail = false;
		}
		/// <summary>
		/// Fills the panel with the merge preview. The numbers come from afterRecord, each
		/// remaining cap is the master maximum minus the current additional value, and the level
		/// and skill texts compare beforeRecord with afterRecord.
		/// </summary>
		public void UpdateUnitStatusData(UnitMergeData unitMergeData){
			beforeRecord = unitMergeData.beforeUserUnitDataRecord;
			afterRecord = unitMergeData.afterUserUnitDataRecord;
			UnitMstRecord unitMstRecord = unitMergeData.unitMstRecord;
			//各ステータスの値
			SetUIStatus(afterRecord.unitAttack.ToString(),
			            afterRecord.additionalAttack.ToString(),
			            (unitMstRecord.additionalAttackMax - afterRecord.additionalAttack).ToString(),
			            afterRecord.unitDefense.ToString(),
			            afterRecord.additionalDefense.ToString(),
			            (unitMstRecord.additionalDefenseMax - afterRecord.additionalDefense).ToString(),
			            afterRecord.unitPower.ToString("F1"),
			            afterRecord.additionalPower.ToString("F1"),
			            (unitMstRecord.additionalPowerMax - afterRecord.additionalPower).ToString("F1"),
			            beforeRecord.unitLevel.ToString(),
			            afterRecord.unitLevel.ToString(),
			            (unitMergeData.unitNextExp - afterRecord.unitLevelExp).ToString(),
			            unitMergeData.skillName,
			            beforeRecord.skillLevel.ToString(),
			            afterRecord.skillLevel.ToString(),
			            (UnitLogic.GetSkillLevelMax(unitMstRecord.rarity)).ToString(),
			            unitMergeData.unitNextExpRatio,
			            unitMergeData.skillNextExpRatio
			            );
			//パラメータUI描写
			SetUIAfter(afterRecord.unitAttack,
			           afterRecord.additionalAttack,
			           afterRecord.unitDefense,
			           afterRecord.additionalDefense,
			           afterRecord.unitPower,
			           afterRecord.additionalPower
			           );
			//スキルのアイコン
			SetUISkillIcon(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListSkillIcon[unitMergeData.skillId].spriteSkillElement[unitMergeData.unitMstRecord.element]);
			// Colouring and visibility are applied after all values are written. Each of these
			// steps compares beforeRecord with afterRecord or with the master caps.
			ChangeLabelColor(beforeRecord, afterRecord, unitMstRecord);
			CheckUnitLevelMaxBar(afterRecord, unitMstRecord);
			CheckSkillLevelMaxBar(afterRecord, unitMstRecord);
			checkTasText(unitMstRecord);
			checkUnitLevelText(beforeRecord, afterRecord, unitMstRecord);
			checkSkillLevelText(beforeRecord, afterRecord);
			// Both record arguments are beforeRecord, so IsChangeSkillExp is false and the
			// before-level label ends up either in the Max colour or in the default colour.
			checkBeforeSkillLvColor(beforeRecord, beforeRecord, unitMstRecord);
		}
		void Start () {

		}
		/// <summary>
		/// Builds the icon only when the frame is empty. removeBaseUnitIcon detaches children at
		/// once, so this check sees zero straight after OnEnable.
		/// </summary>
		public void MakeUnitIcon(){
			if(objUnitIconFrame.transform.childCount >= 1){
				return;
			}
			GameObject unitIconBaseObject= Instantiate(objUnitIconBasePrefab);
			Transform iconTransform = unitIconBaseObject.transform;
			iconTransform.SetParent(objUnitIconFrame.transform);
			// Position and scale are reset after parenting so the icon sits at the frame's origin
			// at unit size.
			iconTransform.localPosition = Vector3.zero;
			iconTransform.localScale = Vector3.one;
			unitIconBaseObject.name = "UnitIconBase";
			unitIcon = unitIconBaseObject.GetComponent<UnitIcon>();
		}
	
		/// <summary>
		/// Writes the given strings as they are. fExp and fSmpExp set the gauge positions directly,
		/// with no tween.
		/// </summary>
		public void SetUIStatus(string strAtk,string strAtkTas,string strAtkTasMax,
		                        string strDef,string strDefTas,string strDefTasMax,
		                        string strPow,string strPowTas,string strPowTasMax,
		                        string strLvBefore,string strLvAfter,string strExp,
		                        string strSmp,string textSmpLvBefore, string textSmpLvAfter, string textSmpMaxLv, float fExp,float fSmpExp){
			textAtk.text = strAtk;
			textAtkTas.text = strAtkTas;
			textAtkTasMax.text = strAtkTasMax;
			textDef.text = strDef;
			textDefTas.text = strDefTas;
			textDefTasMax.text = strDefTasMax;
			textPow.text = strPow;
			textPowTas.text = strPowTas;
			textPowTasMax.text = strPowTasMax;
			textLvAfter.text = strLvAfter;
			//後のレベルのシュミレーション
			textExp.text = strExp;
			//Smpグループ
			textSmp.text = strSmp;
			// These parameters share names with the fields, so the this. prefix is what targets
			// the Text fields.
			this.textSmpLvBefore.text = textSmpLvBefore;
			this.textSmpLvAfter.text = textSmpLvAfter;
			this.textSmpMaxLv.text = textSmpMaxLv;
			//経験値ゲージ
			sliderExp.value = fExp;
			sliderSmpExp.value = fSmpExp;
		}
		public void SetUIUnitIcon(UnitIcon.UnitIconData data){
			unitIcon.SetUI(data);
		}
		
		/// <summary>
		/// Each slider's maximum comes from ViewElementEintity and is set before its value. Unity's
		/// Slider clamps its value to its range, so setting the value first could clip it to the
		/// old maximum.
		/// </summary>
		public void SetUIAfter(int iAtk,int iAtkTas,int iDef,int iDefTas,float fPow,float fPowTas){
			sliderAtk.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxAtk;
			sliderAtk.value = iAtk;
			sliderAtkTas.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxAtkTas;
			sliderAtkTas.value =iAtkTas;
			sliderDef.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxDef;
			sliderDef.value =iDef;
			sliderDefTas.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxDefTas;
			sliderDefTas.value =iDefTas;
			sliderPow.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxPow;
			sliderPow.value=fPow;
			sliderPowTas.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitStatusMaxPowTas;
			sliderPowTas.value=fPowTas;
		}
		public void SetUISkillIcon(Sprite sprite){
			imageSkillIcon.sprite = sprite;
		}
		/// <summary>
		/// Picks one of four UnitPageManager colours; a value outside the four members leaves the
		/// colour unchanged.
		/// </summary>
		public void ChangeColor(EnumStatusChange enumChange,Text textUI){
			if(enumChange == EnumStatusChange.None){
				textUI.color = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.colorStatusDefault;
			}else if(enumChange == EnumStatusChange.Up){
				textUI.color = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.colorStatusUp;
			}else if(enumChange == EnumStatusChange.Down){
				textUI.color = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.colorStatusDown;
			}else if(enumChange == EnumStatusChange.Max){
				textUI.color = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.colorStatusMax;
			}
		}
		public void StartAnim(){
			// Collapses the x and y scale of the frame to zero before playing its Animation
			// component.
			objUnitIconFrame.transform.localScale = new Vector3(0,0,1);
			objUnitIconFrame.GetComponent<Animation>().Play();
		}
		public void SetNewIcon(bool isNew) {
			unitIcon.SetActiveNew(isNew);
		}
		/// <summary>
		/// Resets the panel to the unmerged state. Merge data is rebuilt from the current base unit
		/// and material list, but only its before record and its exp ratios are displayed.
		/// </summary>
		public void UpdatedStatus(){
			UnitMergeLogic unitMergeLogic = new UnitMergeLogic();
			long[] materialUnitList = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.ToArray();
			unitMergeLogic.InitializeUnit(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.baseUnitId, materialUnitList);
			UnitMergeData unitMergeData = unitMergeLogic.UnitMergeData();
			//数値
			UserUnitDataRecord addAfterUnitDataRecord = unitMergeData.beforeUserUnitDataRecord;
			
			// Clearing the list first makes finishGuageAnim see zero entries and stop the gauge
			// sound.
			sliderAnimeList.Clear();
			//残ったアニメーション終了
			finishGuageAnim();
			//取り敢えずのTween削除
			Destroy(textAtk.gameObject.GetComponent<uTweenText>());
			Destroy(textAtkTas.gameObject.GetComponent<uTweenText>());
			Destroy(textDef.gameObject.GetComponent<uTweenText>());
			Destroy(textDefTas.gameObject.GetComponent<uTweenText>());
			Destroy(textPow.gameObject.GetComponent<uTweenText>());
			Destroy(textPowTas.gameObject.GetComponent<uTweenText>());
			//敏感にアニメーションするやつが残ってると上手くいかない。
			
			Destroy(sliderSmpExp.gameObject.GetComponent<uTweenSlider>());
			Destroy(sliderExp.gameObject.GetComponent<uTweenSlider>());
			//前の数値
			textAtk.text = addAfterUnitDataRecord.unitAttack.ToString();
			textAtkTas.text = addAfterUnitDataRecord.additionalAttack.ToString();
			textDef.text = addAfterUnitDataRecord.unitDefense.ToString();
			textDefTas.text = addAfterUnitDataRecord.additionalDefense.ToString();
			textPow.text = addAfterUnitDataRecord.unitPower.ToString("F1");
			textPowTas.text = addAfterUnitDataRecord.additionalPower.ToString("F1");
			// The gauges jump straight to the ratios from the rebuilt merge data.
			sliderSmpExp.value=unitMergeData.skillNextExpRatio;
			sliderExp.value =unitMergeData.unitNextExpRatio;

			//max.なるか
			CheckUnitLevelMaxBar(unitMergeData.beforeUserUnitDataRecord,unitMergeData.unitMstRecord);
			CheckSkillLevelMaxBar(unitMergeData.beforeUserUnitDataRecord,unitMergeData.unitMstRecord);
		}
		/// <summary>
		/// Clears the UnitPageManager material list and recomputes merge data for the base unit
		/// alone. It then shows that data and animates both gauges from the ratios in the passed
		/// unitMergeData to the recomputed ones.
		/// </summary>
		public void UpdateUnitParameter(UnitMergeData unitMergeData){
			RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Clear();
			UserDataAccess devAccess = new UserDataAccess();
			UnitMergeLogic unitMergeLogic = new UnitMergeLogic();
			// The list was just cleared, so this array is empty and the merge data describes the
			// base unit with no materials.
			long[] materialUnitList = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.ToArray();
			unitMergeLogic.InitializeUnit(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.baseUnitId, materialUnitList);
			// Stored in the field because the gauge finish callbacks read it after the animations
			// end.
			this.unitMergeData = unitMergeLogic.UnitMergeData();

			UserUnitDataRecord addAfterUnitDataRecord = this.unitMergeData.beforeUserUnitDataRecord;
			UnitIcon.UnitIconData unitdata = new UnitIcon.UnitIconData();
			UnitMstRecord unitMstRecord = this.unitMergeData.unitMstRecord;
			unitdata.iLv = addAfterUnitDataRecord.unitLevel;
			unitdata.iLvMax = unitMstRecord.maxLevel;
			unitdata.iStar = unitMstRecord.rarity;
			unitdata.iStarMax = unitMstRecord.maxRarity;
			unitdata.iElement = unitMstRecord.element;
			unitdata.spriteUnit = baseUnitIconSprite;
			SetUIUnitIcon(unitdata);
			//数値
			SetUIAfter(addAfterUnitDataRecord.unitAttack,
			           addAfterUnitDataRecord.additionalAttack,
			           addAfterUnitDataRecord.unitDefense,
			           addAfterUnitDataRecord.additionalDefense,
			           addAfterUnitDataRecord.unitPower,
			           addAfterUnitDataRecord.additionalPower
			           );
			// The cost display is set to "0", with the user's current gold beside it.
			RalvizoSingletonMonoBehaviour<UnitMergeMaterialMoney>.Instance.SetUIMoney("0",devAccess.GetUserData().gold.ToString());


			textAtk.text = addAfterUnitDataRecord.unitAttack.ToString();
			textAtkTas.text = addAfterUnitDataRecord.additionalAttack.ToString();
			textDef.text = addAfterUnitDataRecord.unitDefense.ToString();
			textDefTas.text = addAfterUnitDataRecord.additionalDefense.ToString();
			textPow.text = addAfterUnitDataRecord.unitPower.ToString("F1");
			textPowTas.text = addAfterUnitDataRecord.additionalPower.ToString("F1");

			// Remaining headroom uses the same formula as UpdateUnitStatusData, for example 100
			// minus 40 gives "60".
			textAtkTasMax.text = (unitMstRecord.additionalAttackMax - addAfterUnitDataRecord.additionalAttack).ToString();
			textDefTasMax.text = (unitMstRecord.additionalDefenseMax - addAfterUnitDataRecord.additionalDefense).ToString();
			textPowTasMax.text = (unitMstRecord.additionalPowerMax - addAfterUnitDataRecord.additionalPower).ToString("F1");
			textLvAfter.text = addAfterUnitDataRecord.unitLevel.ToString();
			// The before and after skill-level texts both get the same level.
			textSmpLvBefore.text = addAfterUnitDataRecord.skillLevel.ToString();
			textSmpLvAfter.text = addAfterUnitDataRecord.skillLevel.ToString();
			textExp.text = (this.unitMergeData.unitNextExp - addAfterUnitDataRecord.unitLevelExp).ToString();
			// The comparisons use beforeRecord from the last UpdateUnitIcon or
			// UpdateUnitStatusData call, so colours and MAX visibility are judged against that
			// stored unit.
			checkUnitLevelText(beforeRecord,addAfterUnitDataRecord,unitMstRecord);
			// The same record is passed twice, so IsChangeSkillExp is false and the skill arrow
			// and the after-level text are hidden.
			checkSkillLevelText(addAfterUnitDataRecord,addAfterUnitDataRecord);
			checkBeforeSkillLvColor(beforeRecord,addAfterUnitDataRecord,unitMstRecord);

			//アニメーションを実行したいのでキューに登録
			UnitLogic.SliderBarAnimation skillSliderBarAnimation = new UnitLogic.SliderBarAnimation();
			skillSliderBarAnimation.speed = UnitLogic.UnitMergeGaugeAnimTime;
			skillSliderBarAnimation.slider = sliderSmpExp;

			// from is taken from the passed data (the earlier preview), while to comes from the
			// recomputed data.
			skillSliderBarAnimation.from = unitMergeData.beforeSkillNextExpRatio;
			skillSliderBarAnimation.to = this.unitMergeData.skillNextExpRatio;
			// The number of levels gained is passed as value; for example, skill level 3 before
			// and 5 after gives 2.
			skillSliderBarAnimation.value = this.unitMergeData.afterUserUnitDataRecord.skillLevel - unitMergeData.beforeUserUnitDataRecord.skillLevel;
			skillSliderBarAnimation.OnFinish = callbackSkillExpGuageAnime;
			// max is 1 when the skill level is at its cap and 0 otherwise.
			skillSliderBarAnimation.max = UnitLogic.CheckUnitMaxSkillLevel(addAfterUnitDataRecord.skillLevel,
			                                                               unitMstRecord) ? 1: 0;
			// UpdateValue runs before the animation is queued, and the skill gauge is added first.
			skillSliderBarAnimation.UpdateValue();
			sliderAnimeList.Add(skillSliderBarAnimation);
			
			UnitLogic.SliderBarAnimation unitSliderBarAnimation = new UnitLogic.SliderBarAnimation();
			unitSliderBarAnimation.speed = UnitLogic.UnitMergeGaugeAnimTime;
			unitSliderBarAnimation.slider = sliderExp;

			unitSliderBarAnimation.from = unitMergeData.beforeUnitNextExpRatio;
			unitSliderBarAnimation.to = this.unitMergeData.unitNextExpRatio;
			unitSliderBarAnimation.value = this.unitMergeData.afterUserUnitDataRecord.unitLevel - unitMergeData.beforeUserUnitDataRecord.unitLevel;
			unitSliderBarAnimation.OnFinish = callbackExpGuageAnime;
			unitSliderBarAnimation.max = UnitLogic.CheckUnitMaxLevel(addAfterUnitDataRecord.unitLevel,
			                                                         unitMstRecord) ? 1: 0;
			unitSliderBarAnimation.UpdateValue();
			sliderAnimeList.Add(unitSliderBarAnimation);
			// The gauge sound may start here; finishGuageAnim stops it once both animations have
			// called back.
			playGaugeSound(unitMergeData.beforeUnitNextExpRatio,this.unitMergeData.unitNextExpRatio,unitSliderBarAnimation.value,
			                              unitMergeData.beforeSkillNextExpRatio,this.unitMergeData.skillNextExpRatio,skillSliderBarAnimation.value);

			ChangeLabelColor(beforeRecord, this.unitMergeData.afterUserUnitDataRecord, this.unitMergeData.unitMstRecord);
			// The bars use beforeRecord until the finish callbacks switch them according to the
			// new after record.
			CheckUnitLevelMaxBar(beforeRecord, unitMstRecord);
			CheckSkillLevelMaxBar(beforeRecord, unitMstRecord);
		}
		/// <summary>
		/// Plays when either gauge moves forward or gains at least one level. For example, a unit
		/// ratio going from 0.8 to 0.3 with value 1 still plays, while unchanged ratios with both
		/// values at 0 stay silent.
		/// </summary>
		private void playGaugeSound(float unitExpFrom, float unitExpTo, int unitExpValue, float skillExpFrom, float skillExpTo, int skillExpValue){
			if(unitExpFrom < unitExpTo || unitExpValue >= 1 || skillExpFrom < skillExpTo || skillExpValue >= 1){
				SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Eff_Merge_Gauge);
			}
		}
		/// <summary>
		/// When the unit gauge finishes, the bar sprite and label colours are updated from the
		/// stored merge data. RemoveAt(0) then drops the head entry whichever animation ended, and
		/// it throws if the list is already empty.
		/// </summary>
		public void callbackExpGuageAnime(){
			CheckUnitLevelMaxBar(unitMergeData.afterUserUnitDataRecord,unitMergeData.unitMstRecord);
			ChangeLabelColor(beforeRecord, unitMergeData.afterUserUnitDataRecord, unitMergeData.unitMstRecord);
			sliderAnimeList.RemoveAt(0);
			//アニメーション終了の可能性があります
			finishGuageAnim();
		}
		/// <summary>
		/// When the skill gauge finishes, only the skill bar sprite is updated before one entry is
		/// removed, with the same head-removal rule as the unit gauge.
		/// </summary>
		public void callbackSkillExpGuageAnime(){
			CheckSkillLevelMaxBar(unitMergeData.afterUserUnitDataRecord,unitMergeData.unitMstRecord);
			sliderAnimeList.RemoveAt(0);
			//アニメーション終了の可能性があります
			finishGuageAnim();
		}
		/// <summary>
		/// Stops the gauge sound only when no animation is left in the list.
		/// </summary>
		private void finishGuageAnim(){
			//アニメーションしてるものが無い時
			if (sliderAnimeList.Count != 0) {
				return;
			}
			SingletonMonoBehaviour<SoundManager>.Instance.Stop(Sound.Main.Se_Eff_Merge_Gauge);
		}
		/// <summary>
		/// Stat labels get Up, Down or default colour, and additional values get the tasu colour
		/// only when they rise. For level and skill, experience is compared when the level is
		/// unchanged; otherwise the levels themselves are compared.
		/// </summary>
		public void ChangeLabelColor(UserUnitDataRecord beforeRecord, UserUnitDataRecord afterRecord, UnitMstRecord unitMstRecord){
			//合成素材を合成した後のレベル、経験値
			//ステータス
			CheckParameterColor(beforeRecord.unitAttack,afterRecord.unitAttack,textAtk);
			CheckParameterColor(beforeRecord.unitDefense,afterRecord.unitDefense,textDef);
			CheckParameterColor(beforeRecord.unitPower,afterRecord.unitPower,textPow);
			CheckParameterColor(beforeRecord.unitLuck,afterRecord.unitLuck,textLuck);
			CheckTasuValue(beforeRecord.additionalAttack,afterRecord.additionalAttack,textAtkTas);
			CheckTasuValue(beforeRecord.additionalDefense,afterRecord.additionalDefense,textDefTas);
			CheckTasuValue(beforeRecord.additionalPower,afterRecord.additionalPower,textPowTas);
			//色の差分をExp」で確認して良いのか一応、改変で変な事になるのでレベルだけで出来ない
			if (beforeRecord.unitLevel == afterRecord.unitLevel) {
				// Example: level 10 before and after, with exp rising from 200 to 350, gives Up;
				// an after level equal to maxLevel gives Max regardless.
				CheckParameterColorMax (beforeRecord.unitLevelExp, afterRecord.unitLevelExp, afterRecord.unitLevel, unitMstRecord.maxLevel, textLvAfter);
			}
			else {
				CheckParameterColorMax(beforeRecord.unitLevel, afterRecord.unitLevel, afterRecord.unitLevel, unitMstRecord.maxLevel, textLvAfter);
			}
			if(beforeRecord.skillLevel == afterRecord.skillLevel){
				CheckParameterColorMax(beforeRecord.skillLevelExp,afterRecord.skillLevelExp,afterRecord.skillLevel,
				                       UnitLogic.GetSkillLevelMax(unitMstRecord.rarity),textSmpLvAfter);
			}
			else{
				CheckParameterColorMax(beforeRecord.skillLevel,afterRecord.skillLevel,afterRecord.skillLevel,
				                       UnitLogic.GetSkillLevelMax(unitMstRecord.rarity),textSmpLvAfter);
			}
		}
		/// <summary>
		/// maxValue receives the current level and maxData the cap. Max wins when they are equal;
		/// otherwise the before and after values are compared plainly.
		/// </summary>
		public void CheckParameterColorMax(int before, int after, int maxValue, int maxData, Text text){
			if(maxData == maxValue){
				ChangeColor(EnumStatusChange.Max,text);
			}
			else{
				CheckParameterColor(before,after,text);
			}
		}

		/// <summary>
		/// Integer arguments from callers are widened to float; equal values give the default
		/// colour.
		/// </summary>
		public void CheckParameterColor(float before,float after,Text text){
			if(before == after){
				ChangeColor(EnumStatusChange.None,text);
			}else if(before < after){
				ChangeColor(EnumStatusChange.Up,text);
			}else if(before > after){
				ChangeColor(EnumStatusChange.Down,text);
			}
		}
		/// <summary>
		/// Only an increase is highlighted. A decrease and no change both get the default colour.
		/// </summary>
		public void CheckTasuValue(float before,float after,Text text){
			if(before < after){
				text.color = RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.colorStatusTasu;
			}else {
				ChangeColor(EnumStatusChange.None,text);
			}
		}
		/// <summary>
		/// The before-level label gets Max if the after skill level is at its cap, Up if the skill
		/// level or exp changed, and the default colour otherwise.
		/// </summary>
		private void checkBeforeSkillLvColor(UserUnitDataRecord beforeUserUnitData, 
			UserUnitDataRecord afterUserUnitData,UnitMstRecord unitMstRecord){
			//SkillLvをベースを作った時点でMax時とする
			if(UnitLogic.CheckUnitMaxSkillLevel(afterUserUnitData.skillLevel, unitMstRecord)){
				ChangeColor(EnumStatusChange.Max,textSmpLvBefore);
			}
			else if(IsChangeSkillExp(beforeUserUnitData, afterUserUnitData)){
				ChangeColor(EnumStatusChange.Up,textSmpLvBefore);
			}
			else{
				ChangeColor(EnumStatusChange.None,textSmpLvBefore);
			}

		}
		//レベルのMAXBar
		private void CheckUnitLevelMaxBar(UserUnitDataRecord beforeRecord,UnitMstRecord unitMstRecord){
			//Max時
			
			if(UnitLogic.CheckUnitMaxLevel(beforeRecord,unitMstRecord)){
				//ゴールド
				imageUnitExp.sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListGuageColor[5];
			}
			else{
				//元に戻す
				imageUnitExp.sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListGuageColor[4];
			}
		}
		/// <summary>
		/// Uses gauge sprite entry 5 when the passed record's skill is at its cap, and entry 4
		/// otherwise. Callers pass either before or after records, and the unit-level bar follows
		/// the same pattern.
		/// </summary>
		private void CheckSkillLevelMaxBar(UserUnitDataRecord beforeRecord,UnitMstRecord unitMstRecord){

			//Max時
			if(UnitLogic.CheckUnitMaxSkillLevel(beforeRecord,unitMstRecord)){
				imageSkillExp.sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListGuageColor[5];
			}
			else{
				//元に戻す
				imageSkillExp.sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListGuageColor[4];
			}
		}
		//何かのアニメーションをしてるか
		public bool CheckMergeAnime(){
			// True while any gauge animation is still queued.
			if(sliderAnimeList.Count > 0){
				return true;
			}
			return false;
		}
		/// <summary>
		/// A stat whose master additional maximum is 0 hides both its plus mark and its
		/// remaining-value object; any other maximum shows them.
		/// </summary>
		private void checkTasText(UnitMstRecord unitMstRecord){
			//増強
			if(unitMstRecord.additionalAttackMax == 0){
				objAtkTextTasPlus.SetActive(false);
				objAtkLastTasObject.SetActive(false);
			}
			else{
				objAtkTextTasPlus.SetActive(true);
				objAtkLastTasObject.SetActive(true);
			}
			if(unitMstRecord.additionalDefenseMax == 0){
				objDefTextTasPlus.SetActive(false);
				objDefLastTasObject.SetActive(false);
			}
			else{
				objDefTextTasPlus.SetActive(true);
				objDefLastTasObject.SetActive(true);
			}
			if(unitMstRecord.additionalPowerMax == 0){
				objPowTextTasPlus.SetActive(false);
				objPowLastTasObject.SetActive(false);
			}
			else{
				objPowTextTasPlus.SetActive(true);
				objPowLastTasObject.SetActive(true);
			}
		}

		private void removeBaseUnitIcon(){
			int childCount = objUnitIconFrame.transform.childCount;
			// Destroy only takes effect at the end of the frame, so each child is detached first
			// and the frame counts as empty at once; the loop runs backwards as indices shift.
			for(int i = childCount - 1; i >= 0; i--){
				Transform child = objUnitIconFrame.transform.GetChild(i);
				child.SetParent(null);
				Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// First resets to showing the numeric after-level. It swaps to the MAX object when the
		/// before level is already at its cap or when the after level equals maxLevel.
		/// </summary>
		private void checkUnitLevelText(UserUnitDataRecord beforeUserUnitData, UserUnitDataRecord afterUserUnitData, UnitMstRecord unitMstRecord){
			//初期化
			objMaxObject1.SetActive(false);
			objTextAfterLvValue.SetActive(true);
            //コストなし、ベースのレベルがマックスの場合はMAXと表示したい
            if(UnitLogic.CheckUnitMaxLevel(beforeUserUnitData, unitMstRecord)){
                objMaxObject1.SetActive(true);
                objTextAfterLvValue.SetActive(false);

			}
            else if(unitMstRecord.maxLevel == afterUserUnitData.unitLevel){
                objMaxObject1.SetActive(true);
                objTextAfterLvValue.SetActive(false);
            }
		}
		//スキルExpが増えてないならスキルは表示しない
		//増えてたらベースのみでも表示
		private void checkSkillLevelText(UserUnitDataRecord beforeUserUnitData, UserUnitDataRecord afterUserUnitData){
			// The arrow and the after-level text are shown only when the skill level or skill exp
			// changed.
			if(IsChangeSkillExp(beforeUserUnitData, afterUserUnitData)){
				//矢印
				textSMPArrow.gameObject.SetActive(true);
				textSmpLvAfter.gameObject.SetActive(true);
			}
			else{
				//矢印
				textSMPArrow.gameObject.SetActive(false);
				textSmpLvAfter.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// A change of level alone counts as a change. At the same level, only the exp is compared:
		/// level 4 with exp 100 to 100 gives false, while level 4 to 5 gives true even with equal
		/// exp.
		/// </summary>
		public bool IsChangeSkillExp(UserUnitDataRecord beforeUserUnitData, UserUnitDataRecord afterUserUnitData){
			bool isExp = false;
			if(beforeUserUnitData.skillLevel == afterUserUnitData.skillLevel){
				isExp = !(beforeUserUnitData.skillLevelExp == afterUserUnitData.skillLevelExp);
			}
			else{
				isExp = true;
			}
			return isExp;
		}

		/// <summary>
		/// Set by ShowUnitDetail and cleared by OnPopupClose.
		/// </summary>
		public bool IsUnitDetail(){
			return isUnitDetail;
		}


	}
}
