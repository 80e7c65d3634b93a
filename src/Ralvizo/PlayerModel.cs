/*
 * Holds one battle participant's identity flags, spawn position and links to its unit, score and
 * rank, and forwards battle events to those parts and to the battle UI. Setup runs in stages.
 * Initialize copies the user record and spawn point. CreateUnit builds the unit from master data
 * and attaches a MemoryDetection component. SetPointModel creates the point and rank models. Later
 * calls such as SetUnitPhotonView, Damage or Death dereference unitModel and playerPoint, so those
 * setup steps must have run first. isAlive is set false by Death and true again by a successful
 * Revival, and it keeps Death from running twice in one life.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
  public class PlayerModel : MonoBehaviour
  {
    [SerializeField]
    private bool isReadyForBattle = false;

    [SerializeField]
    private bool myself = false;

    [SerializeField]
    private bool isAlive;

    [SerializeField]
    private bool isCpu;

    [SerializeField]
    private bool isEnemy;

    [SerializeField]
    private bool isBoss;

    [SerializeField]
    private int userId;

    [SerializeField]
    private string userName;

    [SerializeField]
    private int teamId;

    [SerializeField]
    private int positionId;

    private Vector3 position;

    [SerializeField]
    private int photonPlayerId;

    [SerializeField]
    private BattleItemModel item;

    [SerializeField]
    private BattleUnitModel unitModel;

    private PlayerRankModel rank;

    [SerializeField]
    private PlayerPointModel playerPoint;

    private TeamPointModel teamPoint;

    [SerializeField]
    private MemoryDetection memoryDetection;

    public bool IsReadyForBattle { get { return isReadyForBattle; } }

    public bool Myself { get { return myself; } }

    public bool IsAlive { get { return isAlive; } }

    public bool IsCpu { get { return isCpu; } }

    public bool IsEnemy { get { return isEnemy; } }

    public bool IsBoss { get { return isBoss; } }

    public int UserId { get { return userId; } }

    public string UserName { get { return userName; } }

    public int TeamId { get { return teamId; } }

    public int PositionId { get { return positionId; } }

    public Vector3 Position { get { return position; } }

    public int PhotonPlayerId { get { return photonPlayerId; } }

    public BattleItemModel Item { get { return item; } }

    public BattleUnitModel UnitModel { get { return unitModel; } }

    public PlayerRankModel Rank { get { return rank; } }

    public PlayerPointModel PlayerPoint { get { return playerPoint; } }

    public TeamPointModel TeamPoint { get { return teamPoint; } }

    public MemoryDetection MemoryDetection { get { return memoryDetection; } }

    public void Initialize (int myUserId, int photonPlayerId, BattleUserDataRecord userData, List<BattleUserDataRecord> allUserDataList)
    {
      // myself is true only when this record's user id equals the local user's id passed in;
      // allUserDataList is not read here.
      myself = myUserId == userData.userId;

      isAlive = true;
      isCpu = userData.isCpu;
      isEnemy = userData.isEnemy;
      isBoss = userData.isBoss;
      userId = userData.userId;
      userName = userData.userName;
      teamId = userData.teamId;
      positionId = userData.positionId;
      this.photonPlayerId = photonPlayerId;
      item = new BattleItemModel( this );

      // positionId is 1-based: positionId 1 picks entry 0 of the spawn location list, and 0 or a
      // value above the list count falls outside the list.
      this.position = RalvizoSingletonMonoBehaviour<ResponeLocation>.Instance.responeLocationList[ this.positionId - 1 ].position;
    }

    public void CreateUnit (List<BattleUserUnitDataRecord> allUserUnitList, List<UnitMstRecord> unitMstList, List<UnitSkillMstRecord> unitSkillMstList, List<UnitAbilitySetMstRecord> abilitySetMstList, AbilityMstEntity abilityMstEntity, List<BattleCpuMovePatternMstRecord> aiMovePatternMstList, List<BattleCpuMovePatternDetailMstRecord> aiMovePatternDetailMstList)
    {
      // Each lookup keeps the first matching record. The unit, skill and move pattern lookups that
      // follow are all keyed on ids from this user's unit record.
      BattleUserUnitDataRecord myUserUnit = allUserUnitList.Where(record => record.userId == this.UserId).FirstOrDefault();
      UnitMstRecord myUnit = unitMstList.Where(record => record.unitMstId == myUserUnit.unitMstId).FirstOrDefault();
      UnitSkillMstRecord mySkill = unitSkillMstList.Where(record => record.unitSkillMstId == myUserUnit.skillMstId).FirstOrDefault();

      BattleCpuMovePatternMstRecord aiMovePatternMst = aiMovePatternMstList.Where(record => record.movePatternId == myUserUnit.movePatternId).FirstOrDefault();
      // Unlike the pattern master above, which keeps only the first match, the detail rows keep
      // every row with this pattern id, in source order.
      List<BattleCpuMovePatternDetailMstRecord> aiMovePatternDetailMstDetail = aiMovePatternDetailMstList.Where(record => record.movePatternId == myUserUnit.movePatternId).ToList();

      unitModel = new BattleUnitModel( myself, isEnemy, isBoss, myUserUnit, allUserUnitList, myUnit, mySkill, abilitySetMstList, abilityMstEntity, aiMovePatternMst, aiMovePatternDetailMstDetail );

      // AddComponent attaches a new detector on every call, so calling CreateUnit twice leaves two
      // MemoryDetection components on the GameObject.
      memoryDetection = gameObject.AddComponent<MemoryDetection>();
      memoryDetection.Initialize( this );

      unitModel.SetMemoryFalsificationDetection( memoryDetection );
    }

    public void SetPointModel (List<PlayerModel> allPlayerList, TeamPointModel teamPoint)
    {
      // allPlayerList should already hold every PlayerModel, because the point and rank models
      // build their per-opponent entries and ranking from it.
      this.teamPoint = teamPoint;

      playerPoint = new PlayerPointModel( userId, allPlayerList );

      // The rank is a component, so its Update re-ranks this player every frame from the shared
      // list.
      rank = gameObject.AddComponent<PlayerRankModel>();
      rank.Initialize( this, allPlayerList );
    }

    public void SetUnitPhotonView (PhotonView unitView)
    {
      unitModel.SetUnitPhotonView( this, unitView );
      // Binding a unit view also clears the recorded attacker, so a later death is not credited
      // from a hit recorded earlier; after time-up or battle end the clear is ignored.
      playerPoint.ClearLastAttacker();
    }

    public void SetUnitOptionParts (GameObject namePlate, GameObject balloon)
    {
      unitModel.SetUnitOptionParts( namePlate, balloon );
    }

    public void SetUnitSkill (BaseUnitSkill skill, PhotonView skillView)
    {
      unitModel.SetSkillPhotonView( skill, skillView );
    }

    public void ReadyForBattle ()
    {
      ValbeTec.StaticUnityLoggerT<Debug>.LogFormat( "ReadyForBattle: {0} {1}", userId, UserName );
      // Nothing in this class sets isReadyForBattle back to false.
      isReadyForBattle = true;
    }

    public void SetIsCpu ()
    {
      isCpu = true;
    }

    public void BattleStart ()
    {
      unitModel.BattleStart();
    }

    public void Skill ()
    {
      // Requires the unit's skill to be set, which SetUnitSkill provides.
      unitModel.UnitSkill.Action();
    }

    public void Win ()
    {
      unitModel.Win();
    }

    public void Lose ()
    {
      unitModel.Lose();
    }

    /// <summary>
    /// Records the attacker for kill credit (ignored after time-up or battle end) and plays the
    /// contact effect at the contact point with the fly velocity.
    /// </summary>
    public void Damage (PlayerModel attackPlayer, Vector2 flyVelocity, Vector2 contactPoint)
    {
      unitModel.Damage();
      playerPoint.SetLastAttacker( attackPlayer );
      RalvizoSingletonMonoBehaviour<EffectUnitContact>.Instance.CharaContactEff( flyVelocity, contactPoint );
    }

    public void Death (int lastAttackerUserId, Vector3 effAngle)
    {
      // A repeated Death before Revival returns here, so the death is not scored or charged a life
      // twice.
      if ( !isAlive )
      {
        return;
      }
      isAlive = false;

      unitModel.Death( effAngle );
      // A death is scored and charged a life when the unit has no life limit (InitialLifePoint 0)
      // or still has life left. For example, with InitialLifePoint 3 and NowLifePoint 1 the death
      // counts and DecrementLifePoint runs. At NowLifePoint 0 neither happens.
      if ( unitModel.InitialLifePoint == 0 || unitModel.NowLifePoint > 0 )
      {
        // An attacker id of 0 makes UpDeadCount treat the death as a self-defeat.
        playerPoint.UpDeadCount( lastAttackerUserId );
        UnitModel.DecrementLifePoint();
      }

      if ( myself )
      {
        RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetEnableItemIconButton( false );
        RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetEnableSkillButton( false );
        RalvizoSingletonMonoBehaviour<BattleUiController>.Instance.UpdateMyLifePoint();
      }

      if ( isEnemy )
      {
        RalvizoSingletonMonoBehaviour<BattleUiController>.Instance.UpdateEnemyLifePoint( this );
      }

      // Enemy deaths also advance the tutorial's kill-enemy step.
      if ( isEnemy )
      {
        RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step( BattleTutorialStepType.KillEnemy );
      }
    }

    public void Revival ()
    {
      // The attacker is cleared whether or not the unit can revive.
      playerPoint.ClearLastAttacker();

      // When revival is refused, isAlive stays false, so later Death calls return early. The
      // revival itself runs as a coroutine on this component.
      if ( unitModel.CanRevival() )
      {
        isAlive = true;
        StartCoroutine( unitModel.Revival() );
      }
      else
      {
        unitModel.NoRevival();
      }
    }

    public void Recovery (int recoveryHp, Sound.Battle soundType)
    {
      unitModel.Recovery( recoveryHp, soundType );
    }

    public void UpdateHp (int remainHp)
    {
      unitModel.UpdateHp( remainHp );
    }

    public void HideUnitOptionParts ()
    {
      unitModel.DisplayUnitOptionParts( false );
    }
  }
}
