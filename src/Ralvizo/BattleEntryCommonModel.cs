/*
 * Singleton component that answers battle entry questions. It reports which online battle master
 * is held or next, whether colosseum and free battle are open or locked, and whether a scheduled
 * battle has ended, and it looks up reward, stage and trap masters. Most methods go through the
 * BattleDataAccess created in Start, so they depend on Unity having run Start first. The user
 * record used by the lock checks is loaded on first use and then kept. A missing master is
 * signalled differently by each lookup: some methods throw BattleMasterNotFoundException, some log
 * and return null, and some return a fallback.
 */
using System.Collections.Generic;
using ValbeTec;
using Ralvizo;

namespace Ralvizo
{
/// <summary>
/// バトル受付共通モデル
/// </summary>
public class BattleEntryCommonModel : RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>
{

    private BattleDataAccess battleDataAccess;
    /// <summary>
    /// This record is loaded by whichever of IsColosseumLock or IsFreeBattleLock runs first, and
    /// both then reuse it. It is not reloaded afterwards, so a later rank change is not seen by
    /// this instance.
    /// </summary>
    private UserDataRecord userDataRecord;

    public BattleEntryCommonModel()
    {

    }

    // Use this for initialization
    void Start()
    {
        // The data access is created in Start rather than in the constructor, so any call that
        // uses it before Start finds the field still null.
        this.battleDataAccess = new BattleDataAccess();
    }

