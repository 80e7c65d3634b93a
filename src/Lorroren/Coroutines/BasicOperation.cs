using System;

namespace Lorroren.Coroutines {
    /// <summary>
    /// Base of operations run by an OperationScheduler: the scheduler calls Prepare once, then
    /// Update every frame until IsDone. An operation is done once it has a result status or an
    /// error. As an IEnumerator it keeps a coroutine waiting until then.
    /// </summary>
    public abstract class BasicOperation : IOperation {
        private volatile Exception error;

        public OperationState State { get; set; }

        protected OperationResultStatus? resultStatus { get; set; }

        public OperationResultStatus? ResultStatus {
            get { return resultStatus; }
        }

        public bool IsSucceeded {
            get { return resultStatus == OperationResultStatus.Succeeded; }
        }

        public bool IsCancelled {
            get { return resultStatus == OperationResultStatus.Cancelled; }
        }

        public bool HasError {
            get { return error != null; }
        }

        public Exception Error {
            get { return error; }
            set { error = value; }
        }

        public bool IsDone() {
            return resultStatus.HasValue || error != null;
        }

        public virtual void Prepare() {
        }

        public void Update() {
            if (IsDone()) {
                return;
            }
            update();
        }

        /// <summary>
        /// Does nothing once a result status is set; otherwise the operation is Cancelled when
        /// cancel() agrees.
        /// </summary>
        public void Cancel() {
            if (resultStatus.HasValue) {
                return;
            }
            if (cancel()) {
                resultStatus = OperationResultStatus.Cancelled;
            }
        }

        protected virtual void update() {
        }

        protected virtual bool cancel() {
            return true;
        }

        protected void Succeed() {
            resultStatus = OperationResultStatus.Succeeded;
        }

        public virtual object Current {
            get { return null; }
        }

        public bool MoveNext() {
            return !IsDone();
        }

        /// <summary>
        /// Clears the state, result and error so the operation can be enqueued again.
        /// </summary>
        public virtual void Reset() {
            State = OperationState.Unused;
            resultStatus = null;
            error = null;
        }
    }
}
