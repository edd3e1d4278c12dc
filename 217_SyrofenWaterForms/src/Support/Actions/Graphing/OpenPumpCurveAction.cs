/*
 * Opens a curve plot for one pump chosen by element ID, after checking in order that the pump is
 * active, has a pump definition, and that the definition's type is supported. The user then picks
 * curve options in a chooser dialog. Those choices and a progress form feed the editor form model
 * factory, which builds the plot model. The plot opens in a modeless window only when the pump has
 * results in the active scenario and the model has a head or efficiency series. Otherwise a
 * warning is shown.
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
    /// Action returning true or false, tied to the pump curve feature tracking mark.
    /// </summary>
    public class OpenPumpCurveAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
    {
        #region Constructors

        public OpenPumpCurveAction(IQueryApplicationState queryApplicationState, int elementID)
            : base("OpenPumpCurveAction", queryApplicationState)
        {
            ElementID = elementID;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Element ID in the standard pump element manager. It is used for every field read, for
        /// the label in warnings, and as the modeless form key and Tag.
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
                return FeatureTrackingGUIDs.PumpCurve;
            }
        }

        #endregion

        #region Abstract Methods
        /// <summary>
        /// Returns false for a missing definition, an unsupported definition type or a cancelled
        /// chooser. Every other path returns true, including those that only show a warning.
        /// </summary>
        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();

            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            // Both casts throw InvalidCastException unless the application model is a
            // GraphicalApplicationModel whose factory is a WaterEditorFormModelFactory.
            WaterEditorFormModelFactory waterEditorFormModelFactory = (WaterEditorFormModelFactory)(((GraphicalApplicationModel)applicationModel).EditorFormModelFactory);

            IDomainElementManager domainElementManager = domainProject.DomainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
            IField hmiActiveTopologyIsActiveField = domainElementManager.DomainElementField(ModelingDateSetConstants.FieldName.HMIActiveTopologyIsActive, ModelingDateSetConstants.AlternativeType.HMIActiveTopology);

            // This unboxing cast needs the field to hold a boxed bool. A null value or any other
            // type throws instead of taking the else branch.
            if ((bool)hmiActiveTopologyIsActiveField.GetValue(ElementID)) //continue
            {
                IField pumpDefinitionIDField = domainElementManager.DomainElementField(Pump.Field_PumpDefinitionID, StandardAlternativeName.Physical);
                object pumpDefinitionID = pumpDefinitionIDField.GetValue(ElementID);

                //make sure pump has definition
                if (pumpDefinitionID == null || pumpDefinitionID == DBNull.Value)
                {
                    string pumpLabel = domainElementManager.Element(ElementID).Label;
                    MessageBoxLibrary.ShowWarning(TextManager.Current["NoAssignedPumpDefinition", pumpLabel], applicationModel.Description.Label);
                    return false;
                }

                //make sure this pump def type is allowed
                var pumpDefinitionElementManager = domainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
                IField pumpDefinitionTypeField = pumpDefinitionElementManager.SupportElementField("PumpDefinitionType");
                // The definition ID read from the pump is the key into the pump definition support
                // manager, so it must be a boxed int here.
                var value = (int)pumpDefinitionTypeField.GetValue((int)pumpDefinitionID);
                // Any definition type whose enum value is greater than PumpStation's is rejected.
                // Types up to and including PumpStation go on.
                if (value > ((int)PumpDefinitionTypeEnum.PumpStation))
                {
                    // type not supported
                    string pumpLabel = domainElementManager.Element(ElementID).Label;
                    MessageBoxLibrary.ShowWarning(TextManager.Current["UnsupportedPumpType", pumpLabel], applicationModel.Description.Label);
                    return false;
                }

                //Get pumpcurve options
                PumpCurveChooserForm pumpCurveChooserForm = new PumpCurveChooserForm(domainProject.DomainDataSet, domainProject.NumericPresentationManager);

                // Any result other than OK, such as Cancel or closing the dialog, ends the action
                // with false and builds no plot model.
                if (pumpCurveChooserForm.ShowDialog(applicationModel.UserInterface.OwnerWindow as IWin32Window) != DialogResult.OK)
                {
                    return false;
                }

                var progressIndicator = new ProgressIndicatorForm(true, applicationModel.UserInterface.OwnerWindow);
                // The chooser's selected curve, time mode and selected times pass straight to the
                // factory, so the form must have been shown and accepted first.
                PumpCurvePlotViewerFormModelBase pumpCurvePlotViewerFormModel = waterEditorFormModelFactory.NewPumpCurvePlotViewerFormModel(ElementID, applicationModel, pumpCurveChooserForm.SelectedPumpCurve, pumpCurveChooserForm.TimeMode, pumpCurveChooserForm.SelectedTimes, progressIndicator);

                // Results are checked only for the scenario that is active when the action runs.
                bool hasResults = pumpCurvePlotViewerFormModel.PumpHasResults(ElementID, domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);


                // Both a result and at least one plotted series, head or efficiency, are needed.
                // Either one missing falls through to the same warning as an inactive pump.
                if (hasResults && (pumpCurvePlotViewerFormModel.CurvePlotGraphModel.HasCurvePlotGraphSeriesModel || pumpCurvePlotViewerFormModel.CurvePlotGraphModel.HasEfficiencyCurvePlotGraphSeriesModel))
                {
                    //create and open plot viewer form
                    ModelessFormRegistry.Current.ShowForm(
                        domainProject,
                        ElementID,
                        typeof(CurvePlotViewerForm),
                        () =>
                        {
                            // The factory delegate wraps the model already built above and tags
                            // the form with the element ID.
                            var curvePlotViewer = new CurvePlotViewerForm(pumpCurvePlotViewerFormModel);
                            curvePlotViewer.Tag = ElementID;
                            return curvePlotViewer;
                        },
                        applicationModel.UserInterface.OwnerWindow);

                }
                else
                {
                    MessageBoxLibrary.ShowWarning(TextManager.Current["PumpCurveNoResultsNoPumpDefinition"], applicationModel.Description.Label);
                }
            }
            else
            {
                // An inactive pump gets the same message text as a pump without results, so the
                // two cases look alike to the user.
                MessageBoxLibrary.ShowWarning(TextManager.Current["PumpCurveNoResultsNoPumpDefinition"], applicationModel.Description.Label);
            }

            return true;
        }
        #endregion
    }
}
