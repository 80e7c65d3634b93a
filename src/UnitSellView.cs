/*
 * Shows the sell page's empty-list title and its owned and maximum unit counts.
 */
using UnityEngine;
using Lorroren.Common;
using UnityEngine.UI;
using Lorroren.Localize;

public class UnitSellView : MonoBehaviour
{
	public GameObject	objNoDataTitle;
	public Text			textUnitHaveNum;
	public Text			textUnitMaxNum;
	public Text			textUseCoin;

	public void SetActiveNoDataTile( int count )
	{
		// Zero or negative counts show the no-data title; any positive count hides it.
		if ( count < 1 ) {
			objNoDataTitle.SetActive( true );
		} else {
			objNoDataTitle.SetActive( false );
		}
	}

	public void SetUnitNum(int haveNum, int maxNum)
	{
		textUnitHaveNum.text = haveNum.ToString();
		textUnitMaxNum.text = maxNum.ToString();
	}
}
