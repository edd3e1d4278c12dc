/*
 * Supplies the animation options editor model for storm sewer scenarios and adapts it to the
 * numerical engine that is active for a scenario. For the active scenario it reads the
 * HmiActiveSubNumericalEngine value from the IxsalioProductEngine calculation options and compares
 * it with the type ID of GVFPressureEngine. Both the increment list and the project-opened handler
 * branch on that test. Result managers and result data connections are resolved through the active
 * engine name for the requested scenario. All lookups except the handler's go through the
 * application model's current project, and only the increment list tests that project for null.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Calculations.StormSewer.Domain;

namespace Syrofen.Ixsalio.EditorModel.Scenarios
{
    /// <summary>
    /// Storm Sewer Product
    /// </summary>
    public class StormSewerProductScenarioAnimationOptionsEditorModel
        : ScenarioAnimationOptionsEditorModel
    {
        #region Constructors

        /// <summary>
        /// Stores the application model after the base constructor has run; every override below
        /// reaches the current project, its scenarios and its engines only through it.
        /// </summary>
        public StormSewerProductScenarioAnimationOptionsEditorModel(
            IDomainApplicationModel appModel,
            string astringName,
            IObjectListManager amanager,
            NumericPresentationManager anpm,
            IProjectEventChannel projecteventchannel,
            IScenarioEventChannel scenarioeventchannel)
            : base(astringName, amanager, anpm, projecteventchannel, scenarioeventchannel)
        {
            this.ApplicationModel = appModel;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Builds the increment choices offered for animation, returning an empty list when no
        /// project is open. When the sub engine selected in the IxsalioProductEngine options
        /// matches the GVFPressureEngine type ID, it returns three entries that pair localized text
        /// with GravityPressureEPSIncrements values; for any other engine it returns the base class
        /// list.
        /// </summary>
        protected override ArrayList InitializeCustomIncrementListImpl()
        {
            ArrayList returnList = new ArrayList();

            if (this.ApplicationModel.ProjectManager.CurrentProject == null)
            {
                return new ArrayList();
            }

            // The active scenario's calculation options record for IxsalioProductEngine holds the
            // selected sub engine.
            Int32 scenarioID = ((Syrofen.Framework.Application.IDomainProject)(object)this.ApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (Syrofen.Domain.IScenario)(object)(((Syrofen.Framework.Application.IDomainProject)(object)this.ApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager).Element(scenarioID);
            string productEngineName = "IxsalioProductEngine";

            // Row key used to read the options field below for this scenario.
            Int32 calcOptionsID = scenario.CalculationOptionsID(productEngineName);

            Syrofen.Domain.ICalculationOptionsManager ixsalioProductEngineOptionsManager =
                ((Syrofen.Framework.Application.IDomainProject)(object)this.ApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.CalculationOptionsManager(productEngineName);
            Syrofen.Support.Support.IField ixsalioNumericalEngineField = ixsalioProductEngineOptionsManager.CalculationOptionsField(
                "HmiActiveSubNumericalEngine");
            // The stored value is an engine type ID, which is compared against the ID registered
            // for GVFPressureEngine in the data set type.
            Int32 activeNumericalEngineID = (int)ixsalioNumericalEngineField.GetValue(calcOptionsID);

            Int32 gvfPressureEngineID = (((Syrofen.Framework.Application.IDomainProject)(object)this.ApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainDataSetType().NumericalEngineType(
                "GVFPressureEngine")).Id;

            if (activeNumericalEngineID == gvfPressureEngineID)
            {
                returnList.Add(new Syrofen.Support.Support.DictionaryEntryEx(
                                    Syrofen.Support.Support.TextManager.Current["HydraulicReportingIncrements", new string[0]], GravityPressureEPSIncrements.HydraulicReportingIncrements, default(Syrofen.Support.Support.DictionaryEntryExStringType)));

                returnList.Add(new Syrofen.Support.Support.DictionaryEntryEx(
                                    Syrofen.Support.Support.TextManager.Current["HydrologicIncrements", new string[0]], GravityPressureEPSIncrements.HydrologicIncrements, default(Syrofen.Support.Support.DictionaryEntryExStringType)));

                returnList.Add(new Syrofen.Support.Support.DictionaryEntryEx(
                                    Syrofen.Support.Support.TextManager.Current["AllPressureIncrements", new string[0]], GravityPressureEPSIncrements.AllPressureIncrements, default(Syrofen.Support.Support.DictionaryEntryExStringType)));
            }
            else
            {
                return base.InitializeCustomIncrementListImpl();
            }

            return returnList;
        }

        /// <summary>
        /// The result manager is taken from the scenario with the given ID and keyed by the name of
        /// the engine active for that scenario, not by a fixed engine.
        /// </summary>
        protected override IResultManager GetResultManager(Int32 scenarioID)
        {
            String activeNumericalEngineName = this.GetActiveNumericalEngineName(scenarioID);

            IScenario scenario = (Syrofen.Domain.IScenario)(object)(((Syrofen.Framework.Application.IDomainProject)(object)this.ApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager).Element(scenarioID);

            return scenario.ResultManager(activeNumericalEngineName);
        }

        /// <summary>
        /// Delegates to ActiveEngineLibrary with the current project's data set; both result
        /// lookups share this name.
        /// </summary>
        private String GetActiveNumericalEngineName(Int32 scenarioID)
        {
            return ActiveEngineLibrary.GetActiveNumericalEngineName(((Syrofen.Framework.Application.IDomainProject)(object)this.ApplicationModel.ProjectManager.CurrentProject).DomainDataSet, scenarioID);
        }

        /// <summary>
        /// Returns the result data connection of the numerical engine named as active for the
        /// scenario; the connection comes from the engine object in the data set.
        /// </summary>
        protected override IResultDataConnection GetResultDataConnection(Int32 scenarioID)
        {
            String activeNumericalEngineName = this.GetActiveNumericalEngineName(scenarioID);

            IScenario scenario = (Syrofen.Domain.IScenario)(object)(((Syrofen.Framework.Application.IDomainProject)(object)this.ApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager).Element(scenarioID);

            INumericalEngine engine = ((Syrofen.Framework.Application.IDomainProject)(object)this.ApplicationModel.ProjectManager.CurrentProject).DomainDataSet.NumericalEngine(activeNumericalEngineName);

            return engine.ResultDataConnection;
        }

        #endregion // Protected Methods

        #region Private Properties

        /// <summary>
        /// Set once in the constructor and read by every override to reach the current project.
        /// </summary>
        private IDomainApplicationModel ApplicationModel { get; set; }

        #endregion // Private Properties

        #region Handlers

        /// <summary>
        /// Events for a project that is not its manager's current project are ignored and never
        /// reach the base handler.
        /// </summary>
        protected override void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            if (apea.Project != apea.Project.ProjectManager.CurrentProject)
            {
                return;
            }

            Int32 scenarioID = ((IDomainProject)apea.Project).DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)((IDomainProject)apea.Project).DomainDataSet.ScenarioManager.Element(scenarioID);
            string productEngineName = "IxsalioProductEngine";

            Int32 calcOptionsID = scenario.CalculationOptionsID(productEngineName);

            Syrofen.Domain.ICalculationOptionsManager ixsalioProductEngineOptionsManager =
                ((Syrofen.Framework.Application.IDomainProject)(object)apea.Project).DomainDataSet.ScenarioManager.CalculationOptionsManager(productEngineName);
            Syrofen.Support.Support.IField ixsalioNumericalEngineField = ixsalioProductEngineOptionsManager.CalculationOptionsField(
                "HmiActiveSubNumericalEngine");
            Int32 activeNumericalEngineID = (int)ixsalioNumericalEngineField.GetValue(calcOptionsID);

            Int32 gvfPressureEngineID = (((Syrofen.Framework.Application.IDomainProject)(object)apea.Project).DomainDataSet.DomainDataSetType().NumericalEngineType(
                "GVFPressureEngine")).Id;

            // When GVF is active, the GVF engine's result connection is cast to
            // GravityPressureResultDataConnectionBase and its flag is set before the base handler
            // runs.
            if (activeNumericalEngineID == gvfPressureEngineID)
            {
                // If we're using the GVF engine, we want the reporting time steps.
                ((Syrofen.Calculations.StormSewer.Domain.GravityPressureResultDataConnectionBase)((Syrofen.Framework.Application.IDomainProject)(object)apea.Project).DomainDataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection).UseReportingHydraulicTimeSteps = true;
            }

            // Reached for every open of the current project, whichever engine is active.
            base.ProjectEventChannel_ProjectOpened(aobject, apea);
        }

        #endregion // Handlers
    }
}
