/*
 * Runs a storm-sewer hydrology and hydraulics calculation by building a solver engine adapter that
 * fits the modeling element, then loading and running it. After the run, the adapter's LID output
 * manager is kept on the engine for later reads. NewEngineAdapter picks a pond-route, culvert,
 * weir or general storm-sewer adapter. Each adapter gets the same license manager, which is built
 * the first time it is needed. The kept LID output manager stays until ResetLIDOutputManager or
 * Dispose clears it.
 */
using System;
using Syrofen.Calculations.HandH;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Calculations.HandH.Support;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Calculations.SWMM5;
using Syrofen.Domain;
using INumericalEngineInput = Syrofen.Calculations.Support.INumericalEngineInput;

namespace Syrofen.Calculations.HydrologyHydraulics.Domain
{
    public class PpkDynamicNumericalEngine : HHNumericalEngine, IStormSewerHHNumericalEngine
    {
        #region Member Variables
        /// <summary>
        /// Cache behind the LicenseManager property; it stays null until that property is first
        /// read.
        /// </summary>
        private IStormSewerLicenseManager m_licenseManager;
        #endregion

        #region Constructors
        public PpkDynamicNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineTypeName)
            : base(domainDataSet, numericalEngineTypeName)
        {
        }
        #endregion

        #region Public Functions
        public void ResetLIDOutputManager()
        {
            LIDOutputManager = null;
        }
        #endregion

        #region Public Properties
        public ILIDOutputManager LIDOutputManager { get; private set; }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// The adapter is closed and disposed in the finally block even if Load or Run throws. In
        /// that case LIDOutputManager is not updated and keeps its earlier value.
        /// </summary>
        protected override void RunCalculation(INumericalEngineInput engineInput, IModelingElement element)
        {
            OnEngineLoadStarted();

            IHHSolverEngineAdapter engineAdapter = NewEngineAdapter(engineInput, element);

            // The tick count is taken before Load and passed to Run as the start time.
            long startTicks = DateTime.Now.Ticks;
            try
            {
                engineAdapter.Load(false);
                engineAdapter.Run(startTicks);

                // The cast throws InvalidCastException if the adapter does not implement
                // IStormSewerHHSolverEngineAdapter.
                LIDOutputManager = ((IStormSewerHHSolverEngineAdapter)engineAdapter).LIDOutputManager;
            }
            finally
            {
                engineAdapter.Close();
                engineAdapter.Dispose();
            }
        }

        protected override IHHSolverEngineAdapter NewEngineAdapter(INumericalEngineInput engineInput,
            Syrofen.Domain.IModelingElement element)
        {
            // The pond-route check comes first, so pond-route elements are never cast to
            // IHHModelingElement. Any other element that is not an IHHModelingElement makes the
            // casts below throw.
            if (element is IPondRouteHHModelingElement)
            {
                return new PondRouteHHSolverEngineAdapter(DomainDataSet, this, engineInput, element, LicenseManager);
            }

            if (((IHHModelingElement)element).fType == Syrofen.Calculations.HHSolver.Domain.DataType.FRMCULVERT)
            {
                return new ConduitCulvertHHSolverEngineAdapter(DomainDataSet, this, engineInput, element, LicenseManager);
            }

            if (((IHHModelingElement)element).fType == Syrofen.Calculations.HHSolver.Domain.DataType.FRMOTWEIR)
            {
                return new ConduitWeirHHSolverEngineAdapter(DomainDataSet, this, engineInput, element, LicenseManager);
            }

            // Elements of any other fType fall through to the general storm-sewer adapter.
            return new StormSewerHHSolverEngineAdapter(DomainDataSet, this, engineInput, element, LicenseManager);
        }

        protected override IResultDataConnection NewResultDataConnection()
        {
            return new StormSewerHHResultDataConnection(DomainDataSet, this);
        }

        protected override void Dispose(bool disposing)
        {
            // The LID output manager is cleared before the base class disposes.
            ResetLIDOutputManager();

            base.Dispose(disposing);
        }

        protected override bool CheckLicense => false;
        #endregion

        #region Private Properties
        private IStormSewerLicenseManager LicenseManager
        {
            get
            {
                // Built from ApplicationLicense once, then reused for every later adapter this
                // engine creates.
                if (m_licenseManager == null)
                {
                    m_licenseManager = new StormSewerLicenseManager(ApplicationLicense);
                }

                return m_licenseManager;
            }
        }
        #endregion
    }
}
