/*
 * Runs the item boxes of a stage and the items players hold. On the master client, once the battle
 * has started, a countdown picks a random spawn point inside the bounds set by CheckPoint and
 * sends it a buffered sign RPC. That point's own timers then show and hide the box, while
 * nowViewItemBoxCount tracks how many are shown and caps new spawns. On pickup, LotteryItem draws
 * an item from weight tables chosen by team score gap, rank and battle format. UseItem later
 * passes the held item to its singleton processor and clears it on every client.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Ralvizo
{
    public class StageAllItemController : PhotonSingletonMonoBehaviour<StageAllItemController>
    {
        /// <summary>
        /// Seconds until the next spawn attempt: ItemBoxFirstViewTime at first, then a random wait
        /// after each sign is sent.
        /// </summary>
        [SerializeField]
        private float remainTime;

        /// <summary>
        /// Raised by StageItemCommon.ActiveView and lowered by its EndView; ControlView compares it
        /// with ItemBoxMaxViewItemBoxCount.
        /// </summary>
        [NonSerialized]
        public int nowViewItemBoxCount;

        public GameObject objFakeItemBoxParent;

        /// <summary>
        /// Spawn points ControlView picks from: all children after Start, then those inside the
        /// CheckPoint bounds; at zero, Update stops spawning.
        /// </summary>
        private int itemBoxResponePointCount;

        public GameObject[] itemList;

        /// <summary>
        /// Every child StageItemCommon; each one's index here is written to its itemResponePointNo.
        /// </summary>
        public List<StageItemCommon> stageItemList;

        /// <summary>
        /// Points inside the CheckPoint bounds; ControlView's random index and GetViewItemList both
        /// read this list.
        /// </summary>
        [SerializeField]
        private List<StageItemCommon> stageViewItemList = new List<StageItemCommon>();

        private int itemViewResponePointRand;

        public List<int> nowViewItemBoxList = new List<int>();

        /// <summary>
        /// Numbers each child point by its position in the found array, then arms the first spawn
        /// countdown.
        /// </summary>
        private void Start()
        {
            var lstTemp = gameObject.GetComponentsInChildren<StageItemCommon>();

            for (int i = 0, iLen = lstTemp.Length; i < iLen; i++)
            {
                lstTemp[i].itemResponePointNo = i;
                stageItemList.Add(lstTemp[i]);
            }

            itemBoxResponePointCount = stageItemList.Count;
            remainTime = RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxFirstViewTime;
        }

        /// <summary>
        /// Only the master client spawns; other clients follow through the buffered RPCs.
        /// </summary>
        private void Update()
        {
            if (PhotonNetwork.isMasterClient)
            {
                if (PhotonRoomContext.HasBattleStarted)
                {
                    if (itemBoxResponePointCount > 0)
                    {
                        ControlView();
                    }
                }
            }
        }


        // アイテムBOX 表示を制御
        public void ControlView()
        {
            // アイテムBOXがリスポーンしてない時
            remainTime -= Time.deltaTime;
            // The countdown runs even while the cap is reached, so when a box ends and the count
            // drops, a spawn can follow on the next frame.
            if (nowViewItemBoxCount <
                RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxMaxViewItemBoxCount)
            {
                // リスポーン開始
                if (remainTime <= 0)
                {
                    // The int overload excludes the upper bound, so 6 points give an index of 0 to
                    // 5. If that point is already signing or shown, remainTime stays at or below
                    // zero and the next frame draws again.
                    var randViewPointId = Random.Range(0, itemBoxResponePointCount);
                    if (!stageViewItemList[randViewPointId].isSignView && !stageViewItemList[randViewPointId].isView)
                    {
                        // Once this sign RPC runs, the point's own ControlView on the master later
                        // turns the sign into a shown box.
                        stageViewItemList[randViewPointId].ActiveSginViewSync(true, true);

                        // The float overload includes both ends, so the wait can equal either
                        // limit.
                        float fTime = Random.Range(
                            RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxWaitTimeMin,
                            RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxWaitTimeMax);
                        remainTime = fTime;
                    }
                }
            }
        }

        //　範囲内のアイテムBOX取得
        public IEnumerator CheckPoint(Transform transTop, Transform transBottom, Transform transLeft,
                                      Transform transRight)
        {
            // This check is not repeated, so at most one frame is spent waiting on setup.
            if (!BattleBootstrap.Initialized)
            {
                yield return null;
            }

            yield return null;
            // Rebuilt from scratch, so each call replaces the previous bounds.
            stageViewItemList = new List<StageItemCommon>();

            // 数判定
            for (int i = 0, iLen = stageItemList.Count; i < iLen; i++)
            {
                Vector3 v3Pos = stageItemList[i].transThis.position;

                // 上判定
                var rPos = transTop.position;
                // All four tests are inclusive: with top 5, bottom -5, left -10 and right 10, a
                // point at (3, 5) is kept and one at (11, 0) is not.
                if (rPos.y >= v3Pos.y)
                {
                    // 下判定
                    var rPos2 = transBottom.position;
                    if (rPos2.y <= v3Pos.y)
                    {
                        // 左判定
                        var position = transLeft.position;
                        if (position.x <= v3Pos.x)
                        {
                            // 右判定
                            var position1 = transRight.position;
                            if (position1.x >= v3Pos.x)
                            {
                                stageViewItemList.Add(stageItemList[i]);
                            }
                        }
                    }
                }
            }

            // From here ControlView draws only among these points.
            itemBoxResponePointCount = stageViewItemList.Count;
        }

        /// <summary>
        /// Dead units and units in a skill animation keep their item; otherwise the item's
        /// processor runs, most items make an AI unit wait before moving, and the slot is cleared
        /// everywhere.
        /// </summary>
        [UsedImplicitly]
        public void UseItem(PlayerModel player)
        {
            if (!player.IsAlive)
            {
                return;
            }

            // スキルアニメーション中はアイテムもスキルも使えない
            if (player.UnitModel.Unit.isSkilling)
            {
                return;
            }

            // Read here, before the clear RPC at the end.
            var itemType = player.Item.HeldItem;
            bool isAI = player.UnitModel.Unit.isAI;
            if (player.Myself)
            {
                RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(
                    BattleTutorialStepType.HowToUseItem2);
                RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(
                    BattleTutorialStepType.HowToUseItemStep4_2);
            }

            switch (itemType)
            {
                case BattleItemType.HeartHalf:
                case BattleItemType.HeartAll:
                    PhotonSingletonMonoBehaviour<StageItemHeart>.Instance.Process(player, itemType);
                    if (isAI) player.UnitModel.Unit.unitAI.StartMoveWait();
                    break;
                case BattleItemType.SuperMushrooms:
                    PhotonSingletonMonoBehaviour<StageItemSuperMushrooms>.Instance.Process(player);
                    if (isAI) player.UnitModel.Unit.unitAI.StartMoveWait();
                    break;
                case BattleItemType.SuperStar:
                    PhotonSingletonMonoBehaviour<StageItemSuperStar>.Instance.Process(player);
                    if (isAI) player.UnitModel.Unit.unitAI.StartMoveWait();
                    break;
                case BattleItemType.StealthTransparency:
                    PhotonSingletonMonoBehaviour<StageItemStealthTransparency>.Instance.Process(player);
                    if (isAI) player.UnitModel.Unit.unitAI.StartMoveWait();
                    break;
                case BattleItemType.Skill:
                    PhotonSingletonMonoBehaviour<StageItemSkillCoolTime>.Instance.Process(player);
                    if (isAI) player.UnitModel.Unit.unitAI.StartMoveWait();
                    break;
                case BattleItemType.FakeItemBox:
                    PhotonSingletonMonoBehaviour<StageItemFakeItemBox>.Instance.Process(player);
                    if (isAI) player.UnitModel.Unit.unitAI.StartMoveWait();
                    break;
                case BattleItemType.Lightning:
                    PhotonSingletonMonoBehaviour<StageItemLightning>.Instance.Process(player);
                    if (isAI) player.UnitModel.Unit.unitAI.StartMoveWait();
                    break;
                // Warp and InfiniteJump, unlike the cases above, leave AI movement running.
                case BattleItemType.Warp:
                    PhotonSingletonMonoBehaviour<StageItemWarp>.Instance.Process(player);
                    break;
                case BattleItemType.InfiniteJump:
                    PhotonSingletonMonoBehaviour<StageItemInfiniteJump>.Instance.Process(player);
                    break;
                case BattleItemType.None:
                    break;
            }

            // Buffered so clients that join later also see the slot emptied; even None reaches
            // here.
            photonView.RPC("ResetHaveItemSync", PhotonTargets.AllBuffered, player.UserId);
        }

        [UsedImplicitly]
        [PunRPC]
        public void ResetHaveItemSync(int userId)
        {
            var player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);
            player.Item.Clear();
        }

        //itemtype取得
        public BattleItemType LotteryItem(PlayerModel player)
        {
            var boxType = GetBoxType(player.TeamPoint.AllyTeamPoint, player.TeamPoint.OpponentTeamPoint,
                                     player.Rank.Ranking);
            return GetLotteryItem(boxType);
        }

        // アイテムの抽選テーブルを決定
        StageItemRandomLot.EnumTeamPointTable GetBoxType(int myTeamPoint, int enemyTeamPoint, int myRank)
        {
            // The first match wins: the two lead thresholds give columns 0 and 1, the two trailing
            // thresholds columns 3 and 4, anything else column 2. With distances 10, 5, -10 and
            // -5, a 7-point lead gives column 1, a 12-point deficit column 3, a 7-point deficit
            // column 4 and a tie column 2.
            if (myTeamPoint >= enemyTeamPoint + PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.iListTeamPointDistance[0])
            {
                // Rank is 1-based: rank 1 reads row 0.
                return PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.enumListTeamPointTable[myRank - 1][0];
            }
            else if (myTeamPoint >= enemyTeamPoint + PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.iListTeamPointDistance[1])
            {
                return PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.enumListTeamPointTable[myRank - 1][1];
            }
            else if (myTeamPoint <= enemyTeamPoint + PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.iListTeamPointDistance[2])
            {
                return PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.enumListTeamPointTable[myRank - 1][3];
            }
            else if (myTeamPoint <= enemyTeamPoint + PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.iListTeamPointDistance[3])
            {
                return PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.enumListTeamPointTable[myRank - 1][4];
            }
            else
            {
                return PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.enumListTeamPointTable[myRank - 1][2];
            }
        }

        // アイテムの抽選
        private BattleItemType GetLotteryItem(StageItemRandomLot.EnumTeamPointTable boxType)
        {
            // 戦績情報からアイテムの抽選テーブルを取得
            int iRand;
            int iNum = 0;
            var itemType = BattleItemType.HeartHalf;
            // Tables A to E map to weight columns 0 to 4; any other value keeps column 0.
            if (boxType == StageItemRandomLot.EnumTeamPointTable.A)
            {
                iNum = 0;
            }
            else if (boxType == StageItemRandomLot.EnumTeamPointTable.B)
            {
                iNum = 1;
            }
            else if (boxType == StageItemRandomLot.EnumTeamPointTable.C)
            {
                iNum = 2;
            }
            else if (boxType == StageItemRandomLot.EnumTeamPointTable.D)
            {
                iNum = 3;
            }
            else if (boxType == StageItemRandomLot.EnumTeamPointTable.E)
            {
                iNum = 4;
            }

            // Battle format overrides the score-based column: Colosseum uses 2 and Solo 1.
            if (PhotonSingletonMonoBehaviour<BattleController>.Instance.Format == BattleFormat.Colosseum)
            {
                iNum = 2;
            }
            else if (PhotonSingletonMonoBehaviour<BattleController>.Instance.Format == BattleFormat.Solo)
            {
                iNum = 1;
            }

            // 確率の母数算出
            int iSum = 0;
            // Each row holds one item's weights and iNum picks the column; the column total bounds
            // the draw.
            for (int i = 0, iLen = PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.fListTeamPointTable.Count; i < iLen; i++)
            {
                iSum += PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.fListTeamPointTable[i][iNum];
            }

            // If every weight in the column is 0, Random.Range(0, 0) returns 0, no row is reached
            // and HeartHalf is returned.
            iRand = Random.Range(0, iSum);

            // アイテム決定
            int iSum2 = 0;
            // The first row whose running total exceeds iRand wins: with weights 30 and 10 in rows
            // 0 and 1 and iRand 35, row 0 reaches 30 and row 1 reaches 40, so HeartAll is chosen.
            // Zero-weight rows never raise the total and can't be picked.
            for (int i = 0, iLen = PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.fListTeamPointTable.Count; i < iLen; i++)
            {
                iSum2 += PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.fListTeamPointTable[i][iNum];
                if (iRand < iSum2)
                {
                    if (iRand < iSum2)
                    {
                        if (i == 0)
                        {
                            itemType = BattleItemType.HeartHalf;
                        }
                        else if (i == 1)
                        {
                            itemType = BattleItemType.HeartAll;
                        }
                        else if (i == 2)
                        {
                            itemType = BattleItemType.StealthTransparency;
                        }
                        else if (i == 3)
                        {
                            itemType = BattleItemType.SuperStar;
                        }
                        else if (i == 4)
                        {
                            itemType = BattleItemType.SuperMushrooms;
                        }
                        else if (i == 5)
                        {
                            itemType = BattleItemType.Skill;
                        }
                        else if (i == 6)
                        {
                            itemType = BattleItemType.FakeItemBox;
                        }
                        else if (i == 7)
                        {
                            itemType = BattleItemType.Lightning;
                        }
                        else if (i == 8)
                        {
                            itemType = BattleItemType.Warp;
                        }
                        else if (i == 9)
                        {
                            itemType = BattleItemType.InfiniteJump;
                        }
                        else
                        {
                            // Rows past index 9 name no item; once one is reached, every later row
                            // also passes and continues, so the result stays HeartHalf.
                            continue;
                        }

                        break;
                    }
                }
            }

            return itemType;
        }


        /// <summary>
        /// Returns the GameObjects of in-range points currently shown, in a new list each call.
        /// </summary>
        public List<GameObject> GetViewItemList()
        {
            var viewItemBoxList = new List<GameObject>();
            for (int i = 0, iLen = stageViewItemList.Count; i < iLen; i++)
            {
                if (stageViewItemList[i].isView)
                {
                    viewItemBoxList.Add(stageViewItemList[i].gameObject);
                }
            }
            return viewItemBoxList;
        }

        /// <summary>
        /// Sends buffered RPCs to all clients through the stealth and super star singletons' own
        /// photonViews.
        /// </summary>
        public void StartLoadOffRpc()
        {
            PhotonSingletonMonoBehaviour<StageItemStealthTransparency>.Instance.photonView.RPC(
                "StartLoadOffStealth",
                PhotonTargets.AllBuffered);
            PhotonSingletonMonoBehaviour<StageItemSuperStar>.Instance.photonView.RPC(
                "StartLoadOffSuperStar",
                PhotonTargets.AllBuffered);
        }
    }
}
