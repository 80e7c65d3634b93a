/*
 * Sets the unit page subtitle from the category stored in UnitPageManager, passing each label
 * through T.Get().GetString.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Localize;
using Ralvizo;

public class UnitSubTitle : MonoBehaviour 
{
	public Text textTitle;

	public void UpdateSubTitle () {
		switch (UnitPageManager.Instance.unitPageCategory) {
		case UnitPageCategory.MergePage:
			textTitle.text = T.Get().GetString("強化元選択");
			break;
		case UnitPageCategory.EvolutionPage:
			textTitle.text = T.Get().GetString("進化元選択");
			break;
		case UnitPageCategory.ListPage:
			textTitle.text = T.Get().GetString("ユニット一覧");
			break;
		// Every category other than merge and evolution, sell and party edit included, gets the
		// unit list title.
		default:
			textTitle.text = T.Get ().GetString ("ユニット一覧");
			break;
		}
	}
}
