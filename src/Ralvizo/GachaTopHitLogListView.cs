/*
 * Builds the hit-log list on the gacha top page: one entry per quick report from the server, or
 * the no-data object when there are none. Tapping an entry's icon loads that unit's resources and
 * opens a unit detail popup. Building the list also ends the page's loading indicator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using Lorroren.Localize;
using UnityEngine.UI;
using UnityEngine;

namespace Ralvizo
{
    public class GachaTopHitLogListView : BaseGachaView
    {
        public GameObject objHitLogPrefab;
        public GameObject objGrid;
        public GameObject objNoData;
        
        /// <summary>
        /// Run by the controller through StartCoroutine; all work happens before the single yield,
        /// so it completes in the coroutine's first step.
        /// </summary>
        public IEnumerator Initialize(GachaModel gachaModel)
        {
			// 動的生成したヒットログの一覧を破壊
			for (int i = 0, len = objGrid.transform.childCount; i < len; ++i)
			{
				// The child count is read once, and Destroy is deferred to the end of the frame,
				// so the indexes stay valid.
				Destroy(objGrid.transform.GetChild(i).gameObject);
			}

			if (gachaModel.ServerGachaData.quickReport.Count() > 0)
			{
				foreach(QuickReport gachaReport in gachaModel.ServerGachaData.quickReport)
				{
					GameObject obj = Instantiate(objHitLogPrefab);
					Transform objtrans = obj.transform;
					objtrans.SetParent(objGrid.transform, false);

					GachaTopHitLogPrefabView prefabView = obj.GetComponent<GachaTopHitLogPrefabView>();

					prefabView.SetUI(gachaModel, gachaReport);
                    prefabView.SetModel(gachaReport);
                    // Each entry passes its own GameObject on tap, from which ShowUnitDetail reads
                    // the report.
                    prefabView.OnClickIcon = ShowUnitDetail;
				}
			}
            else
            {
                objNoData.SetActive(true);
            }

            // Turns off the indicator the controller turned on in Show.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);

            yield return 0;
        }

        /// <summary>
        /// ヒットログアイコン押下時のイベント
        /// </summary>
        /// <param name="icon">sender</param>
        public void ShowUnitDetail(GameObject icon)
        {
            // 開く音
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Open);

            var script = icon.GetComponent<GachaTopHitLogPrefabView>();

            var iconButtonEntity = new UnitIconButtonModel();

            iconButtonEntity.InitializeUnitMst(script.model.unitMstId);

            // Loads the unit's resources and continues in OnSuccess, which builds the detail
            // arguments and opens the popup.
            SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(iconButtonEntity, UnitDetailDesplay.Max, UnitDetailLayoutType.Hide, OnSuccess);
        }

        public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
        {
            var openArgs = UnitLogic.GetUnitDetailData(res, desplay, layoutType);

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(openArgs);
        }

    }
}
