/*
 * Builds the per-user rows of a battle result. Each result record is joined by userId with the
 * battle's user record and unit record, and with the unit master data for that unit. The data
 * comes from the static lists on BattleResultDataEntity, so those must be filled before
 * InitializeData runs; the unit master is queried once for every unit id in the battle. Each row
 * also carries a UnitIcon.UnitIconData built from the master record and the sprite from
 * UnitIconLoader.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Ralvizo
{
    public class BattleResultUserDataModel
    {
        [SerializeField] private List<BattleResultUserDataEntity> battleResultUserDataList;
        [SerializeField] private List<BattleUserUnitDataEntity> battleUserUnitDataList;

        public void InitializeData(List<BattleResultUserDataRecord> records)
        {
            // UnitIconLoader is registered as a singleton here if it is not yet available, because
            // getUnitIconData reads UnitIconLoader.Instance for every user below.
            if (!(Lorroren.Common.SingletonRegister.SingletonManager.AvailabilityOfSingleton<UnitIconLoader>().IsAvailable))
            {
                Lorroren.Common.SingletonRegister.SingletonManager.RegisterSingleton<UnitIconLoader>();
            }
            UnitMstAccess unitMstAccess = new UnitMstAccess();

            this.battleResultUserDataList = new List<BattleResultUserDataEntity>();
            // The ids are taken from all unit records of the battle, not just the users in
            // records, so one master query covers every row; duplicate ids are passed on as they
            // are.
            IEnumerable<int> unitMstIds = BattleResultDataEntity.BattleUserUnitDataRecordList.Select(v => v.unitMstId);
            //ユニットMstを取得する
            List<UnitMstRecord> unitMstRecords = unitMstAccess.GetDataByUnitMstIds(unitMstIds);
            // One result entity is produced per input record, in input order, and the list is
            // replaced on each call.
            for (var i = 0; i < records.Count; i++)
            {
                // Only the first user record with a matching userId is used; if none matches,
                // FirstOrDefault gives the type's default value.
                BattleUserDataRecord battleUserData 
                        = BattleResultDataEntity.BattleUserDataRecordList
                                .Where(record => record.userId == records[i].userId)
                                    .FirstOrDefault();
                // Likewise only the first unit record for the user is taken, so a user with
                // several unit records is shown with that one unit.
                BattleUserUnitDataRecord battleUserUnitData 
                        = BattleResultDataEntity.BattleUserUnitDataRecordList
                                .Where(record => record.userId == records[i].userId)
                                    .FirstOrDefault();
                // battleUserUnitDataを使用して、unitMstRecordsからレコードを取得する
                UnitMstRecord unitMstRecord = unitMstRecords
                                                .Where(record => record.unitMstId == battleUserUnitData.unitMstId)
                                                    .FirstOrDefault();
                // The icon data is derived from the unit record chosen above and its master
                // record, which was looked up from unitMstRecords by unitMstId.
                UnitIcon.UnitIconData unitIconData = getUnitIconData(battleUserUnitData, unitMstRecord);


                // The same unit and master records go into the unit entity, so the entity and its
                // icon always describe the same unit.
                BattleUserUnitDataEntity battleUserUnitDataEntity = new BattleUserUnitDataEntity(battleUserUnitData, unitMstRecord, unitIconData);
                BattleUserDataEntity battleUserDataEntity = new BattleUserDataEntity(battleUserData);

                // userName is taken from the battle user record, not the result record, and is
                // passed to the result entity separately.
                BattleResultUserDataEntity battleResultUserDataEntity = new BattleResultUserDataEntity(records[i], battleUserData.userName, battleUserUnitDataEntity, battleUserDataEntity);
                this.battleResultUserDataList.Add(battleResultUserDataEntity);
            }
        }

        /// <summary>
        /// Fills the icon from the master record: star and max star from rarity and maxRarity,
        /// level fixed at 1, and max level and element from the master. For example, a master with
        /// rarity 3, maxRarity 5 and maxLevel 60 yields iStar 3, iStarMax 5, iLv 1 and iLvMax 60.
        /// Only the sprite depends on the battle unit record, via its unitMstId.
        /// </summary>
        private UnitIcon.UnitIconData getUnitIconData(BattleUserUnitDataRecord battleUserUnitData, UnitMstRecord unitMstRecord)
        {
            UnitIcon.UnitIconData unitIconData = new UnitIcon.UnitIconData();
            unitIconData.spriteUnit = UnitIconLoader.Instance.GetUnitSprite(battleUserUnitData.unitMstId);
            unitIconData.iStar = unitMstRecord.rarity;
            unitIconData.iStarMax = unitMstRecord.maxRarity;
            unitIconData.iLv = 1;
            unitIconData.iLvMax = unitMstRecord.maxLevel;
            unitIconData.iElement = unitMstRecord.element;
            return unitIconData;
        }


        /// <summary>
        /// Null until InitializeData has run once.
        /// </summary>
        public List<BattleResultUserDataEntity> BattleResultUserDataList
        {
            get { return this.battleResultUserDataList; }
        }

        public List<BattleUserUnitDataEntity> BattleUserUnitDataList
        {
            get { return this.battleUserUnitDataList; }
        }

        // それぞれのレコード１つずつに格納する
        [System.Serializable]
        public struct BattleResultUserDataEntity
        {
            // バトルユーザーを特定するID
            public int userId;
            // ユーザー名
            public string userName;

            // バトルチームを特定するID
            public int teamId;

            // ユーザー獲得ポイント
            public int point;

            // ランキング
            public int rank;

            // 敵を倒した回数
            public int killCount;

            // 敵に倒された回数
            public int beKilledCount;

            // 自殺回数
            public int suicideCount;

            // 敵本体に与えたダメージ量
            public int damagePoint;

            // 敵本体から受けたダメージ量
            public int damageLoss;

            // 敵討伐グレードのランク
            public int killGrade;

            // 敵に倒されたときの討伐グレードのランク
            public int deathGrade;

            // 敵本体に与えたダメージ量に対する討伐グレードのランク
            public int damageGrade;

            // 討伐グレードの総合ランク
            public int totalGrade;

            // ユーザー失格フラグ
            public int disqualifiedFlg;

            // ゲーム終了時の接続状況
            public int connectStatus;

            /// <summary>
            /// Both nested values are structs, so each result entity holds its own copy of the unit
            /// and user data.
            /// </summary>
            public BattleUserUnitDataEntity battleUserUnitDataEntity;
            public BattleUserDataEntity battleUserDataEntity;

            public BattleResultUserDataEntity(BattleResultUserDataRecord record,
                                              string userName,
                                              BattleUserUnitDataEntity battleUserUnitDataEntity,
                                              BattleUserDataEntity battleUserDataEntity)
            {
                // Copies each result field unchanged. A NullReferenceException inside the block is
                // logged and sends the player to the home page through BattleEntryLogic, and the
                // constructor returns normally.
                try
                {
                    this.userId = record.userId;
                    this.userName = userName;

                    this.teamId = record.teamId;
                    this.point = record.point;
                    this.rank = record.rank;
                    this.killCount = record.killCount;
                    this.beKilledCount = record.beKilledCount;
                    this.suicideCount = record.suicideCount;
                    this.damagePoint = record.damagePoint;
                    this.damageLoss = record.damageLoss;
                    this.killGrade = record.killGrade;
                    this.deathGrade = record.deathGrade;
                    this.damageGrade = record.damageGrade;
                    this.totalGrade = record.totalGrade;
                    this.disqualifiedFlg = record.disqualifiedFlg;
                    this.connectStatus = record.connectStatus;

                    this.battleUserUnitDataEntity = battleUserUnitDataEntity;
                    this.battleUserDataEntity = battleUserDataEntity;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleResultUserData 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }
            }
        }

        [System.Serializable]
        public struct BattleUserDataEntity
        {
            public int userId;
            public string userName;
            public int teamId;
            public int positionId;
            public int userRole;
            public int deckNo;
            public bool isCpu;
            public bool isEnemy;
            public bool isBoss;

            /// <summary>
            /// Copied field by field from the matching battle user record; the boolean flags are
            /// stored as they come, with no check that they agree with each other.
            /// </summary>
            public BattleUserDataEntity(BattleUserDataRecord record)
            {
                try
                {
                    this.userId = record.userId;
                    this.userName = record.userName;
                    this.teamId = record.teamId;
                    this.positionId = record.positionId;
                    this.userRole = record.userRole;
                    this.deckNo = record.deckNo;
                    this.isCpu = record.isCpu;
                    this.isEnemy = record.isEnemy;
                    this.isBoss = record.isBoss;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleUserData 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }
            }
        }

        [System.Serializable]
        public struct BattleUserUnitDataEntity
        {
            public int battleUserUnitDataId;
            public int battleDataId;
            public int userId;
            public long userUnitDataId;
            public int unitMstId;
            public float unitSize;
            public int element;
            public int hp;
            public float power;
            public int attack;
            public int breaks;
            public int jump;
            public float elementCorrection;
            public float bounce;
            public int movePatternId;
            public int lifePoint;
            public int skillMstId;
            public int skillLevel;

            //本番データ代入用
            public UnitMstRecord unitMstRecord;

            // 表示用 
            public UnitIcon.UnitIconData unitIconData;

            /// <summary>
            /// Numeric stats, including the float size, power, element correction and bounce
            /// values, are copied without conversion; unitMstRecord and unitIconData come from the
            /// caller and are stored as given.
            /// </summary>
            public BattleUserUnitDataEntity(BattleUserUnitDataRecord record, UnitMstRecord unitMstRecord, UnitIcon.UnitIconData unitIconData)
            {
                try
                {
                    this.battleUserUnitDataId = record.battleUserUnitDataId;
                    this.battleDataId = record.battleDataId;
                    this.userId = record.userId;
                    this.userUnitDataId = record.userUnitDataId;
                    this.unitMstId = record.unitMstId;
                    this.unitSize = record.unitSize;
                    this.element = record.element;
                    this.hp = record.hp;
                    this.power = record.power;
                    this.attack = record.attack;
                    this.breaks = record.breaks;
                    this.jump = record.jump;
                    this.elementCorrection = record.elementCorrection;
                    this.bounce = record.bounce;
                    this.movePatternId = record.movePatternId;
                    this.lifePoint = record.lifePoint;
                    this.skillMstId = record.skillMstId;
                    this.skillLevel = record.skillLevel;



                    this.unitMstRecord = unitMstRecord;
                    this.unitIconData = unitIconData;
                }
                catch (System.NullReferenceException)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("BattleUserUnitData 取得失敗");
                    BattleEntryLogic.TransitToHomePage();
                }

            }
        }

    }
}
