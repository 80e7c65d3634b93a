/*
 * Shows or hides a no-data title object based on the list's item count.
 */
using UnityEngine;

/// <summary>
/// ユニットマテリアルのユニット選択リスト
/// </summary>
public class UnitMaterialUnitListView : MonoBehaviour 
{
	public GameObject objNoDataTitle;

	/// <summary>
	/// データがないときタイトルを表示
	/// </summary>
	public void SetActiveNoDataTile(int count)
	{
		// Both zero and negative counts show the title.
		if(count < 1)
		{
			objNoDataTitle.SetActive(true);
		}
		else
		{
			objNoDataTitle.SetActive(false);
		}
	}
}
