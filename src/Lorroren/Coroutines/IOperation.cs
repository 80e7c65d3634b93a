/*
 * An IEnumerator-based operation with a settable OperationState, a nullable result status,
 * success, cancel and error flags, and Cancel, Prepare, Update and IsDone; IOperation<T> adds a
 * typed CurrentValue.
 */
using System;
using System.Collections;

namespace Lorroren.Coroutines {
    public interface IOperation : IEnumerator {
        OperationState State { get; set; }

        OperationResultStatus? ResultStatus { get; }

        bool IsSucceeded { get; }
        bool IsCancelled { get; }
        bool HasError { get; }

        Exception Error { get; set; }

        void Cancel();

        void Prepare();

        void Update();

        bool IsDone();
    }
    public interface IOperation<T> :
        IEnumerator,
        IOperation
    {
        T CurrentValue { get; }
    }
}
