/*
 * Builds the editor form model for hydrology alternative records: it creates the hydrology record
 * table model, a column filter list view and a selection-set context menu on first access, caches
 * them in fields, and releases the first two in Dispose. ShowReport turns a hydrology table editor
 * model into a one-section report for the current alternative, and NewAlternativeTableEditorModel
 * picks which table editor model to build for a domain element type. The context menu depends on
 * the table model, so reading the menu first also creates the table.
 */
using System;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewer.EditorModel;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Reporting.Forms;
using Syrofen.StormSewer.Application.DockingManagers;
using Syrofen.StormSewer.Application.Support;
using Syrofen.StormSewer.EditorModel.Alternatives;
using Syrofen.StormSewer.Support.Alternatives;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;


namespace Syrofen.StormSewer.Application.Alternatives
{
    /// <summary>
    /// Form model for editing hydrology alternative records.
    /// </summary>
    public class HydrologyAlternativeEditorFormModel : StormSewerAlternativeRecordTableFormModelBase
    {
        private SelectionSetContextMenu m_contextMenuSelectionSet;
        private HydrologyAlternativeRecordTableEditorModel m_tableModelHydrologyAlternative;
        private HydrologyColumnFilterListViewEditorModel m_listViewFilter;

        /// <summary>
        /// All arguments go unchanged to the base constructor; this overload takes the alternatives
        /// tree and node models instead of an alternative.
        /// </summary>
        public HydrologyAlternativeEditorFormModel(IParentFormUIModel parentFormUIModel,AlternativesTreeEditorModel treeEditorModel,
            ITreeNodeModel treeNodeModel, string astringName, IApplicationModel amodel, IFeatureManager featureManager,
            ZoomToElementHandler zoomToElement, ISelectionInteraction selectionInteraction, ISelectionSetInteraction selectionSetInteraction)
            : base( parentFormUIModel, treeEditorModel, treeNodeModel, astringName, amodel, featureManager, zoomToElement, selectionInteraction, selectionSetInteraction )
		{
		}
        /// <summary>
        /// This overload binds the form directly to the given alternative, with all other arguments
        /// passed to the base.
        /// </summary>
        public HydrologyAlternativeEditorFormModel(IParentFormUIModel parentFormUIModel,
			string astringName, IApplicationModel amodel, IAlternative aalternative, IFeatureManager featureManager,
			ZoomToElementHandler zoomToElement, ISelectionInteraction selectionInteraction, ISelectionSetInteraction selectionSetInteraction)
            : base( parentFormUIModel, astringName, amodel, aalternative, featureManager, zoomToElement, selectionInteraction, selectionSetInteraction )
		{
		}

		#region SyrofenFormModel Members
		/// <summary>
		/// Shows the report.
		/// </summary>
		/// <param name="aeditormodel">The editor model.</param>
        public override void ShowReport( IEditorModel aeditormodel )
		{
			// The finally block pairs the ReportCompleted notice with the ReportRunning notice and
			// closes the progress form, even when a cast or the report run throws.
			try
			{
                DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( this, ApplicationChangeType.ReportRunning );

				// The editor model must be a HydrologyAlternativeRecordTableEditorModel, or the
				// cast throws and only the finally block runs.
				var tableEditorModel = ( ITableEditorModel )aeditormodel;
				var repGen = ( ( HydrologyAlternativeRecordTableEditorModel )tableEditorModel ).NewReportGenerator( Alternative.Id );
                // The collection holds a single generator, built for the current alternative's Id,
                // and its first report section has group headers turned off.
                var repGenColl = new ReportGeneratorCollection();
				( ( ITableReportSection )repGen.ReportSections[ 0 ] ).DisplayGroupHeader = false;
				( ( ITableReportSection )repGen.ReportSections[0] ).UseGroupHeader = false;
                repGenColl.Add( repGen );

                // The using block disposes the report model before the finally block closes the
                // forms.
                using ( var repSetModel = new XtraGenericReportModel( DomainApplicationModel.ProjectManager.CurrentProject, repGenColl ) )
				{
					repSetModel.MeasureStringDelegate = (Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate)MeasureStringDelegate;
					repSetModel.UsePageBreak = false;
					
					// The progress form is not kept in a variable; FormManager.Current.CloseAll in
					// the finally block is what closes it.
					new EyeCandyProgressForm( repSetModel );

                	// The report is opened only when RunReport returns true.
                	if ( repSetModel.RunReport() )
					{
                        repSetModel.OpenReport();
					}
				}
			}
			finally
			{
				FormManager.Current.CloseAll();
                DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( this, ApplicationChangeType.ReportCompleted );
			}

		}

