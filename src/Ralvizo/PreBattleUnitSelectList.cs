/*
 * Builds the unit icon list for the unit-select page and tracks which icon is checked. Start
 * launches MakeList and gets the current page controller. MakeList walks the master unit list: it
 * loads each unit's icon into the controller's IconSpriteDic, instantiates one entry under the
 * grid, and ends by clearing all checks. SelectIcon and ClearIcon toggle check marks on the
 * entries in objListUnitIcon.
 */
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo {
    public class PreBattleUnitSelectList : RalvizoSingletonMonoBehaviour<PreBattleUnitSelectList> {
        public GameObject objListPrefab;
        public GameObject objGrid;

        public List<GameObject> objListUnitIcon;

        public int iNum;

        private PreBattleUnitSelectController controller;

        void Start(){
            StartCoroutine( MakeList() );
            controller = (PreBattleUnitSelectController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController;
        }

        public IEnumerator MakeList(){
            // ユニットリストの作成
            List<UnitMstRecord> mstList = MasterDataLoader.Instance.UnitMstList;
            foreach( var mst in mstList ){

                System.Action<string, Sprite> callback = (key, sprite) => { 

					// A duplicate key is skipped, so when two units share an icon key, the first
					// sprite loaded is kept.
					if (controller.IconSpriteDic.ContainsKey(key)) {
						return;
					}
					
                    controller.IconSpriteDic.Add(key, sprite);

                };

                // Each entry is created only after its icon load finishes, so the list fills one
                // unit at a time.
                yield return StartCoroutine(ImageCache.Instance.GetResourcesCharacterIcon(mst.image, callback));

                GameObject obj = Instantiate( objListPrefab );

                // Assigning parent keeps the world position, so local position and scale are reset
                // next to place the entry at the grid origin with unit scale.
                obj.transform.parent = objGrid.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                PreBattleUnitSelectListPrefab prefab = obj.GetComponent<PreBattleUnitSelectListPrefab>();
                // These ids are what OnClickUnitSelect later stores for the player.
                prefab.UnitMstId = mst.unitMstId;
                prefab.UnitUniqueId = mst.unitUniqueId;
                objListUnitIcon.Add( obj );
            }
            
            ClearIcon();

        }

        public void SelectIcon(GameObject obj){

            // Clearing first leaves at most one entry checked.
            ClearIcon();
            obj.GetComponent<PreBattleUnitSelectListPrefab>().SetActiveCheck( true );

        }

        public void ClearIcon(){
            for( int i = 0,max = objListUnitIcon.Count; i < max; i++ )
            {
                objListUnitIcon[i].GetComponent<PreBattleUnitSelectListPrefab>().SetActiveCheck( false );
            }
        }

    }
}
