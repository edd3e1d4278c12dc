/*
 * Builds the model objects behind the water editor's forms, docking panels, list views and
 * reports. Most of them are created from the DomainApplicationModel held by the base factory, so a
 * caller gets a model already bound to the running application. Most methods only call a
 * constructor; some also pass the base factory's FeatureManager or CurrentProject, or a report
 * title looked up in TextManager.Current. The pattern editor model gets its category set from
 * NewSupportedPatternTypes. Concrete subclasses must supply the pump curve plot viewer model and
 * the energy pricing list view model, and NewEnergyPricingFormModel calls the second while it
 * builds its form model.
 */
using System.Collections;
using System.Windows.Forms;

using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.EnergyCost.Domain;
using Syrofen.Domain;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.Application.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Application.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Application.Components.Patterns;
using Syrofen.Water.Forms.Application.Components.LogicalControls;


namespace Syrofen.Water.Forms.Application
{
    /// <summary>
    /// Class defining the WaterEditorFormModelFactory object.
    /// </summary>
    public abstract class WaterEditorFormModelFactory : GraphicalEditorFormModelFactory
    {
        #region Constructors

        /// <summary>
        /// Passes the application model to the base factory and keeps no state of its own; every
        /// method below reads DomainApplicationModel, FeatureManager, CurrentProject or
        /// TextManager.Current at call time.
        /// </summary>
        public WaterEditorFormModelFactory(GraphicalApplicationModel aapplicationmodel) : base(aapplicationmodel)
        {
        }

        #endregion Constructors

        #region Methods
        /// <summary>
        /// Overrides the base factory so that the MDI drawing window gets the water-specific form
        /// model rather than the generic one.
        /// </summary>
        public override SyrofenFormModel NewMDIDrawingFormModel()
        {
            return new WaterMDIDrawingFormModel(DomainApplicationModel);
        }

        /// <summary>
        /// Takes the category dictionary from the caller instead of building one, so the tree shows
        /// whatever set the caller passes, for example the one its pattern editor model was created
        /// with.
        /// </summary>
        public PatternTreeViewUserControlModel NewPatternTreeViewUserControlModel(
            PatternEditorFormModel patternFormModel, IDictionary supportedPatternTypes)
        {
            return new PatternTreeViewUserControlModel(
                DomainApplicationModel, patternFormModel, supportedPatternTypes);
        }

        /// <summary>
        /// Virtual, so a subclass can return a different pump definition editor model; the
        /// elementID is forwarded unchanged with a null and two true flags.
        /// </summary>
        public virtual PumpDefinitionEditorFormModel NewPumpDefinitionEditorFormModel(int elementID)
        {
            return new PumpDefinitionEditorFormModel(DomainApplicationModel,
                elementID, null, true, true);
        }

        /// <summary>
        /// Docking panel models receive FeatureManager along with the application model; this one
        /// and the system head curve panel are virtual and can be replaced by a subclass, while the
        /// hydrant and combination pump panels cannot.
        /// </summary>
        public virtual SyrofenDockingUserControlModel NewTotalizingFlowMeterUserControlModel()
        {
            return new TotalizingFlowMeterElementDockingControlModel(DomainApplicationModel, FeatureManager);
        }

        public SyrofenDockingUserControlModel NewHydrantFlowCurveUserControlModel()
        {
            return new HydrantFlowCurveElementDockingControlModel(DomainApplicationModel, FeatureManager);
        }

        public virtual SyrofenDockingUserControlModel NewSystemHeadCurveUserControlModel()
        {
            return new SystemHeadCurveElementDockingControlModel(DomainApplicationModel, FeatureManager);
        }

        public SyrofenDockingUserControlModel NewCombinationPumpCurveUserControlModel()
        {
            return new CombinationPumpCurvesDockingControlModel(DomainApplicationModel, FeatureManager);
        }

        public PatternEditorFormModel NewPatternEditorFormModel()
        {
            // Each call builds a fresh category dictionary through NewSupportedPatternTypes, so
            // two editor models never share one table.
            return new PatternEditorFormModel(DomainApplicationModel, NewSupportedPatternTypes());
        }

