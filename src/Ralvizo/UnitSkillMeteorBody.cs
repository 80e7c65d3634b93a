/*
 * Moves a single meteor. It is placed at a start point and, after a delay, launched at constant
 * speed toward its target. When within 3 units of the target, it switches from the meteor model to
 * the explosion, whose trigger collider is live only while the explosion shows. When the explosion
 * timer runs out, it reports back to UnitSkillMeteor so that the owner can free the unit and hide
 * the skill.
 */
using UnityEngine;
using System.Collections;

namespace Ralvizo
{
    public class UnitSkillMeteorBody : MonoBehaviour
    {
        private UnitSkillMeteor skillMeteor;
        
        private CircleCollider2D circleCollider;
        private Transform transThis;
        private Rigidbody2D rigidThis;

        public GameObject objMeteor;
        public GameObject objExplosion;

        private Vector3 v3ArrivalPos;

        private float fSpeed;
        private float fLifeTime;

        /// <summary>
        /// isVelocity is true while the meteor is flying. isExplosion is true while its explosion
        /// timer runs.
        /// </summary>
        private bool isVelocity;
        private bool isExplosion;

        private float fTimCounterExplosion;

        private void Awake()
        {
            circleCollider = GetComponent<CircleCollider2D>();
            transThis = GetComponent<Transform>();
            rigidThis = GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// Arrival is checked by distance, not by collision, so a meteor counts as landed once
        /// within 3 units of its target.
        /// </summary>
        private void Update()
        {
            //到着したか判定
            if (isVelocity && Vector3.Distance(transThis.position, v3ArrivalPos) < 3)
            {
                //爆発オブジェクトON
                SetActiveExplosion(true);
                SetActiveMeteor(false);

                // The meteor is stopped where it is, up to 3 units short of the exact target.
                isVelocity = false;
                rigidThis.velocity = Vector2.zero;

                isExplosion = true;
                // The explosion lasts fLifeTime seconds, the hit lifetime passed in by SetModel.
                fTimCounterExplosion = fLifeTime;

                Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Skill_Meteor_Hit);
            }

            //爆発時間のカウント
            if (isExplosion)
            {
                fTimCounterExplosion -= Time.deltaTime;

                //終了
                if(fTimCounterExplosion < 0)
                {
                    // The shot counter is lowered before the explosion counter, so the unit is
                    // freed before the skill's display is hidden.
                    skillMeteor.MinusShootedNum();
                    isExplosion = false;

                    //当たり判定を消す
                    SetActiveExplosion(false);

                    skillMeteor.MinusExplosionNum();
                }
            }
        }

        /// <summary>
        /// 情報を各変数へ格納する
        /// </summary>
        public void SetModel(UnitSkillMeteor skillMeteor, GameObject objModel, GameObject objExplosion, float fSpeed, float fLifeTime, float fSize)
        {
            this.skillMeteor = skillMeteor;

            // The meteor and explosion models are cloned as children at the body's origin. They
            // are shown and hidden separately.
            objMeteor = Instantiate(objModel);
            Transform trans = objMeteor.transform;
            trans.SetParent(transThis);
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;

            this.objExplosion = Instantiate(objExplosion);
            Transform trans1 = this.objExplosion.transform;
            trans1.SetParent(transThis);
            trans1.localPosition = Vector3.zero;
            trans1.localScale = Vector3.one;

            // Both models start hidden, and the collider starts disabled.
            SetActiveExplosion(false);
            SetActiveMeteor(false);
            
            //情報更新
            this.fSpeed = fSpeed;
            this.fLifeTime = fLifeTime;

            // Multiplies the prefab's radius, so a size of 2 doubles it.
            circleCollider.radius *= fSize;

            //何かしらのスクリプトがついている物の大きさを変える
            UnitSkillParticleAura part = trans.GetComponent<UnitSkillParticleAura>();
            // Both cloned models must have a UnitSkillParticleAura on their root, which is fetched
            // without a null check.
            part.SetSize(fSize);

            part = trans1.GetComponent<UnitSkillParticleAura>();
            part.SetSize(fSize);
        }

        /// <summary>
        /// 開始位置と到着位置を決定して動くタイミングを決める
        /// </summary>
        /// <param name="v2StartPos">開始位置</param>
        /// <param name="v2ArrivalPos">到着位置</param>
        /// <param name="fStartTime">発射するまでの時間</param>
        public void SetVelocity(Vector2 v2StartPos, Vector2 v2ArrivalPos, float fStartTime)
        {
            // Called through the RPC. The body snaps to the start point and stays still until the
            // delay has passed.
            transThis.position = v2StartPos;
            this.v3ArrivalPos = v2ArrivalPos;

            //全ストップ
            rigidThis.velocity = Vector2.zero;

            // Launch happens after fStartTime seconds, so the meteors set off one after another.
            StartCoroutine(StartVelocity(fStartTime));
        }

        public IEnumerator StartVelocity(float fStartTime)
        {
            yield return new WaitForSeconds(fStartTime);

            // The GetAim result is treated as degrees. An angle of 270 gives a velocity of (0,
            // -fSpeed), straight down.
            float fEuler = TMath.GetAim(transThis.position, v3ArrivalPos);
            
            //目標に向けて発射する
            //オブジェクトの速度を決める
            Vector2 v2Velocity;
            v2Velocity.x = fSpeed * Mathf.Cos(fEuler * Mathf.Deg2Rad);
            v2Velocity.y = fSpeed * Mathf.Sin(fEuler * Mathf.Deg2Rad);

            rigidThis.velocity = v2Velocity;
            isVelocity = true;
            SetActiveMeteor(true);
        }

        //コライダのオンオフと連動して、エフェクトのオンオフを表す
        private void SetActiveExplosion(bool isActive)
        {
            // The collider is on only while the explosion shows, so hits happen only at the
            // landing point.
            circleCollider.enabled = isActive;
            objExplosion.SetActive(isActive);
        }

        private void SetActiveMeteor(bool isActive)
        {
            objMeteor.SetActive(isActive);
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            HitObject(collider);
        }

        /// <summary>
        /// The stay callback also calls HitObject, so a target is checked on every physics step it
        /// remains inside.
        /// </summary>
        private void OnTriggerStay2D(Collider2D collider)
        {
            HitObject(collider);
        }

        /// <summary>
        /// When a hit is reported, both visuals are hidden, but the explosion timer keeps running.
        /// The counters are therefore still lowered when it expires.
        /// </summary>
        private void HitObject(Collider2D collider)
        {
            //どのキャラクターか(プレイヤー/敵)
            bool isHit = skillMeteor.HitObject(collider, transThis);

            //プレイヤーに当たったら、爆発をOFF
            if (isHit)
            {
                //爆発オブジェクトOFF
                SetActiveExplosion(false);
                SetActiveMeteor(false);
            }
        }
    }
}
