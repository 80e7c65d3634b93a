/*
 * Gives typed read and write access to one Photon player's custom properties, using the names of
 * the IndexPlayer enum as string keys. Each read-only property checks the player's property table
 * for its key and falls back to a fixed default when the key is absent, otherwise casting the
 * stored object through GetValue. Every write builds a fresh ExitGames Hashtable holding only the
 * keys it changes, filled through add, and hands it to PhotonPlayer.SetCustomProperties in a
 * single call, so a call leaves alone the keys it does not include. Bulk setters group the values
 * one matching mode needs into one such call, while the CPU setters send only when the local
 * client is master.
 */
using UnityEngine;
using ExitGames.Client.Photon;

namespace Ralvizo
{

    public class PhotonPlayerContext
    {
        /// <summary>
        /// Each member's name, obtained with ToString, is the string key stored in the property
        /// table; the numeric values play no part, so reordering members keeps every key, but
        /// renaming a member changes the key that readers and writers must agree on.
        /// </summary>
        public enum IndexPlayer
        {
            UserId,
            UserName,
            PlayerSkill,
            TeamId,
            PositionId,
            UnitMstId,
            UnitUniqueId,
            UserUnitDataId,
            RTT,
            Rarity,
            MaxRarity,
            Element,
            AreaNo,
            UnitLevel,
            UnitLevelMax,
            UserRole,
            EntryReady,
            TeamSelectReady,
            IsCpu,
            CpuOn,
            DeckNo,
            BattleDataReady,
            PhotonRttStats,
            InternetReachability,
            InflowChannel,
        }

        /// <summary>
        /// The Photon player whose properties are read and written; every setter sends its table
        /// through this player's SetCustomProperties.
        /// </summary>
        private PhotonPlayer player;

        /// <summary>
        /// Property table taken from the player at construction; ContainsKey and GetValue read only
        /// from it.
        /// </summary>
        private Hashtable customProperties;

        /// <summary>
        /// The player must be non-null, because its customProperties is read right away.
        /// </summary>
        public PhotonPlayerContext(PhotonPlayer player)
        {
            this.player = player;
            customProperties = player.customProperties;
        }

        /// <summary>
        /// True when the wrapped player has the same Photon ID as the local client's player.
        /// </summary>
        private bool isMyPlayer
        {
            get
            {
                return (player.ID == PhotonNetwork.player.ID);
            }
        }

        /// <summary>ユーザID</summary>
        public int UserId
        {
            get
            {
                // Reads -1 when no user ID is stored; a stored value must be a boxed int, or the
                // cast in GetValue throws.
                return ContainsKey(IndexPlayer.UserId) ? GetValue<int>(IndexPlayer.UserId) : -1;
            }
        }

        /// <summary>ユーザ名</summary>
        public string UserName
        {
            get
            {
                // An absent name reads as an empty string, but a key present with a null value
                // comes back as null, since casting null to string succeeds.
                return ContainsKey(IndexPlayer.UserName) ? GetValue<string>(IndexPlayer.UserName) : string.Empty;
            }
        }

        /// <summary>プレイヤースキル</summary>
        public int PlayerSkill
        {
            get
            {
                // Skill defaults to 0, unlike the ID properties, which use -1.
                return ContainsKey(IndexPlayer.PlayerSkill) ? GetValue<int>(IndexPlayer.PlayerSkill) : 0;
            }
        }

        /// <summary>チーム番号</summary>
        public int TeamId
        {
            get
            {
                // Team and position both default to 0, so an unassigned player reads as team 0,
                // position 0, and only ContainsKey tells it apart from one explicitly set to 0.
                return ContainsKey(IndexPlayer.TeamId) ? GetValue<int>(IndexPlayer.TeamId) : 0;
            }
        }

        /// <summary>チーム内ポジション</summary>
        public int PositionId
        {
            get
            {
                return ContainsKey(IndexPlayer.PositionId) ? GetValue<int>(IndexPlayer.PositionId) : 0;
            }
        }

