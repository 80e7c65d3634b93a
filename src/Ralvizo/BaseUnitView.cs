/*
 * Shared base for unit views. It reads the current page controller from the PageSwitcher singleton
 * on each access, and reparents this object while remembering the parent it was given.
 */
using UnityEngine;

namespace Ralvizo
{
/// <summary>
/// ユニット関連の
/// 共通基底クラス
/// </summary>
public class BaseUnitView : MonoBehaviour {

//====================================================================================================
// フィールド & プロパティ
//====================================================================================================

    private GameObject originalparent;
    
    
    /// <summary>
    /// 現在のページコントローラー
    /// </summary>
    protected PageRoot controller{ get { return Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; } }


    protected UnitTopController UnitTopController
    {
        // This is a hard cast, so it throws InvalidCastException whenever the current page
        // controller is not a UnitTopController; controller gives the same object without the
        // cast.
        get {return (UnitTopController)
            Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
    }

    public GameObject Originalparent
    {
        get { return originalparent; }
    }

    /// <summary>
    /// 親オブジェクトを設定
    /// </summary>
    /// <param name="parent"></param>
    public void SetParent(GameObject parent)
    {
        originalparent = parent;
        // Passing true keeps the object's world position, rotation and scale, and recomputes its
        // local values under the new parent.
        transform.SetParent(parent.transform,true);
    }
}
}
