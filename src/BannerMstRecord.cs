using System;
using UnityEngine;
using SQLite4Unity3d;
using Ralvizo;

/// <summary>
/// バナーマスタのレコード
/// </summary>
[Table(Common.TABLE_NAME_BANNER_MST)]
public class BannerMstRecord : AppRecordBase
{
	/// <summary>
	/// バナーマスターID
	/// </summary>
	[PrimaryKey]
	public int bannerMstId                   { get; set; }

	/// <summary>
	/// バナーの種類
	/// </summary>
	public int bannerType                   { get; set; }

	/// <summary>
	/// 表示形式
	/// </summary>
	public int displayType                  { get; set; }

	/// <summary>
	/// 優先度
	/// </summary>
	public int priority                     { get; set; }

	/// <summary>
	/// バナー画像
	/// </summary>
	public string bannerImage               { get; set; }

	/// <summary>
	/// バナータイトル
	/// </summary>
	public string bannerText                { get; set; }

	/// <summary>
	/// OS種別
	/// </summary>
	public int osType                       { get; set; }

	/// <summary>
	/// iosリンク
	/// </summary>
	public string linkIos                   { get; set; }

	/// <summary>
	/// androidリンク
	/// </summary>
	public string linkAndroid               { get; set; }

	/// <summary>
	/// ゲーム内ジャンプ先シーン名
	/// </summary>
	public string jumpSceneName             { get; set; }

	/// <summary>
	/// ゲーム内ジャンプ先ページ名
	/// </summary>
	public string jumpPageName              { get; set; }

	/// <summary>
	/// お知らせID
	/// </summary>
	public int noticeMstId                  { get; set; }

	/// <summary>
	/// 開始時間
	/// </summary>
	public DateTime startTime                { get; set; }

	/// <summary>
	/// 終了時間
	/// </summary>
	public DateTime endTime                  { get; set; }

	/// <summary>
	/// 公開フラグ
	/// </summary>
	public int isRelease                    { get; set; }
}
