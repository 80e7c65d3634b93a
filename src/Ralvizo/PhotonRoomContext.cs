/*
 * Exposes shared match-room state kept in Photon room custom properties, keyed by the names of
 * IndexRoom members. Most getters check ContainsKey first and fall back to a fixed default when
 * the client is outside a room or the key is unset, then cast the stored object through GetValue.
 * Setters build a Photon Hashtable with add and push it through setCustomProperties, which does
 * nothing outside a room. Counters and user-ID lists are read, changed locally and written back
 * whole. Several operations act only on the master client, and readiness checks count entries in
 * PhotonNetwork.playerList through PhotonPlayerContext against the room's player count.
 */
#define ENABLE_VALBETEC
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ralvizo {

/// <summary>
/// ルームステータス
/// </summary>
public static class PhotonRoomContext  {
	/// <summary>ルーム名</summary>
	public static string RoomName { 
		get {
			return PhotonNetwork.room.name;
		}
	}
	/// <summary>ALLプレイヤーがスタートボタンを押下したかどうか</summary>
	public static bool HasPressedStartAllPlayer { 
		get {
			// Uses >= so the flag stays true once the counter reaches or passes the headcount,
			// e.g. 4 presses recorded and playerCount 3 after someone leaves gives true.
			return PlayerNumPressedStartButton >= PhotonNetwork.room.playerCount;
		}
	}

	/// <summary>ALLプレイヤーがAPI通信を完了したかどうか</summary>
	public static bool HasApiFinishedAllPlayer { 
		get {
			// An unset counter reads as 0, so with 2 players in the room this stays false until
			// two increments have been written.
			return PlayerNumFinishedApi >= PhotonNetwork.room.playerCount;
		}
	}
	/// <summary>今から出るプレイヤーキャラのスキル</summary>
	public static string PlayerSkill {
		get {
			if (ContainsKey(IndexRoom.C0)) {
				return GetValue<string>(IndexRoom.C0);
			}
			// Fallback skill name used when C0 is unset or the client is not in a room.
			return "A";
		}
	}
	/// <summary>チーム対戦IDを取得する。</summary>
	public static int BattleMstId {
		get {
			if (ContainsKey(IndexRoom.BattleMstId)) {
				return GetValue<int>(IndexRoom.BattleMstId);
			}
			return 0;
		}
	}
	/// <summary>今から出るステージ種類を取得する。</summary>
	public static PreBattleDefine.Stage StageType {
		get {
			if (ContainsKey(IndexRoom.StageType)) {
				return GetValue<PreBattleDefine.Stage>(IndexRoom.StageType);
			}
			return PreBattleDefine.Stage.GvGTest;
		}
	}
	/// <summary>今から出るステージID。</summary>
	public static int StageMstId {
		get {
			if (ContainsKey(IndexRoom.StageMstId)) {
				return GetValue<int>(IndexRoom.StageMstId);
			}
			return 0;
		}
	}
	/// <summary>今から出るステージ名。</summary>
	public static string StageName {
		get {
			if (ContainsKey(IndexRoom.StageName)) {
				return GetValue<string>(IndexRoom.StageName);
			}
			return string.Empty;
		}
	}
	/// <summary>今から出るルール種類。</summary>
	public static BattleRuleType RuleType {
		get {
			if (ContainsKey(IndexRoom.RuleType)) {
				return GetValue<BattleRuleType>(IndexRoom.RuleType);
			}
			return BattleRuleType.TeamBattle;
		}
	}
	/// <summary>ルームに入っているか。</summary>
	public static bool IsInRoom {
		get { return PhotonNetwork.inRoom; }
	}
	/// <summary>ステージ情報(StageMstId)がルームに入っているか。</summary>
	public static bool HasStageInfo {
		// Only StageMstId counts as stage info; SetStageAndRule writes it, while SetStage writes
		// StageType and StageName but not StageMstId.
		get { return ContainsKey(IndexRoom.StageMstId); }
	}
	/// <summary>今から出るルール名</summary>
	public static string RuleName {
		get {
			if (ContainsKey(IndexRoom.RuleName)) {
				return GetValue<string>(IndexRoom.RuleName);
			}
			return string.Empty;
		}
	}

	/// <summary> ルームオーナーのユーザーID </summary>
	public static int RoomOwnerUserId {
		get {
			if (ContainsKey(IndexRoom.RoomOwnerUserId)) {
				return GetValue<int>(IndexRoom.RoomOwnerUserId);
			}
			return 0;
		}
	}
	
	/// <summary>ステージスタートAPIを終えたプレイヤー数</summary>
	public static int PlayerNumFinishedApi {
		get {
			if (ContainsKey(IndexRoom.PlayerNumFinishedApi)) {
				return GetValue<int>(IndexRoom.PlayerNumFinishedApi);
			}
			return 0;
		}
	}

	/// <summary>入室中プレイヤーリスト</summary>
	public static List<EntryPlayerSync> EntryPlayerList {
		get {
			if (ContainsKey(IndexRoom.EntryPlayerList)) {
				return GetValue<List<EntryPlayerSync>>(IndexRoom.EntryPlayerList);
			}
			// When unset, a new empty list is returned; in every case, changes reach the room only
			// when a list is passed to SetEntryPlayerList, as SetCpu and TrimUnSelectedCpu do.
			return new List<EntryPlayerSync>();
		}
	}

	public static MatchingStatus Status {
		get {
			if (ContainsKey(IndexRoom.Status)) {
				return GetValue<MatchingStatus>(IndexRoom.Status);
			}
			return MatchingStatus.None;
		}
	}

	/// <summary> 戦闘結果更新が成功したかどうか </summary>
	public static int HasUpdatedBattleResult {
		// Holds the integer value of a BattleResultUpdateState as written by
		// SetHasUpdatedBattleResult, and 0 when unset.
		get {
			if (ContainsKey(IndexRoom.HasUpdatedBattleResult)) {
				return GetValue<int>(IndexRoom.HasUpdatedBattleResult);
			}
			return 0;
		}
	}
	/// <summary>このフラグで戦闘開始のフラグ管理をする。</summary>
	public static bool HasBattleStarted {
		get {
			// False when the key is unset or outside a room; true only when the stored flag is
			// true.
			return (ContainsKey(IndexRoom.HasBattleStarted) && GetValue<bool>(IndexRoom.HasBattleStarted)) ? true : false;
		}
	}
	/// <summary>カウントダウン開始前のロード時間を表示する。</summary>
	public static int RemainingTime {
		get {
			if (ContainsKey(IndexRoom.RemainingTime)) {
				return GetValue<int>(IndexRoom.RemainingTime);
			}
			return BattleCommonConst.DEFAULT_LIMIT_TIME;
		}
	}
	/// <summary>切断したユーザーIDのリスト</summary>
	public static List<int> DisconnectPlayerList {
		get {
			if (ContainsKey(IndexRoom.DisconnectPlayerList)) {
				var list = new List<int>();
				// The room stores an int[], as written by AddDisconnectPlayer, and its elements
				// are copied into a new List that callers may change without affecting the room.
				list.AddRange(GetValue<int[]>(IndexRoom.DisconnectPlayerList));
				return list;
			}
			return new List<int>();
		}
	}
	/// <summary>再接続したユーザーIDのリスト</summary>
	public static List<int> ReconnectPlayerList {
		get {
			if (ContainsKey(IndexRoom.ReconnectPlayerList)) {
				var list = new List<int>();
				list.AddRange(GetValue<int[]>(IndexRoom.ReconnectPlayerList));
				return list;
			}
			return new List<int>();
		}
	}
	
	/// <summary> メモリ改竄したユーザーIDリスト </summary>
	public static List<int> MemoryFalsificationPlayerList {
		get {
			if (ContainsKey(IndexRoom.MemoryFalsificationPlayerList)) {
				var list = new List<int>();
				list.AddRange(GetValue<int[]>(IndexRoom.MemoryFalsificationPlayerList));
				return list;
			}
			return new List<int>();
		}
	}
	
	/// <summary>ステージ開始ボタンを押したプレイヤー数</summary>
	public static int PlayerNumPressedStartButton {
		get {
			if (ContainsKey(IndexRoom.PlayerNumPressedStartButton)) {
				return GetValue<int>(IndexRoom.PlayerNumPressedStartButton);
			}
			return 0;
		}
	}

	/// <summary>コンテナに指定のキーが入っているかどうか
	/// ルームに入っていなければfalseを返す。
	/// </summary>
	/// <returns><c>true</c>, if key was containsed, <c>false</c> otherwise.</returns>
	/// <param name="key">Key.</param>
	public static bool ContainsKey(IndexRoom key) {
		// The inRoom check runs first, so PhotonNetwork.room is not read outside a room; keys are
		// enum member names, e.g. IndexRoom.StageMstId becomes "StageMstId".
		return PhotonNetwork.inRoom && PhotonNetwork.room.customProperties.ContainsKey(key.ToString());
	}

	/// <summary>指定のキーが入っていればその値を返す</summary>
	/// <returns>The value.</returns>
	/// <param name="key">Key.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T GetValue<T>(IndexRoom key) {
		// No presence check here, so callers test ContainsKey first, and T must match the type
		// that was written, e.g. int for StageMstId and int[] for the user-ID lists.
		return (T)PhotonNetwork.room.customProperties[key.ToString()];
	}
		
	private static void add(ExitGames.Client.Photon.Hashtable table, IndexRoom key, object value) {
		// Uses Add rather than indexer assignment, so each key may appear at most once per table;
		// every setter starts from a new table.
		table.Add(key.ToString(), value);
	}

	private static void setCustomProperties(ExitGames.Client.Photon.Hashtable table) {
		// Outside a room the update is dropped without any error.
		if (PhotonNetwork.room != null) {
			PhotonNetwork.room.SetCustomProperties(table);
		}
	}

	/// <summary>情報をクリアしたい時に使える</summary>
	public static void Clear() {
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		// Sets every IndexRoom key to null in a single update; Photon removes room properties set
		// to null, so afterwards ContainsKey returns false and the getters return their defaults.
		foreach(IndexRoom value in Enum.GetValues(typeof(IndexRoom))) {
			add(table, value, null);
		}
		setCustomProperties(table);
	}
	
	/// <summary>ルームのカスタムプロパティのキー</summary>
	public enum IndexRoom {
		/// <summary>C0のスキル名</summary>
		C0,
		/// <summary>対人戦マスターID</summary>
		BattleMstId,
		/// <summary>ステージ種類</summary>
		StageType,
		/// <summary>ステージマスターID</summary>
		StageMstId,
		/// <summary>ステージ名</summary>
		StageName,
		/// <summary>ルール種類</summary>
		RuleType,
		/// <summary>ルール名</summary>
		RuleName,
		/// <summary>ステージ開始ボタンを押したユーザー数。</summary>
		PlayerNumPressedStartButton,
		/// <summary>ステージスタートAPIを終えたユーザー数</summary>
		PlayerNumFinishedApi,
		/// <summary>戦闘を開始したかどうか。</summary>
		HasBattleStarted,
		/// <summary>カウントダウン開始前のロード時間。</summary>
		RemainingTime,
		/// <summary> 戦闘結果更新が成功したかどうか。bool値にint値入れる。 </summary>
		HasUpdatedBattleResult,
		/// <summary>切断したユーザーIDのリスト</summary>
		DisconnectPlayerList,
		/// <summary>再接続したユーザーIDのリスト</summary>
		ReconnectPlayerList,
		/// <summary> メモリ改竄したユーザーIDリスト </summary>
		MemoryFalsificationPlayerList,
		/// <summary> 部屋の所有者 </summary>
		RoomOwnerUserId,
		/// <summary> 入室中のプレイヤーリスト </summary>
		EntryPlayerList,
		/// <summary> ルームステータス </summary>
		Status,
	}

	/// <summary>今から出るプレイヤーキャラのスキルをセットする。
	/// </summary>
	public static void SetPlayerSkill(string playerSkill) {
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		add(table, IndexRoom.C0, playerSkill);
		setCustomProperties(table);
	}

	/// <summary>今から出るステージ名をセットする。</summary>
	public static void SetStage(PreBattleDefine.Stage stage, string name)
	{
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		add(table, IndexRoom.StageType, stage);
		add(table, IndexRoom.StageName, name);
		setCustomProperties(table);
	}

	/// <summary>今から出るルール名をセットする。</summary>
	public static void SetRule(BattleRuleType rule, string name)
	{
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		add(table, IndexRoom.RuleType, rule);
		add(table, IndexRoom.RuleName, name);
		setCustomProperties(table);
	}

	/// <summary>今から出るバトルID、ステージ名、ルール名をまとめてセットする。</summary>
	public static void SetStageAndRule(int battleMstId, int stageMstId, string stageName, BattleRuleType rule, String ruleName)
	{
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		add(table, IndexRoom.BattleMstId, battleMstId);
		add(table, IndexRoom.StageMstId, stageMstId);
		add(table, IndexRoom.StageName, stageName);
		add(table, IndexRoom.RuleType, rule);
		add(table, IndexRoom.RuleName, ruleName);
		setCustomProperties(table);
	}
    /// <summary>ステージ開始ボタンを押したプレイヤー数を増やす。</summary>
	public static void IncrementPlayerNumPressedStartButton() {
		int count = PlayerNumPressedStartButton;
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		// Pre-increment writes the new value; an unset counter reads as 0, so the first call
		// writes 1 and a stored 2 becomes 3.
		add(table, IndexRoom.PlayerNumPressedStartButton, ++count);
		setCustomProperties(table);
	}

    /// <summary>ステージ開始ボタンを押したプレイヤー数を減らす</summary>
	public static void DecrementPlayerNumPressedStartButton() {
		int count = PlayerNumPressedStartButton;
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		// With the counter unset this writes -1, because the read falls back to 0.
		add(table, IndexRoom.PlayerNumPressedStartButton, --count);
		setCustomProperties(table);
	}
    /// <summary>ステージ開始APIを終えたプレイヤー数を増やす。</summary>
	public static void IncrementPlayerNumFinishedApi() {
		int num = PlayerNumFinishedApi;
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		// Same read-then-write pattern as the start-button counter: an unset value becomes 1.
		add(table, IndexRoom.PlayerNumFinishedApi, ++num);
		setCustomProperties(table);
	}

	/// <summary>入室しているプレイヤーを再設定</summary>
	public static void SetEntryPlayerList(List<EntryPlayerSync> list) {
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		add(table, IndexRoom.EntryPlayerList, list);
		setCustomProperties(table);
	}

	/// <summary>ルームステータスを指定</summary>
	public static void SetStatus(MatchingStatus status) { 
		// Only the master client writes the shared room status, but every client, master or not,
		// still records it locally through BattleDataEntity.
		if (PhotonNetwork.isMasterClient) {
			ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
			add(table, IndexRoom.Status, status);
			setCustomProperties(table);
		}
		BattleDataEntity.SetStatus(status);
	}

	/// <summary> 戦闘結果更新が成功したかどうか。bool値にint値入れる。 </summary>
	public static void SetHasUpdatedBattleResult(BattleResultUpdateState state) {  
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		// Stores the enum's integer value, which the HasUpdatedBattleResult getter reads back as
		// int.
		add(table, IndexRoom.HasUpdatedBattleResult, (int)state);
		setCustomProperties(table);
	}
    /// <summary>ルーム情報に戦闘開始フラグを立てる。</summary>
	public static void SetHasBattleStarted() {
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		add(table, IndexRoom.HasBattleStarted, true);
		setCustomProperties(table);
	}

    /// <summary>カウントダウン開始前のロード時間を見せる。</summary>
	public static void SetRemainingTime(int time) {
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		add(table, IndexRoom.RemainingTime, time);
		setCustomProperties(table);
	}
    /// <summary>切断ユーザー情報を追加する</summary>
	public static void AddDisconnectPlayer(int userId) {
		List<int> arrayList = DisconnectPlayerList;
		// A user ID already in the list is ignored and no update is sent, so repeated calls for
		// one user are harmless.
		if (arrayList.Contains(userId)) {
			return;
		}
		arrayList.Add(userId);
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		// Written back as int[], matching the cast used by the DisconnectPlayerList getter.
		add(table, IndexRoom.DisconnectPlayerList, arrayList.ToArray());
		setCustomProperties(table);
	}
    /// <summary>再接続したユーザー情報を追加する。</summary>
	public static void AddReconnectPlayer(int userId) {
		List<int> arrayList = ReconnectPlayerList;
		if (arrayList.Contains(userId)) {
			return;
		}
		arrayList.Add(userId);
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		add(table, IndexRoom.ReconnectPlayerList, arrayList.ToArray());
		setCustomProperties(table);
	}
	
	/// <summary> メモリ改竄したユーザー情報を追加する </summary>
	public static void AddMemoryFalsificationPlayer(int userId) {
		List<int> arrayList = MemoryFalsificationPlayerList;
		if (arrayList.Contains(userId)) {
			return;
		}
		arrayList.Add(userId);
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		add(table, IndexRoom.MemoryFalsificationPlayerList, arrayList.ToArray());
		setCustomProperties(table);
	}
	
	/// <summary>ルームオーナーを覚えておく。</summary>
	public static void SetRoomOwnerUserId(int userId) { 
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		add(table, IndexRoom.RoomOwnerUserId, userId);
		setCustomProperties(table);
	}
	
	/// <summary>ルーム内の全プレイヤーが準備完了かどうか
	/// </summary>
	public static bool IsAllPlayerReadyToTeamSelect() {     
		int num = 0;
		// Counts only non-CPU players flagged EntryReady and needs an exact match with
		// playerCount, e.g. 3 humans in the room with all 3 ready gives true.
		foreach (PhotonPlayer player in PhotonNetwork.playerList) {
			PhotonPlayerContext photonPlayerContext = new PhotonPlayerContext(player);
			if (!photonPlayerContext.IsCpu && photonPlayerContext.EntryReady)
				num++;
		}

		if (num == PhotonNetwork.room.playerCount) {
			return true;
		}
		return false;
	}
    /// <summary>ルーム内の全プレイヤーが準備完了かどうか
    /// 直接Photonに情報を取りに行く。</summary>
	public static bool IsAllPlayerReadyToBattle() {
		// Returns false while disconnected, before PhotonNetwork.room is read.
		if (!PhotonNetwork.connected) {
			return false;
		}
		
		int num = 0;
		foreach (PhotonPlayer player in PhotonNetwork.playerList) {
			PhotonPlayerContext photonPlayerContext = new PhotonPlayerContext(player);
			// Same counting as IsAllPlayerReadyToTeamSelect, but checks TeamSelectReady instead of
			// EntryReady.
			if (!photonPlayerContext.IsCpu && photonPlayerContext.TeamSelectReady) {
				num++;
			}
		}
		if (num == PhotonNetwork.room.playerCount) {
			return true;
		}
		return false;
	}
    /// <summary>ルーム内の全プレイヤーがデータの準備を完了したかどうか</summary>
	public static bool IsAllPlayerCompleteDataDownload() {     
		int num = 0;
		foreach (PhotonPlayer player in PhotonNetwork.playerList) {
			PhotonPlayerContext photonPlayerContext = new PhotonPlayerContext(player);
			// CPU players are not filtered out here, so every listed player must report
			// BattleDataReady for the count to equal playerCount.
			if (photonPlayerContext.BattleDataReady) {
				num++;
			}
		}
		return (num != PhotonNetwork.room.playerCount) ? false : true;
	}

	/// <summary> データ更新に失敗したりしたクライアントをKickする </summary>
	public static void KickUnstablePlayers() {
		if (!PhotonNetwork.isMasterClient) {
			return;
		}
		foreach (PhotonPlayer player in PhotonNetwork.playerList) {
			PhotonPlayerContext photonPlayerContext = new PhotonPlayerContext(player);
			// The master never closes its own connection; every other player whose BattleDataReady
			// is false is disconnected through CloseConnection.
			if (!player.isMasterClient && !photonPlayerContext.BattleDataReady) {
				Debug.Log("Kick Player " + photonPlayerContext.UserId);
				PhotonNetwork.CloseConnection(player);
			}
		}
	}

	public static void SetCpu(int userId, bool isCpu) {
		if (!PhotonNetwork.isMasterClient) {
			return;
		}
		// Entries are changed in the fetched list, and the whole list is then written back so that
		// other clients see the change.
		List<EntryPlayerSync> list = EntryPlayerList;
		foreach (var player in list) {
			if (player.UserId == userId) {
				player.SetCpu(isCpu); 
			}
			
		}
		SetEntryPlayerList(list);
	}
	public static void SetCpuOn(int userId, bool cpuOn) {
		if (!PhotonNetwork.isMasterClient) {
			return;
		}
		List<EntryPlayerSync> list = EntryPlayerList;
		foreach (var player in list) {
			// CpuOn can change only on entries already marked as CPU; matching human entries are
			// left as they are.
			if (player.UserId == userId && player.IsCpu) {
				player.SetCpuOn(cpuOn); 
			}
			
		}
		SetEntryPlayerList(list);
	}

	public static void ResizeMaxPlayers() {
		if (!PhotonNetwork.isMasterClient) {
			return;
		}
		List<EntryPlayerSync> list = EntryPlayerList;
		int enableCpuNum = 0;
		foreach (var player in list) {
			if (player.IsCpu && player.CpuOn) {
				enableCpuNum++;
			}
		}
		// Reserves slots for active CPUs, e.g. MatchingDataEntity.maxPlayers of 6 with 2 CPUs that
		// have CpuOn set leaves room.maxPlayers at 4.
		PhotonNetwork.room.maxPlayers = MatchingDataEntity.maxPlayers - enableCpuNum;
	}

	/// <summary>
	/// 選択されていないCPUを入室中プレイヤーリストから取り除く
	/// </summary>
	public static void TrimUnSelectedCpu() {
		if (!PhotonNetwork.isMasterClient) {
			return;
		}
		var newList = new List<EntryPlayerSync>();
		foreach (EntryPlayerSync player in EntryPlayerList) {
			// CPUs without CpuOn are dropped, while kept CPUs are renamed and marked entry-ready;
			// human entries are always kept.
			if (player.IsCpu) {
				if (player.CpuOn) {
					player.SetName("CPU");
					player.SetEntryReady(true);
					newList.Add(player);
				}
			} else {
				newList.Add(player);
			}
			// Runs for every entry, dropped CPUs included, passing each entry's own AreaNum to
			// SetPosition.
			player.SetPosition(player.AreaNum);
		}
		SetEntryPlayerList(newList);
	}
    
}

}
