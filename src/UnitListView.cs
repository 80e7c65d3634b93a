/*
 * Shows the owned and maximum unit counts as text and shows the no-data title when the count is
 * below one.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>ユニット一覧計算コンポーネント</summary>
public class UnitListView : MonoBehaviour {

    public GameObject objNoDataTitle;
    public Text textUnitHaveNum;
    public Text textUnitMaxNum;

    /// <summary>所持ユニットが無い時に出てくるタイトル </summary>
    public void SetActiveNoDataTile(int count)
    {
        // ユニットが0体である
        if (count < 1)
        {
            //"所持ユニットなし"を表示
            objNoDataTitle.SetActive(true);
        }
        else
        {
            //"所持ユニットなし"を非表示
            objNoDataTitle.SetActive(false);
        }
    }

    /// <summary>ユニットの所持数とユニットMAXの表示 </summary>
    public void SetUnitNum(int haveNum, int maxNum) {
        this.textUnitHaveNum.text = haveNum.ToString();
        this.textUnitMaxNum.text = maxNum.ToString();
    }
}
