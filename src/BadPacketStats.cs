/*
 * Holds one player's packet counters and arrival-time sums as plain public fields that Unity can
 * serialize, and works out rates and spread from them each time they are read. Each percentage
 * property divides its counter by SendSequenceCount and scales by 100, returning 0 while the
 * counter is zero or below. AverageArrivalTime divides TotalArrivalTime by the same count.
 * Variance passes that average and SumOfSqureArrivalTime to calcVariance. Nothing in this class
 * writes the counters, so every derived value reflects whatever the fields hold at the moment it
 * is read.
 */
using System;
using UnityEngine;

/// <summary>
/// 通信統計クラス.
/// </summary>
[Serializable]
public class BadPacketStats {

        public int UserId;                              //!< ユーザーID.
        public int PhotonPlayerId;                      //!< PhotonプレイヤーID.
        public int VerificationCount;
        public int SendSequenceCount;                   //!< 送信回数
        public int FirstLagCount;                       //!< 遅延発生回数(150ms)
        public int SecondLagCount;                      //!< 大遅延発生回数(250ms)
        public int ArrivalMistakeCount;                 //!< 到着順序不正回数
        public int PacketLossCount;                     //!< パケロス回数
        public string UserName = string.Empty;          //!< ユーザー名
        public int CheckedLossSequenceNum;
        public int TotalArrivalTime;
        public int MinArrivalTime;
        public int MaxArrivalTime;
        /// <summary>
        /// Kept as float while the other timing fields are int; calcVariance divides it by the send
        /// count to get the mean of the squares.
        /// </summary>
        public float SumOfSqureArrivalTime;

        /// <summary>
        /// 遅延発生率(%).
        /// </summary>
        public float PercentageOfFirstLag {
                get {
                        // The * 1.0f forces float division so small ratios are not cut to 0. For
                        // example, FirstLagCount 3 and SendSequenceCount 60 give 3 / 60 * 100 =
                        // 5.0.
                        return (this.FirstLagCount <= 0) ? 0.0f : (this.FirstLagCount * 1.0f / this.SendSequenceCount) * 100.0f;
                }
        }

        /// <summary>
        /// 大遅延発生率(%).
        /// </summary>
        public float PercentageOfSecondLag {
                get {
                        return (this.SecondLagCount <= 0) ? 0.0f : (this.SecondLagCount * 1.0f / this.SendSequenceCount) * 100.0f;
                }
        }

        /// <summary>
        /// 到着順序不正発生率(%).
        /// </summary>
        public float PercentageOfArrivalMistake {
                get {
                        return (this.ArrivalMistakeCount <= 0) ? 0.0f : (this.ArrivalMistakeCount * 1.0f / this.SendSequenceCount) * 100.0f;
                }
        }

        /// <summary>
        /// パケロス発生率(%).
        /// </summary>
        public float PercentageOfPacketLossCount {
                get {
                        return (this.PacketLossCount <= 0) ? 0.0f : (this.PacketLossCount * 1.0f / this.SendSequenceCount) * 100.0f;
                }
        }

        /// <summary>
        /// 平均到着時刻を取得します.
        /// </summary>
        public float AverageArrivalTime {
                get {
                        // Returning 0 before any send is recorded avoids dividing by zero. For
                        // example, a total of 900 over 6 sends gives 150.0.
                        if (this.SendSequenceCount <= 0) {
                                return 0.0f;
                        }

                        return (TotalArrivalTime * 1.0f / SendSequenceCount);
                }
        }

        /// <summary>
        /// 分散を取得します.
        /// </summary>
        public double Variance {
                get {
                        // calcVariance returns float, and the result is widened to double here.
                        return calcVariance(SendSequenceCount, AverageArrivalTime, SumOfSqureArrivalTime);
                }
        }

        /// <summary>
        /// 分散を求めます.
        /// </summary>
        /// <param name="count">送信回数.</param>
        /// <param name="average">到着時刻の平均.</param>
        /// <param name="sumOfSqure">到着時刻の二乗の総和.</param>
        /// <returns>分散.</returns>
        private float calcVariance(int count, float average, float sumOfSqure) {
                if (count <= 0) {
                        return 0.0f;
                }

                // Takes the square root of the mean square minus the squared mean. For example,
                // two sends at 100 and 200 ms give sumOfSqure 50000 and average 150, so 25000 -
                // 22500 = 2500 and the result is 50.
                return Mathf.Sqrt((sumOfSqure / count) - (average * average));
        }
}
