/*
 * Holds one bomb body: it creates its model under itself and scales its circle trigger to the bomb
 * size. On SetActive it schedules two timers, the first turning model and trigger on and the
 * second turning them off. While the trigger is on, every contact goes to the owning
 * UnitSkillBomb, and the switch-off tells that bomb one body is done through MinusShootedNum.
 * SetDataModel must run before InitData and SetActive, since both use objModel.
 */
using System.Collections;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Class : スキルBombの体
    /// </summary>
    public class UnitSkillBombBody : MonoBehaviour
    {
        /// <summary>Skill bomb</summary>
        private UnitSkillBomb skillBomb;
        /// <summary>円コライダー</summary>
        private CircleCollider2D circleCollider;
        /// <summary>モデル</summary>
        private GameObject objModel;
        /// <summary>時間差</summary>
        [SerializeField]
        private float fTimeSpan;
        /// <summary>消えるまでの時間</summary>
        private float fLifeTime;

        /// <summary>
        /// 生成
        /// </summary>
        private void Awake()
        {
            // The collider is cached because SetDataModel scales its radius and the coroutine
            // toggles it.
            circleCollider = GetComponent<CircleCollider2D>();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void InitData()
        {
            objModel.SetActive(false);
            circleCollider.enabled = false;
        }

        /// <summary>
        /// Prefabとデータ設定
        /// </summary>
        /// <param name="skillBomb">SkillBomb</param>
        /// <param name="_objModel">Model</param>
        /// <param name="fTimeSpan">時間差</param>
        /// <param name="fLifeTime">消えるまでの時間</param>
        /// <param name="fSize">大きさ</param>
        public void SetDataModel(UnitSkillBomb skillBomb, GameObject _objModel, float fTimeSpan, float fLifeTime, float fSize)
        {
            this.skillBomb = skillBomb;

            // 生成
            GameObject model = Instantiate(_objModel);
            model.name                   = "Model";
            Transform modelTrans         = model.transform;
            modelTrans.SetParent(transform);
            modelTrans.localPosition     = Vector3.zero;
            modelTrans.localScale        = Vector3.one;

            objModel       = model;
            this.fTimeSpan = fTimeSpan;
            this.fLifeTime = fLifeTime;

            // 幅
            model.GetComponent<UnitSkillParticleAura>().SetSize(fSize);
            // This multiplies the current radius, so calls compound: a radius of 0.5 with size 2
            // becomes 1.0, and a second call makes it 2.0.
            circleCollider.radius *= fSize;
        }

        /// <summary>
        /// 衝突開始
        /// </summary>
        /// <param name="collider">相手の当たり判定</param>
        private void OnTriggerEnter2D(Collider2D collider)
        {
            HitObject(collider);
        }

        /// <summary>
        /// コライダー衝突中
        /// </summary>
        /// <param name="collider"></param>
        private void OnTriggerStay2D(Collider2D collider)
        {
            // Stay repeats the hit on every physics step of overlap, not only on entry.
            HitObject(collider);
        }

        /// <summary>
        /// 当たり判定の処理
        /// </summary>
        /// <param name="collider"></param>
        private void HitObject(Collider2D collider)
        {
            // The transform passed is the owning skill's, not this body's.
            skillBomb.HitObject(collider, skillBomb.transThis);
        }

        /// <summary>
        /// 表示非表示
        /// </summary>
        /// <param name="isActive">有効無効</param>
        public void SetActive(bool isActive)
        {
            // アクティブ切り替え
            StartCoroutine(SetActiveCoroutine(fTimeSpan, true));
            // Both coroutines start together, so the hide delay is a total: with a span of 0.4 and
            // a lifetime of 1.0 the body shows at 0.4 s and hides at 1.4 s. The isActive argument
            // is not read.
            StartCoroutine(SetActiveCoroutine(fTimeSpan + fLifeTime, false));
        }

        /// <summary>
        /// 表示非表示
        /// </summary>
        /// <param name="isActive">有効無効</param>
        private IEnumerator SetActiveCoroutine(float fTime, bool isActive)
        {
            // 時間経過後
            yield return new WaitForSeconds(fTime);

            // アクティブ切り替え
            objModel.SetActive(isActive);
            circleCollider.enabled = isActive;
            if (!isActive)
            {
                // Each finished body makes one decrement, matching the increment in the bomb's
                // SetActiveList.
                skillBomb.MinusShootedNum();
            }
        }
    }
}