        /// <summary>ユニットマスタID</summary>
        public int UnitMstId
        {
            get
            {
                return ContainsKey(IndexPlayer.UnitMstId) ? GetValue<int>(IndexPlayer.UnitMstId) : -1;
            }
        }

        /// <summary>ユニットユニークID</summary>
        public int UnitUniqueId
        {
            get
            {
                return ContainsKey(IndexPlayer.UnitUniqueId) ? GetValue<int>(IndexPlayer.UnitUniqueId) : -1;
            }
        }

        /// <summary>ユーザユニットデータID</summary>
        public long UserUnitDataId
        {
            get
            {
                // Read as long, so the stored value must be a boxed long; every setter for this
                // key takes a long parameter, which keeps the cast valid. An int stored here, for
                // example 5, would make GetValue<long> throw InvalidCastException even though 5
                // fits in a long.
                return ContainsKey(IndexPlayer.UserUnitDataId) ? GetValue<long>(IndexPlayer.UserUnitDataId) : -1;
            }
        }

        /// <summary>ユニットレベル</summary>
        public int UnitLevel
        {
            get
            {
                // Unit level, maximum level, rarity, maximum rarity, element and area number all
                // read as -1 when absent.
                return ContainsKey(IndexPlayer.UnitLevel) ? GetValue<int>(IndexPlayer.UnitLevel) : -1;
            }
        }

        /// <summary>ユニット最大レベル</summary>
        public int UnitLevelMax
        {
            get
            {
                return ContainsKey(IndexPlayer.UnitLevelMax) ? GetValue<int>(IndexPlayer.UnitLevelMax) : -1;
            }
        }

        /// <summary>ユニットレアリティ</summary>
        public int Rarity
        {
            get
            {
                return ContainsKey(IndexPlayer.Rarity) ? GetValue<int>(IndexPlayer.Rarity) : -1;
            }
        }

        /// <summary>ユニット限界突破数</summary>
        public int MaxRarity
        {
            get
            {
                return ContainsKey(IndexPlayer.MaxRarity) ? GetValue<int>(IndexPlayer.MaxRarity) : -1;
            }
        }

        /// <summary>属性</summary>
        public int Element
        {
            get
            {
                return ContainsKey(IndexPlayer.Element) ? GetValue<int>(IndexPlayer.Element) : -1;
            }
        }

        /// <summary>エリア番号</summary>
        public int AreaNo
        {
            get
            {
                return ContainsKey(IndexPlayer.AreaNo) ? GetValue<int>(IndexPlayer.AreaNo) : -1;
            }
        }

        /// <summary>ユーザの権限</summary>
        public int UserRole
        {
            get
            {
                // An absent role reads as 2, not -1 like the other integer properties.
                return ContainsKey(IndexPlayer.UserRole) ? GetValue<int>(IndexPlayer.UserRole) : 2;
            }
        }

        /// <summary>デッキ番号</summary>
        public int DeckNo
        {
            get
            {
                // An absent deck number reads as 1, so deck 1 is reported until one is written.
                return ContainsKey(IndexPlayer.DeckNo) ? GetValue<int>(IndexPlayer.DeckNo) : 1;
            }
        }

        /// <summary>RTT</summary>
        public int RTT
        {
            get
            {
                // Holds the value last written by SetRTT, or the one taken from
                // networkingPeer.RoundTripTime by the matching setters; reads -1 when never
                // written.
                return ContainsKey(IndexPlayer.RTT) ? GetValue<int>(IndexPlayer.RTT) : -1;
            }
        }

        /// <summary>配置完了フラグ</summary>
        public bool EntryReady
        {
            get
            {
                // Flags read false until written, so a player whose flag key has not been set
                // counts as not ready.
                return ContainsKey(IndexPlayer.EntryReady) ? GetValue<bool>(IndexPlayer.EntryReady) : false;
            }
        }

        /// <summary>
        /// Written by SetTeamSelectReady; reads false when absent.
        /// </summary>
        public bool TeamSelectReady
        {
            get
            {
                return ContainsKey(IndexPlayer.TeamSelectReady) ? GetValue<bool>(IndexPlayer.TeamSelectReady) : false;
            }
        }