		/// <summary>
		/// Uses the custom editor.
		/// </summary>
		/// <returns></returns>
		public override bool UseCustomEditor()
		{
			// Always reports that a custom editor is used.
			return true;
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		public override void Dispose()
		{
			// The filter and the table model are disposed and nulled before the base, so a later
			// getter call would build fresh instances.
			if (m_listViewFilter != null)
			{
				m_listViewFilter.Dispose();
			}
			m_listViewFilter = null;
			if (m_tableModelHydrologyAlternative != null)
			{
				m_tableModelHydrologyAlternative.Dispose();
			}
			m_tableModelHydrologyAlternative = null;
			base.Dispose();
		}
		#endregion

		#region StormSewerFormModelBase Members
		/// <summary>
		/// Gets the help id.
		/// </summary>
		/// <value>The help id.</value>
		public override string HelpId
		{
            get { return "45024"; }
		}
		#endregion

        #region Public Properties

		public HydrologyColumnFilterListViewEditorModel FilterListView
		{
			get
			{
				if ( m_listViewFilter == null )
				{
					// The element manager's flag is true only when the product is StormCAD or
					// StormCADSubmittal, and the numeric presentation manager current at first
					// access is kept.
					m_listViewFilter = new HydrologyColumnFilterListViewEditorModel( 
                        new HydrologyColumnFilterElementManager(ApplicationDescription.HmiProduct == ( int )HmiProductBeta.StormCAD || ApplicationDescription.HmiProduct == ( int )HmiProductBeta.StormCADSubmittal),
						CurrentNumericPresentationManager );
				}
				return m_listViewFilter;
			}
		}
		
		/// <summary>
		/// Gets the hydrology alternative record table model.
		/// </summary>
		/// <value>The hydrology alternative record table model.</value>
		public HydrologyAlternativeRecordTableEditorModel HydrologyAlternativeTableModel
		{
			get
			{
				if ( m_tableModelHydrologyAlternative == null )
				{
					// The cast throws if GetNewTableEditorModel returns anything other than the
					// hydrology table type for this element id.
					m_tableModelHydrologyAlternative = ( HydrologyAlternativeRecordTableEditorModel )GetNewTableEditorModel( ( int )DomainElementType.HydrologyAlternativeRecordElements );
				}
				return m_tableModelHydrologyAlternative;
			}
		}

		/// <summary>
		/// Gets the selection set context menu.
		/// </summary>
		/// <value>The selection set context menu.</value>
        public SelectionSetContextMenu SelectionSetContextMenu
		{
			get
			{
				if ( m_contextMenuSelectionSet == null )
				{
					m_contextMenuSelectionSet = new SelectionSetContextMenu();
                    // The interaction is assigned before LoadContextMenu, which also receives it
                    // along with the hydrology table model, creating that model if needed.
                    m_contextMenuSelectionSet.SelectionSetInteraction = SelectionSetInteraction;
					m_contextMenuSelectionSet.LoadContextMenu( ( IDomainProject )DomainApplicationModel.ProjectManager.CurrentProject, HydrologyAlternativeTableModel, SelectionSetInteraction );
				}
				return m_contextMenuSelectionSet;
			}
		}
		#endregion


		#region Protected Methods
		/// <summary>
		/// Gets the alternative table editor model.
		/// </summary>
		/// <param name="domainElementType">Type of the domain element.</param>
		/// <returns></returns>
		protected override ITableEditorModel NewAlternativeTableEditorModel( IDomainElementManager domainElementManager,
			IDomainElementType domainElementType, IAlternative alternative  )
		{
			// The element manager is handed on as the table's manager, as the storm-sewer product's
			// alternative table form model does.
			var stormManager = domainElementManager;
			// The interface Id is cast to DomainElementType, and any id without a matching case
			// falls to the default branch.
			DomainElementType d = ( DomainElementType ) domainElementType.Id;
			switch ( d )
			{
				case DomainElementType.HydrologyAlternativeRecordElements:
					// For HydrologyAlternativeRecordElements, the new table wraps the factory's
					// alternative table model for the same id and uses the current project's undo
					// manager, the element event channel and the project itself.
					return new HydrologyAlternativeRecordTableEditorModel(
						( ( DomainApplicationModel )DomainApplicationModel ).EditorModelFactory.GetAlternativeTableEditorModel( domainElementType.Id ),
						alternative, domainElementType, stormManager, CurrentNumericPresentationManager, 
						DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, DomainApplicationModel.DomainElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
				default:
					// Every other element type is built by the base implementation with the
					// original arguments.
					return base.NewAlternativeTableEditorModel(domainElementManager, domainElementType, alternative);
			}
		}
		#endregion
	}
}
