/*
 * Acts as the collision body of an aura skill. SetModel stores the owning UnitSkillAura, parents a
 * copy of the model prefab under this object, and scales the model's particle and the circle
 * collider by one factor. After that, every 2D trigger enter or stay is forwarded to the owner.
 * Awake must cache the collider before SetModel runs, and SetModel must run before any trigger
 * fires, since HitObject calls through skillAura.
 */
using UnityEngine;

namespace Ralvizo
{
	public class UnitSkillAuraBody : MonoBehaviour
	{
		private UnitSkillAura skillAura;							//結界データ
		private CircleCollider2D circleCollider;					//結界当たり判定
		private Transform transThis;								//このオブジェクト

		//================================================================================
		// MonoBehaviour関数
		//================================================================================
		private void Awake()
		{
			transThis = GetComponent<Transform>();
			circleCollider = GetComponent<CircleCollider2D>();
		}

		//================================================================================
		// セットアップ関数
		//================================================================================
		//データセット
		public void SetModel(UnitSkillAura skillAura, GameObject _objModel, float fSize)
		{
			//スキルデータ
			this.skillAura = skillAura;

			//モデルをセットする
			GameObject objModel = Instantiate(_objModel);
			objModel.name = "Model";
			Transform transModel = objModel.transform;
			transModel.SetParent(transform);
			transModel.localPosition = Vector3.zero;
			transModel.localScale = Vector3.one;
			transModel.localEulerAngles = Vector3.zero;

			//サイズを変更する
			UnitSkillParticleAura particle = objModel.GetComponent<UnitSkillParticleAura>();
			// Particle size and collider radius share fSize. The radius below is multiplied in
			// place, so repeat calls compound: 0.5 with fSize 2 becomes 1, then 2.
			particle.SetSize(fSize);

			//衝突サイズも変更
			circleCollider.radius *= fSize;
		}

		//アクティブ設定
		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		//================================================================================
		// 当たり判定
		//================================================================================
		//スキルヒット
		private void OnTriggerEnter2D(Collider2D collider)
		{
			HitObject(collider);
		}

		//スキルヒット
		private void OnTriggerStay2D(Collider2D collider)
		{
			// Stay also reports, so the owner is called on every physics step while the colliders
			// overlap, not only on entry.
			HitObject(collider);
		}

		//スキルヒット
		private void HitObject(Collider2D collider)
		{
			skillAura.HitObject(collider, transThis);
		}
	}
}
