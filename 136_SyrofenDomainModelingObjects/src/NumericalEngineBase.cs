/*
 * Base for numerical engines. Run marks the given scenarios as running, closes and deactivates
 * their results, and passes them to the derived RunImpl; it unmarks them even if RunImpl throws.
 * The result connection is built lazily by the derived NewResultDataConnection, reused afterwards
 * and disposed with the engine. A Hashtable of scenario IDs, changed only under lock(this), lets
 * IsRunning answer during a run. Derived engines report progress through the protected On*
 * methods, which raise an event only when it has subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// NumericalEngine class for all the roles to plug into hydraulic engine wrappers.
	/// </summary>
	public abstract class NumericalEngineBase : INumericalEngine, IDisposable
	{
        #region Fields
        private string numericalEngineTypeName;
        private IDomainDataSet domainDataSet = null;

        private IResultDataConnection resultDataConnection = null;

        /// <summary>
        /// Keys are boxed scenario IDs and every value is true. Only whether a key is present is
        /// ever read, by IsRunning.
        /// </summary>
        private IDictionary scenariosBeingRun = null;
        #endregion

        #region Abstract methods
        /// <summary>
        /// Called by Run after the scenarios are registered and their result files are closed. It
        /// may raise the events through the On* methods below.
        /// </summary>
        protected abstract void RunImpl(ModelingElementCollection scenarios);

        /// <summary>
        /// Called only on the first read of ResultDataConnection. The instance is then cached for
        /// the engine's lifetime.
        /// </summary>
        protected abstract IResultDataConnection NewResultDataConnection();
        #endregion

        #region Events

        public event CalculationStepProgressEventHandler CalculationStepProgress;

        public event EventHandler ScenarioCalculationStarted;
        public event EventHandler CalculationStepFinished;
        public event EventHandler CalculationStepStarted;
        public event EventHandler ScenarioCalculationFinished;
        public event EventHandler CalculationStarted;
        /// <summary>
        /// Run raises none of these events itself. Derived engines raise them through the protected
        /// On* methods.
        /// </summary>
        public event EventHandler CalculationFinished;

        #endregion

        #region INumericalEngine Members
        private string m_stringNumericalEnginePath;
        public string NumericalEnginePath
        {
            get
            {
                return m_stringNumericalEnginePath;
            }
            set
            {
                m_stringNumericalEnginePath = value;
            }
        }

        public IResultDataConnection ResultDataConnection
        {
            get
            {
                // Unless something read the property earlier, the first read happens in
                // CloseResultFiles during Run, and that read creates the connection.
                if (resultDataConnection == null)
                {
                    resultDataConnection = NewResultDataConnection();
                }

                return resultDataConnection;
            }
        }

        public void Run(ModelingElementCollection scenarios)
        {
            // Registration comes before the try, so IsRunning reports true for these IDs while
            // results are closed and RunImpl runs. The finally removes them in every case, so a
            // throwing RunImpl does not leave scenarios marked as running.
            RegisterScenarios(scenarios);

            try
            {
                // Results left from an earlier run are closed and deactivated before RunImpl
                // computes new ones.
                CloseResultFiles(scenarios);

                RunImpl(scenarios);
            }
            finally
            {
                UnRegisterScenarios(scenarios);
            }
        }

        public bool IsRunning(int scenarioID)
        {
            return ScenariosBeingRun.Contains(scenarioID);
        }

        #endregion

        #region Public Properties
        public string NumericalEngineTypeName
        {
            get { return numericalEngineTypeName; }
        }

        #endregion

        #region IDisposable, Dispose pattern
        public void Dispose()
        {
            Dispose( true );
            // Dispose(true) has already done the clean-up, so the finalizer is suppressed and
            // Dispose(false) will not run later.
            GC.SuppressFinalize(this);
        }

        #endregion

		public NumericalEngineBase(IDomainDataSet domainDataSet, string numericalEngineTypeName)
		{
            this.domainDataSet = domainDataSet;
            this.numericalEngineTypeName = numericalEngineTypeName;
		}

		#region Finalize/IDisposable methods
        /// <summary>
        /// Runs only if Dispose was never called. Dispose(false) skips the result connection
        /// because it is a managed object.
        /// </summary>
        ~NumericalEngineBase()
        {
            // do not re-create Dispose clean-up code here
            Dispose(false);
        }
		#endregion

		#region Methods for derived classes
        protected void OnScenarioCalculationStarted(EventArgs e)
        {
            if (ScenarioCalculationStarted != null)
            {
                ScenarioCalculationStarted(this, e);
            }
        }

        protected void OnScenarioCalculationFinished(EventArgs e)
        {
            if (ScenarioCalculationFinished != null)
            {
                ScenarioCalculationFinished(this, e);
            }
        }

        protected void OnCalculationStepStarted(EventArgs e)
        {
            if (CalculationStepStarted != null)
            {
                CalculationStepStarted(this, e);
            }
        }

        protected void OnCalculationStepProgress(CalculationStepProgressEventArgs e)
        {
            if (CalculationStepProgress != null)
            {
                CalculationStepProgress(this, e);
            }
        }

        protected void OnCalculationStepFinished(EventArgs e)
        {
            if (CalculationStepFinished != null)
            {
                CalculationStepFinished(this, e);
            }
        }

        protected void OnCalculationStarted(EventArgs e)
        {
            if (CalculationStarted != null)
            {
                CalculationStarted(this, e);
            }
        }

        protected void OnCalculationFinished(EventArgs e)
        {
            if (CalculationFinished != null)
            {
                CalculationFinished(this, e);
            }
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly or indirectly by a user's code.
        /// Managed and unmanaged resources can be disposed.
        /// If disposing equals false, the method has been called by the runtime from inside the finalizer
        /// and you should not reference other objects.
        /// Only unmanaged resources can be disposed.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose( bool disposing )
        {
            if( disposing )
            {
                // The field is tested instead of the property, so disposing never creates a
                // connection that was never used.
                if (resultDataConnection != null)
                {
                    ResultDataConnection.Dispose();
                }
            }

        }

        protected void CloseResultFiles(ModelingElementCollection scenarios)
        {
            lock (this)
            {
                for (int i = 0; i < scenarios.Count; ++i)
                {
                    int scenarioId = scenarios[i].Id;

                    // Close is called only for an active connection, but every scenario is
                    // deactivated. With NullResultDataConnection, IsActive is false, so only
                    // Deactivate runs.
                    if (ResultDataConnection.IsActive(scenarioId))
                    {
                        ResultDataConnection.Close(scenarioId);
                    }
                    ResultDataConnection.Deactivate(scenarioId);
                }
            }
        }

        protected void RegisterScenarios(ModelingElementCollection scenarios)
        {
            lock (this)
            {
                for (int i = 0; i < scenarios.Count; ++i)
                {
                    // Indexer assignment overwrites, so an ID listed twice or already running
                    // still has one entry.
                    ScenariosBeingRun[scenarios[i].Id] = true;
                }
            }
        }

        protected void UnRegisterScenarios(ModelingElementCollection scenarios)
        {
            lock (this)
            {
                for (int i = 0; i < scenarios.Count; ++i)
                {
                    // Hashtable.Remove ignores keys that are not present, so removing an ID that
                    // was never added does not throw.
                    ScenariosBeingRun.Remove(scenarios[i].Id);
                }
            }
        }

        protected IList<int> ConvertScenariosToScenarioIDs(ModelingElementCollection scenarios)
        {
            // IDs keep the collection's order, and duplicates are kept. For scenarios with Ids 4,
            // 7, 4 the list is [4, 7, 4]; an empty collection gives an empty list.
            IList<int> scenariosToRun = new List<int>(scenarios.Count);

            for (int i = 0; i < scenarios.Count; ++i)
            {
                scenariosToRun.Add(scenarios[i].Id);
            }

            return scenariosToRun;
        }

        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return domainDataSet;
            }
        }

        private IDictionary ScenariosBeingRun
        {
            get
            {
                if (scenariosBeingRun == null)
                {
                    // The table is created on first use, so an engine that is never run or asked
                    // IsRunning allocates none.
                    scenariosBeingRun = new Hashtable();
                }

                return scenariosBeingRun;
            }
        }

        #endregion

        #region Surface Reader Stuffs

        private Syrofen.Support.NumericalMethods.IDTMSurfaceReader m_dtmReader;

        public Syrofen.Support.NumericalMethods.IDTMSurfaceReader DTMSurfaceReader
        {
            get { return m_dtmReader; }
            // The base class only stores the reader here, for callers and derived engines to read
            // back.
            set { m_dtmReader = value; }
        }


        #endregion
    }
}
