/*
 * Drives a fire flow run through an EngineAdapter and provides a queue for passing progress
 * between threads. RunFireFlow opens the engine, solves one node per loop pass, hands each step to
 * a callback when progress display is on, and closes the engine in a finally block.
 * ProgressCoordinator is a queue of start, progress and finish entries guarded by a native
 * critical section: producers enqueue an entry, leave the section and raise ProgressQueued, and a
 * consumer drains the queue with ProcessProgressUpdates, which passes only progress entries to its
 * handler. ProgressUpdateHelper and FireFlowThreadStartData just bundle a coordinator, handlers,
 * wait handles and native pointers.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using System.Threading;
using System.Runtime.InteropServices;
using Syrofen.Calculations.Pressure.NumericalEngine;

namespace Syrofen.Calculations.Pressure.Domain
{
	/// <summary>
	/// Coordinates progress updates between the fire flow run and the pressure run.
	/// </summary>
	public class FireFlowRunHelper : IDisposable
	{
		/// <summary>
		/// The helper owns the coordinator it creates here and releases it in Dispose.
		/// </summary>
		public FireFlowRunHelper(Boolean showProgress)
		{
            m_progressCoordinator = new ProgressCoordinator();
			m_showProgress = showProgress;
		}

		#region IDisposable member
		/// <summary>
		/// A second call finds the coordinator already null and does nothing.
		/// </summary>
		public virtual void Dispose()
		{
			if (m_progressCoordinator != null)
			{
				m_progressCoordinator.Dispose();
				m_progressCoordinator = null;
			}
		}
		#endregion

		/// <summary>
		/// Solves each fire flow node of the loaded model in turn, reporting each step; a cancel
		/// from the progress handler ends the run.
		/// </summary>
		public void RunFireFlow(EngineAdapter engineAdapter, StepProgressUpdateEventHandler onCalculationStepProgress, int parallelFireFlowCalculations)
		{
			// Opened before the try, so CloseFireFlowEngine runs only after the open call has
			// returned.
			engineAdapter.OpenFireFlowEngine();
			try
			{
				engineAdapter.InitializeFireFlowEngine();
				// At least one node is always solved; the loop goes on while GetNextFireFlowNode
				// returns a positive value, so zero or a negative value ends the run.
				do
				{
					// The value from RunSingleFireFlowNode becomes the step number, and Cancel
					// starts false, so only the callback can set it.
					CalculationStepProgressEventArgs args = new CalculationStepProgressEventArgs(engineAdapter.RunSingleFireFlowNode(), Syrofen.Support.Support.TextManager.Current["hcp.info.CalculatingFireFlow"], false);
					// With progress hidden the callback is skipped, Cancel stays false and the run
					// cannot be cancelled from here.
					if (m_showProgress)
						onCalculationStepProgress(args);
					// The exception leaves the loop and the finally block still closes the engine.
					if (args.Cancel)
						throw new Syrofen.Calculations.Support.EngineCancelException(Syrofen.Support.Support.TextManager.Current["hcp.info.CalculationCanceledByUser"]);
				} while (engineAdapter.GetNextFireFlowNode() > 0);
			}
			finally
			{
				engineAdapter.CloseFireFlowEngine();
			}
		}

		#region delegates
		public delegate void StepProgressUpdateEventHandler(CalculationStepProgressEventArgs args);
		#endregion

		#region Attributes
		private ProgressCoordinator m_progressCoordinator;
		Boolean m_showProgress;

		private ProgressCoordinator ProgressCoordinatorInstance
		{
			get
			{
				return m_progressCoordinator;
			}
		}
		#endregion

		#region Helper classes
		public class ProgressCoordinator : IDisposable
		{
			#region Ctor, Dtor
			/// <summary>
			/// The critical section is allocated on the unmanaged heap through Module1 and is
			/// released only by Dispose; ProgressQueued starts with no subscribers.
			/// </summary>
			public unsafe ProgressCoordinator()
			{
				m_progressUpdateQueue = new Queue<KeyValuePair<ProgressType, EventArgs>>();
				m_currentStep = 0;
				ProgressQueued = null;
				_RTL_CRITICAL_SECTION * pCS = (_RTL_CRITICAL_SECTION *)Module1.@new((uint)sizeof(_RTL_CRITICAL_SECTION));
				Module1.InitializeCriticalSection(pCS);
				IntPtr h = new IntPtr(pCS);
				m_pCS = h;
			}
			#endregion

			#region IDisposable member
			/// <summary>
			/// Frees the native section and zeroes the handle; queued entries stay in the queue and
			/// the step counter restarts at zero.
			/// </summary>
			public unsafe virtual void Dispose()
			{
				_RTL_CRITICAL_SECTION* pCS = (_RTL_CRITICAL_SECTION *)m_pCS.ToPointer();
				Module1.DeleteCriticalSection(pCS);
				Module1.delete(pCS);
				m_pCS = IntPtr.Zero;
				m_currentStep = 0;
			}
			#endregion

			#region Accessors
			public IntPtr CriticalSection
			{
				get
				{
					return m_pCS;
				}
			}
			#endregion

			#region Helper methods
			/// <summary>
			/// Kick off the progress to take a step
			/// </summary>
			public unsafe void PushStepStarted()
			{
				Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION *)m_pCS.ToPointer());
				KeyValuePair<ProgressType, EventArgs> pair = new KeyValuePair<ProgressType, EventArgs>(ProgressType.StepStarted, EventArgs.Empty);
				m_progressUpdateQueue.Enqueue(pair);
				Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION *)m_pCS.ToPointer());
				// The event is raised after the section is left, so subscribers run without
				// holding it.
				ProgressQueuedEventHandler eventHandler = ProgressQueued;
				if (eventHandler != null)
				{
					eventHandler();
				}
			}

			/// <summary>
			/// Increment the step by 1
			/// </summary>
			/// <param name="label">Display string to indicate what is going on at this step</param>
			public unsafe void IncrementStep(String label, Boolean cancel)
			{
				Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION *)m_pCS.ToPointer());
				// Incremented under the lock, so concurrent callers each get a distinct step;
				// three calls on a fresh coordinator enqueue steps 1, 2 and 3.
				m_currentStep = m_currentStep + 1;
				CalculationStepProgressEventArgs args = new CalculationStepProgressEventArgs(m_currentStep, label, cancel);
				KeyValuePair<ProgressType, EventArgs> progPair = new KeyValuePair<ProgressType, EventArgs>(ProgressType.StepProgress, args);
				m_progressUpdateQueue.Enqueue(progPair);
				Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION *)m_pCS.ToPointer());
				ProgressQueuedEventHandler eventHandler = ProgressQueued;
				if (eventHandler != null)
				{
					eventHandler();
				}
			}

			/// <summary>
			/// Kick off the progress to take a step finished
			/// </summary>
			public unsafe void PushStepFinished()
			{
				Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION *)m_pCS.ToPointer());
				KeyValuePair<ProgressType, EventArgs> pair = new KeyValuePair<ProgressType, EventArgs>(ProgressType.StepFinished, EventArgs.Empty);
				m_progressUpdateQueue.Enqueue(pair);
				Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION *)m_pCS.ToPointer());
				ProgressQueuedEventHandler eventHandler = ProgressQueued;
				if (eventHandler != null)
				{
					eventHandler();
				}
			}

			/// <summary>
			/// Empties the whole queue under the lock, calling the handler only for StepProgress
			/// entries; start and finish entries are dropped. wasCancelled ends true if any handler
			/// call set Cancel, so entries with Cancel false, true, false yield true. With a null
			/// handler every entry is still removed and wasCancelled stays false. The handler runs
			/// while the section is held, so producers calling the Push or Increment methods wait
			/// until it returns.
			/// </summary>
			public unsafe void ProcessProgressUpdates(StepProgressUpdateEventHandler onCalculationStepProgressEventHandler, [Out] Boolean* wasCancelled)
			{
				*wasCancelled = false;
				Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION *)m_pCS.ToPointer());
				Queue<KeyValuePair<ProgressType, EventArgs>> q = m_progressUpdateQueue;
				if (q.Count > 0)
				{
					do
					{
						KeyValuePair<ProgressType, EventArgs> pair = m_progressUpdateQueue.Dequeue();
						if (pair.Key == ProgressType.StepProgress && onCalculationStepProgressEventHandler != null)
						{
							CalculationStepProgressEventArgs args = (CalculationStepProgressEventArgs)pair.Value;
							onCalculationStepProgressEventHandler(args);
							*wasCancelled = (*wasCancelled || args.Cancel);
						}
						q = m_progressUpdateQueue;
					}
					while (q.Count > 0);
				}
				Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION *)m_pCS.ToPointer());
			}
			#endregion

			#region Attributes
			Queue<KeyValuePair<ProgressType, EventArgs>> ProgressUpdateQueue
			{
				get
				{
					return m_progressUpdateQueue;
				}
			}

			int CurrentStep
			{
				get
				{
					return m_currentStep;
				}
			}
		#endregion

			#region Event Handling
			void OnProgressQueued()
			{
				ProgressQueuedEventHandler eventHandler = ProgressQueued;
				if (eventHandler != null)
				{
					eventHandler();
				}
			}
			
			public delegate void ProgressQueuedEventHandler();

			public event ProgressQueuedEventHandler ProgressQueued;
			#endregion

			#region Enumerations

			public enum ProgressType
			{
				StepStarted = 0,
				StepProgress,
				StepFinished
			};
			#endregion

			#region Private data
			private Queue<KeyValuePair<ProgressType, EventArgs>> m_progressUpdateQueue;
			private IntPtr m_pCS;
			private int m_currentStep;
			#endregion
		}

		/// <summary>
		/// Keeps a coordinator, a progress handler and a cancel wait handle in private fields that
		/// have no accessors.
		/// </summary>
		public class ProgressUpdateHelper
		{
			#region Ctor
			public ProgressUpdateHelper(ProgressCoordinator progressCoordinator, StepProgressUpdateEventHandler onCalculationStepProgressEventHandler, EventWaitHandle cancelWaitHandle)
			{
				m_progressCoordinator = progressCoordinator;
				m_onCalculationStepProgressEventHandler = onCalculationStepProgressEventHandler;
				m_cancelWaitHandle = cancelWaitHandle;
			}
			#endregion

			#region Attributes
			private ProgressCoordinator m_progressCoordinator;
			private StepProgressUpdateEventHandler m_onCalculationStepProgressEventHandler;
			private EventWaitHandle m_cancelWaitHandle;
			#endregion
		}

		/// <summary>
		/// Read-only bundle of an engine adapter, a queue of fire flow indices, two native
		/// pointers, a coordinator and two wait handles. Because it is a struct, each copy still
		/// points at the same queue, coordinator and handle objects.
		/// </summary>
		public struct FireFlowThreadStartData
		{
			private EngineAdapter m_pEngineAdapter;
			private Queue m_fireFlowIndices;
			/// <summary>
			/// Raw pointers are only stored and returned; the struct neither allocates nor frees
			/// what they point to.
			/// </summary>
			private IntPtr m_pGlobalVars;
			private IntPtr m_pCS;
			private ProgressCoordinator m_progressCoordinator;
			private EventWaitHandle m_threadCompleteEvent;
			private EventWaitHandle m_cancelWaitHandle;

			public FireFlowThreadStartData(EngineAdapter pEngineAdapter, Queue fireFlowIndex, IntPtr pVars, IntPtr pCS, ProgressCoordinator progressCoordinator, EventWaitHandle threadCompleteEvent, EventWaitHandle cancelWaitHandle)
			{
				m_pEngineAdapter = pEngineAdapter;
				m_fireFlowIndices = fireFlowIndex;
				m_pGlobalVars = pVars;
				m_pCS = pCS;
				m_progressCoordinator = progressCoordinator;
				m_threadCompleteEvent = threadCompleteEvent;
				m_cancelWaitHandle = cancelWaitHandle;
			}

			public EngineAdapter EngineAdapterInstance
			{
                get
                {
                    return m_pEngineAdapter;
                }
			}
			
			public System.Collections.Queue FireFlowIndices
			{
				get
				{
					return m_fireFlowIndices;
				}
			}

			public IntPtr GlobalVars
			{
				get
				{
					return m_pGlobalVars;
				}
			}

			public IntPtr CriticalSection
			{
				get
				{
					return m_pCS;
				}
			}

			public ProgressCoordinator ProgressCoordinatorInstance
			{
				get
				{
					return m_progressCoordinator;
				}
			}

			public EventWaitHandle ThreadCompleteEvent
			{
				get
				{
					return m_threadCompleteEvent;
				}
			}

			public EventWaitHandle CancelEvent
			{
				get
				{
					return m_cancelWaitHandle;
				}
			}
		}
		#endregion

	}
}
