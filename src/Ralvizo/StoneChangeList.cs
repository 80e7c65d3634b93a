/*
 * Turns the stone-exchange models into grid rows. Initialize instantiates a special prefab for
 * time-limited exchanges and a normal one for the rest. It sorts each group and places the
 * time-limited group first, then lays rows into the grid by position. A click on a row's icon
 * loads that prize unit's detail resources, and OnSuccess opens the unit-detail popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
    public class StoneChangeList : MonoBehaviour
    {
        /// <summary>
        /// Serialized pair of row prefabs, picked per model by whether the exchange has a time
        /// limit.
        /// </summary>
        [Serializable]
        private class ListPrefab
        {
            public GameObject normal;

            public GameObject special;
        }

        public GameObject objGrid;

        public GameObject ObjNoDataTitle;

        [SerializeField]
        private ListPrefab listPrefab;

        public IEnumerator Initialize(List<StoneChangeListModel> stoneChangeModelList)
        {
            ObjNoDataTitle.SetActive(value: false);
            List<StoneChangePrefabView> list = new List<StoneChangePrefabView>();
            List<StoneChangePrefabView> list2 = new List<StoneChangePrefabView>();
            // The empty check reads the master table, not the passed models. If every model was
            // filtered out, the list is empty but the no-data title stays hidden.
            List<PrizeExchangeMstRecord> prizeExchangeMstList = new PrizeExchangeMstAccess().GetPrizeExchangeMstList();
            if (prizeExchangeMstList.Count >= 1)
            {
                stoneChangeModelList.ForEach(delegate (StoneChangeListModel mst)
                {
                    GameObject gameObject;
                    // Time-limited exchanges go to list2, the others to list. Both sets of rows
                    // get the same icon-click handler.
                    if (mst.PrizeExchangeMst.HasLimitedTime)
                    {
                        gameObject = UnityEngine.Object.Instantiate(listPrefab.special);
                        gameObject.GetComponent<StoneChangePrefabView>().OnClickIcon += ShowUnitDetail;
                        list2.Add(gameObject.GetComponent<StoneChangePrefabView>().Initialize(mst));
                    }
                    else
                    {
                        gameObject = UnityEngine.Object.Instantiate(listPrefab.normal);
                        gameObject.GetComponent<StoneChangePrefabView>().OnClickIcon += ShowUnitDetail;
                        list.Add(gameObject.GetComponent<StoneChangePrefabView>().Initialize(mst));
                    }
                });
            }
            else
            {
                ObjNoDataTitle.SetActive(value: true);
            }
            // Time-limited rows are ordered by end time, earliest first. Exchanges not yet at
            // their limit come before exhausted ones, affordable rows come before unaffordable
            // ones, and rows with more owned source items come first. Example: equal end times,
            // with one row exhausted and one affordable, puts the affordable row first.
            IOrderedEnumerable<StoneChangePrefabView> first = from v in list2
                                                              orderby v.Model.PrizeExchangeMst.endTime, v.Model.IsExchangeLimit, v.Model.HasRequiredCnt descending, v.Model.SourceData.itemNum descending
                                                              select v;
            // Same keys without end time. false sorts before true, so exhausted exchanges sink to
            // the bottom.
            IOrderedEnumerable<StoneChangePrefabView> second = from v in list
                                                               orderby v.Model.IsExchangeLimit, v.Model.HasRequiredCnt descending, v.Model.SourceData.itemNum descending
                                                               select v;
            List<StoneChangePrefabView> list3 = first.Concat(second).ToList();
            int num = 0;
            foreach (StoneChangePrefabView item in list3)
            {
                // The position index is passed with the grid so each row can place itself in the
                // grid.
                item.SetUI(objGrid, num);
                num++;
            }
            // Yields once so the caller's yield return finishes after the rows have been set up.
            yield return 0;
        }

        /// <summary>
        /// Reads the clicked row's model and builds a button model from its prize unit id. The
        /// popup opens from OnSuccess once loading completes.
        /// </summary>
        public void ShowUnitDetail(GameObject icon)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Open);
            StoneChangePrefabView component = icon.GetComponent<StoneChangePrefabView>();
            UnitIconButtonModel unitIconButtonModel = new UnitIconButtonModel();
            unitIconButtonModel.InitializeUnitMst(component.model.PrizeMst.unitMstId);
            SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(unitIconButtonModel, UnitDetailDesplay.Max, UnitDetailLayoutType.StoneChange, OnSuccess);
        }

        public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
        {
            PopupUnitDetail.UnitDetailData unitDetailData = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(unitDetailData);
        }
    }
}
