/*
 * Goal trigger that reports ReachGoal to the battle mission when the local player's own non-AI
 * unit enters. Other colliders, AI units and remote units are ignored.
 */
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// ゴールのコライダー
    /// キャラが入ってきたらミッションを達成する
    /// </summary>
    public class BattleTutorialGoal : MonoBehaviour
    {
		void OnTriggerEnter2D(Collider2D collider)
		{
            Unit unit = collider.GetComponent<Unit>();

            if (unit != null && !unit.isAI && unit.isMine)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.Log("goaaaaaaaaaaaaaaaaaaal");
                PhotonSingletonMonoBehaviour<BattleController>.Instance.Mission.ReachGoal();
            }
		}
	}
}
