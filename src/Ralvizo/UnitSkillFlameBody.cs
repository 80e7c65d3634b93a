/*
 * Acts as the collision body of a flame skill that uses a polygon collider. InitData copies the
 * collider's path points into a three-slot array. SetDataModel then parents a copy of the model,
 * sizes its particle, scales those saved points by the same factor and writes them back to every
 * path. Trigger enter and stay are forwarded to the owning UnitSkillFlame along with the owner's
 * own transform. The order is Awake, InitData, then SetDataModel, since the scaling reads the
 * saved array.
 */
using UnityEngine;

namespace Ralvizo
{
	public class UnitSkillFlameBody : MonoBehaviour
	{
		private UnitSkillFlame skillFlame;								//炎スキルデータ
		private PolygonCollider2D polygonCollider;						//結界当たり判定
		private Vector2[] v2ColldierPoints;								//当たり判定ポイント情報保存用

		//================================================================================
		// MonoBehaviour関数
		//================================================================================
		private void Awake()
		{
			polygonCollider = GetComponent<PolygonCollider2D>();
		}

		/// <summary>
		/// Holds three points only. A path with more points throws IndexOutOfRangeException, and
		/// with several paths each later path overwrites the slots of the one before.
		/// </summary>
		public void InitData()
		{
			// 衝突情報リスト
			v2ColldierPoints = new Vector2[3];

			// 衝突情報数パス分繰り返し
			for (int i = 0; i < polygonCollider.pathCount; i++)
			{
				// 衝突情報ポイント数分繰り返し
				for (int j = 0; j < polygonCollider.GetPath(i).Length; j++)
				{
					// 衝突情報ポイントインスタンス
					v2ColldierPoints[j] = polygonCollider.GetPath(i)[j];
				}
			}
		}

		//================================================================================
		// セットアップ関数
		//================================================================================
		//データセット
		public void SetDataModel(UnitSkillFlame skillFlame, GameObject _objModel, float fSize)
		{
			//スキルデータ
			this.skillFlame = skillFlame;

			//モデルをセットする
			GameObject objModel = Instantiate(_objModel);
			objModel.name = "ModelFrame";
			Transform transModel = objModel.transform;
			transModel.SetParent(transform);
			transModel.localPosition = Vector3.zero;
			transModel.localScale = Vector3.one;
			transModel.localEulerAngles = Vector3.zero;

			//サイズを変更する
			UnitSkillParticleFlame particle = objModel.GetComponent<UnitSkillParticleFlame>();
			particle.SetSize(fSize);

			// Arrays are reference types, so this is the saved array itself and its points are
			// scaled in place.
			Vector2[] scaledVecs = v2ColldierPoints;

			// 衝突情報数パス分繰り返し
			for (int i = 0; i < polygonCollider.pathCount; i++)
			{
				// 衝突情報ポイント数分繰り返し
				for (int j = 1; j < scaledVecs.Length; j++)
				{
					// Point 0 is skipped, so it stays put while the others move away from the
					// origin by fSize: with fSize 2, (0,1) becomes (0,2).
					scaledVecs[j].x *= fSize;
					scaledVecs[j].y *= fSize;
				}

				// 衝突情報ポイントセット
				polygonCollider.SetPath(i, scaledVecs);
			}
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
			HitObject(collider);
		}

		//スキルヒット
		private void HitObject(Collider2D collider)
		{
			// Passes the owner's transThis, not this body's transform.
			skillFlame.HitObject(collider, skillFlame.transThis);
		}
	}
}
