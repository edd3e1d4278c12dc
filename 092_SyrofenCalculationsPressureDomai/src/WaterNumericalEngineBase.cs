using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.SCADA.Domain.Application.Import;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Scada.ScadaReader;

using Syrofen.Calculations.Pressure;

using Syrofen.LicensingFacade;
using HmPressureA = Syrofen.Calculations.Pressure;
using HmPressureEN = Syrofen.Calculations.Pressure.NumericalEngine;

namespace Syrofen.Calculations.Pressure.Domain
{
    /// <summary>
    ///   Argument type for the WaterNumericalEngine.EngineLoadStepStarted event.
    /// </summary>
    public delegate void EngineLoadStepStartedEventHandler(Object sender, EngineLoadStepStartedEventArgs e);

    public sealed class EngineLoadStepStartedEventArgs : EventArgs
    {
        #region Private Member Variables

        private string m_description;

        private bool m_cancel;

        #endregion

        #region Construction/Intialization
        /// <summary>
        /// Initialize an instance of this class.
        /// </summary>
        /// <param name="description">
        /// Description of the load task that is being started. The description may be
        /// displayed to the user externally (for example: by the GUI) or recorded in
        /// an engine log (if enabled.)
        /// </param>
        public EngineLoadStepStartedEventArgs(string description)
        {
            // Cancel starts false, so a load continues unless some handler sets it.
            m_description = description;
            m_cancel = false;
        }
        #endregion

        #region Public Member Access

        /// <summary>
        ///   Gets a description of the load task that is being started.
        /// </summary>
        public string Description
        {
            get
            {
                return m_description;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the load operation 
        /// should be canceled. Setting this property to <c>true</c> will 
        /// cause the load operation to be aborted.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return m_cancel;
            }
            // Every handler receives the same instance, so the value written last is the one that
            // is used.
            set
            {
                m_cancel = value;
            }
        }
        #endregion
    }

    /// <summary>
    ///   Argument type for the WaterNumericalEngine.EngineLoadProgress event.
    /// </summary>
    public delegate void EngineLoadProgressEventHandler(Object sender, EngineLoadProgressEventArgs e);

    public sealed class EngineLoadProgressEventArgs : EventArgs
    {
        #region Private Member Variables

        private int m_progress;

        #endregion

        #region Construction/Intialization
        /// <summary>
        /// Initialize an instance of this class.
        /// </summary>
        /// <param name="progress">
        /// Integer progress amount.
        /// </param>
        public EngineLoadProgressEventArgs(int progress)
        {
            m_progress = progress;
        }
        #endregion

        #region Public Member Access
        /// <summary>
        /// Gets load progress amount.
        /// </summary>
        public int Progress
        {
            get
            {
                return m_progress;
            }
        }
        #endregion
    }

    /// <summary>
    /// Base class for water numerical engines.
    /// </summary>
    public abstract class WaterNumericalEngineBase : NumericalEngineBase, ILicensedWaterNumericalEngine, IEngineLoadFeedback
    {
        #region Public Events
        
        /// <summary>
        /// All events are raised only through the On* methods, and each checks for subscribers
        /// first, so raising an event with no subscribers is a no-op.
        /// </summary>
        public event EventHandler EngineLoadStarted;

        public event EngineLoadStepStartedEventHandler EngineLoadStepStarted;

        public event EngineLoadProgressEventHandler EngineLoadProgress;

        public event EventHandler EngineLoadFinished;

        public event EventHandler EngineSimulationStarted;

        public event EventHandler EngineSimulationFinished;

        public event EventHandler EngineResultsPersistStarted;

        public event EventHandler EngineResultsPersistFinished;

        #endregion

        #region Protected Member Variables
        protected int m_simulationDuration;

        protected int m_simulationStartTime;

        protected int m_numberOfFireFlowNodes;

        protected int m_numberOfFlushingEvents;

        protected int m_calculationType;

        protected Guid m_computeFeatureID;

        protected Guid WaterObjectsComputeId
        {
            get { return m_computeFeatureID; }
        }
        #endregion
        #region Private Protected Variables
        private protected License m_ApplicationLicense = null;

        private protected ILicenseProvider m_licenseProvider;

        private protected string m_licenseKey;

        /// <summary>
        /// Stays 0 until SetEngineGlobalUserOptions is called.
        /// </summary>
        private protected int m_parallelFireFlowCalculations = 0;
        #endregion

        #region Private Variables
        private protected Syrofen.SCADA.Domain.Application.Import.ISCADAImportActionObserver m_actionObserver;

        private int m_featureInstanceID;

        #endregion

        #region Constructors
        /// <summary>
        /// Initialize an instance of this class.
        /// </summary>
        /// <param name="domainDataSet">
        /// The domain data set containing the network element for which this class 
        /// will perform demand multiplier extrapolations.
        /// </param>
        /// <param name="numericalEngineTypeName">
        /// Name of the numerical engine.
        /// </param>
        public WaterNumericalEngineBase(IDomainDataSet domainDataSet, string numericalEngineTypeName) : base(domainDataSet, numericalEngineTypeName)
        {
        }
        #endregion
        #region Public Methods
        public abstract void Validate(ModelingElementCollection scenarios);

        public abstract IPressureEngine Load(IScenario scenario);

        public abstract IPressureEngine LoadForScheduler(IScenario scenario, HmIDCollection decisionPumpIDs, IEngineUseNotificationCallBack engineUseNotificationCallBack);

