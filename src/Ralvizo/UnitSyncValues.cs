/*
 * Packs a unit's position, facing, motion and jump flag into a compact byte array for Photon, and
 * unpacks it again. RegisterCustomType must be called before these values are sent, so that Photon
 * uses Serialize and Deserialize for this struct. The layout is three 4-byte floats at offsets 0,
 * 4 and 8 and one flag byte at offset 12. Only when the server time or the sequence is positive,
 * two 4-byte ints follow at offsets 13 and 17, giving 13 or 21 bytes in all.
 */
using System;
using System.IO;
using ExitGames.Client.Photon;
using UnityEngine;


namespace Ralvizo
{
    public struct UnitSyncValues
    {
        /// <summary>
        /// The top bit of the flag byte carries the jump flag and the low seven bits carry the
        /// motion type, so motion values must fit in 0 to 127.
        /// </summary>
        private const byte jumpBit = 128;  /* 1000 0000 */
        private const byte motionTypeMask = 127; /* 0111 1111 */
        public Vector2 Position; // 유닛 위치
        public float RotationY; // 유닛 방향
        public MotionType MotionType; // 유닛 모션
        public bool JumpEffActivation; // 점프

        public int Servertime; // 서버 타임
        public int Sequence;  // 순차 표기

        public bool ExistsExtraValues
        {
            get
            {
                // The extra fields are written only when one of them is positive, so zero or
                // negative values both come back as 0 after a round trip.
                return this.Servertime > 0 || this.Sequence > 0;
            }
        }

        public static void RegisterCustomType()
        {
            PhotonPeer.RegisterType(typeof(UnitSyncValues), 0, Serialize, Deserialize);
        }

        /// <summary>
        /// Deserialize reuses this one instance, and returning it as object boxes a copy of its
        /// current contents.
        /// </summary>
        private static UnitSyncValues tmpValues = new UnitSyncValues();
        public static byte[] Serialize(object obj)
        {
            UnitSyncValues values = (UnitSyncValues)obj;
            MemoryStream msSendBuffer;
            if (values.ExistsExtraValues)
            {
                msSendBuffer = new MemoryStream(13);
            }
            else
            {
                msSendBuffer = new MemoryStream(21);
            }

            msSendBuffer.Write(BitConverter.GetBytes(values.Position.x), 0, 4);
            msSendBuffer.Write(BitConverter.GetBytes(values.Position.y), 0, 4);
            msSendBuffer.Write(BitConverter.GetBytes(values.RotationY), 0, 4);

            // For example, motion type 5 with a jump gives 5 | 128 = 133.
            byte bitFlag = (byte)values.MotionType;
            if(values.JumpEffActivation == true)
            {
                bitFlag |= jumpBit;
            }
            msSendBuffer.WriteByte(bitFlag);

            if(values.ExistsExtraValues)
            {
                msSendBuffer.Write(BitConverter.GetBytes(values.Servertime), 0, 4);
                msSendBuffer.Write(BitConverter.GetBytes(values.Sequence), 0, 4);
            }

            return msSendBuffer.ToArray();
        }

        public static object Deserialize(byte[] bytes)
        {
            tmpValues.Position = new Vector2(BitConverter.ToSingle(bytes, 0), BitConverter.ToSingle(bytes, 4));
            tmpValues.RotationY = BitConverter.ToSingle(bytes, 8);

            byte bitFlag = bytes[12];
            // From 133, masking with 127 gives motion type 5, and masking with 128 gives a
            // non-zero result, so the jump flag is set.
            tmpValues.MotionType = (MotionType)(bitFlag & motionTypeMask);
            tmpValues.JumpEffActivation = ((bitFlag & jumpBit) == 0) ? false : true;

            // Only the array length signals the extra fields. BitConverter uses the machine's byte
            // order for both writing and reading.
            if(bytes.Length > 13)
            {
                tmpValues.Servertime = BitConverter.ToInt32(bytes, 13);
                tmpValues.Sequence = BitConverter.ToInt32(bytes, 17);
            }
            else
            {
                tmpValues.Servertime = 0;
                tmpValues.Sequence = 0;
            }

            return tmpValues;
        }

        public override bool Equals(object obj)
        {
            UnitSyncValues other = (UnitSyncValues)obj;

            // Only the position is compared within a tolerance. Rotation is compared exactly, and
            // the server time and sequence are ignored.
            if (Extensions.AlmostEquals(Position, other.Position, PhotonNetwork.precisionForVectorSynchronization) == false)
            {
                return false;
            }

            if (this.RotationY != other.RotationY)
            {
                return false;
            }

            if (this.MotionType != other.MotionType)
            {
                return false;
            }

            if (this.JumpEffActivation != other.JumpEffActivation)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
