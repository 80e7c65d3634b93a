/*
 * Tracks the two-team score for team rules. Initialize splits the players into ally and opponent
 * lists and enables calculation. Update then recomputes points or remaining stock from the player
 * models each frame and passes this instance to every registered observer. WinTeamId reads the
 * stored values to pick the winner under the current rule, and IsStockOver and IsConquestStockOver
 * report when a stock rule has run out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    public class TeamPointModel : MonoBehaviour
    {
        /// <summary>
        /// A flat bonus added to each team's point total. Both teams get it, so it never changes
        /// which team leads.
        /// </summary>
        public static readonly int TEAM_ADD_POINT = 10000;

        /// <summary>
        /// Stays false under BattleRoyal, because Initialize returns early for that rule, so Update
        /// never recomputes.
        /// </summary>
        private bool canCalculate = false;
        [SerializeField] private int allyTeamPoint = 0;
        [SerializeField] private int opponentTeamPoint = 0;
        [SerializeField] private int allyTeamRemainStock = 0;
        [SerializeField] private int opponentTeamRemainStock = 0;
        private int allyTeamId = 0;
        private int opponentTeamId = 0;
        private List<Action<TeamPointModel>> observerList = new List<Action<TeamPointModel>>();
        private List<PlayerModel> allyTeamPlayerList = new List<PlayerModel>();
        private List<PlayerModel> opponentTeamPlayerList = new List<PlayerModel>();

        public int AllyTeamPoint
        {
            get
            {
                return allyTeamPoint;
            }
        }

        public int OpponentTeamPoint
        {
            get
            {
                return opponentTeamPoint;
            }
        }

        public int AllyTeamRemainStock
        {
            get
            {
                return allyTeamRemainStock;
            }
        }

        public int OpponentTeamRemainStock
        {
            get
            {
                return opponentTeamRemainStock;
            }
        }

        /// <summary>
        /// Returns a team id, or 0 for a draw. This reads the rule from BattleDataEntity, whereas
        /// Update reads it from BattleController.
        /// </summary>
        public int WinTeamId
        {
            get
            {
                // タグチームバトル
                if (BattleDataEntity.Rule == BattleRuleType.TeamBattle)
                {
                    if (allyTeamPoint > opponentTeamPoint)
                    {
                        return allyTeamId;
                    }
                    else if (allyTeamPoint < opponentTeamPoint)
                    {
                        return opponentTeamId;
                    }
                    if (allyTeamPoint == opponentTeamPoint)
                    {
                        return 0; //引き分け
                    }
                }

                // タグチームストック
                if (BattleDataEntity.Rule == BattleRuleType.TeamStock)
                {
                    if (allyTeamRemainStock > opponentTeamRemainStock)
                    {
                        return allyTeamId;
                    }
                    else if (allyTeamRemainStock < opponentTeamRemainStock)
                    {
                        return opponentTeamId;
                    }
                    if (allyTeamRemainStock == opponentTeamRemainStock)
                    {
                        return 0; //引き分け
                    }
                }

                // 領土侵略戦
                if (opponentTeamRemainStock > 0)
                {
                    return opponentTeamId;// 挑戦者側の負け
                }

                return allyTeamId;
            }
        }

        public void Initialize(BattleRuleType rule, int allyTeamId, List<PlayerModel> playerList)
        {
            if (rule == BattleRuleType.BattleRoyal)
            {
                return;
            }

            canCalculate = true;
            this.allyTeamId = allyTeamId;
            // The opponent id is the TeamId of the first non-ally player, or 0 if there is none.
            // Players from every non-ally team are grouped as opponents.
            this.opponentTeamId = playerList.Where(player => player.TeamId != allyTeamId).Select(player => player.TeamId).FirstOrDefault();
            this.allyTeamPlayerList = playerList.Where(player => player.TeamId == allyTeamId).ToList();
            this.opponentTeamPlayerList = playerList.Where(player => player.TeamId != allyTeamId).ToList();

            // Observers receive the initial state at once, before the first Update.
            this.notify();
        }

        public void Register(Action<TeamPointModel> observer)
        {
            this.observerList.Add(observer);
        }

        /// <summary>
        /// Recalculation stops once the battle is not initialised, the time is up or the battle has
        /// ended. After that the stored values stay at their last state for WinTeamId.
        /// </summary>
        private void Update()
        {
            if (!BattleBootstrap.Initialized)
            {
                return;
            }

            if (PhotonSingletonMonoBehaviour<BattleController>.Instance.Clock.IsTimeUp)
            {
                return;
            }

            if (PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleEnded)
            {
                return;
            }

            if (!this.canCalculate)
            {
                return;
            }

            if (PhotonSingletonMonoBehaviour<BattleController>.Instance.Rule == BattleRuleType.TeamBattle)
            {
                this.allyTeamPoint = this.getTeamPoint(this.allyTeamPlayerList);
                this.opponentTeamPoint = this.getTeamPoint(this.opponentTeamPlayerList);
            }

            if (PhotonSingletonMonoBehaviour<BattleController>.Instance.Rule == BattleRuleType.TeamStock)
            {
                // Example: with a stock count of 5 and members who died 2 and 1 times, the
                // remaining stock is 2.
                this.allyTeamRemainStock = this.getTeamRemainStock(this.allyTeamPlayerList);
                this.opponentTeamRemainStock = this.getTeamRemainStock(this.opponentTeamPlayerList);
            }

            if (PhotonSingletonMonoBehaviour<BattleController>.Instance.Rule == BattleRuleType.Conquest)
            {
                // Conquest tracks only the opponent's stock; the ally stock is left unchanged.
                this.opponentTeamRemainStock = this.getConquestRemainStock(this.opponentTeamPlayerList);
            }

            // Observers are notified on every frame that passes the guards, even when nothing
            // changed.
            this.notify();
        }

        public bool IsStockOver()
        {
            if (PhotonSingletonMonoBehaviour<BattleController>.Instance.Rule != BattleRuleType.TeamStock)
            {
                return false;
            }
            // Either team reaching zero or below ends the stock battle.
            if (this.allyTeamRemainStock <= 0)
            {
                return true;
            }
            if (this.opponentTeamRemainStock <= 0)
            {
                return true;
            }
            return false;           
        }

        public bool IsConquestStockOver()
        {
            if (PhotonSingletonMonoBehaviour<BattleController>.Instance.Rule != BattleRuleType.Conquest)
            {
                return false;
            }
            if (this.opponentTeamRemainStock <= 0)
            {
                return true;
            }
            return false;
        }

        private int getTeamPoint(List<PlayerModel> list)
        {
            // Example: members with 300 and 450 points give 750 + 10000 = 10750.
            return list.Sum(player => player.PlayerPoint.TotalPointCache) + TEAM_ADD_POINT;
        }

        private int getTeamRemainStock(List<PlayerModel> list)
        {
            return BattleConfig.TeamStockCount - list.Sum(player => player.PlayerPoint.DeadCount);
        }

        private int getConquestRemainStock(List<PlayerModel> list)
        {
            return BattleConfig.ConquestStockCount - list.Sum(player => player.PlayerPoint.DeadCount);
        }

        private void notify()
        {
            // Observers run in the order they were registered, each receiving this instance.
            this.observerList.ForEach(observer =>
            {
                observer.Invoke(this);
            });
        }

        /// <summary>
        /// 自分のチームIDを取得
        /// </summary>
        public int GetMyTeamId()
        {
            return allyTeamId;
        }
    }
}
