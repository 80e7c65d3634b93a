/*
 * Makes one unit image on a rotating ring look three-dimensional. Each frame it reads its angle
 * around the ring, then sets draw order, size and brightness from that angle. Rotate must run
 * first because the other three steps read the fRange it writes. Units near 0/360 degrees are
 * drawn on top at full size and white, while units toward 180 are drawn behind, shrunk to fScale
 * and darkened to fColor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class CircleUnitPrefab : MonoBehaviour
	{
		[SerializeField]
		private RectTransform		rectThis;
		[SerializeField]
		private Transform			transLayer;
		[SerializeField]
		private Image				imageUnit;
		[SerializeField]
		private float				fRange;
		[SerializeField]
		private float				fScale;
		[SerializeField]
		private float				fColor;
		private bool				isMove;
		private float				fStartRange;
		private float				fEndRange;

		public bool					isDebug;

		void Update () 
		{
			Rotate ();
			ChangeLayer ();
			changeScale ();
			ChangeColor ();
		}

		private void Rotate () 
		{
			rectThis.eulerAngles = Vector3.zero;
			// Zeroing the world rotation leaves the local rotation as the inverse of the parent's,
			// so its y angle (0 to 360) is the unit's position around the ring.
			fRange = rectThis.localEulerAngles.y;
		}

		public void SetUI(Sprite sprite)
		{
			// A null sprite hides the whole unit rather than showing an empty image.
			if (null == sprite) {
				gameObject.SetActive (false);
				imageUnit.enabled = false;
				return;
			}
			gameObject.SetActive (true);
			imageUnit.sprite = sprite;
			imageUnit.enabled = true;
		}

		public void SetData(float fData, float fColor)
		{
		}

		private void changeScale()
		{
			if (0f <= fRange && fRange <= 120f) {
				// Example with fScale 0.5: fRange 60 gives r = 0.5, then 0.5*0.5+0.5 = 0.75, so
				// scale falls from 1 at 0 degrees to fScale at 120.
				float r = (120f - fRange) / 120f;
				r = (1 - fScale) * r + fScale;
				rectThis.localScale = Vector3.one * r;
			} else if (120f < fRange && fRange <= 240f) {
				rectThis.localScale = Vector3.one * fScale;
			} else if (240f < fRange && fRange <= 360f) {
				float r = (fRange - 240) / 120f;
				r = (1 - fScale) * r + fScale;
				rectThis.localScale = Vector3.one * r;
			}
		}

		private void ChangeColor()
		{
			float fColor = 1f;
			if (0f <= fRange && fRange <= 120f) {
				fColor = (120f - fRange) / 120f;
				fColor = (1 - this.fColor) * fColor + this.fColor;
			} else if (120f  < fRange && fRange <= 240f) {
				fColor = this.fColor;
			} else if (240 < fRange && fRange <= 360f) {
				fColor = (fRange - 240) / 120f;
				fColor = (1 - this.fColor) * fColor + this.fColor;
			}
			// Multiplying white scales alpha too, so alpha is forced back to 1 and only brightness
			// changes.
			Color color = Color.white * fColor;
			color.a = 1f;

			imageUnit.color = color;
		}

		private void ChangeLayer()
		{
			if (0f <= fRange && fRange <= 90f || 270f <= fRange && fRange <= 360) {
				transLayer.SetAsLastSibling ();
			} else if(90f < fRange && fRange <= 180f) {
				transLayer.SetSiblingIndex (0);
			} else if(180 < fRange && fRange < 270f) {
				transLayer.SetSiblingIndex (1);
			}
		}
	}
}
