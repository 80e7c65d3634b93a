/*
 * Builds the material slots of the merge screen from the base and material unit ids held by
 * UnitPageManager, shows the summed unit and skill experience and the gold cost, and runs the
 * merge. OnClickStrength checks gold and opens a caution popup. StartMerge sends the request to
 * UnitService, and on success it deletes the consumed units locally and calls GoMerge. GoMerge
 * starts one tween per icon cover. EndMergeAnim counts its own calls and, once the count equals
 * the number of covers, spawns effects and hands the success count to UnitMergeDirection. The
 * isMerge flag blocks a second request while one is pending or has succeeded.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Ralvizo
{
	public class UnitMergeMaterialUnitList : RalvizoSingletonMonoBehaviour <UnitMergeMaterialUnitList> {

		public GameObject objMaterialUnitPrefab;
		public List<GameObject> objListMaterialButtons;
		public Button buttonStrength;
		public PopupButton popupButtonMergeCaution;
		public GameObject objMaterialEffect;
		public IDictionary<string, Texture2D> iconTexture;

		public Button touchAreaButton;

		public Text textExpValue;
		public Text textSkillExpValue;

		/// <summary>
		/// Set to true only in the success callback; Update reads it together with the Escape key.
		/// </summary>
		public bool isMerging = false;

		public List<UnitMergeMaterialUnitCoverPrefab> listMaterialIconCover = new List<UnitMergeMaterialUnitCoverPrefab>();

		public List<GameObject> objListEffect;

		/// <summary>
		/// Counts the EndMergeAnim calls since GoMerge reset it to zero.
		/// </summary>
		private int iMergeAnimEndNum = 0;

		/// <summary>
		/// Request lock for StartMerge: set before sending, kept true after success, and reset to
		/// false by Init, OnClickStrength and the error callback.
		/// </summary>
		private bool isMerge = false;

		/// <summary>
		/// Response kept by the success callback so EndMergeAnim can pass its successNum to
		/// UnitMergeDirection.
		/// </summary>
		UnitMergeDataRes unitMergeDataRes;

		void Start()
		{
		}

		void OnEnable()
		{
		}
	
		void Update ()
		{
			if(Input.GetKey(KeyCode.Escape) && isMerging)
			{
				return;
			}
		}

		[SerializeField]
		public GameObject PopUpMergeCaution;
	
		/// <summary>
		/// Stores the icon map before MakeList runs, because MakeList looks up sprites in it by
		/// path.
		/// </summary>
		public void Init(IDictionary<string, Texture2D> iconTexture)
		{
			isMerge = false;
			this.iconTexture = iconTexture;
			SetTouchArea(true);
		
			MakeList();
		}

		/// <summary>
		/// Empties every effect anchor of its children and removes the icon cover from each
		/// material slot.
		/// </summary>
		public void Reset()
		{
			foreach(GameObject obj in objListEffect)
			{
				destoryChild(obj);
			}

			for (int i = 0, iCount = objListMaterialButtons.Count; i < iCount; i++)
			{
				objListMaterialButtons[i].GetComponent<UnitMergeMaterialUnitListPrefab>().RemoveIcon();
			}

		}
	
		/// <summary>
		/// Places the i-th material unit in the i-th slot, so objListMaterialButtons needs at least
		/// as many entries as materialUnit. It then totals the experience, shows the cost and sets
		/// the button state.
		/// </summary>
		public void MakeList()
		{
			UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();
			UnitMstAccess unitMstAccess = new UnitMstAccess();
			UserDataAccess userDataAccess = new UserDataAccess();
			UnitMergeLogic unitMergeLogic = new UnitMergeLogic();
			MergeUnitExpMstAccess mergeUnitExpMstAccess = new MergeUnitExpMstAccess();
			MergeSkillExpMstAccess merArmorlExpMstAccess = new MergeSkillExpMstAccess();
			UnitSkillMstAccess unitSkillMstAccess = new UnitSkillMstAccess();

			// A fresh list keeps the cover count equal to this rebuild's materials, which GoMerge
			// and EndMergeAnim rely on.
			listMaterialIconCover = new List<UnitMergeMaterialUnitCoverPrefab>();

			Dictionary<int, Dictionary<int, MergeUnitExpMstRecord>> unitMergeUnitExp = mergeUnitExpMstAccess.GetListData();
		
			UserUnitDataRecord baseUserUnitDataRecord = userUnitDataAccess.GetUserUnitData(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.baseUnitId);

			// Cost comes from the base unit's level and the material count; OnClickStrength
			// repeats the same call to check gold.
			int iUseGold = unitMergeLogic.GetUseGoldByUnit(baseUserUnitDataRecord.unitLevel, RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Count);
			RalvizoSingletonMonoBehaviour<UnitMergeMaterialMoney>.Instance.SetUIMoney(iUseGold.ToString(), userDataAccess.GetUserData().gold.ToString());

			UnitMstRecord unitMstRecord = unitMstAccess.GetDataByUnitMstId(baseUserUnitDataRecord.unitMstId);

			Dictionary<int, Dictionary<int, MergeSkillExpMstRecord>> unitMergeSkillExp = merArmorlExpMstAccess.GetListData();
			IDictionary<int, UnitSkillMstRecord> unitSkillMstRecord = unitSkillMstAccess.GetAllDataKeyUnitSkillMstId();

			int iTmpExp = 0;
			int iTmpAddSkillExp = 0;
			for(int i = 0; i < RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Count; i++)
			{
				UserUnitDataRecord userUnitDataRecord = userUnitDataAccess.GetUserUnitData(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit[i]);
				UnitMstRecord unitMaterialMstRecord = unitMstAccess.GetDataByUnitMstId(userUnitDataRecord.unitMstId);

				UnitMergeMaterialUnitListPrefab unitMergeMaterialUnitListPrefab = objListMaterialButtons[i].GetComponent<UnitMergeMaterialUnitListPrefab>();

				UnitMergeMaterialUnitCoverPrefab coverPrefab = unitMergeMaterialUnitListPrefab.MakeIcon();
			
				Sprite src = null;
				// The key is the icon path plus the master image name plus ".png"; when it is
				// absent the sprite stays null.
				if (iconTexture.ContainsKey(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMaterialMstRecord.image + ".png"))
				{
					Texture2D texture = iconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMaterialMstRecord.image + ".png"];
					src = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
				}

				UnitIcon.UnitIconData data = new UnitIcon.UnitIconData();
				data.iLv = userUnitDataRecord.unitLevel;
				data.iLvMax = unitMaterialMstRecord.maxLevel;
				data.iStar = unitMaterialMstRecord.rarity;
				data.iStarMax = unitMaterialMstRecord.maxRarity;
				data.iElement = unitMaterialMstRecord.element;
				data.spriteUnit = src;

				unitMergeMaterialUnitListPrefab.SetUIUnit(data);
				listMaterialIconCover.Add(coverPrefab);

				coverPrefab.unitIcon.SetActiveNew(false);

				// A material with the same element as the base unit scales its table exp by
				// UnitLogic.AttributeFactor, and the result is floored. For example, with a factor
				// of 1.5 and exp 101, 151.5 adds 151.
				float fElement = 1f;
				if(unitMaterialMstRecord.element == unitMstRecord.element)
				{
					fElement = UnitLogic.AttributeFactor;
				}
				// Both exp tables are indexed by gainType and then rarity; a missing key makes the
				// Dictionary indexer throw KeyNotFoundException.
				iTmpExp += Mathf.FloorToInt(unitMergeUnitExp[unitMaterialMstRecord.gainType][unitMaterialMstRecord.rarity].exp * fElement);

				// Skill exp is added only when the material's skill master row has the same
				// skillId as the base unit's row.
				if(unitSkillMstRecord[unitMaterialMstRecord.unitSkillMstId].skillId == unitSkillMstRecord[unitMstRecord.unitSkillMstId].skillId)
				{
					iTmpAddSkillExp += unitMergeSkillExp[unitMaterialMstRecord.gainType][unitMaterialMstRecord.rarity].exp;
				}
			}

			textExpValue.text = iTmpExp.ToString();
			textSkillExpValue.text = iTmpAddSkillExp.ToString();

			bool isStrengthButtonActive = listMaterialIconCover.Count > 0 ? true : false;
			SetActiveStrengthButton(isStrengthButtonActive);

			// The final state makes the button usable only with at least one material and enough
			// gold; a cost of 500 against 400 gold disables it.
			bool isActive = isStrengthButtonActive && userDataAccess.GetUserData().gold >= iUseGold;
			SetActiveStrengthButton(isActive);
		}
	
		/// <summary>
		/// A slot calls this after destroying its own icon. MakeList then rebuilds the cover list
		/// and totals from UnitPageManager's materials.
		/// </summary>
		public void RemoveIcon(UnitMergeMaterialUnitCoverPrefab listPrefab)
		{
			listMaterialIconCover.Remove(listPrefab);
		
			MakeList();
		}

		public void SetActiveStrengthButton(bool isActive)
		{
			buttonStrength.interactable = isActive;
		}

		/// <summary>
		/// Recomputes the cost from stored data and shows an error instead of the caution when gold
		/// is short. Otherwise it fills the caution text with the level-max, skill-max and rarity
		/// warnings, always passing false for the three status warnings.
		/// </summary>
		public void OnClickStrength()
		{
			UserDataAccess userDataAccess = new UserDataAccess();
			UserDataRecord userDataRecord = userDataAccess.GetUserData();

			UnitMergeLogic unitMergeLogic = new UnitMergeLogic();
			UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();
			UserUnitDataRecord userUnitDataRecord = userUnitDataAccess.GetUserUnitData(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.baseUnitId);
			UnitMstAccess unitMstAccess = new UnitMstAccess();
			UnitMstRecord unitMstRecord = unitMstAccess.GetDataByUnitMstId(userUnitDataRecord.unitMstId);

			UnitMergeController currentPageController = (UnitMergeController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; ; 

			int iUseGold = unitMergeLogic.GetUseGoldByUnit(userUnitDataRecord.unitLevel, RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Count);
			if(iUseGold > userDataRecord.gold)
			{
				currentPageController.ShowErrorPopup("エラー", "ゴールドが足りません", PopupError.EnumButtonPatern.OK, null, null);
				return;
			}

			isMerge = false;

			bool isLvMax = UnitLogic.CheckUnitMaxLevel(userUnitDataRecord, unitMstRecord );
			bool isSkillLvMax = UnitLogic.CheckUnitMaxSkillLevel(userUnitDataRecord, unitMstRecord );

			bool isRare =  UnitLogic.CheckCautionRarity();

			popupButtonMergeCaution.objPopupInner.GetComponent<UnitMergePopupMergeCaution>().SetUI(isLvMax, isSkillLvMax, isRare, false, false, false );

			// PopupOpenCaution waits two frames before opening the popup.
			StartCoroutine(PopupOpenCaution());
		}

		/// <summary>
		/// Returns early while the lock is set or when there are no materials. Otherwise it plays
		/// the select sound, disables the touch area and sends the base id and material ids.
		/// </summary>
		public void StartMerge()
		{

			if(isMerge )
			{
				return;
			}

			if(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Count == 0)
			{
				return;
			}

			Lorroren.Common.SingletonMonoBehaviour<SoundManager> .Instance.Play (Sound.Main.Se_Ui_Select);
			isMerge = true;
			SetTouchArea(false);

			// On success it records the achievement and deletes every returned unit whose
			// unitStatus is non-zero, removing selection rows before unit rows. It then stores the
			// response, disables the button, refreshes the header, closes the caution and starts
			// the animation.
			Action<UnitMergeDataRes> doUnitMergeSuccessCallback = delegate(UnitMergeDataRes res)
			{
				UnitLogic.SetUnitMergeAchievement(res.mergeCount);
	
				isMerging = true;
					
				UnitSelectionDataAccess unitSelectionDataAccess = new UnitSelectionDataAccess();
				UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();
				ArrayList tmpArrUnitIdList = new ArrayList();
				foreach(UserUnitDataRecord userUnitDataRecord in res.unitDataList)
				{
					if(userUnitDataRecord.unitStatus != 0)
					{
						tmpArrUnitIdList.Add(userUnitDataRecord.userUnitDataId);
					}
				}

				// ArrayList.ToArray(typeof(object)) produces the object[] of ids that both delete
				// calls take.
				unitSelectionDataAccess.DeleteUnitSelectionDataByIdList((object[])tmpArrUnitIdList.ToArray(typeof(object)));
				userUnitDataAccess.DeleteUserUnitDataByUserUnitDataIdList((object[])tmpArrUnitIdList.ToArray(typeof(object)));
	
				unitMergeDataRes = res;
			
				SetActiveStrengthButton(false);

				RalvizoSingletonMonoBehaviour<HeaderManager> .Instance.SetHeaderDataFromStorage();

				PopUpMergeCaution.GetComponent<PopupInner>().ClosePopup();

				GoMerge();
			};

			// On failure the lock, touch area and button are released so the merge can be retried;
			// the button is enabled without rechecking gold.
			Action<AppResErrorContainer> doUnitMergeErrorCallback = delegate(AppResErrorContainer error)
			{
				isMerge = false;
				SetTouchArea(true);
				SetActiveStrengthButton(true);
			};

			// 送信
			UnitService.SetUnitMerge(RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.baseUnitId, RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.ToArray(), doUnitMergeSuccessCallback, doUnitMergeErrorCallback);

		}

		public void GoMerge()
		{
			Lorroren.Common.SingletonMonoBehaviour<SoundManager> .Instance.Play (Sound.Main.Se_Eff_Merge_Roll);
			iMergeAnimEndNum = 0;
				
			// Each tween receives its slot index.
			for(int i = 0, iCount = this.listMaterialIconCover.Count; i < iCount; i++)
			{
				listMaterialIconCover[i].TweenStart(i);
			}
		}

		public void EndMergeAnim()
		{
			iMergeAnimEndNum ++;
		
			// The equality test fires once, when the count first matches; later calls add nothing.
			if(this.listMaterialIconCover.Count == this.iMergeAnimEndNum)
			{
				for(int i = 0; i < listMaterialIconCover.Count; i++)
				{
					GameObject go = Instantiate (objMaterialEffect);
					Transform goTransform = go.transform;
					// Effects go under objListEffect at the same index as the cover, so that list
					// needs at least as many entries as covers.
					goTransform.SetParent(this.objListEffect[i].transform);
					goTransform.localPosition = Vector3.zero;
					goTransform.localScale = Vector3.one;
				}

				RalvizoSingletonMonoBehaviour<UnitMergeDirection>.Instance.StartMerge(unitMergeDataRes.successNum);
			}
		}
	
		public IEnumerator PopupOpenCaution()
		{
			yield return null;
			yield return null;
			this.popupButtonMergeCaution.PopupOpen();
		}

		public void SetTouchArea(bool active)
		{
			touchAreaButton.interactable = active;
		}

		/// <summary>
		/// Unity's Destroy acts at the end of the frame, so the children stay in the transform
		/// while the loop runs.
		/// </summary>
		void destoryChild(GameObject obj)
		{
			foreach (Transform n in obj.transform)
			{
				GameObject.Destroy(n.gameObject);
			}
		}

		/// <summary>
		/// Resets only the displayed unit exp figure; slots and totals are untouched.
		/// </summary>
		public void ResetAddUnitExpText()
		{
			textExpValue.text = "0";
		}

		public void ResetAddSkillExpText()
		{
			textSkillExpValue.text = "0";
		}
	}
}
