/*
 * Singleton that owns the tutorial goal collider. At Start it places an instance of the effect
 * prefab under the collider with zero local offset and unit scale, then hides the collider until
 * SetActiveCollider(true) is called.
 */
using UnityEngine;

namespace Ralvizo
{
    public class BattleTutorialGoalController : RalvizoSingletonMonoBehaviour<BattleTutorialGoalController>
    {
        [SerializeField]
        GameObject objCollider;
        [SerializeField]
        GameObject objEffPrefab;

        // Use this for initialization
        void Start()
        {
            GameObject effObj = Instantiate(objEffPrefab);
            Transform _Trans = effObj.transform;
            // Parenting under the collider makes the effect show and hide together with it.
            _Trans.SetParent(objCollider.transform);
            _Trans.localPosition = Vector3.zero;
            _Trans.localScale = Vector3.one;

            SetActiveCollider(false);
        }

        public void SetActiveCollider(bool isActive)
        {
            objCollider.SetActive(isActive);
        }
    }
}
