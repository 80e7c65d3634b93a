/*
 * Wraps the matching and battle-result server endpoints as static calls. Each method fills a
 * request object from its arguments, posts it through AppMsgPackDataApi.Post to one of the path
 * constants, and hands the typed response to the caller's callback. No state is kept between
 * calls; the only shared data are the readonly endpoint paths, and GET_BATTLE_USER_DATA is built
 * once from BASE_URL as "/api/battle_stage/get_battle_user_data". Only EntryGroupMatching and
 * PublishRoomNo pass their own error handler, which logs the error and throws a
 * MatchingFailedException.
 */
using System;
using UnityEngine;
using Ralvizo;
using Debug = UnityEngine.Debug;

/// <summary>
/// マッチング処理
/// </summary>
public class GroupMatchingService : MonoBehaviour
{
    /// <summary> マッチング条件取得API URL</summary>
    private static readonly string GET_MATCHING_PARAMETERS = "/api/player_division/get_matching_parameter";

    /// <summary> マッチングのルーム番号を発行するAPI URL</summary>
    private static readonly string PUBLISH_ROOM_NO = "/api/group_matching/publish_room_no";

    /// <summary> マッチングのルーム番号を無効にするAPI URL</summary>
    private static readonly string INVALIDATE_ROOM_NO = "/api/group_matching/invalidate_room_no";

    /// <summary> マッチングのルーム番号を取得するAPI URL</summary>
    private static readonly string GET_ROOM_NO = "/api/group_matching/get_room_no";

    /// <summary> ルームにエントリーするAPI URL</summary>
    private static readonly string ENTRY_GROUP_MATCH = "/api/group_matching/entry_group_match";

    /// <summary> LINE招待URLを取得するAPI URL</summary>
    private static readonly string GET_LINE_INVITE_URL = "/api/group_matching/get_line_invite_url";

    /// <summary> バトルステージAPI共通URL </summary>
    private static readonly string BASE_URL = "/api/battle_stage";
    /// <summary> バトル結果.情報を取得するAPI </summary>
    private static readonly string GET_BATTLE_USER_DATA = string.Concat(BASE_URL, "/get_battle_user_data");
    
    /// <summary>
    /// マッチング条件を取得する。
    /// </summary>
    /// <param name="battleFormat"> バトル形式 </param>
    /// <param name="callback"> 成功時のコールバック </param>
    public static void GetMatchingParameters(BattleFormat battleFormat, Action<MatchingParameterRes> callback)
    {
        // 通信データ作成処理
        var req = new GroupMatchingReq()
        {
            battleFormat = battleFormat
        };

        // 成功時に呼ばれる
        Action<MatchingParameterRes> success = (res) =>
        {
            // 成功時のコールバックを呼ぶ
            callback(res);
        };


        // サーバーAPIへ通信する時の処理
        AppMsgPackDataApi.Post(GET_MATCHING_PARAMETERS, req, success);
    }
    /// <summary>
    /// マッチング条件を取得する。
    /// </summary>
    /// <param name="battleFormat"> バトル形式 </param>
    /// <param name="playerSkill"> プレイヤーランク </param>
    /// <param name="callback"> 成功時のコールバック </param>
    public static void GetMatchingParameters(BattleFormat battleFormat, int playerSkill, Action<MatchingParameterRes> callback)
    {
        // 通信データ作成処理
        var req = new GroupMatchingReq()
        {
            battleFormat = battleFormat,
            playerSkill = playerSkill
        };

        // 成功時に呼ばれる
        Action<MatchingParameterRes> success = (res) =>
        {
            // 成功時のコールバックを呼ぶ
            callback(res);
        };


        // サーバーAPIへ通信する時の処理
        AppMsgPackDataApi.Post(GET_MATCHING_PARAMETERS, req, success);
    }
    /// <summary>
    /// マッチング条件を取得する。
    /// </summary>
    /// <param name="battleFormat"> バトル形式 </param>
    /// <param name="playerSkill"> プレイヤーランク </param>
    /// <param name="callback"> 成功時のコールバック </param>
    public static void GetMatchingParameters(BattleFormat battleFormat, int playerSkill, BattleRuleType battleRuleType, bool isGuideBattle, Action<MatchingParameterRes> callback)
    {
        // 通信データ作成処理
        var req = new GroupMatchingReq()
        {
            battleFormat = battleFormat,
            playerSkill = playerSkill,
            battleRuleType = battleRuleType,
            isGuideBattle = isGuideBattle
        };

        // 成功時に呼ばれる
        Action<MatchingParameterRes> success = (res) =>
        {
            // 成功時のコールバックを呼ぶ
            callback(res);
        };


        // サーバーAPIへ通信する時の処理
        AppMsgPackDataApi.Post(GET_MATCHING_PARAMETERS, req, success);
    }

