/*
 * Builds the quick-match unit icon grid from the debug unit master list and keeps a single icon
 * selected. Inititialize starts two coroutines that both wait for BattleDataEntity.UnitMstList.
 * MakeList creates one icon per filtered unit; CheckRandomIcon picks one at random, stores its
 * UnitMstId in MatchingDataEntity and marks it checked.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class QuickUnitListView : RalvizoSingletonMonoBehaviour<QuickUnitListView>
    {
        public GameObject objListPrefab;
        public GameObject objGrid;
        public List<GameObject> objListUnitIcon;

		// デバック用
		public int iNum = 0;

        /// <summary>
        /// 初期化
        /// </summary>
        public void Inititialize()
        {
            StartCoroutine(MakeList());
            StartCoroutine(CheckRandomIcon());
        }

		
		/// <summary>
		/// ユニット名簿リスト作成
		/// </summary>
        private IEnumerator MakeList()
        {
            // まだナビ機能でデータが取れてない？
            while (BattleDataEntity.UnitMstList == null)
            {
                yield return null;
            }
            List<UnitMstRecord> unitList = PreBattleLogic.GetDebugUnitMstList(BattleDataEntity.UnitMstList);
            // The list is replaced, so the selection methods see only icons built by this run.
            // CheckRandomIcon relies on MakeList having filled it first.
            objListUnitIcon = new List<GameObject>();

            // リスト登録
            foreach (UnitMstRecord rec in unitList)
            {
                int uniqueId = rec.unitUniqueId;
                int mstId = rec.unitMstId;
                GameObject newObj = Instantiate(objListPrefab);
                newObj.name = "Icon" + uniqueId.ToString();

                Transform newIconTransForm = newObj.transform;
                // SetParent keeps world position by default, so local position and scale are reset
                // to place the icon in the grid at prefab size.
                newIconTransForm.SetParent(objGrid.transform);
                newIconTransForm.localPosition = Vector3.zero;
                newIconTransForm.localScale = Vector3.one;

                QuickUnitSelectListPrefab newIconUnitListPrefabScript = newObj.GetComponent<QuickUnitSelectListPrefab>();
                // The sprite path is the debug icon prefix followed by the unique id, e.g. the
                // prefix plus 100002 for unique id 100002, loaded from a Resources folder.
                Sprite spriteIcon = Resources.Load<Sprite>(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImageDebugPath + uniqueId);
                newIconUnitListPrefabScript.SetUIUnitIcon(spriteIcon);
                newIconUnitListPrefabScript.SetActiveCheck(false);
                objListUnitIcon.Add(newObj);

                // The icon stores the master id rather than the unique id, and OnClick and
                // CheckRandomIcon read it later.
                newObj.GetComponent<QuickUnitSelectListPrefab>().UnitMstId = mstId;
            }

            yield break;
        }

        /// <summary>
        /// ボタンと一緒のオブジェクトに指定する
        /// </summary>
        /// <param name="obj"></param>
		public void SelectIcon(GameObject obj)
		{
            // Unchecking every icon first leaves exactly one icon checked after a selection.
            ClearIcon();
			obj.GetComponent<QuickUnitSelectListPrefab>().SetActiveCheck(true);
		}

        /// <summary>
        /// 選択解除
        /// </summary>
        public void ClearIcon()
        {
            for(int i = 0, iMax = objListUnitIcon.Count; i < iMax; i++){
                objListUnitIcon[i].GetComponent<QuickUnitSelectListPrefab>().SetActiveCheck(false);
            }
        }

        /// <summary>
        /// ランダムチェック
        /// </summary>
        /// <returns></returns>
        private IEnumerator CheckRandomIcon()
        {
            // まだ情報が取れてないので無限に回す
            while (BattleDataEntity.UnitMstList == null)
            {
                yield return null;
            }
            // The int Random.Range excludes the top value, so any index from 0 to Count - 1 can
            // be picked; for example with 5 icons the result is 0 to 4.
            int rand = Random.Range(0, objListUnitIcon.Count);
            var prefab = objListUnitIcon[rand].GetComponent<QuickUnitSelectListPrefab>();
            MatchingDataEntity.UnitMstId = prefab.UnitMstId;
            prefab.SetActiveCheck(true);
        }
    }
}