        /// <summary>
        /// The pattern categories the water products' pattern editor offers (the water parent form
        /// UI model's patterns window opens the editor on them too).
        /// </summary>
        public static IDictionary NewSupportedPatternTypes()
        {
            // The Hashtable is used as a set: only the keys matter and every value is null. Add
            // throws on a duplicate key, so each of the ten categories below can appear only once.
            IDictionary patternTypesToSupport = new Hashtable();
            patternTypesToSupport.Add(PatternCategoryEnum.Hydraulic, null);
            patternTypesToSupport.Add(PatternCategoryEnum.FlowGeneralPattern, null);
            patternTypesToSupport.Add(PatternCategoryEnum.PressureGeneralPattern, null);
            patternTypesToSupport.Add(PatternCategoryEnum.SpecificSourceEnergyUsagePattern, null);
            patternTypesToSupport.Add(PatternCategoryEnum.SpecificSourceCarbonEmissionPattern, null);
            patternTypesToSupport.Add(PatternCategoryEnum.SpecificSourceCostPattern, null);
            patternTypesToSupport.Add(PatternCategoryEnum.EnergyCostPressureEquationPattern, null);
            patternTypesToSupport.Add(PatternCategoryEnum.WaterConservationOrPlantMaintenancePattern, null);
            patternTypesToSupport.Add(PatternCategoryEnum.PatternConversion, null);
            patternTypesToSupport.Add(PatternCategoryEnum.WaterDemandVariationPattern, null);
            // A new table is returned on every call, so a caller that changes it affects no other
            // editor.
            return patternTypesToSupport;
        }

        public UnitDemandEditorFormModel NewUnitDemandEditorFormModel()
        {
            return new UnitDemandEditorFormModel(DomainApplicationModel);
        }

        public PumpCurvePlotViewerFormModelBase NewPumpPerformancePlotViewerFormModel(
            PerformanceStudy performanceStudy,
            IApplicationModel applicationModel,
            PumpCurve pumpCurve, PlotTimeMode plotTimeMode,
            IDictionary selectedTimes, IProgressIndicator aprogressIndicator)
        {
            // Unlike most methods here, uses the applicationModel argument rather than
            // DomainApplicationModel, and adds the base factory's CurrentProject to what the
            // caller passed.
            return new PerformanceStudyPumpCurvePlotViewerFormModel(
                performanceStudy, applicationModel, pumpCurve, plotTimeMode, selectedTimes,
                aprogressIndicator, CurrentProject);
        }

        /// <summary>
        /// The logical control editor, tab page and list view models are all bound to the project
        /// the caller passes, not to CurrentProject.
        /// </summary>
        public LogicalControlsEditorFormModel NewLogicalControlEditorFormModel(IProject assignedProject)
        {
            return new LogicalControlsEditorFormModel(DomainApplicationModel, assignedProject);
        }

        public LogicalControlTabPageUserControlModel NewLogicalControlTabPageUserControlModel(IProject assignedProject)
        {
            return new LogicalControlTabPageUserControlModel(DomainApplicationModel, assignedProject);
        }

        public ControlListViewControlModel NewControlListViewControlModel(IProject assignedProject)
        {
            return new ControlListViewControlModel(DomainApplicationModel, assignedProject);
        }

        public ControlActionListViewControlModel NewControlActionListViewControlModel(IProject assignedProject)
        {
            // The only list view model here that is given a name string ahead of the application
            // model.
            return new ControlActionListViewControlModel(
                "ControlActionListViewControlModel", DomainApplicationModel, assignedProject);
        }

        public ControlConditionListViewControlModel NewControlConditionListViewControlModel(IProject assignedProject)
        {
            return new ControlConditionListViewControlModel(DomainApplicationModel, assignedProject);
        }


        public ControlActionTabPageUserControlModel NewControlActionTabPageUserControlModel(IProject assignedProject)
        {
            return new ControlActionTabPageUserControlModel(DomainApplicationModel, assignedProject);
        }

        public ControlConditionTabPageUserControlModel NewControlConditionTabPageUserControlModel(IProject assignedProject)
        {
            return new ControlConditionTabPageUserControlModel(DomainApplicationModel, assignedProject);
        }

        public LogicalControlSetTabPageUserControlModel NewLogicalControlSetTabPageUserControlModel(IProject assignedProject)
        {
            return new LogicalControlSetTabPageUserControlModel(DomainApplicationModel, assignedProject);
        }

        public LogicalControlsDescriptionSummaryUserControlModel NewLogicalControlsDescriptionSummaryUserControlModel(
            bool isControlDescription, IProject assignedProject)
        {
            // The isControlDescription flag is forwarded unchanged; this method does not interpret
            // it.
            return new LogicalControlsDescriptionSummaryUserControlModel(DomainApplicationModel,
                isControlDescription, assignedProject);
        }

