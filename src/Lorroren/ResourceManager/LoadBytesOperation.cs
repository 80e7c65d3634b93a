/*
 * Resource loader that hands over raw bytes, unchanged from the download or the cached file, with
 * Bytes as the default category.
 */
namespace Lorroren.ResourceManager
{
	public class LoadBytesOperation : LoadResourceOperationBase<byte[]>
	{
		public static readonly ResourceCategory DefaultCategory = ResourceCategory.Bytes;

		public LoadBytesOperation(ResourceCategory category, string filePath) : base(category, filePath)
		{
		}

		public LoadBytesOperation(string filePath) : this(DefaultCategory, filePath)
		{
		}

		protected override void dispatch(UnityEngine.WWW www)
		{
			OnLoad.Dispatch(www.bytes);
		}

		protected override void dispatch(byte[] bytes)
		{
			OnLoad.Dispatch(bytes);
		}
	}
}
