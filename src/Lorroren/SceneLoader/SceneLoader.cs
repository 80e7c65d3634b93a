/*
 * Drives one single-scene async load: LoadScene stores the callbacks and starts the operation;
 * each frame Update forwards progress, then on completion calls back and destroys its own
 * GameObject.
 */
using UnityEngine;

namespace Lorroren.SceneLoader
{
	class SceneLoader : MonoBehaviour, ISceneLoader
	{
		string sceneName;
		string prevSceneName;
		
		System.Action<SceneLoader, string, string> onLoadCompleted;
		System.Action<string, string, float> onProgress;
		
		AsyncOperation operation;
		
		public void LoadScene(string sceneName, string prevSceneName, System.Action<SceneLoader, string, string> onLoadCompleted, System.Action<string, string, float> onProgress)
		{
			this.sceneName = sceneName;
			this.prevSceneName = prevSceneName;
			this.onProgress = onProgress;
			this.onLoadCompleted = onLoadCompleted;
			
			operation = Application.LoadLevelAsync(sceneName);
		}
		
		void Update()
		{
			if(operation == null)
				return;
			
			onProgress(prevSceneName, sceneName, operation.progress);
			
			// Progress is reported on this frame too, so the last progress call comes before the
			// completion call.
			if(operation.isDone)
			{
				onLoadCompleted(this, prevSceneName, sceneName);
				Destroy(gameObject);
			}
		}
	}
}
