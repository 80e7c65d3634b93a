/*
 * Reads and writes one PhotonPlayer's custom properties, using the names of the IndexPlayer enum
 * as string keys. Each typed getter first asks ContainsKey and only then casts the stored object
 * through GetValue; if the key is absent, it returns a fixed default. Every setter builds a new
 * Hashtable holding just the keys it changes, through add, then hands it to setCustomProperties.
 * That method writes only when the wrapped player is the local PhotonNetwork.player and logs an
 * error otherwise. Reads go through the Hashtable reference taken from the player in the
 * constructor.
 */
using ExitGames.Client.Photon;
using UnityEngine;


namespace Ralvizo
{
    /// <summary>
    /// デバッグサーバで埋め込むデータを保持するクラス。
    /// </summary>
    public class DebugPhotonPlayerContext
    {
        private PhotonPlayer player;
        /// <summary>
        /// Taken once from player.customProperties when the object is built; all getters,
        /// ContainsKey and GetValue read through this reference, while writes go to the player.
        /// </summary>
        private Hashtable customProperties;

        public DebugPhotonPlayerContext(PhotonPlayer player)
        {
            this.player = player;
            customProperties = player.customProperties;
        }

        /// <summary>
        /// GetValueクライアント側でgetする際のキーの値。
        /// </summary>
        public enum IndexPlayer
        {
            /// <summary>
            /// Each member's name is the string key stored in the table, for example
            /// IndexPlayer.AreaNum becomes "AreaNum", so renaming a member changes the key. Rtt and
            /// MatchingType have no typed getter here and must be read with GetValue.
            /// </summary>
            UserId,
            UserName,
            TeamId,
            PositionId,
            AreaNum,
            UnitMstId,
            UnitUniqueId,
            HasPressedStartButton,
            Rtt,
            MatchingType
        }

        private bool isMyPlayer
        {
            // Compares Photon player IDs; setCustomProperties uses this to allow writes only on
            // the local client's own player.
            get { return player.ID == PhotonNetwork.player.ID; }
        }

        public int UserId
        {
            get
            {
                // Missing keys fall back to -1 for UserId, AreaNum, UnitMstId and UnitUniqueId,
                // but to 0 for TeamId and PositionId and to false for HasPressedStartButton, so a
                // team or position of 0 cannot be told apart from an absent one.
                if (ContainsKey(IndexPlayer.UserId))
                {
                    // A key present with a null value passes ContainsKey, and unboxing that null
                    // to int throws NullReferenceException.
                    return GetValue<int>(IndexPlayer.UserId);
                }
                else
                {
                    return -1;
                }
            }
        }

