/*
 * Operation states numbered 0 to 3, plus three result outcomes: Succeeded, Failed and Cancelled.
 */
namespace Lorroren.Coroutines {
    public enum OperationState {
        Unused,
        Waiting,
        Active,
        Done
    }

    public enum OperationResultStatus {
        Succeeded,
        Failed,
        Cancelled
    }
}
