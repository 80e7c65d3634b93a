/*
 * Static entry points for loading bytes, textures and text: each call creates the matching load
 * operation and enqueues it on the download operation scheduler.
 */
using System;
using Lorroren.Coroutines;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	public class ResourceManager : Lorroren.Common.LorrorenSingleton<ResourceManager>
	{
		// Binary

		public static IOperation<byte[]> LoadBytes(ResourceCategory category, string filePath)
		{
			// Returning the operation lets the caller attach listeners or wait on it; the
			// overloads without a category use the operation's own default category.
			var ope = new LoadBytesOperation(category, filePath);
			OperationScheduler<DownloadOperationScheduler>.Enqueue(ope);
			return ope;
		}


		public static IOperation<byte[]> LoadBytes(string filePath)
		{
			var ope = new LoadBytesOperation(filePath);
			OperationScheduler<DownloadOperationScheduler>.Enqueue(ope);
			return ope;
		}


		public static void LoadBytes(ResourceCategory category, string filePath, Action<byte[]> onLoad)
		{
			var ope = new LoadBytesOperation(category, filePath);
			// AddOnce registers onLoad before Enqueue, so the listener is in place before the
			// scheduler can run the operation.
			ope.OnLoad.AddOnce(onLoad);
			OperationScheduler<DownloadOperationScheduler>.Enqueue(ope);
		}


		public static void LoadBytes(string filePath, Action<byte[]> onLoad)
		{
			var ope = new LoadBytesOperation(filePath);
			ope.OnLoad.AddOnce(onLoad);
			OperationScheduler<DownloadOperationScheduler>.Enqueue(ope);
		}


		// Texture

		public static IOperation<Texture2D> LoadTexture(ResourceCategory category, string filePath)
		{
			// Texture loads decode through LoadTextureOperation, either from a WWW's texture or
			// from raw bytes into a new Texture2D.
			var ope = new LoadTextureOperation(category, filePath);
			OperationScheduler<DownloadOperationScheduler>.Enqueue(ope);
			return ope;
		}


		public static IOperation<Texture2D> LoadTexture(string filePath)
		{
			// Without a category, LoadTextureOperation.DefaultCategory (Texture) is used.
			var ope = new LoadTextureOperation(filePath);
			OperationScheduler<DownloadOperationScheduler>.Enqueue(ope);
			return ope;
		}


		public static void LoadTexture(ResourceCategory category, string filePath, Action<Texture2D> onLoad)
		{
			var ope = new LoadTextureOperation(category, filePath);
			ope.OnLoad.AddOnce(onLoad);
			OperationScheduler<DownloadOperationScheduler>.Enqueue(ope);
		}


		public static void LoadTexture(string filePath, Action<Texture2D> onLoad)
		{
			var ope = new LoadTextureOperation(filePath);
			ope.OnLoad.AddOnce(onLoad);
			OperationScheduler<DownloadOperationScheduler>.Enqueue(ope);
		}


		// Text

		public static IOperation<string> LoadText(ResourceCategory category, string filePath)
		{
			// Text loads follow the same pattern with LoadTextOperation, and the returned
			// operation yields a string.
			var ope = new LoadTextOperation(category, filePath);
			OperationScheduler<DownloadOperationScheduler>.Enqueue(ope);
			return ope;
		}


		public static IOperation<string> LoadText(string filePath)
		{
			var ope = new LoadTextOperation(filePath);
			OperationScheduler<DownloadOperationScheduler>.Enqueue(ope);
			return ope;
		}


		public static void LoadText(ResourceCategory category, string filePath, Action<string> onLoad)
		{
			var ope = new LoadTextOperation(category, filePath);
			// As with bytes and textures, the listener is registered before Enqueue.
			ope.OnLoad.AddOnce(onLoad);
			OperationScheduler<DownloadOperationScheduler>.Enqueue(ope);
		}


		public static void LoadText(string filePath, Action<string> onLoad)
		{
			var ope = new LoadTextOperation(filePath);
			ope.OnLoad.AddOnce(onLoad);
			OperationScheduler<DownloadOperationScheduler>.Enqueue(ope);
		}
	}
}
