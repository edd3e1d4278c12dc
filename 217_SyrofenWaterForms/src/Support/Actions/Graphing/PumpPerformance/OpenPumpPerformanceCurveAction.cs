/*
 * Opens a performance study curve plot for the pump and scenario held by a PerformanceStudy, with
 * no option dialog. It repeats the active, definition and definition type checks used by the pump
 * curve action, keyed by the study's pump ID. The study's ComputeEfficiency flag chooses head only
 * or head plus efficiency. The plot model is built at current time, with no selected times and a
 * progress indicator that shows nothing. The model alone decides whether a form opens. The form is
 * registered under a key built from the pump and scenario pair.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;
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
using Syrofen.Water.Forms.Forms.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Syrofen.Water.Forms.Support.Actions.Graphing.PumpPerformance
{
    /// <summary>
    /// Action whose result is the PerformanceStudy it was given, or null when a check fails.
    /// </summary>
    public class OpenPumpPerformanceCurveAction : FeatureTrackingActionBase<PerformanceStudy, IQueryGraphicalApplicationState>
    {

        public OpenPumpPerformanceCurveAction(IQueryGraphicalApplicationState queryApplicationState, PerformanceStudy performanceStudy)
            : base("OpenPumpPerformanceCurveAction", queryApplicationState)
        {
            PerformanceStudy = performanceStudy;
        }

        #region Properties

        /// <summary>
        /// Supplies the pump ID for all field reads and, with ScenarioID, the form key. It must not
        /// be null when ExecuteImpl runs.
        /// </summary>
        private PerformanceStudy PerformanceStudy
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
        /// Returns null for a missing or unsupported definition. Otherwise it returns the study,
        /// even when only a warning is shown.
        /// </summary>
        protected override PerformanceStudy ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();

            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // Unlike the other curve actions, this one calls IgnoreFeatureTrackingMark and records
            // no mark.
            applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();

            // Throws InvalidCastException unless the model is a GraphicalApplicationModel with a
            // WaterEditorFormModelFactory.
            WaterEditorFormModelFactory waterEditorFormModelFactory = (WaterEditorFormModelFactory)(((GraphicalApplicationModel)applicationModel).EditorFormModelFactory);

            IDomainElementManager domainElementManager = domainProject.DomainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
            IField hmiActiveTopologyIsActiveField = domainElementManager.DomainElementField(ModelingDateSetConstants.FieldName.HMIActiveTopologyIsActive, ModelingDateSetConstants.AlternativeType.HMIActiveTopology);

            // The active flag must be a boxed bool. Null or DBNull throws instead of giving the
            // warning.
            if ((bool)hmiActiveTopologyIsActiveField.GetValue(PerformanceStudy.PumpID)) //continue
            {
                IField pumpDefinitionIDField = domainElementManager.DomainElementField(Pump.Field_PumpDefinitionID, StandardAlternativeName.Physical);
                object pumpDefinitionID = pumpDefinitionIDField.GetValue(PerformanceStudy.PumpID);

                //make sure pump has definition
                if (pumpDefinitionID == null || pumpDefinitionID == DBNull.Value)
                {
                    string pumpLabel = domainElementManager.Element(PerformanceStudy.PumpID).Label;
                    MessageBoxLibrary.ShowWarning(TextManager.Current["NoAssignedPumpDefinition", pumpLabel], applicationModel.Description.Label);
                    return null;
                }

                //make sure this pump def type is allowed
                var pumpDefinitionElementManager = domainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
                IField pumpDefinitionTypeField = pumpDefinitionElementManager.SupportElementField("PumpDefinitionType");
                // The pump's definition ID must be a boxed int to key the definition type lookup.
                var value = (int)pumpDefinitionTypeField.GetValue((int)pumpDefinitionID);
                // Definition types with an enum value above PumpStation's are refused. PumpStation
                // and lower are allowed.
                if (value > ((int)PumpDefinitionTypeEnum.PumpStation))
                {
                    // type not supported
                    string pumpLabel = domainElementManager.Element(PerformanceStudy.PumpID).Label;
                    MessageBoxLibrary.ShowWarning(TextManager.Current["UnsupportedPumpType", pumpLabel], applicationModel.Description.Label);
                    return null;
                }

                // Head is the default curve. ComputeEfficiency true switches it to Both, so a
                // study without efficiency never asks for an efficiency curve.
                PumpCurve pumpCurve = PumpCurve.Head;

                if (PerformanceStudy.ComputeEfficiency)
                {
                    pumpCurve = PumpCurve.Both;
                }


                var progressIndicator = new NullProgressIndicator();
                // Current time mode and an empty Hashtable stand in for the choices the chooser
                // form makes in the other actions. No progress is shown while the model is built.
                PumpCurvePlotViewerFormModelBase pumpCurvePlotViewerFormModel = waterEditorFormModelFactory.NewPumpPerformancePlotViewerFormModel(PerformanceStudy, applicationModel, pumpCurve, PlotTimeMode.CurrentTime, new Hashtable(), progressIndicator);
 
                // There is no PumpHasResults check. A head or efficiency series in the model is
                // enough to open the form.
                if (pumpCurvePlotViewerFormModel.CurvePlotGraphModel.HasCurvePlotGraphSeriesModel || pumpCurvePlotViewerFormModel.CurvePlotGraphModel.HasEfficiencyCurvePlotGraphSeriesModel)
                {
                    // Pairing pump ID with scenario ID gives each study scenario its own form key,
                    // so one pump can have plots open for several scenarios.
                    KeyValuePair<int, int> idScenario = new KeyValuePair<int, int>(PerformanceStudy.PumpID, PerformanceStudy.ScenarioID);

                    //create and open plot viewer form
                    ModelessFormRegistry.Current.ShowForm(
                        domainProject,
                        idScenario.GetHashCode(),
                        typeof(PerformanceStudyCurvePlotViewerForm),
                        () =>
                            {
                                PerformanceStudyCurvePlotViewerForm pumpCurvePlotViewerForm =
                                    new PerformanceStudyCurvePlotViewerForm(pumpCurvePlotViewerFormModel);
                                // The Tag holds the pair itself, while the registry receives only
                                // its hash code.
                                pumpCurvePlotViewerForm.Tag = idScenario;
                                return pumpCurvePlotViewerForm;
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
                // An inactive pump gets the same message text as a model with no series.
                MessageBoxLibrary.ShowWarning(TextManager.Current["PumpCurveNoResultsNoPumpDefinition"], applicationModel.Description.Label);
            }

            return PerformanceStudy;
        }
        #endregion
    }
}
