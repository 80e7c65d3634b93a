/*
 * Builds one category row and its stage entries. MakeList applies the rank lock first, then
 * creates one stage entry per stage record. For each entry it looks up the user's history to set
 * the NEW and cleared flags, and it loads trap icons from the first stage that has any. SetUI must
 * run after MakeList, because it reads the NEW flag, the clear flag and the trap sprites that
 * MakeList fills. The first entry is kept as the tutorial target.
 */
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Ralvizo
{
    /// <summary>
    /// 中区分1行分の情報を管理するクラス
    /// 大区分/小区分は共通で使うので、二次元管理になっている
    /// </summary>
    public class BattleEntrySoloMiddleAreaListPrefab : MonoBehaviour
    {
        //prefab
        [SerializeField]
        GameObject objListPrefab;

        [SerializeField]
        Transform transGrid;

        [SerializeField]
        Text textStageName;

        [SerializeField]
        GameObject objNewIcon;
        
        [SerializeField]
        GameObject objClearIcon;

        [SerializeField]
        GameObject objLockCover;

        [SerializeField]
        Image[] imagesTrap;
        
        [SerializeField]
        Text textComment;

        [SerializeField]
        Toggle toggleThis;

        /// <summary>
        /// Set only through setUILock; while true, isNew reports nothing as NEW and setIcon hides
        /// the NEW icon.
        /// </summary>
        public bool isRankLock = false;

        /// <summary>
        /// AllClear状態を保持する
        /// </summary>
        bool isAllCleared = true;

        /// <summary>
        /// ListアイテムにNEWが1つでもあるかどうかステータス
        /// </summary>
        public bool IsExistNew { get; private set; }

        /// <summary>
        /// AllAreaClear状態を保持する
        /// </summary>
        public bool IsAllCleared { get { return isAllCleared; } }

        /// <summary>
        /// トラップのSprite
        /// </summary>
        List<Sprite> spritesTrap = new List<Sprite>();

        /// <summary>
        /// First stage entry created, used as the step 2 tutorial target; stays null when the
        /// category has no stages.
        /// </summary>
        BattleEntrySoloSmallListPrefab smallListPrefab;

        private BattleDataAccess battleDataAccess = new BattleDataAccess();

        public void MakeList(BattleTopEntity.BattleSoloCategoryStageListMstEntity battleSoloCategoryMstEntity)
        {
            // The lock is applied before the entries are built so that isNew already sees
            // isRankLock and reports no NEW stages.
            if(battleSoloCategoryMstEntity.isLockRank)
            {
                setActiveLock(true, battleSoloCategoryMstEntity.battleSoloCategoryMstEntity.openConditionRank);
            }
            int iCount = 0;
            foreach (var record in battleSoloCategoryMstEntity.battleSoloMstEntityList)
            {
                var prefab = makeListPrefab();
                if(iCount == 0)
                {
                    smallListPrefab = prefab;
                }
                iCount++;
                // FirstOrDefault gives null when the user has no history for this stage, and isNew
                // and isCleared treat that as unplayed.
                var userHistory = BattleEntrySoloDataEntity.BattleSoloUserHistoryDataList.Where(history => history.battleSoloMstId == record.battleSoloMstId).FirstOrDefault();
                prefab.SetBattleSoloMstEntity(battleSoloCategoryMstEntity.battleSoloCategoryMstEntity, record);
                // The reward sprite may be null for unhandled reward types; the entry then keeps
                // its current image.
                prefab.SetUI(record.description, record.cost.ToString(), getRewardSprite(record.battleSoloRewardEntity), isNew(userHistory), isCleared(userHistory));
                
                // Only while no trap sprite is loaded yet, so the first stage whose lookup returns
                // any trap supplies the icons for the whole row.
                if (spritesTrap.Count == 0)
                    setTrapList(record.stageMstId);
            }
        }

        public void SetTutorialLead()
        {
            // Does nothing when the category produced no stage entries.
            if (smallListPrefab != null)
                TutorialLeadView.Instance.SetTarget(smallListPrefab.gameObject, 2);
        }

        private Sprite getRewardSprite(BattleTopEntity.BattleSoloRewardEntity record)
        {
            // Only reward types 12, 11, 8 and 7 map to a sprite: type 12 uses the record's item
            // icon and the other three use fixed common sprites.
            if (record.rewardType == 12)
            {
                return ItemIconLoader.Instance.GetItemSprite(record.itemId);
            }
            else if (record.rewardType == 11)
            {
                return CommonResourceLoader.Instance.GetCommonSprite(CommonConst.COMMON_RESOURCE_MST_ID_DIA);
            }
            else if (record.rewardType == 8)
            {
                return CommonResourceLoader.Instance.GetCommonSprite(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL);
            }
            else if (record.rewardType == 7)
            {
                return CommonResourceLoader.Instance.GetCommonSprite(CommonConst.COMMON_RESOURCE_MST_ID_GOLD);
            }


            // Any other reward type gives null, leaving the stage entry's image unchanged.
            return null;
        }

        private BattleEntrySoloSmallListPrefab makeListPrefab()
        {
            var obj = GameObject.Instantiate(objListPrefab);

            var tra = obj.transform;
            tra.SetParent(transGrid);
            
            // Reset after SetParent for the same reason as in the list: the entry sits at the grid
            // origin at unit scale.
            tra.localPosition = Vector3.zero;
            tra.localScale = Vector3.one;

            return obj.GetComponent<BattleEntrySoloSmallListPrefab>();
        }

        /// <summary>
        /// UIの表示を変更する
        /// </summary>
        /// <param name="strStageName"></param>
        /// <param name="iElement"></param>
        public void SetUI(string strStageName, int iElement)
        {
            textStageName.text = strStageName;
            // setIcon reads IsExistNew and isAllCleared, so MakeList must already have run.
            setIcon();
            
            int i = 0;
            int imagesTraplength = imagesTrap.Length;
            int spritesTrapCount = spritesTrap.Count;
            // Fills trap slots in order and hides the rest; with 4 images and 2 sprites, slots 0
            // and 1 are shown and slots 2 and 3 hidden. Sprites beyond the slot count are ignored.
            for (; i < imagesTraplength; i++)
            {
                if (i < spritesTrapCount)
                {
                    imagesTrap[i].sprite = spritesTrap[i];
                    imagesTrap[i].gameObject.SetActive(true);
                }
                else
                    imagesTrap[i].gameObject.SetActive(false);
            }
        }

        private bool isNew(BattleSoloUserHistoryDataRecord record)
        {
            // Locked rows never count a stage as NEW and leave IsExistNew untouched.
            if (isRankLock)
                return false;

            ///レコードが無い場合は挑戦していないということなのでNEWとする
            if (record == null || record.battleCount == 0)
            {
                // Marks the whole row as having a NEW stage; this is never set back to false here.
                IsExistNew = true;
                return true;
            }

            return false;
        }

        private bool isCleared(BattleSoloUserHistoryDataRecord record)
        {
            ///レコードが無い場合は挑戦していないということなのでAllClear判定を下げる
            if (record == null || record.isCleared == 0)
            {
                // One unplayed or uncleared stage lowers the row's all-cleared state for good.
                isAllCleared = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 区分をクリック
        /// </summary>
        public void OnClickArea()
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
            TutorialLeadView.Instance.PlayTutorialLead();
        }
        
        /// <summary>
        /// トラップの設定
        /// </summary>
        /// <param name="stageMstId"></param>
        private void setTrapList(int stageMstId)
        {
            List<StageTrapPriorityMstRecord> list = battleDataAccess.GetStageTrapPriorityMst(stageMstId);

            foreach (var record in list)
            {
                // One sprite per trap priority record, in the order the lookup returns them.
                spritesTrap.Add(TrapIconLoader.Instance.GetTrapSprite(record.trapId));
            }
        }

        /// <summary>
        /// ロック状態の表示を行う
        /// </summary>
        /// <param name="isActive"></param>
        /// <param name="iRank"></param>
        public void setActiveLock(bool isActive, int iRank)
        {
            // For example, iRank 5 gives the comment "Rank5 で解放されます".
            setUILock(isActive, "Rank" + iRank + " で解放されます");
        }
        
        /// <summary>
        /// ロック状態の表示を行う
        /// </summary>
        /// <param name="isActive"></param>
        /// <param name="strComment"></param>
        private void setUILock(bool isActive, string strComment)
        {
            isRankLock = isActive;

            objLockCover.SetActive(isActive);
            // The row's toggle cannot be pressed while it is locked.
            toggleThis.interactable = !isActive;
            textComment.text = strComment;

            // Only locking hides the icons here; unlocking leaves them as they are, and setIcon
            // sets them later.
            if(isActive)
            {
                objClearIcon.SetActive(false);
                objNewIcon.SetActive(false);
            }
        }
        
        /// <summary>
        /// NewIcon ,ClearIcon の表示状態を変更する
        /// </summary>
        private void setIcon()
        {
            if(isRankLock)
            {
                objNewIcon.SetActive(false);
                // Clearing the flag here keeps a locked row from reporting NEW to the parent list,
                // which reads this flag after SetUI.
                IsExistNew = false;
            }
            else
            {
                objNewIcon.SetActive(IsExistNew);
            }
            objClearIcon.SetActive(isAllCleared);
        }
    }
}
