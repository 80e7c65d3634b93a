/*
 * Holds the current battle's state in static properties: the local user, the battle record and its
 * participants, the master tables the battle reads, and caches for stage prefabs and other assets.
 * Callers fill it through the Set methods, and the Get methods then search or switch over those
 * stored values, so each getter needs its setter to have run first. Three cache groups are tied to
 * ResourceEntryHelper.LocalResourceEntryVersion: each stores the version it was filled under, its
 * CanUse property compares that with the current one, and its Update method stamps the current
 * version. SetStagePrefab uses this to serve a stage prefab from the LRU cache or to load it by
 * coroutine and cache it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;

using LRUCache;
using ValbeTec;

namespace Ralvizo
{
  public static class BattleDataEntity
  {
    /// <summary>
    /// Set only by SetUserData; SetBattleUserDataList matches participant records against this id.
    /// </summary>
    public static int UserId { get; private set; }
    public static string UserName { get; private set; }

    public static int BattleDataId { get; private set; }
    /// <summary>
    /// MatchType, Rule and Format are cast from the integer fields of the record passed to
    /// SetBattleData.
    /// </summary>
    public static BattleMatchType MatchType { get; private set; }
    public static BattleRuleType Rule { get; private set; }
    public static BattleFormat Format { get; private set; }

    /// <summary>
    /// TeamId and PositionId come from the participant record whose userId equals UserId.
    /// </summary>
    public static int TeamId { get; private set; }
    public static int PositionId { get; private set; }
    public static bool Reconnected { get; private set; }
    public static MatchingStatus Status { get; private set; }
    public static UserDataRecord UserData { get; private set; }
    public static BattleDataRecord BattleData { get; private set; }
    public static List<BattleUserDataRecord> BattleUserDataList { get; private set; }

    public static List<BattleUserUnitDataRecord> BattleUserUnitDataList { get; private set; }

    public static BattleMstRecord BattleMst { get; private set; }
    public static BattleSoloMstRecord BattleSoloMst { get; private set; }

    /// <summary>
    /// Compared by exact float equality in CanUseMasterCache; it stays 0 until
    /// UpdateMasterCacheVersion runs.
    /// </summary>
    private static float cacheMasterVersion;
    public static bool CanUseMasterCache { get { return cacheMasterVersion == ResourceEntryHelper.LocalResourceEntryVersion; } }
    /// <summary>
    /// The master lists stay null until their setters run, so each setter must run before the
    /// lookup that reads its list.
    /// </summary>
    public static List<StageMstRecord> StageMstList { get; private set; }
    public static List<BattleTutorialMstRecord> BattleTutorialMstList { get; private set; }
    public static List<UnitMstRecord> UnitMstList { get; private set; }
    public static List<UnitAbilitySetMstRecord> UnitAbilitySetMstList { get; private set; }
    public static List<UnitSkillMstRecord> UnitSkillMstList { get; private set; }
    public static List<BattleCpuMovePatternMstRecord> BattleCpuMovePatternMstList { get; private set; }
    public static List<BattleCpuMovePatternDetailMstRecord> BattleCpuMovePatternDetailMstList { get; private set; }
    public static List<BattleConquestCpuUnitMstRecord> BattleConquestCpuUnitMstList { get; private set; }
    public static AbilityMstEntity AbilityMstEntity { get; private set; }

    /// <summary>
    /// Version stamp for stagePrefabLRUCache; SetStagePrefab rebuilds the cache when this no longer
    /// matches the current resource version.
    /// </summary>
    private static float cacheStagePrefabVersion;
    public static bool CanUseStagePrefabCache { get { return cacheStagePrefabVersion == ResourceEntryHelper.LocalResourceEntryVersion; } }
    /// <summary>
    /// Keyed by scene name, with capacity BattleCommonConst.STAGE_PREFAB_LRU_CACHE_NUM, both in the
    /// static constructor and whenever SetStagePrefab rebuilds it.
    /// </summary>
    private static LRUCache<string, GameObject> stagePrefabLRUCache;
    // ステージのプレファブは単発であること。
    // 例) 「Stage11.prefab」を読み込んだら「Stage11_01.prefab」は読み込まないようにすること
    public static GameObject StagePrefab { get; private set; }

    /// <summary>
    /// Works like the other stamps: CanUseTutorialImageCache tells callers whether images stored
    /// under the current resource version may be reused.
    /// </summary>
    private static float cacheTutorialImageVersion;
    public static bool CanUseTutorialImageCache { get { return cacheTutorialImageVersion == ResourceEntryHelper.LocalResourceEntryVersion; } }

    /// <summary>
    /// These asset dictionaries, keyed by string names, start empty from the static constructor.
    /// </summary>
    public static Dictionary<string, GameObject> Unit3dModel { get; private set; }
    public static Dictionary<string, Sprite> UnitIcon { get; private set; }
    public static Dictionary<string, Sprite> UnitCutIn { get; private set; }
    public static Dictionary<string, Sprite> TutorialImage { get; private set; }

    /// <summary>
    /// Runs once before first use. Only the LRU cache, the ability entity, the conquest CPU unit
    /// list and the asset dictionaries are created here; every other list stays null until set.
    /// </summary>
    static BattleDataEntity()
    {
      stagePrefabLRUCache = new LRUCache<string, GameObject>(BattleCommonConst.STAGE_PREFAB_LRU_CACHE_NUM);
      AbilityMstEntity = new AbilityMstEntity();
      BattleConquestCpuUnitMstList = new List<BattleConquestCpuUnitMstRecord>();
      Unit3dModel = new Dictionary<string, GameObject>();
      UnitIcon = new Dictionary<string, Sprite>();
      UnitCutIn = new Dictionary<string, Sprite>();
      TutorialImage = new Dictionary<string, Sprite>();
    }

    public static void SetUserData(UserDataRecord record)
    {
      UserId = record.userId;
      UserName = record.name;
      UserData = record;
    }

    public static void SetBattleData(BattleDataRecord record)
    {
      BattleData = record;
      BattleDataId = record.battleDataId;
      MatchType = (BattleMatchType)record.matchType;
      Rule = (BattleRuleType)record.ruleType;
      Format = (BattleFormat)record.format;
    }

    /// <summary>
    /// Must run after SetUserData, because it looks up the participant whose userId equals UserId;
    /// the array needs a record with that id for TeamId and PositionId to be read.
    /// </summary>
    public static void SetBattleUserDataList(BattleUserDataRecord[] array)
    {
      BattleUserDataList = new List<BattleUserDataRecord>();
      // ToList builds a new list from the array, so the empty list made just above is replaced and
      // later changes to the array do not reach it.
      BattleUserDataList = array.ToList();

      var battleData = BattleUserDataList.Where(record => record.userId == UserId).FirstOrDefault();
      TeamId = battleData.teamId;
      PositionId = battleData.positionId;
    }

    public static void SetBattleUserUnitDataList(BattleUserUnitDataRecord[] array)
    {
      BattleUserUnitDataList = new List<BattleUserUnitDataRecord>();
      BattleUserUnitDataList = array.ToList();
    }

    public static void SetReconnected(bool reconnected)
    {
      Reconnected = reconnected;
    }

    public static void SetStatus(MatchingStatus status)
    {
      Status = status;
    }

    /// <summary>
    /// The common master record is not kept here; it is handed straight to
    /// BattleConfig.SetBattleConfig.
    /// </summary>
    public static void SetBattleCommonMst(BattleCommonMstRecord record)
    {
      BattleConfig.SetBattleConfig(record);
    }

    public static void SetBattleMst(BattleMstRecord record)
    {
      BattleMst = record;
    }

    public static void SetBattleSoloMst(BattleSoloMstRecord record)
    {
      BattleSoloMst = record;
    }

    /// <summary>
    /// Array overloads copy into a new list, while the List overloads below store the caller's list
    /// itself, so later changes to that list show through here.
    /// </summary>
    public static void SetStageMstList(StageMstRecord[] array)
    {
      StageMstList = new List<StageMstRecord>();
      StageMstList = array.ToList();
    }

    public static void SetBattleTutorialMstList(BattleTutorialMstRecord[] array)
    {
      BattleTutorialMstList = new List<BattleTutorialMstRecord>();
      BattleTutorialMstList = array.ToList();
    }

    public static void SetBattleTutorialMstList(List<BattleTutorialMstRecord> list)
    {
      BattleTutorialMstList = list;
    }

    public static void SetStageMstList(List<StageMstRecord> list)
    {
      StageMstList = list;
    }

    public static void SetUnitMstList(UnitMstRecord[] array)
    {
      UnitMstList = new List<UnitMstRecord>();
      UnitMstList = array.ToList();
    }

    public static void SetBattleCpuMovePatternMstList(BattleCpuMovePatternMstRecord[] array)
    {
      BattleCpuMovePatternMstList = new List<BattleCpuMovePatternMstRecord>();
      BattleCpuMovePatternMstList = array.ToList();
    }

    public static void SetBattleCpuMovePatternMstList(List<BattleCpuMovePatternMstRecord> list)
    {
      BattleCpuMovePatternMstList = list;
    }

    public static void SetBattleCpuMovePatternDetailMstList(BattleCpuMovePatternDetailMstRecord[] array)
    {
      BattleCpuMovePatternDetailMstList = new List<BattleCpuMovePatternDetailMstRecord>();
      BattleCpuMovePatternDetailMstList = array.ToList();
    }

    public static void SetBattleCpuMovePatternDetailMstList(List<BattleCpuMovePatternDetailMstRecord> list)
    {
      BattleCpuMovePatternDetailMstList = list;
    }

    public static void SetUnitAbilitySetMstList(UnitAbilitySetMstRecord[] array)
    {
      UnitAbilitySetMstList = new List<UnitAbilitySetMstRecord>();
      UnitAbilitySetMstList = array.ToList();
    }

    public static void SetUnitAbilitySetMstList(List<UnitAbilitySetMstRecord> list)
    {
      UnitAbilitySetMstList = list;
    }

    public static void SetUnitSkillMstList(UnitSkillMstRecord[] array)
    {
      UnitSkillMstList = new List<UnitSkillMstRecord>();
      UnitSkillMstList = array.ToList();
    }

    public static void SetUnitSkillMstList(List<UnitSkillMstRecord> list)
    {
      UnitSkillMstList = list;
    }

    /// <summary>
    /// Linear search over UnitMstList that returns the first record with this id, or the default
    /// when none matches; SetUnitMstList must have run.
    /// </summary>
    public static UnitMstRecord GetUnitMstById(int unitMstId)
    {
      return UnitMstList.Where(record => record.unitMstId == unitMstId).FirstOrDefault();
    }

    /// <summary>
    /// Returns every ability set row sharing this id, possibly several, as a new list, which is
    /// empty if none match.
    /// </summary>
    public static List<UnitAbilitySetMstRecord> GetUnitAbilitySetMstById(int unitAbilitySetMstId)
    {
      return UnitAbilitySetMstList.Where(record => record.unitAbilitySetMstId == unitAbilitySetMstId).ToList();
    }

    /// <summary>
    /// Looks up the stage whose stageMstId equals stageType; for example, when no stage has that id
    /// the result is 0 instead of a sound id.
    /// </summary>
    public static int GetSoundBattleMstId(int stageType)
    {
      var record = StageMstList.Where(It => It.stageMstId == stageType).FirstOrDefault();
      if (record == null)
      {
        return 0;
      }
      return record.soundBattleMstId;
    }

    //チュートリアルの種別取得
    public static int GetTutorialType()
    {
      int result = 0;
      // Reads the raw matchType from BattleData, so SetBattleData must have run; only Solo takes a
      // value from BattleSoloMst, and every other type returns 0.
      switch ((BattleMatchType)(BattleData.matchType))
      {
        case BattleMatchType.Solo:
          result = BattleSoloMst.tutorialType;
          break;
      }
      return result;
    }

    public static int GetBattleLimitTime()
    {
      int limitTime = 0;
      // Solo uses BattleSoloMst.limitTime, Quick uses BattleMst.limitTime, and Party, Private and
      // any other value read PhotonRoomContext.RemainingTime rather than a master value.
      switch ((BattleMatchType)BattleData.matchType)
      {
        case BattleMatchType.Solo:
          limitTime = BattleSoloMst.limitTime;
          break;
        case BattleMatchType.Quick:
          limitTime = BattleMst.limitTime;
          break;
        case BattleMatchType.Party:
        case BattleMatchType.Private:
        default:
          limitTime = PhotonRoomContext.RemainingTime;
          break;
      }
      return limitTime;
    }

    public static BattleMissionEntity GetMissionEntity()
    {
      // Only Solo builds mission conditions from BattleSoloMst; every other match type falls
      // through to a default BattleMissionEntity.
      switch ((BattleMatchType)BattleData.matchType)
      {
        case BattleMatchType.Solo:
          return new BattleMissionEntity(
            BattleSoloMst.ruleType,
            BattleSoloMst.clearSurvival, //生存クリア
            BattleSoloMst.clearGoal, //ゴールクリア
            BattleSoloMst.clearKillAllEnemy, //全滅クリア
            BattleSoloMst.clearDamagePoint, //ダメージ数クリア
            BattleSoloMst.clearBossHpZero, //ボス殲滅クリア
            BattleSoloMst.clearWin, //勝利条件クリア
            BattleSoloMst.lifePoint //ライフポイントクリア
            );
        case BattleMatchType.Quick:
        case BattleMatchType.Party:
        case BattleMatchType.Private:
        default:
          break;
      }
      BattleMissionEntity missionEntity = new BattleMissionEntity();
      return missionEntity;
    }

    /// <summary>
    /// action runs synchronously on a cache hit but only from the coroutine's success callback on a
    /// miss, so callers cannot rely on StagePrefab being set when this method returns.
    /// </summary>
    public static void SetStagePrefab(MonoBehaviour monoBehaviour, string sceneName, Action action)
    {
      // A hit needs both a matching version stamp and the scene name in the cache; a stale version
      // forces a reload even when the name is present.
      if (CanUseStagePrefabCache && stagePrefabLRUCache.exists(sceneName))
      {
        // キャッシュが存在する場合
        Debug.LogFormat("[CacheExists:{0}] LoadStagePrefabFromExternal: {1}", ResourceEntryHelper.LocalResourceEntryVersion, sceneName);
        StagePrefab = stagePrefabLRUCache.get(sceneName);
        action.Invoke();
      }
      else
      {
        // キャッシュが存在しない場合
        Action<GameObject> callbackOnSuccess = (obj) =>
        {
          Debug.LogFormat("[CacheNotExists:{0}] LoadStagePrefabFromExternal: {1}", ResourceEntryHelper.LocalResourceEntryVersion, sceneName);
          StagePrefab = obj;
          // Entries loaded under an older version are dropped before the version is updated.
          if (!CanUseStagePrefabCache)
          {
            stagePrefabLRUCache = new LRUCache<string, GameObject>(BattleCommonConst.STAGE_PREFAB_LRU_CACHE_NUM);
          }
          // Any entry already stored under this scene name is removed before adding, so the cache
          // then holds just the newly loaded object for it.
          if (stagePrefabLRUCache.exists(sceneName))
          {
            stagePrefabLRUCache.remove(sceneName);
          }
          // キャッシュ入れる
          stagePrefabLRUCache.add(sceneName, obj);
          // バージョン更新
          UpdateStagePrefabCacheVersion();

          action.Invoke();
        };
        // The coroutine runs on the given MonoBehaviour, so the load stops if that object is
        // destroyed or its GameObject is deactivated.
        monoBehaviour.StartCoroutine(BattleEntryLogic.LoadStagePrefabFromExternal(monoBehaviour, sceneName, callbackOnSuccess));
      }
    }

    /// <summary>
    /// Call after storing the master lists so that CanUseMasterCache reports them current for this
    /// resource version.
    /// </summary>
    public static void UpdateMasterCacheVersion()
    {
      cacheMasterVersion = ResourceEntryHelper.LocalResourceEntryVersion;
    }

    public static void UpdateStagePrefabCacheVersion()
    {
      cacheStagePrefabVersion = ResourceEntryHelper.LocalResourceEntryVersion;
    }

    public static void UpdateTutorialImageCacheVersion()
    {
      cacheTutorialImageVersion = ResourceEntryHelper.LocalResourceEntryVersion;
    }

  } // class

} // namespace Ralvizo
