/*
 * Sets up and refreshes the battle HUD from the player and point models passed to Initialize.
 * Initialize stores those models, collects the enemy players, then picks a layout. Solo battles
 * branch on whether a boss exists and then on BattleDataEntity.Rule; other match types branch on
 * that rule alone. Each layout sets the main canvas view mode and hands one of the Update methods
 * to a point model as its change callback, so later refreshes come from the models. The other
 * public methods push life, boss HP and popup changes into the BattleUIMainCanvas and
 * BattleUIMyUnit singletons, and they need Initialize to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// バトルUIの管理を行います.
    /// </summary>
    public class BattleUiController : RalvizoSingletonMonoBehaviour<BattleUiController>
    {
        /// <summary>
        /// ポップアップを開いているかどうか
        /// </summary>
        public bool IsOpenErrorPopup { get; private set; }

        /// <summary>
        /// 自キャラのUI表示.
        /// </summary>
        private PlayerModel myPlayer;

        /// <summary>
        /// 自キャラの順位
        /// </summary>
        private PlayerRankModel myRank;

        /// <summary>
        /// スコアUIの更新に使用.
        /// </summary>
        private SinglesPointModel singlesPointModel;

        /// <summary>
        /// PartyUIの更新に使用.
        /// </summary>
        private TeamPointModel teamPointModel;

        /// <summary>
        /// 画面下側のPartyUI.
        /// </summary>
        private BattleUITeamPoint teamPointView;

        /// <summary>
        /// 自分以外のプレイヤーリスト.
        /// </summary>
        private List<PlayerModel> enemyPlayerList;

        /// <summary>
        /// 各バトルUIの初期化
        /// </summary>
        /// <param name="battleData"></param>
        /// <param name="rule"></param>
        /// <param name="myPlayer"></param>
        /// <param name="allPlayerList"></param>
        /// <param name="missionModel"></param>
        /// <param name="singlesPointModel"></param>
        /// <param name="teamPointModel"></param>
        /// <param name="teamPointView"></param>
        public void Initialize(BattleDataRecord battleData, BattleRuleType rule, PlayerModel myPlayer, List<PlayerModel> allPlayerList, BattleMissionModel missionModel, SinglesPointModel singlesPointModel, TeamPointModel teamPointModel, BattleUITeamPoint teamPointView)
        {
            // Every field is filled before the layout switch below. The set methods and the
            // callbacks they register read teamPointView, teamPointModel, singlesPointModel and
            // enemyPlayerList.
            this.myPlayer = myPlayer;
            // The rank object is cached once here. UpdateSinglesPoint reads its Ranking each time
            // it runs, so the rank shown is whatever this object holds when the callback fires.
            this.myRank = myPlayer.Rank;
            this.singlesPointModel = singlesPointModel;
            this.teamPointModel = teamPointModel;
            this.teamPointView = teamPointView;
            // 自分含めた全プレイヤーリストからIsEnemyフラグのたっているプレイヤーをリストに詰める
            this.enemyPlayerList = allPlayerList.Where(player => player.IsEnemy).ToList();

            // ソロとマルチで処理をかける
            switch (battleData.matchType)
            {
                // The layout follows the match type; the multi path and setNormalSoloBattle switch
                // again on BattleDataEntity.Rule, and the rule parameter is not read.
                case (int)BattleMatchType.Solo:
                    // Solo matches use the mission model to choose between the boss layout and the
                    // normal solo layouts.
                    initializeAsSoloBattle(myPlayer, missionModel);
                    break;
                default:
                    // Any matchType other than Solo takes this path. It gets the full player list,
                    // which includes the local player.
                    initializeAsMultiBattle(myPlayer, allPlayerList);
                    break;
            }
        }

        /// <summary>
        /// シングルバトル用のUI初期化処理
        /// </summary>
        /// <param name="myPlayer"></param>
        /// <param name="missionModel"></param>
        private void initializeAsSoloBattle(PlayerModel myPlayer, BattleMissionModel missionModel)
        {
            // ボスバトルかどうかで表示UIが変わるため表示設定
            if (missionModel.ExistsBoss)
            {
                // When a boss is present, the enemy list and its life counters are not set up. The
                // canvas shows the boss icon instead, and boss HP arrives later through
                // UpdateBossHp.
                setBossBattle(missionModel.BossHpZero.Boss);
            }
            else
            {
                setNormalSoloBattle(myPlayer, enemyPlayerList);
            }

            // 自キャラのHPがあったら表示
            if (this.myPlayer.UnitModel.InitialLifePoint <= 0) { return; }
            // This line is reached only when the local unit's InitialLifePoint is positive; zero
            // or a negative value leaves the life counter hidden.
            RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetActiveCounter(true);
            // Pushes the starting life count at once so the counter does not appear before its
            // first value.
            UpdateMyLifePoint();
        }

        /// <summary>
        /// 複数人バトル用のUI初期化処理
        /// </summary>
        /// <param name="myPlayer"></param>
        /// <param name="allPlayerList"></param>
        private void initializeAsMultiBattle(PlayerModel myPlayer, List<PlayerModel> allPlayerList)
        {
            // A rule with no case here leaves the view mode unset and registers no point callback.
            switch (BattleDataEntity.Rule)
            {
                case BattleRuleType.BattleRoyal:
                    setBattleRoyal(myPlayer, allPlayerList);
                    break;
                case BattleRuleType.TeamBattle:
                    setTeamBattle(myPlayer);
                    break;
                case BattleRuleType.TeamStock:
                    setTeamStockBattle(myPlayer);
                    break;
                case BattleRuleType.Conquest:
                    setConquestBattle(myPlayer);
                    break;
            }
        }

        /// <summary>
        /// ボスバトル固有の表示システムを配置します
        /// </summary>
        /// <param name="boss"></param>
        private void setBossBattle(PlayerModel boss)
        {
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIViewMode(BattleUIMainCanvas.EnumBattelUIMode.Boss);
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIBossIcon(boss);
        }

        /// <summary>
        /// 一般的なシングルバトル用のUIを設置します
        /// </summary>
        /// <param name="myPlayer"></param>
        /// <param name="enemyPlayerList"></param>
        private void setNormalSoloBattle(PlayerModel myPlayer, List<PlayerModel> enemyPlayerList)
        {
            // The checks run in order, so a TeamBattle or BattleRoyal rule wins over the tutorial
            // test. BattleSoloMst decides between no overlay and the enemy list only when neither
            // rule matches.
            if (BattleDataEntity.Rule == BattleRuleType.TeamBattle)
            {
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIViewMode(BattleUIMainCanvas.EnumBattelUIMode.Team);
                teamPointView.SetUISliderTeam(myPlayer.TeamId == 1);
                teamPointModel.Register(UpdateTeamPoint);
            }
            else if (BattleDataEntity.Rule == BattleRuleType.BattleRoyal)
            {
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIViewMode(BattleUIMainCanvas.EnumBattelUIMode.PlayerList);
            }
            else if (BattleDataEntity.BattleSoloMst.tutorialType >= 1 && BattleDataEntity.BattleSoloMst.clearGoal)
            {
                // A tutorial type of 1 or more with clearGoal set hides the main overlay, but the
                // enemy list is still filled below.
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIViewMode(BattleUIMainCanvas.EnumBattelUIMode.None);
            }
            else
            {
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIViewMode(BattleUIMainCanvas.EnumBattelUIMode.EnemyList);
            }

            // This runs for every branch above. The canvas gets the enemies in list order, and
            // that order becomes the slot index used by UpdateEnemyLifePoint.
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIEnemyList(enemyPlayerList);
            // Each call rescans enemyPlayerList by UserId. The result is one initial life count
            // per slot.
            enemyPlayerList.ForEach(enemy => UpdateEnemyLifePoint(enemy));
        }

        /// <summary>
        /// 複数バトルロワイヤル用のUI設置
        /// </summary>
        /// <param name="myPlayer"></param>
        /// <param name="allPlayerList"></param>
        private void setBattleRoyal(PlayerModel myPlayer, List<PlayerModel> allPlayerList)
        {
            // Battle royal lists every player, including the local one, and the local player is
            // passed alongside the list.
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIViewMode(BattleUIMainCanvas.EnumBattelUIMode.PlayerList);
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIPlayerList(myPlayer, allPlayerList);
            // Turns on the ranking display on the local unit panel. UpdateSinglesPoint refreshes
            // it after it is registered on the next line.
            RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetActiveRanking(true);
            singlesPointModel.Register(UpdateSinglesPoint);
        }

        /// <summary>
        /// 複数バトル用のUI設置（チームバトル含む）
        /// </summary>
        /// <param name="myPlayer"></param>
        private void setTeamBattle(PlayerModel myPlayer)
        {
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIViewMode(BattleUIMainCanvas.EnumBattelUIMode.Team);
            // TeamId 1 is passed as true; any other id counts as the other side.
            teamPointView.SetUISliderTeam(myPlayer.TeamId == 1);
            teamPointModel.Register(UpdateTeamPoint);
        }

        /// <summary>
        /// チームストック制バトル用のUI設置
        /// </summary>
        /// <param name="myPlayer"></param>
        private void setTeamStockBattle(PlayerModel myPlayer)
        {
            // Team stock and conquest share the Subjugation view mode. They differ in the extra
            // SetUISubJugationInfinitePoint call and in the callback they register.
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIViewMode(BattleUIMainCanvas.EnumBattelUIMode.Subjugation);
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUISubJugationTeamColor(myPlayer.TeamId == 1);
            teamPointModel.Register(UpdateTeamStock);
        }

        /// <summary>
        /// 制圧戦用のUI設置
        /// </summary>
        /// <param name="myPlayer"></param>
        private void setConquestBattle(PlayerModel myPlayer)
        {
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIViewMode(BattleUIMainCanvas.EnumBattelUIMode.Subjugation);
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUISubJugationTeamColor(myPlayer.TeamId == 1);
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUISubJugationInfinitePoint(myPlayer.TeamId == 1);
            // Registers UpdateConquestTeamStock instead of UpdateTeamStock.
            teamPointModel.Register(UpdateConquestTeamStock);
        }

        /// <summary>
        /// ★ボス★
        /// ボス用にUIのサイズ変更したHPUIの更新を行う
        /// </summary>
        /// <param name="nowHp"></param>
        /// <param name="maxHp"></param>
        public void UpdateBossHp(int nowHp, int maxHp)
        {
            // Forwards nowHp and maxHp unchanged, with no clamping here.
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIBossHp(nowHp, maxHp);
        }


        /// <summary>
        /// ★複数或いは敵あり★
        /// ポイントが増加した時にUIの更新を行います。
        /// </summary>
        /// <param name="model"></param>
        public void UpdateSinglesPoint(SinglesPointModel model)
        {
            // The canvas list is rebuilt from the model's RankingList, but the local unit panel
            // reads the cached myRank instead of the model.
            RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetPlayerRanking(model.RankingList);
            RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetUIPlayerRanking(myRank.Ranking);
        }

        /// <summary>
        /// ★複数或いは敵あり★
        /// チームポイントの時に加算した時UIの更新を行います。
        /// </summary>
        /// <param name="model"></param>
        public void UpdateTeamPoint(TeamPointModel model)
        {
            // Ally points go first and opponent points second whatever the team id; the team
            // itself was given to SetUISliderTeam during setup.
            teamPointView.SetUISlider(model.AllyTeamPoint, model.OpponentTeamPoint);
        }

        /// <summary>
        /// ★自キャラの体力が増加或いは減少した時にUIの表示数を変更する処理★
        /// キャプテンのライフがある時の処理
        /// </summary>
        public void UpdateMyLifePoint()
        {
            // Only an InitialLifePoint of exactly zero is rejected here, whereas
            // initializeAsSoloBattle also skips negative values.
            if (myPlayer.UnitModel.InitialLifePoint == 0) { return; }
            // Negative current life is shown as 0. For example, NowLifePoint -2 displays 0 and 3
            // displays 3.
            int count = myPlayer.UnitModel.NowLifePoint <= 0 ? 0 : myPlayer.UnitModel.NowLifePoint;
            RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetUICounter(count);
        }

        /// <summary>
        /// ★敵にライフがある時のUIの増減を行う処理
        /// </summary>
        /// <param name="enemyPlayer"></param>
        public void UpdateEnemyLifePoint(PlayerModel enemyPlayer)
        {
            // The slot index is the enemy's position in enemyPlayerList, matched by UserId. For
            // example, with enemies [UserId 5, UserId 9], a call for UserId 9 updates slot 1. A
            // player not in the list, such as the local player, updates nothing.
            foreach (var indexed in enemyPlayerList.Select((enemy, index) => new { Enemy = enemy, Index = index }))
            {
                if (indexed.Enemy.UserId != enemyPlayer.UserId) { continue; }
                // Life and revival data are read from the stored list entry, which has the same
                // UserId as the argument.
                int count = indexed.Enemy.UnitModel.NowLifePoint <= 0 ? 0 : indexed.Enemy.UnitModel.NowLifePoint;
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUICount(
                    count,
                    indexed.Index,
                    indexed.Enemy.UnitModel.CanRevival()
                );
                // Stops at the first match, so a repeated UserId updates only its first slot.
                break;
            }
        }

        /// <summary>
        /// ストック数を更新
        /// </summary>
        public void UpdateTeamStock(TeamPointModel model)
        {
            // The left and right slots swap with the local team. On team 1 the ally stock is on
            // the left; on any other team it is on the right.
            if (model.GetMyTeamId() == 1)
            {
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUISubJugationPointLeft(model.AllyTeamRemainStock);
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUISubJugationPointRight(model.OpponentTeamRemainStock);
            }
            else
            {
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUISubJugationPointLeft(model.OpponentTeamRemainStock);
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUISubJugationPointRight(model.AllyTeamRemainStock);
            }
        }
        /// <summary>
        /// Conquest counterpart of UpdateTeamStock. Only the opponent's remaining stock is written:
        /// on the right when the local team id is 1, and on the left otherwise, matching the sides
        /// used in UpdateTeamStock.
        /// </summary>
        public void UpdateConquestTeamStock(TeamPointModel model)
        {
            if (model.GetMyTeamId() == 1)
            {
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUISubJugationPointRight(model.OpponentTeamRemainStock);
            }
            else
            {
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUISubJugationPointLeft(model.OpponentTeamRemainStock);
            }
        }

        /// <summary>
        /// ネットワーク通信エラー時ポップアップ表示の分岐
        /// </summary>
        public void OpenPopupConnectionFail()
        {
            // Set before any other step. Nothing in this class sets it back to false.
            IsOpenErrorPopup = true;

            // 全プレイヤーに対して装備パーツを非表示にする
            if (BattleBootstrap.Initialized)
            {
                // Hiding option parts is skipped until BattleBootstrap.Initialized, so a
                // connection failure during startup only opens the popup.
                PhotonSingletonMonoBehaviour<PlayerController>.Instance.AllPlayerList.ForEach(player => player.HideUnitOptionParts());
            }

            // Title and body come from BattleLogic and are shown through BattleEntryLogic, the
            // same route the background popup uses.
            var title = BattleLogic.GetNetworkErrorPopupTitle();
            var body = BattleLogic.GetNetworkErrorPopupBody();
            BattleEntryLogic.OpenErrorPopup(title, body);
        }

        /// <summary>
        /// バックグラウンド移行時ポップアップ表示の分岐
        /// </summary>
        public void OpenPopupOnApplicationPause()
        {
            // Unlike OpenPopupConnectionFail, this path hides option parts without checking
            // BattleBootstrap.Initialized, so it expects PlayerController to be available.
            IsOpenErrorPopup = true;

            // 全プレイヤーに対して装備パーツを非表示にする
            PhotonSingletonMonoBehaviour<PlayerController>.Instance.AllPlayerList.ForEach(player => player.HideUnitOptionParts());

            var title = BattleLogic.GetBackgroundPopupTitle();
            var body = BattleLogic.GetBackgroundPopupBody();
            BattleEntryLogic.OpenErrorPopup(title, body);
        }

        /// <summary>
        /// バトル中の中断ポップアップの表示
        /// </summary>
        public void OpenPopupResumeOrRetire()
        {
            // The solo check uses BattleController's MatchType, not the battleData passed to
            // Initialize.
            if (PhotonSingletonMonoBehaviour<BattleController>.Instance.MatchType == BattleMatchType.Solo)
            {
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.PopupOpenTimeStop();
            }
            else
            {
                RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.PopupOpenTimeStopMulti();
            }
        }

        /// <summary>
        /// バトル中の中断ポップアップを閉じる
        /// </summary>
        public bool ClosePopupResumeOrRetire()
        {
            // Returns whatever PopupCloseTimeStop reports, unchanged.
            return RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.PopupCloseTimeStop();
        }
    }
}
