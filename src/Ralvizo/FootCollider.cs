/*
 * Detects stomps with a unit's feet. When the foot trigger touches another unit's head collider,
 * HeadJump decides whether a bounce applies and starts AddForce. AddForce zeroes the velocity,
 * waits 0.2 seconds and then applies an impulse. The coroutine field works as a busy flag: it is
 * set while a bounce is pending and cleared when the impulse lands. If contact lasts over 0.6
 * seconds while a bounce is pending, that bounce is replaced. Touching a BED-tagged collider asks
 * the unit to change layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// 足の踏みつけ判定を行うコライダー
    /// </summary>
    public class FootCollider : MonoBehaviour
    {
        public Unit unit;
        /// <summary>
        /// This is set when HeadJump starts AddForce and cleared by AddForce's last step.
        /// </summary>
        IEnumerator coroutine = null;
        [System.NonSerialized]
        public Transform transThis;
        /// <summary>
        /// Counts the seconds a head contact has lasted while a bounce is pending, and resets
        /// whenever a new bounce starts.
        /// </summary>
        private float fFreezCounter;

        public void InitTrans()
        {
            transThis = transform;
        }

        /// <summary>
        /// 頭と接触したらジャンプさせる、一定時間被ったままだったら横に飛ばす
        /// </summary>
        /// <param name="collider"></param>
        void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.gameObject.tag == TagName.HEAD_COLLIDER)
            {
                HeadCollider headCollider = collider.GetComponent<HeadCollider>();
                if (headCollider == null || headCollider.unit == null)
                    return;
                HeadJump(collider, headCollider);
            }
            else if (collider.gameObject.tag == TagName.BED)
            {
                unit.ChangeLayer();
            }
        }

        /// <summary>
        /// 頭と接触したらジャンプさせる、一定時間被ったままだったら横に飛ばす
        /// </summary>
        /// <param name="collider"></param>
        void OnTriggerStay2D(Collider2D collider)
        {
            if (collider.gameObject.tag == TagName.HEAD_COLLIDER)
            {
                HeadCollider headCollider = collider.GetComponent<HeadCollider>();
                if (headCollider == null || headCollider.unit == null)
                    return;

                // With no bounce pending, staying in contact starts a bounce at once.
                if (coroutine == null)
                {
                    HeadJump(collider,headCollider);
                    fFreezCounter = 0;
                }
                else
                {
                    fFreezCounter += Time.deltaTime;
                    // At 60 frames a second, the counter passes 0.6 s after about 37 frames. The
                    // old coroutine is stopped and down-jumping is cleared so that HeadJump's
                    // down-jump check does not block the new bounce.
                    if (fFreezCounter > 0.6f)
                    {
                        StopCoroutine(coroutine);
                        unit.isDownJumping = false;
                        HeadJump(collider, headCollider);
                        fFreezCounter = 0.0f;
                    }
                }
            }
        }

        void OnTriggerExit2D(Collider2D collider)
        {
            if (collider.gameObject.tag == TagName.HEAD_COLLIDER)
            {
                HeadCollider headCollider = collider.GetComponent<HeadCollider>();
                if (headCollider == null || headCollider.unit == null)
                    return;

                // After this stop the field keeps its value, because AddForce never reaches its
                // reset. Later stays therefore go through the 0.6 s timer rather than bouncing at
                // once.
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                }
            }
        }

        /// <summary>
        /// 頭と踏みつける側のジャンプ処理
        /// </summary>
        /// <param name="collider"></param>
        void HeadJump(Collider2D collider ,HeadCollider headCollider)
        {
           // Only the locally owned unit applies the bounce, because the impulse goes to its own
           // rigidbody.
           if(!unit.isMine)
               return;

            //同じ属性のタグなら判定を行わないで帰る
            if(unit.layerName == LayerName.ALLY_UNIT || unit.layerName ==LayerName.MY_UNIT )
            {
                if(headCollider.unit.layerName == LayerName.ALLY_UNIT || headCollider.unit.layerName == LayerName.MY_UNIT)
                    return;
            }

            if (unit.layerName == LayerName.ENEMY_UNIT && headCollider.unit.layerName == LayerName.ENEMY_UNIT)
                return;

            // A bounce needs the unit's previous vertical velocity to be at most 0.1, meaning
            // falling or nearly still, and the other unit must not be attacking.
            if (unit.v2OldVelocity.y <= 0.1f && !headCollider.unit.isAttack)
            {
                //ダウンジャンプ中なら無敵時のみ踏めるように
                if (!unit.isDownJumping || ((unit.isDownJumping && headCollider.unit.isInvicible) || (unit.isDownJumping && unit.isRecieveAttack)))
                {
                    //頭判定にたいして横にたたんだ時のジャンプがどこにするか決める
                    Transform other = collider.transform;
                    Vector2 v2RandomVelocity = Vector2.zero;

                    // The push is away from the head. A head to the left gives +fHeadJumpAdjustX,
                    // and a head to the right or at the same x gives the negative value.
                    if (other.position.x < unit.transThis.position.x)
                    {
                        v2RandomVelocity.x = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fHeadJumpAdjustX;
                    }
                    else
                    {
                        v2RandomVelocity.x = -RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fHeadJumpAdjustX;
                    }
                    v2RandomVelocity.y = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fHeadJumpAdjustY;

                    coroutine = AddForce(v2RandomVelocity);
                    StartCoroutine(coroutine);
                }
            }
        }

        /// <summary>
        /// 頭を踏まれた側のジャンプ処理　相手の座標や当たった場所によって挙動が変わる
        /// </summary>
        /// <param name="_v2Velocity"></param>
        /// <returns></returns>
        IEnumerator AddForce(Vector2 _v2Velocity)
        {
            // Zeroing velocity first makes the impulse independent of the unit's current motion.
            unit.rigidThis.velocity = Vector2.zero;
            //少しためる
            yield return new WaitForSeconds(0.2f);
            //vector2のインパルスで横と縦になるようにジャンプする
            unit.rigidThis.AddForce(_v2Velocity, ForceMode2D.Impulse);
            // Clearing the field marks the bounce as finished, so the next stay can start another.
            coroutine = null;

        }
    }
}
