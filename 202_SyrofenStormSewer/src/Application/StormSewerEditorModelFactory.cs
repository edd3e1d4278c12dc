/*
 * Builds the non-UI editor models for storm sewer support data: profile elements, inlets, catalog
 * conduits and gutters, pipe inventory, headloss curves, IDF storm events, pollutants,
 * pollutographs and LID controls. Most builders look up a support element manager in the current
 * project's data set by casting a SupportElementType value to int. They then pass it along with
 * the project's numeric presentation manager, undo manager, the application's support element
 * event channel and the application model itself. Each call creates a new model. The profile
 * element list view model is also stored, and CurrentProfileElementListViewEditorModel returns it.
 * That means NewProfileElementListViewEditorModel must run first, and each later call replaces
 * what the accessor returns.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.Support.Profiling;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.LoadBuilder.StormSewer;
using Syrofen.Drawing.Domain;
using Syrofen.StormSewer.Application.Support.ExtremeFlowFactors;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.StormSewer.Application.Contours;
using Syrofen.StormSewer.EditorModel.Support.SWMM;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.Application;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewer.Application
{
    /// <summary>
    /// Abstract factory for storm sewer editor models built on the water editor model factory.
    /// Inherited members supply the current domain project and the application model.
    /// </summary>
    public abstract class StormSewerEditorModelFactory : WaterEditorModelFactory
    {
        #region Public Constructors

        public StormSewerEditorModelFactory( IDomainApplicationModel domainApplicationModel )
            : base( domainApplicationModel )
        {
        }

        #endregion Public Constructors

        #region Public Methods
        /// <summary>
        /// Returns the model stored by the most recent NewProfileElementListViewEditorModel call,
        /// or null if that method has not run yet on this factory.
        /// </summary>
        public ProfileElementListViewEditorModel CurrentProfileElementListViewEditorModel()
        {
            return m_ProfileElementListViewEditorModel;
        }

        public ProfileElementPropertyEditorModel NewProfileElementPropertyEditorModel(int id, ProfileElementEditorFormModel formModel)
        {
            // The profile manager is taken from the current domain project's data set, while the
            // presentation and undo managers come through ProjectManager.CurrentProject. Both
            // routes are expected to reach the same project. The form model is handed in so the
            // editor can work with the form that owns it.
            return new ProfileElementPropertyEditorModel( "ProfileElementPropertyEditorModel",
                                                          3,
                                                          CurrentDomainProject.DomainDataSet.ProfileManager,
                                                          CurrentDomainProject,
                                                          id,
                                                          DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                          DomainApplicationModel.SupportElementEventChannel,
                                                          DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                                          DomainApplicationModel,
                                                          formModel);
        }

        public ProfileElementListViewEditorModel NewProfileElementListViewEditorModel()
        {
            // Unlike the other builders, this model is given the project manager instead of a
            // project's data managers, and nulls for the remaining slots. It is stored in the
            // field before being returned, replacing any earlier instance.
            m_ProfileElementListViewEditorModel = new ProfileElementListViewEditorModel(
                                                                        "ProfileElementEditorModel",
                                                                        3,
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        DomainApplicationModel.SupportElementEventChannel,
                                                                        null,
                                                                        DomainApplicationModel.ProjectManager, 
                                                                        null );
            return m_ProfileElementListViewEditorModel;
        }

        public override void ShowWarning( string amessage )
        {
            // A null or empty message shows nothing. Any other message appears in a plain message
            // box with no caption.
            if (amessage != null && amessage.Length > 0)
            {
                MessageBox.Show(amessage);
            }
        }

        public virtual InletListViewEditorModel NewInletListViewEditorModel(int selectedInletId)
        {
            // Reads the inlet manager, presentation manager and undo manager through the
            // GraphicalProject cast, so the current project must implement IGraphicalProject.
            return new InletListViewEditorModel(selectedInletId,
                                                                   GraphicalProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.InletElementManager),
                                                                   GraphicalProject.NumericPresentationManager,
                                                                   DomainApplicationModel.SupportElementEventChannel,
                                                                   GraphicalProject.UndoManager,
                                                                   DomainApplicationModel);
        }

        public CatalogConduitElementEditorModel NewCatalogConduitElementEditorModel()
        {
            // The element, table and property editor models for catalog conduits share the same
            // name, numeric argument and catalog conduit manager. They differ only in the model
            // type built and, for the property editor, the element id.
            return new CatalogConduitElementEditorModel("CatalogConduit",
                                       106,
                                       CurrentDomainProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.CatalogConduitElementManager),
                                       DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                       DomainApplicationModel.SupportElementEventChannel,
                                       DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                       DomainApplicationModel);
        }

        public CatalogConduitTableEditorModel NewCatalogConduitTableEditorModel()
        {
            return new CatalogConduitTableEditorModel("CatalogConduit",
                                       106,
                                       CurrentDomainProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.CatalogConduitElementManager),
                                       DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                       DomainApplicationModel.SupportElementEventChannel,
                                       DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                       DomainApplicationModel);
        }

        public CatalogConduitPropertyEditorModel NewCatalogConduitPropertyEditorModel(int id)
        {
            return new CatalogConduitPropertyEditorModel("CatalogConduit",
                                                         106,
                                                        CurrentDomainProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.CatalogConduitElementManager),
                                                        id,
                                                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                        DomainApplicationModel.SupportElementEventChannel,
                                                        DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                                        DomainApplicationModel);
        }
        public CatalogConduitElementListViewEditorModel NewCatalogConduitElementListViewEditorModel()
        {
            // Delegates with 0 as the selected catalog conduit id, matching the default used by
            // the form factory's catalog conduit list control.
            return NewCatalogConduitElementListViewEditorModel(0);
        }

        public CatalogConduitElementListViewEditorModel NewCatalogConduitElementListViewEditorModel(int selectedCatalogConduitId)
        {

            return new CatalogConduitElementListViewEditorModel(selectedCatalogConduitId, 
                                                           "CatalogConduitElementListViewEditorModel",
                                                           106,
                                                          CurrentDomainProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.CatalogConduitElementManager),
                                                          DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                          DomainApplicationModel.SupportElementEventChannel,
                                                          DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                                          DomainApplicationModel);
        }

        public CatalogGutterElementListViewEditorModel NewCatalogGutterElementListViewEditorModel(int id)
        {
            // Built like the catalog conduit list view but against the catalog gutter manager. The
            // local variable is returned unchanged.
            CatalogGutterElementListViewEditorModel editorModel = new CatalogGutterElementListViewEditorModel(
                id,
                "CatalogGutterElementListViewEditorModel",
                20,
                CurrentDomainProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.CatalogGutter),
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                DomainApplicationModel.SupportElementEventChannel,
                DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                DomainApplicationModel);

            return editorModel;
        }

        public StormSewerPipeInventoryTableEditorModel NewStormSewerPipeInventoryTableEditorModel(int conduitShape)
        {
            // The pipe inventory works on the whole data set rather than one support element
            // manager, and the conduit shape is passed through unchecked. The cast throws if the
            // current project is not an IDomainProject.
            return new StormSewerPipeInventoryTableEditorModel(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet,
                                                               DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                               conduitShape);
        }

        public FlowHeadlossCurveListViewEditorModel NewFlowHeadlossCurveListViewEditorModel(int selectedCurveId)
        {
            // Headloss curves are edited through the generic headloss element manager, with the
            // selected curve id passed first.
            return new FlowHeadlossCurveListViewEditorModel(selectedCurveId,
                                                           GraphicalProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.GenericHeadlossElementManager),
                                                                   GraphicalProject.NumericPresentationManager,
                                                                   DomainApplicationModel.SupportElementEventChannel,
                                                                   GraphicalProject.UndoManager,
                                                                   DomainApplicationModel);
        }

        public virtual IDFStormEventsTreeViewEditorModel NewIDFStormEventsTreeViewEditorModel( int id )
        {
            // The tree's expansion state manager comes from the project's lead file. Both casts
            // throw InvalidCastException if the project is not a ProjectBase or its lead file is
            // not a StormSewerSettingsFile.
            TreeExpandedStateManager expansionManager = ((StormSewerSettingsFile)((ProjectBase)GraphicalProject).LeadProjectFile).StormEventTreeExpandedStateManager;
            // Unlike the list view builders, this model gets the whole data set and no undo
            // manager or event channel, only the expansion state manager.
            return new IDFStormEventsTreeViewEditorModel(id,
                                                         null, //treeViewAdapter: null is Okay
                                                         GraphicalProject.DomainDataSet,
                                                         GraphicalProject.NumericPresentationManager,
                                                         DomainApplicationModel,
                                                         expansionManager);
        }

        public PollutantElementListViewEditorModel NewPollutantElementListViewEditorModel(int id)
        {
            // The pollutant list view and the pollutant report below use the same pollutant
            // manager and the same name-number pair, but the id goes first here and later in the
            // report.
            return new PollutantElementListViewEditorModel(id,
                                                           "PollutantElementListViewEditorModel",
                                                           4,
                                                          GraphicalProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.PollutantElementManager),
                                                          GraphicalProject.NumericPresentationManager,
                                                          DomainApplicationModel.SupportElementEventChannel,
                                                          GraphicalProject.UndoManager,
                                                          DomainApplicationModel);
        }

        public PollutantElementReportEditorModel NewPollutantElementReportEditorModel(int id)
        {
            // For the report, the id is passed after the undo manager and before the application
            // model.
            return new PollutantElementReportEditorModel("PollutantElementReportEditorModel",
                                                         4,
                                                         GraphicalProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.PollutantElementManager),
                                                         GraphicalProject.NumericPresentationManager,
                                                         DomainApplicationModel.SupportElementEventChannel,
                                                         GraphicalProject.UndoManager,
                                                         id,
                                                         DomainApplicationModel);
        }

        public PollutographListViewEditorModel NewPollutographListViewEditorModel(int elementID)
        {
            return new PollutographListViewEditorModel(elementID,
                                                       GraphicalProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.PollutographElementManager),
                                                       GraphicalProject.NumericPresentationManager,
                                                       DomainApplicationModel.SupportElementEventChannel,
                                                       GraphicalProject.UndoManager,
                                                       DomainApplicationModel);
        }

        public PollutographReportEditorModel NewPollutographReportEditorModel(int aintId, ICommandItem acommandItem)
        {
            // The pollutograph report takes the manager first and the id and command item last,
            // with no name or number arguments.
            return new PollutographReportEditorModel(GraphicalProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.PollutographElementManager),
                                                     GraphicalProject.NumericPresentationManager,
                                                     DomainApplicationModel.SupportElementEventChannel,
                                                     GraphicalProject.UndoManager,
                                                     DomainApplicationModel,
                                                     aintId,
                                                     acommandItem);
        }

        public LIDControlElementListViewEditorModel NewLIDControlElementListViewEditorModel(int id)
        {
            // LID controls are looked up under SupportElementType.LIDControl and use the
            // CurrentDomainProject route rather than GraphicalProject.
            LIDControlElementListViewEditorModel editorModel = new LIDControlElementListViewEditorModel(
                                                                        id,
                                                                        "LIDControlElementListViewEditorModel",
                                                                        21,
                                                                        CurrentDomainProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.LIDControl),
                                                                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                                        DomainApplicationModel.SupportElementEventChannel,
                                                                        DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                                                        DomainApplicationModel);

            return editorModel;

        }

        #endregion Public Methods

        #region Private Properties

        /// <summary>
        /// Re-casts CurrentDomainProject on every access, so it always reflects the current project
        /// and throws InvalidCastException when that project is not an IGraphicalProject.
        /// </summary>
        private IGraphicalProject GraphicalProject
        {
            get { return (IGraphicalProject)CurrentDomainProject; }
        }


        #endregion Private Properties

        #region Private Fields

        /// <summary>
        /// The profile element list view model from the latest NewProfileElementListViewEditorModel
        /// call. It stays null until that call and is overwritten on each later call.
        /// </summary>
        private ProfileElementListViewEditorModel m_ProfileElementListViewEditorModel;
        
        #endregion Private Fields
    }

}
