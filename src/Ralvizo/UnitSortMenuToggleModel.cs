/*
 * Data for one sort-menu toggle: the element, ability, trap, skill or sort values it stands for,
 * with IsOn reading and writing the Toggle on the same GameObject.
 */
namespace Ralvizo
{
    using UnityEngine;
    using UnityEngine.UI;
	using Lorroren.Localize;

    public class UnitSortMenuToggleModel : MonoBehaviour
    {
        public ElementType ElementType;
		public AbilityType AbilityType;
		public BattleTrapType TrapType;
		public int SkillId;
		public SortColumnTypeForUnit SortColumnTypeForUnit;
		public SortType SortType;

		public bool IsOn
		{ 
			get {
				return this.GetComponent<Toggle>().isOn;
			}
			set { 
				this.GetComponent<Toggle>().isOn = value;
			}
		}
    }
}
