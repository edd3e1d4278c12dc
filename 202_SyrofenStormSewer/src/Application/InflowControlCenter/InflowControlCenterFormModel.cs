/*
 * Supplies the application-layer models behind the inflow control centers: one for wet-weather
 * inflows and one for sanitary inflows. Each center is paired with a form model for the dialog
 * that edits a new inflow. A center builds a table model per element type, backed by a
 * cross-element field list bound to the active scenario's infiltration-and-inflow alternative. It
 * opens reports by turning the table's IDs into report generators. The sanitary center batch-adds
 * inflows by reading type, fixed load, pattern and pattern base flow from its editor form model
 * and writing one row per element. Each editor form model creates its editor model on first use
 * and disposes it with itself.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.StormSewer.EditorModel.InflowControlCenter;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.StormSewer.Support.HydrographImporter;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.StormSewer.Application.InflowControlCenter
{
    /// <summary>
    /// Wet-weather version: pattern loads are never offered and pressure junctions are not
    /// supported. Its collection, alternative and text-key names match the literals used when table
    /// models are built.
    /// </summary>
    public class InflowControlCenterFormModel : ControlCenterFormModelBase
    {
        public InflowControlCenterFormModel(string name, IApplicationModel aapplicationModel, LayoutControllerBase layoutController, SelectionSetItemCollection selectedElements, System.Type controlCenterFormType)
            : base(name, aapplicationModel, layoutController, selectedElements, controlCenterFormType)
        {
        }

        public override void OpenReport(int elementTypeID, ControlCenterTableEditorModelBase tableModel, MeasureStringDelegate measureStringDelegate)
        {
            HmIDCollection ids = tableModel.GetUniqueIds();

            InflowControlCenterReportEditorModel reportEditorModel = new InflowControlCenterReportEditorModel(ids, elementTypeID, DomainDataSet.DomainElementManager(elementTypeID), CurrentNumericPresentationManager, DomainApplicationModel.DomainElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);

            ReportGeneratorCollection reportGeneratorCollection = reportEditorModel.NewReport();

            // The report model is disposed when this block ends, after the finally below has
            // closed the forms.
            using (XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection))
            {
                reportModel.MeasureStringDelegate = measureStringDelegate;

                try
                {
                    // The progress form is built around the report model and the application's
                    // owner window before the report runs.
                    EyeCandyProgressForm form = new EyeCandyProgressForm(reportModel, this.ApplicationModel.UserInterface.OwnerWindow);

                    if (reportModel.RunReport())
                    {
                        reportModel.OpenReport();
                    }
                }
                finally
                {
                    // Runs whether the report succeeded, returned false or threw, closing every
                    // form FormManager.Current tracks.
                    FormManager.Current.CloseAll();
                }
            }
        }

        public override string HelpId
        {
            get
            {
                return "40020";
            }
        }

        /// <summary>
        /// Always false here, so every editor form model this class creates is built with pattern
        /// loading off.
        /// </summary>
        public override bool SupportsPatternLoad(int elementTypeID)
        {
            return false;
        }

        public override bool SupportsPressureJunction
        {
            get
            {
                return false;
            }
        }

        protected override ControlCenterTableEditorModelBase NewControlCenterTableModel(int elementTypeID)
        {
            // Element type 0 gets a table with a null field list manager and an empty type name,
            // so no scenario or alternative is looked up.
            if (elementTypeID == 0)
            {
                return new InflowControlCenterTableEditorModel(new Syrofen.StormSewer.Support.NullCrossElementFieldListManager(), string.Empty, DomainProject.NumericPresentationManager, elementTypeID, new CollectionEventArgs(DomainApplicationModel));
            }
            else
            {
                IDomainElementManager elementManager = DomainDataSet.DomainElementManager(elementTypeID);

                // Rows come from the InfiltrationAndInflow alternative of the scenario that is
                // active when the table model is built.
                int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;

                IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
                int alternativeID = scenario.AlternativeID("InfiltrationAndInflow");

                ICrossElementFieldListManager crossElementFieldListManager = elementManager.CrossElementFieldListManager
                    ("InflowList", "InfiltrationAndInflow", alternativeID, new SortContextCollection(), new FilterContextCollection());

                // Conduits get the wet-weather table model; every other nonzero element type gets
                // the sanitary table model.
                if (elementTypeID == (int)Syrofen.Domain.DomainElementType.ConduitElementManager)
                {
                    return new InflowControlCenterTableEditorModel(crossElementFieldListManager, Syrofen.Domain.StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID), DomainProject.NumericPresentationManager, elementTypeID, new CollectionEventArgs(DomainApplicationModel));
                }
                else
                {
                    return new SanitaryInflowControlCenterTableEditorModel(crossElementFieldListManager, Syrofen.Domain.StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID), DomainProject.NumericPresentationManager, elementTypeID, new CollectionEventArgs(DomainApplicationModel));
                }
            }
        }

        protected override InflowElementEditorFormModel NewInflowElementEditorFormModel(int elementTypeID)
        {
            // The form type and pattern-load flag are stored on the new form model; the editor
            // model itself is created later, on the first read of InflowElementEditorModel.
            return new InflowElementEditorFormModel(DomainApplicationModel, typeof(Forms.InflowControlCenter.InflowElementEditorForm), this.SupportsPatternLoad(elementTypeID));
        }

        protected override HydrographConverter GetNewConverter(IDomainDataSet dataSet)
        {
            // Hydrograph imports in this center convert to wet-weather inflows for the given data
            // set.
            return new WetWeatherInflowHydrographConverter(dataSet);
        }

        /// <summary>
        /// Matches the collection name passed to CrossElementFieldListManager when table models are
        /// built.
        /// </summary>
        protected override string InflowCollectionName
        {
            get
            {
                return "InflowList";
            }
        }

        protected override string InflowCollectionCountName
        {
            get
            {
                return "InflowListCount";
            }
        }

        /// <summary>
        /// Same alternative type name the active scenario is queried with in
        /// NewControlCenterTableModel.
        /// </summary>
        protected override string AlternativeTypeName
        {
            get
            {
                return "InfiltrationAndInflow";
            }
        }

        /// <summary>
        /// Same text key that SanitaryInflowControlCenterFormModel.AddInflows writes out literally
        /// for its progress task caption.
        /// </summary>
        protected override string AddingInflowsKey
        {
            get
            {
                return "ICC_AddingInflow";
            }
        }
    }

    /// <summary>
    /// Holds what the add-inflow dialog needs: the form type to show, whether pattern loads are
    /// allowed, and an editor model that it creates lazily, owns and disposes.
    /// </summary>
    public class InflowElementEditorFormModel : SyrofenFormModel
    {
        private InflowElementEditorModelBase m_inflowEditorModel = null;
        private System.Type m_typeInflowElementForm;
        private bool m_boolSupportsPatternLoad;

        public InflowElementEditorFormModel(IApplicationModel aapplicationModel, System.Type inflowElementFormType, bool supportsPatternLoad)
            : base("InflowElementEditorFormModel", aapplicationModel)
        {
            m_typeInflowElementForm = inflowElementFormType;
            m_boolSupportsPatternLoad = supportsPatternLoad;
        }

        public override void Dispose()
        {
            // Tests the field rather than the property, so disposing never creates an editor model
            // just to dispose it. Clearing the field afterwards means a later read builds a fresh
            // one.
            if (m_inflowEditorModel != null)
            {
                this.InflowElementEditorModel.Dispose();
            }
            m_inflowEditorModel = null;

            base.Dispose();
        }

        public InflowElementEditorModelBase InflowElementEditorModel
        {
            get
            {
                if (m_inflowEditorModel == null)
                {
                    m_inflowEditorModel = NewInflowElementEditorModel();
                }

                return m_inflowEditorModel;
            }
        }

        public System.Type InflowElementFormType
        {
            get
            {
                return m_typeInflowElementForm;
            }
        }

        /// <summary>
        /// Virtual factory called by the property getter when the field is empty. Subclasses return
        /// a different editor model type, which the sanitary center's AddInflows relies on when it
        /// casts.
        /// </summary>
        protected virtual InflowElementEditorModelBase NewInflowElementEditorModel()
        {
            return new InflowElementEditorModel(DomainApplicationModel,
                ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet,
                DomainApplicationModel.ProjectManager.CurrentProject.Options.ElementIdentifierFormat,
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                this.SupportsPatternLoad);
        }

        protected bool SupportsPatternLoad
        {
            get
            {
                return m_boolSupportsPatternLoad;
            }
        }
    }

    /// <summary>
    /// Sanitary version: it reports without page breaks and supports pressure junctions. It allows
    /// pattern loads for all but two element types and overrides batch adding to pass pattern data
    /// with each inflow.
    /// </summary>
    public class SanitaryInflowControlCenterFormModel : InflowControlCenterFormModel
    {
        public SanitaryInflowControlCenterFormModel(IApplicationModel aapplicationModel, LayoutControllerBase layoutController, SelectionSetItemCollection selectedElements, System.Type controlCenterFormType)
            : base("SanitaryInflowControlCenterFormModel", aapplicationModel, layoutController, selectedElements, controlCenterFormType)
        {
        }

        public override void OpenReport(int elementTypeID, ControlCenterTableEditorModelBase tableModel, MeasureStringDelegate measureStringDelegate)
        {
            HmIDCollection ids = tableModel.GetUniqueIds();

            SanitaryInflowControlCenterReportEditorModel reportEditorModel = new SanitaryInflowControlCenterReportEditorModel(ids, elementTypeID, DomainDataSet.DomainElementManager(elementTypeID), CurrentNumericPresentationManager, DomainApplicationModel.DomainElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);

            ReportGeneratorCollection reportGeneratorCollection = reportEditorModel.NewReport();

            using (XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection))
            {
                reportModel.MeasureStringDelegate = measureStringDelegate;

                try
                {
                    EyeCandyProgressForm form = new EyeCandyProgressForm(reportModel, this.ApplicationModel.UserInterface.OwnerWindow);

                    // Page breaks are turned off before the report runs; the wet-weather center
                    // leaves this setting as the report model has it.
                    reportModel.UsePageBreak = false;

                    if (reportModel.RunReport())
                    {
                        reportModel.OpenReport();
                    }
                }
                finally
                {
                    FormManager.Current.CloseAll();
                }
            }
        }

        public override bool SupportsPatternLoad(int elementTypeID)
        {
            DomainElementType type = (DomainElementType)elementTypeID;
            // Storm sewer junctions and outfalls cannot take a pattern load; any other type value
            // returns true.
            switch (type)
            {
                case DomainElementType.StormSewerJunction:
                case DomainElementType.OutfallElementManager:
                    return false;
                default:
                    return true;
            }
        }

        public override void AddInflows(Syrofen.Support.User.IProgressIndicator progressIndicator, int elementTypeID, HmIDCollection ids, InflowElementEditorFormModel inflowElementFormModel)
        {
            // One progress task sized to the ID count; each element advances it by one step.
            progressIndicator.AddTask(TextManager.Current["ICC_AddingInflow"]);
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(ids.Count);

            // Stays -1 if no element is processed, for example when ids is empty; otherwise it
            // holds the index of the last element added.
            int completedInflows = -1;

            for (int i = 0; i < ids.Count; ++i)
            {
                // Every inflow gets the same type, fixed load, pattern ID and pattern base flow
                // from the dialog's editor model. That model must be a
                // SanitaryInflowElementEditorModel or the cast throws.
                this.AddInflow(elementTypeID, ids[i], new object[] { inflowElementFormModel.InflowElementEditorModel.InflowType, inflowElementFormModel.InflowElementEditorModel.FixedLoad, ((SanitaryInflowElementEditorModel)(inflowElementFormModel.InflowElementEditorModel)).PatternID, ((SanitaryInflowElementEditorModel)(inflowElementFormModel.InflowElementEditorModel)).PatternBaseFlow });

                progressIndicator.IncrementStep();
                completedInflows = i;

                // Abort is checked after the current element is added. With three IDs and an abort
                // during the second, elements 0 and 1 are added and completedInflows ends at 1.
                if (progressIndicator.IsAborted)
                {
                    break;
                }
            }

            progressIndicator.EndTask();
            progressIndicator.Done();

            // SafeDispose runs only when at least one inflow was added.
            if (completedInflows > -1)
            {
                SafeDispose();
            }
        }

        public override void AddInflow(int elementTypeID, int id, params object[] parameters)
        {
            // Unboxing requires parameters[0] to be a boxed int and parameters[1] a boxed double,
            // or InvalidCastException is thrown; the pattern values pass through unchanged.
            this.ControlCenterTableModelFor(elementTypeID).BatchAddNew(id, new object[] { (int)parameters[0], (double)parameters[1], parameters[2], parameters[3] });
        }

        public override string HelpId
        {
            get
            {
                return "40021";
            }
        }

        /// <summary>
        /// Pressure junctions are supported here, unlike in the wet-weather center.
        /// </summary>
        public override bool SupportsPressureJunction
        {
            get
            {
                return true;
            }
        }

        protected override ControlCenterTableEditorModelBase NewControlCenterTableModel(int elementTypeID)
        {
            // Element type 0 still gets the sanitary table model, but with a null field list
            // manager and an empty type name.
            if (elementTypeID == 0)
            {
                return new SanitaryInflowControlCenterTableEditorModel(new Syrofen.StormSewer.Support.NullCrossElementFieldListManager(), string.Empty,
                    DomainProject.NumericPresentationManager, elementTypeID, new CollectionEventArgs(DomainApplicationModel));
            }
            else
            {
                IDomainElementManager elementManager = DomainDataSet.DomainElementManager(elementTypeID);

                int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;

                IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
                int alternativeID = scenario.AlternativeID("InfiltrationAndInflow");

                ICrossElementFieldListManager crossElementFieldListManager = elementManager.CrossElementFieldListManager
                    ("InflowList", "InfiltrationAndInflow", alternativeID, new SortContextCollection(), new FilterContextCollection());

                // Every nonzero element type, conduits included, gets the sanitary table model;
                // the wet-weather center has a separate branch for conduits.
                return new SanitaryInflowControlCenterTableEditorModel(crossElementFieldListManager, Syrofen.Domain.StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID), DomainProject.NumericPresentationManager, elementTypeID, new CollectionEventArgs(DomainApplicationModel));
            }
        }

        protected override InflowElementEditorFormModel NewInflowElementEditorFormModel(int elementTypeID)
        {
            // This form model creates a SanitaryInflowElementEditorModel, which AddInflows casts
            // to when reading pattern values.
            return new SanitaryInflowElementEditorFormModel(DomainApplicationModel, typeof(Forms.InflowControlCenter.SanitaryInflowElementEditorForm), this.SupportsPatternLoad(elementTypeID));
        }
    }

    /// <summary>
    /// Changes only which editor model is created; storage, lazy creation and disposal come from
    /// the base form model.
    /// </summary>
    public class SanitaryInflowElementEditorFormModel : InflowElementEditorFormModel
    {
        public SanitaryInflowElementEditorFormModel(IApplicationModel aapplicationModel, System.Type inflowElementFormType, bool supportsPatternLoad)
            : base(aapplicationModel, inflowElementFormType, supportsPatternLoad)
        {
        }

        protected override InflowElementEditorModelBase NewInflowElementEditorModel()
        {
            return new SanitaryInflowElementEditorModel(DomainApplicationModel,
                ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet,
                DomainApplicationModel.ProjectManager.CurrentProject.Options.ElementIdentifierFormat,
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                this.SupportsPatternLoad);
        }
    }
}
