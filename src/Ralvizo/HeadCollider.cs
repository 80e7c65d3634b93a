/*
 * Head-side collider for a unit. Its trigger damages breakable walls using the local player's
 * Breaks value. OnColliderBed is called with a floor collision; it plays a contact effect for the
 * first block hit and records that block in objListBlock until InitObjList resets the list.
 * FootCollider reads this component's unit to decide stomps. The two debug points keep the last
 * pair of contacts for ViewDebugLine.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// 足場や敵を踏んだ時に判定を行う頭の部分のコライダー
    /// </summary>
    public class HeadCollider : MonoBehaviour
    {
        public Unit unit;
        public BoxCollider2D boxCollider;
        [System.NonSerialized]
        public List<GameObject> objListBlock;
        Vector2 v2DebugCollisionBed0 = new Vector2(0, 0);
        Vector2 v2DebugCollisionBed1 = new Vector2(0, 0);

        void Awake()
        {
            InitObjList();
        }

        public void InitObjList()
        {
            objListBlock = new List<GameObject>();
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            // Remote units are ignored. A collider with no unit still proceeds, with strength 0.
            if (unit != null && !unit.isMine)
                return;

            GameObject typeObj = collider.gameObject;
            if (typeObj.tag == TagName.WALL && typeObj.layer == LayerName.BREAK_WALL)
            {
                int iStrength = 0;
                // The strength comes from the local player's unit model, not from this.unit.
                if (unit != null)
                    iStrength = PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.UnitModel.UnitParam.Breaks;

                BreakWall breakWall = typeObj.GetComponent<BreakWall>();
                breakWall.AttackWall(iStrength);
                // Once the wall's hp reaches zero, the unit is marked as no longer on a floor.
                if (breakWall.iHp <= 0 && unit != null)
                    unit.isOnBed = false;
            }
        }


        public void OnColliderBed(Collision2D collision)
        {
            // contacts[0] is read before the count check, so the collision needs at least one
            // contact.
            Vector2 v2CollisionPointA = collision.contacts[0].point;
            // With a single contact, the effect plays at that point without the overlap test used
            // for two contacts.
            if (collision.contacts.Length == 1)
            {
                if (objListBlock.Count == 0)
                {
                    //頭のコライダーが接触した時に表示するエフェクト
                    //壊れるブロックの時は中心を呼ぶと上に吹き飛ぶので横に吹き飛ばす
                    PhotonSingletonMonoBehaviour<EffectController<EffectContactWall>>.Instance.PlaySetPosition(collision.contacts[0].point, false, false);
                    objListBlock.Add(collision.gameObject);
                }
                return;
            }

            Vector2 v2CollisionPointB = collision.contacts[1].point;
            // This is the midpoint of the first two contacts; for example, (0,1) and (2,1) give
            // (1,1). Any further contacts are ignored.
            Vector2 v2CollisionPointCenter = (v2CollisionPointA + v2CollisionPointB) / 2;

            v2DebugCollisionBed0 = v2CollisionPointA;
            v2DebugCollisionBed1 = v2CollisionPointB;

            //AとB　どちらかがboxcollider内に存在するか、なおかつAとBの中心点もboxcollider内に存在していないと判定を行わない
            if (objListBlock.Count == 0)
            {
                // The effect plays if either contact point or their midpoint lies inside the head
                // box.
                if (boxCollider.OverlapPoint(v2CollisionPointA)
                    || boxCollider.OverlapPoint(v2CollisionPointB)
                    || boxCollider.OverlapPoint(v2CollisionPointCenter))
                {
                    //頭のコライダーが接触した時に表示するエフェクト
                    PhotonSingletonMonoBehaviour<EffectController<EffectContactWall>>.Instance.PlaySetPosition(v2CollisionPointCenter, false, true);
                    objListBlock.Add(collision.gameObject);
                }
            }
        }

        /// <summary>
        /// 絵に書いたら踏みつけコライダーの位置が分かるようになる
        /// ただし２本しか出ず一発で消えるので動的エディタでしか確認できません
        /// </summary>
        void ViewDebugLine()
        {
            // Draws a 2-unit cross at each stored point, red for the first and yellow for the
            // second. Debug.DrawLine lines show in the Scene view for a single frame.
            Vector2 v2A = new Vector2(v2DebugCollisionBed0.x - 1, v2DebugCollisionBed0.y);
            Vector2 v2B = new Vector2(v2DebugCollisionBed0.x + 1, v2DebugCollisionBed0.y);

            Vector2 v2C = new Vector2(v2DebugCollisionBed0.x, v2DebugCollisionBed0.y - 1);
            Vector2 v2D = new Vector2(v2DebugCollisionBed0.x, v2DebugCollisionBed0.y + 1);

            Debug.DrawLine(v2A, v2B, Color.red);
            Debug.DrawLine(v2C, v2D, Color.red);

            v2A = new Vector2(v2DebugCollisionBed1.x - 1, v2DebugCollisionBed1.y);
            v2B = new Vector2(v2DebugCollisionBed1.x + 1, v2DebugCollisionBed1.y);
            v2C = new Vector2(v2DebugCollisionBed1.x, v2DebugCollisionBed1.y - 1);
            v2D = new Vector2(v2DebugCollisionBed1.x, v2DebugCollisionBed1.y + 1);

            Debug.DrawLine(v2A, v2B, Color.yellow);
            Debug.DrawLine(v2C, v2D, Color.yellow);
        }
    }
}
