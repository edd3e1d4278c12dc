// Stand-in for the IceLink SDK's futures/promises (FM.IceLink core): a promise resolves
// or rejects once; WrapAsync runs an action on the thread pool and settles with its outcome.
using System;
using System.Threading;

namespace FM.IceLink
{
    public enum FutureState
    {
        Pending,
        Resolved,
        Rejected
    }

    public abstract class Future<T>
    {
        private readonly ManualResetEvent m_settled = new ManualResetEvent(false);

        public FutureState State { get; private set; }

        public T Result { get; private set; }

        public Exception Exception { get; private set; }

        /// <summary>Blocks until the future is settled or the timeout passes; true when settled.</summary>
        public bool Wait(int timeoutMilliseconds)
        {
            return m_settled.WaitOne(timeoutMilliseconds);
        }

        /// <summary>Blocks until the future is settled; returns its result or throws its error.</summary>
        public T WaitForResult()
        {
            m_settled.WaitOne();
            if (State == FutureState.Rejected)
            {
                throw Exception;
            }
            return Result;
        }

        protected void Settle(FutureState state, T result, Exception exception)
        {
            lock (m_settled)
            {
                if (State != FutureState.Pending)
                {
                    throw new InvalidOperationException("The future is already settled.");
                }
                Result = result;
                Exception = exception;
                State = state;
            }
            m_settled.Set();
        }
    }

    public class Promise<T> : Future<T>
    {
        public void Resolve(T result)
        {
            Settle(FutureState.Resolved, result, null);
        }

        public void Reject(Exception exception)
        {
            Settle(FutureState.Rejected, default(T), exception);
        }

        public static Promise<T> ResolveNow(T result)
        {
            var promise = new Promise<T>();
            promise.Resolve(result);
            return promise;
        }

        public static Promise<T> RejectNow(Exception exception)
        {
            var promise = new Promise<T>();
            promise.Reject(exception);
            return promise;
        }

        public static Future<object> WrapAsync(Action0 action)
        {
            var promise = new Promise<object>();
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    promise.Reject(ex);
                    return;
                }
                promise.Resolve(null);
            });
            return promise;
        }
    }
}
