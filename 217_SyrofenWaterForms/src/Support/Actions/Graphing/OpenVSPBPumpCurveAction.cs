/*
 * Opens a curve plot for a variable speed pump battery chosen by element ID. It follows the same
 * steps as the standard pump action: check the active flag, check for an assigned definition, ask
 * for curve options, build the plot model, then show the plot or a warning. It differs in reading
 * both the active flag and the definition from the variable speed pump battery element manager. It
 * also does no definition type check before the chooser appears.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.Forms.Components.Curves;
using System;
using System.Windows.Forms;

namespace Syrofen.Water.Forms.Support.Actions.Graphing
{
    /// <summary>
    /// Action returning true or false, tied to the VSPB pump curve feature tracking mark.
    /// </summary>
    public class OpenVSPBPumpCurveAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
    {
        #region Constructors

        public OpenVSPBPumpCurveAction(IQueryApplicationState queryApplicationState, int elementID)
            : base("OpenVSPBPumpCurveAction", queryApplicationState)
        {
            ElementID = elementID;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Element ID of a variable speed pump battery. It keys the field reads, the warning label
        /// and the modeless form registration.
        /// </summary>
        private int ElementID
        {
            get;
            set;
        }

        protected override Guid FeatureTrackingMark
        {
            get
            {
                return FeatureTrackingGUIDs.VSPBPumpCurve;
            }
        }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Returns false only for a missing definition or a cancelled chooser. Warning paths and a
        /// shown plot return true.
        /// </summary>
        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // Marks the VSPB GUID directly. This is the same value the FeatureTrackingMark
            // property returns.
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.VSPBPumpCurve);

            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();

            // These casts throw unless the application model is a GraphicalApplicationModel
            // holding a WaterEditorFormModelFactory.
            WaterEditorFormModelFactory waterEditorFormModelFactory = (WaterEditorFormModelFactory)(((GraphicalApplicationModel)applicationModel).EditorFormModelFactory);

            // The variable speed pump battery manager is used for both the active flag and the definition lookup,
            // so ElementID must be a variable speed pump battery.
            IDomainElementManager domainElementManager = domainProject.DomainDataSet.DomainElementManager((int)DomainElementType.VariableSpeedPumpBatteryElementManager);
            IField hmiActiveTopologyIsActiveField = domainElementManager.DomainElementField(ModelingDateSetConstants.FieldName.HMIActiveTopologyIsActive, ModelingDateSetConstants.AlternativeType.HMIActiveTopology);

            // Unboxing to bool requires a stored bool value. Null or DBNull throws rather than
            // reaching the warning branch.
            if ((bool)hmiActiveTopologyIsActiveField.GetValue(ElementID)) //continue
            {
                // Reads the VSPB definition field by its string name in the Physical alternative.
                // Null or DBNull means no definition is assigned.
                IField pumpDefinitionIDField = domainElementManager.DomainElementField("Physical_VspbDefinition", StandardAlternativeName.Physical);
                object pumpDefinitionID = pumpDefinitionIDField.GetValue(ElementID);

                //make sure pump has definition
                if (pumpDefinitionID == null || pumpDefinitionID == DBNull.Value)
                {
                    string pumpLabel = domainElementManager.Element(ElementID).Label;
                    MessageBoxLibrary.ShowWarning(TextManager.Current["NoAssignedPumpDefinition", pumpLabel], applicationModel.Description.Label);
                    return false;
                }

                //Get pumpcurve options
                PumpCurveChooserForm pumpCurveChooserForm = new PumpCurveChooserForm(domainProject.DomainDataSet, domainProject.NumericPresentationManager);

                // Anything but OK stops the action with false before any plot model is built.
                if (pumpCurveChooserForm.ShowDialog(applicationModel.UserInterface.OwnerWindow as IWin32Window) != DialogResult.OK)
                {
                    return false;
                }

                var progressIndicator = new ProgressIndicatorForm(true, applicationModel.UserInterface.OwnerWindow);
                // The same factory method as for standard pumps receives the battery's element ID
                // and the chooser's curve, time mode and times.
                PumpCurvePlotViewerFormModelBase pumpCurvePlotViewerFormModel = waterEditorFormModelFactory.NewPumpCurvePlotViewerFormModel(ElementID, applicationModel, pumpCurveChooserForm.SelectedPumpCurve, pumpCurveChooserForm.TimeMode, pumpCurveChooserForm.SelectedTimes, progressIndicator);

                // Only the scenario active at this moment is checked for results.
                bool hasResults = pumpCurvePlotViewerFormModel.PumpHasResults(ElementID, domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);


                // Needs results and at least one head or efficiency series. Otherwise the shared
                // no-results warning appears.
                if (hasResults && (pumpCurvePlotViewerFormModel.CurvePlotGraphModel.HasCurvePlotGraphSeriesModel || pumpCurvePlotViewerFormModel.CurvePlotGraphModel.HasEfficiencyCurvePlotGraphSeriesModel))
                {
                    //create and open plot viewer form
                    ModelessFormRegistry.Current.ShowForm(
                        domainProject,
                        ElementID,
                        typeof(CurvePlotViewerForm),
                        () => { var f = new CurvePlotViewerForm(pumpCurvePlotViewerFormModel); f.Tag = ElementID; return f; }, 
                        applicationModel.UserInterface.OwnerWindow);
                }
                else
                {
                    MessageBoxLibrary.ShowWarning(TextManager.Current["PumpCurveNoResultsNoPumpDefinition"], applicationModel.Description.Label);
                }
            }
            else
            {
                // An inactive battery shows the same text as the no-results case.
                MessageBoxLibrary.ShowWarning(TextManager.Current["PumpCurveNoResultsNoPumpDefinition"], applicationModel.Description.Label);
            }

            return true;
        }

        #endregion
    }
}
