/*
 * Starts scene loads as tracked coroutines that fire the optional pre-load handler, wait a frame,
 * then create a child GameObject holding a SceneLoader or SceneAdditiveLoader. Those loaders call
 * back into the private onProgress and onLoadCompleted methods, or their additive twins, which
 * forward to the public handlers. Every handler call is wrapped so an exception is logged and does
 * not break the load. Two lists hold the state: running load coroutines, which CancelLoadScene
 * stops, and created loaders, which are removed when they report completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lorroren.Common;

namespace Lorroren.SceneLoader
{
    /// <summary>
    /// Responsible to delegate all loads to ISceneLoader interface objects;
    /// The SceneManager defines all callbacks that can get injected inside.
    /// </summary>
    public class SceneManager : SingletonMonoBehaviour<SceneManager>
    {
        public Action<string, string> OnPreLoad;
        public Action<string, string, float> OnProgress;
        public Action<string, string> OnLoadCompleted;
        
        public Action<string, string> OnAdditivePreLoad;
        public Action<string, string, float> OnAdditiveProgress;
        public Action<string, string> OnAdditiveLoadCompleted;
        
        #region Private
        
        /// <summary>
        /// Load coroutines that have not finished; startCoroutineWithObserve adds each one when it
        /// starts and removes it when it ends.
        /// </summary>
        List<IEnumerator> activeLoadSceneProcess = new List<IEnumerator>();
        /// <summary>
        /// Loaders created and not yet completed; each completion callback removes its own loader.
        /// </summary>
        List<ISceneLoader> activeSceneLoaderObjects = new List<ISceneLoader>();
        
        #endregion
        
        #region Public
        
        /// <summary>
        /// With loadsAdditive false the current scene is replaced; with true the scene is added to
        /// the scenes already loaded.
        /// </summary>
        public void LoadScene(string sceneName, bool loadsAdditive = false)
        {
            IEnumerator loadProcess = loadsAdditive ? loadSceneAdditive(sceneName) : loadScene(sceneName);
            
            StartCoroutine(startCoroutineWithObserve(loadProcess));
        }
        
        /// <summary>
        /// Only stops coroutines that have not yet created their loader; a loader that is already
        /// running keeps loading and still fires its callbacks.
        /// </summary>
        public void CancelLoadScene()
        {
            foreach(IEnumerator process in activeLoadSceneProcess)
            {
                StopCoroutine(process);
            }
            
            activeLoadSceneProcess.Clear();
        }
        
        #endregion
        
        /// <summary>
        /// Wraps a load coroutine so it stays in activeLoadSceneProcess from its start until it
        /// finishes, which lets CancelLoadScene find it.
        /// </summary>
        private IEnumerator startCoroutineWithObserve(IEnumerator cor)
        {
            activeLoadSceneProcess.Add(cor);
            yield return StartCoroutine(cor);
            activeLoadSceneProcess.Remove(cor);
        }
        
        private IEnumerator loadScene(string sceneName)
        {
            if(OnPreLoad != null)
            {
                try
                {
                    OnPreLoad(Application.loadedLevelName, sceneName);
                }
                catch(Exception e)
                {
                    Debug.LogException(e);
                }
                
                // The frame delay only happens when a pre-load handler exists, giving that handler
                // one frame before loading begins.
                yield return null; // wait one frame
            }
            
            var go = new GameObject();
            // Builds the object name from the class name, the scene name and the instance ID, so
            // loading Level1 gives SceneLoader-Level1- followed by the ID, and each loader object
            // gets a distinct name in the hierarchy.
            go.name = string.Format("{0}-{1}-{2}", typeof(SceneLoader).Name, sceneName, go.GetInstanceID());
            
            var loader = go.AddComponent<SceneLoader>();
            go.transform.parent = transform;
            
            // The current scene name is read here, after the pre-load frame, and is passed on as
            // the previous scene for both callbacks.
            loader.LoadScene(sceneName, Application.loadedLevelName, onLoadCompleted, onProgress);
            activeSceneLoaderObjects.Add(loader);
        }
        
        private void onProgress(string prevSceneName, string sceneName, float progress)
        {
            if(OnProgress != null)
            {
                try
                {
                    OnProgress(prevSceneName, sceneName, progress);
                }
                catch(Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
        
        private void onLoadCompleted(SceneLoader sceneLoader, string prevSceneName, string sceneName)
        {
            // The loader is removed before the handler runs, so the list is already updated when
            // the handler is called.
            activeSceneLoaderObjects.Remove(sceneLoader);
            
            if(OnLoadCompleted != null)
            {
                try
                {
                    OnLoadCompleted(prevSceneName, sceneName);
                }
                catch(Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
         
        private IEnumerator loadSceneAdditive(string sceneName)
        {
            if(OnAdditivePreLoad != null)
            {
                try
                {
                    OnAdditivePreLoad(Application.loadedLevelName, sceneName);
                }
                catch(Exception e)
                {
                    Debug.LogException(e);
                }
                
                yield return null; // wait one frame
            }
            
            var go = new GameObject();
            go.name = string.Format("{0}-{1}-{2}", typeof(SceneLoader).Name, sceneName, go.GetInstanceID());
            
            var loader = go.AddComponent<SceneAdditiveLoader>();
            go.transform.parent = transform;
            
            // The scene that is loaded at this point becomes the base scene name reported by the
            // additive progress and completion callbacks.
            loader.LoadScene(sceneName, Application.loadedLevelName, onAdditiveLoadCompleted, onAdditiveProgress);
            activeSceneLoaderObjects.Add(loader);
        }
        
        private void onAdditiveProgress(string baseSceneName, string additionalSceneName, float progress)
        {
            if(OnAdditiveProgress != null)
            {
                try
                {
                    OnAdditiveProgress(baseSceneName, additionalSceneName, progress);
                }
                catch(Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
        
        private void onAdditiveLoadCompleted(SceneAdditiveLoader sceneLoader, string baseSceneName, string additiveSceneName)
        {
            activeSceneLoaderObjects.Remove(sceneLoader);
            
            if(OnAdditiveLoadCompleted != null)
            {
                try
                {
                    OnAdditiveLoadCompleted(baseSceneName, additiveSceneName);
                }
                catch(Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
