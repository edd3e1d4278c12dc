/*
 * Relays progress reports into a local IProgressIndicator by queuing calls and replaying them
 * later. Because the class derives from MarshalByRefObject, its instance methods can be called
 * through .NET Remoting from another application domain or process, and each call only enqueues a
 * method tag with its arguments. SetLocalProgressIndicator must run first to install the target
 * and reset shared state. UpdateProgressIndicator is then called on the indicator's side to drain
 * the queue in order. All state is static, so every instance feeds the same queue and file list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels.Ipc;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.DataExchange.IModel.Support
{
    public class CrossProcessProgressIndicator : MarshalByRefObject
    {
        /// <summary>
        /// Target of replayed calls; while it is null the instance methods queue nothing and the
        /// Increment methods return true.
        /// </summary>
        static IProgressIndicator LocalProgressIndicator = null;
        /// <summary>
        /// Stays null until SetLocalProgressIndicator creates it, so file names reported before
        /// then are dropped.
        /// </summary>
        static List<string> ExtraIDgnsGenerated = null;
        /// <summary>
        /// Each entry pairs a method with its arguments, or with null when the method takes none;
        /// every access that changes it locks the queue itself.
        /// </summary>
        static Queue<KeyValuePair<ProgressIndicationMethods, object[]>> PendingCallsQueue = new Queue<KeyValuePair<ProgressIndicationMethods, object[]>>(0);
        public void AddTask(string alabel)
        {
            if (LocalProgressIndicator != null)
                lock (PendingCallsQueue) PendingCallsQueue.Enqueue(new KeyValuePair<ProgressIndicationMethods,object[]>(ProgressIndicationMethods.AddTask, new object[]{alabel}));
        }

        public void BeginTask(int anumsteps)
        {
            if (LocalProgressIndicator != null)
                lock (PendingCallsQueue) PendingCallsQueue.Enqueue(new KeyValuePair<ProgressIndicationMethods, object[]>(ProgressIndicationMethods.BeginTask, new object[] { anumsteps }));
        }

        public void Done()
        {
            if (LocalProgressIndicator != null)
                lock (PendingCallsQueue) PendingCallsQueue.Enqueue(new KeyValuePair<ProgressIndicationMethods, object[]>(ProgressIndicationMethods.Done, null));
        }

        public void EndTask()
        {
            if (LocalProgressIndicator != null)
                lock (PendingCallsQueue) PendingCallsQueue.Enqueue(new KeyValuePair<ProgressIndicationMethods, object[]>(ProgressIndicationMethods.EndTask, null));
        }

        /// <summary>
        /// Checks IsAborted before each unit of count. Example: with count 3 and an abort seen
        /// before the second step, one entry is queued and the method returns false. A count of 0
        /// or less queues nothing and returns true.
        /// </summary>
        public bool IncrementStep(int count)
        {
            if (LocalProgressIndicator != null)
                for (int i = 0; i < count; i++)
                {
                    if (LocalProgressIndicator.IsAborted)
                        return false;
                    else
                        lock (PendingCallsQueue) PendingCallsQueue.Enqueue(new KeyValuePair<ProgressIndicationMethods, object[]>(ProgressIndicationMethods.IncrementStep, null));
                }
            return true;
        }

        public bool IncrementTask()
        {
            if (LocalProgressIndicator != null)
                if (LocalProgressIndicator.IsAborted)
                    return false;
                else
                    lock (PendingCallsQueue) PendingCallsQueue.Enqueue(new KeyValuePair<ProgressIndicationMethods, object[]>(ProgressIndicationMethods.IncrementTask, null));
            return true;
        }

        public void AddExtraIDgnGenerated(string fileName)
        {
            if (ExtraIDgnsGenerated == null)
                return;
            ExtraIDgnsGenerated.Add(fileName);
        }

        public void Refresh()
        {
        }

        /// <summary>
        /// Appends to the list the caller passes in, or creates one sized to the count. When no
        /// indicator was ever set up, outList is replaced by a new empty list even if the caller
        /// supplied one.
        /// </summary>
        public static void GetExtraIDgnsGenerated(ref IList<string> outList)
        {
            if (ExtraIDgnsGenerated == null)
            {
                outList = new List<string>(0);
                return;
            }
            if (outList == null)
                outList = new List<string>(ExtraIDgnsGenerated.Count);
            foreach (var item in ExtraIDgnsGenerated)
            {
                outList.Add(item);
            }
        }

        /// <summary>
        /// Entries are dequeued under the lock but invoked after it is released, so callers can
        /// keep enqueuing while the indicator runs. The count is checked again inside the lock
        /// because the queue may have emptied since the loop test.
        /// </summary>
        public static void UpdateProgressIndicator()
        {
            if (LocalProgressIndicator == null)
                return;
            while (PendingCallsQueue.Count > 0)
            {
                if (LocalProgressIndicator == null)
                    return;
                KeyValuePair<ProgressIndicationMethods, object[]> methodAndArgs;
                lock (PendingCallsQueue)
                {
                    if (PendingCallsQueue.Count == 0)
                        return;
                    methodAndArgs = PendingCallsQueue.Dequeue();
                }
                switch (methodAndArgs.Key)
                {
                    case ProgressIndicationMethods.AddTask:
                        // The argument is cast back to the type that AddTask stored: a string
                        // here, and an int for BeginTask below.
                        LocalProgressIndicator.AddTask((string)methodAndArgs.Value[0]);
                        break;
                    case ProgressIndicationMethods.BeginTask:
                        LocalProgressIndicator.BeginTask((int)methodAndArgs.Value[0]);
                        break;
                    case ProgressIndicationMethods.Done:
                        LocalProgressIndicator.Done();
                        break;
                    case ProgressIndicationMethods.EndTask:
                        LocalProgressIndicator.EndTask();
                        break;
                    case ProgressIndicationMethods.IncrementStep:
                        LocalProgressIndicator.IncrementStep();
                        break;
                    case ProgressIndicationMethods.IncrementTask:
                        LocalProgressIndicator.IncrementTask();
                        break;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Passing null stops further queueing but still creates the file list, so file names are
        /// still collected.
        /// </summary>
        public static void SetLocalProgressIndicator(IProgressIndicator localProgressIndicator)
        {
            LocalProgressIndicator = localProgressIndicator;
            lock (PendingCallsQueue) PendingCallsQueue.Clear();   
            ExtraIDgnsGenerated = new List<string>(0);
        }
    }
    
}
