namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Where the content of a ResourceEntry is read from; stored as an int in ResourceEntry.
	/// </summary>
	public enum ResourceLocation
	{
		MaybeServer,
		StreamingAssets,
		PersistentCache,
	}

	/// <summary>
	/// Where the resource server is. The code reads the one HTTP resource server under several
	/// names, so they share one value.
	/// </summary>
	public enum ServerLocation
	{
		Remote,
		Generic = Remote,
		GenericServer = Remote,
		External = Remote,
	}
}