        public string UserName
        {
            get
            {
                if (ContainsKey(IndexPlayer.UserName))
                {
                    return GetValue<string>(IndexPlayer.UserName);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public int TeamId
        {
            get
            {
                if (ContainsKey(IndexPlayer.TeamId))
                {
                    return GetValue<int>(IndexPlayer.TeamId);
                }
                else
                {
                    return 0;
                }
            }
        }

        public int PositionId
        {
            get
            {
                if (ContainsKey(IndexPlayer.PositionId))
                {
                    return GetValue<int>(IndexPlayer.PositionId);
                }
                else
                {
                    return 0;
                }
            }
        }

        public int AreaNum
        {
            get
            {
                if (ContainsKey(IndexPlayer.AreaNum))
                {
                    return GetValue<int>(IndexPlayer.AreaNum);
                }
                else
                {
                    return -1;
                }
            }
        }

        public int UnitMstId
        {
            get
            {
                if (ContainsKey(IndexPlayer.UnitMstId))
                {
                    return GetValue<int>(IndexPlayer.UnitMstId);
                }
                else
                {
                    return -1;
                }
            }
        }

        public int UnitUniqueId
        {
            get
            {
                if (ContainsKey(IndexPlayer.UnitUniqueId))
                {
                    return GetValue<int>(IndexPlayer.UnitUniqueId);
                }
                else
                {
                    return -1;
                }
            }
        }

        public bool HasPressedStartButton
        {
            get
            {
                if (ContainsKey(IndexPlayer.HasPressedStartButton))
                {
                    return GetValue<bool>(IndexPlayer.HasPressedStartButton);
                }
                else
                {
                    return false;
                }
            }
        }

        public bool ContainsKey(IndexPlayer key)
        {
            return customProperties.ContainsKey(key.ToString());
        }

        public T GetValue<T>(IndexPlayer key)
        {
            // Callers check ContainsKey first, as the typed properties do; a stored value of
            // another type, such as a long read as int, makes the cast throw InvalidCastException.
            return (T)customProperties[key.ToString()];
        }

        private void add(Hashtable table, IndexPlayer key, object value)
        {
            table.Add(key.ToString(), value);
        }

        private void setCustomProperties(Hashtable table)
        {
            // For any other player nothing is sent; the caller gets only a log entry, not an
            // exception or a return value.
            if (!isMyPlayer)
            {
                Debug.LogError("自分自身のCustomPropertiesではない場合は設定不可");
                return;
            }

            // Only the keys put into this table are passed, so each setter sends just its own
            // entries.
            player.SetCustomProperties(table);
        }

        public void Clear()
        {
            // Every IndexPlayer member, all ten including Rtt and MatchingType, is mapped to null
            // in one table and sent in a single call.
            var table = new Hashtable();
            foreach (var t in System.Enum.GetValues(typeof(IndexPlayer)))
            {
                add(table, (IndexPlayer) t, null);
            }

            setCustomProperties(table);
        }

        /// <summary>
        /// プライベートマッチング用データ。
        /// </summary>
        public void SetPrivateMatchingData(int userId, string userName)
        {
            var table = new Hashtable();
            add(table, IndexPlayer.UserId, userId);
            add(table, IndexPlayer.UserName, userName);
            setCustomProperties(table);
        }

        public void SetPrivateMatchingData(int teamId, BattleUnitPosition position, int areaNum, int unitMstId)
        {
            var table = new Hashtable();
            add(table, IndexPlayer.TeamId, teamId);
            // The position is stored as an int so that the PositionId getter's GetValue<int> can
            // unbox it.
            add(table, IndexPlayer.PositionId, (int) position);
            add(table, IndexPlayer.AreaNum, areaNum);
            add(table, IndexPlayer.UnitMstId, unitMstId);
            setCustomProperties(table);
        }

        /// <summary>
        /// クイックマッチング用データ
        /// </summary>
        public void SetQuickMatchingData(int userId, string userName, int rtt, string matchingType)
        {
            var table = new Hashtable();
            // Writes UserId and UserName as the first private-matching overload does, plus Rtt and
            // MatchingType, all in one update.
            add(table, IndexPlayer.UserId, userId);
            add(table, IndexPlayer.UserName, userName);
            add(table, IndexPlayer.Rtt, rtt);
            add(table, IndexPlayer.MatchingType, matchingType);
            setCustomProperties(table);
        }

        /// <summary>
        /// Each single-key setter from here on sends its own one-entry update, so setting several
        /// values this way takes several calls.
        /// </summary>
        public void SetAreaNum(int areaNum)
        {
            var table = new Hashtable();
            add(table, IndexPlayer.AreaNum, areaNum);
            setCustomProperties(table);
        }

        public void SetUnitMstId(int unitMstId)
        {
            var table = new Hashtable();
            add(table, IndexPlayer.UnitMstId, unitMstId);
            setCustomProperties(table);
        }

        public void SetUnitUniqueId(int unitUniqueId)
        {
            var table = new Hashtable();
            add(table, IndexPlayer.UnitUniqueId, unitUniqueId);
            setCustomProperties(table);
        }

        public void SetPressedButton(bool hasPressed)
        {
            var table = new Hashtable();
            add(table, IndexPlayer.HasPressedStartButton, hasPressed);
            setCustomProperties(table);
        }
    }
}
