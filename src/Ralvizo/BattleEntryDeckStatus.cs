/*
 * Drives the deck status panel of a battle entry screen. SetUIIcon fills three unit slots (main,
 * sub 1 and sub 2) from a model array, creating each slot's icon once and reusing it afterwards.
 * SetUIStatus writes stat totals, sliders, ability text and skill text from a DeckStatus record,
 * then runs helpers that read back the text it has just written to decide what to show and how to
 * color it. SetActiveUnitButton stores the party mode that the slot click handlers check before
 * opening the unit list page, and SetFormat stores the values that the deck edit button forwards.
 * A long tap on a slot opens a unit detail popup, and isUnitDetail makes the click handlers ignore
 * taps until the popup's close callback clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Lorroren.Common;

namespace Ralvizo
{
	public class BattleEntryDeckStatus : MonoBehaviour
	{
		[SerializeField]
		GameObject objUnitBasePrefab;

		[SerializeField]
		GameObject objPartyTitle;

		[SerializeField]
		GameObject objGuageBlock;

		[SerializeField]
		GameObject objStatusOn;

		[SerializeField]
		GameObject objStatusOff;

		[SerializeField]
		GameObject objDeckEdit;

		[SerializeField]
		GameObject objSkillStatus;

		[SerializeField]
		GameObject objSkillStatusMini;

		/// <summary>
		/// Unit slot objects; their parent also holds the trap status items, one per trap priority.
		/// </summary>
		public GameObject[] UnitContainer;

		[SerializeField]
		Transform[] transIconCover;

		[SerializeField]
		Image[] imageEmptyBg;

		[SerializeField]
		Sprite[] spriteEmptyBg;

		[SerializeField]
		Text textDef;

		[SerializeField]
		Text textAtk;

		[SerializeField]
		Text textPow;

		[SerializeField]
		Text textDefSub;

		[SerializeField]
		Text textAtkSub;

		[SerializeField]
		Text textPowSub;

		[SerializeField]
		Text textAbility1;

	    [SerializeField]
	    Text textAbility1Explanation;

		[SerializeField]
		Text textAbilitySub1;

	    [SerializeField]
	    Text textAbilitySub1Explanation;

		[SerializeField]
		Text textAbilitySub2;

		[SerializeField] 
		Text textAbilitySub2Explanation;

		[SerializeField]
		Text textSkill;

		[SerializeField]
		Text textSkillLvBefore;

		[SerializeField]
		Text textSkillLvAfter;

		[SerializeField]
		Text textSkillArrow;

		[SerializeField]
		Text textSkillAtk;

		[SerializeField]
		Text textSkillPow;

		[SerializeField]
		Text textSkillCoolTime;

		[SerializeField]
		Text textSkillExplanation;

		[SerializeField]
		Text textDeckTitle;

		[SerializeField]
		Text textJump;

		[SerializeField]
		Slider sliderDef;

		[SerializeField]
		Slider sliderAtk;

		[SerializeField]
		Slider sliderPow;

		[SerializeField]
		Slider sliderDefSub;

		[SerializeField]
		Slider sliderAtkSub;

		[SerializeField]
		Slider sliderPowSub;

		[SerializeField]
		Image imageSkill;

		[SerializeField]
		Button buttonMainUnit;

		[SerializeField]
		Button buttonSubUnit1;

		[SerializeField]
		Button buttonSubUnit2;

		[SerializeField]
		Button buttonDeckEdit;

		/// <summary>
		/// Passed unchanged to the unit list page by all three slot click handlers. It is read and
		/// written through the Parameters property.
		/// </summary>
		[SerializeField]
		object[] parameters;

		/// <summary>
		/// One cached icon per slot: index 0 is the main unit and 1 and 2 are the subs. SetUIIcon
		/// fills it lazily, and nothing here destroys or clears it.
		/// </summary>
		UnitIcon[] unitIcon = new UnitIcon[3];

		/// <summary>
		/// Set by ShowUnitDetail and cleared only by OnPopupClose. While it is true,
		/// OnClickMainUnit, OnClickSub1Unit and OnClickSub2Unit return at once.
		/// </summary>
		bool isUnitDetail = false;
		BattleFormat format;
		BattleDeckDisplayMode battleDeckDisplayMode;

		// キューブ用
		public object[] Parameters { get { return parameters; } set { parameters = value; } }
		/// <summary>
		/// Written only by SetActiveUnitButton. Until that runs it holds the enum default,
		/// PartyEditView, so the slot clicks act as in the edit view.
		/// </summary>
		EnumPartyMode partyMode;

		/// <summary>
	    /// アイコンを作る
	    /// </summary>
	    GameObject MakeIcon(Transform trans)
	    {
			// SetParent keeps the world position by default, so the local position and scale are
			// reset afterwards to center the icon in the cover at unit size, whatever the parent's
			// transform.
			GameObject icon = Instantiate (objUnitBasePrefab);
			Transform iconTrans = icon.transform;
			iconTrans.SetParent (trans);
			iconTrans.localPosition = Vector3.zero;
			iconTrans.localScale = Vector3.one;
	        return icon;
	    }

		/// <summary>
		/// Sets the user interface icon.
		/// </summary>
		/// <param name="deckUnitModel">Deck unit model.</param>
		public void SetUIIcon( UnitIconButtonModel[] deckUnitModel )
		{
			// Records only whether slot 0 holds a unit. It selects which empty background the sub
			// slots use.
			bool isMainUnit = false;

			if ( deckUnitModel[0] != null )
			{
				isMainUnit = true;
			}

			// Kept in slot order so that index i matches deckUnitModel, transIconCover and
			// imageEmptyBg.
			GameObject[] objUnitIcon = { buttonMainUnit.gameObject, buttonSubUnit1.gameObject, buttonSubUnit2.gameObject };

			// The bound comes from transIconCover, so deckUnitModel, imageEmptyBg and this
			// three-entry button array need at least as many entries as there are covers.
			for ( int i = 0, iMax = transIconCover.Length; i < iMax; i++ )
			{
				if ( deckUnitModel [i] == null )
				{
					// The long-tap handler is cleared so that an emptied slot stops opening the
					// detail popup for the unit it showed before.
					transIconCover [i].gameObject.SetActive ( false );
					objUnitIcon [i].GetComponent<UnitIconBaseView> ().OnLongTapStart = null;

					// Example: with the main slot empty, an empty sub slot (i = 1 or 2) gets
					// spriteEmptyBg[0]. An empty main slot, or an empty sub slot while a main unit
					// exists, gets spriteEmptyBg[1].
					if ( !isMainUnit && i > 0 )
					{
						imageEmptyBg [i].sprite = spriteEmptyBg [0];
					}
					else
					{
						imageEmptyBg [i].sprite = spriteEmptyBg [1];
					}
				}
				else
				{
					transIconCover [i].gameObject.SetActive ( true );
					// Later calls reuse the cached icon, so refreshing the slots does not stack
					// new instances under the same cover.
					if(unitIcon[i] == null)
					{
						GameObject iconObj = MakeIcon( transIconCover [i] );
						unitIcon [i] = iconObj.GetComponent<UnitIcon> ();
					}


					// UnitIconBase
	                Sprite spriteUnit = deckUnitModel[i].unitIconSprite;
	                // Level comes from the user's unit data, while the level cap, rarity, maximum
	                // rarity and element come from the unit master data.
	                UnitIcon.UnitIconData unitIconData = new UnitIcon.UnitIconData();
	                unitIconData.iLv = deckUnitModel[i].UserUnitData.unitLevel;
	                unitIconData.iLvMax = deckUnitModel[i].UnitMst.maxLevel;
	                unitIconData.iStar = deckUnitModel[i].UnitMst.rarity;
	                unitIconData.iStarMax = deckUnitModel[i].UnitMst.maxRarity;
	                unitIconData.iElement = deckUnitModel[i].UnitMst.element;
	                unitIconData.spriteUnit = spriteUnit;
	                unitIcon[i].SetUI(unitIconData);
					
					// ※ここでのユニット表示はLvの基本表示のみ、星などの装飾は全て非表示
					unitIcon[i].SetActiveAll(false);
					// After SetActiveAll(false) hides everything, only the level and element are
					// turned back on, and the status column and stars are explicitly kept off.
					unitIcon[i].SetActiveLv(true);
	                unitIcon[i].SetActiveElement(true);
	                unitIcon[i].SetUnitStatus(SortColumnTypeForUnit.None, false);
					unitIcon[i].SetActiveStar(false);

					// タップイベント
					UnitIconBaseView unitIconBaseView = objUnitIcon[i].GetComponent<UnitIconBaseView>();
                    // Binds the model to the button's view, where ShowUnitDetail later reads it
                    // back through unitIconButtonModel.
                    unitIconBaseView.Initialize(deckUnitModel[i]);
                    unitIconBaseView.OnLongTapStart = ShowUnitDetail;
				}
			}
		}

		/// <summary>
		/// ゲストユーザーのチュートリアルリード
		/// </summary>
		public void SetTutorialLead()
		{
			RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.SetTarget(buttonMainUnit.gameObject, 2 );
		}

		/// <summary>
		/// ユニット詳細表示イベント
		/// </summary>
		public void ShowUnitDetail( GameObject icon )
		{
			// Set before the resource load starts, so taps made while loading are also ignored.
			// OnPopupClose, which OnSuccess registers, is the only place that clears it.
			isUnitDetail = true;

			// ユニットアイコンの取得
			UnitIconBaseView unitIconBaseView = icon.GetComponent<UnitIconBaseView>();

			//★ namespace競合のため、Lorroren.Common を明記しています。
	        Lorroren.Common.SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(unitIconBaseView.unitIconButtonModel, UnitDetailDesplay.Current, UnitDetailLayoutType.Normal, OnSuccess);

			// ※詳細閲覧処理は詳細画面側でcloseを呼ぶまで終了しない
		}


		/// <summary>
		/// ユニット詳細表示イベント成功
		/// </summary>
		public void OnSuccess( UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType )
		{
			// ユニット詳細の表示
			PopupUnitDetail.UnitDetailData unitDetailData = UnitLogic.GetUnitDetailData(
				res,
				desplay,
				layoutType );

	        // Registered before the popup opens so that closing it runs OnPopupClose and lets the
	        // slot buttons respond again.
	        RalvizoSingletonMonoBehaviour<PopupManager>.Instance.unitDetail.OnPopupClose = OnPopupClose;
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail( unitDetailData );
		}

		/// <summary>
		/// ユニット詳細表示終了
		/// </summary>
		public void OnPopupClose( bool favorite, bool selection )
		{
			// Both arguments are ignored; closing the popup only ends the blocking period.
			isUnitDetail = false;
		}

		/// <summary>
		/// Sets the user interface status.
		/// </summary>
		/// <param name="deckStatus">Deck status.</param>
		public void SetUIStatus(DeckStatus deckStatus)
		{
			// Each headline total adds the main unit and both subs. Example: Def 100 with subs 20
			// and 30 shows "150", and the sub text below shows "50". Pow uses one decimal place.
			textDef.text = (deckStatus.iDef + deckStatus.iDefSub1 + deckStatus.iDefSub2).ToString ();
			textAtk.text = (deckStatus.iAtk + deckStatus.iAtkSub1 + deckStatus.iAtkSub2).ToString ();
			textPow.text = (deckStatus.fPow + deckStatus.fPowSub1 + deckStatus.fPowSub2).ToString ("F1");

			textDefSub.text = (deckStatus.iDefSub1 + deckStatus.iDefSub2).ToString ();
			textAtkSub.text = (deckStatus.iAtkSub1 + deckStatus.iAtkSub2).ToString ();
			textPowSub.text = (deckStatus.fPowSub1 + deckStatus.fPowSub2).ToString ("F1");

			textJump.text = deckStatus.strJump;

			textAbility1.text = deckStatus.strAbility1;
		    textAbility1Explanation.text = deckStatus.strAbility1Explanation;

			textAbilitySub1.text = deckStatus.strAbilitySub1;
		    textAbilitySub1Explanation.text = deckStatus.strAbilityExplanationSub1;

			textAbilitySub2.text = deckStatus.strAbilitySub2;
			textAbilitySub2Explanation.text = deckStatus.strAbilityExplanationSub2;

			textSkill.text = deckStatus.strSkill;
			textSkillAtk.text = deckStatus.strSkillAtk;
			textSkillPow.text = deckStatus.strSkillPow;
			textSkillCoolTime.text = deckStatus.strSkillCoolTime;
			textDeckTitle.text = deckStatus.strDeckTitle;

			textSkillExplanation.text = deckStatus.strSkillExplanation;

			// Main sliders scale to the configured main maximum. Sub sliders hold the sum of two
			// units, so their maximum is twice the per-sub maximum: a sub Def cap of 40 gives a
			// slider maximum of 80.
			sliderDef.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitDeckMaxMainDef;
			sliderDef.value = deckStatus.iDef;

			sliderAtk.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitDeckMaxMainAtk;
			sliderAtk.value = deckStatus.iAtk;

			sliderPow.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitDeckMaxMainPow;
			sliderPow.value =  deckStatus.fPow;

			sliderDefSub.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitDeckMaxSubDef * 2;
			sliderDefSub.value = (deckStatus.iDefSub1 + deckStatus.iDefSub2);

			sliderAtkSub.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitDeckMaxSubAtk * 2;
			sliderAtkSub.value = (deckStatus.iAtkSub1 + deckStatus.iAtkSub2);

			sliderPowSub.maxValue = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.iUnitDeckMaxSubPow * 2;
			sliderPowSub.value = (deckStatus.fPowSub1 + deckStatus.fPowSub2);

			imageSkill.sprite = deckStatus.spriteSkill;

			// These must run after the texts above are set. CheckSubParameter parses the sub
			// texts, switchAbilityExplanation reads textAbility1, and SetActiveAbility recolors
			// the ability texts.
			CheckSubParameter ();
			checkSkillLevel(deckStatus.strSkillLvMain, deckStatus.strSkillLvSub);
			CheckStatusBlock(deckStatus.isMainUnit);
		    switchAbilityExplanation();
			SetActiveAbility(deckStatus.isAbilityMain, deckStatus.isAbilitySub1, deckStatus.isAbilitySub2);
	    }

		/// <summary>
		/// Only stored here; OnClickDeckEdit sends both values to the party edit page.
		/// </summary>
		public void SetFormat( BattleFormat format, BattleDeckDisplayMode battleDeckDisplayMode )
		{
			this.format = format;
			this.battleDeckDisplayMode = battleDeckDisplayMode;
		}

		/// <summary>
		/// メインユニットの表示切替
		/// </summary>
		/// <param name="isMainUnit">If set to <c>true</c> is main unit.</param>
		public void CheckStatusBlock(bool isMainUnit)
		{
			// The gauge block is shown only when a main unit is present, together with
			// objStatusOn; otherwise objStatusOff is shown instead.
			if ( isMainUnit  )
			{
				objStatusOn.SetActive(true);
				objStatusOff.SetActive(false);
				objGuageBlock.SetActive(true);
			}
			else
			{
				objStatusOn.SetActive(false);
				objStatusOff.SetActive(true);
				objGuageBlock.SetActive(false);
			}
		}

		/// <summary>
		/// ユニットボタンの有効無効切り替え
		/// </summary>
		/// <param name="mode">Mode.</param>
		public void SetActiveUnitButton(EnumPartyMode mode)
		{
			// The mode is stored for every value, but only BattleView changes the buttons. Other
			// modes do not re-enable buttons that an earlier BattleView call disabled.
			partyMode = mode;

			if ( mode == EnumPartyMode.BattleView )
			{
				buttonMainUnit.enabled = false;
				buttonSubUnit1.enabled = false;
				buttonSubUnit2.enabled = false;
			}
		}

		public void SetActiveStatusInfo(EnumPartyMode mode)
		{
			// PartyEditView shows both skill blocks and the ability explanations. BattleView keeps
			// only the full skill block. CheckInView also disables the deck edit button and leaves
			// objSkillStatusMini as it was.
			if ( mode == EnumPartyMode.PartyEditView )
			{
				// オブジェクトの有効無効切り替え
				objDeckEdit.SetActive( false );
				objSkillStatus.SetActive( true );
				objSkillStatusMini.SetActive( true );

				// エフェクト説明表示の有効化
				textAbility1Explanation.gameObject.SetActive( true );
				textAbilitySub1Explanation.gameObject.SetActive( true );
				textAbilitySub2Explanation.gameObject.SetActive( true );
			}
			else if ( mode == EnumPartyMode.BattleView )
			{
				objDeckEdit.SetActive( false );
				objSkillStatus.SetActive( true );
				objSkillStatusMini.SetActive( false );

				// エフェクト説明表示の無効化
				textAbility1Explanation.gameObject.SetActive( false );
				textAbilitySub1Explanation.gameObject.SetActive( false );
				textAbilitySub2Explanation.gameObject.SetActive( false );
			}
			else if ( mode == EnumPartyMode.CheckInView )
			{
				objDeckEdit.SetActive( false );
				buttonDeckEdit.enabled = false;
				objSkillStatus.SetActive( false );

				// エフェクト説明表示の無効化
				textAbility1Explanation.gameObject.SetActive( false );
				textAbilitySub1Explanation.gameObject.SetActive( false );
				textAbilitySub2Explanation.gameObject.SetActive( false );
			}
		}

		public void SetActveEditButton(bool isActive)
		{
			objDeckEdit.SetActive ( isActive );
		}

		/// <summary>
		/// メイン以外のステータス表示切替
		/// </summary>
		/// <param name="isActive">If set to <c>true</c> is active.</param>
		public void SetActiveTasBlock(bool isActive)
		{
			// Toggles all six sub-stat widgets together. A later SetUIStatus call overrides this
			// for each stat through CheckSubParameter.
			sliderAtkSub.gameObject.SetActive ( isActive );
			sliderDefSub.gameObject.SetActive ( isActive );
			sliderPowSub.gameObject.SetActive ( isActive );

			textAtkSub.gameObject.SetActive ( isActive );
			textPowSub.gameObject.SetActive ( isActive );
			textDefSub.gameObject.SetActive ( isActive );
		}

		public void SetActivePartyTitle(bool isActive)
		{
			objPartyTitle.SetActive ( isActive );
		}

		public void SetActiveStatus(bool isActive)
		{
			// Keeps On and Off mutually exclusive. Unlike CheckStatusBlock, it leaves the gauge
			// block as it is.
			objStatusOn.SetActive ( isActive );
			objStatusOff.SetActive ( !isActive );
		}

		/// <summary>
		/// メインユニットボタン押下時イベント
		/// </summary>
		public void OnClickMainUnit()
		{
			// ユニット詳細表示中なら処理を行わない
			if ( isUnitDetail )
			{
				return;
			}

			// Only the edit view opens the unit list; in every other mode the tap does nothing.
			if ( partyMode == EnumPartyMode.PartyEditView )
			{
				SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
				// ユニットデッキ画面を表示
				RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType = UnitDeckType.Main;
				// deckType is set before the page switch so that the list page knows which slot it
				// is filling.
				SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(BattlePageCommon.UNIT_PARTY_EDIT_UNIT_LIST_PAGE, parameters );
			}
		}

		/// <summary>
		/// サブユニット１ボタン押下イベント
		/// </summary>
		public void OnClickSub1Unit()
		{
			// ユニット詳細表示中なら処理を行わない
			if ( isUnitDetail )
			{
				return;
			}

			if ( partyMode == EnumPartyMode.PartyEditView )
			{
				// メイン未選択ならサブユニット選択不可
                UnitDeckMainDataAccess access = new UnitDeckMainDataAccess ();
				// A sub slot can be chosen only when the current deck's record has a main unit. A
				// missing record or a userUnitDataId of 0 returns silently, without playing the
				// select sound.
				UnitDeckMainDataRecord record = access.GetUnitDeckMainDataByDeckNo ( RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitDeckNo );
                
				if ( record == null ) {
                    return;
                }
                
				if ( record.userUnitDataId == 0 ) {
                    return;
                }

				SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
				// ユニットデッキ画面を表示
				RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType = UnitDeckType.Sub1;
				SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(BattlePageCommon.UNIT_PARTY_EDIT_UNIT_LIST_PAGE, parameters );
			}
		}

		/// <summary>
		/// なかまの２ボタン押下イベント
		/// </summary>
		public void OnClickSub2Unit()
		{
			// ユニット詳細表示中なら処理を行わない
			if ( isUnitDetail )
			{
				return;
			}

			if ( partyMode == EnumPartyMode.PartyEditView )
			{
				UnitDeckMainDataAccess access = new UnitDeckMainDataAccess ();
				UnitDeckMainDataRecord record = access.GetUnitDeckMainDataByDeckNo ( RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.unitDeckNo );
				
				if ( record == null ) {
					return;
				}
				
				if ( record.userUnitDataId == 0 ) {
					return;
				}

				SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);

				// ユニットデッキ画面を表示
				RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.deckType = UnitDeckType.Sub2;
				SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage ( BattlePageCommon.UNIT_PARTY_EDIT_UNIT_LIST_PAGE, parameters );
			}
		}

		/// <summary>
		/// パーティ編成画面へ遷移
		/// </summary>
		public void OnClickDeckEdit()
		{
			// This local array hides the parameters field. It carries the format and display mode
			// stored by SetFormat to the party edit page, which opens behind a full-screen loading
			// effect.
			object[] parameters = new object[] { format, battleDeckDisplayMode };
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(BattlePageCommon.UNIT_SCENE, BattlePageCommon.UNIT_PARTY_EDIT_PAGE, parameters, LoadingWindow.LoadEffectType.FullScreenLoading );
		}

		/// <summary>
		/// 副属性のステータスを消すかどうかの判定
		/// </summary>
		private void CheckSubParameter()
		{
			// Decides visibility from the text SetUIStatus wrote, not from the record. Example:
			// sub Atk values 0 and 0 give "0", so that slider and text are hidden; a Pow sub total
			// of "0.0" is hidden the same way.
			if ( int.Parse ( textAtkSub.text ) <= 0 )
			{
				sliderAtkSub.gameObject.SetActive(false);
				textAtkSub.gameObject.SetActive(false);
			}
			else
			{
				sliderAtkSub.gameObject.SetActive(true);
				textAtkSub.gameObject.SetActive(true);
			}

			if ( int.Parse ( textDefSub.text ) <= 0 )
			{
				sliderDefSub.gameObject.SetActive(false);
				textDefSub.gameObject.SetActive(false);
			}
			else
			{
				sliderDefSub.gameObject.SetActive(true);
				textDefSub.gameObject.SetActive(true);
			}

			if ( float.Parse ( textPowSub.text ) <= 0.0f )
			{
				sliderPowSub.gameObject.SetActive(false);
				textPowSub.gameObject.SetActive(false);
			}
			else
			{
				sliderPowSub.gameObject.SetActive(true);
				textPowSub.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// スキルレベルを表示
		/// </summary>
		/// <param name="skillLevelMain">Skill level main.</param>
		/// <param name="skillLevelSib">Skill level sib.</param>
		private void checkSkillLevel( int skillLevelMain, int skillLevelSib )
		{
			// The main level is always shown. The arrow and the second level appear only when the
			// sub value is above 0: levels 3 and 0 show just "3", while 3 and 4 show 3, the arrow
			// and 4.
			textSkillLvBefore.text = skillLevelMain.ToString ();

			if ( skillLevelSib > 0 )
			{
				textSkillArrow.gameObject.SetActive(true);
				textSkillLvAfter.gameObject.SetActive(true);
				textSkillLvAfter.text = skillLevelSib.ToString ();
			}
			else
			{
				textSkillArrow.gameObject.SetActive(false);
				textSkillLvAfter.gameObject.SetActive(false);
			}
		}

	    /// <summary>
	    /// アビリティが無い表示ならば説明を非表示にする
	    /// </summary>
	    public void switchAbilityExplanation()
	    {
		    // "-" means there is no main ability. Because this turns the explanation on whenever
		    // there is an ability, it overrides a hide done earlier by SetActiveStatusInfo
		    // whenever SetUIStatus runs afterwards.
		    var is_null = textAbility1.text == "-";
		    textAbility1Explanation.gameObject.SetActive(!is_null);
		}

		/// <summary>
		/// 有効なアビリティ名の色変更
		/// </summary>
		/// <param name="isMain">メインのアビリティを無効化</param>
		/// <param name="isSub1">サブ１の(なかまとの絆)アビリティを無効化</param>
		/// <param name="isSub2">サブ２の(なかまとの絆)アビリティを無効化</param>
		private void SetActiveAbility(bool isMain, bool isSub1, bool isSub2)
		{
			// A true flag grays out both the name and the explanation. A false flag shows the name
			// in this green (RGB 38, 196, 57) and the explanation in white.
			var activeColor = new Color(38f / 255, 196f / 255, 57f / 255);

			//-----------------------
			//== メインのアビリティ ==
			//-----------------------
			if ( isMain == true )
			{
				textAbility1.color = Color.gray;
				textAbility1Explanation.color = Color.gray;
			}
			else
			{
				textAbility1.color = activeColor;
				textAbility1Explanation.color = Color.white;
			}

			//-----------------
			//== 副アビリティ ==
			//-----------------
			if ( isSub1 == true )
			{
				textAbilitySub1.color = Color.gray;
				textAbilitySub1Explanation.color = Color.gray;
			}
			else
			{
				textAbilitySub1.color = activeColor;
				textAbilitySub1Explanation.color = Color.white;
			}

			if ( isSub2 == true )
			{
				textAbilitySub2.color = Color.gray;
				textAbilitySub2Explanation.color = Color.gray;
			}
			else
			{
				textAbilitySub2.color = activeColor;
				textAbilitySub2Explanation.color = Color.white;
			}
		}


		/// <summary>
		/// パーティがどこから呼ばれて動作するか判定するモード
		/// </summary>
		public enum EnumPartyMode
		{
			/// <summary>
			/// The first member, so it is also the default value of partyMode.
			/// </summary>
			PartyEditView,
			BattleView,
			CheckInView
		}

		// デッキ画面表示データ
		public class DeckStatus
		{
			public string strLuck;
			public string strJump;
			public string strAbility1;
		    public string strAbility1Explanation;
			public string strAbility2;
		    public string strAbility2Explanation;
			public string strAbilitySub1;
			public string strAbilityExplanationSub1;
			public string strAbilitySub2;
			public string strAbilityExplanationSub2;
			public string strSkill;
			public string strSkillAtk;
			public string strSkillPow;
			public string strSkillCoolTime;
			public string strDeckTitle;
			public int strSkillLvMain;
			public int strSkillLvSub;
			public string strSkillExplanation;

			/// <summary>
			/// Main values feed the main sliders and the Sub1 and Sub2 values are summed for the
			/// sub sliders and texts; Pow values are float, the others int.
			/// </summary>
			public int iDef;
			public int iDefMax;
			public int iDefSub1;
			public int iDefSubMax1;
			public int iDefSub2;
			public int iDefSubMax2;

			public int iAtk;
			public int iAtkMax;
			public int iAtkSub1;
			public int iAtkSubMax1;
			public int iAtkSub2;
			public int iAtkSubMax2;

			public float fPow;
			public float fPowMax;
			public float fPowSub1;
			public float fPowSubMax1;
			public float fPowSub2;
			public float fPowSubMax2;

			/// <summary>
			/// isMainUnit drives CheckStatusBlock, and each isAbility flag grays out the matching
			/// ability when it is true.
			/// </summary>
			public bool isMainUnit;
			public bool isAbilityMain;
			public bool isAbilitySub1;
			public bool isAbilitySub2;

			public Sprite spriteSkill;
		}
	}
}
