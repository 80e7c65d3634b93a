using Lorroren.Common;
using Lorroren.Coroutines;
using Lorroren.Signals;


namespace Lorroren.Http
{
	/// <summary>
	/// Scheduler of the connections' WwwOperations. At most
	/// IConnectionConfig.GetMaxConcurrentConnection() run at once. The signals report how each one
	/// ended.
	/// </summary>
	public class ConnectionOperationScheduler : OperationScheduler<ConnectionOperationScheduler>
	{
		public static readonly Signal<IConnectionOperation, LorrorenHttpException> OnConnectionError = new Signal<IConnectionOperation, LorrorenHttpException>();
		public static readonly Signal<IConnectionOperation> OnWwwFinish = new Signal<IConnectionOperation>();
		public static readonly Signal<IConnectionOperation> OnWwwCancel = new Signal<IConnectionOperation>();


		protected override int MaxConcurrency
		{
			get
			{
				return DefaultContainer.Resolve<IConnectionConfig>().GetMaxConcurrentConnection();
			}
		}
	}
}
