/*
 * Drives resource loading through the Lorroren resource manager. Start initializes the app config,
 * binds a resource server config and starts the asset bundle manager. The public handlers then
 * load one texture asynchronously into a UI Image, load eight textures in a coroutine and show
 * one, load a scene from a bundle, or load a character prefab bundle and instantiate it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.ResourceManager;

namespace Ralvizo
{
	public class SpriteLoad : MonoBehaviour
	{
		public GameObject imageRef;
		private Texture2D texture;
		private IDictionary<string, Texture2D> IconTexture;
	
		void Start ()
		{
			AppConfig.Initilize ();

			// The server config is bound before Initializer.Initialize and the asset bundle
			// manager start.
			DefaultContainer.Bind<IResourceServerConfig>(new ResourceServerConfigDefault("http://resource-server.example/"));

			Initializer.Initialize();
			// Started by name, so renaming InitAssetBundle breaks this call without a compile
			// error.
			StartCoroutine("InitAssetBundle");
		}

		private IEnumerator InitAssetBundle()
		{
			yield return StartCoroutine(AssetBundleManager.Initialize());
		}

		public void OnLoadImageAsync()
		{

			var task = new ResourceTask();
			// The callback builds a 99 by 99 sprite from the texture's bottom-left corner with a
			// bottom-left pivot, so the texture must be at least that size.
			task.LoadTexture("Item00003.png", (content) =>
				{
					// ロードしたテクスチャの表示
					imageRef.GetComponent<UnityEngine.UI.Image>().sprite = Sprite.Create(content, new Rect(0, 0, 99, 99), Vector2.zero); 
				});
			// ロードしたタスクがすべて完了したときのイベント
			task.OnFinish += (isAllTaskCompleted, error) => 
			{
				// タスクを破棄
				task.Dispose();
				// エラーが無ければ、ロードしたコンテンツにアクセスできる
			};

			// ロードを開始
			task.Start();

		}

		public void OnLoadImageSync()
		{
				// Also started by name, so it must match LoadSync exactly.
				StartCoroutine("LoadSync");
		}
			
		private IEnumerator LoadSync() {
			List<string> imageFilePaths=new List<string>();
			imageFilePaths.Add ("Item00001.png");
			imageFilePaths.Add ("Item00002.png");
			imageFilePaths.Add ("Item00003.png");
			imageFilePaths.Add ("Item00004.png");
			imageFilePaths.Add ("Item00005.png");
			imageFilePaths.Add ("Item00006.png");
			imageFilePaths.Add ("Item00007.png");
			imageFilePaths.Add ("Item00008.png");

			using (var loader = new TextureLoader(imageFilePaths)) {
				yield return StartCoroutine (loader);
				// The contents are detached before the using block disposes the loader. The lookup
				// after the block needs the key to be one of the listed paths and the texture to
				// be at least 100 by 100.
				IconTexture = loader.DetachContents();
			}

			//ロードが完了した後に呼ばれる
			imageRef.GetComponent<UnityEngine.UI.Image>().sprite = Sprite.Create(IconTexture["Item00002.png"], new Rect(0, 0, 100, 100), Vector2.zero); 
		}

		public void OnLoadScene(){
			//シーンのロード
			var task = new AssetBundleTask("scenes/item/itemscene");
			// Same task flow as LoadSceneAsset: the level is queued, the finish handler disposes
			// the task, and Start runs it.
			task.LoadLevel("itemscene", null);
			// ロードしたタスクがすべて完了したときのイベント
			task.OnFinish += (isAllTaskCompleted, error) => 
			{
				// タスクを破棄
				task.Dispose();
				// エラーが無ければ、ロードしたコンテンツにアクセスできる
			};
			//タスクの実行
			task.Start();
		}


		public void OnLoadAsset()
		{
			// Runs LoadAssetSimulation by name; LoadAssetSystem below is a second path that loads
			// the same prefab.
			StartCoroutine("LoadAssetSimulation");
		}

		//実際にAssetをロードする関数
		private IEnumerator LoadAssetSystem() {
			// Loads the bundle with this manager and then loads the asset from the returned
			// AssetBundle with Unity's own LoadAssetAsync.
			LoadAssetBundleOperation operation = AssetBundleManager.LoadAssetBundleAsync("prefabs/model/battle/character/100003/100003_model");
			yield return StartCoroutine(operation);
			AssetBundle assetBundle =operation.AssetBundle;

			AssetBundleRequest request1=assetBundle.LoadAssetAsync("100003_model");
			yield return request1;
			GameObject prefab1=(request1.asset) as GameObject;
			GameObject go1 = GameObject.Instantiate(prefab1);
		}


		private IEnumerator LoadAssetSimulation()
		{
			//prefabをロード
			using (var assetBundlerLoader = AssetBundleManager.CreateLoadAssetBundleOperation
				("prefabs/model/battle/character/100003/100003_model", true))
			{
				// The bundle operation must finish before an asset loader can be created from it.
				yield return StartCoroutine(assetBundlerLoader);

				// The nested using disposes the asset loader before the bundle loader, after the
				// prefab has been instantiated.
				using (var assetLoader = assetBundlerLoader.CreateAssetLoader())
				{
					var request = assetLoader.LoadAssetAsync ("100003_model");
					yield return StartCoroutine(request);
					GameObject prefab = request.asset as GameObject;
					//prefabをインスタンス化
					GameObject go = GameObject.Instantiate(prefab);
				}
			}
		}
	}
}