    /// <summary>
    /// ルームにエントリーする。
    /// </summary>
    /// <param name="roomName">ルーム名</param>
    /// <param name="playerSkill">プレイヤーの技量値</param>
    /// <param name="callback">成功時のコールバック</param>
    public static void EntryGroupMatching(string roomName, int playerSkill, Action<GroupMatchingRes> callback)
    {
        // The room name is sent in the ownRoomNo field together with the skill value. battleFormat
        // is not set here, so it is sent with whatever default GroupMatchingReq gives it.
        var req = new GroupMatchingReq()
        {
            ownRoomNo = roomName,
            playerSkill = playerSkill,
        };

        // 成功時に呼ばれる
        Action<GroupMatchingRes> success = (res) =>
        {
            // 成功時のコールバックを呼ぶ
            callback(res);
        };

        // エラー時のデフォルト処理
        Action<AppResErrorContainer> defaultErrorCallback = (res) =>
        {
            // The error container is written to the Unity log before throwing, so the server's
            // error details are kept even though the exception message below is fixed text.
            Debug.LogError(res.ToString());
            // The exception is raised inside the error callback. It therefore surfaces wherever
            // AppMsgPackDataApi invokes that handler, and the caller's success callback is not
            // reached for this request.
            throw Ralvizo.MatchingFailedException.New("パーティマッチにエントリー失敗しました。。");
        };

        // The four-argument overload of Post is used here so that a failed entry goes to the
        // handler above rather than to the three-argument form used by the plain lookups.
        AppMsgPackDataApi.Post(ENTRY_GROUP_MATCH, req, success, defaultErrorCallback);
    }

    /// <summary>
    /// ルーム番号を発行する
    /// </summary>
    /// <param name="battleFormat">対戦フォーマット</param>
    /// <param name="stageId">ステージID</param>
    /// <param name="ruleId">ルールID</param>
    /// <param name="callback">コールバック</param>
    public static void PublishRoomNo(BattleFormat battleFormat, int stageId, int ruleId, Action<BattleRoomNoRes> callback)
    {
        // No roomNo is set, since this request asks the server to issue one for the given format,
        // stage and rule. stageId and ruleId are passed through unchecked.
        var req = new BattleRoomNoReq()
        {
            battleFormat = battleFormat,
            stageId = stageId,
            ruleId = ruleId,
        };

        // The wrapper adds nothing beyond forwarding. If callback is null, the call only fails
        // when a success response arrives, not when PublishRoomNo is called.
        Action<BattleRoomNoRes> success = (res) =>
        {
            callback(res);
        };


        // Failure to issue a room number is handled like a failed entry: the error is logged and a
        // MatchingFailedException is thrown from inside this handler.
        Action<AppResErrorContainer> defaultErrorCallback = (res) =>
        {
            Debug.LogError(res.ToString());
            throw Ralvizo.MatchingFailedException.New("ルーム番号が発番できません。");
        };

        // This goes to the same Post overload as EntryGroupMatching, with the room-number request
        // and response types.
        AppMsgPackDataApi.Post(PUBLISH_ROOM_NO, req, success, defaultErrorCallback);
    }

    /// <summary>
    /// ルーム番号を無効にする
    /// </summary>
    /// <param name="roomNo"></param>
    /// <param name="callback"></param>
    public static void InvalidateRoomNo(string roomNo, Action<BattleRoomNoRes> callback)
    {
        // Only roomNo is filled; battleFormat, stageId and ruleId keep their request defaults, so
        // the server is given just the number to invalidate.
        var req = new BattleRoomNoReq()
        {
            roomNo = roomNo,
        };

        Action<BattleRoomNoRes> success = (res) =>
        {
            callback(res);
        };

        // No error handler is passed, so failures follow the three-argument Post behaviour rather
        // than throwing MatchingFailedException.
        AppMsgPackDataApi.Post(INVALIDATE_ROOM_NO, req, success);
    }

    /// <summary>
    /// ルーム番号情報を取得
    /// </summary>
    /// <param name="roomNo">ルーム番号</param>
    /// <param name="callback">コールバック</param>
    public static void GetRoomNo(string roomNo, Action<BattleRoomNoRes> callback)
    {
        // This builds the same request shape as InvalidateRoomNo and differs only in the endpoint
        // it is posted to.
        var req = new BattleRoomNoReq()
        {
            roomNo = roomNo,
        };

        Action<BattleRoomNoRes> success = (res) =>
        {
            callback(res);
        };

        // The lookup and invalidation calls share BattleRoomNoReq and BattleRoomNoRes. A room
        // number taken from one can be passed straight to the other.
        AppMsgPackDataApi.Post(GET_ROOM_NO, req, success);
    }

    /// <summary>
    /// バトル結果 戦績情報、その他情報を取得
    /// </summary>
    /// <param name="battleDataId">バトルID</param>
    /// <param name="callBack">コールバック</param>
    public static void GetBattleUserData( int battleDataId , Action<BattleUserDataSelectRes> callBack )
    {
        // The battle is identified only by battleDataId; the request carries no player or room
        // fields.
        var req = new BattleUserDataSelectReq()
        {
            battleDataId = battleDataId
        };

        // Unlike the methods above, the caller's callBack is passed to Post directly, with no
        // forwarding lambda in between.
        AppMsgPackDataApi.Post( GET_BATTLE_USER_DATA , req , callBack );
    }

    /// <summary>
    /// LINE協力要請招待URLを取得
    /// </summary>
    /// <param name="battleFormat"></param>
    /// <param name="stageName"></param>
    /// <param name="roomName"></param>
    /// <param name="callBack"></param>
    public static void GetLineInviteUrl(BattleFormat battleFormat, string stageName, string roomName, Action<LineInviteUrlRes> callBack)
    {
        // The format, stage name and room name are copied into the request unchanged. No empty or
        // null check is made on the two strings.
        var req = new LineInviteUrlReq()
        {
            battleFormat = battleFormat,
            stageName = stageName,
            roomName = roomName,
        };

        // The LineInviteUrlRes is handed straight to callBack, and any failure follows the
        // three-argument Post behaviour.
        AppMsgPackDataApi.Post(GET_LINE_INVITE_URL, req, callBack);
    }
}
