/*
 * Drives a pump curve plot viewer for a pump performance study. It builds the graph from the study
 * and, when asked, computes system head curves for the study's selected times, then merges their
 * series and vertical-axis limits into the pump curve graph. Editor models bound to the study's
 * support element record are created lazily. The constructor calls Begin, which subscribes to the
 * scenario and modeling-element change channels; End removes those handlers, and Dispose disposes
 * the study and then calls End. When the current project's calculation options change, the study's
 * available system head curve times are reloaded, the graph editor's edit is restarted and
 * RefreshBoundControls is raised, with a flag blocking nested reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Support.Components;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpPerformance;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using Syrofen.Mapping.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpPerformance
{
    /// <summary>
    /// The performance study plot viewer form model.
    /// </summary>
    public class PerformanceStudyPumpCurvePlotViewerFormModel : PumpCurvePlotViewerFormModelBase
    {
        #region Fields

        /// <summary>
        /// Cached pump definition label; null until PumpDefinitionLabel first computes it, and
        /// never recomputed for this instance after that.
        /// </summary>
        private string _pumpDefinitionLabel;
        /// <summary>
        /// Created on first access to PerformanceStudyGraphEditorModel and reused afterwards; the
        /// times reload and Ok both work through this same instance.
        /// </summary>
        private PerformanceStudyGraphEditorModel _performanceStudyGraphEditorModel;
        /// <summary>
        /// Created on first access to PumpPerformanceStudyEditorModel; it is a separate object from
        /// the graph editor model, although both are built from the same arguments.
        /// </summary>
        private PumpPerformanceStudyEditorModel _performanceStudyEditorModel;
        /// <summary>
        /// Backs CurrentProject, which both event handlers compare against so that changes in other
        /// projects are ignored.
        /// </summary>
        private Syrofen.Framework.Application.IDomainProject _currentProject;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PerformanceStudyPumpCurvePlotViewerFormModel"/> class.
        /// </summary>
        /// <param name="performanceStudy">The performance study.</param>
        /// <param name="aapplicationModel">The application model.</param>
        /// <param name="curveType">Type of the curve.</param>
        /// <param name="timeMode">The time mode.</param>
        /// <param name="selectedTimes">The selected times.</param>
        /// <param name="aprogressIndicator">The progress indicator.</param>
        /// <param name="project">The project.</param>
        public PerformanceStudyPumpCurvePlotViewerFormModel(Water.Forms.Support.Components.Curves.PumpPerformance.PerformanceStudy performanceStudy, IApplicationModel aapplicationModel, PumpCurve curveType, PlotTimeMode timeMode, IDictionary selectedTimes, IProgressIndicator aprogressIndicator, IDomainProject project)
            : base(performanceStudy.PumpID, aapplicationModel, curveType, timeMode, selectedTimes, aprogressIndicator)
        {
            // Assigned before Begin runs, because members of this class such as CurrentProject,
            // ScenarioLabel and NewCurvePlotGraphModel read these values.
            PerformanceStudy = performanceStudy;
            _currentProject = project;

            Begin();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by OnRefreshBoundControls after the system head curve times table has been
        /// reloaded and reassigned to the study, so listeners can rebind their controls.
        /// </summary>
        public event EventHandler RefreshBoundControls;

        #endregion

        #region IApplicationForm Members

        /// <summary>
        /// Begins this instance.
        /// </summary>
        public override void Begin()
        {
            // Each subscription here is removed in End; without that removal the channels would
            // keep calling this instance after it is closed.
            DomainApplicationModel.ScenarioEventChannel.ScenarioChanged += ScenarioEventChannel_ScenarioChanged;
            DomainApplicationModel.ModelingElementEventChannel.ElementsChanged += ModelingElementEventChannel_ElementsChanged;

            base.Begin();
        }

        public override void Ok()
        {
            // Commits pending graph editor edits before the base Ok runs; reading the property
            // creates the editor model if it did not exist yet.
            PerformanceStudyGraphEditorModel.Commit();
            base.Ok();
        }



        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public override void Dispose()
        {
            // The null check means a second Dispose does not dispose the study again; the study is
            // cleared before End unsubscribes the handlers.
            if (PerformanceStudy != null)
              PerformanceStudy.Dispose();
            PerformanceStudy = null;

            End();
        }

        /// <summary>
        /// Ends this instance.
        /// </summary>
        public override void End()
        {
            DomainApplicationModel.ScenarioEventChannel.ScenarioChanged -= ScenarioEventChannel_ScenarioChanged;
            DomainApplicationModel.ModelingElementEventChannel.ElementsChanged -= ModelingElementEventChannel_ElementsChanged;

            base.End();
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Builds the form model for choosing system head curve times. It passes five binding field
        /// definitions taken by name from the graph editor model, keyed by the same names, so the
        /// times form edits the same bound fields.
        /// </summary>
        public PerformanceStudySystemHeadTimesFormModel NewSystemHeadCurveTimesFormModel()
        {
            IDictionary<string, IBindingFieldDefinition> bindingFieldDefinitions = new Dictionary<string, IBindingFieldDefinition>();
            bindingFieldDefinitions.Add("SystemHeadCurveTimes", PerformanceStudyGraphEditorModel.BindingFieldDefinitionNamed("SystemHeadCurveTimes"));
            bindingFieldDefinitions.Add("PerformanceStudy_NumberOfIntervals", PerformanceStudyGraphEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_NumberOfIntervals"));
            bindingFieldDefinitions.Add("PerformanceStudy_SpecifyVerticalAxisLimits", PerformanceStudyGraphEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_SpecifyVerticalAxisLimits"));
            bindingFieldDefinitions.Add("PerformanceStudy_MinimumSystemHead", PerformanceStudyGraphEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_MinimumSystemHead"));
            bindingFieldDefinitions.Add("PerformanceStudy_MaximumSystemHead", PerformanceStudyGraphEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_MaximumSystemHead"));

            return new PerformanceStudySystemHeadTimesFormModel(ApplicationModel, PerformanceStudy, bindingFieldDefinitions);
        }

        /// <summary>
        /// Returns the same graphModel instance it was given. System head curve series are appended
        /// only when the study includes them and the graph already has at least one series;
        /// otherwise the graph is returned unchanged.
        /// </summary>
        public ICurvePlotGraphModel CalculateSystemHeadCurves(ICurvePlotGraphModel graphModel)
        {
            if (IncludeSystemHeadCurves && graphModel.GraphSeriesModels.Count > 0)
            {
                // Horizontal-axis values of the primary series, in the axis display unit; their
                // maximum sets how far the system head curves extend.
                var values = (double[])graphModel.CurvePlotGraphSeriesModel.HorizontalAxisGraphFieldDefinition.GetValues(graphModel.CurvePlotGraphSeriesModel);

                // convert system head curve max value to gpm
                double maxBaselineValue = MathLibrary.Max(values);
                // The display unit comes from the axis formatter. For example, a largest value of
                // 10 L/s converts to about 158.5 gpm before it is handed to
                // NewSystemHeadCurveFormModel.
                NumericFormatter baselineFormatter = graphModel.CurvePlotGraphSeriesModel.HorizontalAxisGraphFieldDefinition.NumericFormatterEditorModel().NumericFormatter;
                maxBaselineValue = Unit.GPM.ConvertFrom(maxBaselineValue, baselineFormatter.DisplayUnit);

                // Whole-number times taken from the rows of the study's times table that are
                // marked selected.
                int[] selectedTimes = GetSelectedSystemHeadCurveTimes();

                // Besides returning the form model, this copies the maximum flow, interval count
                // and vertical-axis settings onto the study's SystemHeadCurve.
                PerformanceStudySystemHeadCurveFormModel systemHeadCurveFormModel = NewSystemHeadCurveFormModel(maxBaselineValue);
                IGraphModel systemHeadGraphModel = null;
                EyeCandyProgressForm progressForm = null;
                // The progress form is only created outside test runs; it is given the engine
                // progress and owner window of the system head form model.
                if (!TestUnitPermission.IsTestUnitRunning())
                {
                    progressForm = new EyeCandyProgressForm(systemHeadCurveFormModel.NumericalEngineProgress, systemHeadCurveFormModel.OwnerWindow);
                }

                // The exception is captured rather than rethrown, so the finally block can choose
                // between merging the results and showing a warning.
                Exception localException = null;
                try
                {
                    systemHeadGraphModel = systemHeadCurveFormModel.Compute(selectedTimes);
                }
                catch (Exception ex)
                {
                    systemHeadGraphModel = null;
                    localException = ex;
                }
                finally
                {
                    // A null result, whether Compute threw or returned null, leads to the warning
                    // branch.
                    if (systemHeadGraphModel != null)
                    {
                        var systemHeadCurveYAxis = systemHeadGraphModel as ILeftAxisSettings;
                        // Direct cast, so a graph model that does not derive from
                        // CurvePlotGraphModelBase throws InvalidCastException. The pump graph
                        // takes the system head graph's Y-axis settings so both curve families
                        // share one vertical range.
                        var curvePlotGraphModel = (CurvePlotGraphModelBase)graphModel;

                        curvePlotGraphModel.UseAutomaticForYAxis = systemHeadCurveYAxis.UseAutomaticForYAxis;
                        curvePlotGraphModel.MinimumYValue = systemHeadCurveYAxis.MinimumYValue;
                        curvePlotGraphModel.MaximumYValue = systemHeadCurveYAxis.MaximumYValue;

                        // System head series are appended after the existing pump curve series, in
                        // the order the computed graph holds them.
                        for (int i = 0; i < systemHeadGraphModel.GraphSeriesModels.Count; i++)
                        {
                            graphModel.GraphSeriesModels.Add(systemHeadGraphModel.GraphSeriesModels[i]);
                        }
                    }
                    else
                    {

                        // No message box appears in test runs. The exception's message is
                        // preferred, and the localized generic text is used only when Compute
                        // returned null without throwing.
                        if (!TestUnitPermission.IsTestUnitRunning())
                        {
                            if (localException != null)
                                MessageBoxLibrary.ShowWarning(localException.Message, ApplicationDescription.Label);
                            else
                                MessageBoxLibrary.ShowWarning(TextManager.Current["idaho.error.SystemHeadCurveFailed"], ApplicationDescription.Label);
                        }
                    }
                }

                
            }
            return graphModel;
        }
        

        /// <summary>
        /// Returns true for every element id and scenario id.
        /// </summary>
        public override bool PumpHasResults(int elementId, int scenarioId)
        {
            return true;
        }

        /// <summary>
        /// A non-null result from the open-study action means the edit was accepted. The curve type
        /// is then reset to Head, or to Both when the study computes efficiency, and the viewer is
        /// reset. Returns false and changes nothing when the action yields null.
        /// </summary>
        public bool EditPerformanceStudy(IProgressIndicator progressIndicator)
        {
            PerformanceStudy editedStudy = ApplicationModel.GetActionFactory<WaterActionFactory>().GetOpenPerformanceStudyAction(PerformanceStudy, true).Execute();
            if (editedStudy != null)
            {
                PumpCurveType = PumpCurve.Head;
                if (PerformanceStudy.ComputeEfficiency)
                {
                    PumpCurveType = PumpCurve.Both;
                }

                Reset(progressIndicator);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the study's current interval count and axis settings onto its SystemHeadCurve
        /// object, which the returned form model then computes from. maximumFlow is in gpm when
        /// called from CalculateSystemHeadCurves.
        /// </summary>
        public PerformanceStudySystemHeadCurveFormModel NewSystemHeadCurveFormModel(double maximumFlow)
        {
            PerformanceStudy.SystemHeadCurve.MaximumFlow = maximumFlow;
            PerformanceStudy.SystemHeadCurve.NumberOfIntervals = PerformanceStudy.NumberOfIntervals;
            PerformanceStudy.SystemHeadCurve.SpecifyVerticalAxisLimits = PerformanceStudy.SpecifyVerticalAxisLimits;
            PerformanceStudy.SystemHeadCurve.MinimumSystemHead = PerformanceStudy.MinimumSystemHead;
            PerformanceStudy.SystemHeadCurve.MaximumSystemHead = PerformanceStudy.MaximumSystemHead;

            // Casting to IMappingApplicationModel throws InvalidCastException if the application
            // model does not implement it.
            return new PerformanceStudySystemHeadCurveFormModel(ApplicationModel, PerformanceStudy.SystemHeadCurve, ((IMappingApplicationModel)ApplicationModel).FeatureManager);
        }

        /// <summary>
        /// Returns an empty array when no row is selected.
        /// </summary>
        public int[] GetSelectedSystemHeadCurveTimes()
        {
            ICollectionFieldListManager timesManager = PerformanceStudy.SystemHeadCurveTimes;
            IUnitizedField timeField = timesManager.Field("SystemHeadCurveTimes_Time") as IUnitizedField;
            // The time field's working unit is set before any value is read, so GetDoubleValue
            // below returns times in that unit. This setting stays on the field afterwards.
            timeField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)234;
            IField isSelectedField = timesManager.Field("SystemHeadCurveTimes_IsSelected");

            FilterContextCollection filters = new FilterContextCollection();
            // Rows are kept by comparing the IsSelected field with true.
            filters.Add(isSelectedField, (ComparisonOperator)1, true);

            int[] selectedTimes = new int[0];
            // The id collection is disposed by the using block once all times have been copied
            // out.
            using (IHmIDDelayedCollection selectedIds = ((ISelectableManager)timesManager).SelectElementIDs(new SortContextCollection(), filters))
            {
                selectedTimes = new int[selectedIds.Count];
                for (int i = 0; i < selectedIds.Count; i++)
                {
                    // Convert.ToInt32 rounds to the nearest integer, with ties going to the even
                    // one: 3.5 becomes 4 and 2.5 becomes 2.
                    selectedTimes[i] = Convert.ToInt32(timeField.GetDoubleValue(selectedIds[i]));
                }
            }
            return selectedTimes;
        }

        /// <summary>
        /// Looks the formatter up by name in the current numeric presentation manager.
        /// </summary>
        public NumericFormatter NumericFormatterFor(string formatterName)
        {
            return CurrentNumericPresentationManager[formatterName];
        }

        #endregion

        #region Properties

        public bool IsEditingSystemHeadCurveTimes { get; set; }

        public override Syrofen.Framework.Application.IDomainProject CurrentProject { get { return _currentProject; } }

        /// <summary>
        /// Built on first access from the study's id, the performance study support element
        /// manager, the project's undo manager and the study itself; later reads return that cached
        /// instance.
        /// </summary>
        public PerformanceStudyGraphEditorModel PerformanceStudyGraphEditorModel
        {
            get
            {
                if (_performanceStudyGraphEditorModel == null)
                {
                    _performanceStudyGraphEditorModel = new PerformanceStudyGraphEditorModel(
                        PerformanceStudy.ID, GetPerformanceStudyManager(), CurrentNumericPresentationManager,
                        (ApplicationModel as IDomainApplicationModel).SupportElementEventChannel,
                        CurrentProject.UndoManager, ApplicationModel, CurrentProject, PerformanceStudy);
                }

                return _performanceStudyGraphEditorModel;
            }
        }

        public PumpPerformanceStudyEditorModel PumpPerformanceStudyEditorModel
        {
            get
            {
                if (_performanceStudyEditorModel == null)
                {
                    _performanceStudyEditorModel = new PumpPerformanceStudyEditorModel(
                        PerformanceStudy.ID, GetPerformanceStudyManager(), CurrentNumericPresentationManager,
                        (ApplicationModel as IDomainApplicationModel).SupportElementEventChannel,
                        CurrentProject.UndoManager, ApplicationModel, CurrentProject, PerformanceStudy);
                }
                return _performanceStudyEditorModel;
            }
        }

        /// <summary>
        /// Gets the label of the current scenario being used.
        /// </summary>
        /// <remarks>Uses caching to increase performance.</remarks>
        public override string ScenarioLabel
        {
            get
            {
                // Returns an empty label when the project manager has no open current project.
                // Otherwise the lookup goes through this form's own CurrentProject.
                if (DomainApplicationModel.ProjectManager.CurrentProject != null && DomainApplicationModel.ProjectManager.CurrentProject.IsOpen)
                {
                    int currentScenarioID = PerformanceStudy.ScenarioID;
                    // ProjectToScenarioLabelField caches the scenario Label field per project, so
                    // the field lookup runs only once for each project.
                    if (!ProjectToScenarioLabelField.Contains(CurrentProject))
                    {
                        var lookupColumn = CurrentProject.DomainDataSet.FieldManager.ModelingElementField(
                            "Label",
                            ModelingElementType.Scenario,
                            0);
                        ProjectToScenarioLabelField.Add(CurrentProject, lookupColumn);
                    }
                    // Reads the label of the study's scenario, which is not necessarily the active
                    // scenario.
                    return (string)((IField)ProjectToScenarioLabelField[CurrentProject]).GetValue(currentScenarioID);
                }
                return string.Empty;
            }
        }

        public override string FormTitle
        {
            // The title text is filled with the scenario label and then the element label.
            get { return TextManager.Current["PumpStudyPlotViewerWithScenario", new [] { ScenarioLabel, ElementLabel }]; }
        }

        public override string GraphTitle
        {
            get { return TextManager.Current["PumpStudyHeadCurve", new string[] { ElementLabel }]; }
        }

        public override string IconName
        {
            get { return "pumpcurve"; }
        }

        public bool IncludeSystemHeadCurves
        {
            get { return PerformanceStudy.IncludeSystemHeadCurves; }
        }

        public PerformanceStudy PerformanceStudy { get; private set; }

        public string PumpDefinitionLabel
        {
            get
            {
                if (_pumpDefinitionLabel == null)
                {
                    IField pdSource = null;
                    // A standard pump reads its pump definition field; any other element type is
                    // read through the variable speed pump battery manager.
                    if( PumpElementManager.DomainDataSet.DomainElementTypeID(this.ElementId) == (int)DomainElementType.StandardPumpElementManager)
                    {
                        pdSource = PumpElementManager.DomainElementField("Physical_PumpDefinitionID", "Physical");
                    }
                    // this is a VSPB
                    else
                    {
                        pdSource = VSPBElementManager.DomainElementField("Physical_VspbDefinition", "Physical");
                    }

                    int sourceElementId = (int) pdSource.GetValue(ElementId);
                    // Label field of support elements, read for the definition id found above; the
                    // result is cached in _pumpDefinitionLabel.
                    IField physicalLabel = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, 51);
                    _pumpDefinitionLabel = (string)physicalLabel.GetValue(sourceElementId);
                }
                return _pumpDefinitionLabel;
            }
        }

        #endregion

        /// <summary>
        /// Builds a fresh graph model from the study and the viewer's current curve type, time
        /// mode, selected times and progress indicator.
        /// </summary>
        protected override ICurvePlotGraphModel NewCurvePlotGraphModel()
        {
            return new PerformanceStudyGraphModel(CurrentProject, PerformanceStudy, PumpCurveType, TimeMode, SelectedTimes, ProgressIndicator);
        }

        private ISupportElementManager GetPerformanceStudyManager()
        {
            return CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.PerformanceStudy);
        }

        private void OnRefreshBoundControls()
        {
            if (RefreshBoundControls != null)
            {
                RefreshBoundControls(this, EventArgs.Empty);
            }
        }

        private void UpdateAvailableSystemHeadCurveTimes()
        {

            // Reentrancy guard: the flag is set while a reload runs, so a nested call made during
            // the reload returns at once.
            if (IgnorePerformanceStudyInEventChannelHandler)
            {
                return;
            }

            IgnorePerformanceStudyInEventChannelHandler = true;

            try
            {
                // The times table model lives in the graph editor model's SystemHeadCurveTimes
                // collection field.
                var column = (CollectionDomainFieldDefinition)PerformanceStudyGraphEditorModel.FieldDefinitionNamed("SystemHeadCurveTimes");
                var table = column.Value as SystemHeadCurveTimesCollectionTableModel;

                // The table is reloaded from the study first, then the edit is cancelled and begun
                // again so the editor starts a fresh edit on the reloaded data.
                table.ReloadSystemHeadCurveTimes(PerformanceStudy);
                PerformanceStudyGraphEditorModel.CancelEdit();

                PerformanceStudyGraphEditorModel.BeginEdit();

                // The study is pointed at the reloaded table's manager, so
                // GetSelectedSystemHeadCurveTimes reads the new rows.
                PerformanceStudy.SystemHeadCurveTimes = table.CollectionFieldListManager;

                this.OnRefreshBoundControls();
            }
            finally
            {
                // Cleared in finally so that an exception during the reload does not block all
                // later updates.
                IgnorePerformanceStudyInEventChannelHandler = false;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return CurrentProject.DomainDataSet; }
        }

        private IDomainElementManager PumpElementManager
        {
            get { return DomainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager); }
        }

        private IDomainElementManager VSPBElementManager
        {
            get { return DomainDataSet.DomainElementManager((int)DomainElementType.VariableSpeedPumpBatteryElementManager); }
        }

        private bool IgnorePerformanceStudyInEventChannelHandler { get; set; }

        void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
        {
            // ignore events from other projects
            if (this.DomainApplicationModel.ProjectManager.CurrentProject != CurrentProject)
            {
                return;
            }

            // Only calculation-option changes matter here; the study switches to the scenario
            // named in the event before the times are reloaded.
            if (e.ScenarioChangeType == ScenarioChangeType.CalculationOptionsChanged)
            {
                PerformanceStudy.ScenarioID = e.ScenarioId;
                UpdateAvailableSystemHeadCurveTimes();
            }
        }

        void ModelingElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            if (e.Project != CurrentProject)
                return;

            // Only modification events for element type id 5 are examined. The active scenario's
            // calculation options id for the main numerical engine then decides whether the change
            // concerns this project.
            if (e.ElementChangeType == ElementChangeType.ElementsModified && e.ElementTypeID == 5)
            {
                var scenario = CurrentProject.DomainDataSet.ScenarioManager.Element(CurrentProject.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                string hydraulicEngineName = CurrentProject.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();
                int calculationOptionsId = scenario.CalculationOptionsID(hydraulicEngineName);

                if(e.ElementIds.Contains(calculationOptionsId))
                {
                    var calcOptionsManager = CurrentProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(hydraulicEngineName);
                    var durationField = calcOptionsManager.CalculationOptionsField("EpsType_Duration");
                    var hytimestepField = calcOptionsManager.CalculationOptionsField("EpsType_HydraulicTimeStep");
                    var timeAnalysisField = calcOptionsManager.CalculationOptionsField("TimeAnalysisType");

                    // The reload runs only when the changed attributes include the duration,
                    // hydraulic time step or time analysis type field.
                    if (e.AttributeIds.Contains(durationField.Id) || e.AttributeIds.Contains(hytimestepField.Id) || e.AttributeIds.Contains(timeAnalysisField.Id))
                    {
                        this.UpdateAvailableSystemHeadCurveTimes();
                    }
                }
            }
        }
    }
}
