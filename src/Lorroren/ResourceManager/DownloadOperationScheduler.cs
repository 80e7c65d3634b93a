/*
 * Gives download operations their own scheduler by closing the generic OperationScheduler over
 * this class.
 */
using Lorroren.Coroutines;

namespace Lorroren.ResourceManager
{
	public class DownloadOperationScheduler : OperationScheduler<DownloadOperationScheduler>
	{
	}
}
