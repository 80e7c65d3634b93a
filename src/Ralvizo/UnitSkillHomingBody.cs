/*
 * Moves one homing projectile with a Rigidbody2D: on each physics step it steers toward its target
 * at fSpeed, flies straight on its last heading, or stands still while hidden. SetDataModel
 * creates the model and hides it. SetTarget picks a target or a left/right heading; after the
 * body's delay, it places the body at the unit's spawn point, shows it and schedules its hide
 * after fHomingTime. Contacts go to the owning UnitSkillHoming, a hit is sent to all clients over
 * Photon with objId, and every hide reports to the owner through MinusExplosionNum. SetDataModel
 * must run before SetTarget, because the heading and timers read fields it sets.
 */
using System.Collections;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Class : スキルホーミングの体
    /// </summary>
    public class UnitSkillHomingBody : MonoBehaviour
    {
        /// <summary>もとデータ</summary>
        private UnitSkillHoming skillHoming;
        /// <summary>円コライダー</summary>
        private CircleCollider2D circleCollider;
        /// <summary>オブジェクトの移動</summary>
        private Transform transThis;
        /// <summary>ターゲットの移動</summary>
        private Transform transTarget;
        /// <summary>モデル</summary>
        private GameObject objModel;
        /// <summary>速度</summary>
        public float fSpeed;
        /// <summary>時間差</summary>
        private float fTimeSpan;
        /// <summary>ホーミング時間</summary>
        private float fHomingTime;
        /// <summary>速度カーブ</summary>
        public AnimationCurve curve;
        /// <summary>物理演算</summary>
        [SerializeField]
        private Rigidbody2D rigidBody;
        /// <summary>移動方向</summary>
        private Vector2 v2Forward;
        /// <summary>追跡フラグ</summary>
        private bool isFollow;
        /// <summary>座標移動を行うか</summary>
        private bool isMove;
        /// <summary>ターゲットID</summary>
        private int objId;

        /// <summary>
        /// 生成
        /// </summary>
        private void Awake()
        {
            circleCollider = GetComponent<CircleCollider2D>();
            transThis      = GetComponent<Transform>();
        }

        /// <summary>
        /// 物理演算毎
        /// </summary>
        private void FixedUpdate()
        {
            if (Time.timeScale == 0f)
            {
                return;
            }

            // isMove follows the model's visibility as set in SetActive, and a hidden body is held
            // at zero velocity.
            if (isMove)
            {
                if (isFollow)
                {
                    FollowTarget();
                }
                else
                {
                    Straight();
                }
            }
            else
            {
                // 速度停止
                StopVelocity();
            }
        }

        /// <summary>
        /// ターゲットの方へ移動
        /// </summary>
        public void FollowTarget()
        {
            // 角度補正
            ResetAngle();

            // 速度設定
            rigidBody.velocity = v2Forward;
        }

        /// <summary>
        /// 直進
        /// </summary>
        public void Straight()
        {
            // 速度設定
            rigidBody.velocity = v2Forward;
        }

        /// <summary>
        /// 速度停止
        /// </summary>
        private void StopVelocity()
        {
            // 速度設定
            rigidBody.velocity = Vector2.zero;
        }

        /// <summary>
        /// 角度の再設定
        /// </summary>
        public void ResetAngle()
        {
            // A destroyed or inactive target ends following for good. v2Forward keeps its last
            // value, so the body carries on straight along its last heading.
            if (transTarget == null || !transTarget.gameObject.activeInHierarchy)
            {
                isFollow = false;
                return;
            }
            // ターゲットとの角度計算
            float fAngle = TMath.GetAim(transThis.position, transTarget.position);

            // 角度補正後の値を再設定
            v2Forward.x = fSpeed * Mathf.Cos(fAngle * Mathf.PI / 180);
            // The velocity has length fSpeed: a speed of 5 at an aim of 90 degrees gives (0, 5).
            v2Forward.y = fSpeed * Mathf.Sin(fAngle * Mathf.PI / 180);
        }

        /// <summary>
        /// position再設定
        /// </summary>
        public void ResetSkill()
        {
            // The body always uses spawn point 1 of the unit.
            transThis.position = skillHoming.unit.colliderBlock.objListSkillSponePoint[1].transform.position;
        }

        /// <summary>
        /// 向く相手を設定
        /// </summary>
        /// <param name="obj">向く相手</param>
        public void SetTarget(GameObject obj)
        {
            // Without a target, the heading is horizontal and taken from the unit's facing, and
            // following stays off.
            if (obj != null)
            {
                transTarget = obj.transform;
                isFollow    = true;
            }
            else
            {
                SetRotateLR();
                isFollow = false;
            }

            // 発射時間差
            StartCoroutine(SetIsFollow());
        }
        /// <summary>
        /// This runs once per SetTarget call, after the body's own delay.
        /// </summary>
        private IEnumerator SetIsFollow()
        {
            yield return new WaitForSeconds(fTimeSpan);

            // position再設定
            ResetSkill();

            // 表示
            StartCoroutine(SetActive(true, 0));
            // The owner's shot count drops at launch, while the hide after fHomingTime calls
            // MinusExplosionNum instead.
            skillHoming.MinusShootedNum();
            // Both coroutines start together, so the body flies for fHomingTime seconds unless
            // something hides it sooner.
            StartCoroutine(SetActive(false, fHomingTime));
        }

        /// <summary>
        /// 左右の向きに合わせる
        /// </summary>
        public void SetRotateLR()
        {
            Unit.EnumRotate enumRotate = skillHoming.unit.enumRotate;

            float fAngle = 0;
            if (enumRotate == Unit.EnumRotate.Left)
            {
                // Only Left gives 180; Right or any other value flies toward +x, so a speed of 5
                // gives (5, 0), or (-5, 0) when facing left.
                fAngle = 180;
            }
            // 加速設定
            v2Forward.x = fSpeed * Mathf.Cos(fAngle * Mathf.PI / 180);
            v2Forward.y = fSpeed * Mathf.Sin(fAngle * Mathf.PI / 180);
        }

        /// <summary>
        /// データ設定
        /// </summary>
        /// <param name="skillHoming"></param>
        /// <param name="_objModel"></param>
        public void SetDataModel(UnitSkillHoming skillHoming, GameObject _objModel, int objId, float fTimeSpan, float fHomingTime)
        {
            this.skillHoming = skillHoming;
            this.objId = objId;

            // 生成
            GameObject model = Instantiate(_objModel);
            model.name                   = "Model";
            Transform modelTrans = model.transform;
            modelTrans.SetParent(transform);
            modelTrans.localPosition = Vector3.zero;
            modelTrans.localScale    = Vector3.one;
            // ホーミング速度
            fSpeed               = UnitSkillEntity.Instance.fHomingSpeed;
            this.fTimeSpan       = fTimeSpan;
            this.fHomingTime     = fHomingTime;
            objModel = model;

            // アクティブ切り替え
            StartCoroutine(SetActive(false, 0));
        }

        /// <summary>
        /// 衝突開始
        /// </summary>
        /// <param name="collider"></param>
        private void OnTriggerEnter2D(Collider2D collider)
        {
            // Reaching the dead line hides the body, and the contact is still passed to HitObject
            // afterwards.
            if (collider.gameObject.tag == TagName.DEAD_LINE)
            {
                // アクティブ切り替え
                StartCoroutine(SetActive(false, 0));
            }
            HitObject(collider);
        }

        /// <summary>
        /// コライダー衝突中
        /// </summary>
        /// <param name="collider"></param>
        private void OnTriggerStay2D(Collider2D collider)
        {
            HitObject(collider);
        }

        /// <summary>
        /// 当たり判定の処理
        /// </summary>
        /// <param name="collider"></param>
        private void HitObject(Collider2D collider)
        {
            // アクティブ切り替え
            bool isHit = skillHoming.HitObject(collider, transThis);
            if (isHit)
            {
                // AllBuffered sends the call to every client, this one included, and keeps it in
                // the room buffer for players who join later; this body's objId is the argument.
                skillHoming.photonView.RPC("rpcSkillInActive", PhotonTargets.AllBuffered, objId);
            }
        }

        /// <summary>
        /// 表示非表示
        /// </summary>
        /// <param name="isActive">有効無効</param>
        public IEnumerator SetActive(bool isActive, float fTime)
        {
            // 時間経過後
            yield return new WaitForSeconds(fTime);

            // アクティブ切り替え
            objModel.SetActive(isActive);
            // The trigger and the movement flag switch together with the model.
            circleCollider.enabled = isActive;
            isMove = isActive;
            if (!isActive)
            {
                // Every hide reports here, whether it comes from the timer, the dead line or the
                // initial setup.
                skillHoming.MinusExplosionNum();
            }
        }
    }
}
