using UnityEngine;
using Lorroren.ResourceManager;

namespace Ralvizo {
	/// <summary>
	/// Ralvizo用リソースLoader
	/// </summary>
	public class ResourceLoader : MonoBehaviour {

		public UnitImageContainer UnitImage;

		private static ResourceLoader instance;

		private void Initialize() {
			// 各Loaderコンポーネント追加
			UnitImage         = gameObject.AddComponent<UnitImageContainer>();
		}

		public static ResourceLoader Instance {
			get {
				// Created lazily on first access, parented under the Lorroren root if one exists.
				// Initialize runs once, so UnitImage is set before the instance is returned.
				if (instance == null) {
					GameObject go = new GameObject("ResourceLoader");
					Lorroren.Common.LorrorenRootObject ar = Lorroren.Common.LorrorenRootObject.Instance();
					if(ar) {
						go.transform.parent = ar.transform;
					}
					instance = go.AddComponent<ResourceLoader>();
					instance.Initialize();
				}
				return instance;
			}
		}
	}

}
