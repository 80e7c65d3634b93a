using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Ralvizo;

/// <summary>
/// Photon不正パケット検証用クラス
/// </summary>
[Serializable]
public class PhotonBadPacketDetection : MonoBehaviour
{
	//
	// Constants
	//
	/// <summary>
	/// パケットロストが起きたと判断する値(秒単位)
	/// </summary>
	private const double DELAY_FIRST_THRESHOLD = 0.15;

	/// <summary>
	/// パケット通信の低下を致命的な物だとする判断する値(秒単位)
	/// </summary>
	private const double DELAY_SECOND_THRESHOLD = 0.25;

	//
	// Public Member
	//
	/// <summary>
	/// 送信実行するか（開発用）
	/// </summary>
	public static bool DO_SERIALIZE = false;



	//
	// Private Member
	//
	/// <summary>
	/// 検証許可
	/// </summary>
	private bool isDetectionEnable = false;

	/// <summary>
	/// パケットの統計情報
	/// </summary>
	[SerializeField]
	private List<BadPacketStats> statsList = new List<BadPacketStats>();


	/// <summary>
	/// 検証許可を取得する
	/// </summary>
	/// <value>検証許可</value>
	public bool IsDetectionEnable
	{
		get { return isDetectionEnable; }
	}

	/// <summary>
	/// 統計情報を取得する
	/// </summary>
	/// <value>統計情報</value>
	public List<BadPacketStats> StatsList
	{
		get { return statsList; }
	}

	/// <summary>
	/// 初期化する
	/// </summary>
	public void Initialize()
	{
		//統計情報リストを初期化する
		statsList.Clear();

		//ユーザー数分以下を実行する
		foreach (var player in PlayerController.Instance.OtherPlayerList) {

			//ユーザーに対するPhotonプレイヤー情報を取得する
			var photonPlayer = PhotonNetwork.playerList.Where(p => p.ID == player.PhotonPlayerId).FirstOrDefault();

			//統計情報を新規生成する
			BadPacketStats stats = new BadPacketStats();
			// Only other players are listed, so no entry is made for the local player; GetStats on
			// the local user id returns null.
			stats.UserId = player.UserId;
			stats.UserName = player.UserName;
			// FirstOrDefault yields null when no Photon player has this id, and reading ID then
			// throws before the entry is added.
			stats.PhotonPlayerId = photonPlayer.ID;

			//統計情報リストに登録する
			statsList.Add(stats);
		}
	}

	/// <summary>
	/// 検証を開始する
	/// </summary>
	public void DetectionStart()
	{
		isDetectionEnable = true;
	}

	/// <summary>
	/// 検証を停止する
	/// </summary>
	public void DetectionStop()
	{
		isDetectionEnable = false;
	}

	/// <summary>PUNの送受信しているのを確認、送信用</summary>
	/// <param name="stream">Stream.</param>
	/// <param name="info">Info.</param>
	/// <param name="isChanging">送信の有無</param>
	/// <param name="syncValues">Sync values.</param>
	public void OnPhotonSerializeWrite(PhotonStream stream, PhotonMessageInfo info, bool isChanging, ref UnitSyncValues syncValues)
	{
		//送信フラグがサーバーから立てられていない場合送信しない
		if (!DO_SERIALIZE)
		{
			return;
		}

		//送信フラグがユニット側から立てられていない場合送信しない
		if (!isChanging)
		{
			return;
		}

		//サーバー時間を追加する
		syncValues.Servertime = PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds;

		//送信シーケンス番号に+1する
		syncValues.Sequence++;
	}

	/// <summary>PUNの送受信しているのを確認、受信用</summary>
	/// <param name="stream">Stream.</param>
	/// <param name="info">Info.</param>
	/// <param name="syncValues">Sync values.</param>
	public void OnPhotonSerializeRead(PhotonStream stream, PhotonMessageInfo info, ref UnitSyncValues syncValues)
	{
		//送信フラグがサーバーから立てられていない場合送信しない
		if (!DO_SERIALIZE)
		{
			return;
		}

		//受信したUnitSyncValuesからサーバー情報と送信シーケンス番号を取得する
		var recvServerTime = syncValues.Servertime;
		// The server time is cast to uint before dividing, so a negative millisecond value becomes
		// a large positive one. For example, 123456789 ms gives 123456.789 s.
		var recvServerTimeSec = ((uint) recvServerTime) / 1000.0; //秒単位のUnix時間
		var recvSequenceNum = syncValues.Sequence;

		//検証を実行する
		execDetect(info.sender, recvSequenceNum, recvServerTimeSec);
	}