        public ControlActionReportFormModel NewControlActionReportFormModel(IReportEditorModelEx aeditorModel,
            IDomainProject domainProject)
        {
            // The report title is the TextManager.Current entry for this key, looked up when the
            // model is created; the three control report methods below differ only in key and
            // model type.
            return new ControlActionReportFormModel(DomainApplicationModel, TextManager.Current["LogicalActionsSummary"],
                aeditorModel, domainProject);
        }

        public ControlConditionReportFormModel NewControlConditionReportFormModel(IReportEditorModelEx aeditorModel,
            IDomainProject domainProject)
        {
            return new ControlConditionReportFormModel(DomainApplicationModel,
                TextManager.Current["LogicalConditionsSummary"], aeditorModel, domainProject);
        }

        public LogicalControlReportFormModel NewLogicalControlReportFormModel(IReportEditorModelEx aeditorModel,
            IDomainProject domainProject)
        {
            return new LogicalControlReportFormModel(DomainApplicationModel,
                TextManager.Current["LogicalControlsSummary"], aeditorModel, domainProject);
        }

        public LogicalControlSetListViewUserControlModel NewLogicalControlSetListViewUserControlModel(IProject assignedProject)
        {
            return new LogicalControlSetListViewUserControlModel(DomainApplicationModel, assignedProject);
        }

        public LogicalControlSetManagerFormModel NewLogicalControlSetManagerFormModel()
        {
            return new LogicalControlSetManagerFormModel(DomainApplicationModel);
        }

        public ControlSetEditorFormModel NewControlSetEditorFormModel()
        {
            // Unlike the logical control methods, binds to the base factory's CurrentProject and
            // passes null as the third argument.
            return new ControlSetEditorFormModel(
                DomainApplicationModel, CurrentProject, null);
        }

        public LogicalControlSetAddRemoveFormModel NewLogicalControlSetAddRemoveFormModel(int id,
            IDomainElementEditorModel editorModel, CollectionDomainFieldDefinition cfd, IProject assignedProject)
        {
            // The only method that does not pass DomainApplicationModel; the model receives its
            // context only through the editor model, the collection field definition and the
            // assigned project.
            return new LogicalControlSetAddRemoveFormModel(id, editorModel, cfd, assignedProject);
        }

        public LogicalControlSetReportFormModel NewLogicalControlSetReportFormModel(
            IReportEditorModelEx aeditorModel, IDomainProject domainproject, int elementId)
        {
            // Same pattern as the other control reports, with the element id forwarded so the
            // summary covers one control set.
            return new LogicalControlSetReportFormModel(DomainApplicationModel,
                TextManager.Current["LogicalControlSetSummary"], aeditorModel, domainproject, elementId);
        }

        public ZoneEditorFormModel NewZoneEditorFormModel()
        {
            return new ZoneEditorFormModel(DomainApplicationModel);
        }

        public EnergyPricingFormModel NewEnergyPricingFormModel()
        {
            // Calls the abstract NewEnergyPricingListViewControlModel first, so the subclass's
            // list view model exists before the form model is created and is handed to it.
            return new EnergyPricingFormModel(DomainApplicationModel, NewEnergyPricingListViewControlModel());
        }

        /// <summary>
        /// Left to subclasses to decide which viewer model plots a curve for the given element;
        /// compare NewPumpPerformancePlotViewerFormModel, which works from a performance study
        /// instead.
        /// </summary>
        public abstract PumpCurvePlotViewerFormModelBase NewPumpCurvePlotViewerFormModel(
            int elementID, IApplicationModel applicationModel, PumpCurve pumpCurve,
            PlotTimeMode plotTimeMode, IDictionary selectedTimes, IProgressIndicator aprogressIndicator);

        public UnitCarbonEmissionsEditorFormModel NewUnitCarbonEmissionsEditorFormModel()
        {
            return new UnitCarbonEmissionsEditorFormModel(DomainApplicationModel);
        }

        /// <summary>
        /// Protected, so outside code reaches it only through NewEnergyPricingFormModel; each
        /// concrete factory must provide it.
        /// </summary>
        protected abstract EnergyPricingListViewControlModel NewEnergyPricingListViewControlModel();
        #endregion
    }
}
