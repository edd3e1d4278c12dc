/*
 * Holds the settings and events shared by the numerical engines derived from it: flags that steer
 * validation and hydrology, batch mode, the owner window and notification hooks, and the unit
 * system. Subclasses supply validation and the hydrology-hydraulics runner through abstract
 * methods. The protected handlers raise validation failure and cancellation again as this engine's
 * own events. NewCalculationOptions resolves a scenario's calculation options through the data
 * set's scenario manager.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Manager;

using Manager = Syrofen.Framework.Manager;

using Syrofen.Support.Support;
using Syrofen.LicensingFacade;
using Syrofen.Support.Units;

namespace Syrofen.CivilStorm.Calculations
{
    /// <summary>
    /// This is the base Numerical Engine for CivilStorm
    /// </summary>
    public abstract class CSDNumericalEngineBase : NumericalEngineBase, IValidatingNumericalEngine
    {
        #region Events
        public event EventHandler ValidationFailed;

        public event EventHandler CalculationCancelled;
        #endregion Events

        #region Fields
        /// <summary>
        /// The hydrology-only and override flags both start false; this class only stores them and
        /// never reads them.
        /// </summary>
        bool m_boolComputeHydrologyOnly = false;
        bool m_boolComputeHydrologyOverride = false;
        bool m_boolIsBatchMode = false;
        /// <summary>
        /// This stays null until UserNotifications is first read, which then supplies a
        /// NullUserNotificationManager.
        /// </summary>
        IUserNotificationManager m_managerUserNotifications = null;
        IDictionary m_dictionaryNumericFormatterMap = null;
        object m_objectOwnerWindow = null;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Passes the Numerical Engine's type name to the Base class
        /// </summary>
        public CSDNumericalEngineBase(IDomainDataSet domainDataSet, string numericalEngineTypeName)
            : base(domainDataSet, numericalEngineTypeName)
        {
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Property ValidateData
        /// </summary>
        public bool ValidateData
        {
            get
            {
                return validateData;
            }
            set
            {
                validateData = value;
            }
        }
        /// <summary>
        /// Defaults to true, so validation is requested unless a caller turns it off.
        /// </summary>
        bool validateData = true;

        /// <summary>
        /// Property ComputeHydrology
        /// </summary>
        public bool ComputeHydrology
        {
            get { return m_boolComputeHydrology; }
            set { m_boolComputeHydrology = value; }
        }
        /// <summary>
        /// Hydrology computation is also on by default; this flag is separate from
        /// ComputeHydrologyOnly and ComputeHydrologyOverride.
        /// </summary>
        bool m_boolComputeHydrology = true;

        /// <summary>
        /// Property ComputeHydrologyOnly
        /// </summary>
        public bool ComputeHydrologyOnly
        {
            get { return m_boolComputeHydrologyOnly; }
            set { m_boolComputeHydrologyOnly = value; }
        }

        /// <summary>
        /// Property ComputeHydrologyOverride
        /// </summary>
        public bool ComputeHydrologyOverride
        {
            get { return m_boolComputeHydrologyOverride; }
            set { m_boolComputeHydrologyOverride = value; }
        }

        /// <summary>
        /// Property UserNotifications
        /// </summary>
        public IUserNotificationManager UserNotifications
        {
            get
            {
                // A null-object manager is created lazily, so the getter never returns null, even
                // after the setter has been given null.
                if (m_managerUserNotifications == null)
                {
                    m_managerUserNotifications = new NullUserNotificationManager();
                }

                return m_managerUserNotifications;
            }
            set { m_managerUserNotifications = value; }
        }

        /// <summary>
        /// Maps a calculation option to a numeric formatter
        /// </summary>
        public IDictionary NumericFormatterMap
        {
            get { return m_dictionaryNumericFormatterMap; }
            set { m_dictionaryNumericFormatterMap = value; }
        }

        /// <summary>
        /// Gets or sets the window owner.
        /// </summary>
        public object OwnerWindow
        {
            get { return m_objectOwnerWindow; }
            set { m_objectOwnerWindow = value; }
        }

        /// <summary>
        /// Gets or sets whether the run is a batch run or not.
        /// </summary>
        public bool IsBatchMode
        {
            get { return m_boolIsBatchMode; }
            set { m_boolIsBatchMode = value; }
        }

        public UnitSystem UnitSystem
        {
            // Write-only: the public UnitSystem value is translated into the conversion manager's
            // index, which is read back through UnitSystemIndex.
            set
            {
                // Only UnitSystem.Si maps to the SI index; any other value becomes US customary.
                m_UnitSystem = value == UnitSystem.Si
                                   ? UnitConversionManager.UnitSystemIndex.Si
                                   : UnitConversionManager.UnitSystemIndex.UsCustomary;
            }
        }
        /// <summary>
        /// Stays US customary until the UnitSystem setter is called.
        /// </summary>
        private UnitConversionManager.UnitSystemIndex m_UnitSystem = UnitConversionManager.UnitSystemIndex.UsCustomary;

        public UnitConversionManager.UnitSystemIndex UnitSystemIndex
        {
            get { return m_UnitSystem; }
        }

        /// <summary>
        /// This auto-property has no initial value here, so it holds the enum's zero value until it
        /// is assigned.
        /// </summary>
        public UnitConversionManager.UnitIndex SWMMReportingFlowUnit { get; set; }
        #endregion Properties

        #region Protected Support Methods
        protected void CSDNumericalEngine_ValidationFailed(object sender, EventArgs e)
        {
            if (ValidationFailed != null)
            {
                // The event is raised with this engine as sender and empty args, so handlers never
                // see the incoming sender or arguments.
                ValidationFailed(this, EventArgs.Empty);
            }
        }

        protected void CSDNumericalEngine_CalculationCancelled(object sender, EventArgs e)
        {
            if (CalculationCancelled != null)
            {
                // Unlike the validation handler, cancellation passes on the incoming sender and
                // arguments unchanged.
                CalculationCancelled(sender, e);
            }
        }
        #endregion Protected Support Methods

        #region Protected Abstract Methods
        /// <summary>
        /// Subclasses supply scenario validation; there is no base implementation.
        /// </summary>
        public abstract void Validate(ModelingElementCollection scenarios);

        /// <summary>
        /// Subclasses create the runner and receive the hydrology flag as an argument.
        /// </summary>
        protected abstract IHydrologyHydraulicsRunner NewDrainageMasterCalculator(bool computeHydrology);
        #endregion Protected Abstract Methods

        #region Protected Methods
        /// <summary>
        /// Despite the name, this looks up the scenario's existing options record under the
        /// "IxsalioProductEngine" key rather than building a new one.
        /// </summary>
        protected ICalculationOptions NewCalculationOptions(int scenarioID)
        {
            var scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            // The scenario stores an options ID per engine key, and the same key selects the
            // options manager that resolves that ID.
            var parentParentDataSetCalcOptionsID = scenario.CalculationOptionsID("IxsalioProductEngine");
            var calculationOption = (ICalculationOptions)DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").Element(parentParentDataSetCalcOptionsID);

            return calculationOption;
        }
        #endregion Protected Methods
    }
}
