namespace Lorroren.Coroutines {
    /// <summary>
    /// An operation that has already succeeded.
    /// </summary>
    public class EmptyOperation : BasicOperation {
        public static readonly EmptyOperation Default = new EmptyOperation();

        public EmptyOperation() {
            State = OperationState.Done;
            Succeed();
        }
    }
}
