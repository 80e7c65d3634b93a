/*
 * Returns an environment name and its hosts as a string array.
 */
namespace Lorroren.DebugUtilities {
	public interface IHostGroupRes {
        string GetEnvName();
        string[] GetHosts();
    }
}
