/*
 * Runs the SWMM engine for one scenario by supplying the hooks of the storm sewer compute base
 * class. AllowCompute refuses products and license product IDs this solver does not support,
 * showing a warning built from a notification's message key. ComputeImpl points the engine at the
 * application files directory, passes it the active license and runs it on the active scenario
 * alone. Afterwards the scenario's status is stamped from the engine's run-completed result and a
 * calculation summary may be opened. Feature tracking receives the analysis duration in hours,
 * taken either from start and end date-times or from a duration field.
 */
using System;
using Syrofen.CivilStorm.Calculations;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Framework.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataExchange.DesignSync;
using System.Collections.Generic;
using Syrofen.Framework;
using LicensingFacade = Syrofen.LicensingFacade;
using System.Globalization;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations
{
	public class SWMMComputeAction : ComputeStormSewerScenarioActionBase
	{
		/// <summary>
		/// License product IDs for which the Melrevik product refuses this solver; matched by
		/// Array.IndexOf against the active license's product ID.
		/// </summary>
		private static readonly int[] SudaUnsupportedProductIds = new int[] { 1243, 1246, 2515, 2641, 2697, 2758 };

		public SWMMComputeAction(IQueryApplicationState queryApplicationState, int scenarioID, IMessageHandler messageHandler, bool isBatchRun)
			: base("SWMMComputeAction",queryApplicationState, scenarioID, messageHandler,isBatchRun, null)
		{
		}

		protected override bool AllowCompute(IDomainProject project)
		{
			// The exceed-license message key is set on every call, before any product check, so it
			// is set even when compute is then refused.
			IDomainApplicationModel applicationModel = (IDomainApplicationModel)project.ProjectManager.ApplicationModel;
			((DefaultLicensedFeatureModel)applicationModel.LicensedFeatureSet).ExceedLicenseKey = "ExceededNumberOfLinksInLicense";
			IUserNotification notification = null;

			// Products not listed leave notification null and are allowed. CulvertMaster, Press
			// and Hec22 are always refused; Melrevik is refused only for the listed license
			// products.
			switch ((HmiProductBeta)applicationModel.Description.HmiProduct)
			{
				case HmiProductBeta.CulvertMaster:
				case HmiProductBeta.Press:
				case HmiProductBeta.Hec22:
					notification = new CalculationUserNotification(2, NotificationLevel.Error,
																	"NumericalSolverNotSupported", "PreCalculationSource", project.DomainDataSet.ScenarioManager.ActiveScenarioID,
																	string.Empty, project.DomainDataSet.ScenarioManager.ActiveScenarioID, applicationModel.Description.LabelShort);
                    break;
                case HmiProductBeta.Melrevik:
                    LicensingFacade.License license = applicationModel.LicensedFeatureSet.GetActiveLicense();
                    LicensingFacade.ProductId product = (LicensingFacade.ProductId)(license.Product.ID);
                    // The product ID is cast back to int so it can be compared with the int array.
                    if (Array.IndexOf(SudaUnsupportedProductIds, (int)product) >= 0)
                    {
                        notification = new CalculationUserNotification(2, NotificationLevel.Error,
                                                                        "SUDANumericalSolverNotSupported", "PreCalculationSource",
                                                                        project.DomainDataSet.ScenarioManager.ActiveScenarioID, string.Empty, project.DomainDataSet.ScenarioManager.ActiveScenarioID);
                    }
                    break;

			}

			if (notification != null)
			{
				// Only the notification's MessageKey reaches the user, formatted with the
				// product's short label. The notification itself is never added to the manager,
				// and returning false refuses compute.
				MessageBoxLibrary.ShowWarning(TextManager.Current[notification.MessageKey, applicationModel.Description.LabelShort],
					applicationModel.Description.Label);
				return false;
			}

			return true;
		}

		protected override void ComputeImpl(IQueryApplicationState queryApplicationState)
		{
			IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
			IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

			INumericalEngine numericalEngine = project.DomainDataSet.NumericalEngine("SwmmEngine");
			// Engine files are resolved from the application directory. Licensing info is taken
			// from the active license at each compute.
			numericalEngine.NumericalEnginePath = applicationModel.Description.AppFilesDirectory;
			((ILicensedNumericalEngine)numericalEngine).SetLicensingInfo(applicationModel.LicensedFeatureSet.GetActiveLicense());

			// A fresh collection holds only the active scenario, so Run computes that one
			// scenario.
			ModelingElementCollection scenarios = new ModelingElementCollection();
			scenarios.Add(project.DomainDataSet.ScenarioManager.Element(ActiveScenarioID));
			numericalEngine.Run(scenarios);
		}

		protected override void FeatureTrackCalculationOptions(IDomainProject project)
		{
			// Duration is tracked here; the pressure friction method goes through an inherited
			// helper.
			FeatureTrackDurationField(project, project.ProjectManager.ApplicationModel as IDomainApplicationModel);
			FeatureTrackPressureFrictionMethod(project);
		}

		protected override void SetScenarioStatus(IQueryApplicationState queryApplicationState, int scenarioID)
		{
			MultiFileDomainProjectBase project = queryApplicationState.QueryCurrentProject<MultiFileDomainProjectBase>();
			// The run-completed time is read from the SwmmEngine result field for the active
			// scenario; any value that is not a DateTime leaves the status untouched.
			IField completeTimeField = project.DomainDataSet.ScenarioManager.ResultField("HmiScenarioResultRecord_RunCompleted", "SwmmEngine");

			object value = completeTimeField.GetValue(ActiveScenarioID);
			if (value is DateTime)
			{
				project.ComputeStatusIndicator.SetScenarioStatus(ActiveScenarioID, (DateTime)value);
			}
			// WasModified is cleared in either case.
			project.ComputeStatusIndicator.WasModified = false;
		}

		protected override void ComputeCompleted(IQueryApplicationState queryApplicationState)
		{
            // Nothing opens in unit tests or batch runs. Interactively, the summary opens only if
            // the user's CalculationSummary option is on.
            if (!TestUnitPermission.IsTestUnitRunning() && !this.IsBatchRun)
            {
                IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

                if ((applicationModel.UserOptions.CalculationSummary == true))
                {
                    applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenSWMMCalculationSummaryAction(ActiveScenarioID).Execute();
                }
            }
		}

        protected override IDictionary<string, string> GetSolverFeatureTrackingUserData(IDomainProject project)
        {
            IDictionary<string, string> dict = base.GetSolverFeatureTrackingUserData(project);
            // Formatted with invariant culture, so 6.5 hours is always sent as "6.5" whatever the
            // local decimal separator.
            dict.Add("Duration in hours", GetCalculationDurationInHours(project).ToString(System.Globalization.CultureInfo.InvariantCulture));

            return dict;
        }

        protected override Guid SolverFeatureTrackingGUID
        {
            get { return FeatureTrackingGUIDs.EngineSWMM; }
        }

        private int AllowComputeLimit(Framework.Application.IDomainProject project)
        {
            // Sums node, link and channel element counts, adding pond outlet structures for
            // PondPack and Melrevik; for example, 50 nodes, 49 links, 3 channels and 2 outlets
            // give 104.
            IDomainElementManager elementManagerNodes = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager);
            IDomainElementManager elementManagerPipes = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager);
            IDomainElementManager elementManagerReaches = project.DomainDataSet.DomainElementManager((int)DomainElementType.ChannelElementManager);
            int countLimit = elementManagerNodes.Count + elementManagerPipes.Count + elementManagerReaches.Count;

            if (project.ProjectManager.ApplicationModel.Description.HmiProduct
                        == (int)HmiProductBeta.PondPack ||
                    project.ProjectManager.ApplicationModel.Description.HmiProduct
                    == (int)HmiProductBeta.Melrevik)
            {
                IDomainElementManager elementManagerOrifices = project.DomainDataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager);
                countLimit = countLimit + elementManagerOrifices.Count;
            }

            return countLimit;
        }

        private double GetCalculationDurationInHours(IDomainProject project)
        {
            // The calculation options record and its manager are both looked up by the data set's
            // main numerical engine type name.
            IScenario scenario = project.DomainDataSet.ScenarioManager.Element(ActiveScenarioID) as IScenario;
            int calculationOptionsID = scenario.CalculationOptionsID(
                project.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            ICalculationOptionsManager calcOptionsMgr = project.DomainDataSet.ScenarioManager.CalculationOptionsManager(
                project.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            IField durationTypeField = calcOptionsMgr.CalculationOptionsField("DurationType");

            double duration = 0;

            // For an end date/time duration, calendar parts come from the date fields and clock
            // parts from the time fields; seconds are kept and smaller units dropped. Example:
            // start at 22:00 on one day and end at 04:00 the next gives 6 hours.
            if ((int)durationTypeField.GetValue(calculationOptionsID) == (int)DurationTypeEnum.EndDateEndTime)
            {
                IField endTimeField = calcOptionsMgr.CalculationOptionsField("SwmmCalcOptionsType_AnalysisEndTime");
                IField endDateField = calcOptionsMgr.CalculationOptionsField("SwmmCalcOptionsType_AnalysisEndDate");
                // These casts require the fields to hold DateTime values; a null or any other type
                // throws.
                DateTime endTime = (DateTime)endTimeField.GetValue(calculationOptionsID);
                DateTime endDate = (DateTime)endDateField.GetValue(calculationOptionsID);
                DateTime endDateTime = new DateTime(endDate.Year, endDate.Month, endDate.Day, endTime.Hour, endTime.Minute, endTime.Second);
                IField baseField = calcOptionsMgr.CalculationOptionsField("BaseDate");
                IField startTimeField = calcOptionsMgr.CalculationOptionsField("AnalysisStartTime");
                DateTime startDate = (DateTime)baseField.GetValue(calculationOptionsID);
                DateTime startTime = (DateTime)startTimeField.GetValue(calculationOptionsID);
                DateTime startDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, startTime.Second);
                duration = endDateTime.Subtract(startDateTime).TotalHours;
            }
            else
            {
                // Any other duration type defers to the two-argument overload with the
                // EpsType_Duration field.
                duration = GetCalculationDurationInHours(project.DomainDataSet, "EpsType_Duration");
            }

            return duration;
        }

        private void FeatureTrackDurationField(IDomainProject project, IDomainApplicationModel applicationModel)
        {
            // Unit tests skip duration tracking entirely.
            if (TestUnitPermission.IsTestUnitRunning())
            {
                return;
            }

            double duration = GetCalculationDurationInHours(project);

            FeatureTrackingLibrary.GetDurationFeatureTrackingGUID(duration, (HmiProductBeta)applicationModel.Description.HmiProduct);
       }
    }
}
