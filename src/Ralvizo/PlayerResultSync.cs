/*
 * Holds one player's end-of-battle result and turns lists of them into bytes and back, so Photon
 * can send them as a custom type. RegisterType binds List<PlayerResultSync> to type code 1 with
 * Serialize and Deserialize, and must run before such a list is sent or received. The layout is a
 * 4-byte count, then for each player eight ints, a 4-byte name length and the name's
 * Photon-serialized bytes. Both methods must keep that order in step.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;

namespace Ralvizo
{
    /// <summary>
    /// All properties have private setters, so values are fixed once either constructor has run.
    /// </summary>
    public class PlayerResultSync
    {
        //---------------------------------------------------
        // プロパティ
        //---------------------------------------------------
        public int UserId { get; private set; }
        public string UserName { get; private set; }
        public int TeamId { get; private set; }
        public int AllyTeamPoint { get; private set; }
        public int EnemyTeamPoint { get; private set; }
        public int TotalPoint { get; private set; }
        public int DamagePoint { get; private set; }
        public int KillCount { get; private set; }
        public int DeadCount { get; private set; }


        //---------------------------------------------------
        // コンストラクタ
        //---------------------------------------------------
        public PlayerResultSync(
            int userId,
            string userName,
            int teamId,
            int myTeamPoint,
            int enemyTeamPoint,
            int totalPoint,
            int damagePoint,
            int killCount,
            int deadCount)
        {
            UserId = userId;
            UserName = userName;
            TeamId = teamId;
            AllyTeamPoint = myTeamPoint;
            EnemyTeamPoint = enemyTeamPoint;
            TotalPoint = totalPoint;
            DamagePoint = damagePoint;
            KillCount = killCount;
            DeadCount = deadCount;
        }

        /// <summary>
        /// Ids and name come straight from the player, team points from its TeamPoint and personal
        /// points from its PlayerPoint; OpponentTeamPoint is stored as EnemyTeamPoint.
        /// </summary>
        public PlayerResultSync(PlayerModel player)
        {
            var point = player.PlayerPoint;
            UserId = player.UserId;
            UserName = player.UserName;
            TeamId = player.TeamId;
            AllyTeamPoint = player.TeamPoint.AllyTeamPoint;
            EnemyTeamPoint = player.TeamPoint.OpponentTeamPoint;
            TotalPoint = point.TotalPoint;
            DamagePoint = point.DamagePoint;
            KillCount = point.KillCount;
            DeadCount = point.DeadCount;
        }

        //---------------------------------------------------
        // 機能メソッド
        //---------------------------------------------------
        public static void RegisterType()
        {
            PhotonPeer.RegisterType(typeof(List<PlayerResultSync>), (byte)1, Serialize, Deserialize);
        }

        public static byte[] Serialize(object customobject)
        {
            var list = (List<PlayerResultSync>)customobject;

            // Fixed part of the buffer is 32 bytes for each record's eight ints plus 4 for the
            // leading count, so two records give 68.
            var length = (sizeof(int) * 8) * list.Count + 4;
            var additionalLength = 0;
            foreach (var record in list)
            {
                // Each record adds 4 bytes for its length prefix plus its serialized name size.
                // Names of 10 and 12 bytes add 30, making the example buffer 98 bytes.
                additionalLength += 4;
                var name = Protocol.Serialize(record.UserName);
                additionalLength += name.Length;
            }
            var bytes = new byte[length + additionalLength];

            var index = 0;
            Protocol.Serialize(list.Count, bytes, ref index);
            foreach (var record in list)
            {
                Protocol.Serialize(record.UserId, bytes, ref index);
                Protocol.Serialize(record.TeamId, bytes, ref index);
                Protocol.Serialize(record.AllyTeamPoint, bytes, ref index);
                Protocol.Serialize(record.EnemyTeamPoint, bytes, ref index);
                Protocol.Serialize(record.TotalPoint, bytes, ref index);
                Protocol.Serialize(record.DamagePoint, bytes, ref index);
                Protocol.Serialize(record.KillCount, bytes, ref index);
                Protocol.Serialize(record.DeadCount, bytes, ref index);
                // The name is serialized a second time here, and its length must equal the one
                // measured above for the writes to fill the buffer exactly.
                var name = Protocol.Serialize(record.UserName);
                // The length prefix tells Deserialize how many bytes to cut out for the name.
                Protocol.Serialize(name.Length, bytes, ref index);
                Array.Copy(name, 0, bytes, index, name.Length);
                index += name.Length;
            }
            return bytes;
        }

        public static object Deserialize(byte[] bytes)
        {
            var list = new List<PlayerResultSync>();

            int count, userId, teamId, myTeam, enemyTeam, totalPoint, damage, kill, death, length;
            byte[] nameArray;
            string name;

            var index = 0;
            Protocol.Deserialize(out count, bytes, ref index);
            // Each record takes at least 36 bytes (nine ints), so a count above the remaining
            // bytes divided by 36 is rejected, as is a negative one. With 94 bytes left after the
            // count, at most 2 records pass.
            if (count < 0 || count > (bytes.Length - index) / (sizeof(int) * 9))
            {
                throw new ArgumentException("Invalid record count.", "bytes");
            }
            for (var i = 0; i < count; i++)
            {
                Protocol.Deserialize(out userId, bytes, ref index);
                Protocol.Deserialize(out teamId, bytes, ref index);
                Protocol.Deserialize(out myTeam, bytes, ref index);
                Protocol.Deserialize(out enemyTeam, bytes, ref index);
                Protocol.Deserialize(out totalPoint, bytes, ref index);
                Protocol.Deserialize(out damage, bytes, ref index);
                Protocol.Deserialize(out kill, bytes, ref index);
                Protocol.Deserialize(out death, bytes, ref index);

                Protocol.Deserialize(out length, bytes, ref index);
                // The stated name length must fit in what remains of the array; otherwise
                // ArgumentException is thrown before anything is copied.
                if (length < 0 || length > bytes.Length - index)
                {
                    throw new ArgumentException("Invalid name length.", "bytes");
                }
                nameArray = new byte[length];
                Array.Copy(bytes, index, nameArray, 0, length);
                // The slice is turned back into a string, and index moves past it to the next
                // record's first int.
                name = (string)Protocol.Deserialize(nameArray);
                index += nameArray.Length;

                // Arguments follow the constructor's order, where the name is second even though
                // it is read last.
                var record = new PlayerResultSync(userId, name, teamId, myTeam, enemyTeam, totalPoint, damage, kill, death);

                list.Add(record);
            }

            return list;
        }
    }
}