        /// <summary>CPUであるか</summary>
        public bool IsCpu
        {
            get
            {
                // Written only from the master client through SetCpu, but readable on any client.
                return ContainsKey(IndexPlayer.IsCpu) ? GetValue<bool>(IndexPlayer.IsCpu) : false;
            }
        }

        /// <summary>bool CPUがオンであるか</summary>
        public bool CpuOn
        {
            get
            {
                return ContainsKey(IndexPlayer.CpuOn) ? GetValue<bool>(IndexPlayer.CpuOn) : false;
            }
        }

        /// <summary>BattleData作成完了フラグ</summary>        
        public bool BattleDataReady
        {
            get
            {
                return ContainsKey(IndexPlayer.BattleDataReady) ? GetValue<bool>(IndexPlayer.BattleDataReady) : false;
            }
        }

        /// <summary>Photonの通信環境</summary>
        public CustomPhotonRttStatsSyncValues PhotonRttStats
        {
            get
            {
                // Reads null when absent, so callers must check for null before using the stats
                // object.
                return ContainsKey(IndexPlayer.PhotonRttStats) ? GetValue<CustomPhotonRttStatsSyncValues>(IndexPlayer.PhotonRttStats) : null;
            }
        }

        /// <summary>アプリケーションのインターネット接続状態</summary>
        public NetworkReachability InternetReachability
        {
            get
            {
                // Absent reachability reads as NotReachable.
                return ContainsKey(IndexPlayer.InternetReachability) ? GetValue<NetworkReachability>(IndexPlayer.InternetReachability) : NetworkReachability.NotReachable;
            }
        }

        /// <summary>プレイヤーの流入経路</summary>
        public InflowChannel InflowChannel
        {
            get
            {
                // The fully qualified Ralvizo.InflowChannel names the enum type, because inside
                // this class the bare name would bind to this property.
                return ContainsKey(IndexPlayer.InflowChannel) ? GetValue<InflowChannel>(IndexPlayer.InflowChannel) : Ralvizo.InflowChannel.Unknown;
            }
        }

        /// <summary>プレイヤーセッションが持っている項目か</summary>
        public bool ContainsKey(IndexPlayer key)
        {
            // Tests key presence only, so a key stored with a null value still counts as present.
            return customProperties.ContainsKey(key.ToString());
        }

        /// <summary>プレイヤーセッションの情報を取る</summary>
        public T GetValue<T>(IndexPlayer key)
        {
            // Casts straight from object with no type check: a value type needs the exact boxed
            // type (a boxed int cannot be cast to long), and a null value cast to a value type
            // throws. The properties above call ContainsKey first to get their defaults.
            return (T)customProperties[key.ToString()];
        }

        /// <summary>セッションに設定するハッシュテーブルにIndexPlayer型の項目を持った要素を追加する</summary>
        private void add(Hashtable table, IndexPlayer key, object value)
        {
            // Hashtable.Add throws on a duplicate key, so each setter must add any given key at
            // most once per table.
            table.Add(key.ToString(), value);
        }

        /// <summary>プレイヤーセッションに情報を設定する</summary>
        private void setCustomProperties(Hashtable table)
        {
            // Sends the table for this player; only the keys in the table are written, which is
            // why every setter builds a new table holding just its own keys.
            player.SetCustomProperties(table);
        }

        /// <summary>セッションが持っているプロパティを全てクリア</summary>
        public void Clear()
        {
            Hashtable table = new Hashtable();
            // Enum.GetValues, reached through the enum type name, yields all 25 members, so every
            // key is sent with a null value in one SetCustomProperties call.
            foreach (IndexPlayer key in IndexPlayer.GetValues(typeof(IndexPlayer)))
            {
                add(table, key, null);
            }
            setCustomProperties(table);
        }

