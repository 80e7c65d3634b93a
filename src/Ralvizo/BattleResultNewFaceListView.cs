/*
 * Fills a grid with one row per entry in the model's user relation list. Each row shows the
 * opponent's user name, the reward count, the dia common sprite, the unit icon data and whether
 * the opponent is an ally. The dia sprite is loaded from the server only when CommonResourceLoader
 * does not already hold it. Every row is built after that load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;

namespace Ralvizo {
public class BattleResultNewFaceListView : MonoBehaviour {

    [SerializeField] private GameObject objListPrefab;
    [SerializeField] private Transform transGrid;

    public void InitializeBattleResultUserView() {
        // An empty list returns without activating the view, so it keeps whatever state it had.
        if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultUserRelationDataList.Count == 0) return;

        this.gameObject.SetActive(true);

        StartCoroutine(makeList());
    }

    private IEnumerator makeList() {

        Sprite spriteCoin = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(CommonConst.COMMON_RESOURCE_MST_ID_DIA);
        // Downloads the sprite only when it is not cached, then reads it again from the loader.
        if (spriteCoin == null) {
            yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(CommonConst.COMMON_RESOURCE_MST_ID_DIA));
            spriteCoin = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(CommonConst.COMMON_RESOURCE_MST_ID_DIA);
        }

        List<BattleResultUserRelationDataModel.BattleResultUserRelationDataEntity> battleResultUserRelationDataList = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultUserRelationDataList;
        // ForEach runs synchronously, so all rows are built in one frame; each row looks up the
        // opponent's result data by opponentUserId.
        battleResultUserRelationDataList.ForEach((BattleResultUserRelationDataModel.BattleResultUserRelationDataEntity firstRelationData) => {

            BattleResultUserDataModel.BattleResultUserDataEntity battleResultUserDataEntity = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetBattleResultUserDataByUserId(firstRelationData.opponentUserId);

            GameObject gameObject = Instantiate(objListPrefab);
            Transform transform = gameObject.transform;
            // SetParent keeps world position by default, so local position and scale are reset
            // afterward to sit the row cleanly in the grid.
            transform.SetParent(transGrid);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;

            BattleResultNewFaceListPrefab battleResultRewardListPrefab = gameObject.GetComponent<BattleResultNewFaceListPrefab>();
            Sprite sprite = RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.GetUnitSprite(battleResultUserDataEntity.battleUserUnitDataEntity.unitMstId);
            // The reward count is passed as text, and the last argument comes from the model's
            // IsAlly check on the opponent.
            battleResultRewardListPrefab.SetUI(
                battleResultUserDataEntity.battleUserDataEntity.userName,
                firstRelationData.rewardNum.ToString(),
                spriteCoin,
                battleResultUserDataEntity.battleUserUnitDataEntity.unitIconData,
                RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.IsAlly(battleResultUserDataEntity)
            );
        });
    }

}
}
