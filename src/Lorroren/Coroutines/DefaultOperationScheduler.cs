namespace Lorroren.Coroutines {
    /// <summary>
    /// Scheduler for general operations; all behaviour comes from the generic base.
    /// </summary>
    public class DefaultOperationScheduler : OperationScheduler<DefaultOperationScheduler> {
    }
}
