using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorroren.Common;
using Lorroren.Coroutines;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Loads Texture-category files into Texture2Ds, using the same frame budgeting as
	/// ByteLoader for WWW results. Besides being yielded itself, it offers load coroutines that add
	/// paths and wait until everything added is loaded.
	/// </summary>
	public class TextureLoader : AbstractResourceLoader
	{
		public static readonly ResourceCategory DefaultCategory = ResourceCategory.Texture;

		private Dictionary<string, Texture2D> contents;

		// Count when the item has been processed successfully
		private int processedCount;

		private bool completed;

		private UnityFrameJobCoordinator	unityFrameJobCoordinator = new UnityFrameJobCoordinator();

		public TextureLoader() : base(DefaultCategory)
		{
		}

		public TextureLoader(params string[] filePaths) : base(DefaultCategory, filePaths)
		{
		}

		public TextureLoader(ICollection<string> filePaths) : base(DefaultCategory, filePaths)
		{
		}

		/// <summary>
		/// Called once, with the loaded textures, when every file is loaded or failed.
		/// </summary>
		public Action<IDictionary<string, Texture2D>> OnComplete { get; set; }

		public IDictionary<string, Texture2D> DetachContents()
		{
			if (!this.Activated)
			{
				throw new System.InvalidOperationException("ResourceLoader has not been started");
			}

			this.unityFrameJobCoordinator.Report();

			var ret = this.contents;
			this.contents = null;
			return ret;
		}

		#region Results of the load coroutines

		public Dictionary<string, Texture2D> textures
		{
			get { return this.contents; }
		}

		public IDictionary<string, Texture2D> GetTextures
		{
			get { return this.contents; }
		}

		public IDictionary<string, Texture2D> Assets
		{
			get { return this.contents; }
		}

		/// <summary>
		/// Textures of LoadMultipleData, keyed by the names without the directory.
		/// </summary>
		public Dictionary<string, Texture2D> texture2Ds { get; private set; }

		/// <summary>
		/// Texture of LoadResource; null when it failed.
		/// </summary>
		public Texture2D Results { get; private set; }

		/// <summary>
		/// Sprite of LoadUnitSmallWithGuid; error tells that it failed.
		/// </summary>
		public Sprite texture { get; private set; }

		public bool error { get; private set; }

		/// <summary>
		/// Path and texture of the first loaded file, for a loader holding one file.
		/// </summary>
		public string AssetPath
		{
			get { return this.contents == null ? null : this.contents.Keys.FirstOrDefault(); }
		}

		public Texture2D Asset
		{
			get { return this.AssetPath == null ? null : this.contents[this.AssetPath]; }
		}

		#endregion

		#region Load coroutines

		public IEnumerator Load(IEnumerable<string> filePaths)
		{
			if (this.Activated)
			{
				return this.loadMore(filePaths.Where(filePath => !this.contents.ContainsKey(filePath)).ToList());
			}
			foreach (var filePath in filePaths)
			{
				this.Add(filePath);
			}
			return this.waitLoaded();
		}

		public IEnumerator LoadResource(string filePath)
		{
			this.Add(filePath);
			yield return this.waitLoaded();
			this.Results = this.getContent(filePath);
		}

		public IEnumerator LoadAssetsFromServer(IEnumerable<string> filePaths)
		{
			return this.Load(filePaths);
		}

		public IEnumerator LoadMultipleData(string directoryPath, IEnumerable<string> fileNames)
		{
			var names = fileNames.ToList();
			yield return this.Load(names.Select(name => directoryPath + name).ToList());
			this.texture2Ds = new Dictionary<string, Texture2D>();
			foreach (var name in names)
			{
				this.texture2Ds[name] = this.getContent(directoryPath + name);
			}
		}

		public IEnumerator LoadUnitSmallWithGuid(string image, IEnumerable guids)
		{
			var filePath = Ralvizo.RalvizoSingletonMonoBehaviour<Ralvizo.ViewElementEintity>.Instance.strUnitIconImagePath + image + ".png";
			this.Add(filePath);
			yield return this.waitLoaded();
			var loaded = this.getContent(filePath);
			this.error = loaded == null;
			this.texture = loaded == null ? null : createSprite(loaded);
		}

		/// <summary>
		/// Loads the files given so far and hands each loaded texture to onLoad as a sprite.
		/// </summary>
		public IEnumerator LoadNew(Action<Sprite> onLoad)
		{
			yield return this.waitLoaded();
			if (this.contents != null)
			{
				foreach (var loaded in this.contents.Values)
				{
					onLoad(createSprite(loaded));
				}
			}
		}

		/// <summary>
		/// Step by step form of yielding the loader: while HasNext, yield LoadNext.
		/// </summary>
		public bool HasNext()
		{
			return this.MoveNext();
		}

		public object LoadNext()
		{
			return null;
		}

		/// <summary>
		/// Loads one file at once, blocking, from the local cache or else from the server, caches it
		/// and holds it as this loader's Asset.
		/// </summary>
		public T LoadSync<T>(string filePath) where T : UnityEngine.Object
		{
			var entry = ResourceEntryRepository.Find((int)this.Category, filePath);
			entry.SyncResourceLocation();
			byte[] bytes;
			if (entry.Location == ResourceLocation.PersistentCache)
			{
				bytes = File.ReadAllBytes(entry.CachePath);
			}
			else
			{
				var www = new WWW(entry.Url);
				while (!www.isDone && string.IsNullOrEmpty(www.error))
					System.Threading.Thread.Sleep(1);
				if (!string.IsNullOrEmpty(www.error))
				{
					ResourceManagerLogger.LogErrorFormat("[ResourceManager] TextureLoader.LoadSync() failed: {0} {1}", entry.Url, www.error);
					www.Dispose();
					return null;
				}
				bytes = www.bytes;
				www.Dispose();
				if (entry.Location == ResourceLocation.MaybeServer)
				{
					entry.CacheContent(bytes);
				}
				ResourceEntryRepository.Update(entry);
			}
			var texture = ResourceContent.CreateTexture(bytes);
			(this.contents ?? (this.contents = new Dictionary<string, Texture2D>()))[filePath] = texture;
			return texture as T;
		}

		/// <summary>
		/// A started loader takes no more paths: the ones it doesn't hold yet are loaded by a loader
		/// of their own, and their textures join this loader's.
		/// </summary>
		private IEnumerator loadMore(ICollection<string> filePaths)
		{
			using (var loader = new TextureLoader(filePaths))
			{
				yield return loader;
				foreach (var loaded in loader.DetachContents())
				{
					this.contents[loaded.Key] = loaded.Value;
				}
			}
		}

		private IEnumerator waitLoaded()
		{
			while (this.MoveNext())
			{
				yield return null;
			}
		}

		private Texture2D getContent(string filePath)
		{
			Texture2D loaded = null;
			if (this.contents != null)
			{
				this.contents.TryGetValue(filePath, out loaded);
			}
			return loaded;
		}

		private static Sprite createSprite(Texture2D loaded)
		{
			return Sprite.Create(loaded, new Rect(0, 0, loaded.width, loaded.height), Vector2.zero);
		}

		#endregion

		protected override void onStart()
		{
			this.contents = new Dictionary<string, Texture2D>(this.LoadCount);
		}

		protected override void onLoadWWW(ResourceEntry entry, WWW www, Action finished)
		{
			if (this.contents != null)
			{
				if(this.unityFrameJobCoordinator.MayHaveEnoughTime())
				{
					this.unityFrameJobCoordinator.startMeasurement();
					this.contents[entry.FilePath] = www.texture;
					this.unityFrameJobCoordinator.stopMeasurement();
					this.processedCount++;

					www.Dispose();
					finished.Invoke();
				}
				else
				{
					LorrorenCoroutine.OnNextFrame(()=>
					{
						this.unityFrameJobCoordinator.startMeasurement();
						if (this.contents != null)
						{
							this.contents[entry.FilePath] = www.texture;
						}
						this.unityFrameJobCoordinator.stopMeasurement();
						this.processedCount++;

						www.Dispose();
						finished.Invoke();
					});
				}
			}
			else
			{
				ValbeTec.StaticUnityLoggerT<ResourceManagerLogger>.LogWarning("[ResourceManager] ResourceLoader.Detach() is called before all resources has been loaded");
				this.processedCount++;
				finished.Invoke();
			}
		}

		protected override void onLoadBytes(ResourceEntry entry, byte[] bytes, Action finished)
		{
			if (this.contents != null)
			{
				this.contents[entry.FilePath] = ResourceContent.CreateTexture(bytes);
			}
			else
			{
				ValbeTec.StaticUnityLoggerT<ResourceManagerLogger>.LogWarning("[ResourceManager] ResourceLoader.Detach() is called before all resources has been loaded");
			}
			this.processedCount++;
			finished.Invoke();
		}

		protected override void dispose()
		{
			if (this.contents != null)
			{
				this.contents = null;
			}
			base.dispose();
		}

		protected override bool isDone()
		{
			if(!base.isDone())
			{
				return false;
			}
			if (this.LoadCount > this.processedCount + this.ErrorCount)
			{
				return false;
			}
			if (!this.completed)
			{
				this.completed = true;
				if (this.OnComplete != null)
				{
					this.OnComplete(this.contents);
				}
			}
			return true;
		}
	}
}
