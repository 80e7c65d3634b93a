/*
 * Fills a banner's text and image, and shows or hides a slider icon object handed in beforehand.
 */
namespace Ralvizo
{
	using UnityEngine;
	using UnityEngine.UI;

	public class MyPageBannerPrefabView : MonoBehaviour
	{
		public Text textBanner;
		public Image imageBanner;
		
		GameObject objOnSliderIcon;

		public void SetBannerUI(string bannerText = null, Sprite bunnerSprite = null)
		{
			this.textBanner.text = bannerText;

			this.imageBanner.sprite = bunnerSprite;
   	 	}

		public void SetSliderOnIcon(GameObject obj)
		{
			this.objOnSliderIcon = obj;
		}

	    public void IsSliderOnIcon(bool isActive)
	    {
			// SetSliderOnIcon must run first; until then the stored icon is null.
			this.objOnSliderIcon.SetActive(isActive);
	    }
	}
}
