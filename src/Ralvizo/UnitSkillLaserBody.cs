/*
 * Spawns a laser's particle model under this object, scales the model and its BoxCollider2D to a
 * given width and height, and forwards each trigger contact to the owning UnitSkillLaser. Awake
 * caches the collider and transform that SetModel and SetRotate use, so the object must have been
 * awake before those calls. SetModel must also run before any trigger fires, since the owner
 * reference starts null.
 */
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// スキルレーザーの触覚
    /// </summary>
    public class UnitSkillLaserBody : MonoBehaviour
    {
        /// <summary>操作ユニット</summary>
        private UnitSkillLaser unitSkillLaser = null;
        /// <summary>オブジェクト用</summary>
        private BoxCollider2D boxCollider = null;
        /// <summary>オブジェクト用</summary>
        private UnityEngine.Transform transThis = null;
        /// <summary>オブジェクト用向き</summary>
        public Vector3 v3Euler;

        // ==============================================
        // ▼基本処理

        /// <summary>
        /// 初期化
        /// </summary>
        private void Awake()
        {
            // These cached references are filled only here; a body that was never active has none
            // yet.
            boxCollider = GetComponent<BoxCollider2D>();
            transThis = GetComponent<Transform>();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="unitSkillLaser">操作ユニット</param>
        /// <param name="objModel">モデルオブジェクト</param>
        /// <param name="fWideh">横幅</param>
        /// <param name="fHeight">高さ</param>
        public void SetModel(UnitSkillLaser unitSkillLaser, GameObject objModel, float fWideh, float fHeight)
        {
            // HitObject forwards every enter and stay contact through this owner, passing this
            // body's transform.
            this.unitSkillLaser = unitSkillLaser;

            // モデルを配置
            GameObject objParticle = GameObject.Instantiate(objModel);
            objParticle.name = "Model";
            Transform transModel = objParticle.transform;
            // Resetting the local position, scale and rotation after parenting lines the model up
            // exactly with this body.
            transModel.SetParent(transform);
            transModel.localPosition = Vector3.zero;
            transModel.localScale = Vector3.one;
            transModel.localEulerAngles = Vector3.zero;

            // 大きさを調整
            UnitSkillParticleLaser particleLaser = objParticle.GetComponent<UnitSkillParticleLaser>();
            particleLaser.SetScale(fWideh, fHeight);

            // 当たり判定調整
            Vector2 v2Size = boxCollider.size;
            // The collider's existing size is multiplied rather than replaced, so a second
            // SetModel call compounds it; e.g. 1x1 with width 4 and height 2 becomes 4x2.
            v2Size.x *= fWideh;
            v2Size.y *= fHeight;
            // The offset below keeps the box's left edge at local -0.5 as it grows; width 4 gives
            // offset 1.5, spanning -0.5 to 3.5.
            boxCollider.size = v2Size;

            // 判定調整
            boxCollider.offset = new Vector2(v2Size.x / 2 - 0.5f, 0);
        }

        /// <summary>
        /// 表示切替
        /// </summary>
        public void SetActive(bool isActive)
        {
            // An inactive body also stops receiving trigger callbacks, so it deals no hits.
            gameObject.SetActive(isActive);
        }

        // ==============================================
        // ▼関数

        /// <summary>
        /// 衝突
        /// </summary>
        /// <param name="collider">侵入オブジェクト</param>
        private void OnTriggerEnter2D(Collider2D collider)
        {
            // オブジェクトの接触
            HitObject(collider);
        }

        /// <summary>
        /// 範囲内に存在中
        /// </summary>
        /// <param name="collider">侵入オブジェクト</param>
        private void OnTriggerStay2D(Collider2D collider)
        {
            // オブジェクトの接触
            HitObject(collider);
        }

        /// <summary>
        /// オブジェクトの接触
        /// </summary>
        /// <param name="collider">侵入オブジェクト</param>
        private void HitObject(Collider2D collider)
        {
            // オブジェクトの接触
            unitSkillLaser.HitObject(collider, transThis);
        }

        /// <summary>
        /// 向き設定
        /// </summary>
        /// <param name="enumRotate">向き</param>
        public void SetRotate(Unit.EnumRotate enumRotate)
        {
            // Rotations other than Right and Left leave the current angles unchanged.
            if(enumRotate == Unit.EnumRotate.Right) {
                transThis.localEulerAngles = v3Euler;
            }
            else if (enumRotate == Unit.EnumRotate.Left) {
                // Left keeps the X and Z of v3Euler but forces Y to 180 to mirror the laser.
                transThis.localEulerAngles = new Vector3(v3Euler.x, 180, v3Euler.z);
            }
        }
    }
}
