using Lorroren.Coroutines;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// Scheduler that asset bundle, asset and level operations are enqueued on; all behaviour comes
	/// from the generic base.
	/// </summary>
	public class LoadAssetOperationScheduler : OperationScheduler<LoadAssetOperationScheduler>
	{
	}
}
