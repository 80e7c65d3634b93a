/*
 * Holds a button handler with an empty body and a goal trigger that only logs when a 2D collider
 * enters it whose object has a Unit with isMine set.
 */
using UnityEngine;

namespace Ralvizo
{
    public class SkillButtonTest : MonoBehaviour
    {
        public void OnClick()
        {
        }
    }

    public class BattleSoloGoal : MonoBehaviour
    {
        void OnTriggerEnter2D(Collider2D collision)
        {
            Unit unit = collision.gameObject.GetComponent<Unit>();

            if (unit != null && unit.isMine)
            {
                UnityDebugger.Debugger.Log("自分の操作するユニットならゴール");
            }
        }
    }
}
