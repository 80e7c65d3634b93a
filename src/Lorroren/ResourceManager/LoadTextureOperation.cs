/*
 * Turns a loaded resource into a Texture2D and hands it to OnLoad listeners, whether it arrived as
 * a WWW response or as raw bytes; the category defaults to Texture.
 */
namespace Lorroren.ResourceManager
{
	public class LoadTextureOperation : LoadResourceOperationBase<UnityEngine.Texture2D>
	{
		public static readonly ResourceCategory DefaultCategory = ResourceCategory.Texture;

		public LoadTextureOperation(ResourceCategory category, string filePath) : base(category, filePath)
		{
		}

		public LoadTextureOperation(string filePath) : this(DefaultCategory, filePath)
		{
		}

		protected override void dispatch(UnityEngine.WWW www)
		{
			OnLoad.Dispatch(www.texture);
		}

		protected override void dispatch(byte[] bytes)
		{
			// LoadImage replaces this 4x4 size with the image's own size.
			var texture = new UnityEngine.Texture2D(4, 4, UnityEngine.TextureFormat.ARGB32, false);
			texture.LoadImage(bytes);

			OnLoad.Dispatch(texture);
		}
	}
}
