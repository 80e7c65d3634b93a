/*
 * Keeps a live list of pass-through floor blocks that overlap the AI unit's circle trigger. On
 * request, SetTargetList filters that list down to the active blocks at or above the unit. Start
 * copies the transform from the owning Unit, so unit must be assigned before Start for
 * SetTargetList to have a position to compare against.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// AIキャラが持った検索用の円コライダーのプレファブ
    /// 接触したブロックを保希するのと、AI用の検索に使用する
    /// </summary>
    public class BattleSearchBlock : MonoBehaviour
    {
        /// <summary>
        /// The trigger callbacks fill and empty this list, and only for colliders on the PASS_FLOOR
        /// layer.
        /// </summary>
        public List<GameObject> objListContactBlock;
        public List<GameObject> objListTargetBlock;
        public Unit unit;
        [SerializeField]
        CircleCollider2D colliderThis;
        Transform transThis;

        void Start()
        {
            if (unit != null)
            {
                transThis = unit.transThis;
            }
        }

        /// <summary>
        /// 足場に触れたら保希する
        /// </summary>
        /// <param name="collider"></param>
        void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.gameObject.layer == LayerName.PASS_FLOOR)
            {
                objListContactBlock.Add(collider.gameObject);
            }
        }

        void OnTriggerExit2D(Collider2D collider)
        {
            if (collider.gameObject.layer == LayerName.PASS_FLOOR)
            {
                objListContactBlock.Remove(collider.gameObject);
            }
        }

        /// <summary>
        /// キャラ片方でAIの処理が終わった時用、終わったら初期化しなおして再度初めから処理を行う
        /// </summary>
        public void SetTargetList()
        {
            // Each call builds a new list rather than clearing the old one, so anyone holding the
            // previous list keeps its old contents.
            objListTargetBlock = new List<GameObject>();
            for (int iIndex = 0, max = objListContactBlock.Count; iIndex < max; iIndex++)
            {
                if (objListContactBlock[iIndex].activeInHierarchy)
                {
                    Vector3 v3TransThis = transThis.position;
                    // A block at exactly the unit's height counts as a target, and blocks below
                    // the unit are left out.
                    if (v3TransThis.y <= objListContactBlock[iIndex].transform.position.y)
                    {
                        objListTargetBlock.Add(objListContactBlock[iIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// プレファブのコライダーを操作する
        /// </summary>
        /// <param name="fSize"></param>
        public void SetColliderSize(float fSize)
        {
            // Changing the radius changes which blocks enter objListContactBlock through the
            // trigger callbacks.
            colliderThis.radius = fSize;
        }
    }
}