        #endregion

        #region Public Methods of IEngineLoadFeedback
        /// <summary>
        /// Returns true when a handler asked to cancel the load step. Returns false when there are
        /// no subscribers, so the load goes on.
        /// </summary>
        public bool OnEngineLoadStepStarted(string description)
        {
            //Check to prevent the following code from throwing when this function
            //is called before an instance of an event handler is set.
            if (EngineLoadStepStarted != null)
            {
                // One argument object is shared by all subscribers, and Cancel is read only after
                // every handler has run.
                EngineLoadStepStartedEventArgs e = new EngineLoadStepStartedEventArgs(description);
                EngineLoadStepStarted(this, e);

                //Return the cancel value.
                return e.Cancel;
            }

            return false;
        }
        public void OnEngineLoadProgress(int progress)
        {
            //Check to prevent the following code from throwing when this function
            //is called before an instance of an event handler is set.
            if (EngineLoadProgress != null)
            {
                // The progress value is passed through unchanged. Its range is whatever the caller
                // supplies.
                EngineLoadProgress(this, new EngineLoadProgressEventArgs(progress));
            }
        }
        public int SimulationDuration
        {
            get { return m_simulationDuration; }
        }

        public int SimulationStartTime
        {
            get { return m_simulationStartTime; }
        }

        public int NumberOfFireFlowNodes
        {
            get { return m_numberOfFireFlowNodes; }
        }

        public int NumberOfFlushingEvents
        {
            get { return m_numberOfFlushingEvents; }
        }

        public int CalculationType
        {
            get { return m_calculationType; }
        }
        /// <summary>
        /// licenseProvider must not be null. The active license is fetched once here, so a later
        /// change in the provider is seen only after this method is called again.
        /// </summary>
        public void SetLicensingInfo(Syrofen.LicensingFacade.ILicenseProvider licenseProvider)
        { 
        
            m_licenseProvider = licenseProvider;
            m_ApplicationLicense = licenseProvider.GetActiveLicense();
        }

        /// <summary>
        /// Replaces only the license. Any provider already stored is kept.
        /// </summary>
        public void SetLicensingInfo(License license)
        {
            m_ApplicationLicense = license;
        }


        public void SetLicenseKey(string licenseKey)
        {
            m_licenseKey = licenseKey;        
        }

        /// <summary>
        /// Returns true only when all of these hold: the license is non-null, its product ID is in
        /// the list below, and analysis is enabled. The product must not be 1225, and the size must
        /// be unlimited or at least pipeCount. Example: SizeEnabled 500 accepts 500 pipes and
        /// rejects 501.
        /// </summary>
        public bool ValidateLicensingInfo(License license, int pipeCount)
        {
            if (license != null)
            {
                int[] harvesterProductIDs = { 1248, 1249, 1225 };
                if ((Array.IndexOf(harvesterProductIDs, license.Product.ID) > -1)
                  && (license.IsAnalysisEnabledMessage(false)))
                {
                    // This ID passes the list check above but is always rejected here.
                    if (license.Product.ID == 1225)
                    {
                        return false;
                    }

                    // UnlimitedSize is tested first, so any pipe count passes when the size is
                    // unlimited.
                    if ((license.SizeEnabled == Syrofen.LicensingFacade.ProductRelease.UnlimitedSize) ||
                        (license.SizeEnabled >= pipeCount))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            
            // Reached for a null license, a product not in the list, or analysis not enabled.
            return false;
        }

        /// <summary>
        /// Only stores the value. Its effect depends on the engines that read
        /// m_parallelFireFlowCalculations.
        /// </summary>
        public void SetEngineGlobalUserOptions(int parallelFireFlowCalculations)
        {
            m_parallelFireFlowCalculations = parallelFireFlowCalculations;
        }

        public void SetSCADAImportActionObserver(ISCADAImportActionObserver actionObserver)
        { 
          m_actionObserver = actionObserver; 
        }
        #endregion

        #region Public Abstract Methods
        public abstract IPressureEngine LoadForSystemHeadCurve(IScenario scenario, int pumpId);
        #endregion

        #region Firing of Events
        /// <summary>
        /// These helpers let subclasses raise the load, simulation and persist events in order.
        /// Each passes EventArgs.Empty and is a no-op without subscribers.
        /// </summary>
        protected void OnEngineLoadStarted()
        {
            if (EngineLoadStarted != null)
            {
                EngineLoadStarted(this, System.EventArgs.Empty);
            }
        }

        protected void OnEngineLoadFinished()
        {
            if (EngineLoadFinished != null)
            {
                EngineLoadFinished(this, System.EventArgs.Empty);
            }
        }

        protected void OnEngineSimulationStarted()
        {
			if (EngineSimulationStarted != null) {
				EngineSimulationStarted(this, System.EventArgs.Empty);
			}
        }

        protected void OnEngineSimulationFinished()
        {
            if (EngineSimulationFinished != null)
            {
                EngineSimulationFinished(this, System.EventArgs.Empty);
            }
        }

        protected void OnEngineResultsPersistStarted()
        {
            if (EngineResultsPersistStarted != null)
            {
                EngineResultsPersistStarted(this, System.EventArgs.Empty);
            }
        }

        protected void OnEngineResultsPersistFinished()
        {
            if (EngineResultsPersistFinished != null)
            {
                EngineResultsPersistFinished(this, System.EventArgs.Empty);
            }
        }
        #endregion
    }
}
