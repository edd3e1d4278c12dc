/*
 * Solves non-prismatic gutters once a storm sewer scenario compute has finished. ComputeImpl calls
 * AfterComputeGutterSolve, which first checks whether any gutter link has sections. If one does,
 * it picks a flow generator and a time-step count based on the type of the scenario's result
 * connection, then runs NonPrismaticGutterEngine into the scenario's gutter result file.
 * AllowCompute can block the run with a warning depending on the product and license.
 * SetScenarioStatus marks the scenario as a success without looking at how the solve went.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.Hydraulics;
using Syrofen.Calculations.StormSewer.Hydraulics.Gutters;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations
{
    public class GutterSolveAfterComputeAction : ComputeStormSewerScenarioActionBase
    {
        /// <summary>
        /// License product ID checked in AllowCompute; when the active license of a
        /// FlowMasterReviewer product has this ID, the compute is refused.
        /// </summary>
        private const int SudaProductId = 1243;

        /// <summary>
        /// Passes a fixed action name to the base action along with the caller's state, scenario,
        /// message handler and batch flag.
        /// </summary>
        public GutterSolveAfterComputeAction(IQueryApplicationState applicationState, int activeScenarioID,
            IMessageHandler messageHeandler, bool isBatchRun, IQueryComputeApplicationState queryComputeApplicationState)
            : base("GuttersNonPrismaticComputeAction", applicationState, activeScenarioID, messageHeandler, isBatchRun, queryComputeApplicationState)
        {
        }

        /// <summary>
        /// Loads each gutter link through a GutterEngineDataFactory bound to ActiveScenarioID and
        /// returns true at the first one with one or more sections, so later gutters are not
        /// loaded; returns false when there are no gutter links or none has sections.
        /// </summary>
        protected bool HasCountOfNonPristmaticGutters(IQueryApplicationState queryApplicationState)
        {
            IDomainProject cp = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IDomainElementManager gutterElementManager = cp.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager);

            var gutterFactory = new GutterEngineDataFactory(cp.DomainDataSet, ActiveScenarioID);
            var gutterIDs = cp.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager).ElementIDs();

            var sectionGutterIDs = new System.Collections.Generic.Dictionary<int, GutterData>(gutterIDs.Count);
            foreach (var gutterID in gutterIDs)
            {
                var engineGutter = gutterFactory.GutterLoader.GetElement(gutterID);
                if (engineGutter.Sections.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the scenario ID from the data set's scenario manager rather than the
        /// ActiveScenarioID passed to the constructor, then hands the gutter work to
        /// AfterComputeGutterSolve.
        /// </summary>
        protected override void ComputeImpl(IQueryApplicationState queryApplicationState)
        {
            int ID = queryApplicationState.QueryCurrentProject<IDomainProject>().DomainDataSet.ScenarioManager.ActiveScenarioID;

            ResultDataConnectionBase results = GetResultDataConnection(queryApplicationState, ID);

            AfterComputeGutterSolve(queryApplicationState);
        }
        
        /// <summary>
        /// Returns null when the scenario's active engine is "GVFPressureEngine"; otherwise returns
        /// that engine's ResultDataConnection, and the cast throws InvalidCastException if the
        /// connection is not a ResultDataConnectionBase.
        /// </summary>
        protected ResultDataConnectionBase GetResultDataConnection(IQueryApplicationState queryApplicationState, int scenarioID)
        {
            string engineName = ActiveEngineLibrary.GetActiveNumericalEngineName(queryApplicationState.QueryCurrentProject<IDomainProject>().DomainDataSet, scenarioID);

            if (engineName == "GVFPressureEngine")
            {
                return null;
            }

            IDomainDataSet dataSet = queryApplicationState.QueryCurrentProject<IDomainProject>().DomainDataSet;
            IScenario activeScenario = (IScenario) dataSet.ScenarioManager.Element(scenarioID);
            INumericalEngine engine = queryApplicationState.QueryCurrentProject<IDomainProject>().DomainDataSet.NumericalEngine(engineName);
            return (ResultDataConnectionBase) engine.ResultDataConnection;
        }

        /// <summary>
        /// Empty override, so this action does no work on completion.
        /// </summary>
        protected override void ComputeCompleted(IQueryApplicationState queryApplicationState)
        {
        }

        protected void AfterComputeGutterSolve(IQueryApplicationState queryApplicationState)
        {
            //Check to see if any gutters were computed.  If so, compute the inflows here
            IDomainProject cp = queryApplicationState.QueryCurrentProject<IDomainProject>();


            // When no gutter has sections, no gutter engine runs and the gutter result file is
            // left untouched.
            if (HasCountOfNonPristmaticGutters(queryApplicationState))
            {
                //Read results
                String gutterfile = GravityResultDataConnectionBase.GutterResultFileName(cp.DomainDataSet, cp.DomainDataSet.ScenarioManager.ActiveScenarioID);

                //CSD engine...
                //Get time steps, and generate flow data for gutter resutls
                ResultDataConnectionBase results = GetResultDataConnection(queryApplicationState, cp.DomainDataSet.ScenarioManager.ActiveScenarioID); //have to do this again, since we're on a new thread
                // Defaults used when the result connection is not a CSD connection, including the
                // null returned for "GVFPressureEngine", since a null reference never matches the
                // type test below.
                IGutterFlowGenerator flowGenerator = new Syrofen.Calculations.Melrevik.MelrevikGutterFlowDataGenerator(cp.DomainDataSet, cp.DomainDataSet.ScenarioManager.ActiveScenarioID);
                int timesteps = 1;
                
                // Default is one time step using the Melrevik flow generator; only a CSD result
                // connection replaces both, with the step count taken from that engine's time-step
                // array length.
                if( results is Syrofen.CivilStorm.Calculations.CSDResultDataConnectionBase )    //CSD is the only hydrologic engine.   If that's the case, generate time step results
                {                                                                               //Currently, CS only uses time steps for gutters.
                    // The step count is the length of the engine's time-step array; for example,
                    // 25 reported times give timesteps = 25, so the gutter engine computes 25
                    // steps instead of the default 1.
                    timesteps = results.TimeStepsInSeconds(cp.DomainDataSet.ScenarioManager.ActiveScenarioID).Length; //How many timeseries are there
                    flowGenerator = new GutterFlowDataGenerator(cp.DomainDataSet, cp.DomainDataSet.ScenarioManager.ActiveScenarioID);
                }

                // The gutter engine gets whichever generator was chosen above, so Melrevik flows
                // are used unless a CSD connection was found.
                var engine = new NonPrismaticGutterEngine(cp.DomainDataSet,flowGenerator);
                // Results are written to the gutter result file named for the active scenario,
                // with timesteps steps.
                engine.ComputeScenario(cp.DomainDataSet.ScenarioManager.ActiveScenarioID, gutterfile, timesteps);

             }

        }
        
        /// <summary>
        /// Asks the same question as HasCountOfNonPristmaticGutters through a field query instead
        /// of loading each gutter. It selects gutter IDs whose GutterSectionCollectionCount, read
        /// in the scenario's HmiDataSetGeometry alternative, is greater than 0, and returns true if
        /// any match.
        /// </summary>
        protected bool QueryNonPristmaticGutters(IQueryApplicationState queryApplicationState)
        {
            IDomainProject cp = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IDomainElementManager gutterElementManager = cp.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager);

            // The alternative ID makes the count field read values from the active scenario's
            // geometry data rather than another alternative.
            int dataset = ((IScenario) cp.DomainDataSet.ScenarioManager.Element(ActiveScenarioID)).AlternativeID("HmiDataSetGeometry");

            IField countField = gutterElementManager.DomainElementField("GutterSectionCollectionCount", "HmiDataSetGeometry");

            FilterContextCollection costFilters = new FilterContextCollection(1);
            FilterContext context = new FilterContext(countField, ComparisonOperator.GreaterThan, 0, dataset);
            costFilters.Add(context);

            // An empty sort collection is passed because only the count of matching IDs matters.
            bool HasNonZeroGutterCost = gutterElementManager.SelectElementIDs(new SortContextCollection(), costFilters).Count > 0;

            return HasNonZeroGutterCost;

        }

        /// <summary>
        /// Returns false and shows a warning when the product cannot run this solver. Washington
        /// products are always refused. FlowMasterReviewer is refused only when its active license
        /// product ID equals SudaProductId. Every other product is allowed.
        /// </summary>
        protected override bool AllowCompute(IDomainProject project)
        {
            IDomainElementManager nodeManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager);
            int nodeCount = nodeManager.Count;

            IScenario activeScenario = project.DomainDataSet.ScenarioManager.Element(ActiveScenarioID) as IScenario;

            IDomainApplicationModel appModel = (IDomainApplicationModel)project.ProjectManager.ApplicationModel;
            Syrofen.Framework.Application.DefaultLicensedFeatureModel licenseFeatureModel = (Syrofen.Framework.Application.DefaultLicensedFeatureModel)appModel.LicensedFeatureSet;
            // Sets the key for the exceeded-license message on the shared licensed feature model
            // before any product check, so it is set even when the compute is refused.
            licenseFeatureModel.ExceedLicenseKey = "ExceededNumberOfInletsInLicense";

            IUserNotification queryConsistencyFailNotification = null;

            // The application's product value is cast to HmiProductBeta so the switch can match on
            // it.
            HmiProductBeta productId = (HmiProductBeta)appModel.Description.HmiProduct;
            
            switch (productId)
            {
                case HmiProductBeta.Washington:
                    queryConsistencyFailNotification = new CalculationUserNotification(2, NotificationLevel.FatalError,
                        "NumericalSolverNotSupported", "PreCalculationSource", project.DomainDataSet.ScenarioManager.ActiveScenarioID,string.Empty,project.DomainDataSet.ScenarioManager.ActiveScenarioID,appModel.Description.LabelShort );
                    break;
                case HmiProductBeta.FlowMasterReviewer:
                    Syrofen.LicensingFacade.License flowMasterReviewerLicense = appModel.LicensedFeatureSet.GetActiveLicense();

                    if (flowMasterReviewerLicense.Product.ID == SudaProductId)
                    {
                        queryConsistencyFailNotification = new CalculationUserNotification(2, NotificationLevel.FatalError,
                        "SUDANumericalSolverNotSupported", "PreCalculationSource", project.DomainDataSet.ScenarioManager.ActiveScenarioID, string.Empty, project.DomainDataSet.ScenarioManager.ActiveScenarioID);
                    }
                    break;
            }

            if (queryConsistencyFailNotification != null)
            {
                // The message text is looked up by the notification's MessageKey, with the
                // product's short label as the format argument, and the full product label is used
                // as the caption.
                MessageBoxLibrary.ShowWarning(TextManager.Current[queryConsistencyFailNotification.MessageKey, appModel.Description.LabelShort], appModel.Description.Label);
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Sets the status to Success with false as the last argument, whatever the gutter solve
        /// did.
        /// </summary>
        protected override void SetScenarioStatus(IQueryApplicationState queryApplicationState, int scenarioID)
        {
            SetScenarioStatus(queryApplicationState, scenarioID, ScenarioComputeStatus.Success,false);
        }
        
        protected override Guid SolverFeatureTrackingGUID
        {
            get 
            {
                // Feature-tracking ID reported for this solver.
                return FeatureTrackingGUIDs.EngineGVFRat;
            }
        }

        protected override void FeatureTrackCalculationOptions(IDomainProject project)
        {
        }


        /// <summary>
        /// Returns the base class's tracking data unchanged.
        /// </summary>
        protected override System.Collections.Generic.IDictionary<string, string> GetSolverFeatureTrackingUserData(IDomainProject project)
        {
            System.Collections.Generic.IDictionary<string, string> sFTData = base.GetSolverFeatureTrackingUserData(project);
            return sFTData;
        }
    }
}
