namespace Lorroren.SceneLoader
{
	/// <summary>
	/// A component that loads one scene for SceneManager; each loader has its own LoadScene
	/// signature.
	/// </summary>
	public interface ISceneLoader
	{
	}
}
