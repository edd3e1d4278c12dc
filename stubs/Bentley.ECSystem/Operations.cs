// Stand-in for the maker's batch operations: the controller reports each instance that an
// operation has written to its subscribers.
using System;

namespace Bentley.ECSystem.Operations
{
    public class ExecutionResultAvailableEventArgs<T> : EventArgs
    {
        public ExecutionResultAvailableEventArgs(T result)
        {
            Result = result;
        }

        public T Result { get; private set; }
    }

    public class BatchExecutionController<T>
    {
        public BatchExecutionController(bool stopOnFirstError)
        {
            StopOnFirstError = stopOnFirstError;
        }

        public bool StopOnFirstError { get; private set; }

        public event EventHandler<ExecutionResultAvailableEventArgs<T>> ExecutionResultAvailable;

        public void ReportResult(T result)
        {
            EventHandler<ExecutionResultAvailableEventArgs<T>> handler = ExecutionResultAvailable;
            if (handler != null)
                handler(this, new ExecutionResultAvailableEventArgs<T>(result));
        }
    }
}
