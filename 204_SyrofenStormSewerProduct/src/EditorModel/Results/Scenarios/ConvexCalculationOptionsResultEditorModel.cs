/*
 * Provides a read-only property-grid and report view of the calculation options stored with one
 * scenario, for a scenario whose active numerical engine is "GVFPressureEngine". The constructor
 * and the project and scenario handlers keep ElementIds pointed at a single scenario id and
 * rebuild FieldDefinitions from that engine's non-time-variant scenario result fields.
 * FilteredFieldDefinitions then picks an ordered subset of those definitions, driven by the
 * current values of TimeAnalysisType, OverrideReportingTimeStep and PressureFrictionMethod.
 * NewReportGenerator and ReportFieldDefinitions reuse that same subset. Two message list-view
 * editor models at the end look up the engine type name from the composite "IxsalioProductEngine"
 * on each read, so they follow scenario switches.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.DesignStandards.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    /// <summary>
    /// These attributes tell the property grid which converter presents this model and make "Label"
    /// its default property.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
    [System.ComponentModel.DefaultProperty("Label")]
    public class ConvexCalculationOptionsResultEditorModel : DomainElementEditorModelBase, IPropertyGridEditorModel, IReportEditorModelEx
    {
        /// <summary>
        /// Backing field for AllowDispose. It starts false, so Dispose is ignored until a caller
        /// opts in.
        /// </summary>
        bool m_boolAllowDispose;

        /// <summary>
        /// The UndoManager created here only lasts until UpdateEditorModel replaces it with the
        /// project's own undo manager.
        /// </summary>
        public ConvexCalculationOptionsResultEditorModel(int id,
                                                        IModelingElementManager manager,
                                                        NumericPresentationManager npm,
                                                        DomainElementEventChannel channel,
                                                        Framework.Application.IDomainProject project)
            : base("ZendadexCalculationOptionsResultEditorModel", (int)ModelingElementType.Scenario, manager, npm, channel, new UndoManager(10), project)
        {
            // The handler is attached to the event channel passed in. Dispose does not detach it.
            DomainElementEventChannel.ElementsChanged += HandleElementsChanged;

            // ElementIds must hold exactly one id, the scenario to show. Clearing first drops
            // whatever the base constructor may have put there.
            ElementIds.Clear();
            ElementIds.Add(id);

            // This runs after ElementIds is filled because InitializeElementIds documents that it
            // must come before InitializePosition.
            InitializePosition();
        }

        public override void Dispose()
        {
            // With AllowDispose false the call does nothing. The instance, its field definitions
            // and its event subscription stay usable, so a page can be closed and shown again.
            if (AllowDispose)
            {
                base.Dispose();
            }
        }

        public void Refresh()
        {
            // Sending ItemsReset with an empty list makes bound views re-read all items instead of
            // applying a partial change.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        public void HandleProjectOpened(
            Framework.Application.ProjectEventArgs apea)
        {
            // A newly opened project is always rebuilt, whichever project was active before.
            UpdateEditorModel(apea.Project);

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        public void HandleProjectChanged(
            Framework.Application.ProjectEventArgs apea)
        {
            // The model rebuilds only when the event carries an open project that differs from the
            // active one. A repeated event for the same project, or one for a closed or null
            // project, changes nothing.
            if (apea.Project != null && apea.Project.IsOpen && ActiveProject() != apea.Project)
            {
                UpdateEditorModel(apea.Project);
            }
        }

        public void HandleProjectClosing(
           Framework.Application.ProjectEventArgs apea)
        {
            if (ElementIds != null)
            {
                // With ElementIds empty and Position at NO_POSITION, nothing points at a scenario
                // of the closing project. FilteredFieldDefinitions checks for this state and
                // returns an empty list while ElementId equals NO_POSITION.
                ElementIds.Clear();
            }
            Position = NO_POSITION;

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        public void HandleScenarioChanged(ScenarioChangedEventArgs e)
        {
            // Only SetCurrent and ActiveScenarioDataChanged are handled; any other change type is
            // ignored.
            switch (e.ScenarioChangeType)
            {
                case ScenarioChangeType.SetCurrent:
                case ScenarioChangeType.ActiveScenarioDataChanged:
                    // The id is replaced before InitializePosition so the position is computed for
                    // the new scenario.
                    ElementIds.Clear();
                    ElementIds.Add(e.ScenarioId);
                    InitializePosition();
                    // FieldDefinitions must be cleared first because InitializeFieldDefinitions
                    // only appends. The rebuild is needed because the new scenario may use a
                    // different engine.
                    FieldDefinitions.Clear();
                    InitializeFieldDefinitions();
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                    break;
            }
        }

        /// <summary>
        /// Filters the field definition.
        /// </summary>
        public IList FilteredFieldDefinitions()
        {

            // We need to do this, since we are undisposing the page, but the position
            // was set to -1 the previous closing of the project.
            if (ElementId == NO_POSITION)
            {
                // Returned before any engine lookup, so a closed or unbound model shows an empty
                // grid.
                return new ArrayList();
            }

            // The engine is looked up for ElementId, while InitializeFieldDefinitions uses the
            // active scenario id. The two agree as long as ElementIds holds the active scenario.
            string activeEngineName = ActiveEngineLibrary.GetActiveNumericalEngineName(Project.DomainDataSet, ElementId);
            if (activeEngineName != "GVFPressureEngine") // GVF/Convex only
            {
                // For any other engine the grid and the report both get no rows.
                return new ArrayList();
            }

            //otherwise, add the options
            IList filteredFDs = new ArrayList(FieldDefinitions.Count);

            //zendadex engine page
            IBindingFieldDefinition calcTypeFD = BindingFieldDefinitionNamed("TimeAnalysisType");
            // Stopping here unless the value is a boxed int guarantees that every later (int) cast
            // of calcTypeFD.Value sees an int.
            if (calcTypeFD.Value == null || !(calcTypeFD.Value is int))
            {
                return new ArrayList();
            }

            //label
            filteredFDs.Add(FieldDefinitionNamed("HmiScenarioResultRecord_CalculationOptionsLabel"));

            // The order of the Add calls is the order in which rows appear in the grid and the
            // report.
            filteredFDs.Add(calcTypeFD);
            // Value 0 adds the steady-state pair, GvfCalculationType and
            // SteadyStateType_UseSimpleControls. Value 1 adds the six EPS time fields plus
            // OverrideReportingTimeStep. Any other int adds nothing here and goes straight to the
            // common fields.
            switch ((int)calcTypeFD.Value)
            {
                case 0: //steady state
                    filteredFDs.Add(FieldDefinitionNamed("GvfCalculationType"));
                    filteredFDs.Add(FieldDefinitionNamed("SteadyStateType_UseSimpleControls"));
                    break;
                case 1: //eps
                    filteredFDs.Add(FieldDefinitionNamed("BaseDate"));
                    filteredFDs.Add(FieldDefinitionNamed("AnalysisStartTime"));
                    filteredFDs.Add(FieldDefinitionNamed("EpsType_Duration"));
                    filteredFDs.Add(FieldDefinitionNamed("EpsType_HydraulicTimeStep"));
                    filteredFDs.Add(FieldDefinitionNamed("EpsType_HydrologicTimeStep"));
                    filteredFDs.Add(FieldDefinitionNamed("PondPackNumericalEngine_MiniumumTc"));
                    IBindingFieldDefinition overrideReportingStepsFD = BindingFieldDefinitionNamed("OverrideReportingTimeStep");
                    filteredFDs.Add(overrideReportingStepsFD);
                    // The cast is not type-checked like TimeAnalysisType. Value 0 reports at the
                    // hydrologic step and adds no row, 1 adds EpsType_ReportingTimeStep, and 2
                    // adds ReportingTimeSteps.
                    switch ((int)overrideReportingStepsFD.Value)
                    {
                        case 0: //to hydrologic
                            break;
                        case 1: //pick time step
                            filteredFDs.Add(FieldDefinitionNamed("EpsType_ReportingTimeStep"));
                            break;
                        case 2:	//number of steps
                            filteredFDs.Add(FieldDefinitionNamed("ReportingTimeSteps"));
                            break;
                    }
                    break;
            }

            //gvf pressure
            filteredFDs.Add(FieldDefinitionNamed("GVFPressureEngine_PeakFlowRatio"));
            filteredFDs.Add(FieldDefinitionNamed("GVFPressureEngine_ExtremeFlowSetupID"));
            filteredFDs.Add(FieldDefinitionNamed("GVFPressureEngine_PatternSetupID"));
            // Value 1 adds GVFPressureEngine_MinConvexC. Every other value, including unknown
            // ones, adds SteadyStateHydrographEquivalent instead.
            if ((int)calcTypeFD.Value == 1)
            {
                filteredFDs.Add(FieldDefinitionNamed("GVFPressureEngine_MinConvexC"));
            }
            else
            {
                filteredFDs.Add(FieldDefinitionNamed("SteadyStateHydrographEquivalent"));
            }
            filteredFDs.Add(FieldDefinitionNamed("SwmmDefaultInfiltration"));
            filteredFDs.Add(FieldDefinitionNamed("SwmmCalcOptionsType_SwmmHydrologicIncrement"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_MaximumNetworkTraversals"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_FlowConvergenceTest"));
            filteredFDs.Add(FieldDefinitionNamed("GVFPressureEngine_GlobalMinimumTractiveStress"));
            filteredFDs.Add(FieldDefinitionNamed("FlowProfileMethod"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_NumberOfFlowProfileSteps"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_HydraulicGradeConvergenceTest"));
            filteredFDs.Add(FieldDefinitionNamed("AverageVelocityMethod"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_MinimumStructureHeadloss"));
            filteredFDs.Add(FieldDefinitionNamed("UpstreamPipeSelectionMethod"));
            filteredFDs.Add(FieldDefinitionNamed("StructureLossMode"));
            filteredFDs.Add(FieldDefinitionNamed("GVFPressureEngine_ReportHydrologicTimeStep"));
            filteredFDs.Add(FieldDefinitionNamed("GVFPressureEngine_HasDetailHeadlossReportForEps"));
            filteredFDs.Add(FieldDefinitionNamed("HmFrictionMethod"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_LiquidLabel"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_UseExplicitDepthSlopeEquations"));
            filteredFDs.Add(FieldDefinitionNamed("GVFPressureEngine_WetWellIncrement"));
            filteredFDs.Add(FieldDefinitionNamed("GVFPressureEngine_UsePumpedLoads"));
            filteredFDs.Add(FieldDefinitionNamed("PressureEngine_Accuracy"));
            filteredFDs.Add(FieldDefinitionNamed("PressureEngine_Trials"));
            filteredFDs.Add(FieldDefinitionNamed("PressureEngine_UseMultiPointPumpInterpolation"));
            // Only value 0 adds this row here. Value 2, for example, gets neither this row nor the
            // one added in the switch above.
            if ((int)calcTypeFD.Value == 0) //not Eps
            {
                filteredFDs.Add(FieldDefinitionNamed("SteadyStateType_UseSimpleControls"));
            }
            filteredFDs.Add(FieldDefinitionNamed("EpaNetEngine_LiquidSpecificGravity"));
            filteredFDs.Add(FieldDefinitionNamed("EpaNetEngine_MinPossiblePressure"));
            filteredFDs.Add(FieldDefinitionNamed("PressureFrictionMethod"));
            // PressureFrictionMethod is looked up a second time as a binding definition so its
            // current value can be read.
            IBindingFieldDefinition frictionMethodFD = BindingFieldDefinitionNamed("PressureFrictionMethod");
            // Only value 2 adds the kinematic viscosity and Darcy friction factor rows; values 0
            // or 1, for example, add neither.
            if ((int)frictionMethodFD.Value == 2)
            {
                filteredFDs.Add(FieldDefinitionNamed("DarcyWeisbachType_KinematicViscosity"));
                filteredFDs.Add(FieldDefinitionNamed("DarcyFrictionFactorMethod"));
            }
            // The remaining rows, through the improved-bench coefficients, are added
            // unconditionally and in this order.
            filteredFDs.Add(FieldDefinitionNamed("BendAngleBendLossCurve"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_ExpansionFactor"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_ContractionFactor"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_ShapingAdjustment"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_NonPipedFlowAdjustment"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_ElevationEqualWithin"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_NonPipePlungingFlow"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_FlatUnsubmerged"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_FlatSubmerged"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_DepressedUnsubmerged"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_DepressedSubmerged"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_HalfBenchUnsubmerged"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_HalfBenchSubmerged"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_FullBenchUnsubmerged"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_FullBenchSubmerged"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_ImprovedBenchUnsubmerged"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_ImprovedBenchSubmerged"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_FlatSubmergedCoefficient"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_FlatUnsubmergedCoefficient"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_DepressedSubmergedCoefficient"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_DepressedUnsubmergedCoefficient"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_HalfBenchSubmergedCoefficient"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_HalfBenchUnsubmergedCoefficient"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_FullBenchSubmergedCoefficient"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_FullBenchUnsubmergedCoefficient"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_ImprovedSubmergedCoefficient"));
            filteredFDs.Add(FieldDefinitionNamed("GVFEngine_ImprovedUnsubmergedCoefficient"));


            // For value 1 the list starts with the label, TimeAnalysisType and the EPS block, then
            // continues with the common tail.
            return filteredFDs;
        }

        #region IReportEditorModel Members

        /// <summary>
        /// The report lists the same rows as the grid because it receives
        /// FilteredFieldDefinitions(). The scenario id comes from the manager's active scenario,
        /// while elementId is passed through as given.
        /// </summary>
        public Framework.Support.IReportGenerator NewReportGenerator(int elementId)
        {
            return XtraReportGenerator.NewReportGenerator(
                Name,
                ElementLabel,
                Manager.DomainDataSet.ScenarioManager.ActiveScenarioID,
                elementId,
                FilteredFieldDefinitions(),
                true //new label
                );
        }

        /// <summary>
        /// News the report field definitions.
        /// </summary>
        public IList ReportFieldDefinitions()
        {
            // Builds a new filtered list on every call, so it reflects the field values at that
            // moment.
            return FilteredFieldDefinitions();
        }

        /// <summary>
        /// News the element results report section.
        /// </summary>
        /// <param name="ids">The ids.</param>
        public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            // This model contributes no per-element results section, only an empty collection.
            return new ReportSectionCollection();
        }

        #endregion

        #region IElementEditorModel Members

        /// <summary>
        /// New scenarios cannot be created from this view.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Values cannot be edited from this view.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Scenarios cannot be removed from this view.
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        #endregion


        #region ReportableEditorModel Members

        public string ElementLabel
        {
            // Name is used as a key into the current text resources to get the displayed label.
            get { return TextManager.Current[Name]; }
        }

        public string ReportTypeKey
        {
            // The unlocalized Name serves as the report type key, unlike ElementLabel.
            get { return Name; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is disposed allowed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool AllowDispose
        {
            get { return m_boolAllowDispose; }
            set { m_boolAllowDispose = value; }
        }
        #endregion



        /// <summary>
        /// Must be overriden and called before InitializeFieldDefinitions
        /// (and before InitializePosition, if the base version of that method is used).
        /// </summary>
        protected override void InitializeElementIds()
        {
            // The collection starts empty. The constructor and the other handlers fill it with the
            // single scenario id.
            base.ElementIds = new HmIDCollection();
        }

        protected override void InitializeFieldDefinitions()
        {
            // The engine is checked against the active scenario. For any other engine the method
            // returns without adding anything, so callers that cleared FieldDefinitions end up
            // with an empty set.
            string activeEngineName = ActiveEngineLibrary.GetActiveNumericalEngineName(Project.DomainDataSet, Project.DomainDataSet.ScenarioManager.ActiveScenarioID);
            if (activeEngineName != "GVFPressureEngine") // GVF/Convex only
            {
                return;
            }

            //add liquid label
            IField tempField = Manager.DomainDataSet.ScenarioManager.ResultField("HmiScenarioResultRecord_CalculationOptionsLabel", "GVFPressureEngine");
            // The calculation-options label is added first, as a non-unitized definition.
            FieldDefinitions.Add(new NonUnitizedResultNonTimeVariantFieldDefinition(this, (IResultNonTimeVariantField)tempField, Manager.DomainDataSet.ScenarioManager));

            //Unitized Fields
            FieldCollection fc = Manager.DomainDataSet.FieldManager.ScenarioResultFields("GVFPressureEngine");
            // Every scenario result field of the engine is visited, but only non-time-variant ones
            // produce a definition, chosen by data type.
            for (int i = 0; i < fc.Count; i++)
            {
                IResultField tempResultField = (IResultField)fc[i];
                if (tempResultField is IResultNonTimeVariantField)
                {
                    switch (tempResultField.FieldDataType)
                    {
                        // Enumerated fields are skipped in the loop; the enumerated options that
                        // are shown are added after it as pick-only choice definitions.
                        // DoubleArray fields get no definition.
                        case FieldDataType.Enumerated:
                            break;
                        case FieldDataType.DoubleArray:
                            break;
                        case FieldDataType.Real:
                            // Real values use the numeric formatter named by the field type, so
                            // units and precision follow the project's presentation settings.
                            FieldDefinitions.Add(new UnitizedResultNonTimeVariantFieldDefinition(this,
                                (IResultNonTimeVariantField)tempResultField,
                                Manager.DomainDataSet.ScenarioManager,
                                NumericPresentationManager[((IDomainField)tempResultField).FieldType.NumericFormatterName]));
                            break;
                        case FieldDataType.Boolean:
                            FieldDefinitions.Add(new BooleanResultNonTimeVariantFieldDefinition(this,
                                (IResultNonTimeVariantField)tempResultField,
                                Manager.DomainDataSet.ScenarioManager));
                            break;
                        case FieldDataType.DateTime:
                            // DateTime.Now is passed as the default for new date-time definitions.
                            FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this,
                                                                                   tempResultField,
                                                                                   tempResultField.Name,
                                                                                   DateTime.Now));

                            // FieldDefinitions[Count - 1] is the definition just added. BaseDate
                            // gets its value from GetBaseDateValue and shows the date only.
                            if (tempResultField.Name == "BaseDate")
                            {
                                ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate
                                    = GetBaseDateValue;
                                ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Date;
                            }
                            // AnalysisStartTime shows the time part only.
                            if (tempResultField.Name == "AnalysisStartTime")
                            {
                                ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Time;
                            }
                            break;

                        case FieldDataType.ElementID:
                            // Only the two setup-id fields get a choice list backed by their
                            // support element manager.
                            ISupportElementManager supportManager = null;
                            if (tempResultField.Name == "GVFPressureEngine_ExtremeFlowSetupID")
                            {
                                supportManager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.ExtremeFlowSetupElementManager);
                            }
                            else if (tempResultField.Name == "GVFPressureEngine_PatternSetupID")
                            {
                                supportManager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.PatternSetupElementManager);
                            }
                            if (supportManager == null)
                            {
                                // Inside the switch, continue moves the for loop to the next
                                // field, so any other ElementID field gets no definition.
                                continue;
                            }

                            // Choices are labeled using the project's element identifier format.
                            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(tempResultField.Name,
                                                                                  this,
                                                                                  tempResultField,
                                                                                  supportManager,
                                                                                  null,
                                                                                  Project.Options.ElementIdentifierFormat));
                            break;
                        default:
                            FieldDefinitions.Add(new NonUnitizedResultNonTimeVariantFieldDefinition(this,
                                (IResultNonTimeVariantField)tempResultField,
                                Manager.DomainDataSet.ScenarioManager));
                            break;
                    }
                }
            }

            //Zendadex Engine fields
            IResultField tempField2 = null;
            // Manager is cast to IScenarioManager. After UpdateEditorModel it is the project's
            // scenario manager. Each block below adds a choice definition and sets PickOnly on the
            // entry just added. That cast throws InvalidCastException if the factory returns
            // another type.
            tempField2 = (IResultField)((IScenarioManager)Manager).ResultField("TimeAnalysisType", "GVFPressureEngine");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(this,
                                                                  (IResultNonTimeVariantField)tempField2,
                                                                  Manager.DomainDataSet.ScenarioManager));
            ((ChoiceResultNonTimeVariantFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            tempField2 = (IResultField)((IScenarioManager)Manager).ResultField("GvfCalculationType", "GVFPressureEngine");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(this,
                                                                  (IResultNonTimeVariantField)tempField2,
                                                                  Manager.DomainDataSet.ScenarioManager));
            ((ChoiceResultNonTimeVariantFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            // Its current value selects the reporting-step row in FilteredFieldDefinitions.
            tempField2 = (IResultField)((IScenarioManager)Manager).ResultField("OverrideReportingTimeStep", "GVFPressureEngine");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(this,
                                                                  (IResultNonTimeVariantField)tempField2,
                                                                  Manager.DomainDataSet.ScenarioManager));
            ((ChoiceResultNonTimeVariantFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            tempField2 = (IResultField)((IScenarioManager)Manager).ResultField("SwmmDefaultInfiltration", "GVFPressureEngine");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(this,
                                                                  (IResultNonTimeVariantField)tempField2,
                                                                  Manager.DomainDataSet.ScenarioManager));
            ((ChoiceResultNonTimeVariantFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            tempField2 = (IResultField)((IScenarioManager)Manager).ResultField("FlowProfileMethod", "GVFPressureEngine");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(this,
                                                                  (IResultNonTimeVariantField)tempField2,
                                                                  Manager.DomainDataSet.ScenarioManager));
            ((ChoiceResultNonTimeVariantFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            tempField2 = (IResultField)((IScenarioManager)Manager).ResultField("AverageVelocityMethod", "GVFPressureEngine");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(this,
                                                                  (IResultNonTimeVariantField)tempField2,
                                                                  Manager.DomainDataSet.ScenarioManager));
            ((ChoiceResultNonTimeVariantFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            tempField2 = (IResultField)((IScenarioManager)Manager).ResultField("UpstreamPipeSelectionMethod", "GVFPressureEngine");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(this,
                                                                  (IResultNonTimeVariantField)tempField2,
                                                                  Manager.DomainDataSet.ScenarioManager));
            ((ChoiceResultNonTimeVariantFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            tempField2 = (IResultField)((IScenarioManager)Manager).ResultField("StructureLossMode", "GVFPressureEngine");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(this,
                                                                  (IResultNonTimeVariantField)tempField2,
                                                                  Manager.DomainDataSet.ScenarioManager));
            ((ChoiceResultNonTimeVariantFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            tempField2 = (IResultField)((IScenarioManager)Manager).ResultField("HmFrictionMethod", "GVFPressureEngine");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(this,
                                                                  (IResultNonTimeVariantField)tempField2,
                                                                  Manager.DomainDataSet.ScenarioManager));
            ((ChoiceResultNonTimeVariantFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            // Its current value decides whether FilteredFieldDefinitions adds the Darcy rows.
            tempField2 = (IResultField)((IScenarioManager)Manager).ResultField("PressureFrictionMethod", "GVFPressureEngine");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(this,
                                                                  (IResultNonTimeVariantField)tempField2,
                                                                  Manager.DomainDataSet.ScenarioManager));
            ((ChoiceResultNonTimeVariantFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            tempField2 = (IResultField)((IScenarioManager)Manager).ResultField("SteadyStateHydrographEquivalent", "GVFPressureEngine");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(this,
                                                                  (IResultNonTimeVariantField)tempField2,
                                                                  Manager.DomainDataSet.ScenarioManager));
            ((ChoiceResultNonTimeVariantFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            tempField2 = (IResultField)((IScenarioManager)Manager).ResultField("BendAngleBendLossCurve", "GVFPressureEngine");
            // The bend-loss curve is shown as a collection field backed by
            // BendAngleBendLossCurveCollectionTableEditorModel, starting from an empty list
            // manager.
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(tempField2.Name,
                                                                     typeof(BendAngleBendLossCurveCollectionTableEditorModel),
                                                                     this,
                                                                     NumericPresentationManager,
                                                                     tempField2,
                                                                     tempField2.Name,
                                                                     ((ICollectionField)tempField2).GetEmptyCollectionFieldListManager()));
            // IsEditable is set through the type name, so the change applies to that table editor
            // model everywhere, not just to this instance.
            BendAngleBendLossCurveCollectionTableEditorModel.IsEditable = false;
        }

        #region Private Methods

        private void UpdateEditorModel(IProject project)
        {
            // Position is reset before the project changes so no stale index is used while the
            // model is rebuilt.
            Position = NO_POSITION;
            Project = project as IDomainProject;

            // The manager and undo manager are replaced with the new project's, so later Manager
            // lookups read this project's data.
            m_manager = (project as IDomainProject).DomainDataSet.ScenarioManager;
            m_undomanager = project.UndoManager;

            // A new collection holding only the active scenario id replaces the old one before
            // InitializePosition runs.
            ElementIds = new HmIDCollection();
            ElementIds.Add(Manager.DomainDataSet.ScenarioManager.ActiveScenarioID);
            SetNumericPresentationManager(project.NumericPresentationManager);
            // The clear is required because InitializeFieldDefinitions appends, and because the
            // new project may use a different engine.
            FieldDefinitions.Clear();

            InitializePosition();

            InitializeFieldDefinitions();

            // Views are reset only after ids, position and definitions are all consistent again.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// This method replaces the stored-value lookup for the BaseDate definition; fd is not
        /// read. The engine type name comes from the composite "IxsalioProductEngine" for the
        /// active scenario, and BaseDate is read from that engine's result field.
        /// </summary>
        private object GetBaseDateValue(IFieldDefinition fd, int id)
        {
            int activeScenarioId = Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;
            string activeEngineType = (Manager.DomainDataSet.NumericalEngine("IxsalioProductEngine") as CompositeNumericalEngineBase).GetActiveNumericalEngine(activeScenarioId).NumericalEngineTypeName;
            IResultNonTimeVariantField tempField = (IResultNonTimeVariantField)((IScenarioManager)Manager).ResultField("BaseDate", activeEngineType);
            // Without results the method returns the localized "no data" text rather than a date,
            // so callers receive either a string or the stored value.
            if (tempField.HasResults(Manager.DomainDataSet.ScenarioManager.ActiveScenarioID))
            {
                object value = tempField.GetValue(id, activeScenarioId);
                // A stored NaN double is shown as the current time. Any other value, such as a
                // DateTime, is returned unchanged.
                if (value is double && Double.IsNaN((double)value))
                {
                    return DateTime.Now;
                }
                else
                {
                    return value;
                }
            }
            else
            {
                return TextManager.Current["NoDataAvailable_ShortText"];
            }
        }
        #endregion
    }

    #region Messages
    /// <summary>
    /// A messages list view for the calculation results that allows editing and resolves the engine
    /// type name itself.
    /// </summary>
    public class ConvexCalculationResultsInfoMessagesListViewEditorModel : Syrofen.Water.Forms.EditorModel.Scenarios.CalculationResultsInfoMessagesListViewEditorModel
    {
        public ConvexCalculationResultsInfoMessagesListViewEditorModel(IObjectListManager objectListManager,
                                                                                NumericPresentationManager npm,
                                                                                IDomainDataSet domainDataSet,
                                                                                IUserNotificationManager userNotificationManager,
                                                                                int subnetworkID,
                                                                                ZoomToElementHandler zoomToDelegate)
            : base(objectListManager, npm, domainDataSet, userNotificationManager, subnetworkID, zoomToDelegate)
        {
          // Editing is enabled for this list view.
          AllowEdit = true;
        }

        protected override string NumericalEngineTypeName
        {
            get
            {
                // The name is resolved on every read from the active scenario, so switching
                // scenarios, or the composite engine's active engine, changes which engine's
                // messages are listed.
                int activeScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
                return ((CompositeNumericalEngineBase)DomainDataSet.NumericalEngine("IxsalioProductEngine")).GetActiveNumericalEngine(activeScenarioId).NumericalEngineTypeName;
            }
        }
    }

    /// <summary>
    /// Same as the info-messages view above, but built on the status-messages base list view.
    /// </summary>
    public class ConvexCalculationResultsStatusMessagesListViewEditorModel : Syrofen.Water.Forms.EditorModel.Scenarios.CalculationResultsStatusMessagesListViewEditorModel
    {
        public ConvexCalculationResultsStatusMessagesListViewEditorModel(IObjectListManager objectListManager,
                                                                                NumericPresentationManager npm,
                                                                                IDomainDataSet domainDataSet,
                                                                                IUserNotificationManager userNotificationManager,
                                                                                int subnetworkID,
                                                                                ZoomToElementHandler zoomToDelegate)
            : base(objectListManager, npm, domainDataSet, userNotificationManager, subnetworkID, zoomToDelegate)
        {
            AllowEdit = true;
        }

        protected override string NumericalEngineTypeName
        {
            get
            {
                // Resolved on each read, exactly as in the info-messages view.
                int activeScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
                return ((CompositeNumericalEngineBase)DomainDataSet.NumericalEngine("IxsalioProductEngine")).GetActiveNumericalEngine(activeScenarioId).NumericalEngineTypeName;
            }
        }
    }
    #endregion
}
