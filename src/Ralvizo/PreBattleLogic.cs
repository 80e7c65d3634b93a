/*
 * Static helpers for the screens before a battle. GetBattleDataEntity runs two BattleEntryLogic
 * coroutines in turn on the caller's MonoBehaviour, and the second receives
 * BattleDataEntity.BattleData once the first has finished. The transition methods destroy
 * networked objects when this client is master, then leave or join a private room or switch
 * straight to the distance test page. The rest build placeholder unit stats, send a debug
 * battle-data request for every player in the room, and filter the unit master list for debug
 * selection.
 */
using Lorroren.Common;
using ValbeTec;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    public static class PreBattleLogic
    {
        #region Controller
        /// <summary>
        /// バトル前処理
        /// </summary>
        public static IEnumerator GetBattleDataEntity(MonoBehaviour monoBehaviour)
        {
            // ナビ機能を利用してユーザー情報を取得
            yield return monoBehaviour.StartCoroutine(
                BattleEntryLogic.SetBattleData(() => { return; }));

            // ユニットエージェントのマスターデータをDLして格納処理
            yield return monoBehaviour.StartCoroutine(
                BattleEntryLogic.SetBattleMstFromServer(BattleDataEntity.BattleData, () => { return; }));
        }

        /// <summary>
        /// 疑似戦闘前ページロジック
        /// ・マスターが抜ける（エラー起こす）
        /// ・プライベートなロビーから抜けて、トップページに戻る処理
        /// </summary>
        public static void TransitionBackPage()
        {
            // 部屋が存在していたら破棄（マスターが抜けても部屋の存在は残るので（ロビが通れる扉が残ってしまう）
            if (PhotonNetwork.isMasterClient)
            {
                // Photon lets only the master client call DestroyAll, which removes the room's
                // networked objects. Other clients go straight on to leaving.
                PhotonNetwork.DestroyAll();
            }

            // 通常PhysicalコネクションはPhotonの機能を使ってるが、プライベートルームは別処理をしてるので個別に通信を切る
            RalvizoSingletonMonoBehaviour<PrivateMatchLogic>.Instance.LeaveRoom(()=>{
                // ページ遷移
                SingletonGameObjectComponent<PageSwitcher>.Instance.BackPage();
            });
        }

        /// <summary>
        /// 疑似戦闘前
        /// ・プライベートロビーに入るとルーム一覧を見れる部屋名一致ルームに入室する処理
        /// </summary>
        /// <param name="roomName"></param>
        public static void TransitionUnitSelectScene(string roomName)
        {
            // 部屋が存在していたら破棄（マスターが抜けても部屋の存在は残るので（ロビが通れる扉が残ってしまう）
            if (PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.DestroyAll();
            }

            // Runs once the join has completed. With the message queue stopped first, incoming
            // Photon messages are held rather than dispatched during the page switch, until the
            // flag is set true again.
            Action callback = () =>
            {
                PhotonNetwork.isMessageQueueRunning = false;
                SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                    PreBattleDefine.PRE_UNIT_SELECT_PAGE);
            };

            // 第二引数にPhoronのジョインルーム通信が完了した時の処理を対応表にして渡す
            RalvizoSingletonMonoBehaviour<PrivateMatchLogic>.Instance.JoinRoom(roomName, callback);
        }

        /// <summary>
        /// 疑似戦闘前ページロジック
        /// ・距離テスト用シーンに切り替え
        /// </summary>
        public static void TransitionDistanceScene()
        {
            // 部屋が存在していたら破棄（マスターが抜けても部屋の存在は残るので（ロビが通れる扉が残ってしまう）
            if (PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.DestroyAll();
            }

            PhotonNetwork.isMessageQueueRunning = false;
            // Opens the page named after the enum member, "GvGTest_Distance", passing
            // BattleMain.TOP_PAGE and null, with the full-screen loading effect.
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                PreBattleDefine.Stage.GvGTest_Distance.ToString(), BattleMain.TOP_PAGE, null, LoadingWindow.LoadEffectType.FullScreenLoading);
        }
        #endregion

        #region View

        /// <summary>
        /// 仮のユニット知識を取得する
        /// </summary>
        /// <returns></returns>
        public static BattleUserUnitDataRecord GetDummyUnitData()
        {
            // 仮のデータを格納する
            // マスタデータの値が怪しいので
            BattleUserUnitDataRecord dummyRecord = new BattleUserUnitDataRecord();
            // Fixed placeholder stats. CreateBattleDataForDebug takes only breaks,
            // elementCorrection and bounce from this record; the rest come from the unit master or
            // are zero.
            dummyRecord.unitSize = 1;
            dummyRecord.element = 1;
            dummyRecord.hp = 7400;
            dummyRecord.power = 390;
            dummyRecord.attack = 190;
            dummyRecord.breaks = 100;
            dummyRecord.jump = 140;
            dummyRecord.elementCorrection = 1f;
            dummyRecord.bounce = 1f;

            return dummyRecord;
        }
        /// <summary>
        /// BattleDataテーブルを作る
        /// </summary>
        public static void CreateBattleDataForDebug(Action<int> callback)
        {
            // Parallel lists: entry i of playerList and entry i of unitList describe the same
            // player, and BattleService receives both.
            List<PhotonPlayerContext> playerList = new List<PhotonPlayerContext>();
            List<BattleUserUnitDataRecord> unitList = new List<BattleUserUnitDataRecord>();
            for (int i = 0; i < PhotonNetwork.room.playerCount; i++)
            {
                PhotonPlayerContext player = new PhotonPlayerContext(PhotonNetwork.playerList[i]);
                BattleUserUnitDataRecord recordUnit = new BattleUserUnitDataRecord();
                BattleUserUnitDataRecord dummy = GetDummyUnitData();
                // Skill id, size, element, HP and jump type come from the master record of the
                // unit the player chose.
                UnitMstRecord userUnitMst = BattleDataEntity.GetUnitMstById(player.UnitMstId);

                // プレイヤー基本情報
                recordUnit.userId                         = player.UserId;           // ユーザーID
                recordUnit.userUnitDataId                 = player.UnitMstId;        // メインユニットデータマスタID
                recordUnit.userSubUnitDataId1             = 0;                       // サブユニットデータID1
                recordUnit.userSubUnitDataId2             = 0;                       // サブユニットデータID2

                // プレイヤーユニット情報
                recordUnit.unitMstId                      = player.UnitMstId;        // ユニットマスタID
                recordUnit.skillMstId                     = userUnitMst.unitSkillMstId;     // スキルマスタID
                recordUnit.skillLevel                     = 1;                       // スキルレベル
                recordUnit.unitSize                       = userUnitMst.size;  // 大きさ
                recordUnit.element                        = userUnitMst.element;     // 属性
                recordUnit.hp                             = userUnitMst.maxHp;       // HP
                // Power, attack, defense and both sub-unit ids are sent as 0, so these debug units
                // are shaped by master and placeholder values alone.
                recordUnit.power                          = 0;                       // 攻撃威力
                recordUnit.attack                         = 0;                       // 物理攻撃補正値
                recordUnit.defense                        = 0;                       // 被物理ダメージ減
                recordUnit.breaks                         = dummy.breaks;            // 防御貫通 ブレイク率
                recordUnit.jump                           = userUnitMst.jumpType;    // ジャンプ力タイプ
                recordUnit.elementCorrection              = dummy.elementCorrection; // 被属性ダメージ補正値
                recordUnit.bounce                         = dummy.bounce;            // 反発力

                playerList.Add(player);
                unitList.Add(recordUnit);
            }

            Debug.Log("PhotonRoomContext : " + PhotonRoomContext.RuleType);

            BattleService.CreateBattleDataForDebug(
                PhotonNetwork.lobby.Name,
                PhotonNetwork.room.name,
                PhotonRoomContext.StageType,
                PhotonRoomContext.RuleType,
                playerList,
                unitList,
                (res) =>
                {
                    // The caller receives only the battleDataId from the service response.
                    callback(res.battleDataId);
                });
        }

        /// <summary>
        /// ユニットマスターリストを取り出す
        /// </summary>
        /// <param name="unitMstList"></param>
        /// <returns></returns>
        public static List<UnitMstRecord> GetDebugUnitMstList(List<UnitMstRecord> unitMstList)
        {
            // Keeps records whose unitMstId is at least 10000000 and groups them by unitUniqueId.
            // It then drops the groups listed below and returns one record for each remaining
            // group.
            List<UnitMstRecord> retList = new List<UnitMstRecord>();
            // unitUniqueId values whose groups are left out of the result.
            int[] wholes = { 0, 100001, 100005, 100008, 100011, 200006, 300004, 300011, 300015 };

            // ユニークユニットを除いて,uniqueId でグループ化
            var units = unitMstList
                .Where(record => record.unitMstId >= 10000000)
                .GroupBy(record => record.unitUniqueId);

            // Groups keep the order in which each unitUniqueId first appears, so the result
            // follows the input list's order.
            foreach (var unit in units)
            {
                // 除外対象だったら continue;
                if (wholes.Contains(unit.Key))
                {
                    continue;
                }

                // Each group keeps its highest unitMstId: ids 10000101 and 10000102 sharing a
                // unique id yield the 10000102 record. Groups are never empty, so FirstOrDefault
                // always returns a record here.
                var record = unit
                    .OrderByDescending(rec => rec.unitMstId)
                    .FirstOrDefault();
                retList.Add(record);
            }

            return retList;

        }
        #endregion
    }
}
