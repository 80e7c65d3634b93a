/*
 * Data carrier for the RTT and traffic statistics from CustomPhotonRttStats, with hand-written
 * binary serialization registered as Photon custom type code 3 so it can be sent through Photon.
 * RegisterCustomType must run on every client before an instance is sent or received. Serialize
 * and Deserialize handle the fields in one fixed order. Adding, removing or reordering a field
 * therefore means changing both methods and dataSize together.
 */
using System;
using UnityEngine;
using ExitGames.Client.Photon;

namespace Ralvizo
{
    public class CustomPhotonRttStatsSyncValues
    {
        /// <summary>
        /// Taken from the player model in CreateSyncValues.
        /// </summary>
        public int UserId;

        // 取得数
        public int Count;
        // 最低値
        public int MinRtt;
        // 最大値
        public int MaxRtt;
        // 平均値
        public float AvgRtt;

        // ネットワーク使用量
        public int Variance;
        public int ResentReliable;

        public int InControl;
        public int InFragment;
        public int InReliable;
        public int InUnreliable;

        public int OutControl;
        public int OutFragment;
        public int OutReliable;
        public int OutUnreliable;

        public static void RegisterCustomType()
        {
            // Code 3 must match on every client and must not clash with another registered custom
            // type.
            PhotonPeer.RegisterType(
                typeof(CustomPhotonRttStatsSyncValues), 
                (byte)3, 
                CustomPhotonRttStatsSyncValues.Serialize,
                CustomPhotonRttStatsSyncValues.Deserialize);
        }

        public static byte[] Serialize(object obj)
        {
            CustomPhotonRttStatsSyncValues values = (CustomPhotonRttStatsSyncValues)obj;

            // 4 ints, 1 float, 1 int and 9 ints make 15 four-byte values, so the buffer is 60
            // bytes; this matches the 15 Serialize calls below.
            int dataSize = sizeof(int) + sizeof(int) + sizeof(int) + sizeof(int) + 
                sizeof(float) + sizeof(int) + 
                sizeof(int)*9;
            var d = new byte[dataSize];
            // Each Protocol.Serialize call writes at index and moves it past the bytes it wrote.
            int index = 0;

            Protocol.Serialize(values.UserId, d, ref index);

            Protocol.Serialize(values.Count, d, ref index);
            Protocol.Serialize(values.MinRtt, d, ref index);
            Protocol.Serialize(values.MaxRtt, d, ref index);
            Protocol.Serialize(values.AvgRtt, d, ref index);

            Protocol.Serialize(values.Variance, d, ref index);
            Protocol.Serialize(values.ResentReliable, d, ref index);

            Protocol.Serialize(values.InControl, d, ref index);
            Protocol.Serialize(values.InFragment, d, ref index);
            Protocol.Serialize(values.InReliable, d, ref index);
            Protocol.Serialize(values.InUnreliable, d, ref index);

            Protocol.Serialize(values.OutControl, d, ref index);
            Protocol.Serialize(values.OutFragment, d, ref index);
            Protocol.Serialize(values.OutReliable, d, ref index);
            Protocol.Serialize(values.OutUnreliable, d, ref index);

            return d;
        }

        /// <summary>
        /// Reads the fields in the same order Serialize wrote them, so it expects a 60-byte buffer
        /// made by Serialize.
        /// </summary>
        public static object Deserialize(byte[] bytes)
        {
            CustomPhotonRttStatsSyncValues values = new CustomPhotonRttStatsSyncValues();

            int index = 0;

            Protocol.Deserialize(out values.UserId, bytes, ref index);

            Protocol.Deserialize(out values.Count, bytes, ref index);
            Protocol.Deserialize(out values.MinRtt, bytes, ref index);
            Protocol.Deserialize(out values.MaxRtt, bytes, ref index);
            Protocol.Deserialize(out values.AvgRtt, bytes, ref index);

            Protocol.Deserialize(out values.Variance, bytes, ref index);
            Protocol.Deserialize(out values.ResentReliable, bytes, ref index);

            Protocol.Deserialize(out values.InControl, bytes, ref index);
            Protocol.Deserialize(out values.InFragment, bytes, ref index);
            Protocol.Deserialize(out values.InReliable, bytes, ref index);
            Protocol.Deserialize(out values.InUnreliable, bytes, ref index);

            Protocol.Deserialize(out values.OutControl, bytes, ref index);
            Protocol.Deserialize(out values.OutFragment, bytes, ref index);
            Protocol.Deserialize(out values.OutReliable, bytes, ref index);
            Protocol.Deserialize(out values.OutUnreliable, bytes, ref index);

            return values;
        }


    }
}