	/// <summary>
	/// 検証を実行する
	/// </summary>
	/// <param name="photonPlayer">送信主のPhotonプレイヤー情報</param>
	/// <param name="recvSequenceNum">受信したシーケンス番号</param>
	/// <param name="recvServerTime">受信した受信サーバー時間</param>
	private void execDetect(PhotonPlayer photonPlayer, int recvSequenceNum, double recvServerTime)
	{
		//検証中でない場合には、何もしない
		if (!isDetectionEnable)
		{
			return;
		}

		//Photonプレイヤー情報をユーザー情報に変換する
		var player = new PhotonPlayerContext(photonPlayer);

		//ユーザーIDから検証情報を取得する
		var stats = GetStats(player.UserId);

		//サーバー時間を秒単位で取得する
		var nowServerTime = PhotonNetwork.time;

		//送信側のシーケンス番号を取得する
		var nowSendSequenceCount = stats.SendSequenceCount;

		//検証回数に+1する
		stats.VerificationCount++;

		//パケット到達速度の検証を実行する
		checkPacketArrivalTime(stats, nowServerTime, recvServerTime);

		//パケット到達遅延の検証を実行する
		checkPacketArrivalDelay(stats, nowServerTime, recvServerTime);

		//パケット到達不正の検証を実行する
		checkPacketArrivalMistake(stats, nowSendSequenceCount, recvSequenceNum);

		//パケット到達ロストの検証を実行する
		checkPacketArrivalLoss(stats, nowSendSequenceCount, recvSequenceNum);
	}

	/// <summary>
	/// パケットの到達時間の検証を実行する
	/// </summary>
	/// <param name="stats">統計情報</param>
	/// <param name="nowServerTime">現在のサーバー時間</param>
	/// <param name="recvServerTime">受信したサーバー時間</param>
	private void checkPacketArrivalTime(BadPacketStats stats, double nowServerTime, double recvServerTime)
	{
		//取得時間をミリ秒単位で取得する
		var arrivalTime = (int) ((nowServerTime - recvServerTime) * 1000.0);

		//到達合計値にパケットの到達時間を加算する
		stats.TotalArrivalTime += arrivalTime;

		//パケットの最低到達時間を更新する
		if (arrivalTime <= stats.MinArrivalTime) {
			stats.MinArrivalTime = arrivalTime;
		}

		//パケットの最高到達時間を更新する
		if (arrivalTime >= stats.MaxArrivalTime) {
			stats.MaxArrivalTime = arrivalTime;
		}

		//分散値計算用にパケットの到達時間の二乗を加算する
		stats.SumOfSqureArrivalTime += (arrivalTime * arrivalTime);
	}

	/// <summary>
	/// パケットの到達遅延の検証を実行する
	/// </summary>
	/// <param name="stats">統計情報</param>
	/// <param name="nowServerTime">現在のサーバー時間</param>
	/// <param name="recvServerTime">受信したサーバー時間</param>
	private void checkPacketArrivalDelay(BadPacketStats stats, double nowServerTime, double recvServerTime)
	{
		//パケットの到達が通常値より鈍いか判定する
		if (nowServerTime > recvServerTime + DELAY_FIRST_THRESHOLD) {

			//通常値より若干鈍い場合には、通常通信にラグが発生しているカウンターに+1する
			stats.FirstLagCount++;

			//パケットの到達が致命的に鈍いか判定する
			if (nowServerTime > recvServerTime + DELAY_SECOND_THRESHOLD) {

				//通常値を大幅に下回る場合には、致命的な通信ロスが発生しているカウンターに+1する
				stats.SecondLagCount++;
			}
		}
	}

	/// <summary>
	/// パケットの到達不正の検証を実行する
	/// </summary>
	/// <param name="stats">統計情報</param>
	/// <param name="nowSendSequenceCount">現在の送信側のシーケンス番号</param>
	/// <param name="recvSequenceNum">受信したシーケンス番号</param>
	private void checkPacketArrivalMistake(BadPacketStats stats, int nowSendSequenceCount, int recvSequenceNum)
	{
		//相手側のシーケンス番号が現在の送信用シーケンス番号より大きい場合には、送信用シーケンス番号を更新する
		if (recvSequenceNum > nowSendSequenceCount) {
			stats.SendSequenceCount = recvSequenceNum;
			return;
		}

		//受信シーケンス番号が現在の送信シーケンス番号と等しくない場合
		if (recvSequenceNum != nowSendSequenceCount) {

			//不正なパケット到達カウンターに+1する
			stats.ArrivalMistakeCount++;
			return;
		}
	}

	/// <summary>
	/// パケットの到達ロストの検証を実行する
	/// </summary>
	/// <param name="stats">統計情報</param>
	/// <param name="nowSendSequenceCount">現在の送信側のシーケンス番号</param>
	/// <param name="recvSequenceNum">受信したシーケンス番号</param>
	private void checkPacketArrivalLoss(BadPacketStats stats, int nowSendSequenceCount, int recvSequenceNum)
	{
		//到達パケットのロスが送信側シーケンス番号の次ではないことを判定する
		var def = recvSequenceNum - nowSendSequenceCount - 1;

		//これまでの記録を参照して、増加分だけを更新する
		if (def > 0) {

			//チェック済みのシーケンス番号である場合には、次へスキップする
			if (recvSequenceNum <= stats.CheckedLossSequenceNum) {
				return;
			}

			//到達パケットロスを分ける
			stats.PacketLossCount += def;

			//判定済みシーケンス番号を最新の状態にする
			stats.CheckedLossSequenceNum = recvSequenceNum;
		}
	}

	/// <summary>
	/// ユーザーIDから統計情報を返却する
	/// </summary>
	/// <returns>統計情報</returns>
	/// <param name="userId">ユーザーID</param>
	public BadPacketStats GetStats(int userId)
	{
		return statsList.Where(stats => stats.UserId == userId).FirstOrDefault();
	}
}
