/*
 * Page controller for the unit sale screen. It keeps a unit list prefab, popup parents and popup
 * titles in scene-set fields, a sale count limit and a rarity constant, and the list of selected
 * unit icon models. Show only forwards to the base page.
 */
using System.Collections.Generic;
using Lorroren.Common;
using UnityEngine;

/// <summary>ユニット売却ページ.</summary>
namespace Ralvizo{
public class UnitListSalePageController : PageRoot
{
	#region 汎用定数
	
	/// <summary>
	/// ユニット売却最大数.
	/// </summary>
	private const int SELECT_UNIT_COUNT_LIMIT = 10;


    /// <summary> ユニットレアリティをチェック(繚事レアが対象かチェック) </summary>
    private const int CHECK_UNIT_RARITY = 4;
    #endregion
	#region PopUP用変数
	
    /// <summary>ユニットリスト用プレハブ.</summary>
    public GameObject unitListPrefab;
    /// <summary>ユニットリスト用プレハブ生成場所.</summary>
    public GameObject pupupInner;
    /// <summary>並び替えプルダウン用スポーン場所.</summary>
    public GameObject popUpContentUnitSort;
    /// <summary>ユニットインフォメーション用スポーン場所.</summary>
    public GameObject popUpContentUnitInfo;
    /// <summary>売却確認用ポップゴブ.</summary>
    public GameObject popUpContentUnitConfirm;
    
    /// <summary>ユニットインフォメーション用ポップタイトル.</summary>
    public string popUpTitleUnitInfo = string.Empty;
    /// <summary>並び替え用ポップタイトル.</summary>
    public string popUpTitleUnitSort = string.Empty;
    /// <summary>売却確認用ポップタイトル.</summary>
    public string popUpTitleUnitConfirm = string.Empty;
	
	#endregion

	#region プレビュー用変数
	
	/// <summary>選択ユニットプレハブリスト.</summary>
    public List<UnitIconButtonModel> selectUnitPrefab = new List<UnitIconButtonModel>();

    #endregion
	
    public override void Show(object[] parameters = null)
    {
        // Null is passed, so any parameters given to Show are not forwarded to the base page.
        base.Show(null);
    }

    #region イベント関数
    
    /// <summary>
    /// ユニットアイコンタイムアクション.
    /// </summary>
    /// <param name="selectUnitData">生成時にセットしたUnitModelを引数で返す.</param>
    public void OnClickUnitIcon(GameObject selectUnitData)
    {
    }

    /// <summary>
    /// ユニット売却ページ=>装備変更ページへ.
    /// </summary>
    public void OnClickBackPageButton()
    {
    }

    /// <summary>
    /// ユニット売却確認画面のOKボタンを押下時.
    /// </summary>
    public void OnClickOkButton()
    {

    }
	
	/// <summary>
	/// ユニットの選択状態をリセットする.
	/// </summary>
    public void OnClickResetButton()
    {
    }

    #region PopUp画面のイベント
    /// <summary>
    /// 売却確認ポップアップのOKボタン押下時.
    /// </summary>
    public void OnClickPopUpOkButton()
    {

    }
	
    /// <summary>
    /// ユニット売却のAPI.
    /// </summary>
    private void finishUnitSale()
    {
    }
    /// <summary>
    /// OKボタンを押下時のイベント.
    /// </summary>
    public void OpenPopUpUnitConfirm()
    {
    }
   
	/// <summary>
	/// 並び替えOkボタン.
	/// </summary>
    public void OnClickSortOkButton(UnitSortSaleMenuModel model)
    {
    }

    /// <summary>
    /// 並び替えポップアップを開く.
    /// </summary>
    public void OpenPopUpUnitSort()
    {
    }
	
	#endregion PopUp画面のイベント
	
	#endregion イベント関数
}
}
