/*
 * Holds the unit filter and sort menu state behind its toggles. GetFlushData reads the toggles
 * into pass lists and a selected sort column, SaveSortData writes those lists through
 * UnitSortDataAccess, and LoadSortData sets the toggles back from stored rows. The isLoad flag is
 * raised while code sets toggles itself, so the click handlers skip their sound and element
 * checks. SaveSortData uses the lists as last filled, so GetFlushData has to run first for a save
 * to match the current toggles.
 */
namespace Ralvizo
{
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using UnityEngine.UI;
	using Lorroren.Common;

	public class UnitSortMenuModel : MonoBehaviour
	{
		[SerializeField] List<UnitSortMenuToggleModel> elementToggleList;
		[SerializeField] List<UnitSortMenuToggleModel> abilityToggleList;
		[SerializeField] List<UnitSortMenuToggleModel> skillToggleList;
		[SerializeField] List<UnitSortMenuToggleModel> sortToggleList;
		[SerializeField] Toggle tabUpperToggle1;

		List<int> elementPassList = new List<int>();		//属性条件格納リスト
		List<int> abilityPassList = new List<int>();		//エレメントタイプ格納リスト
		List<int> trapPassList = new List<int>();			//トラップタイプ格納リスト
		List<int> skillPassList = new List<int>();			//スキル条件格納リスト
		SortColumnTypeForUnit selectedColumnType = SortColumnTypeForUnit.CreateTime;
		SortType selectedSortType = SortType.Desc;
		UnitSortDataAccess unitSortDataAccess = new UnitSortDataAccess();
		/// <summary>
		/// True while Reset, ResetTabButton or LoadSortData set toggles; the click handlers return
		/// at once while it is set.
		/// </summary>
		bool isLoad;



		/// <summary>
		/// 属性検索条件リスト
		/// </summary>
		public List<int> ElementPassList { get { return elementPassList; } }
		/// <summary>
		/// アビリティ検索条件リスト
		/// </summary>
		public List<int> AbilityPassList { get { return abilityPassList; } }
		/// <summary>
		/// トラップ検索条件リスト
		/// </summary>
		public List<int> TrapPassList { get { return trapPassList; } }
		/// <summary>
		/// スキル検索条件リスト
		/// </summary>
		public List<int> SkillPassList { get { return skillPassList; } }


		public SortColumnTypeForUnit SelectedColumnType { get { return selectedColumnType; } }
		public SortType SelectedSortType { get { return selectedSortType; } }


		void Update()
		{
		}



		public void OnClickAbilityCheck(Toggle toggle)
		{
			if (this.isLoad == true) {
				return;
			}

			// Sound plays when the last ability is switched off (none left) or the first is
			// switched on (one left and it is the clicked one). Going from one to two checked
			// abilities stays silent.
			int toggled = this.abilityToggleList.Count(w => w.IsOn);

			if ((toggled == 1 && toggle.isOn == true) || toggled == 0) {
				SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
			}


		}

		public void OnClickElementCheck(Toggle toggle)
		{
			if (this.isLoad == true) {
				return;
			}

			// Keeps at least one element checked: if this click left none on, the clicked toggle
			// is switched back on.
			if (this.elementToggleList.Count(w => w.IsOn) == 0) {
				toggle.isOn = true;
				return;
			}
		}



		/// <summary>
		/// Rebuilds every pass list from the toggles and returns this same model for the caller to
		/// read.
		/// </summary>
		public UnitSortMenuModel GetFlushData()
		{
			//属性のチェック項目取得
			ElementPassList.Clear();
			foreach (var element in this.elementToggleList) {
				if (element.IsOn == false) {
					continue;
				}
				ElementPassList.Add((int)element.ElementType);
			}

			//アビリティ・トラップのチェック項目取得
			AbilityPassList.Clear();
			TrapPassList.Clear();
			foreach (var ability in this.abilityToggleList) {
				if (!ability.IsOn) {
					continue;
				}
				// Each checked ability adds to both lists together, so index i of AbilityPassList
				// pairs with index i of TrapPassList, which insertUnitSortData relies on.
				AbilityPassList.Add((int)ability.AbilityType);
				TrapPassList.Add((int)ability.TrapType);
			}

			//スキルのチェック項目取得
			SkillPassList.Clear();
			foreach (var skill in this.skillToggleList) {
				if (skill.IsOn == false) {
					continue;
				}
				SkillPassList.Add(skill.SkillId);
			}

			//ソートのチェック項目取得
			foreach (var sort in this.sortToggleList) {
				if (sort.IsOn == false) {
					continue;
				}
				// If several sort toggles are on, the last one wins. If none is on, the previous
				// selection stays, starting at CreateTime and Desc.
				this.selectedColumnType = sort.SortColumnTypeForUnit;
				this.selectedSortType = sort.SortType;
			}

			return this;
		}

