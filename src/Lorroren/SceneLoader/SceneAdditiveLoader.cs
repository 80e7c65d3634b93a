/*
 * Drives one additive scene load: LoadScene starts the async operation, then each frame Update
 * reports its progress and, once it is done, reports completion and destroys the loader's own
 * GameObject.
 */
using UnityEngine;


namespace Lorroren.SceneLoader
{
	class SceneAdditiveLoader : MonoBehaviour, ISceneLoader
	{
		string sceneName;
		string baseSceneName;
		System.Action<string, string, float> onProgress;
		System.Action<SceneAdditiveLoader, string, string> onLoadCompleted;
		
		/// <summary>
		/// Null until LoadScene runs, which keeps Update idle before a load starts.
		/// </summary>
		AsyncOperation operation;
		
		public void LoadScene(string sceneName, string baseSceneName, System.Action<SceneAdditiveLoader, string, string> onLoadCompleted, System.Action<string, string, float> onProgress)
		{
			this.sceneName = sceneName;
			this.baseSceneName = baseSceneName;
			this.onProgress = onProgress;
			this.onLoadCompleted = onLoadCompleted;
			
			operation = Application.LoadLevelAdditiveAsync(sceneName);
		}
		
		void Update()
		{
			if(operation == null)
				return;
			
			onProgress(baseSceneName, sceneName, operation.progress);
			
			if(operation.isDone)
			{
				onLoadCompleted(this, baseSceneName, sceneName);
				Destroy(gameObject);
			}
		}
	}
}