        /// <summary>ユニットデータをセッションに設定</summary>
        public void SetUnitData(int deckNo, int unitMstId, int unitUniqueId, long userUnitDataId, int rarity, int maxRarity, int element, int unitLevel, int unitLevelMax)
        {
            // Sets the deck number and the eight unit fields in one update, leaving user, team and
            // readiness keys untouched.
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.DeckNo, deckNo);
            add(table, IndexPlayer.UnitMstId, unitMstId);
            add(table, IndexPlayer.UnitUniqueId, unitUniqueId);
            add(table, IndexPlayer.UserUnitDataId, userUnitDataId);
            add(table, IndexPlayer.Rarity, rarity);
            add(table, IndexPlayer.MaxRarity, maxRarity);
            add(table, IndexPlayer.Element, element);
            add(table, IndexPlayer.UnitLevel, unitLevel);
            add(table, IndexPlayer.UnitLevelMax, unitLevelMax);
            setCustomProperties(table);
        }

        /// <summary>クイック対戦時にセッションに設定</summary>
        public void SetQuickMatchData(int userId, string userName, int deckNo, int unitMstId, int element, int userRoleId)
        {
            // Quick match writes identity, deck, unit, element and role, plus RTT and reachability
            // sampled at the time of the call and the inflow channel from MatchingDataEntity.
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.UserId, userId);
            add(table, IndexPlayer.UserName, userName);
            add(table, IndexPlayer.DeckNo, deckNo);
            add(table, IndexPlayer.UnitMstId, unitMstId);
            add(table, IndexPlayer.Element, element);
            add(table, IndexPlayer.UserRole, userRoleId);
            // RTT is taken from the networking peer at this moment, so it reflects the connection
            // when the call is made rather than any earlier value.
            add(table, IndexPlayer.RTT, PhotonNetwork.networkingPeer.RoundTripTime);
            add(table, IndexPlayer.InternetReachability, Application.internetReachability);
            add(table, IndexPlayer.InflowChannel, MatchingDataEntity.inflowChannel);
            setCustomProperties(table);
        }

        /// <summary>誰でも部屋のフリー対戦時にセッションに設定</summary>
        public void SetFreeMatchData(int userId, string userName, int playerSkill, int areaNo, int deckNo, int unitMstId, int unitUniqueId, long userUnitDataId, int rarity, int maxRarity, int element, int unitLevel, int unitLevelMax)
        {
            // Free match writes the nine keys of SetUnitData plus identity, skill, area, RTT,
            // reachability and inflow channel: sixteen keys in one update.
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.UserId, userId);
            add(table, IndexPlayer.UserName, userName);
            add(table, IndexPlayer.PlayerSkill, playerSkill);
            add(table, IndexPlayer.AreaNo, areaNo);
            add(table, IndexPlayer.DeckNo, deckNo);
            add(table, IndexPlayer.UnitMstId, unitMstId);
            add(table, IndexPlayer.UnitUniqueId, unitUniqueId);
            add(table, IndexPlayer.UserUnitDataId, userUnitDataId);
            add(table, IndexPlayer.Rarity, rarity);
            add(table, IndexPlayer.MaxRarity, maxRarity);
            add(table, IndexPlayer.Element, element);
            add(table, IndexPlayer.UnitLevel, unitLevel);
            add(table, IndexPlayer.UnitLevelMax, unitLevelMax);
            add(table, IndexPlayer.RTT, PhotonNetwork.networkingPeer.RoundTripTime);
            add(table, IndexPlayer.InternetReachability, Application.internetReachability);
            add(table, IndexPlayer.InflowChannel, MatchingDataEntity.inflowChannel);
            setCustomProperties(table);
        }

        /// <summary>協力プレイルームの個人戦でセッションに設定</summary>
        public void SetPrivateUniData(int deckNo, int unitMstId, long userUnitDataId, int unitUniqueId, int rarity, int maxRarity, int element, int unitLevel, int unitLevelMax)
        {
            // Here userUnitDataId comes before unitUniqueId in the parameter list, the reverse of
            // SetUnitData; because the first is long, passing them swapped does not compile, since
            // a long argument cannot go into the int parameter.
            Hashtable table = new Hashtable();
            // EntryReady is written as true in the same call as the unit data it refers to, rather
            // than through a separate SetEntryReady call.
            add(table, IndexPlayer.EntryReady, true);
            add(table, IndexPlayer.DeckNo, deckNo);
            add(table, IndexPlayer.UnitMstId, unitMstId);
            add(table, IndexPlayer.UnitUniqueId, unitUniqueId);
            add(table, IndexPlayer.UserUnitDataId, userUnitDataId);
            add(table, IndexPlayer.Rarity, rarity);
            add(table, IndexPlayer.MaxRarity, maxRarity);
            add(table, IndexPlayer.Element, element);
            add(table, IndexPlayer.UnitLevel, unitLevel);
            add(table, IndexPlayer.UnitLevelMax, unitLevelMax);
            add(table, IndexPlayer.InflowChannel, MatchingDataEntity.inflowChannel);
            setCustomProperties(table);
        }

        /// <summary>協力プレイルームのチーム戦でセッションに設定</summary>
        public void SetPrivateUniData(int areaNo, int position, int team, int deckNo, int unitMstId, long userUnitDataId, int unitUniqueId, int rarity, int maxRarity, int element, int unitLevel, int unitLevelMax)
        {
            // The team variant adds area, position and team to the individual variant's keys;
            // overload resolution picks it by argument count, 12 here against 9.
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.AreaNo, areaNo);
            add(table, IndexPlayer.PositionId, position);
            add(table, IndexPlayer.TeamId, team);
            add(table, IndexPlayer.EntryReady, true);
            add(table, IndexPlayer.DeckNo, deckNo);
            add(table, IndexPlayer.UnitMstId, unitMstId);
            add(table, IndexPlayer.UnitUniqueId, unitUniqueId);
            add(table, IndexPlayer.UserUnitDataId, userUnitDataId);
            add(table, IndexPlayer.Rarity, rarity);
            add(table, IndexPlayer.MaxRarity, maxRarity);
            add(table, IndexPlayer.Element, element);
            add(table, IndexPlayer.UnitLevel, unitLevel);
            add(table, IndexPlayer.UnitLevelMax, unitLevelMax);
            add(table, IndexPlayer.InflowChannel, MatchingDataEntity.inflowChannel);
            setCustomProperties(table);
        }

        /// <summary>プレイヤースキルをセッションに設定</summary>
        public void SetPlayerSkill(int playerSkill)
        {
            // Each single-key setter from here on sends a one-entry table, so every call is a
            // separate property update; a bulk setter or SetTeam(team, position) sends several
            // keys together.
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.PlayerSkill, playerSkill);
            setCustomProperties(table);
        }

        /// <summary>RTTをセッションに設定</summary>
        public void SetRTT(int rtt)
        {
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.RTT, rtt);
            setCustomProperties(table);
        }

        /// <summary>ユニットマスタIDをセッションに設定</summary>
        public void SetUnitMstId(int unitMstId)
        {
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.UnitMstId, unitMstId);
            setCustomProperties(table);
        }

        /// <summary>ユニットユニークIDをセッションに設定</summary>
        public void SetUnitUniqueId(int unitUniqueId)
        {
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.UnitUniqueId, unitUniqueId);
            setCustomProperties(table);
        }

        /// <summary>セッションにユーザユニットデータIDをセッションに設定</summary>
        public void SetUserUnitDataId(long userUnitDataId)
        {
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.UserUnitDataId, userUnitDataId);
            setCustomProperties(table);
        }

        /// <summary>チーム番号をセッションに設定</summary>
        public void SetTeam(int team)
        {
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.TeamId, team);
            setCustomProperties(table);
        }

        /// <summary>チーム内ポジションをセッションに設定</summary>
        public void SetPosition(int position)
        {
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.PositionId, position);
            setCustomProperties(table);
        }

        /// <summary>チーム番号、チーム内ポジションをセッションに設定</summary>
        public void SetTeam(int team, int position)
        {
            // Sends team and position in one SetCustomProperties call rather than the two that
            // calling SetTeam and SetPosition in turn would make.
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.TeamId, team);
            add(table, IndexPlayer.PositionId, position);
            setCustomProperties(table);
        }

        /// <summary>ユーザIDと名前をセッションに設定、RTTも設定される</summary>
        public void SetMatchingData(int userId, string userName)
        {
            // Unlike the quick and free match setters, this does not write the inflow channel.
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.UserId, userId);
            add(table, IndexPlayer.UserName, userName);
            add(table, IndexPlayer.RTT, PhotonNetwork.networkingPeer.RoundTripTime);
            add(table, IndexPlayer.InternetReachability, Application.internetReachability);
            setCustomProperties(table);
        }

        /// <summary>ユニットレアリティをセッションに設定</summary>
        public void SetRarity(int rarity)
        {
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.Rarity, rarity);
            setCustomProperties(table);
        }

        /// <summary>属性をセッションに設定</summary>
        public void SetElement(int element)
        {
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.Element, element);
            setCustomProperties(table);
        }

        /// <summary>エリア番号をセッションに設定</summary>
        public void SetAreaNo(int areaNo)
        {
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.AreaNo, areaNo);
            setCustomProperties(table);
        }

        /// <summary>ユニットレベルをセッションに設定</summary>
        public void SetUnitLevel(int unitLevel)
        {
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.UnitLevel, unitLevel);
            setCustomProperties(table);
        }

        /// <summary>ユニット最大レベルをセッションに設定</summary>
        public void SetUnitLevelMax(int unitLevelMax)
        {
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.UnitLevelMax, unitLevelMax);
            setCustomProperties(table);
        }

        /// <summary>ユーザの権限をセッションに設定</summary>
        public void SetUserRole(int userRoleId)
        {
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.UserRole, userRoleId);
            setCustomProperties(table);
        }

        /// <summary>配置完了フラグをセッションに設定</summary>
        public void SetEntryReady(bool ready)
        {
            // Allows the flag to be set back to false, which the private-room setters never do
            // because they always write true.
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.EntryReady, ready);
            setCustomProperties(table);
        }

        /// <summary>チーム選択確定フラグをセッションに設定</summary>
        public void SetTeamSelectReady(bool ready)
        {
            // Backs the TeamSelectReady property, which reads false until this is called.
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.TeamSelectReady, ready);
            setCustomProperties(table);
        }

        /// <summary>デッキ番号をセッションに設定</summary>
        public void SetDeckNo(int deckNo)
        {
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.DeckNo, deckNo);
            setCustomProperties(table);
        }

        /// <summary>CPUであるかをセッションに設定</summary>
        public void SetCpu(bool isCpu)
        {
            // A non-master client returns here without sending anything or raising an error, so
            // its call has no effect.
            if (!PhotonNetwork.isMasterClient)
                return;
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.IsCpu, isCpu);
            setCustomProperties(table);
        }

        /// <summary>CPUが起動中であるかをセッションに設定</summary>
        public void SetCpuOn(bool cpuOn)
        {
            // Same master-only check as SetCpu.
            if (!PhotonNetwork.isMasterClient)
                return;
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.CpuOn, cpuOn);
            setCustomProperties(table);
        }

        /// <summary>BattleData作成完了フラグをセッションに設定</summary>
        public void SetBattleDataReady(bool ready)
        {
            // Backs BattleDataReady, which reads false until this is first called.
            Hashtable table = new Hashtable();
            add(table, IndexPlayer.BattleDataReady, ready);
            setCustomProperties(table);
        }

        /// <summary>Photonの通信環境をセッションに設定</summary>
        public void SetPhotonRttStats(CustomPhotonRttStatsSyncValues stats)
        {
            Hashtable table = new Hashtable();
            // The stats object goes into the table unconverted, and PhotonRttStats reads it back
            // by casting to the same type.
            add(table, IndexPlayer.PhotonRttStats, stats);
            setCustomProperties(table);
        }

        /// <summary>プレイヤーの流入経路をセッションに設定</summary>
        public void SetInflowChannel(InflowChannel channel)
        {
            Hashtable table = new Hashtable();
            // Replaces the channel that the bulk setters copy from
            // MatchingDataEntity.inflowChannel with one chosen by the caller.
            add(table, IndexPlayer.InflowChannel, channel);
            setCustomProperties(table);
        }
    }
}