		/// <summary>
		/// Default state: all elements and skills checked, no ability, and only the first sort
		/// toggle on, all set under isLoad.
		/// </summary>
		public void Reset()
		{
			this.isLoad = true;
			this.updateToggleList(this.elementToggleList, true);
			this.updateToggleList(this.abilityToggleList, false);
			this.updateToggleList(this.skillToggleList, true);
			this.updateToggleList(this.sortToggleList, false);
			this.sortToggleList[0].IsOn = true;
			this.isLoad = false;
		}

		/// <summary>
		/// Unlike Reset, this does not raise isLoad; LoadSortData raises it before calling this.
		/// </summary>
		public void Clear()
		{
			this.updateToggleList(this.elementToggleList, false);
			this.updateToggleList(this.abilityToggleList, false);
			this.updateToggleList(this.skillToggleList, false);
			this.updateToggleList(this.sortToggleList, false);
		}

		public void ResetTabButton()
		{
			this.isLoad = true;
			this.tabUpperToggle1.isOn = true;
			this.isLoad = false;
		}

		public void PlaySoundSelect(Toggle toggle)
		{
			if (this.isLoad == true) {
				return;
			}

			if (toggle.isOn) {
				SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
			}
		}


		public void SaveSortData()
		{
			// Replaces all stored rows: one Group row per pass value in each category, then one
			// Sort row.
			this.unitSortDataAccess.DeleteAll();

			this.insertUnitSortData(this.elementPassList, UnitSortType.Group, UnitGroupCategory.Attribute, null);
			this.insertUnitSortData(this.skillPassList, UnitSortType.Group, UnitGroupCategory.Skill, null);
			this.insertUnitSortData(this.abilityPassList, UnitSortType.Group, UnitGroupCategory.Ability, this.trapPassList);


			// The Sort row keeps the column type as its value, and for Sort rows LoadSortData
			// reads only that value.
			this.unitSortDataAccess.InsertUnitSortData(UnitSortType.Sort, UnitGroupCategory.Attribute, (int)this.selectedColumnType, 0);
		}



        /// <summary>
        /// ユニット検索条件を取得する
        /// </summary>
        /// <returns></returns>
        public bool LoadSortData()
        {
            List<UnitSortDataRecord> record = this.unitSortDataAccess.GetUnitSortData();

            // A null result leaves the toggles as they are and returns false. An empty list still
            // clears every toggle and returns true.
            if (record == null) {
                return false;
            }

			// isLoad goes up before Clear so any click handler run during the restore returns
			// early.
			this.isLoad = true;
			this.Clear();

            // 条件復元
            foreach (UnitSortDataRecord data in record) {
                if (data.type == (int)UnitSortType.Group) {
                    // グループ分け
                    if (data.category == (int)UnitGroupCategory.Attribute) {
                        this.elementToggleList.Where(w => (int)w.ElementType == data.value).FirstOrDefault().IsOn = true;
                    } else if (data.category == (int)UnitGroupCategory.Skill) {
                        this.skillToggleList.Where(w => w.SkillId == data.value).FirstOrDefault().IsOn = true;
                    } else if (data.category == (int)UnitGroupCategory.Ability) {
						// TrapDurability rows also match on the stored trapId, so the toggle with
						// the same trap type is chosen. Other abilities match on the ability value
						// alone.
						if (data.value == (int)AbilityType.TrapDurability) {
							this.abilityToggleList.Where(w => (int)w.AbilityType == data.value && (int)w.TrapType == data.trapId).FirstOrDefault().IsOn = true;
						} else {
							this.abilityToggleList.Where(w => (int)w.AbilityType == data.value).FirstOrDefault().IsOn = true;
						}
					}
                } else if (data.type == (int)UnitSortType.Sort) {
                    // ソート
                    this.sortToggleList.Where(w => (int)w.SortColumnTypeForUnit == data.value).FirstOrDefault().IsOn = true;
                }
            }

			this.isLoad = false;
            return true;
        }




        private void updateToggleList(List<UnitSortMenuToggleModel> list, bool on)
		{
			foreach (var model in list) {
				model.IsOn = on;
			}
		}

		private void insertUnitSortData(List<int> passList, UnitSortType type, UnitGroupCategory category, List<int> trapList)
		{
			var count = 0;
			foreach (int pass in passList)
			{
				int trap = 0;
				if (trapList != null) {
					// When trapList is given, the trap at the same index is stored with each
					// value; otherwise trap stays 0.
					trap = trapList[count];
				}
				this.unitSortDataAccess.InsertUnitSortData(type, category, pass, trap );

				count++;
			}
		}
	}
}
