/*
 * Turns a numerical engine's calculation events into the IProcessInProgress events ProcessStarted,
 * ProcessUpdated and ProcessFinished. The constructor subscribes to all seven engine events
 * through the virtual InitializeEvents. The calculation-finished handler raises ProcessFinished
 * and then unsubscribes through DisposeEvents, so one adapter follows one calculation.
 * ProgressValue and ProgressDescription are plain properties that change only through their
 * setters, and CancelProcess only records the request in IsCanceled.
 */
using System;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
	public abstract class EngineProgressAdapterBase : IProcessInProgress
	{
		private INumericalEngine m_numericalEngine;
		private int m_progressValue;
		private int m_simulationDuration;
		private int m_simulationStartTime;
		private string m_progressDescription = string.Empty;
		private bool m_isCanceled;

		/// <summary>
		/// InitializeEvents is virtual and called here, so an override runs before the derived
		/// class's constructor body and must not rely on fields that body sets.
		/// </summary>
		public EngineProgressAdapterBase(INumericalEngine numericalEngine)
		{
			m_numericalEngine = numericalEngine;
			InitializeEvents();
		}

		/// <summary>
		/// The base handler raises ProcessUpdated without reading e. It neither copies e.Progress
		/// into ProgressValue nor sets e.Cancel from IsCanceled; an override can do either.
		/// </summary>
		protected virtual void NumericalEngine_CalculationStepProgress(object sender, CalculationStepProgressEventArgs e)
        {
			OnProcessUpdated();
		}

		protected virtual void NumericalEngine_CalculationStarted(object sender, EventArgs e)
        {
			OnProcessStarted();
		}

		/// <summary>
		/// Raises ProcessFinished before unsubscribing, so subscribers run while the adapter is
		/// still attached; engine events after this no longer reach the adapter.
		/// </summary>
		protected virtual void NumericalEngine_CalculationFinished(object sender, EventArgs e)
        {
			OnProcessFinished();
			DisposeEvents();
		}

		/// <summary>
		/// The step and scenario handlers do nothing in the base class and take effect only when a
		/// derived class overrides them.
		/// </summary>
		protected virtual void NumericalEngine_CalculationStepStarted(object sender, EventArgs e)
		{
		}

		protected virtual void NumericalEngine_CalculationStepFinished(object sender, EventArgs e)
		{
		}

		protected virtual void NumericalEngine_ScenarioCalculationStarted(object sender, EventArgs e)
		{
		}

		protected virtual void NumericalEngine_ScenarioCalculationFinished(object sender, EventArgs e)
		{
		}

		public event ExceptionEventHandler ProcessFailed;
		public event EventHandler ProcessUpdated;
		public event EventHandler ProcessFinished;
		public event EventHandler ProcessStarted;
	
		public bool AllowCancel
        {
			get
            {
                return true;
            }
		}


		public int ProgressValue
        {
			get
            {
                return m_progressValue;
            }

			set
            {
                m_progressValue = value;
            }
		}

		public string ProgressDescription
		{
			get
            {
                return m_progressDescription;
            }

			set
            {
                m_progressDescription = value;
            }
		}

		/// <summary>
		/// Has the event-handler signature, so it can be attached directly to a cancel event;
		/// sender and e are ignored.
		/// </summary>
		public void CancelProcess(object sender, EventArgs e)
		{
			IsCanceled = true;
		}

		public abstract string Name { get; }

		public abstract string Label { get; }

		protected virtual void InitializeEvents()
        {
			NumericalEngine.CalculationStarted += new EventHandler(NumericalEngine_CalculationStarted);
			NumericalEngine.CalculationFinished += new EventHandler(NumericalEngine_CalculationFinished);
			NumericalEngine.CalculationStepStarted += new EventHandler(NumericalEngine_CalculationStepStarted);
			NumericalEngine.CalculationStepProgress += new CalculationStepProgressEventHandler(NumericalEngine_CalculationStepProgress);
			NumericalEngine.CalculationStepFinished += new EventHandler(NumericalEngine_CalculationStepFinished);
			NumericalEngine.ScenarioCalculationStarted += new EventHandler(NumericalEngine_ScenarioCalculationStarted);
			NumericalEngine.ScenarioCalculationFinished += new EventHandler(NumericalEngine_ScenarioCalculationFinished);
		}

		/// <summary>
		/// Removing a freshly created delegate works because delegates compare equal when they
		/// point to the same method on the same object. Each handler here must match the method it
		/// was added with in InitializeEvents.
		/// </summary>
		protected virtual void DisposeEvents()
		{
			NumericalEngine.CalculationStarted -= new EventHandler(NumericalEngine_CalculationStarted);
			NumericalEngine.CalculationFinished -= new EventHandler(NumericalEngine_CalculationFinished);
			NumericalEngine.CalculationStepStarted -= new EventHandler(NumericalEngine_CalculationStepStarted);
			NumericalEngine.CalculationStepProgress -= new CalculationStepProgressEventHandler(NumericalEngine_CalculationStepProgress);
			NumericalEngine.CalculationStepFinished -= new EventHandler(NumericalEngine_CalculationStepFinished);
			NumericalEngine.ScenarioCalculationStarted -= new EventHandler(NumericalEngine_ScenarioCalculationStarted);
			NumericalEngine.ScenarioCalculationFinished -= new EventHandler(NumericalEngine_ScenarioCalculationFinished);
		}

		/// <summary>
		/// Checks for subscribers first, since raising an event that has none throws
		/// NullReferenceException.
		/// </summary>
		protected void OnProcessUpdated()
		{
			if (ProcessUpdated != null)
				ProcessUpdated(this, EventArgs.Empty);
		}
		
		protected INumericalEngine NumericalEngine
		{
			get {return m_numericalEngine;}
		}
		
		/// <summary>
		/// Set by CancelProcess and never cleared in this class; it is protected, so derived
		/// classes can read and reset it.
		/// </summary>
		protected bool IsCanceled
		{
			get {return m_isCanceled;}
			set {m_isCanceled = value;}
		}

		private void OnProcessStarted()
		{
			if (ProcessStarted != null)
				ProcessStarted(this, EventArgs.Empty);
		}
		
		private void OnProcessFinished()
		{
			if (ProcessFinished != null)
				ProcessFinished(this, EventArgs.Empty);
		}
		
		private void OnProcessFailed()
		{
			if (ProcessFailed != null)
				ProcessFailed(this, null);
		}

		private int SimulationDuration
		{
			get {return m_simulationDuration;}
			set {m_simulationDuration = value;}
		}

		private int SimulationStartTime
		{
			get {return m_simulationStartTime;}
			set {m_simulationStartTime = value;}
		}
	}
}
