using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.Area;
using Lorroren.PlayerStatus;
using Lorroren.Map;
using Ralvizo;
using Lorroren.Friend;
using Lorroren.Gacha;
using Lorroren.Unit;
using Lorroren.CommonResource;
using Lorroren.Battle;
using Lorroren.Colosseum;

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
        UnitMstAccess unitMstAccess = new UnitMstAccess();
        FriendDataAccess friendDataAccess = new FriendDataAccess();

        List<FriendMeterRewardMstRecord> list = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetFriendMeterRewordMstRecordList;
        if (list != null) {
            for (int i = 0; i < list.Count; i++) {
                // Reward icons load one after another before any row is built, so rows find their
                // sprites already cached.
                yield return StartCoroutine(RalvizoSingletonMonoBehaviour<RewardIconLoader>.Instance.LoadRewardIconSpriteFromServer((int)(list[i].commonResourceMstId)));
            }
        }

        // Only the minimum and maximum class sprites load here; other allies' class sprites are
        // read from the loader as they stand.
        yield return StartCoroutine(RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.LoadColosseumClassSpriteFromServer(CommonConst.COLOSSEUM_CLASS_MST_ID_MIN));
        yield return StartCoroutine(RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.LoadColosseumClassSpriteFromServer(CommonConst.COLOSSEUM_CLASS_MST_ID_MAX));

        List<BattleResultUserDataModel.BattleResultUserDataEntity> BattleResultUserList = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultUserDataList;
        foreach (BattleResultUserDataModel.BattleResultUserDataEntity battleResultUserDataEntity in BattleResultUserList) {

            // Skips the local player's own entry.
            if(battleResultUserDataEntity.battleResultAreaUserEntity.characterPositionNo == BattleConstant.FIELD_POSITION_PLAYER_MAIN) continue;
            UnitMstRecord unitMstData = unitMstAccess.GetUnitMst(battleResultUserDataEntity.battleUserUnitDataEntity.unitMstId);

            BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity battleResultFriendinfoEntity = battleResultUserDataEntity.battleFriendInfoDataEntity;

            GameObject gameObject = Instantiate(objListPrefab);
            Transform transform = gameObject.transform;

            transform.SetParent(transGrid);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;

            BattleResultFriendListPrefab viewListprefab = gameObject.GetComponent<BattleResultFriendListPrefab>();
            // Reads the friend info before the null check below, so a null entry fails here.
            viewListprefab.SetUIUser(
                battleResultFriendinfoEntity.userData.userName,
                battleResultFriendinfoEntity.userData.userLv.ToString(), 
                RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(battleResultFriendinfoEntity.colosseumUserData.colosseumClassMstId),
                battleResultUserDataEntity.battleUserUnitDataEntity.unitIconData
            );
            
			listFriendListPrefab.Add (viewListprefab);
            bool isFriend = false;
            int friendStatus = 0;

            // Precedence: an incoming request gives 1, an outgoing request gives 0, friends give
            // 2, anything else gives 0.
            if (battleResultFriendinfoEntity != null) {
                if (battleResultFriendinfoEntity.isPetitionUser) {
                    friendStatus = 1;
                } else if (battleResultFriendinfoEntity.isPetitioningUser) {
                    friendStatus = 0;
                } else if (battleResultFriendinfoEntity.isFriend) {
                    friendStatus = 2;
                    isFriend = true;
                }
            }

            int userId = battleResultUserDataEntity.battleFriendInfoDataEntity.userData.userId;
            viewListprefab.InitFriendStatus(friendStatus);
            viewListprefab.GetObjPopupButtonInfo().GetComponent<PopupButton>().SetFriendStatusHandler((int status) =>{ 
                viewListprefab.UpdateFriendStatus(status);
            });
            viewListprefab.GetObjPopupButtonInfo().GetComponent<PopupButton>().OnClickHandler = () => {
                OpenPopupUserInfo(battleResultFriendinfoEntity, battleResultUserDataEntity.battleUserUnitDataEntity.unitIconData);
            };
            // Request buttons are wired only for non-friends; the popup is looked up by its object
            // name in the scene.
            if (!isFriend) {
                viewListprefab.GetObjPopupYesNo().GetComponent<PopupButton>().OnClickHandler = () => {
                    OnClickRequest (userId, viewListprefab.GetObjPopupYesNo().GetComponent<PopupButton>());
                };
                viewListprefab.GetObjPopupYesNo().GetComponent<PopupButton>().objPopupInner = GameObject.Find("FriendPetitionConfirmation");
                
                viewListprefab.GetObjPopupButtonPetition().GetComponent<PopupButton>().objPopupInner = GameObject.Find("FriendPetitionConfirmation");

            }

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
