/*
 * Runs one projectile body of a sonic skill. SetModel attaches a copy of the given model, stores
 * the speed and an angle offset, and scales the trigger box by the size factor. ResetAngle then
 * turns the body and computes its velocity vector, and ResetPosition moves it back to the parent
 * origin and launches it with that vector, so ResetAngle must run first for a launch to use the
 * new direction. Every trigger contact is passed on to the owning skill along with this body's
 * transform.
 */
using UnityEngine;

namespace Ralvizo
{
    public class UnitSkillSonicBody : MonoBehaviour
    {
        private UnitSkillSonic skillSonic;

        private BoxCollider2D boxCollider;
        private Transform transThis;
        private Rigidbody2D rigidBody;

        public Vector2 v2Forward;
        private float fSpeed;
        private float fEuler;

        void Awake()
        {
            boxCollider = GetComponent<BoxCollider2D>();
            transThis = GetComponent<Transform>();

            rigidBody = GetComponent<Rigidbody2D>();
        }

        // 발사
        public void ResetPosition()
        {
            transThis.localPosition = Vector3.zero;
            rigidBody.velocity = v2Forward;
        }

        // 방향전환
        public void ResetAngle(float fTargetRange)
        {
            // The stored offset is added to the target angle, so a target of 90 with an offset of
            // -15 aims the body at 75 degrees.
            float fAngle = fTargetRange + fEuler;
            transThis.eulerAngles = new Vector3(0f, 0f, fAngle);

            // Converts the angle to a velocity of length fSpeed: a speed of 10 at 0 degrees gives
            // (10, 0), and at 90 degrees gives about (0, 10).
            v2Forward.x = fSpeed * Mathf.Cos(fAngle * Mathf.Deg2Rad);
            v2Forward.y = fSpeed * Mathf.Sin(fAngle * Mathf.Deg2Rad);
        }

        //애니메이션 그래픽 생성
        public void SetModel(UnitSkillSonic skillSonic, GameObject objModel, float fSpeed, float fEuler, float fSize)
        {
            this.skillSonic = skillSonic;

            GameObject objPrefab = GameObject.Instantiate<GameObject>(objModel);
            objPrefab.name = "ModelSonic";
            
            Transform transInstant = objPrefab.transform;
            transInstant.SetParent(transform);
            transInstant.localPosition = Vector3.zero;
            transInstant.localScale = Vector3.one;

            this.fSpeed = fSpeed;
            this.fEuler = fEuler;

            UnitSkillParticleAura sonicAura = objPrefab.GetComponent<UnitSkillParticleAura>();
            sonicAura.SetSize(fSize);

            // Multiplies the collider's current size, so each further call to SetModel scales the
            // box again on top of the previous scaling.
            Vector2 v2BoxSize = boxCollider.size;
            v2BoxSize.y *= fSize;
            v2BoxSize.x *= fSize;
            boxCollider.size = v2BoxSize;
        }

        public void SetActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            this.HitObject(collider);
        }

        /// <summary>
        /// Forwards contacts on every physics step while overlapping, not just on entry, so the
        /// skill receives repeated hits for the same collider.
        /// </summary>
        void OnTriggerStay2D(Collider2D collider)
        {
            this.HitObject(collider);
        }

        void HitObject(Collider2D collider)
        {
            this.skillSonic.HitObject(collider, transThis);
        }
    }
}
