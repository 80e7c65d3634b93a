/*
 * Builds a task for the bundle path "scenes/item/itemscene", queues loading the level "itemscene",
 * disposes the task in its finish handler and then starts it.
 */
using UnityEngine;
using Lorroren.Common;
using Lorroren.ResourceManager;

public class LoadSceneAsset:MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
				


		public void OnLoadScene(){
	//シーンのロード
			var task = new AssetBundleTask("scenes/item/itemscene");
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
}
