/*
 * Samples Photon's round-trip time once per interval while a measurement runs. It keeps the sample
 * count, total, minimum, maximum, sum of squares and running average, then packs them into a sync
 * object together with live peer values: variance, resent reliable commands and incoming/outgoing
 * command counts. Initialize must run first, because it resets the accumulators and sets the
 * player that CreateSyncValues reads. MeasureStart arms sampling only when
 * BattleConfig.PhotonTrafficStatsEnabled is set. Update does the interval timing and execCalc does
 * the accumulation. MeasureStop, or reaching maxCount, freezes the values.
 */
using UnityEngine;
using Ralvizo;
using ExitGames.Client.Photon;

public class CustomPhotonRttStats : MonoBehaviour
{
    protected PlayerModel player;
    protected float time;   // 発生からの経過時間
    /// <summary>
    /// Stays 0 unless set elsewhere; Initialize turns 0 into 9999.
    /// </summary>
    protected int maxCount; // 取得上限回数。
    [SerializeField]
    protected bool isStarted;
    [SerializeField]
    protected bool isEnded;
    [SerializeField]
    protected int count;
    [SerializeField]
    protected int nowRtt;       // 現在のRtt
    [SerializeField]
    protected int totalRtt;     // 合計
    [SerializeField]
    protected int maxRtt;       // 最大値
    [SerializeField]
    protected float sumOfSqure;    // 二乗し、全て足したもの
    [SerializeField]
    protected float averageRtt;    // 平均値
    protected float intervalTime = 1.0f;    // 何秒おきにデータを取るか
    [SerializeField]
    protected int minRtt = 9999;   // 最低値

    public bool IsStarted { get { return this.isStarted; } }
    public bool IsEnded { get { return this.isEnded; } }
    public int Count { get { return this.count; } }
    public int NowRtt { get { return this.nowRtt; } }
    public int TotalRtt { get { return this.totalRtt; } }
    public int MinRtt { get { return this.minRtt; } }
    public int MaxRtt { get { return this.maxRtt; } }
    public float SumOfSqure { get { return this.sumOfSqure; } }
    public float AverageRtt { get { return this.averageRtt; } }

    /// <summary>
    /// These five read the peer live at call time; they are not the accumulated samples.
    /// </summary>
    public int Rtt { get { return PhotonNetwork.networkingPeer.RoundTripTime; } }
    public int Variance { get { return PhotonNetwork.networkingPeer.RoundTripTimeVariance; } }
    public PhotonPeer Peer { get { return PhotonNetwork.networkingPeer; } }
    public TrafficStats TsIncoming { get { return PhotonNetwork.networkingPeer.TrafficStatsIncoming; } }
    public TrafficStats TsOutgoing { get { return PhotonNetwork.networkingPeer.TrafficStatsOutgoing; } }

    /// <summary>
    /// Resets the accumulators only: isStarted, isEnded and averageRtt keep their old values, so a
    /// measurement that was already stopped stays stopped after this call.
    /// </summary>
    public virtual void Initialize(PlayerModel player)
    {
        this.player = player;

        this.time = 0.0f;
        this.count = 0;
        this.nowRtt = 0;
        this.totalRtt = 0;
        this.minRtt = 9999;
        this.maxRtt = 0;
        this.sumOfSqure = 0.0f;

        // maxCount が設定されて無いのを補う
        if (this.maxCount == 0)
        {
            // 打ち切らない
            this.maxCount = 9999;
        }
    }

    /// <summary>
    /// If traffic stats are disabled in the battle config, isStarted stays false and Update never
    /// samples. Otherwise Photon's traffic counters are switched on, so TsIncoming and TsOutgoing
    /// start counting from here.
    /// </summary>
    public virtual void MeasureStart()
    {
        if (!BattleConfig.PhotonTrafficStatsEnabled)
        {
            return;
        }

        this.isStarted = true;
        PhotonNetwork.networkingPeer.TrafficStatsEnabled = true;
    }

    public virtual void MeasureStop()
    {
        // Only the end flag is set; isStarted stays true, and Update returns early from now on.
        this.isEnded = true;
    }

    /// <summary>
    /// interval を設定する
    /// </summary>
    /// <param name="interval"></param>
    public void SetPingInterval(float interval)
    {
        // Seconds between samples; the new value is used at the next Update comparison.
        this.intervalTime = interval;
    }

    private void Update()
    {
        if (!this.isStarted)
        {
            return;
        }

        if (this.isEnded)
        {
            return;
        }

        // With intervalTime 1.0 at about 60 frames per second, a sample is taken roughly every 60
        // frames.
        this.time += Time.deltaTime;

        if (this.time < this.intervalTime)
        {
            return;
        }
        // count is raised before execCalc, so the average divides by a count that includes this
        // sample. The sample that reaches maxCount is still recorded, because MeasureStop only
        // sets a flag. For example, with maxCount 3, the third sample is taken and then sampling
        // ends.
        ++this.count;
        if (this.count >= this.maxCount)
        {
            this.MeasureStop();
        }

        // Resetting to 0 instead of subtracting the interval drops any overshoot past the
        // interval.
        this.time = 0f;

        this.execCalc();
    }

    /// <summary>
    /// Folds one RTT reading into every running statistic and refreshes the average.
    /// </summary>
    protected void execCalc()
    {
        int rtt = this.Peer.RoundTripTime;
        this.nowRtt = rtt;
        this.totalRtt += rtt;

        if (rtt < this.minRtt)
        {
            this.minRtt = rtt;
        }

        if (rtt > this.maxRtt)
        {
            this.maxRtt = rtt;
        }
        // rtt * rtt is computed as an int and then added to the float.
        this.sumOfSqure += rtt * rtt;
        this.averageRtt = this.getAverageTime();
    }

    private float getAverageTime()
    {
        // When called from Update, count is at least 1. Example: totalRtt 300 after 3 samples
        // gives 100.0.
        return (this.totalRtt * 1.0f) / (this.count * 1.0f);
    }

    /// <summary>
    /// Needs the player set by Initialize. Count, min, max and average come from the accumulated
    /// samples; the remaining fields are read from the peer at the moment of this call.
    /// </summary>
    public CustomPhotonRttStatsSyncValues CreateSyncValues()
    {
        CustomPhotonRttStatsSyncValues values = new CustomPhotonRttStatsSyncValues();

        values.UserId = this.player.UserId;
        values.Count = this.count;
        values.MinRtt = this.minRtt;
        values.MaxRtt = this.maxRtt;
        values.AvgRtt = this.averageRtt;

        values.Variance = this.Variance;
        values.ResentReliable = this.Peer.ResentReliableCommands;

        values.InControl = this.TsIncoming.ControlCommandCount;
        values.InFragment = this.TsIncoming.FragmentCommandCount;
        values.InReliable = this.TsIncoming.ReliableCommandCount;
        values.InUnreliable = this.TsIncoming.UnreliableCommandCount;

        values.OutControl = this.TsOutgoing.ControlCommandCount;
        values.OutFragment = this.TsOutgoing.FragmentCommandCount;
        values.OutReliable = this.TsOutgoing.ReliableCommandCount;
        values.OutUnreliable = this.TsOutgoing.UnreliableCommandCount;

        return values;
    }
}
