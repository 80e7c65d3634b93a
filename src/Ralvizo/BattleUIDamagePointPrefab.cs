/*
 * Shows one floating damage number built from digit sprites, sized by the damage amount and
 * tracked to a world point. The pool owner calls SetDataCamera and Init once, then PlayAnim for
 * each hit and UpdatePosition each frame. The position and alpha tweens animate the number, and
 * EndAnim hides it and marks it free; GetPlaying is what the pool checks.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace Ralvizo
{
	public class BattleUIDamagePointPrefab : MonoBehaviour
	{
		#region inspector
		[SerializeField] uTweenPosition tweenPosition;
		[SerializeField] uTweenAlpha tweenAlpha;
		[SerializeField] Transform transThis;
		[SerializeField] Text textDamage;
		[SerializeField] Sprite[] spriteText;
		[SerializeField] Image[] imageText;
		#endregion
		private bool isPlaying = false;
		private Camera cameraView;
		private Vector3 v3TargetPos;
		private Vector3 v3PosWtoP;
		private float fScreenWidth;
		private float fScreenHeight;

		public void Init()
		{
			// Ratios of the current screen to a 320 by 564 reference; on a 640 by 1128 screen both
			// ratios are 2.
			fScreenWidth = Screen.width / 320.0f;
			fScreenHeight = Screen.height / 564.0f;
		}

		public void UpdatePosition()
		{
			if (isPlaying)
			{
				// Re-projects the stored world point each frame so the number follows camera
				// movement. Dividing by the ratios maps screen pixels back to the reference size,
				// so with ratio 2 a screen point (320, 564) becomes (160, 282).
				v3PosWtoP = cameraView.WorldToScreenPoint(v3TargetPos);
				v3PosWtoP.x /= fScreenWidth;
				v3PosWtoP.y /= fScreenHeight;
				transThis.position = v3PosWtoP;
			}
		}

		public void PlayAnim(int iDamage, Vector3 v3Pos)
		{
			PlayAnimMyGuage(iDamage, v3Pos);
			isPlaying = true;
		}

		public void PlayAnimMyGuage(int iDamage, Vector3 v3Pos)
		{
			SizeSetting(iDamage);

			string strDamage = iDamage.ToString();
			int iLenDamage = strDamage.Length;
			// Each decimal digit picks spriteText by its value, so 305 shows sprites 3, 0 and 5
			// and hides the remaining images; digits beyond imageText.Length are not shown.
			for (int i = 0, max = imageText.Length; i < max; i++)
			{
				if (i < iLenDamage)
				{
					imageText[i].gameObject.SetActive(true);
					string strSub1 = strDamage.Substring(i, 1);				
					imageText[i].sprite = spriteText[int.Parse(strSub1)];
				}
				else
				{
					imageText[i].gameObject.SetActive(false);
				}
			}
			gameObject.SetActive(true);
			v3Pos.y += RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackUIDirectionPosYDamage;
			transThis.position = v3Pos;
			// The raised point is kept as the world target that UpdatePosition projects every
			// frame.
			v3TargetPos = v3Pos;
			// Both tweens are rewound before playing, so a reused item restarts its rise and fade
			// from the beginning.
			tweenPosition.ResetBegin();
			tweenPosition.Play(PlayDirection.Forward);
			tweenAlpha.ResetBegin();
			tweenAlpha.Play(PlayDirection.Forward);
		}

		public void SetUIColor(Color color)
		{
			for (int i = 0, max = imageText.Length; i < max; i++)
			{
				imageText[i].color = color;
			}
		}

		/// <summary>
		/// Chooses the digit size by piecewise linear interpolation over the DataEntity thresholds:
		/// max size at or above the max point, min size below the min point, and a blend in
		/// between. With center 100, max 1000 and sizes 40 and 80, a damage of 550 gives rate 0.5
		/// and size 60.
		/// </summary>
		public void SizeSetting(int iDamage)
		{
			float fSizeDamage = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fDamageViewSizeMax;
			if (iDamage >= RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iDamageViewPointMax)
			{
				fSizeDamage = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fDamageViewSizeMax;
			}
			else if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iDamageViewPointMax > iDamage && iDamage >= RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iDamageViewPointCenter)
			{
				float fRateSize = ((float)iDamage - (float)RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iDamageViewPointCenter) / (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iDamageViewPointMax - (float)RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iDamageViewPointCenter);
				fSizeDamage = ((RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fDamageViewSizeMax - RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fDamageViewSizeCenter) * fRateSize) + RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fDamageViewSizeCenter;
			}
			else if (RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iDamageViewPointCenter > iDamage && iDamage >= RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iDamageViewPointMin)
			{
				float fRateSize = ((float)iDamage - (float)RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iDamageViewPointMin) / ((float)RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iDamageViewPointCenter - (float)RalvizoSingletonMonoBehaviour<DataEntity>.Instance.iDamageViewPointMin);
				fSizeDamage = ((RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fDamageViewSizeCenter - RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fDamageViewSizeMin) * fRateSize) + RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fDamageViewSizeMin;
			}
			else
			{
				fSizeDamage = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fDamageViewSizeMin;
			}

			for (int i = 0, max = imageText.Length; i < max; i++)
			{
				// Each digit image must carry a LayoutElement, whose preferred width and height
				// receive the size.
				LayoutElement layout = imageText[i].GetComponent<LayoutElement>();
				layout.preferredWidth = fSizeDamage;
				layout.preferredHeight = fSizeDamage;
			}
		}

		public void SetUITopView()
		{
			// Moving to the last sibling makes it draw above the other numbers under the same
			// parent.
			transThis.SetAsLastSibling();
		}

		public void EndAnim()
		{
			gameObject.SetActive(false);
			isPlaying = false;
		}

		public bool GetPlaying()
		{
			return isPlaying;
		}

		public void SetDataCamera(Camera camera)
		{
			cameraView = camera;
		}
	}
}