    /// <summary>
    /// コロシアムの開催がされているかの判定
    /// true: 開催　false:休止
    /// </summary>
    public bool IsColosseumOpenPeriod()
    {
        // The colosseum counts as open exactly when a currently held colosseum master row exists.
        BattleMstRecord erroeRecord = battleDataAccess.GetBattleMstToHeldColosseum();

        if (erroeRecord == null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// ファーストカテゴリーリワードの残り取得可能回数を取得する
    /// </summary>
    public int GetRemainFirstRelationRewardLimitCount(BattleFirstRelationMatchType matchType)
    {
        // The remaining count is the limit from the common master row with id 1 minus the rewards
        // already taken for this match type. For example, a limit of 3 with 1 taken gives 2. The
        // result is not clamped at zero.
        BattleCommonMstRecord battleCommonMst = battleDataAccess.GetBattleCommonMst(1);

        int getCount = battleDataAccess.GetBattleFirstRelationRewardCount(matchType);

        return battleCommonMst.firstRelationRewardLimit - getCount;
    }

    /// <summary>
    /// 本日時点でのバトルマスタ情報(オンラインバトル用)を取得する
    /// </summary>
    public List<BattleMstRecord> GetOnlineBattleMstDuringTheDay()
    {
        List<BattleMstRecord> battleMstRecordList = this.battleDataAccess.GetBattleMstDuringTheDay();

        // An empty list is treated like null and throws, so a returned list always holds at least
        // one record.
        if (battleMstRecordList == null || battleMstRecordList.Count == 0)
        {
            throw BattleMasterNotFoundException.New("BattleMstがありません。");
        }

        return battleMstRecordList;
    }

    /// <summary>
    /// BattleOnlineTypeに紐づくBattleMstを取得する
    /// </summary>
    public BattleMstRecord GetOnlineBattleMst(BattleOnlineType type)
    {
        BattleMstRecord battleMstRecord = null;

        // A type other than Free or Colosseum leaves the record null, which is then logged and
        // returned.
        if (type == BattleOnlineType.Free)
        {
            battleMstRecord = this.battleDataAccess.GetBattleMstToHeldFreeBattle();
        }
        else if (type == BattleOnlineType.Colosseum)
        {
            battleMstRecord = this.battleDataAccess.GetBattleMstToHeldColosseum();
        }

        if (battleMstRecord == null)
        {
            Debug.Log("バトル情報がありません。BattleOnlineType: " + type);
        }

        return battleMstRecord;
    }

   /// <summary>
   /// BattleOnlineTypeに紐づく次のBattleMstを取得する
   /// </summary>
   public BattleMstRecord GetOnlineNextBattleMst(BattleOnlineType type)
   {
      BattleMstRecord battleMstRecord = null;

      // Same branching as GetOnlineBattleMst, but it asks for the upcoming master instead of the
      // one currently held.
      if  (type == BattleOnlineType.Free)
      {
         battleMstRecord = this.battleDataAccess.GetBattleMstNextFreeBattle();
      }
      else if (type == BattleOnlineType.Colosseum)
      {
         battleMstRecord = this.battleDataAccess.GetBattleMstNextColosseumBattle();
      }

      if (battleMstRecord == null)
      {
         Debug.Log("バトル情報がありません。BattleOnlineType: " + type);
      }

      return battleMstRecord;
   }

   /// <summary>
   /// ガイドバトルのBattleMstを取得する。ない場合はフリーバトルのBattleMstを取得する
   /// </summary>
   public BattleMstRecord GetOnlineGuideBattleMst()
    {
        BattleMstRecord battleMstRecord = null;

        battleMstRecord = this.battleDataAccess.GetBattleMstGuideBattle();

        if (battleMstRecord == null)
        {
            Debug.Log("バトル情報がありません。BattleOnlineType: Guideバトル");
            // Without a guide battle master, the held free battle master is returned instead, and
            // that result may itself be null.
            return this.GetOnlineBattleMst(BattleOnlineType.Free);
        }

        return battleMstRecord;
    }

    /// <summary>
    /// ステージマスタ情報を取得する
    /// </summary>
    public StageMstRecord GetStageMst(int stageMstId)
    {
        StageMstRecord stageMstRecord = this.battleDataAccess.GetStageMst(stageMstId);

        if (stageMstRecord == null)
        {
            throw BattleMasterNotFoundException.New("StageMstがありません。");
        }

        return stageMstRecord;
    }

    /// <summary>
    /// ステージトラップ配置マスタ情報を取得する
    /// </summary>
    public List<StageTrapPriorityMstRecord> GetStageTrapPriorityMstList(int stageMstId)
    {
        List<StageTrapPriorityMstRecord> list = this.battleDataAccess.GetStageTrapPriorityMst(stageMstId);

        // Unlike GetStageMst, a missing trap list is only logged, and the null or empty list is
        // returned to the caller.
        if (list == null || list.Count == 0)
        {
            Debug.Log("StageTrapPriorityMstがありません。");
        }

        return list;
    }

    /// <summary>
    /// 報酬マスタ情報を取得する
    /// </summary>
    public BattleRewardMstRecord GetBattleRewardMst(int battleRewardMstId)
    {
        //0(報酬なし)が指定された場合は空のレコードを返す
        if (battleRewardMstId == 0)
        {
            // Id 0 means no reward, so an empty record is built locally and the data access is not
            // queried.
            return new BattleRewardMstRecord();
        }

        return this.battleDataAccess.GetBattleRewardMst(battleRewardMstId);
    }

    /// <summary>
    /// 報酬確率マスタ情報を取得する
    /// </summary>
    public List<BattleRewardProbabilityMstRecord> GetBattleRewardProbabilityMstList(int battleRewardMstId)
    {
        return this.battleDataAccess.GetBattleRewardProbabilityMst(battleRewardMstId);
    }

    /// <summary>
    /// 報酬確率マスタ情報(レアリティ、アイテムカテゴリ 無限指定)を取得する
    /// </summary>
    public List<BattleRewardProbabilityMstRecord> GetBattleRewardProbabilityMstListAll(int battleRewardMstId)
    {
        return this.battleDataAccess.GetBattleRewardProbabilityMstAll(battleRewardMstId);
    }

    /// <summary>
    /// コロシアムがロック状態かの判定を返す
    /// true: ロック　false:ロック解除
    /// </summary>
    public bool IsColosseumLock(int openRank)
    {
        // The empty record created here is immediately replaced by the result of GetUserData, and
        // that result stays cached.
        if (userDataRecord == null)
        {
            userDataRecord = new UserDataRecord();
            UserDataAccess UserDataAccess = new UserDataAccess();
            userDataRecord = UserDataAccess.GetUserData();
        }
        // The colosseum is locked while the rank is below openRank. Rank 29 with openRank 30 is
        // locked, and rank 30 is not.
        return userDataRecord.rank < openRank;
    }

    /// <summary>
    /// コロシアムのロック解除ランクを取得する
    /// </summary>
    public int GetColosseumOpenRank()
    {
        BattleCommonMstRecord battleCommonMstRecord = battleDataAccess.GetBattleCommonMst(1);
        if (battleCommonMstRecord != null)
        {
            return battleCommonMstRecord.colosseumOpenRank;
        }
        else
        {
            // This fixed fallback unlock rank is used only when the common master row with id 1 is
            // missing.
            return 30;
        }
    }

    /// <summary>
    /// フリーバトルがロック状態かの判定を返す
    /// true: ロック　false:ロック解除
    /// </summary>
    public bool IsFreeBattleLock(int openRank)
    {
        // This check shares the cached record with IsColosseumLock, so whichever check runs first
        // loads it for both.
        if (userDataRecord == null)
        {
            userDataRecord = new UserDataRecord();
            UserDataAccess UserDataAccess = new UserDataAccess();
            userDataRecord = UserDataAccess.GetUserData();
        }
        return  userDataRecord.rank < openRank;
    }

    /// <summary>
    /// フリーバトルのロック解除ランクを取得する
    /// </summary>
    public int GetFreeBattleOpenRank()
    {
        BattleCommonMstRecord battleCommonMstRecord = battleDataAccess.GetBattleCommonMst(1);
        if (battleCommonMstRecord != null)
        {
            return battleCommonMstRecord.freeOpenRank;
        }
        else
        {
            return 5;
        }
    }

    /// <summary>
    /// コロシアム情報を取得する
    /// </summary>
    public ColosseumUserDataRecord GetMyColosseumUserData()
    {
        ColosseumDataAccess colosseumDataAccess = new ColosseumDataAccess();

        // This method uses its own ColosseumDataAccess instead of battleDataAccess, so it does not
        // depend on Start having run.
        return colosseumDataAccess.GetColosseumUserData(AppUtilty.UserId);
    }

    /// <summary>
    /// Tipを取得する
    /// </summary>
    public BattleTipMstRecord GetBattleTipRecord(int battleTipMstId)
    {
        return battleDataAccess.GetBattleTipMst(battleTipMstId);
    }

    /// <summary>
    /// ステージのトラップ配置情報を取得する
    /// </summary>
    public List<BattleTopEntity.StageTrapPriorityDataEntity> GetStageTrapPriorityDataEntityList(int stageMstId)
    {
        List<StageTrapPriorityMstRecord> stageTrapPriorityMstList = this.battleDataAccess.GetStageTrapPriorityMst(stageMstId);

        List<BattleTopEntity.StageTrapPriorityDataEntity> entityList = new List<BattleTopEntity.StageTrapPriorityDataEntity>();
        // The master list is iterated directly, so it must not be null. Each record is wrapped
        // one-to-one and keeps its order.
        foreach (StageTrapPriorityMstRecord record in stageTrapPriorityMstList)
        {
            BattleTopEntity.StageTrapPriorityDataEntity entity = new BattleTopEntity.StageTrapPriorityDataEntity(record);
            entityList.Add(entity);
        }
        return entityList;
    }

    /// <summary>
    /// 報酬確率一覧を取得する
    /// </summary>
    List<BattleTopEntity.BattleRewardProbabilityEntity> getBattleRewardProbabilityEntityList(int battleRewardMstId)
    {
        BattleTopEntity.BattleRewardProbabilityEntity entity;
        List<BattleRewardProbabilityMstRecord> battleRewardProbabilityMstList;
        List<BattleTopEntity.BattleRewardProbabilityEntity> rewardProbabilityEntityList = new List<BattleTopEntity.BattleRewardProbabilityEntity>();

        battleRewardProbabilityMstList = battleDataAccess.GetBattleRewardProbabilityMst(battleRewardMstId);
        // Each probability record becomes one entity in the same order, and an empty master list
        // yields an empty result.
        foreach (BattleRewardProbabilityMstRecord record in battleRewardProbabilityMstList)
        {
            entity = new BattleTopEntity.BattleRewardProbabilityEntity(record);
            rewardProbabilityEntityList.Add(entity);
        }
        return rewardProbabilityEntityList;
    }

    /// <summary>
    /// バトルの開催スケジュールが終了したか判定する
    /// true: 終了した　false: 続行します
    /// </summary>
    public bool IsEndBattleSchedule(BattleFormat battleFormat, int battleMstId)
    {
        //開催の確認対象外のマスタ指定時はfalseを返す
        if (battleMstId == BattleCommonConst.GUIDE_BATTLE_MST_ID)
        {
            // The guide battle master is not checked against the held schedule, so it is never
            // treated as ended.
            return false;
        }

        BattleMstRecord battleMstRecord = null;
        // Any format other than Free is checked against the held colosseum master.
        if (battleFormat == BattleFormat.Free)
        {
            battleMstRecord = battleDataAccess.GetBattleMstToHeldFreeBattle();
        }
        else
        {
            battleMstRecord = battleDataAccess.GetBattleMstToHeldColosseum();
        }

        if (battleMstRecord == null)
        {
            // When no battle of that kind is being held, the schedule counts as ended.
            return true;
        }

        // 開催中のバトルと一致する場合は続行する
        if (battleMstId == battleMstRecord.battleMstId)
        {
            // Example: if the held master id is 12, a battleMstId of 12 continues and a
            // battleMstId of 11 counts as ended.
            return false;
        }

        return true;        
    }

    /// <summary>
    /// 占領戦ステージ専用ユニット情報を取得する
    /// </summary>
    public List<BattleConquestCpuUnitMstRecord> GetBattleConquestCpuUnitMstRecordList(int battleMstId)
    {
        return this.battleDataAccess.GetBattleConquestCpuUnitMstRecord(battleMstId);
    }
}
}
