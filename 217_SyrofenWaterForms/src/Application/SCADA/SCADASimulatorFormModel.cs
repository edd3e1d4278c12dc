using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Domain.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SCADA.Forms;
using Syrofen.SCADA.Forms.Library;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Water.Forms.Support.Actions;

namespace Syrofen.Water.Forms.Application.SCADA
{
    public class SCADASimulatorFormModel : SyrofenFormModel
    {
        #region Constants

        /// <summary>
        /// Compared with the product id in GetIsHammerProduct.
        /// </summary>
        private const int HammerProductId = 1225;

        #endregion

        #region Constructors

        public SCADASimulatorFormModel(IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel) :
            base("SCADASimulatorFormModel", applicationModel)
        {
            ParentFormUIModel = parentFormUIModel;
            // Assigns a static licensing context that every user of ScadaAdapter shares, so the
            // most recently built form model replaces it.
            ScadaAdapter.SCADALicensingContext = new SCADALicensingContext("SCADASimulatorFormModel", applicationModel.Description.DisplayVersion, 0, applicationModel.LicensedFeatureSet, parentFormUIModel);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Alerts open as the SCADA data simulation docking window for the current project; Project
        /// is null when no domain project is open.
        /// </summary>
        public void ShowUserNotifications()
        {
            // show alerts
            DomainApplicationModel.ShowDockingManagerRequestedEventChannel.NotifyShowDockingManagerRequested(Project, DockingManagerType.UserNotifications, 0);
        }

        /// <summary>
        /// Open the Initial Settings importer form.
        /// </summary>
        public void OpenInitialSettingsImport()
        {
            ParentFormUIModel.ExecuteCommand(CommandType.SCADAInitialSettingsImport);
        }

        /// <summary>
        /// Open the Overrides importer form.
        /// </summary>
        public void OpenHistoricalOverridesImport()
        {
            ParentFormUIModel.ExecuteCommand(CommandType.SCADAHistoricalOverridesImport);
        }

        /// <summary>
        /// Opens the SCADA Signals window.
        /// </summary>
        public void OpenSCADASignals()
        {
            ParentFormUIModel.ExecuteCommand(CommandType.ScadaSignal);
        }

        /// <summary>
        /// Opens the SCADA Alerts window.
        /// </summary>
        public void OpenAlerts()
        {
            ParentFormUIModel.ExecuteCommand(CommandType.UserDefinedAlerts);
        }

        /// <summary>
        /// Open SCADA Connect.
        /// </summary>
        public void OpenSCADAConnect()
        {
            ParentFormUIModel.ExecuteCommand(CommandType.SCADAConnect);
        }

        /// <summary>
        /// Open the SCADA element flextable.
        /// </summary>
        public void OpenSCADAElementFlexTable()
        {
            // The 23 is passed through to the flextable command as it stands.
            ParentFormUIModel.ExecuteCommand(CommandType.ElementTable, 23);
        }

        /// <summary>
        /// The tracking mark comes before the action, so it is still recorded if opening fails.
        /// </summary>
        public void OpenOPCPublishing(object ownerWindow)
        {
            ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ScadaResultsPublishing);
            DomainApplicationModel.GetActionFactory<WaterActionFactory>().GetOpenSCADAResultsPublishingAction(ownerWindow).Execute();
        }

        /// <summary>
        /// Open the SCADA Time Browser.
        /// </summary>
        public void ShowTimeBrowser()
        {
            // Same lookup as the Project property; it is null when the current project is not an
            // IDomainProject.
            IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            DomainApplicationModel.ShowDockingManagerRequestedEventChannel.NotifyShowDockingManagerRequested(project, DockingManagerType.TimeStepResouslts, 0);
        }

        /// <summary>
        /// Open the time-stamped log.
        /// </summary>
        public void OpenSCADALog()
        {
            // The usage mark is recorded before the log opens.
            ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ScadaLog);
            EventLogger.Instance.OpenLogInNotePad();
        }

        /// <summary>
        /// Get whether this is a water product.
        /// </summary>
        /// <returns></returns>
        public bool GetIsWaterProduct()
        {
            return SCADAFormsLibrary.GetIsWaterProduct(ApplicationDescription);
        }

        /// <summary>
        /// Compares the numeric product id against the fixed HammerProductId.
        /// </summary>
        public bool GetIsHammerProduct()
        {
            return (int)ApplicationDescription.ProductId == HammerProductId;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Determine whether or not the user should see this option.  If they
        /// shouldn't then we hide it.
        /// </summary>
        /// <returns>True if "Connect" should be visible to the user, otherwise false.</returns>
        public bool GetShouldShowClassicSCADAConnect()
        {
            // With no open project, Connect is hidden and neither the application model nor the
            // project is examined.
            if (DomainApplicationModel.ProjectManager.CurrentProject == null)
            {
                return false;
            }
            
            // Classic Connect needs a water application model that supports it, and then a SCADA
            // project that holds classic SCADA data; failing either check hides it.
            bool showClassic = DomainApplicationModel is IWaterApplicationModel && ((IWaterApplicationModel) DomainApplicationModel).SupportsClassicSCADAConnect;
            if (showClassic)
            {
                IScadaProject scadaProject = DomainApplicationModel.ProjectManager.CurrentProject as IScadaProject;
                // A project that is not an IScadaProject counts as having no classic data.
                showClassic = scadaProject != null && scadaProject.HasClassicSCADAData;
            }

            return showClassic;
        }

        #endregion

        #region Public Properties

        public override string HelpId
        {
            get
            {
                // The help topic changes with the product, water or not.
                if (SCADAFormsLibrary.GetIsWaterProduct(ApplicationDescription))
                {
                    return "80020";
                }
                else
                {
                    return "80019";
                }
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Gets the parent form UI model used when launching forms.
        /// </summary>
        protected IParentFormUIModel ParentFormUIModel { get; private set; }

        /// <summary>
        /// Get the current project.
        /// </summary>
        protected IDomainProject Project
        {
            get
            {
                // Returns null when there is no current project or it is not an IDomainProject.
                return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;

            }
        }

        #endregion
    }
}
