/*
 * Builds a row for each other player of the battle and keeps the rows so their animations can be
 * started together later. InitializeView shows the object and starts makeList. For each user,
 * makeList fetches the friend info, preloads the colosseum class sprite when colosseum data
 * exists, creates a row under the grid and waits for that row to initialise before moving on. Each
 * row gets this view so it can call back into OnClickRequest and OpenPopupUserInfo. PlayAnim only
 * reaches rows that makeList has already added.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using Ralvizo;

namespace Ralvizo {
/// <summary>
/// Lists the allied players, excluding the local player, each with a friend status and a profile
/// popup.
/// </summary>
public class BattleResultFriendListView : MonoBehaviour {

    [SerializeField] private GameObject objListPrefab;
    [SerializeField] private Transform transGrid;
    [SerializeField] private PopupButton popupFriendInfo;

    [SerializeField] private BattleResultPopupFriendInfo friendInfo;

    private List<BattleResultFriendListPrefab> listFriendListPrefab = new List<BattleResultFriendListPrefab>();

    public void InitializeView() {
        this.gameObject.SetActive(true);

        StartCoroutine(makeList());
    }

    private IEnumerator makeList() {
        FriendDataAccess friendDataAccess = new FriendDataAccess();
        // Fetched once and passed to every row, rather than looked up per user.
        List<FriendMeterRewardMstRecord> friendMeterRewardMstList = friendDataAccess.GetFriendMeterRewardMst();

        // Every other player of the battle gets a row; each row sets itself up from the friend
        // info fetched for that user (null for a user without one, such as a CPU).
        foreach (BattleResultUserDataModel.BattleResultUserDataEntity battleResultUserDataEntity in RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetUserDataListExceptMe()) {
            BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity battleResultFriendinfoEntity =
                RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetBattleResultFriendInfoEntity(battleResultUserDataEntity.userId);
            // Both null checks guard the sprite load; users without colosseum data get no class
            // icon preloaded.
            if (battleResultFriendinfoEntity != null && battleResultFriendinfoEntity.colosseumUserData != null) {
                yield return StartCoroutine(generateColosseumClassIcon(battleResultFriendinfoEntity.colosseumUserData.colosseumClassMstId));
            }

            // These locals hide the component's own gameObject and transform, so inside the loop
            // they refer to the new row.
            GameObject gameObject = Instantiate(objListPrefab);
            Transform transform = gameObject.transform;

            // SetParent keeps world placement by default, so position and scale are reset
            // afterwards to sit at the grid origin at unit size.
            transform.SetParent(transGrid);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;

            BattleResultFriendListPrefab viewListprefab = gameObject.GetComponent<BattleResultFriendListPrefab>();
            listFriendListPrefab.Add(viewListprefab);
            // Waiting here builds the rows one after another in list order.
            yield return StartCoroutine(viewListprefab.Initialize(this, battleResultFriendinfoEntity, battleResultUserDataEntity,
                battleResultUserDataEntity.battleUserUnitDataEntity.unitIconData, friendMeterRewardMstList));
        }
    }

    private IEnumerator generateColosseumClassIcon(int colosseumClassId) {
        yield return StartCoroutine(RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.LoadColosseumClassSpriteFromServer(colosseumClassId));
    }

    public void OnClickRequest(int userId, PopupButton popupButton) {

        // Looked up again on every click in case the popup object was replaced.
        popupButton.objPopupInner = GameObject.Find("FriendPetitionConfirmation");
        FriendService.SetRelationshipDataRequest(userId, popupButton);
        
    }

    /// <summary>
    /// Expects an entity with colosseum data; the class sprite comes from the loader cache that
    /// makeList fills.
    /// </summary>
    public void OpenPopupUserInfo(BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity battleResultFriendInfoEntity, UnitIcon.UnitIconData unitIconData) {

        friendInfo.SetUIUser(
            battleResultFriendInfoEntity.userData,
            battleResultFriendInfoEntity.userUnitData,
            unitIconData,
            RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(battleResultFriendInfoEntity.colosseumUserData.colosseumClassMstId),
            battleResultFriendInfoEntity.guildData
        );

        popupFriendInfo.PopupOpen();
    }

    public void PlayAnim() {
        for(int i = 0, l = listFriendListPrefab.Count; i < l; i++) {
            listFriendListPrefab[i].StartAnim();
        }
    }
}
}
