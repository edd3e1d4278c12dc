/*
 * Edits a sanitary-loads collection for one domain element and builds the report, graph and table
 * models that work on it. Each builder reads the current project and its active scenario. It picks
 * calculation options by the scenario's active numerical engine type name. It also fetches three
 * support element managers by fixed type IDs. The alternative flag and ID given to the constructor
 * are kept only so that OpenReport can pass them to the report editor model. Ok commits the
 * element editor model before the base form closes.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;

using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.StormSewer.EditorModel.SanitaryLoadsControlCenter;

namespace Syrofen.StormSewer.Application
{
    public class SanitaryLoadsCollectionEditorFormModel : XtraGenericCollectionEditorFormModel
    {
        /// <summary>
        /// Support element type IDs passed to SupportElementManager. The graph and table builders
        /// both use them, so any change applies to both.
        /// </summary>
        private const int BasinSupportElementType = 50;
        private const int GageSupportElementType = 15;
        private const int WdmrctSupportElementType = 13;

        /// <summary>
        /// The form name is fixed to "SanitaryLoadsCollectionEditorFormModel", whatever caller
        /// passes. isAlternative and alternativeID are stored only for OpenReport.
        /// </summary>
        public SanitaryLoadsCollectionEditorFormModel(IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition, string helpid, int elementID, int elementTypeID, CollectionDomainFieldDefinition acfdreporting, bool isAlternative, int alternativeID)
            : base(@"SanitaryLoadsCollectionEditorFormModel", elementmodel, collectionfielddefinition, helpid, elementID, elementTypeID, acfdreporting)
        {
            m_boolIsAlternative = isAlternative;
            m_intAlternativeID = alternativeID;
        }

        private bool m_boolIsAlternative;
        private int m_intAlternativeID;

        /// <summary>
        /// Commits the element editor model before the base Ok runs, so pending edits to the
        /// element are written before the base form's own completion logic.
        /// </summary>
        public override void Ok()
        {
            ElementEditorModel.Commit();
            base.Ok();


        }

        #region Reporting

        /// <summary>
        /// Builds a single-element sanitary loads report and shows it with a progress form. It
        /// reports only DomainElementId and passes this form's alternative settings through. The
        /// title replaces the label of the first generated report.
        /// </summary>
        public void OpenReport(MeasureStringDelegate measureStringDelegate, string title)
        {
            IDomainProject domainProject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;

            SanitaryLoadsControlCenterReportEditorModel lcbreporteditormodel =
                new SanitaryLoadsControlCenterReportEditorModel(
                new HmIDCollection(new int[] {DomainElementId}),
                DomainElementTypeId,
                domainProject.DomainDataSet.DomainElementManager(DomainElementTypeId),
                domainProject.NumericPresentationManager,
                DomainApplicationModel.DomainElementEventChannel, 
                domainProject.UndoManager,
                domainProject,
                DomainApplicationModel, IsAlternative, AlternativeID);

            // Only the first generator returned by NewReport is used. Any further generators are
            // ignored.
            IReportGenerator report = lcbreporteditormodel.NewReport()[0];
            ((IEditLabeled)report).Label = title;

            // The report model is disposed when the using block ends, after the finally block has
            // run.
            using (XtraGenericReportModel editormodel = new XtraGenericReportModel(domainProject, new ReportGeneratorCollection(new IReportGenerator[] { report })))
            {
                editormodel.MeasureStringDelegate = measureStringDelegate;
                try
                {
                    EyeCandyProgressForm progressform = new EyeCandyProgressForm(editormodel, ApplicationModel.UserInterface.OwnerWindow);

                    // The report is opened only when RunReport returns true. A false result leaves
                    // nothing shown.
                    if (editormodel.RunReport())
                    {
                        editormodel.OpenReport();
                    }
                }
                finally
                {
                    // Runs even if report generation throws, so every form tracked by FormManager
                    // is closed on both success and failure.
                    FormManager.Current.CloseAll();
                }
            }
        }

        #endregion

        #region Graph

        /// <summary>
        /// Returns null when no field definition is given. Otherwise it graphs the collection row
        /// at the field editor's current position. That value must be a
        /// StormSewerCollectionElementTableEditorModelBase, or the cast throws.
        /// </summary>
        public override GenericGraphViewerFormModel NewGenericGraphViewerFormModel(string alabel, CollectionDomainFieldDefinition afielddefinition)
        {
            GenericGraphViewerFormModel model = null;
            if (afielddefinition != null)
            {
                model = new GenericGraphViewerFormModel(
                    @"GenericGraphViewerFormModel",
                    alabel,
                    (StormSewerCollectionElementTableEditorModelBase)((IPositioningFieldDefinition)afielddefinition).GetValueAt(afielddefinition.EditorModel.Position));
            }
            return model;
        }

        /// <summary>
        /// Resolves the active scenario and its calculation options ID and manager. Both are keyed
        /// by the same engine type name. The graph model is built over the given field and element.
        /// </summary>
        public SanitaryLoadsCollectionGraphModel NewGraphModel(int elementID, ISanitaryLoadsCollectionField sanitaryLoadsCollectionField, ICollectionFieldListManager acollectionFieldManager)
        {
            IDomainProject currentProject = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
            IScenario scenario = (IScenario)currentProject.ScenarioManager.Element(currentProject.ScenarioManager.ActiveScenarioID);

            // The engine type name is looked up twice, once for the ID and once for the manager.
            // Both lookups use the same scenario, so they are keyed alike.
            int intCalcOptions = scenario.CalculationOptionsID(NumericalEngineTypeName(scenario));
            ICalculationOptionsManager calcOptionsManager = currentProject.ScenarioManager.CalculationOptionsManager(NumericalEngineTypeName(scenario));
            ISupportElementManager BasinManager = currentProject.DomainDataSet.SupportElementManager(BasinSupportElementType);
            ISupportElementManager GageManager = currentProject.DomainDataSet.SupportElementManager(GageSupportElementType);
            ISupportElementManager WdmrctManager = currentProject.DomainDataSet.SupportElementManager(WdmrctSupportElementType);

            return new Syrofen.StormSewer.EditorModel.Collections.SanitaryLoadsCollectionGraphModel(
                currentProject.NumericPresentationManager,
                calcOptionsManager, 
                sanitaryLoadsCollectionField,
                acollectionFieldManager, 
                BasinManager, GageManager, 
                WdmrctManager, 
                intCalcOptions, elementID, currentProject);
        }

        /// <summary>
        /// Returns null when the built graph model reports it cannot graph, so callers must check
        /// for null before showing a viewer. Otherwise the viewer uses the composite hydrograph
        /// help ID.
        /// </summary>
        public GenericGraphViewerFormModel NewGenericGraphViewerFormModel(string astringText, int elementID, ISanitaryLoadsCollectionField sanitaryLoadsCollectionField, ICollectionFieldListManager acollectionFieldManager)
        {
            SanitaryLoadsCollectionGraphModel model = NewGraphModel(elementID, sanitaryLoadsCollectionField, acollectionFieldManager);
            if (model.CanGraph())
            {
                return new GenericGraphViewerFormModel(
                    @"GenericGraphViewerFormModel",
                    astringText, 
                    model,
                    StandardHelpIDs.CompositeHydrograph);
            }
            return null;
        }

        #endregion

        #region Table

        /// <summary>
        /// Uses the same scenario and manager setup as NewGraphModel. The field, field list manager
        /// and element ID come from the given table model instead of from parameters.
        /// </summary>
        public SanitaryLoadsCollectionDataTableEditorModel NewSanitaryLoadsDataTable(SanitaryLoadsCollectionTableEditorModel atablemodel, string label)
        {
            IDomainProject currentProject = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
            IScenario scenario = (IScenario)currentProject.ScenarioManager.Element(currentProject.ScenarioManager.ActiveScenarioID);

            ICalculationOptionsManager calcOptionsManager = currentProject.ScenarioManager.CalculationOptionsManager(NumericalEngineTypeName(scenario));

            ICollectionFieldListManager collectionFieldManager = atablemodel.CollectionFieldListManager;

            ISupportElementManager BasinManager = currentProject.DomainDataSet.SupportElementManager(BasinSupportElementType);
            ISupportElementManager GageManager = currentProject.DomainDataSet.SupportElementManager(GageSupportElementType);
            ISupportElementManager WdmrctManager = currentProject.DomainDataSet.SupportElementManager(WdmrctSupportElementType);

            int intCalcOptions = scenario.CalculationOptionsID(NumericalEngineTypeName(scenario));

            return new Syrofen.StormSewer.EditorModel.Collections.SanitaryLoadsCollectionDataTableEditorModel(
                currentProject.NumericPresentationManager,
                calcOptionsManager, 
                atablemodel.SanitaryLoadsCollectionField, 
                collectionFieldManager, 
                BasinManager, GageManager, 
                WdmrctManager, intCalcOptions, 
                label, @"SanitaryLoadsCollectionDataTable", 
                atablemodel.DomainElementID(), 
                DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
        }

        /// <summary>
        /// Wraps any table editor model in a basic table report form. It does not depend on the
        /// collection this form edits.
        /// </summary>
        public SyrofenFormModel NewGenericTableEditorFormModel(ITableEditorModel tableModel, string title, MeasureStringDelegate measureStringDelegate)
        {
            return new XtraBasicTableReportFormModel(ApplicationModel, title, tableModel, measureStringDelegate);
        }

        #endregion

        /// <summary>
        /// Hands the field, field list manager and ID to
        /// DataTableLibrary.SortSanitaryLoadsCollection. This class keeps no state of its own here.
        /// </summary>
        public void Commit(IField attribute, ICollectionFieldListManager cflm, int id)
        {
            Library.DataTableLibrary.SortSanitaryLoadsCollection(attribute, cflm, id);
        }

        /// <summary>
        /// Asks the scenario for its active numerical engine type name, keyed by
        /// "HmiScenarioResultRecord". The result selects both the calculation options ID and the
        /// options manager.
        /// </summary>
        private string NumericalEngineTypeName(IScenario scenario)
        {
            return scenario.GetActiveNumericalEngineTypeName(@"HmiScenarioResultRecord");
        }

        private bool IsAlternative
        {
            get { return m_boolIsAlternative; }
        }

        private int AlternativeID
        {
            get { return m_intAlternativeID; }
        }
    }
}
