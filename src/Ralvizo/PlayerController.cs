/*
 * Holds the battle's player models and the local player, and answers queries over them. The
 * queries cover filtered views (others, CPU, human, AI, enemy), whether everyone is ready, lookups
 * by PhotonView, collider, collision or user id, and target searches by distance or HP. Initialize
 * replaces the list and gives each player the full list and the shared team point model.
 * UpdateDamagePoint records both sides of a hit and updates the mission totals and boss HP. Each
 * filtered property builds a new list on every access, so changes to those lists do not affect the
 * stored players.
 */
namespace Ralvizo {
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerController : PhotonSingletonMonoBehaviour<PlayerController> {

    // 全プレイヤーリスト
    List<PlayerModel> allPlayerList = new List<PlayerModel>();
    /// <summary>
    /// Returns the stored list itself, so callers that change it change what every query sees.
    /// </summary>
    public List<PlayerModel> AllPlayerList { get { return allPlayerList; } }

    // 自分以外のプレイヤー
    public List<PlayerModel> OtherPlayerList {
        get {
            return allPlayerList.Where(player => !player.Myself).ToList();
        }
    }

    // CPUプレイヤー
    public List<PlayerModel> CpuPlayerList {
        get {
            return allPlayerList.Where(player => player.IsCpu).ToList();
        }
    }

    // ヒューマンプレイヤー
    public List<PlayerModel> HumanPlayerList {
        get {
            return allPlayerList.Where(player => !player.IsCpu).ToList();
        }
    }

    // AIプレイヤー
    public List<PlayerModel> AiPlayerList {
        get {
            // AI is a flag on the unit, not on the player, so this list can overlap with both the
            // CPU and the human lists.
            return allPlayerList.Where(player => player.UnitModel.Unit.isAI).ToList();
        }
    }

    // 敵プレイヤー
    public List<PlayerModel> EnemyPlayerList {
        get {
            return allPlayerList.Where(player => player.IsEnemy).ToList();
        }
    }

    // 自分のプレイヤー
    public PlayerModel MyPlayer;

    // 全員のプレイヤーが準備完了状態になっているか
    public bool IsReadyForBattleAllPlayer {
        get {
            // LINQ All is true for an empty list, so with no players everyone counts as ready.
            return allPlayerList.All(player => player.IsReadyForBattle);
        }
    }

    public void Initialize(PlayerModel myPlayer, List<PlayerModel> allPlayerList, TeamPointModel teamPointModel) {
        // The given list is kept by reference, not copied, and it replaces any earlier list.
        this.allPlayerList = allPlayerList;

        this.MyPlayer = myPlayer;

        this.AllPlayerList.ForEach(player => player.SetPointModel(allPlayerList, teamPointModel));
    }

    // ダメージポイント更新
    public void UpdateDamagePoint(PlayerModel attackPlayer, PlayerModel defensePlayer, int remainHp, int damage) {
        // Both sides are credited with the other's user id: the attacker for damage dealt and the
        // defender for damage taken.
        attackPlayer.PlayerPoint.AddDamagePoint(defensePlayer.UserId, damage);
        defensePlayer.UpdateHp(remainHp);
        defensePlayer.PlayerPoint.AddBeDamagedPoint(attackPlayer.UserId, damage);

        // 味方ユーザーが、敵ユーザーを攻撃したか。ダメージポイントにチーム計算する
        if (!attackPlayer.IsEnemy && defensePlayer.IsEnemy) {
            // Mission damage counts only hits from a non-enemy player on an enemy, for example an
            // ally hitting a boss.
            PhotonSingletonMonoBehaviour<BattleController>.Instance.Mission.AddDamagePoint(damage);
        }

        if (defensePlayer.IsBoss) {
            // The mission reads boss HP after UpdateHp has stored the remaining HP above, so that
            // call must come first.
            PhotonSingletonMonoBehaviour<BattleController>.Instance.Mission.UpdateBossHp();

            //HPがなくなったら...
            if (defensePlayer.UnitModel.UnitParam.Hp <= 0) {
                // A boss whose HP is at or below zero gets a death counted with the attacker's
                // user id.
                defensePlayer.PlayerPoint.UpDeadCount(attackPlayer.UserId);
            }
        }

        if (attackPlayer.Myself || defensePlayer.Myself) {
            DebugBattle.Log(string.Format("攻撃: {0} 被攻撃: {1} ダメージ: {2}", attackPlayer.UserName, defensePlayer.UserName, damage));
        }
    }

    // photonViewからプレイヤーを取得する
    public PlayerModel GetPlayer(PhotonView photonView) {
        // Matches by PhotonView id; the result is null when no player owns that view.
        return AllPlayerList.Where(player => player.UnitModel.PhotonViewId == photonView.viewID).FirstOrDefault();
    }

    // UnityEngineのCollider2Dからプレイヤーを取得する
    public PlayerModel GetPlayer(Collider2D collider) {
        // The collider's object must carry a PhotonView for the lookup to match a player.
        var photonView = collider.GetComponent<PhotonView>();
        return GetPlayer(photonView);
    }

    // UnityEngineのCollison2Dからプレイヤーを取得する
    public PlayerModel GetPlayer(Collision2D collision) {
        var photonView = collision.gameObject.GetComponent<PhotonView>();
        return GetPlayer(photonView);
    }

    public PlayerModel GetPlayerByUserId(int userId) {
        // Returns null when no player has the user id.
        return AllPlayerList.Where(player => player.UserId == userId).FirstOrDefault();
    }

    // 他のプレイヤーから、一番近い使い魔の取得
    public GameObject SearchNearPlayer(GameObject _obj) {
        // Others means every player whose user id differs from the owner of the given object,
        // across both teams.
        var others = getOtherPlayerList(_obj);
        if (others.Count <= 0) {
            return null;
        }

        // Unlike the opponent searches, this one does not filter by alive state.
        var target = others.OrderBy(player => Vector3.Distance(player.UnitModel.Unit.transThis.position, _obj.transform.position)).FirstOrDefault();
        return target.UnitModel.UnitObject;
    }

    // 相手チームプレイヤーから、一番近い使い魔の取得
    public GameObject SearchNearOpponentPlayer(GameObject _obj) {
        var others = getOpponentPlayerList(_obj);
        if (others.Count <= 0) {
            return null;
        }

        // 逃げてるユニットを除いたユニットリスト
        var escapeUserIds = RalvizoSingletonMonoBehaviour<EscapeLineController>.Instance.EnterUnitList.ToArray();

        // Dead and escaping opponents are skipped; if none remain, the result is null instead of a
        // unit.
        var target = others.Where(player => player.IsAlive && !escapeUserIds.Contains(player.UserId)).OrderBy(player => Vector3.Distance(player.UnitModel.Unit.transThis.position, _obj.transform.position)).FirstOrDefault();
        return target != null ? target.UnitModel.UnitObject : null;
    }

    // 相手チームプレイヤーリストから、近い順の物を取得
    public List<PlayerModel> SearchNearOpponentPlayerList(GameObject _obj) {
        var others = getOpponentPlayerList(_obj);
        if (others.Count <= 0) {
            return new List<PlayerModel>();
        }

        // Only dead players are removed here; escaping units stay in the list, nearest first.
        return others.Where(player => player.IsAlive)
            .OrderBy(player => Vector3.Distance(player.UnitModel.Unit.transThis.position, _obj.transform.position)).ToList();
    }

    public GameObject SearchLowestHpOpponentUnit(GameObject _obj) {
        var others = getOpponentPlayerList(_obj);
        if (others.Count <= 0) {
            return null;
        }

        // 逃げてるユニットを除いたユニットリスト
        var escapeUserIds = RalvizoSingletonMonoBehaviour<EscapeLineController>.Instance.EnterUnitList.ToArray();

        // OrderBy is stable, so when two opponents have equal HP, the earlier one in the player
        // list is chosen.
        var target = others.Where(player => player.IsAlive && !escapeUserIds.Contains(player.UserId))
        .OrderBy(player => player.UnitModel.UnitParam.Hp)
        .FirstOrDefault();
        return target != null ? target.UnitModel.UnitObject : null;
    }

    public GameObject GetUnitByPhotonViewId(int viewId) {
        // A view id of 0 returns null straight away, without a lookup.
        if (viewId == 0) {
            return null;
        }

        var player = AllPlayerList.Where(p => p.UnitModel.PhotonViewId == viewId).FirstOrDefault();
        return player.UnitModel.UnitObject;
    }

    public GameObject SearchItemBox() {
        var itemNum = PhotonSingletonMonoBehaviour<StageAllItemController>.Instance.GetViewItemList();

        // 追加されていない場合は、処理なし
        if (itemNum.Count == 0) {
            return null;
        }

        // The integer Random.Range excludes its upper bound; for example, 3 items give an index of
        // 0, 1 or 2.
        var targetNum = Random.Range(0, itemNum.Count);
        return itemNum[targetNum];
    }

    // 自分以外のプレイヤーのリスト
    List<PlayerModel> getOtherPlayerList(GameObject _obj) {
        var targetPlayer = GetPlayer(_obj.GetPhotonView());
        return AllPlayerList.Where(player => player.UserId != targetPlayer.UserId).ToList();
    }

    // 相手チームプレイヤーのリスト
    List<PlayerModel> getOpponentPlayerList(GameObject _obj) {
        var targetPlayer = GetPlayer(_obj.GetPhotonView());
        // Opponents are all players with a different team id; with teams 1 and 2, a team 1 unit
        // gets every team 2 player.
        return AllPlayerList.Where(player => player.TeamId != targetPlayer.TeamId).ToList();
    }
}
}
