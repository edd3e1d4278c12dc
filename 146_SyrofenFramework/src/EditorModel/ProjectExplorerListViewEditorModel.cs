/*
 * Shows the projects held by a project manager as rows of a list view, one row per project in its
 * project list, with rows addressed by their index in that list. Rows and columns are read-only:
 * the model defines three read-only fields, shows two of them as columns, and turns down
 * check-box, sorting, reordering and label edits. Each row's label falls back to a name built from
 * the project's path when the project cannot supply its own. Its icon depends on whether the
 * project is open and whether it is current. The model subscribes to the manager's opened,
 * changed, renamed and closed events in the constructor and removes them in Dispose. Each event
 * moves the current position to the affected project and resets the whole list, unless
 * IgnoreProjectUpdate is set.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
	#region Class ProjectExplorerListViewEditorModel
	public class ProjectExplorerListViewEditorModel : ListManagerEditorModelBase, IListViewEditorModel
	{
		#region Fields (3)

		/// <summary>
		/// When true, all four project event handlers return without touching Position or raising a
		/// list reset, so the caller can change projects in bulk without the view redrawing each
		/// time.
		/// </summary>
		private bool m_ignoreProjectUpdate;

		private int m_intPosition = NO_POSITION;

		private IList m_listColumnDefinitions = new ArrayList( 1 );

		#endregion Fields

		#region Constructors (1)

		public ProjectExplorerListViewEditorModel( IListManager amanagerProject )
			: base( amanagerProject, "ProjectExplorerListViewEditorModel", null )
		{
			// Order matters: the column definitions look up field definitions by name, so the
			// fields must already exist when the columns are built.
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
			InitializeEvents();
		}

		#endregion Constructors

		#region Methods (34)

		// Public Methods (9) 

		public override void Dispose()
		{
			// Unsubscribing first removes this model's handlers from the project manager's events,
			// so the manager no longer holds a reference to it.
			DisposeEvents();
			base.Dispose();
		}

		public bool SetRowLabelAt( int aintPosition, string astringLabel )
		{
			// Returning false tells the caller that row labels cannot be changed, matching
			// SupportsRowLabelEditing.
			return false;
		}

		public int GetIndexOfImageAt( int aintPosition )
		{
			return GetImageIndex( aintPosition );
		}

		public bool GetCheckedAt( int aintPosition )
		{
			return false;
		}

		public bool SetCheckedAt( int aintPosition, bool aboolChecked )
		{
			return false;
		}

		public string GetRowLabelAt( int aintIndex )
		{
            // The cast to ProjectBase happens outside the try, so an entry that is not a
            // ProjectBase throws here rather than falling back to the path-based label.
            ProjectBase project = (ProjectBase)( this.ProjectManager.Projects[ aintIndex ] );
            string strLabel;
            //The label may not be accessible if the project is not open.
            try
            {
                // Reading Label can throw for a project that is not open; the catch builds a
                // substitute label from the document name in the project's full path and its lead
                // file extension.
                strLabel = ( (IProject)this.ProjectManager.Projects[ aintIndex ] ).Label;
            }
            catch
            {
                ProjectWiseDocumentSpecification docSpec = new ProjectWiseDocumentSpecification( project.FullPath );
                strLabel = TextManager.Current[ "hfe.ProjectExplorerListViewRowLabelAtDocumentNameLeadFileExtension", new String[] {docSpec.DocumentName, 
                                                                                                                    project.LeadFileExtension } ];
            }

            // A dirty project has its label passed through the LabelStar text resource, so unsaved
            // projects get a marked label whichever way the label was obtained.
            if ( ( (IProject)this.ProjectManager.Projects[ aintIndex ] ).IsDirty )
            {
                strLabel = TextManager.Current[ "hfe.ProjectExplorerListViewRowLabelAtLabelStar", new String[] { strLabel } ];
            }
            return strLabel;
		}

		public void NotifyValueSet( FieldDefinitionBase fieldDefinitionBase )
		{
			base.NotifyValueSet( fieldDefinitionBase );
		}

		public void Refresh()
		{
			// A reset with an empty index list tells listeners to reload every row rather than
			// specific ones.
			OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, new ArrayList() ) );
		}

		public void RefreshImage()
		{
			IList listIndices = new ArrayList( 1 );
			// Only the row at the current position is reported as modified, with a LabelChanged
			// attribute change, so only that row's label and icon are redrawn.
			listIndices.Add( this.Position );

			OnItemsChanged(
				new ListViewItemsChangedEventArgs(
					ItemChangeType.ItemsModified, listIndices, ListViewItemAttributeChangeType.LabelChanged ) );
		}

		// Public Property Methods (15) 

		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}

		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}

		public override bool AllowRemove
		{
			get
			{
				return false;
			}
		}

		public IProjectManager ProjectManager
		{
			get
			{
				// Throws an InvalidCastException if the list manager given to the constructor is
				// not a ProjectListManager; every project lookup in this class goes through here.
				return ( (ProjectListManager)( this.ListManager ) ).ProjectManager;
			}
		}

		public bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowLabelEditing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowHeightResizing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get
			{
				return false;
			}
		}

		public IList ColumnDefinitions
		{
			get
			{
				return m_listColumnDefinitions;
			}
		}

		public override int ElementTypeID
		{
			get
			{
				return 0;
			}
		}

		public bool IgnoreProjectUpdate
		{
			get
			{
				return m_ignoreProjectUpdate;
			}
			set
			{
				m_ignoreProjectUpdate = value;
			}
		}

		// Protected Methods (2) 

		protected override string LabelKey
		{
			get
			{
				return "ProjectExplorerListViewEditorModelLabelKey";
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			// The three supported fields are taken by position 0, 1 and 2, so the list manager
			// must supply at least three, in that order; each is made read-only right after being
			// added.
			IField fieldProjectExplorerLabel = this.ListManager.SupportedFields()[ 0 ];
			this.FieldDefinitions.Add( new DomainFieldDefinition( this,
				fieldProjectExplorerLabel, fieldProjectExplorerLabel.Name, String.Empty ) );
			( (FieldDefinitionBase)this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).ReadOnly = true;

            IField fieldProjectExplorerProjectWiseProject = this.ListManager.SupportedFields()[ 1 ];
            this.FieldDefinitions.Add( new DomainFieldDefinition( this,
                fieldProjectExplorerProjectWiseProject, fieldProjectExplorerProjectWiseProject.Name, String.Empty ) );
            ( (FieldDefinitionBase)this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).ReadOnly = true;

			IField fieldProjectExplorerCONNECTedProject = this.ListManager.SupportedFields()[ 2 ];
			this.FieldDefinitions.Add( new DomainFieldDefinition( this,
				fieldProjectExplorerCONNECTedProject, fieldProjectExplorerCONNECTedProject.Name, String.Empty ) );
			( (FieldDefinitionBase)this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).ReadOnly = true;
		}

		private void InitializeColumnDefinitions()
		{
			// The names passed here must match the Name of the supported fields added in
			// InitializeFieldDefinitions; the third field gets no column.
			this.ColumnDefinitions.Add( new ColumnDefinition( this.FieldDefinitionNamed( "ProjectExplorerLabelField" ), 15 ) );
			this.ColumnDefinitions.Add( new ColumnDefinition( this.FieldDefinitionNamed( "ProjectExplorerCONNECTEDProjectName" ), 15 ) );
		}

		private void InitializeEvents()
		{
			this.ProjectManager.ProjectOpened += new ProjectEventHandler( this.ProjectManager_ProjectOpened );
			this.ProjectManager.ProjectChanged += new ProjectEventHandler( this.ProjectManager_ProjectChanged );
			this.ProjectManager.ProjectRenamed += new ProjectEventHandler( this.ProjectManager_ProjectRenamed );
			this.ProjectManager.ProjectClosed += new ProjectEventHandler( this.ProjectManager_ProjectClosed );
		}

		private void DisposeEvents()
		{
			// Removing a newly created delegate works because delegates with the same target and
			// method compare equal.
			this.ProjectManager.ProjectOpened -= new ProjectEventHandler( this.ProjectManager_ProjectOpened );
			this.ProjectManager.ProjectChanged -= new ProjectEventHandler( this.ProjectManager_ProjectChanged );
			this.ProjectManager.ProjectRenamed -= new ProjectEventHandler( this.ProjectManager_ProjectRenamed );
			this.ProjectManager.ProjectClosed -= new ProjectEventHandler( this.ProjectManager_ProjectClosed );
		}
		// Private Methods (5) 

		private int GetImageIndex( int aintPosition )
		{
			// Icon index rule: a closed project gives 2, the open current project gives 1, any
			// other open project gives 0. Example: three open projects where the second is current
			// give 0, 1, 0.
			IProject project = (IProject)( this.ProjectManager.Projects[ aintPosition ] );
			if ( project.IsOpen == false )
			{
				return 2;
			}
			else if ( project == this.ProjectManager.CurrentProject )
			{
				return 1;
			}
			return 0;
		}

		private void ProjectManager_ProjectOpened( object aobject, ProjectEventArgs apea )
		{
			if ( !IgnoreProjectUpdate )
			{
				// IndexOf finds the affected project's row, so the selection follows the project
				// that raised the event before the reset reloads all rows.
				this.Position = this.ProjectManager.Projects.IndexOf( apea.Project );
				this.OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, new ArrayList() ) );
			}
		}

		private void ProjectManager_ProjectChanged( object aobject, ProjectEventArgs apea )
		{
			if ( !IgnoreProjectUpdate )
			{
				this.Position = this.ProjectManager.Projects.IndexOf( apea.Project );
				this.OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, new ArrayList() ) );
			}
		}

		private void ProjectManager_ProjectRenamed( object aobject, ProjectEventArgs apea )
		{
			if ( !IgnoreProjectUpdate )
			{
				this.Position = this.ProjectManager.Projects.IndexOf( apea.Project );
				this.OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, new ArrayList() ) );
			}
		}

		private void ProjectManager_ProjectClosed( object aobject, ProjectEventArgs apea )
		{
			if ( !IgnoreProjectUpdate )
			{
				this.Position = this.ProjectManager.Projects.IndexOf( apea.Project );
				this.OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, new ArrayList() ) );
			}
		}
		#endregion Methods
	}
	#endregion Class ProjectExplorerListViewEditorModel
}
