/*
 * Sits in a loaded stage; on Start it finds the TestBattleStageController and reports its own
 * GameObject to it.
 */
using UnityEngine;

namespace Ralvizo
{
    public class TestStageController : MonoBehaviour
    {
        void Start()
        {
            TestBattleStageController tester = GameObject.FindObjectOfType<TestBattleStageController>();
            tester.NoticeStageObjLoad(this.gameObject);
        }
    }
}
