/*
 * Holds the settings for a scenario-creation wizard: the element managers for alternatives, rows
 * to create, storm event profiles, return periods, durations and climate change, plus solver and
 * time-step values. The constructor fills defaults and then clears the change flags that its own
 * assignments raised. Setters for the storm event group, the profile library and the climate
 * change switch raise a matching Changed flag only on a real change. Nothing in the class clears
 * those flags afterwards. LoadAvailableReturnPeriodsAndDurations reloads the return period and
 * duration lists only when their settings changed or a different IDF collection is passed in.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
    public class ScenarioWizard
    {
        private int m_stormEventGroupID;
        private string m_stormEventProfileLibrary;
        private IIDFCollectionFieldListManager m_idfCollection;

        private bool m_considerClimateChange;

        public ScenarioWizard(IDomainDataSet domainDataSet, NumericPresentationManager npm)
        {
            AlternativeTypes = new AlternativeTypeElementManager(domainDataSet);
            ScenarioCreator = new ScenarioCreatorElementManager();
            StormEventProfileManager = new StormEventProfileElementManager();

            StormEventGroupType = 6;
            StormEventDepthType = 1;

            Solver = 903456527;
            CalculationTimeStep = 1.5;
            OutputIncrement = 3.0;
            SimulationDurationMultiplier = 2.0;
            RoutingTimeStep = 5.0;

            ReturnEventManager = new ReturnPeriodElementManager();
            DurationManager = new DurationElementManager(npm);
            ClimateChangeManager = new ClimateChangeElementManager();

            // Default to empty
            ProfileLibrary = Guid.Empty.ToString();

            SpecifyMinimumTimeInterval = false;
            MinimumTimeInterval = 60;
            // These flags are reset after ProfileLibrary is assigned. Moving these lines above
            // that assignment would leave StormEventLibraryChanged true on a new wizard.
            StormEventGroupChanged = false;
            StormEventLibraryChanged = false;

            SolverCompatibility = 100;
        }

        /// <summary>
        /// The != comparison on the interface is a reference comparison. The first call with a
        /// non-null collection always loads, because m_idfCollection starts null, while a first
        /// call with null loads only if a manager reports SettingsChanged. The collection is stored
        /// before Load runs, so IDFCollection already returns it if either Load throws.
        /// </summary>
        public void LoadAvailableReturnPeriodsAndDurations(IIDFCollectionFieldListManager idfCollection)
        {
            if (ReturnEventManager.SettingsChanged || DurationManager.SettingsChanged || idfCollection != IDFCollection)
            {
                m_idfCollection = idfCollection;
                ReturnEventManager.Load(idfCollection);
                DurationManager.Load(idfCollection);
            }
        }

        /// <summary>
        /// Delete all existing 
        /// </summary>
        public bool DeleteAllExisting { get; set; }

        /// <summary>
        /// All the scenario alternatives in the project
        /// </summary>
        public AlternativeTypeElementManager AlternativeTypes { get; private set; }

        /// <summary>
        /// All the scenario alternatives that needs to be created.
        /// </summary>
        public ScenarioCreatorElementManager ScenarioCreator { get; private set; }

        public int ScenarioOrganizationType { get; set; }
        
        public int StormEventGroupType { get; set; }
        public int StormEventDepthType { get; set; }

        public int Solver { get; set; }
        public double CalculationTimeStep { get; set; }
        public double RoutingTimeStep { get; set; }
        public double OutputIncrement { get; set; }
        public double SimulationDurationMultiplier { get; set; }

        /// <summary>
        /// All available storm event profiles and the ones that we will update or create
        /// </summary>
        public StormEventProfileElementManager StormEventProfileManager { get; private set; }

        public int StormEventGroupID
        {
            get
            {
                return m_stormEventGroupID;
            }
            set
            {
                // Assigning the current ID again leaves StormEventGroupChanged untouched. Only a
                // different value sets it, and it stays true until a caller assigns false.
                if(m_stormEventGroupID != value)
                {
                    m_stormEventGroupID = value;
                    StormEventGroupChanged = true;
                }
            }
        }

        public ReturnPeriodElementManager ReturnEventManager { get; private set; }
        public DurationElementManager DurationManager { get; private set; }
        public bool ConsiderClimateChange
        {
            get { return m_considerClimateChange; }
            set
            {
                // Same pattern as StormEventGroupID. ConsiderClimateChangeChanged starts false
                // because the constructor never assigns it.
                if ( m_considerClimateChange != value )
                {
                    m_considerClimateChange = value;
                    ConsiderClimateChangeChanged = true;
                }
            }
        }
        public ClimateChangeElementManager ClimateChangeManager { get; private set; }

        public bool ConsiderClimateChangeChanged { get; set; }
        public bool StormEventGroupChanged  { get; set; }
        public bool StormEventLibraryChanged { get; set; }

        public IIDFCollectionFieldListManager IDFCollection 
        { 
            get { return m_idfCollection; }
        }

        public string ProfileLibrary
        {
            get
            {
                return m_stormEventProfileLibrary;
            }
            set
            {
                // The comparison uses the raw value before null or empty is replaced. Assigning
                // null or "" while holding the empty-GUID string therefore still counts as a
                // change and sets StormEventLibraryChanged.
                if (m_stormEventProfileLibrary != value)
                {
                    m_stormEventProfileLibrary = value;
                    if (string.IsNullOrEmpty(m_stormEventProfileLibrary))
                    {
                        m_stormEventProfileLibrary = Guid.Empty.ToString();
                    }
                    StormEventLibraryChanged = true;
                }
            }
        }

        public bool UseBentleyTransitionEquation {get; set;}
        public bool SpecifyMinimumTimeInterval { get; set; }
        public double MinimumTimeInterval { get; set; }
        public int SolverCompatibility { get; set; }
        public double InletTransitionDepth { get; set; }
    }

    /// <summary>
    /// Carries only a storm event group ID. Its constructor sets nothing, so StormEventGroupID
    /// starts at 0.
    /// </summary>
    public class ScenarioWizardAutoFillElement
    {
        #region Constructors
        public ScenarioWizardAutoFillElement()
        { }
        #endregion
        #region Public Properties
        public int StormEventGroupID { get; set; }
        #endregion
    }
}
