/*
 * Holds the selection state shared by the unit pages and moves between them by page name through
 * PageSwitcher. A base unit id of -1 and a material item id of -1 mean nothing is chosen, and
 * ClearMaterialUnit returns the three material values to their defaults. Icon clicks set the base,
 * back handlers pick the next page from the current category and selection, and the two StartMerge
 * methods send the base and materials to UnitService.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// ユニット一覧のページの管理を行うマネージャー
    /// </summary>
    public class UnitPageManager : RalvizoSingletonMonoBehaviour<UnitPageManager>
    {
        #region Design_parameters

        private const int UnitSelectMaxCount = 10;

        #endregion
        public Color32 colorStatusDefault;
        public Color32 colorStatusUp;
        public Color32 colorStatusDown;
        public Color32 colorStatusMax;
        public Color32 colorStatusTasu;
        public Color32 colorStatusError;
        /// <summary>
        /// Read by the back handler below and by UnitNoDataTitle to choose page-specific behaviour
        /// and text.
        /// </summary>
        public UnitPageCategory unitPageCategory;
        public GameObject unitList;
        public GameObject itemList;
        public ToggleGroup toggleGroup;
        public UnitDeckType deckType;
        public long mainUnitUserUnitDataId;
        public long subUnit1UserUnitDataId;
        public long subUnit2UserUnitDataId;
        public long baseUnitId = -1; //強化のベースになるユニットid
        public List<long> materialUnit = new List<long>(); //強化に使うユニットID
        public int materialItemId = -1; //強化時の経験値アイテムID
        /// <summary>
        /// Reset to 1, not 0, whenever the item choice is cleared, so a newly picked item starts at
        /// one.
        /// </summary>
        private int materialItemNum = 1; //強化時の経験値アイテムの個数
        public int MaterialItemNum {
            get { return materialItemNum; }
            set { materialItemNum = value; }
        }
        public int unitDeckNo = 1;
        
        /// <summary>
        /// 強化のベースとなるユニットをクリックした処理
        /// </summary>
        public void OnClickIconByBaseUnitPage(GameObject unit)
        {
            var iconButtonView = unit.GetComponent<UnitIconButtonView>();

            // The clicked object must carry a UnitIconButtonView; the stored base is its user unit
            // data id.
            baseUnitId = iconButtonView.unitIconButtonModel.UserUnitData.userUnitDataId;

            // Materials picked for an earlier base are dropped before the merge page opens, so
            // they never carry over to the new base.
            ClearMaterialUnit();

            Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitMergePage");
			
            RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();
        }

        /// <summary>
        /// 進化のベースになるユニットをクリックした処理
        /// </summary>
        public void OnClickIconByUnitEvolutionPage(GameObject unit)
        {
            var iconButtonView = unit.GetComponent<UnitIconButtonView>();

            // Unlike the merge path, the material list and item choice are left as they are.
            baseUnitId = iconButtonView.unitIconButtonModel.UserUnitData.userUnitDataId;

            Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitEvolutionPage");
        }
        
        /// <summary>
        /// 強化素材選択ページへの遷移
        /// </summary>
        public void OnClickMaterialSelectPage()
        {
            RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.baseUnitId = baseUnitId;

            Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitMaterialListPage");
        }
        
        /// <summary>
        /// 強化実行 ユニットで強化
        /// </summary>
        public void StartMergeUnit(System.Action<UnitMergeDataRes> onSuccess = null, System.Action<AppResErrorContainer> onError = null)
        {
            // With no material units this returns without calling UnitService, so neither callback
            // runs; callers cannot rely on onSuccess or onError to learn that nothing was sent.
            if (materialUnit.Count == 0) { return; }
            
            // The list is copied to an array; for example, materials 101 and 205 send {101, 205}
            // with the current base id.
            UnitService.SetUnitMerge(baseUnitId, materialUnit.ToArray(), onSuccess, onError);
        }
        
        /// <summary>
        /// 強化実行 アイテムで強化
        /// </summary>
        public void StartMergeItem(System.Action<UnitMergeDataItemRes> onSuccess = null)
        {
            // Returns silently when no item is chosen; there is no error callback, and baseUnitId
            // is not checked here.
            if (materialItemId == -1) { return; }

            UnitService.SetUnitMergeItem(baseUnitId, materialItemId, materialItemNum, onSuccess);
        }
        
        /// <summary>
        /// UnitListPageから戻る
        /// </summary>
        public void OnClickBackPageFromUnitList()
        {
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);

            switch(unitPageCategory){
                case UnitPageCategory.ListPage:
                    Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitTopPage");
                    break;
                case UnitPageCategory.MergePage:
                    // With no base chosen, back goes to the top page. Otherwise the materials are
                    // cleared but the base is kept, so the merge page reopens for it.
                    if (baseUnitId == -1) {
                        Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitTopPage");
                    } else {
                        //選択中のユニットの初期化
                        ClearMaterialUnit();
			            
                        Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitMergePage");
                    }
                    break;
                case UnitPageCategory.EvolutionPage:
        			Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitTopPage");
                    break;
            
                // Every other category, including sell and party edit, uses BackPage instead of a
                // fixed page name.
                default:
        			Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.BackPage();
                    break;
            }
        }
        
        /// <summary>
        /// MergePageから戻る
        /// </summary>
        public void OnClickBackPageFromMergePage()
        {
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);

            // Branch order matters: if both unit materials and an item are set, the second branch
            // wins and the item stays chosen. For example, base 5 with no units and item 3 fails
            // the first two tests and reaches the third, which resets the item to -1 and the count
            // to 1. With base -1, no branch runs and only the sound plays.
            if( (baseUnitId != -1) &&(materialUnit.Count == 0) && (materialItemId == -1) ){
                // Clearing the base here makes the unit-list back handler send the merge category
                // to the top page next time.
                baseUnitId = -1;
                Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitListPage");
            }else if( (baseUnitId != -1) &&(materialUnit.Count > 0) ){
    			Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitMaterialListPage");
            }else if ((baseUnitId != -1) && (materialItemId != -1)) {
                materialItemId = -1;
                materialItemNum = 1;
    			Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitMaterialListPage");
            }
        }

        /// <summary>
        /// MaterialListPageのアイテムで強化ボタンタップ時
        /// </summary>
        public void OnClickMaterialItemTab()
        {
            // Each tab handler leaves exactly one of the two lists active.
            unitList.SetActive(false);
            itemList.SetActive(true);
        }
		
        /// <summary>
        /// MaterialListPageのユニットで強化ボタンタップ時
        /// </summary>
        public void OnClickMaterialUnitTab()
        {
            unitList.SetActive(true);
            itemList.SetActive(false);
        }

        /// <summary>
        /// ページの種類を取得
        /// </summary>
        public string GetPageType()
        {
            // Expects at least one active toggle with a non-empty name. The result is that name's
            // last character; for example, a toggle named Tab3 gives "3". When several toggles are
            // active, the first one returned wins.
            var type = toggleGroup.ActiveToggles().FirstOrDefault();
            return type.name.Substring(type.name.Length - 1, 1);
        }

        /// <summary>
        /// 素材一覧の初期化(合成選択で使用)
        /// </summary>
        public void ClearMaterialUnit()
        {
            // baseUnitId is not touched, so the chosen base survives a material reset.
            materialUnit.Clear();
            materialItemId = -1;
            materialItemNum = 1;
        }
    }
}
