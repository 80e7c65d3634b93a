/*
 * Loads one asset bundle over HTTP and completes it only after its dependencies are done. Prepare
 * starts the work off the calling thread. It looks up the resource entry and, for a generic
 * server, starts a connection whose finish handler stores the bundle. The polled update method
 * waits for that start. It then turns a cancelled connection, a cancelled or failed dependency, or
 * a missing bundle into cancellation, and otherwise succeeds and dispatches OnLoad. Cancellation
 * is refused once the bundle exists.
 */
using Lorroren.Common;
using Lorroren.Coroutines;
using Lorroren.Http;
using System;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Lorroren.ResourceManager
{
    public class LoadAssetBundleOperationFull : LoadAssetBundleOperation
    {
        /// <summary>
        /// Http request
        /// </summary>
        Connection connection;
        AssetBundleCreateRequest createRequest;
        /// <summary>
        /// Set by the connection's finish handler; cancel treats a non-null value as already
        /// downloaded, and update requires it before success.
        /// </summary>
        AssetBundle assetBundle;

        /// <summary>
        /// Raised only after prepare has started the connection or logged the unsupported location,
        /// so update never inspects a connection the worker thread has not yet assigned.
        /// </summary>
        private bool downloadStarted = false;
        /// <summary>
        /// Used for the load-time log; a start at 3.0 and success at 5.5 logs 2.5 seconds.
        /// </summary>
        private float instantiationStartedTime = 0;

        public LoadAssetBundleOperationFull(string assetBundleName) : base(assetBundleName)
        {
        }

        public LoadAssetBundleOperationFull(string assetBundleName,
                                            string variantAssetBundleName)
            : base(assetBundleName, variantAssetBundleName)
        {
        }

        public override object Current
        {
            get
            {
                // null until the asset bundle has been loaded
                return assetBundle;
            }
        }

        internal override AssetBundle AssetBundle {
            get { return assetBundle; }
        }

        public override void Prepare()
        {
            ResourceManagerLogger.LogFormat("[AssetBundle] start loading \"{0}\"", assetBundleName);
            instantiationStartedTime = Time.time;
            // Already on a background thread, the lookup and download start run inline; otherwise
            // they are queued to the thread pool so the caller does not block.
            if (Thread.CurrentThread.IsBackground) {
                prepare();
            }
            else {
                ThreadPool.QueueUserWorkItem(o => {
                    prepare();
                });
            }
        }

        public override AssetLoader CreateAssetLoader()
        {
            return new AssetLoaderFull(this);
        }

        private void prepare()
        {
            // The entry is looked up by the variant name, not the base bundle name.
            var entry = ResourceEntryRepository.Find((int)ResourceCategory.AssetBundle, variantAssetBundleName);
            entry.SyncResourceLocation();
            var config = DefaultContainer.Resolve<IResourceConfig>();
            var serverLocation = config.GetServerLocation();
            if (serverLocation == ServerLocation.GenericServer) {
                downloadFromGenericServer(entry);
            } else {
                ResourceManagerLogger.LogError("Not implemented");
            }
            downloadStarted = true;
        }

        protected override bool cancel()
        {
            if (assetBundle != null) {
                // already downloaded
                return false;
            }
            if (connection != null) {
                connection.Cancel();
            }
            // Returns true after forwarding the cancel to the connection and every dependency;
            // returns false only once the bundle has been loaded.
            dependencies.ForEach(dep => dep.Cancel());
            return true;
        }

        protected override void update()
        {
            if (!downloadStarted) {
                return;
            }
            if (connection != null && connection.Cancelled) {
                // The null-coalescing keeps an earlier error rather than overwriting it with the
                // connection's.
                Error = Error ?? connection.LastError;
                if (HasError) {
                    OnError.Dispatch(Error);
                } else if (connection.Cancelled) {
                    OnError.Dispatch(new OperationCanceledException("Cancelled"));
                }
                Cancel();
                return;
            }
            // One cancelled or failed dependency cancels this operation too; for failures, any
            // error already recorded is kept.
            if (dependencies.Any(dep => dep.IsCancelled)) {
                Cancel();
                return;
            }
            foreach (var dep in dependencies) {
                if (dep.HasError) {
                    Error = Error ?? dep.Error;
                    Cancel();
                    return;
                }
            }
            // Still downloading, so try again on the next update.
            if (connection != null && !connection.Succeeded) {
                return;
            }
            // The connection succeeded but yielded no bundle, so the downloaded data is treated as
            // unusable.
            if (assetBundle == null) {
                Error = new Exception(String.Format("[AssetBundle] File collapsed: {0}", connection.Url));
                ResourceManagerLogger.LogErrorFormat("[AssetBundle] File collapsed: {0}", connection.Url);
                Cancel();
                return;
            }
            // The bundle itself is ready, but success waits until every dependency reports done.
            if (dependencies.Any(dep => !dep.IsDone())) {
                return;
            }

            ResourceManagerLogger.LogFormat("[AssetBundle] loaded \"{0}\" in {1} seconds", assetBundleName, Time.time - instantiationStartedTime);
            Succeed();
            OnLoad.Dispatch();
        }

        private void downloadFromGenericServer(ResourceEntry entry)
        {
            connection = GetConnection.Create(entry.Url);
            // Content is cached locally only when the entry's location is MaybeServer, and the
            // entry is written back to the repository before the bundle is exposed.
            connection.OnFinish += www =>
            {
                if (entry.Location == ResourceLocation.MaybeServer)
                {
                    entry.CacheContent(www.bytes);
                }
                
                ResourceEntryRepository.Update(entry);
                assetBundle = www.assetBundle;
            };
            connection.Start();
        }
    }
}
