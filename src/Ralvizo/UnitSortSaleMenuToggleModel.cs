/*
 * Values for one sale sort toggle, with a read-only IsOn taken from the Toggle on the same
 * GameObject.
 */
namespace Ralvizo
{
	using UnityEngine;
	using UnityEngine.UI;
	using Lorroren.Localize;

	public class UnitSortSaleMenuToggleModel : MonoBehaviour
	{
		public ElementType ElementType;
		public SortColumnTypeForUnit ColumnType;
		public SortType SortType;

		public bool IsOn {
			get {
				return this.GetComponent<Toggle>().isOn;
			}
		}
	}
}
