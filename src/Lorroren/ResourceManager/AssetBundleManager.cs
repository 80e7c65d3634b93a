/*
 * Creates, caches and starts asset-bundle load operations. Operations are kept per group and per
 * bundle name, so a repeated request returns the cached operation after calling Retain on it.
 * Creating an operation looks up the bundle's manifest through AssetBundleManifestManager, so a
 * manifest must be registered for the bundle's group first. Initialize schedules that manifest
 * loading on the download scheduler. Bundle, asset and level operations are queued on
 * LoadAssetOperationScheduler. Unloading drops a bundle from the cache so that a later request
 * builds a new operation.
 */
using System;

using UnityEngine;

using System.Collections.Generic;

using Lorroren.Common;
using Lorroren.Coroutines;

using System.Diagnostics;
using System.Linq;

using Object = UnityEngine.Object;
#pragma warning disable 168

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// AssetBundle manager
	/// </summary>
	public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
	{
		public AssetBundleManager()
		{
		}

		/// <summary>
		/// Maps group to a map from bundle name to operation. The set of groups is fixed when the
		/// static constructor runs, so any lookup for a group outside the config throws
		/// KeyNotFoundException.
		/// </summary>
		private static Dictionary<string, Dictionary<string, LoadAssetBundleOperation>> knownAssetBundles;

		/// <summary>
		/// Runs as the type initializer, so a missing config surfaces on first use of the class,
		/// wrapped in a TypeInitializationException. Null or empty group names are skipped, and a
		/// repeated group name just replaces its entry with a fresh empty map.
		/// </summary>
		static AssetBundleManager()
		{
			IResourceConfig config = DefaultContainer.Resolve<IResourceConfig>();
			if (config == null)
			{
				throw new InvalidOperationException("IResourceConfig is not bound to Lorroren.Common.DefaultContainer");
			}

			knownAssetBundles = new Dictionary<string, Dictionary<string, LoadAssetBundleOperation>>();
			foreach (string group in config.GetAssetBundleGroups())
			{
				if (string.IsNullOrEmpty(group))
				{
					continue;
				}
				knownAssetBundles[group] = new Dictionary<string, LoadAssetBundleOperation>();
			}
		}

		#region FileChangeDetection

		/// <summary>
		/// The Conditional attribute removes every call to this method unless UNITY_EDITOR is
		/// defined.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		private static void onChange()
		{
		}

		#endregion

		#region Initializing

		public static IOperation Initialize()
		{
			return Instance.initialize();
		}

		/// <summary>
		/// The same operation is enqueued, handed to LorrorenCoroutine.Process together with a
		/// callback that disposes it, and returned, so callers may hold a reference to an operation
		/// that will be disposed.
		/// </summary>
		private IOperation initialize()
		{
			IResourceConfig config = DefaultContainer.Resolve<IResourceConfig>();

			LoadManifestOperation operation = new LoadManifestOperation(config.GetAssetBundleGroups());
			OperationScheduler<DownloadOperationScheduler>.Enqueue(operation);
			LorrorenCoroutine.Process(operation, () => { operation.Dispose(); });

			return operation;
		}

		#endregion

		#region LoadAssetBundleAsync

		public static LoadAssetBundleOperation LoadAssetBundleAsync(string assetBundleName)
		{
			LoadAssetBundleOperation operation = CreateLoadAssetBundleOperation(assetBundleName, true);

			return operation;
		}

		/// <summary>
		/// Passing false for autoStart returns a created but unqueued operation, which the caller
		/// can later hand to Start.
		/// </summary>
		public static LoadAssetBundleOperation CreateLoadAssetBundleOperation(string assetBundleName, bool autoStart = true)
		{
			LoadAssetBundleOperation operation = createAssetBundleOperation(assetBundleName);
			if (autoStart)
			{
				Start(operation);
			}
			return operation;
		}

		public static void Start(LoadAssetBundleOperation operation)
		{
			start(operation, new HashSet<LoadAssetBundleOperation>());
		}

		/// <summary>
		/// path holds the operations on the current recursion chain. An operation already on the
		/// chain returns at once, so a cycle such as A→B→A does not recurse forever. Because each
		/// operation is removed on the way out, a shared dependency is queued once per branch: if A
		/// depends on B and C and B depends on C, C is enqueued twice.
		/// </summary>
		private static void start(LoadAssetBundleOperation operation, HashSet<LoadAssetBundleOperation> path)
		{
			if (!path.Add(operation))
			{
				return;
			}

			OperationScheduler<LoadAssetOperationScheduler>.Enqueue(operation);

			foreach (LoadAssetBundleOperation dependency in operation.Dependencies)
			{
				start(dependency, path);
			}

			path.Remove(operation);
		}

		/// <summary>
		/// Loads a bundle straight from baseUrl + assetBundlePath, outside the resource entries.
		/// </summary>
		public static LoadAssetBundleOperation LoadAssetBundleFromWebAPI(string baseUrl, string assetBundlePath)
		{
			// This operation is not registered in knownAssetBundles, and no dependencies are
			// resolved or started for it.
			LoadAssetBundleOperation operation = new LoadWebAssetBundleOperation(assetBundlePath, Lorroren.Http.Util.EncodingUtility.UrlString.Join(baseUrl, assetBundlePath));
			OperationScheduler<LoadAssetOperationScheduler>.Enqueue(operation);
			return operation;
		}

		internal static void UnloadAssetBundle(LoadAssetBundleOperation operation)
		{
			unloadAssetBundle(operation);
		}

		#endregion

		#region LoadAssetAsync

		public static LoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
		{
			LoadAssetOperation operation = CreateLoadAssetOperation(assetBundleName, assetName, type);
			Start(operation);

			return operation;
		}

		/// <summary>
		/// Only the bundle operation is created here. The Start overload for assets and the one for
		/// levels enqueue just the wrapper operation, not the bundle or its dependencies.
		/// </summary>
		public static LoadAssetOperation CreateLoadAssetOperation(string assetBundleName, string assetName, Type type)
		{
			LoadAssetBundleOperation bundle = createAssetBundleOperation(assetBundleName);
			return new LoadAssetOperationFull(bundle, assetName, type);
		}

		public static void Start(LoadAssetOperation operation)
		{
			OperationScheduler<LoadAssetOperationScheduler>.Enqueue(operation);
		}

		#endregion

		#region LoadLevelAsync

		public static LoadLevelOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
		{
			LoadLevelOperation operation = CreateLoadLevelOperation(assetBundleName, levelName, isAdditive);
			Start(operation);

			return operation;
		}

		public static LoadLevelOperation CreateLoadLevelOperation(string assetBundleName, string levelName, bool isAdditive)
		{
			LoadLevelOperation operation;

			LoadAssetBundleOperation bundle = createAssetBundleOperation(assetBundleName);
			operation = new LoadLevelOperationFull(bundle, levelName, isAdditive);

			return operation;
		}

		public static void Start(LoadLevelOperation operation)
		{
			OperationScheduler<LoadAssetOperationScheduler>.Enqueue(operation);
		}

		#endregion

		#region createAssetBundleOperation

		/// <summary>
		/// The manifest bundle is stored inside its own group's map under the group name as key.
		/// Unlike createAssetBundleOperation, it gets no variant remap and no dependencies. An
		/// unknown group throws KeyNotFoundException.
		/// </summary>
		public static LoadAssetBundleOperation CreateAssetBundleOperationForManifest(string assetBundleGroup)
		{
			LoadAssetBundleOperation operation;

			if (knownAssetBundles[assetBundleGroup].TryGetValue(assetBundleGroup, out operation))
			{
				operation.Retain();
				return operation;
			}

			operation = new LoadAssetBundleOperationFull(assetBundleGroup);
			knownAssetBundles[assetBundleGroup].Add(assetBundleGroup, operation);

			return operation;
		}

		/// <summary>
		/// On a cache hit the operation is retained and returned. On a miss the new operation is
		/// registered before its dependencies are created, so a dependency that leads back to it
		/// hits the cache instead of recursing. Each dependency goes through this same method, so
		/// an already cached dependency gets one more Retain for every bundle that depends on it.
		/// </summary>
		private static LoadAssetBundleOperation createAssetBundleOperation(string assetBundleName)
		{
			IResourceConfig config = DefaultContainer.Resolve<IResourceConfig>();
			string group = config.GetAssetBundleGroup(assetBundleName);
			LoadAssetBundleOperation operation;

			if (knownAssetBundles[group].TryGetValue(assetBundleName, out operation))
			{
				operation.Retain();
				return operation;
			}

			string remappedVariantName = AssetBundleManifestManager.FitAssetBundleName(assetBundleName);
			operation = new LoadAssetBundleOperationFull(assetBundleName, remappedVariantName);
			knownAssetBundles[group].Add(assetBundleName, operation);

			List<LoadAssetBundleOperation> dependencies = AssetBundleManifestManager
				.GetAllDependencies(assetBundleName)
				.Select((name) => { return createAssetBundleOperation(name); })
				.ToList();
			operation.Dependencies = dependencies;

			return operation;
		}

		private static void unloadAssetBundle(LoadAssetBundleOperation operation)
		{
			// Unload(false) releases the bundle's data but keeps assets already loaded from it
			// alive. Dependencies are not unloaded here. Removing the cache entry makes the next
			// request create a new operation.
			if (operation.AssetBundle != null)
			{
				operation.AssetBundle.Unload(false);
			}

			IResourceConfig config = DefaultContainer.Resolve<IResourceConfig>();
			string group = config.GetAssetBundleGroup(operation.AssetBundleName);
			knownAssetBundles[group].Remove(operation.AssetBundleName);

			ResourceManagerLogger.LogFormat("[AssetBundle] unloaded {0}", operation.AssetBundleName);
		}

		#endregion
	}
}
