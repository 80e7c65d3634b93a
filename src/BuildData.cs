/*
 * Holds a list of built-in scene names, loaded once from Resources under AssetName.
 */
using UnityEngine;

public class BuildData : ScriptableObject 
{
	public const string AssetName = "BuildData";
	
	/// <summary>
	/// BuildInSceneName
	/// </summary>
	public string[] BuildInScenes;
	
	public static BuildData Instance = Resources.Load(AssetName, typeof(BuildData)) as BuildData;
}
