/*
 * Resolves a unit master ID to its icon image path and loads it through the inherited caching
 * sprite loader; an unknown ID returns without calling the callback.
 */
using UnityEngine;

namespace Ralvizo {
	/// <summary>
	/// ユニット画像コンテナ
	/// </summary>
	public class UnitImageContainer : ImageContainer {
		private UnitMstAccess unitMstAccess = new UnitMstAccess();

		public void LoadAsync(int unitMstId, System.Action<Sprite> callback) {

			var record = unitMstAccess.GetDataByUnitMstId(unitMstId); 
			if (record == null) {
				return;
			}
			LoadAsync(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + record.image + ".png", callback);

		}

	}
}
