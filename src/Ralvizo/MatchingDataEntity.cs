using UnityEngine;
using Ralvizo;
using Lorroren;

namespace Ralvizo
{
    /// <summary>
    /// マッチング情報
    /// </summary>
    static public class MatchingDataEntity
    {
        /// <summary>
        /// Every member here is static, so values persist across pages until overwritten; each
        /// matching flow reads whatever the last writer left.
        /// </summary>
        static public PartyMatchingStatus partyMatchingStatus;

        /// <summary>
        /// オンラインイベントMSTエンティティ
        /// </summary>
        static public BattleTopEntity.BattleTopOnlineDataEntity battleScheduleDataEntity { get; set; }

        /// <summary>
        /// ソロクエストMSTエンティティ
        /// </summary>
        static public BattleTopEntity.BattlePrivateSelectStageEntity battlePrivateSelectStageEntity { get; set; }

        /// <summary>
        /// ソロクエスト一覧データエンティティ
        /// </summary>
        static public BattleTopEntity.BattleSoloMstEntity battleSoloMstEntity { get; set; }

        /// <summary>
        /// マッチングの種別
        /// </summary>
        static public int matchType { get; set; }

        /// <summary>
        /// 行動力
        /// </summary>
        static public int cost { get; set; }

        /// <summary>
        /// デッキエンティティ
        /// </summary>
        static public UnitDeckActiveRecord unitDeckActiveRecord { get; set; }

        /// <summary>
        /// ユニットマスターエンティティ(フレンド用）
        /// </summary>
        static public UnitMstRecord unitMstRecord { get; set; }

        /// <summary>
        /// ユニット所持エンティティ(フレンド用）
        /// </summary>
        static public UserUnitDataRecord userUnitDataRecord { get; set; }

        /// <summary>
        /// ユニットマスターID
        /// </summary>
        static public int UnitMstId { get; set; }

        /// <summary>
        /// スキル値
        /// </summary>
        static public int playerSkill { get; set; }

        /// <summary>
        /// ディビジョン
        /// </summary>
        static public string playerDivision { get; set; }

        /// <summary>
        /// 最大リトライ回数
        /// </summary>
        static public int maxRetryCount { get; set; }

        /// <summary>
        /// マッチングロビー名
        /// </summary>
        static public string lobbyName { get; set; }

        /// <summary>
        /// マッチング部屋名
        /// </summary>
        static public string roomName { get; set; }

        /// <summary>
        /// ルームのオーナー（ロビーIDの搾取用）
        /// </summary>
        static public int roomOwner { get; set; }

        /// <summary>
        /// プライベート生成前に参加していた部屋の名前
        /// 参加キャンセル・参加失敗した際に必要になるため保持しておく
        /// </summary>
        static public string previousRoomName { get; set; }

        /// <summary>
        /// マッチング失敗エラーコード
        /// </summary>
        static public int errorCode { get; set; }

        /// <summary>
        /// 最大プレイ人数
        /// </summary>
        static public int maxPlayers { get; set; }

        /// <summary>
        /// 時間制限
        /// </summary>
        static public int timeLimit { get; set; }

        /// <summary>
        /// クイックマッチへの公開時間制限
        /// </summary>
        static public int openToQuickMatchTimeLimit { get; set; }

        /// <summary>
        /// ステージID
        /// </summary>
        static public int stageId { get; set; }

        /// <summary>
        /// ルールID
        /// </summary>
        static public int ruleId { get; set; }

        /// <summary>
        /// マッチングタイムアウト
        /// </summary>
        static public int matchingTimeout { get; set; }

        /// <summary>
        /// マッチングルームの更新間隔
        /// </summary>
        static public int baseRtt { get; set; }

        /// <summary>
        /// マッチングPING値の上限
        /// </summary>
        static public int matchingTimeLag { get; set; }

        /// <summary>
        /// マッチング失敗by同卓処理
        /// </summary>
        static public bool groupMatchingFailed { get; set; }

        /// <summary>
        /// ステージ種類を保持する
        /// </summary>
        static public PreBattleDefine.Stage StageType { get; set; }

        /// <summary>
        /// ステージ種類を文字列で保存
        /// </summary>
        static public string StageName { get; set; }

        /// <summary>
        /// ルール種類を保持する
        /// </summary>
        static public BattleRuleType RuleType { get; set; }

        /// <summary>
        /// ルール種類を文字列で保存
        /// </summary>
        static public string RuleName { get; set; }

        /// <summary>
        /// 経由チャネルを保存
        /// </summary>
        static public InflowChannel inflowChannel { get; set; }

        /// <summary>
        /// ロビー名をクリアする
        /// </summary>
        static public void ClearRoomName()
        {
            // Sets an empty string rather than null, so readers can compare the value without a
            // null check.
            roomName = string.Empty;
        }
    }
}
