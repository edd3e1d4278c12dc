/*
 * Backs the design constraints dialog for a single alternative. It lazily builds one system-level
 * constraints editor model and three alternative record table models for conduits, gravity
 * structures and catch basins. Each is bound to the alternative given at construction and to
 * services taken from the current project. Ok sorts four constraint tables before the base Ok
 * runs, and Dispose releases whichever models were built. The report method assembles the
 * constraint tables and three element tables into one report, run behind a progress form.
 */
using System;
using Syrofen.Drawing;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.StormSewer.EditorModel.Alternatives;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Application.Alternatives
{
    public class DesignConstraintsSystemAlternativeEditorFormModel :
        SyrofenFormModel
    {
        #region Private Variables
        /// <summary>
        /// Set once by the constructor; every editor model and the alternative label refer to it.
        /// </summary>
        private IAlternative                                  m_alternative;

        /// <summary>
        /// The four models below start null and are created by their property getters; Dispose
        /// releases and clears only those that were built.
        /// </summary>
        private DesignConstraintsSystemAlternativeEditorModel m_designConstraintsEditorModel;
        private StormSewerAlternativeRecordTableEditorModel   m_conduitDesignAlternativeRecordTableModel;
        private StormSewerAlternativeRecordTableEditorModel   m_gravityStructureDesignAlternativeRecordTableModel;
        private StormSewerAlternativeRecordTableEditorModel   m_catchbasinDesignalternativeRecordTableModel;
        #endregion


        /// <summary>
        /// Constructor
        /// </summary>
        public DesignConstraintsSystemAlternativeEditorFormModel(IApplicationModel aapplicationModel, IAlternative aalternative)
            : base("DesignConstraints", aapplicationModel)
        {
            m_alternative = aalternative;
        }

        public void OpenBeSearch()
        {
            // Opens the help topic for automated design through the application's action factory.
            ApplicationModel.GetActionFactory<ActionFactory>()
                            .GetOpenBeHelpTopicAction(BeHelpTopicType.AutomatedDesign)
                            .Execute();
        }

        /// <summary>
        /// Required to sort the velocity, slope, percent full and cover versus rise tables
        /// </summary>
        public override void Ok()
        {
            // Each table is sorted in descending order and stored through
            // DesignConstraintsSystemAlternativeEditorModel. That model is created here if the
            // dialog never used it. All four sorts finish before base.Ok runs.
            DesignConstraintsSystemAlternativeEditorModel.SortCollectionAndStore(
                "SystemVelocityVersusRiseTable", SortOrder.Descending);

            DesignConstraintsSystemAlternativeEditorModel.SortCollectionAndStore(
                "SystemSlopeVersusRiseTable", SortOrder.Descending);

            DesignConstraintsSystemAlternativeEditorModel.SortCollectionAndStore(
                "SystemPercentFullVersusRiseTable", SortOrder.Descending);

            DesignConstraintsSystemAlternativeEditorModel.SortCollectionAndStore(
                "SystemCoverVersusRiseTable", SortOrder.Descending);

            // continue
            base.Ok();
        }

        public bool SupportsInlet()
        {
            // True only when the current data set type contains domain element type id 2.
            IDomainDataSetType domainDataSetType = this.DomainDataSet.DomainDataSetType();
            return (domainDataSetType.DomainElementTypeExists(2));
        }

        public bool SupportsTractiveStress()
        {
            // False for product ids 9 and 2, and true for every other id.
            return ApplicationDescription.HmiProduct != 9 &&
                ApplicationDescription.HmiProduct != 2;
        }

        public override void Dispose()
        {
            // Each model is disposed if it was built, and its field is reset to null, so a later
            // getter call would build a fresh one. base.Dispose runs last, after the owned models
            // are released.
            if (m_designConstraintsEditorModel != null)
            {
                m_designConstraintsEditorModel.Dispose();
            }
            m_designConstraintsEditorModel                  = null;


            if (m_conduitDesignAlternativeRecordTableModel != null)
            {
                m_conduitDesignAlternativeRecordTableModel.Dispose();
            }
            m_conduitDesignAlternativeRecordTableModel      = null;


            if (m_gravityStructureDesignAlternativeRecordTableModel != null)
            {
                m_gravityStructureDesignAlternativeRecordTableModel.Dispose();
            }
            m_gravityStructureDesignAlternativeRecordTableModel      = null;


            if (m_catchbasinDesignalternativeRecordTableModel != null)
            {
                m_catchbasinDesignalternativeRecordTableModel.Dispose();
            }
            m_catchbasinDesignalternativeRecordTableModel   = null;

            base.Dispose();
        }

        public void ShowDesignConstraintsAlternativeReport(string title, MeasureStringDelegate measureStringDelegate, params ITableEditorModel[] tables)
        {
            // Velocity, Cover, Slope, and Percent Full constraints, and Gravity Pipe, control structure, and 
            // Inlet tables should all be passed in as ITableEditorModel objects in the parameter array.
            if (tables.Length != 7)
            {
                // The count is checked before any entry is read, so passing six tables raises this
                // exception. Entries 4 and 5 must also be non-null because their labels are read,
                // while entry 6 may be null.
                throw new System.IndexOutOfRangeException("Must specify 7 tables:  Velocity, Cover, Slope, Part Full constraints, Gravity Pipe, Structure, Inlet tables");
            }

            // Entries 0 to 3 go to the system editor model's generator, which builds the
            // constraint sections. The element tables are appended after them in order.
            IReportGenerator reportGenerator = 
                DesignConstraintsSystemAlternativeEditorModel.NewReportGenerator(title, tables[0], tables[1], tables[2], tables[3]);

            // Create a new report section for the Gravity pipe table
            ITableReportSection tableReportSection = new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection("GravityPipeTable", tables[4].Label, reportGenerator, tables[4]);
            // All three element sections use the same layout: wrapped tables with borders, group
            // headers, column widths measured in characters and no page break before the section.
            tableReportSection.AddPageBreak                 = false;
            tableReportSection.DisplayGroupHeader           = true;
            tableReportSection.UseBorders                   = true;
            tableReportSection.UseColumnWidthInCharacters   = true;
            tableReportSection.UseGroupHeader               = true;
            tableReportSection.WrapTable                    = true;
            reportGenerator.ReportSections.Add(tableReportSection);

            // Create a new report section for the Control Structure table
            tableReportSection = new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection("GravityStructure", tables[5].Label, reportGenerator, tables[5]);

            tableReportSection.AddPageBreak                 = false;
            tableReportSection.DisplayGroupHeader           = true;
            tableReportSection.UseBorders                   = true;
            tableReportSection.UseColumnWidthInCharacters   = true;
            tableReportSection.UseGroupHeader               = true;
            tableReportSection.WrapTable                    = true;
            reportGenerator.ReportSections.Add(tableReportSection);

            // Create a new report section for the Inlet table
            if (tables[6] != null)
            {
                // A null inlet entry simply leaves this section out of the report.
                tableReportSection = new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection("InletTable", tables[6].Label, reportGenerator, tables[6]);

                tableReportSection.AddPageBreak                 = false;
                tableReportSection.DisplayGroupHeader           = true;
                tableReportSection.UseBorders                   = true;
                tableReportSection.UseColumnWidthInCharacters   = true;
                tableReportSection.UseGroupHeader               = true;
                tableReportSection.WrapTable                    = true;
                reportGenerator.ReportSections.Add(tableReportSection);
            }

            // The report model takes a collection of generators, here holding the single one built
            // above.
            ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
            reportGeneratorCollection.Add(reportGenerator);

            // The using block disposes the report model after the report has been run and, when
            // RunReport returns true, opened.
            using (XtraGenericReportModel xtraGenericReportModel = 
                           new XtraGenericReportModel(
                                        DomainApplicationModel.ProjectManager.CurrentProject,
                                        reportGeneratorCollection))
            {
                xtraGenericReportModel.MeasureStringDelegate = measureStringDelegate;
                // The progress form is tied to the report model and the owner window and is not
                // referenced again. The finally block closes every form held by FormManager
                // whether RunReport succeeds, fails or throws.
                EyeCandyProgressForm progressForm = new EyeCandyProgressForm(xtraGenericReportModel,ApplicationModel.UserInterface.OwnerWindow);
                try
                {
                    if (xtraGenericReportModel.RunReport())
                    {
                        xtraGenericReportModel.OpenReport();
                    }
                }
                finally
                {
                    FormManager.Current.CloseAll();
                }
            }
        }


        #region Public Editor Models
        /// <summary>
        /// Label of the alternative this dialog edits.
        /// </summary>
        public string AlternativeLabel
        {
            get
            {
                return Alternative.Label;
            }
        }


        public DesignConstraintsSystemAlternativeEditorModel
            DesignConstraintsSystemAlternativeEditorModel
        {
            get
            {
                if (m_designConstraintsEditorModel == null)
                {
                    // Created on first access with the current project's presentation, event and
                    // undo services; later calls return the same instance.
                    m_designConstraintsEditorModel = new
                        DesignConstraintsSystemAlternativeEditorModel(
                            "DesignConstraints",
                            Alternative.Manager, NumericPresentationManager,
                            DomainApplicationModel.ModelingElementEventChannel,
                            UndoManager, Alternative, DomainApplicationModel,
                            0);
                }
                return m_designConstraintsEditorModel;
            }
        }


        public StormSewerAlternativeRecordTableEditorModel
            DesignConstraintsAlternativeConduitTableEditorModel
        {
            get
            {
                if (m_conduitDesignAlternativeRecordTableModel == null)
                {
                    // The conduit table starts from the factory's alternative table model for the
                    // conduit element manager type, cast to IAlternativeTableEditorModel.
                    IAlternativeTableEditorModel alternativeTable =
                        (IAlternativeTableEditorModel)DomainAppModel.EditorModelFactory
                             .GetAlternativeTableEditorModel((int)DomainElementType.ConduitElementManager);

                    m_conduitDesignAlternativeRecordTableModel = new
                        DesignConstraintsConduitAlternativeRecordTableEditorModel(
                            alternativeTable,
                            Alternative, DomainDataSet.DomainDataSetType().DomainElementType((int)DomainElementType.ConduitElementManager),
                            DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager),
                            NumericPresentationManager,
                            UndoManager, DomainElementEventChannel,DomainProject);

                    // Sort and filter contexts are set to empty arrays before ApplySortFilter, so
                    // it runs with no sort or filter entries. Initialization follows only after
                    // that.
                    m_conduitDesignAlternativeRecordTableModel.SortContext =
                        new TableEditorSortContext[] { };
                    m_conduitDesignAlternativeRecordTableModel.FilterContext =
                        new TableEditorFilterContext[] { };
                    m_conduitDesignAlternativeRecordTableModel.ApplySortFilter();
                    m_conduitDesignAlternativeRecordTableModel.InitializeEditorModel();
                }
                return m_conduitDesignAlternativeRecordTableModel;
            }
        }


        public StormSewerAlternativeRecordTableEditorModel
            DesignConstraintsAlternativeGravityStructureTableEditorModel
        {
            get
            {
                if (m_gravityStructureDesignAlternativeRecordTableModel == null)
                {
                    // Structures have no factory call like conduits and catch basins; their base
                    // table is built directly, and the element type and manager both come from
                    // the gravity structure element type.
                    ITableEditorModel gravityStructureTableEditorModel = new GravityStructureAlternativeTableEditorModel(
                        "GravityStructure", (int)DomainElementType.GravityStructureElementManager, 
                        DomainDataSet.DomainElementManager((int)DomainElementType.GravityStructureElementManager),
                        NumericPresentationManager, DomainElementEventChannel, UndoManager, DomainProject, DomainApplicationModel, null);

                    // From here the sequence matches conduits: wrap the base table with the
                    // alternative, empty the sort and filter contexts, apply them, then
                    // initialize.
                    m_gravityStructureDesignAlternativeRecordTableModel = new
                        DesignConstraintsGravityStructureAlternativeRecordTableEditorModel(
                            gravityStructureTableEditorModel,
                            Alternative, DomainDataSet.DomainDataSetType().DomainElementType((int)DomainElementType.GravityStructureElementManager),
                            DomainDataSet.DomainElementManager((int)DomainElementType.GravityStructureElementManager),
                            NumericPresentationManager,
                            UndoManager, DomainElementEventChannel, DomainProject);

                    m_gravityStructureDesignAlternativeRecordTableModel.SortContext =
                        new TableEditorSortContext[] { };
                    m_gravityStructureDesignAlternativeRecordTableModel.FilterContext =
                        new TableEditorFilterContext[] { };
                    m_gravityStructureDesignAlternativeRecordTableModel.ApplySortFilter();
                    m_gravityStructureDesignAlternativeRecordTableModel.InitializeEditorModel();
                }
                return m_gravityStructureDesignAlternativeRecordTableModel;
            }
        }


        public StormSewerAlternativeRecordTableEditorModel
            DesignConstraintsAlternativeCatchbasinTableEditorModel
        {
            get
            {
                if (m_catchbasinDesignalternativeRecordTableModel == null)
                {
                    // Catch basins follow the conduit pattern, using the catch basin element
                    // manager type for the factory, element type and manager.
                    IAlternativeTableEditorModel alternativeTable =
                           (IAlternativeTableEditorModel)DomainAppModel.EditorModelFactory
                               .GetAlternativeTableEditorModel((int)DomainElementType.CatchBasinElementManager);

                    m_catchbasinDesignalternativeRecordTableModel = new
                        DesignConstraintsCatchbasinAlternativeRecordTableEditorModel(
                        alternativeTable,
                        Alternative,
                        DomainDataSet.DomainDataSetType().DomainElementType(
                                        (int)DomainElementType.CatchBasinElementManager),
                        DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager), NumericPresentationManager,
                        UndoManager, DomainElementEventChannel,DomainProject);

                    m_catchbasinDesignalternativeRecordTableModel.SortContext =
                        new TableEditorSortContext[] { };
                    m_catchbasinDesignalternativeRecordTableModel.FilterContext =
                        new TableEditorFilterContext[] { };
                    m_catchbasinDesignalternativeRecordTableModel.ApplySortFilter();
                    m_catchbasinDesignalternativeRecordTableModel.InitializeEditorModel();
                }
                return m_catchbasinDesignalternativeRecordTableModel;
            }
        }
        #endregion
        #region Private Properties
        private DomainApplicationModel DomainAppModel
        {
            get
            {
                // Cast to the concrete DomainApplicationModel, whose EditorModelFactory supplies
                // the conduit and catch basin base tables.
                return (DomainApplicationModel)(base.DomainApplicationModel);
            }
        }

        /// <summary>
        /// Gets the domain project.
        /// </summary>
        private IDomainProject DomainProject
        {
            get
            {
                // Read from the project manager on each access. Models built later pick up
                // whatever project is current at that time, while models already built keep what
                // they were given.
                return (IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get
            {
                // Data set of the current project, read on every access.
                return DomainProject.DomainDataSet;
            }
        }

        private IAlternative Alternative
        {
            get
            {
                return m_alternative;
            }
        }

        private NumericPresentationManager NumericPresentationManager
        {
            get
            {
                // Taken from the current project at each access, as is the undo manager below.
                return DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager;
            }
        }

        private DomainElementEventChannel DomainElementEventChannel
        {
            get
            {
                // Event channel passed to the record table models so they share the application's
                // element event channel.
                return DomainApplicationModel.DomainElementEventChannel;
            }
        }

        private UndoManager UndoManager
        {
            get
            {
                return DomainApplicationModel.ProjectManager.CurrentProject.UndoManager;
            }
        }

        #endregion
    }
}
