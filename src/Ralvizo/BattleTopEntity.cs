/*
 * Converts battle-related master records into plain value structs that the rest of the program
 * reads, grouped as nested types of BattleTopEntity. Most constructors copy fields one by one from
 * a record and turn any NullReferenceException raised while copying into the exception built by
 * BattleMasterNotFoundException.New, with a message naming that master. Composite structs such as
 * BattleTopOnlineDataEntity, BattleSoloDataEntity and BattlePrivateSelectStageEntity either build
 * their parts from records or take parts the caller has already built. Because these are structs,
 * assigning one copies its fields, but List fields stay references shared with whoever passed them
 * in.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ralvizo
{
    /// <summary>
    /// Has no state or members of its own; it only groups the entity structs below, so callers name
    /// them as BattleTopEntity followed by the struct name.
    /// </summary>
    public class BattleTopEntity
    {
        /// <summary>
        /// Bundles what the online battle top reads for one battle: open status, the battle, stage
        /// and reward masters, reward probability rows, trap priorities and CPU units.
        /// </summary>
        public struct BattleTopOnlineDataEntity
        {

            public BattleOpenStatus battleOpenStatus;

            public BattleTopBattleMstDataEntity battleTopBattleMstDataEntity;

            public BattleTopStageMstDataEntity battleTopStageMstDataEntity;

            public BattleRewardDataEntity battleRewardDataEntity;

            public List<BattleRewardProbabilityEntity> battleRewardProbabilityEntityList;

            public List<BattleRewardProbabilityEntity> battleRewardProbabilityEntityListAll;

            public List<StageTrapPriorityDataEntity> stageTrapPriorityDataEntityList;

            public List<BattleConquestCpuUnitMstRecord> battleConquestCpuUnitMstEntityList;

            /// <summary>
            /// Builds the parts in order: battle, stage and reward structs first, then the two
            /// probability lists, then the trap list; the first nested constructor that throws
            /// stops the rest. This constructor has no try block of its own, so a null list
            /// argument makes its foreach throw a plain NullReferenceException rather than the
            /// not-found exception.
            /// </summary>
            public BattleTopOnlineDataEntity(BattleOpenStatus battleOpenStatus, BattleMstRecord battleTopBattleMstDataEntity, StageMstRecord battleTopStageMstDataEntity, BattleRewardMstRecord battleRewardDataEntity, List<BattleRewardProbabilityMstRecord> battleRewardProbabilityEntityList, List<StageTrapPriorityMstRecord> stageTrapPriorityDataEntityList, List<BattleConquestCpuUnitMstRecord> battleConquestCpuUnitMstEntityList)
            {
                this.battleOpenStatus = battleOpenStatus;
                // Each nested constructor converts its own null-read failure, so the exception
                // message tells which of the battle, stage or reward master failed.
                this.battleTopBattleMstDataEntity = new BattleTopBattleMstDataEntity(battleTopBattleMstDataEntity);
                this.battleTopStageMstDataEntity = new BattleTopStageMstDataEntity(battleTopStageMstDataEntity);
                this.battleRewardDataEntity = new BattleRewardDataEntity(battleRewardDataEntity);
                // Two lists come from the same input: every probability row goes into
                // battleRewardProbabilityEntityListAll, and only rows with priority above zero go
                // into battleRewardProbabilityEntityList. For rows with priorities 0, 2 and 5, the
                // filtered list gets two entries and the full list three, both in input order.
                this.battleRewardProbabilityEntityList = new List<BattleRewardProbabilityEntity>();
                this.battleRewardProbabilityEntityListAll = new List<BattleRewardProbabilityEntity>();
                foreach (var entity in battleRewardProbabilityEntityList) {
                    // A zero or negative priority keeps the row out of the filtered list only; the
                    // next statement still adds it to the full list.
                    if (entity.priority > 0) {
                        this.battleRewardProbabilityEntityList.Add(new BattleRewardProbabilityEntity(entity));
                    }
                    this.battleRewardProbabilityEntityListAll.Add(new BattleRewardProbabilityEntity(entity));
                }
                // Each trap record is wrapped in a new StageTrapPriorityDataEntity, so the stored
                // list is a fresh List, not the argument itself.
                this.stageTrapPriorityDataEntityList = new List<StageTrapPriorityDataEntity>();
                foreach (var entity in stageTrapPriorityDataEntityList) {
                    this.stageTrapPriorityDataEntityList.Add(new StageTrapPriorityDataEntity(entity));
                }
                // Unlike the other lists, this one is the very List instance the caller passed,
                // with no copy or conversion, so later changes made through either reference are
                // seen by both; a null argument is stored as null.
                this.battleConquestCpuUnitMstEntityList = battleConquestCpuUnitMstEntityList;
            }
        }

        /// <summary>
        /// Flattened copy of a battle master record; its start and end instants are kept both as
        /// DateTime values and as preformatted strings.
        /// </summary>
        public struct BattleTopBattleMstDataEntity
        {

            public int battleMstId;

            public int stageMstId;
            
            public int battleRewardMstId;
            
            public int battleRewardCountSetId;
            
            public int battleTipMstId;
            
            public string description;
            
            public int limitTime;
            
            public int format;
            
            public int ruleType;
            
            public int cost;
            
            public DateTime startDateTime;
            
            public string startDate;
            
            public string startTime;
            
            public string startDayOfTheWeek;
            
            public DateTime endDateTime;
            
            public string endDate;
            
            public string endTime;
            
            public string endDayOfTheWeek;

            /// <summary>
            /// The formatted strings are computed once here; assigning startDateTime or endDateTime
            /// later does not update startDate, startTime or the day-of-week fields.
            /// </summary>
            public BattleTopBattleMstDataEntity(BattleMstRecord record)
            {
                try
                {
                    this.battleMstId = record.battleMstId;
                    this.stageMstId = record.stageMstId;
                    // This copies the reward id from the record, so battleRewardMstId may
                    // differ from battleMstId here.
                    this.battleRewardMstId = record.battleRewardMstId;
                    this.battleRewardCountSetId = record.battleRewardCountSetId;
                    this.battleTipMstId = record.battleTipMstId;
                    this.description = record.description;
                    this.limitTime = record.limitTime;
                    this.format = record.format;
                    this.ruleType = record.ruleType;
                    this.cost = record.cost;
                    // ToString with a custom pattern uses the current culture: "/" and ":" become
                    // that culture's date and time separators, and "dddd" gives the culture's full
                    // weekday name, so these strings depend on the thread culture at construction.
                    this.startDateTime = record.startTime;
                    // "MM/dd" zero-pads month and day to two digits, and "HH:mm" uses a 24-hour
                    // clock, so a start at five past two in the afternoon reads "14:05".
                    this.startDate = record.startTime.ToString("MM/dd");
                    this.startTime = record.startTime.ToString("HH:mm");
                    this.startDayOfTheWeek = record.startTime.ToString("dddd");
                    this.endDateTime = record.endTime;
                    this.endDate = record.endTime.ToString("MM/dd");
                    this.endTime = record.endTime.ToString("HH:mm");
                    this.endDayOfTheWeek = record.endTime.ToString("dddd");
                }
                catch (NullReferenceException)
                {
                    // Only NullReferenceException is converted; any other exception raised while
                    // reading the record passes through unchanged.
                    throw BattleMasterNotFoundException.New("BattleMstがありません。");
                }
            }
        }

        /// <summary>
        /// Holds the stage master fields the battle top needs; it has the same fields as
        /// StageDataEntity but is a separate type.
        /// </summary>
        public struct BattleTopStageMstDataEntity
        {

            public int stageMstId;

            public string stageName;

            public string sceneName;

            public int soundBattleMstId;

            public string stageDescription;

            public BattleTopStageMstDataEntity(StageMstRecord record)
            {
                try
                {
                    this.stageMstId = record.stageMstId;
                    this.stageName = record.stageName;
                    this.sceneName = record.sceneName;
                    this.soundBattleMstId = record.soundBattleMstId;
                    this.stageDescription = record.stageDescription;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("StageMstがありません。");
                }
            }
        }

        /// <summary>
        /// One trap priority row for a stage; the image path is derived from trapId on demand
        /// rather than stored.
        /// </summary>
        public struct StageTrapPriorityDataEntity
        {
            
            public int stageMstId;
            
            public int trapId;
            
            public int priority;

            /// <summary>
            /// Icon file of the trap, the same path TrapIconLoader downloads.
            /// </summary>
            public string trapImagePath
            {
                // The path is rebuilt on every read from the singleton's current
                // strTrapIconImagePath, so that instance must be available when the property is
                // read, not when the struct is built; for trapId 12 the result is the prefix
                // followed by "12.png".
                get { return RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strTrapIconImagePath + trapId + ".png"; }
            }

            /// <summary>
            /// Copies the priority as given; only reward probability rows are filtered by priority,
            /// in BattleTopOnlineDataEntity, and trap rows are not.
            /// </summary>
            public StageTrapPriorityDataEntity(StageTrapPriorityMstRecord record)
            {
                try
                {
                    this.stageMstId = record.stageMstId;
                    this.trapId = record.trapId;
                    this.priority = record.priority;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("StageTrapPriorityMstがありません。");
                }
            }
        }

        /// <summary>
        /// isView is copied as an int with no conversion to bool, so callers compare its value
        /// themselves.
        /// </summary>
        public struct BattleRewardDataEntity
        {

            public int battleRewardMstId;

            public string name;

            public int isView;

            public BattleRewardDataEntity(BattleRewardMstRecord record)
            {
                try
                {
                    this.battleRewardMstId = record.battleRewardMstId;
                    this.name = record.name;
                    this.isView = record.isView;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("BattleRewardDataがありません。");
                }
            }
        }
        
        /// <summary>
        /// One reward probability row; its priority decides whether BattleTopOnlineDataEntity puts
        /// it in the filtered list, and probability is copied unchanged with no normalising or
        /// range check.
        /// </summary>
        public struct BattleRewardProbabilityEntity
        {
            
            public int battleRewardMstId;
            
            public int itemId;
            
            public int probability;
            
            public int priority;

            public BattleRewardProbabilityEntity(BattleRewardProbabilityMstRecord record)
            {
                try
                {
                    this.battleRewardMstId = record.battleRewardMstId;
                    this.itemId = record.itemId;
                    this.probability = record.probability;
                    this.priority = record.priority;
                }
                catch (System.NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("BattleRewardProbabilityがありません。");
                }
            }
        }
        
        /// <summary>
        /// Copies a tip master row field for field, with no formatting, unlike the battle master
        /// struct.
        /// </summary>
        public struct BattleTipEntity
        {
            
            public int battleTipMstId;
            
            public int tipType;
            
            public int format;
            
            public string detail;

            public BattleTipEntity(BattleTipMstRecord record)
            {
                try
                {
                    this.battleTipMstId = record.battleTipMstId;
                    this.tipType = record.tipType;
                    this.format = record.format;
                    this.detail = record.detail;
                }
                catch (System.NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("BattleTipがありません。");
                }
            }
        }

        /// <summary>
        /// Keeps start and end only as raw DateTime values; unlike BattleTopBattleMstDataEntity, no
        /// formatted strings are produced.
        /// </summary>
        public struct PrivateMatchScheduleEntity
        {

            public int privateMatchScheduleMstId;

            public DateTime startTime;

            public DateTime endTime;

            public int cost;

            public PrivateMatchScheduleEntity(PrivateMatchScheduleMstRecord record)
            {
                try
                {
                    this.privateMatchScheduleMstId = record.privateMatchScheduleMstId;
                    this.startTime = record.startTime;
                    this.endTime = record.endTime;
                    this.cost = record.cost;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("PrivateMatchScheduleがありません。");
                }
            }
        }

        /// <summary>
        /// Pairs a solo category with its stage list and a lock flag, all supplied by the caller.
        /// </summary>
        public struct BattleSoloCategoryStageListMstEntity
        {

            public BattleSoloCategoryMstEntity battleSoloCategoryMstEntity;

            public List<BattleSoloMstEntity> battleSoloMstEntityList;

            public bool isLockRank;

            /// <summary>
            /// isLockRank is passed in rather than derived here, and the list is stored by
            /// reference, so this struct and the caller share its contents.
            /// </summary>
            public BattleSoloCategoryStageListMstEntity(BattleSoloCategoryMstEntity battleSoloCategoryMstEntity, List<BattleSoloMstEntity> battleSoloMstEntityList, bool isLockRank)
            {
                try
                {
                    this.battleSoloCategoryMstEntity = battleSoloCategoryMstEntity;
                    this.battleSoloMstEntityList = battleSoloMstEntityList;
                    this.isLockRank = isLockRank;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("BattleSoloCategoryStageListMstがありません。");
                }
            }
        }

        /// <summary>
        /// The open condition fields are copied as-is; nothing here checks them against other
        /// categories or ranks.
        /// </summary>
        public struct BattleSoloCategoryMstEntity
        {

            public int categoryId;

            public string categoryName;

            public int sortNo;

            public int elementId;

            public int openConditionCategoryId;

            public int openConditionRank;

            public BattleSoloCategoryMstEntity(BattleSoloCategoryMstRecord record)
            {
                try
                {
                    this.categoryId = record.categoryId;
                    this.categoryName = record.categoryName;
                    this.sortNo = record.sortNo;
                    this.elementId = record.elementId;
                    this.openConditionCategoryId = record.openConditionCategoryId;
                    this.openConditionRank = record.openConditionRank;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("BattleSoloCategoryMstがありません。");
                }
            }
        }

        /// <summary>
        /// Joins one solo stage record with its reward record; the reward struct is built inside
        /// the same try block.
        /// </summary>
        public struct BattleSoloMstEntity
        {

            public int battleSoloMstId;

            public int categoryId;

            public int categorySortNo;

            public int stageMstId;

            public int limitTime;

            public int lifePoint;

            public int tutorialType;

            public int ruleType;

            public int clearRewardId;

            public int rewardId;

            public int cost;

            public int openConditionBattleSoloMstId;

            public string description;

            public bool clearGoal;

            public bool clearSurvival;

            public bool clearKillAllEnemy;

            public int clearDamagePoint;

            public string clearDescription;

            public BattleSoloRewardEntity battleSoloRewardEntity;

            public BattleSoloMstEntity(BattleSoloMstRecord record, BattleSoloRewardMstRecord battleSoloRewardMstRecord)
            {
                try
                {
                    this.battleSoloMstId = record.battleSoloMstId;
                    this.categoryId = record.categoryId;
                    this.categorySortNo = record.categorySortNo;
                    this.stageMstId = record.stageMstId;
                    this.limitTime = record.limitTime;
                    this.lifePoint = record.lifePoint;
                    this.tutorialType = record.tutorialType;
                    this.ruleType = record.ruleType;
                    this.clearRewardId = record.clearRewardId;
                    this.rewardId = record.rewardId;
                    this.cost = record.cost;
                    this.openConditionBattleSoloMstId = record.openConditionBattleSoloMstId;
                    this.description = record.description;
                    this.clearGoal = record.clearGoal;
                    this.clearSurvival = record.clearSurvival;
                    this.clearKillAllEnemy = record.clearKillAllEnemy;
                    this.clearDamagePoint = record.clearDamagePoint;
                    this.clearDescription = record.clearDescription;
                    // A NullReferenceException while reading the reward record is caught first
                    // inside BattleSoloRewardEntity's constructor and rethrown with that
                    // constructor's message, not this one.
                    this.battleSoloRewardEntity = new BattleSoloRewardEntity(battleSoloRewardMstRecord);
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("BattleSoloMstがありません。");
                }
            }
        }

        /// <summary>
        /// Sequential is already the default layout for C# structs, so the attribute states the
        /// declaration-order layout explicitly rather than changing it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BattleSoloRewardEntity
        {

            public int battleSoloMstId { get; set; }

            public int rewardType { get; set; }

            public int itemId { get; set; }

            public int count { get; set; }

            /// <summary>
            /// The call to this() zero-initialises the auto-property backing fields before the body
            /// runs, so every field is assigned before the property setters are used, as a struct
            /// constructor must ensure.
            /// </summary>
            public BattleSoloRewardEntity(BattleSoloRewardMstRecord record) : this()
            {
                try
                {
                    this.battleSoloMstId = record.battleSoloMstId;
                    this.rewardType = record.rewardType;
                    this.itemId = record.itemId;
                    this.count = record.count;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("BattleSoloRewardMstがありません。");
                }
            }
        }

        /// <summary>
        /// Aggregates one solo battle from parts the caller has already built; the struct parts are
        /// copied by value, while both lists are the caller's own instances.
        /// </summary>
        public struct BattleSoloDataEntity
        {

            public BattleSoloCategoryMstEntity battleSoloCategoryMstEntity;

            public BattleSoloMstEntity battleSoloMstEntity;

            public StageDataEntity stageDataEntity;

            public List<StageTrapPriorityDataEntity> stageTrapPriorityDataEntity;

            public List<BattleSoloCpuUnitEntity> battleSoloCpuUnitEntity;

            public BattleSoloDataEntity(BattleSoloCategoryMstEntity battleSoloCategoryMstEntity, BattleSoloMstEntity battleSoloMstEntity, StageDataEntity stageDataEntity, List<StageTrapPriorityDataEntity> stageTrapPriorityDataEntity, List<BattleSoloCpuUnitEntity> battleSoloCpuUnitEntity)
            {
                try
                {
                    this.battleSoloCategoryMstEntity = battleSoloCategoryMstEntity;
                    this.battleSoloMstEntity = battleSoloMstEntity;
                    this.stageDataEntity = stageDataEntity;
                    this.stageTrapPriorityDataEntity = stageTrapPriorityDataEntity;
                    this.battleSoloCpuUnitEntity = battleSoloCpuUnitEntity;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("BattleSoloDataがありません。");
                }
            }
        }

        /// <summary>
        /// One CPU unit row copied field for field; bounce is the only float stat, and the others
        /// are ints or flags.
        /// </summary>
        public struct BattleSoloCpuUnitEntity
        {
            
            public int id;
            
            public int battleSoloMstId;
            
            public int unitMstId;
            
            public string name;
            
            public int positionId;
            
            public bool isEnemy;
            
            public bool isBoss;
            
            public int hp;
            
            public int power;
            
            public int attack;
            
            public int defense;
            
            public int breaks;
            
            public int jump;
            
            public float bounce;
            
            public int skillLevel;
            
            public int movePatternId;
            
            public int lifePoint;

            public BattleSoloCpuUnitEntity(BattleSoloCpuUnitMstRecord record)
            {
                try
                {
                    this.id = record.id;
                    this.battleSoloMstId = record.battleSoloMstId;
                    this.unitMstId = record.unitMstId;
                    this.name = record.name;
                    this.positionId = record.positionId;
                    this.isEnemy = record.isEnemy;
                    this.isBoss = record.isBoss;
                    this.hp = record.hp;
                    this.power = record.power;
                    this.attack = record.attack;
                    this.defense = record.defense;
                    this.breaks = record.breaks;
                    this.jump = record.jump;
                    this.bounce = record.bounce;
                    this.skillLevel = record.skillLevel;
                    this.movePatternId = record.movePatternId;
                    this.lifePoint = record.lifePoint;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("BattleSoloCpuUnitがありません。");
                }
            }
        }
        
        /// <summary>
        /// Carries the same stage master fields as StageDataEntity but exposes the id as stageId
        /// and adds a trap priority list, stored by reference rather than rebuilt as in
        /// BattleTopOnlineDataEntity.
        /// </summary>
        public struct StageEntity
        {
            
            public int stageId;
            
            public string stageName;
            
            public string stageDescription;
            
            public string sceneName;
            
            public int soundBattleMstId;
            
            public List<StageTrapPriorityDataEntity> stageTrapPriorityDataEntity;

            public StageEntity(StageMstRecord record,List<StageTrapPriorityDataEntity> stageTrapPriorityDataEntityList)
            {
                try
                {
                    this.stageId = record.stageMstId;
                    this.stageName = record.stageName;
                    this.stageDescription = record.stageDescription;
                    this.sceneName = record.sceneName;
                    this.soundBattleMstId = record.soundBattleMstId;
                    this.stageTrapPriorityDataEntity = stageTrapPriorityDataEntityList;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("StageMstがありません。");
                }
            }
        }

        /// <summary>
        /// Built from a plain id and name rather than from a record; the name is stored as given,
        /// even if null.
        /// </summary>
        public struct BattleRuleEntity
        {

            public int ruleId;

            public string name;

            public BattleRuleEntity(int ruleId, string name)
            {
                try
                {
                    this.ruleId = ruleId;
                    this.name = name;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("BattleRuleがありません。");
                }
            }
        }

        /// <summary>
        /// Pairs a schedule, a stage and a rule the caller has already built; the structs are
        /// copied, but the stage's trap list stays shared.
        /// </summary>
        public struct BattlePrivateSelectStageEntity
        {

            public PrivateMatchScheduleEntity privateMatchScheduleEntity;

            public StageEntity stageEntity;

            public BattleRuleEntity battleRuleEntity;

            public BattlePrivateSelectStageEntity(PrivateMatchScheduleEntity privateMatchScheduleEntity, StageEntity stageEntity, BattleRuleEntity battleRuleEntity)
            {
                try
                {
                    this.privateMatchScheduleEntity = privateMatchScheduleEntity;
                    this.stageEntity = stageEntity;
                    this.battleRuleEntity = battleRuleEntity;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("BattleRuleがありません。");
                }
            }
        }

        /// <summary>
        /// Field-for-field copy of a stage master, in the form BattleSoloDataEntity carries.
        /// </summary>
        public struct StageDataEntity
        {

            public int stageMstId;

            public string stageName;

            public string sceneName;

            public int soundBattleMstId;

            public string stageDescription;

            public StageDataEntity(StageMstRecord record)
            {
                try
                {
                    this.stageMstId = record.stageMstId;
                    this.stageName = record.stageName;
                    this.sceneName = record.sceneName;
                    this.soundBattleMstId = record.soundBattleMstId;
                    this.stageDescription = record.stageDescription;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("StageDataがありません。");
                }
            }
        }

        /// <summary>
        /// Reads only unitMstId from the record; no other member of the record is read.
        /// </summary>
        public struct BattleUnitMstEntity
        {
            public int unitMstId;

            public BattleUnitMstEntity(UnitMstRecord record)
            {
                try
                {
                    this.unitMstId = record.unitMstId;
                }
                catch (NullReferenceException)
                {
                    throw BattleMasterNotFoundException.New("UnitMstがありません。");
                }
            }
        }
    }
}
