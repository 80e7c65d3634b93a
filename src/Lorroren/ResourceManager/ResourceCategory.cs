namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Kind of a resource; it picks the directory on the server and in the local cache, and is
	/// stored as an int in ResourceEntry and ResourceEntryMst.
	/// </summary>
	public enum ResourceCategory
	{
		AssetBundle,
		Texture,
		Text,
		Bytes,
		Resource,
	}

	/// <summary>
	/// Categories an app adds on top of ResourceCategory; its config maps them to directories.
	/// </summary>
	public static class ResourceCategoryEx
	{
		public const ResourceCategory Sound = (ResourceCategory)100;
	}
}
