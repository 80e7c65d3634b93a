/*
 * Shows the no-data title and hides the grid when the count is below one, otherwise the reverse.
 */
using UnityEngine;

public class UnitMergeItemTotalView : MonoBehaviour {

	public GameObject				ObjNoDataTitle;
	public GameObject				ObjGrid;


	public void SetActiveNoDataTile(int count)
	{
		if(count < 1){
			ObjNoDataTitle.SetActive(true);
			ObjGrid.SetActive(false);
		}
		else{
			ObjNoDataTitle.SetActive(false);
			ObjGrid.SetActive(true);
		}
	}


}
