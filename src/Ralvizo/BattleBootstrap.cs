/*
 * Sets up a networked battle page. It starts the music, resumes the Photon message queue and
 * creates local modules. On the master client it also creates room-wide Photon objects and sends
 * their view IDs by buffered RPC, so that every client parents them and sets CreatedModules. Next
 * it builds one PlayerModel per battle user, initializes the models and controllers, and asks the
 * master to create units. The master creates unit and skill objects and broadcasts their view IDs,
 * and each client wires them to the matching player. The static flags and instantiatedPlayerList
 * feed Initialized, which the master polls while it turns missing humans into CPU players.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lorroren;
using System.Text.RegularExpressions;
using System;

namespace Ralvizo
{
public class BattleBootstrap : PageRoot 
{
    /// <summary>
    /// Resource-relative prefab folder, with no extension, used by Resources.Load and
    /// PhotonNetwork.InstantiateSceneObject below.
    /// </summary>
    public static readonly string BasePrefabPath = "Prefabs/Battle/Modules/";
    public static readonly string ControllerPrefabPath = BasePrefabPath + "Controller";
    public static readonly string ModelPrefabPath = BasePrefabPath + "Model";
    public static readonly string UnitAllManagerPrefabPath = BasePrefabPath + "UnitAllManager";
    public static readonly string CameraManagerPrefabPath = BasePrefabPath + "CameraManager";
    public static readonly string GimmickCommonsPrefabPath = BasePrefabPath + "StageGimmickCommons";
    /// <summary>
    /// Matches names such as "Battle12.unity" or "Battle3b.unity": the digits are required and the
    /// trailing letters are optional.
    /// </summary>
    public static readonly string SceneFilePattern = @"^Battle[0-9]+[a-zA-Z]*\.unity$";
    public static readonly string StagePrefabAssetBundlePath = "Prefabs/Model/Battle/Stage/";
    /// <summary>
    /// These flags are static, so they outlive this component. InitializedCaChe latches: once it is
    /// true, Initialized skips every other check.
    /// </summary>
    public static bool InitializedCaChe = false;
    public static bool CreatedModules = false;
    public static bool InitializedModules = false;

    /// <summary>
    /// Is true only when modules are created and initialized, at least one player exists, and the
    /// number of wired units has reached the player count. Example: with 4 players and 3 wired
    /// units it returns false and caches nothing. After the fourth it caches true.
    /// </summary>
    public static bool Initialized
    {
        get
        {
            if (InitializedCaChe) return true;
            if (!CreatedModules) return false;
            if (!InitializedModules) return false;
            if (PlayerController.Instance.AllPlayerList.Count <= 0) return false;
            InitializedCaChe = (instantiatedPlayerList.Count >= PlayerController.Instance.AllPlayerList.Count);
            return InitializedCaChe;
        }
    }
    GameObject stageObject;
    GameObject modelObject;

    PhotonView photonView;

    /// <summary>
    /// Holds the user IDs whose unit and skill objects were wired by setUnitObject. It is recreated
    /// at the start of initialize.
    /// </summary>
    static List<int> instantiatedPlayerList;

    public override void Show(object[] parameters = null)
    {
        Debug.LogFormat("############### LoginInfo.Uuid: {0} #################", Lorroren.Login.LoginInfo.Uuid);
        base.Show();
        SetActiveUnityMainThreadDispatcher(false);

        StartCoroutine(initialize());
    }

    /// <summary>
    /// The order matters. modelObject must exist before createPlayer adds PlayerModel components to
    /// it. The players must exist before initializeModules. Unit requests come last, so that
    /// CreatedModules is already set.
    /// </summary>
    IEnumerator initialize()
    {
        instantiatedPlayerList = new List<int>();

        photonView = GetComponent<PhotonView>();

        initializeSound();

        initializePhoton();

        createModules();

        // CreatedModules is set only in setPhotonModules, which runs when the master's buffered
        // RPC arrives. AllBuffered includes the sender, so the master waits here too.
        while (!CreatedModules)
        {
            yield return null;
        }

        List<PlayerModel> playerList = createPlayer();

        initializeModules(playerList);

        // StartCoroutine returns at the coroutine's first yield or end. BattleAfterCreateUnit is
        // therefore set once the unit requests are sent, not once the units exist.
        PhotonRoomContext.SetStatus(MatchingStatus.BattleBeforeCreateUnit);

        StartCoroutine(createPhotonUnitInstance(playerList));

        PhotonRoomContext.SetStatus(MatchingStatus.BattleAfterCreateUnit);

        // Outside debug builds, removes any leftover debug menu instance.
        if (!BattleConfig.IsDebug && GameObject.Find("DebugMenu(Clone)") != null)
        {
            UnityEngine.Object.DestroyObject(GameObject.Find("DebugMenu(Clone)"));
        }

        yield return null;
    }

    void initializeSound()
    {
        SoundManager.Instance.Play(Sound.Battle.Bgm_Battle);
    }

    /// <summary>
    /// Re-enables Photon message dispatch so that queued and buffered RPCs, including
    /// rpcSetPhotonModules, are delivered. Room names "Room1" to "Room4" also close the room to new
    /// joins. "Room5" or "Room10" do not match.
    /// </summary>
    void initializePhoton()
    {
        PhotonNetwork.isMessageQueueRunning = true;

        var regex = new Regex(@"^Room[1-4]$");
        if (regex.IsMatch(BattleDataEntity.BattleData.roomName))
        {
            PhotonNetwork.room.open = false;
            ValbeTec.StaticUnityLoggerT<Debug>.Log("room: " + BattleDataEntity.BattleData.roomName);
        }
    }

    /// <summary>
    /// Adds one PlayerModel component per battle user to modelObject, so that object can carry
    /// several PlayerModel components. Each player receives the local user ID, its Photon player ID
    /// (-1 when no room member matches) and the full user list, then builds its unit data.
    /// </summary>
    List<PlayerModel> createPlayer()
    {
        List<PlayerModel> playerList = new List<PlayerModel>();

        foreach (var userData in BattleDataEntity.BattleUserDataList)
        {
            var player = modelObject.AddComponent<PlayerModel>();

            var photonPlayerId = getPhotonPlayerId(userData.userId);

            player.Initialize(
                BattleDataEntity.UserId,
                photonPlayerId,
                userData,
                BattleDataEntity.BattleUserDataList
            );

            player.CreateUnit(
                BattleDataEntity.BattleUserUnitDataList,
                BattleDataEntity.UnitMstList,
                BattleDataEntity.UnitSkillMstList,
                BattleDataEntity.UnitAbilitySetMstList,
                BattleDataEntity.AbilityMstEntity,
                BattleDataEntity.BattleCpuMovePatternMstList,
                BattleDataEntity.BattleCpuMovePatternDetailMstList
            );

            // For the start cut-in, only the first unit record for this user and its matching
            // master row are used.
            var userUnit = BattleDataEntity.BattleUserUnitDataList
                .Where(record => record.userId == userData.userId)
                .FirstOrDefault();
            var unit = BattleDataEntity.UnitMstList
                .Where(record => record.unitMstId == userUnit.unitMstId)
                .FirstOrDefault();

            PhotonSingletonMonoBehaviour<MakeUnit>.Instance.MakeStartCutIn(
                BattleDataEntity.TeamId,
                userData.userName,
                userData.teamId,
                userData.positionId,
                unit.unitMstId,
                unit.unitUniqueId
            );

            playerList.Add(player);
        }

        // Called once, after every player's cut-in is queued.
        RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetUISize();

        return playerList;
    }


    /// <summary>
    /// The for-all step runs first, because the master step reads PhotonViews under stageObject.
    /// </summary>
    void createModules()
    {
        createModulesForAll();
        createModulesForMaster();
    }

    /// <summary>
    /// Creates plain local instances on every client, with no Photon instantiation. They are
    /// parented under this page's parent.
    /// </summary>
    void createModulesForAll()
    {
        modelObject = Instantiate(Resources.Load(ModelPrefabPath),
                                    Vector3.zero,
                                    Quaternion.identity) as GameObject;

        modelObject.transform.SetParent(transform.parent);
        
        var cameraManagerObj = Instantiate(Resources.Load(CameraManagerPrefabPath),
                                    Vector3.zero,
                                    Quaternion.identity) as GameObject;
        cameraManagerObj.transform.SetParent(transform.parent);

        if (BattleCommonConst.USE_STAGE_PREFAB)
        {
            // StagePrefabモデルがUnitAllManagerを参照しているためパレントまで明示的に設定する必要がある
            // 作成はPhton上でされるのでOnPreparePhotonInstantiationで設定してくるUnitAllManagerをアサインできない
            //      ↓ MakeUnit.ObserveInstantiated でセットするが参照を置くのが遅い
            // stageObject.transform.SetParent(BF); で作成される前に自分を参照しようとするためnull
            stageObject = Instantiate(BattleDataEntity.StagePrefab,Vector3.zero,Quaternion.identity);
        }

    }

    /// <summary>
    /// Only the master client creates the shared controller, unit manager and gimmick objects, as
    /// scene objects that belong to the room rather than to this client. It reserves one new view
    /// ID per PhotonView found under the local stage instance. Those IDs are applied later in
    /// setPhotonModules.
    /// </summary>
    void createModulesForMaster()
    {
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }

        int[] stagePhotonViewIDs = null;
        if (BattleCommonConst.USE_STAGE_PREFAB)
        {
            var views = stageObject.transform.GetComponentsInChildren<PhotonView>();
            stagePhotonViewIDs = new int[views.Length];
            for (int i = 0; i < views.Length; i++)
            {
                stagePhotonViewIDs[i] = PhotonNetwork.AllocateViewID();
            }
        }

        var controllerObject = PhotonNetwork.InstantiateSceneObject(ControllerPrefabPath, Vector3.zero, Quaternion.identity, (byte)0, null);
        var unitAllManagerObject = PhotonNetwork.InstantiateSceneObject(UnitAllManagerPrefabPath, Vector3.zero, Quaternion.identity, (byte)0, null);
        var gimmickCommonsObject = PhotonNetwork.InstantiateSceneObject(GimmickCommonsPrefabPath, Vector3.zero, Quaternion.identity, (byte)0, null);

        int contollerPhotonViewId = controllerObject.GetPhotonView().viewID;
        int unitAllManagerPhotonViewId = unitAllManagerObject.GetPhotonView().viewID;
        int gimmickCommonPhotonViewId = gimmickCommonsObject.GetPhotonView().viewID;

        // Buffered, so clients that join later also receive the IDs. stagePhotonViewIDs stays null
        // when the stage prefab is off.
        photonView.RPC("rpcSetPhotonModules", PhotonTargets.AllBuffered,
            stagePhotonViewIDs,
            contollerPhotonViewId, unitAllManagerPhotonViewId, gimmickCommonPhotonViewId);
    }

    [PunRPC]
    void rpcSetPhotonModules(int[] stageViewIds, int controllerViewId, int unitAllManagerViewId, int gimmickCommonViewId)
    {
        StartCoroutine(setPhotonModules(stageViewIds, controllerViewId, unitAllManagerViewId, gimmickCommonViewId));
    }

    /// <summary>
    /// Each client applies the stage IDs by position in GetComponentsInChildren. This relies on
    /// every client instantiating the same stage prefab, so the child order lines up. It then polls
    /// each view once per frame until its network instance arrives, one view after another.
    /// </summary>
    IEnumerator setPhotonModules(int[] stageViewIds, int controllerViewId, int unitAllManagerViewId, int gimmickCommonViewId)
    {
        if (BattleCommonConst.USE_STAGE_PREFAB)
        {
            var photonViews = stageObject.transform.GetComponentsInChildren<PhotonView>();
            for (int i = 0; i < stageViewIds.Length; i++)
            {
                photonViews[i].viewID = stageViewIds[i];
            }
        }

        PhotonView controllerView = PhotonView.Find(controllerViewId);
        PhotonView unitAllManagerView = PhotonView.Find(unitAllManagerViewId);
        PhotonView gimmickCommonView = PhotonView.Find(gimmickCommonViewId);

        while (controllerView == null)
        {
            yield return null;
            controllerView = PhotonView.Find(controllerViewId);
        }
        while (unitAllManagerView == null)
        {
            yield return null;
            unitAllManagerView = PhotonView.Find(unitAllManagerViewId);
        }
        while (gimmickCommonView==null)
        {
            yield return null;
            gimmickCommonView = PhotonView.Find(gimmickCommonViewId);
        }

        controllerView.transform.SetParent(transform.parent);
        unitAllManagerView.transform.SetParent(transform.parent);
        gimmickCommonView.transform.SetParent(transform.parent);

        // MakeUnit needs the unit manager object before any unit is created.
        PhotonSingletonMonoBehaviour<MakeUnit>.Instance.UnitAllManager = unitAllManagerView.gameObject;

        yield return null;

        // Set one frame after parenting. This releases the wait loop in initialize.
        CreatedModules = true;

        PhotonSingletonMonoBehaviour<StageAllItemController>.Instance.StartLoadOffRpc();
    }

    /// <summary>
    /// Picks the local player by user ID. It initializes the model components that come attached to
    /// the Model prefab, then passes those models to the controllers that use them.
    /// InitializedModules is set last, and it releases any setUnitObject coroutines waiting on it.
    /// </summary>
    void initializeModules(List<PlayerModel> playerList)
    {
        PlayerModel myPlayer = playerList.Where(player => player.UserId == BattleDataEntity.UserId).FirstOrDefault();
        // Clock and team-point UI come from the main battle canvas singleton and are handed to the
        // clock and UI controllers below.
        var clockUI = RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.Clock;
        var teamPoint = RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.TeamPoint.GetComponent<BattleUITeamPoint>();

        var battleTutorialModel = modelObject.GetComponent<BattleTutorialModel>();
        battleTutorialModel.Initialize(BattleDataEntity.GetTutorialType());

        var battleMissionModel = modelObject.GetComponent<BattleMissionModel>();
        battleMissionModel.Initialize(BattleDataEntity.GetMissionEntity(),playerList);

        var clockModel = modelObject.GetComponent<ClockModel>();
        clockModel.Initialize(BattleDataEntity.GetBattleLimitTime());

        var singlesPointModel = modelObject.GetComponent<SinglesPointModel>();
        singlesPointModel.Initialize(BattleDataEntity.Rule,playerList);

        var teamPointModel = modelObject.GetComponent<TeamPointModel>();
        teamPointModel.Initialize(BattleDataEntity.Rule, myPlayer.TeamId,playerList);

        var wallModel = modelObject.GetComponent<WallModel>();
        // The model prefab also carries the round-trip-time statistics component, which is tied to
        // the local player and given to NetworkController.
        var photonRtt = modelObject.GetComponent<CustomPhotonRttStats>();

        photonRtt.Initialize(myPlayer);

        PhotonSingletonMonoBehaviour<PlayerController>.Instance.Initialize(
            myPlayer,
            playerList,
            teamPointModel
        );
        PhotonSingletonMonoBehaviour<BattleController>.Instance.Initialize(
            BattleDataEntity.MatchType,
            BattleDataEntity.Rule,
            BattleDataEntity.Format,
            myPlayer,
            playerList,
            clockModel,
            battleMissionModel,
            teamPointModel);
        RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Initialize(
            battleTutorialModel,
            BattleDataEntity.BattleTutorialMstList,
            BattleDataEntity.TutorialImage);

        PhotonSingletonMonoBehaviour<ClockController>.Instance.Initialize(
            clockModel,
            clockUI
        );

        RalvizoSingletonMonoBehaviour<BattleUiController>.Instance.Initialize(
            BattleDataEntity.BattleData,
            BattleDataEntity.Rule,
            myPlayer,
            playerList,
            battleMissionModel,
            singlesPointModel,
            teamPointModel,
            teamPoint
        );
        RalvizoSingletonMonoBehaviour<WallController>.Instance.Initialize(BattleDataEntity.MatchType, wallModel, clockModel);

        PhotonSingletonMonoBehaviour<NetworkController>.Instance.Initialize(clockModel, photonRtt);
        // Both effect controllers are played once during setup at position (1000, 1000, 0).
        PhotonSingletonMonoBehaviour<EffectController<Ralvizo.EffectTrapInvalid>>.Instance.PlaySetPosition(new Vector3(1000, 1000, 0), false, false);
        PhotonSingletonMonoBehaviour<EffectController<Ralvizo.EffectUnitInvisible>>.Instance.PlaySetPosition(new Vector3(1000, 1000, 0), false, false);

        // The debug controller is set up only when debug is on and the debug menu exists.
        if (BattleConfig.IsDebug && GameObject.Find("DebugMenu(Clone)") != null)
        {
            RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.Initialize(clockModel, battleMissionModel);
        }

        InitializedModules = true;
    }

    /// <summary>
    /// Linear search of the room's players, comparing the user ID read through PhotonPlayerContext.
    /// Returns -1 when no one matches, for example for a user not present in the room.
    /// </summary>
    int getPhotonPlayerId(int userId)
    {
        foreach (var player in PhotonNetwork.playerList)
        {
            var context = new PhotonPlayerContext(player);
            if (context.UserId == userId)
            {
                return player.ID;
            }
        }
        return -1;
    }

    /// <summary>
    /// Every client requests its own unit. The master also requests units for CPU players. The
    /// master then polls every 0.5 s until Initialized becomes true.
    /// </summary>
    IEnumerator createPhotonUnitInstance(List<PlayerModel> playerList)
    {
        var player = playerList.Where(playerInList => playerInList.UserId == BattleDataEntity.UserId).FirstOrDefault();
        instantiateUnit(player);

        if (PhotonNetwork.isMasterClient)
        {
            var cpuPlayerList = PhotonSingletonMonoBehaviour<PlayerController>.Instance.AllPlayerList
                .Where(p => p.IsCpu == true).ToList();
            foreach (var cpuPlayer in cpuPlayerList)
            {
                instantiateUnit(cpuPlayer);
            }
        }

        // Unitが揃うまで待つ。プレイヤーが切断した場合は、揃わないのでプレイヤーリストから抜いて最終チェックでアンマッチにしてRoomから退場
        if (PhotonNetwork.isMasterClient)
        {
            while (!Initialized)
            {
                var humanPlayerIdList = PhotonSingletonMonoBehaviour<PlayerController>.Instance.HumanPlayerList.Select(humanPlayer => humanPlayer.UserId).ToList();
                // The disconnect check runs only when the room's player count differs from the
                // human player count.
                if (PhotonNetwork.playerList.Length != humanPlayerIdList.Count)
                {
                    var playerIds = PhotonNetwork.playerList;
                    // Crosses off every human who is still in the room. Example: humans 101, 102
                    // and 103, with 101 and 103 in the room, leave 102, who is reported as
                    // disconnected.
                    foreach (var photonPlayer in playerIds)
                    {
                        var context = new PhotonPlayerContext(photonPlayer);
                        if (humanPlayerIdList.Any(userId => userId == context.UserId))
                        {
                            humanPlayerIdList.Remove(context.UserId);
                        }
                    }
                    foreach (var userId in humanPlayerIdList)
                    {
                        ValbeTec.StaticUnityLoggerT<Debug>.LogError("バトルシーン前切断ユーザー: " + userId);
                        // Buffered to all clients, so every client, including later joiners, turns
                        // that player into a CPU.
                        photonView.RPC("rpcDisconnectPlayer", PhotonTargets.AllBuffered, userId);
                    }
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    /// <summary>
    /// Every client flags the player as CPU. Only the master requests the unit and records the user
    /// as disconnected in the room context. If the unit already exists, rpcRequestInstantiateUnit
    /// returns early.
    /// </summary>
    [PunRPC]
    void rpcDisconnectPlayer(int userId)
    {
        PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);
        player.SetIsCpu();

        if (PhotonNetwork.isMasterClient)
        {
            instantiateUnit(player);
            PhotonRoomContext.AddDisconnectPlayer(player.UserId);
        }
    }

    /// <summary>
    /// When Reconnected is set no request is sent, so wiring relies on rpcSetUnitObject calls
    /// delivered from the RPC buffer. Otherwise the request always goes to the master, even when
    /// the caller is the master.
    /// </summary>
    void instantiateUnit(PlayerModel player)
    {
        if (BattleDataEntity.Reconnected)
        {
            return;
        }
        photonView.RPC("rpcRequestInstantiateUnit", PhotonTargets.MasterClient, player.UserId);
    }

    /// <summary>
    /// Runs only on the master. It creates the unit and skill objects through MakeUnit and
    /// UnitSkillMake, then broadcasts both view IDs with the user ID, buffered.
    /// </summary>
    [PunRPC]
    void rpcRequestInstantiateUnit(int userId)
    {
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }

        PlayerModel player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);

        // 自分 or CPUがすでにUnitを作成していたら何もしない
        if (player.UnitModel.PhotonViewId > 0)
        {
            ValbeTec.StaticUnityLoggerT<Debug>.LogWarning("リクエストされたユーザーのインスタンスはすでに作成されています");
            return;
        }

        var unitObject = PhotonSingletonMonoBehaviour<MakeUnit>.Instance.Instantiate(player);
        var unitphotonView = unitObject.GetPhotonView();

        var skillObject = RalvizoSingletonMonoBehaviour<UnitSkillMake>.Instance.Instantiate(player);
        var skillphotonView = skillObject.GetPhotonView();

        // Buffered, so reconnecting or late clients can wire the same objects.
        photonView.RPC("rpcSetUnitObject", PhotonTargets.AllBuffered, unitphotonView.viewID, skillphotonView.viewID,player.UserId);
    }

    [PunRPC]
    void rpcSetUnitObject(int unitViewId, int skillViewId, int userId)
    {
        StartCoroutine(setUnitObject(unitViewId, skillViewId, userId));
    }

    /// <summary>
    /// Waits for InitializedModules, so that PlayerController can resolve users, then polls until
    /// both views exist locally. After wiring, it sets input and physics according to who drives
    /// the unit: the local player, a CPU, or a remote human.
    /// </summary>
    IEnumerator setUnitObject(int unitViewId, int skillViewId, int userId)
    {
        // プレーヤーがすべて生成されるまで本当は待たないと相手が出てこない
        while (!InitializedModules)
        {
            yield return null;
        }

        PhotonView unitView = PhotonView.Find(unitViewId);
        PhotonView skillView = PhotonView.Find(skillViewId);

        while (unitView == null)
        {
            yield return null;
            unitView = PhotonView.Find(unitViewId);
        }
        while (skillView == null)
        {
            yield return null;
            skillView = PhotonView.Find(skillViewId);
        }

        var myPlayer = PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer;
        var targetPlayer = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);
        targetPlayer.SetUnitPhotonView(unitView);
        PhotonSingletonMonoBehaviour<MakeUnit>.Instance.SetUnitObject(myPlayer, targetPlayer, BattleDataEntity.Rule);
        RalvizoSingletonMonoBehaviour<UnitSkillMake>.Instance.SetSkillObject(targetPlayer, skillView);

        // For the local player, this client takes ownership of both views. Input starts off and
        // physics stays dynamic, then readiness is announced to all.
        if (targetPlayer.Myself)
        {
            unitView.RequestOwnership();
            skillView.RequestOwnership();
            var unitModel = targetPlayer.UnitModel;
            unitModel.PhotonView.GetComponent<SpringInput>().SetActiveInput(false);
            unitModel.PhotonView.GetComponent<Rigidbody2D>().isKinematic = false;

            //再接続の場合は待たずに即時入力可能に
            if (BattleDataEntity.Reconnected)
            {
                unitModel.PhotonView.GetComponent<SpringInput>().isInput = true;
            }

            PhotonSingletonMonoBehaviour<NetworkController>.Instance.photonView
            .RPC("RpcReadyForBattleWithUserId", PhotonTargets.AllBuffered, targetPlayer.UserId);
        }
        else if (targetPlayer.IsCpu)
        {
            targetPlayer.UnitModel.PhotonView.GetComponent<SpringInput>().SetActiveInput(false);

            if (PhotonNetwork.isMasterClient)
            {
                PhotonSingletonMonoBehaviour<NetworkController>.Instance.photonView
                .RPC("RpcReadyForBattleWithUserId", PhotonTargets.AllBuffered, targetPlayer.UserId);
            }
            else
            {
                targetPlayer.UnitModel.PhotonView.GetComponent<Rigidbody2D>().isKinematic = true;
            }
        }
        else
        {
            // A remote human's unit has no local input and is kinematic, so local physics does not
            // move it.
            targetPlayer.UnitModel.PhotonView.GetComponent<SpringInput>().SetActiveInput(false);
            targetPlayer.UnitModel.PhotonView.GetComponent<Rigidbody2D>().isKinematic = true;
        }

        // Added in every branch. Initialized compares this count with the number of players.
        instantiatedPlayerList.Add(targetPlayer.UserId);
    }

    public static void SetActiveUnityMainThreadDispatcher(bool enable)
    {
    }

}
}
