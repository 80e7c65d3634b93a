/*
 * One material slot: it creates a cover icon from a prefab under objCover and forwards unit
 * display data to it. On click it either opens the unit list page when the slot is empty, or
 * destroys its icon and has UnitMergeMaterialUnitList drop the cover and rebuild.
 */
using UnityEngine;

namespace Ralvizo
{
	public class UnitMergeMaterialUnitListPrefab : MonoBehaviour {

		public GameObject objCoverPrefab;
		public GameObject objCover;

		public GameObject objIcon;

		public GameObject objEffectPrefab;
		public GameObject objEffect;

		private UnitMergeMaterialUnitCoverPrefab coverPrefab;
	
		/// <summary>
		/// objIcon and coverPrefab both point at the newest cover, so SetUIUnit needs MakeIcon to
		/// have run first.
		/// </summary>
		public UnitMergeMaterialUnitCoverPrefab MakeIcon()
		{
			GameObject go = Instantiate (objCoverPrefab);
			Transform goTransform = go.transform;
			goTransform.SetParent(objCover.transform);
			goTransform.localPosition = Vector3.zero;
			goTransform.localScale = Vector3.one;

			this.objIcon = go;

			this.coverPrefab = go.GetComponent<UnitMergeMaterialUnitCoverPrefab>();
			this.coverPrefab.InitData();

			return this.coverPrefab;
		}

		public void SetUIUnit(UnitIcon.UnitIconData data)
		{
			this.coverPrefab.SetUIUnit(data);
		}

		public void RemoveIcon()
		{
			if(this.objIcon != null)
			{
				Destroy(this.objIcon);
			}
		}

		public void OnClickIcon()
		{
			// A destroyed objIcon compares equal to null through Unity's == once the destroy has
			// taken effect.
			if(this.objIcon == null)
			{
				ValbeTec.StaticUnityLoggerT<Debug>.Log("素材なし 追加する");
				Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitListPage");
			}
			else
			{
				ValbeTec.StaticUnityLoggerT<Debug>.Log("素材なし 消す");
				RemoveIcon();
				RalvizoSingletonMonoBehaviour<UnitMergeMaterialUnitList>.Instance.RemoveIcon(coverPrefab);
			}
		}
	}
}
