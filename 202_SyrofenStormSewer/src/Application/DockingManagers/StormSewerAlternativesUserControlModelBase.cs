/*
 * Provides the shared Storm Sewer model behind the dockable alternatives tree, adding to the
 * framework base the services its subclasses need and two behaviours driven by the tree. The
 * constructor passes the application and selection interactions to the base and keeps the parent
 * form UI model, feature manager and zoom handler, which are then readable only through protected
 * properties. GetActiveSelectionEditorModel turns the currently selected tree node into a
 * property-grid editor model. ShowAlternativeReport calls it to find the alternative whose records
 * go into a combined summary report.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Application.DockingManagers
{
    /// <summary>
    /// Storm Sewer dockable alternatives tree user control.
    /// </summary>
    public abstract class StormSewerAlternativesUserControlModelBase : AlternativesUserControlModelBase
    {        
        /// <summary>
        /// These three fields are written only by the constructor and are kept for subclasses,
        /// which read them through the protected properties below.
        /// </summary>
        private ZoomToElementHandler m_zoomToElement;
	    private IFeatureManager m_featureManager;
        private IParentFormUIModel m_parentFormUIModel;

        #region Constructors

        public StormSewerAlternativesUserControlModelBase( IParentFormUIModel parentFormUIModel, IDomainApplicationModel application, ZoomToElementHandler zoomToElement, IFeatureManager featureManager, ISelectionInteraction selectionInteraction, ISelectionSetInteraction selectionSetInteraction )
            : base( application, selectionInteraction, selectionSetInteraction )
        {
            m_parentFormUIModel = parentFormUIModel;
            m_featureManager = featureManager;
            m_zoomToElement = zoomToElement;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Warnings routed to this model are dropped, because the override body is empty.
        /// </summary>
        public override void ShowWarning( string astringMessage )
        {
        }

        /// <summary>
        /// Returns null when no alternative model is loaded, when no node is selected, or when the
        /// node's type is neither 0 nor 1.
        /// </summary>
        public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
        {
            if ( alternativemodel == null ) { return null; }

            IDomainProject dmcProject = ( IDomainProject ) DomainApplicationModel.ProjectManager.CurrentProject;

            ITreeNodeModel nodemodel = AlternativesTreeEditorModel.SelectedNodeModel;
            // Type 1 marks an alternative node: its Identifier is looked up in the alternative
            // manager for that same type value, and the record is wrapped in an
            // AlternativeTreeNodeEditorModel.
            if ( nodemodel != null && nodemodel.Type == 1 )
            {
                IAlternative dmc = ( IAlternative ) dmcProject.DomainDataSet.AlternativeManager( AlternativesTreeEditorModel.SelectedNodeModel.Type ).Element( ( int ) AlternativesTreeEditorModel.SelectedNodeModel.Identifier );

                return new AlternativeTreeNodeEditorModel( dmc );
            }
            else if ( nodemodel != null && nodemodel.Type == 0 )
            {
                // Type 0 marks an alternative-type node, which is resolved through the data set's
                // type description rather than through an alternative manager.
                IAlternativeType dmc = dmcProject.DomainDataSet.DomainDataSetType().AlternativeType( ( int ) nodemodel.Identifier );

                return new AlternativeTypeTreeNodeEditorModel( dmc );
            }

            return null;
        }

        /// <summary>
        /// Builds one XtraReport generator, appends the report sections produced for each editor
        /// model in array order, and then runs it. The whole run sits between started and completed
        /// notifications, and the completed notification is sent from the outer finally even if
        /// building or running the report throws.
        /// </summary>
        public override void ShowAlternativeReport( IEditorModel[] aeditormodels, string astringLabel )
        {
            try
            {
                DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( this, ApplicationChangeType.ReportGenerationStarted );

                ReportGeneratorCollection reportgenerators = new ReportGeneratorCollection( aeditormodels.Length );
                reportgenerators.Label = TextManager.Current[ "AlternativeSummaryReport", astringLabel ];

                IReportGenerator alternativereportgenerator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator( Name, reportgenerators.Label );

                foreach ( IEditorModel editormodel in aeditormodels )
                {
                    // A record editor model already knows its element, so its own ElementId
                    // selects the sections.
                    if ( editormodel is SystemAlternativeRecordEditorModelBase )
                    {
                        IReportGenerator sektionreportgenerator = ( ( SystemAlternativeRecordEditorModelBase ) editormodel ).NewReportGenerator( ( ( SystemAlternativeRecordEditorModelBase ) editormodel ).ElementId );

                        alternativereportgenerator.ReportSections.AddRange( sektionreportgenerator.ReportSections );
                    }
                    else if ( editormodel is ITableEditorModel )
                    {                        
                        // Table editor models are initialized before sorting and reporting. Any
                        // table model that is not the hydrology type is cast to the storm sewer
                        // record table type, so any other table model throws here.
                        if ( editormodel is Syrofen.StormSewer.EditorModel.Alternatives.HydrologyAlternativeRecordTableEditorModel )
                            ( ( Syrofen.StormSewer.EditorModel.Alternatives.HydrologyAlternativeRecordTableEditorModel ) editormodel ).InitializeEditorModel();
                        else
                            ( ( Syrofen.StormSewer.EditorModel.Alternatives.StormSewerAlternativeRecordTableEditorModel ) editormodel ).InitializeEditorModel();

                        ( ( ISelectableTableEditorModel ) editormodel ).FilterContext = new TableEditorFilterContext[ 0 ];
                        ( ( ISelectableTableEditorModel ) editormodel ).SortContext = new TableEditorSortContext[ 0 ];
                        ( ( ISelectableTableEditorModel ) editormodel ).ApplySortFilter();

                        // Clearing the filter and sort contexts above means the report is built
                        // from the table without the user's current filter or ordering. The
                        // alternative id comes from the tree selection, so this branch expects an
                        // alternative (Type 1) node to be selected; with a type node or no
                        // selection, the cast or the dereference throws.
                        int alternativeid = ( ( AlternativeTreeNodeEditorModel ) GetActiveSelectionEditorModel() ).AlternativeId;
                        IReportGenerator sektionreportgenerator = null;

                        // Send this alternative record to the report generator.
                        if ( editormodel is Syrofen.StormSewer.EditorModel.Alternatives.HydrologyAlternativeRecordTableEditorModel )
                            sektionreportgenerator = ( ( Syrofen.StormSewer.EditorModel.Alternatives.HydrologyAlternativeRecordTableEditorModel ) editormodel ).NewReportGenerator( alternativeid );
                        else
                            sektionreportgenerator = ( ( Syrofen.StormSewer.EditorModel.Alternatives.StormSewerAlternativeRecordTableEditorModel ) editormodel ).NewReportGenerator( alternativeid );

                        alternativereportgenerator.ReportSections.AddRange( sektionreportgenerator.ReportSections );
                    }
                }

                // Add report generator to collection.
                reportgenerators.Add( alternativereportgenerator );

                // get report results        
                using ( XtraGenericReportModel reportmodel = new XtraGenericReportModel( DomainApplicationModel.ProjectManager.CurrentProject, reportgenerators ) )
                {
                    // The report model measures strings through this control's delegate for
                    // layout, and page breaks are turned off for this summary.
                    reportmodel.MeasureStringDelegate = (Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate)MeasureStringDelegate;
                    reportmodel.UsePageBreak = false;

                    EyeCandyProgressForm eyecandy = new EyeCandyProgressForm( reportmodel, ApplicationModel.UserInterface.OwnerWindow );
                    try
                    {
                        // The report is opened only when RunReport returns true; a false result
                        // ends without opening anything.
                        if ( reportmodel.RunReport() )
                        {
                            reportmodel.OpenReport();
                        }
                    }
                    finally
                    {
                        // Closes the forms held by the form manager whether or not the run
                        // succeeded.
                        FormManager.Current.CloseAll();
                    }
                }
            }
            finally
            {
                DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( this, ApplicationChangeType.ReportGenerationCompleted );
            }
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Gets the feature manager.
        /// </summary>
        protected IFeatureManager FeatureManager
        {
            get { return m_featureManager; }
        }

        /// <summary>
        /// Gets the parent form UI model.
        /// </summary>
        /// <value>The parent form UI model.</value>
        protected IParentFormUIModel ParentFormUIModel
        {
            get { return m_parentFormUIModel; }
        }

        /// <summary>
        /// Gets the zoom to element handler.
        /// </summary>
        protected ZoomToElementHandler ZoomToElementHandler
        {
            get { return m_zoomToElement; }
        }

        #endregion
    }
}
