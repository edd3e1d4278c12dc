/*
 * Drives a property grid's upstream and downstream navigation between domain elements, and lists
 * and saves view customizations (workspaces). NavigationChanged takes candidate element IDs for
 * one direction: with several candidates it builds a context menu, and with one it stores a single
 * target ID. A menu click, NavigateUpstream or NavigateDownstream all route through
 * Element_Clicked. Element_Clicked selects or centers on the element, records it as that
 * direction's source ID, notifies the selection channel and raises NavigationCompleted. Project
 * open, change and close handlers reset the targets and menus, and a selection change to nothing
 * clears the source IDs. CurrentCustomizations and SaveCustomizationSetting read and write the
 * active workspace across the project, shared and predefined workspace managers.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Mapping.Support;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Syrofen.Mapping.Application
{
	public class PropertyGridUserControlModel : DrawingNavigationUserControlModelBase
	{
		#region Fields
		/// <summary>
		/// The previous project reported by HandleProjectChanged, or null; HandleProjectOpened
		/// reads it to carry its workspace over to a newly opened untitled project.
		/// </summary>
		private IDomainProject m_oldProject;

		/// <summary>
		/// Menus of candidate elements, built by NavigationChanged only when it receives more than
		/// one ID; null otherwise or after a reset.
		/// </summary>
		private ContextMenuStrip m_upstreamElements = null;
		private ContextMenuStrip m_downstreamElements = null;
		/// <summary>
		/// Single navigation targets consumed by NavigateUpstream and NavigateDownstream; 0 means
		/// no target, and Element_Clicked ignores an ID of 0.
		/// </summary>
		private int m_intUpstreamID;
		private int m_intDownstreamID;
		private bool m_boolSupportsNavigation;
		/// <summary>
		/// Elements last navigated to in each direction, set by Element_Clicked and zeroed when the
		/// selection becomes empty; Reset leaves them alone.
		/// </summary>
		private int m_intUpstreamSourceID;
		private int m_intDownstreamSourceID;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a PropertyGridModel object.
		/// </summary>
		/// <param name="applicationmodel">An IDomainApplicationModel Interface Object.</param>
		public PropertyGridUserControlModel(IDomainApplicationModel applicationmodel, IFeatureManager afeatureManager)
			: base("PropertyGridUserControlModel", applicationmodel, afeatureManager)
		{
		    // Subscribed here so that a cleared selection zeroes the source IDs and every
		    // selection change raises NavigationCompleted.
		    DomainApplicationModel.DomainSelectionEventChannel.SelectionChanged += DomainSelectionEventChannel_SelectionChanged;
		}
		#endregion

		#region Events
		/// <summary>
		/// Raised at the end of every Element_Clicked that has a nonzero ID and after every
		/// selection change on the domain selection channel.
		/// </summary>
		public event EventHandler NavigationCompleted;
		#endregion


		#region Methods

		/// <summary>
		/// Keeps the map's current zoom level and looks up the element's type in the current
		/// project's data set; the current project must be an IDomainProject or the type lookup
		/// dereferences null.
		/// </summary>
		public void CenterOn(int elementId)
		{
			double zoomLevel = FeatureManager.GetCurrentZoom();

			IDomainProject aproject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			int typeId = aproject.DomainDataSet.DomainElementTypeID( elementId );
			FeatureManager.CenterOn((DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject), typeId, elementId, zoomLevel  );
		}

		/// <summary>
		/// Returns true or false depending on whether or not the provided editormodel belongs to the same project as the currenproject.
		/// </summary>
		/// <param name="editorModel"></param>
		/// <returns></returns>
		public bool IsSameProject(IElementEditorModel editorModel)
		{
			// A DomainElementEditorModelBase is compared by reference against the current project;
			// any other non-null editor model counts as the same project, and null returns false.
			if(editorModel is DomainElementEditorModelBase == true)
			{
				return (editorModel as DomainElementEditorModelBase).ActiveProject() == DomainApplicationModel.ProjectManager.CurrentProject;
			}
			else
			{
				return (editorModel != null );
			}
		}

		/// <summary>
		/// Resets Upstream/Downstream Navigation
		/// </summary>
		public void Reset()
		{
			ResetUpstream();
			ResetDownstream();
		}

		/// <summary>
		/// Returns the number of selected elements.
		/// </summary>
		/// <returns></returns>
		public int GetSelectionCount()
		{
			// Only the count is returned; the identifier array filled through the out parameter is
			// discarded.
			ElementIdentifier[] ids;
			int selectionCount = MappingApplicationModel.FeatureManager.GetSelectedElementIdentifiers((IDomainProject)(DomainApplicationModel.ProjectManager.CurrentProject), out ids);
			return selectionCount;
		}
		#endregion

		#region Overrides.Events

		/// <summary>
		/// Resets navigation first. The workspace is carried over only when the previous project is
		/// still open on a shared or factory workspace and the new project is open, untitled, and
		/// still has the default workspace type with ID 0.
		/// </summary>
		public override void HandleProjectOpened(ProjectEventArgs e)
		{
			base.HandleProjectOpened(e);
			Reset();

			if (m_oldProject != null && m_oldProject.IsOpen && m_oldProject.ProjectWorkspaceManager.ActiveWorkspaceManagerType != WorkspaceManagerType.Project)
			{
				if (e.Project != null && e.Project.IsOpen && e.Project.IsUntitled)
				{
					IDomainProject savedNewProject = e.Project as IDomainProject;

					if (savedNewProject.ProjectWorkspaceManager.ActiveWorkspaceManagerType == default(WorkspaceManagerType) && savedNewProject.ProjectWorkspaceManager.ActiveWorkspaceID == 0)
					{
						//since the new custom view from faction template was created before the project is open,
						//we need to reopen the new proeject by using the previous custom view.
						savedNewProject.ProjectWorkspaceManager.ActiveWorkspaceID = m_oldProject.ProjectWorkspaceManager.ActiveWorkspaceID;
						savedNewProject.ProjectWorkspaceManager.ActiveWorkspaceManagerType = m_oldProject.ProjectWorkspaceManager.ActiveWorkspaceManagerType;
					}
				}
			}
		}

		/// <summary>
		/// Assumes the arguments are ChangedProjectEventArgs; any other ProjectEventArgs type
		/// throws InvalidCastException here. Both branches leave m_oldProject equal to the old
		/// project, or null when there is none.
		/// </summary>
		public override void HandleProjectChanged(ProjectEventArgs e)
		{
			base.HandleProjectChanged(e);
			IDomainProject oldProject = ((ChangedProjectEventArgs)e).OldProject as IDomainProject;
			
			if (oldProject != null)
			{
				m_oldProject = oldProject;
			}
			else
			{
				m_oldProject = null;
			}

			Reset();
		}

		public override void HandleProjectClosed(ProjectEventArgs e)
		{
			base.HandleProjectClosed(e);
			Reset();
		}

		/// <summary>
		/// This model never supplies a selection editor model; it always returns null.
		/// </summary>
		override public IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			return null;
		}

		/// <summary>
		/// Wraps the IDs in a set titled with the search string, replaces the project's search
		/// results with it, and passes true as the second notification argument only when more than
		/// one ID was found.
		/// </summary>
		internal void ShowFindResults (HmIDCollection elementIds, string searchString)
		{
			DrawingNavigatorElementIdsSet set = new DrawingNavigatorElementIdsSet( elementIds, TextManager.Current[ "_findresults_", searchString ] );
			CurrentProject.SearchResultsSetManager.ReplaceSearchResults(set);
			DomainApplicationModel.SearchResultsEventChannel.NotifySearchResultsChanged(set, elementIds.Count>1);
		}
		#endregion

		#region IDisposable Members

		public override void Dispose()
		{
			base.Dispose();
		}

		#endregion


		/// <summary>
		/// The ID counts as valid when it is positive and the type lookup completes. Any exception
		/// from the lookup, including one raised when there is no current domain project, yields
		/// false.
		/// </summary>
		public bool IsUpstreamIDValid()
		{

			bool valid = false;
			try
			{
				if (UpstreamSourceID < 1)
				{
					return false;
				}
				int typeID = DomainDataSet.DomainElementTypeID(UpstreamSourceID);
				valid = true;
			}
			catch
			{
				valid = false;
			}

			return valid;
		}

		/// <summary>
		/// Same check as IsUpstreamIDValid, applied to DownstreamSourceID.
		/// </summary>
		public bool IsDownstreamIDValid()
		{
			bool valid = false;
			try
			{
				if (DownstreamSourceID < 1)
				{
					return false;
				}
				int typeID = DomainDataSet.DomainElementTypeID(DownstreamSourceID);
				valid = true;
			}
			catch
			{
				valid = false;
			}

			return valid;
		}

		/// <summary>
		/// Resets the upstream navigation ids.
		/// </summary>
		public void ResetUpstream()
		{
			// Clears only the target and the menu; UpstreamSourceID keeps its value.
			m_intUpstreamID = 0;
			m_upstreamElements = null;
		}

		/// <summary>
		/// Resets the downstream navigation ids.
		/// </summary>
		public void ResetDownstream()
		{
			m_intDownstreamID = 0;
			m_downstreamElements = null;
		}


		/// <summary>
		/// With more than one ID, builds a fresh menu holding only the IDs that are active domain
		/// elements, and leaves the stored target unchanged. With one or zero IDs, drops the menu
		/// and stores the ID as the target when it is an active domain element. Otherwise it clears
		/// e.IDs, sets e.Completed to false and zeroes the target, which tells the caller nothing
		/// was navigated. Example: {5, 9} upstream with 9 inactive gives a menu with one item for
		/// 5, while {5} gives m_intUpstreamID = 5.
		/// </summary>
		public void NavigationChanged(PropertyGridNavigationChangedEventArgs e, bool isUpstream, bool addToSelection)
		{
			// A null list returns without touching the existing targets or menus.
			if( e.IDs == null )
			{
				return;
			}



			// A menu is created even for the single-ID case and is replaced by null further down.
			if (isUpstream)
			{
				m_upstreamElements = new ContextMenuStrip();
			}
			else
			{
				m_downstreamElements = new ContextMenuStrip();
			}


			if( e.IDs.Count > 1 )
			{
				for( int i = 0; i < e.IDs.Count; i ++ )
				{
					// IsDomainElement runs first, so the type lookup and the active check only see
					// positive, existing domain element IDs.
					if( IsDomainElement( e.IDs[i] ) && IsActiveFor( DomainDataSet.DomainElementTypeID( e.IDs[i] ), e.IDs[i] ) )
					{
						ToolStripMenuItem itemsToAdd = new ToolStripMenuItem( GetLabelForID( e.IDs[i] ), null, new EventHandler(Element_Clicked));

						// Element_Clicked reads this Tag back to learn the ID, the add flag and
						// the direction.
						itemsToAdd.Tag =  new Syrofen.Mapping.Support.PropertyGridNavigatingEventArgs( e.IDs[i], addToSelection, isUpstream? NavigationType.Upstream : NavigationType.Downstream, true );

						if (isUpstream)
						{
							UpstreamElements.Items.Add( itemsToAdd );
						}
						else
						{
							DownstreamElements.Items.Add( itemsToAdd );
						}
					}
				}
			}
			else
			{
				bool isActive = false;
				if (isUpstream == true)
				{

					m_upstreamElements = null;
					if( e.IDs.Count > 0 && IsDomainElement( e.IDs[ 0 ] ) )
					{
						isActive = IsActiveFor(DomainDataSet.DomainElementTypeID( e.IDs[ 0 ] ), e.IDs[ 0 ]);
						if (isActive)
						{
							m_intUpstreamID = e.IDs[ 0 ];
						}
						else
						{
							// The event arguments are written back as output to the caller that
							// raised the navigation.
							e.IDs = null;
							e.Completed = false;
							m_intUpstreamID = 0;
						}
						
					}
					else
					{
						e.IDs = null;
						e.Completed = false;
						m_intUpstreamID = 0;
					}

				}
				else
				{
					m_downstreamElements = null;
					if( e.IDs.Count > 0 && IsDomainElement( e.IDs[ 0 ] ))
					{
						isActive = IsActiveFor(DomainDataSet.DomainElementTypeID( e.IDs[ 0 ] ), e.IDs[ 0 ]);
						if (isActive)
						{
							m_intDownstreamID = e.IDs[ 0 ];
						}
						else
						{
							e.IDs = null;
							e.Completed = false;
							m_intDownstreamID = 0;
						}
					}
					else
					{
						e.IDs = null;
						e.Completed = false;
						m_intDownstreamID = 0;
					}
				}
			}
		}

		/// <summary>
		/// Wraps the stored target in a throwaway menu item so it goes through the same
		/// Element_Clicked path as a menu pick; with no target (0) nothing happens and
		/// NavigationCompleted is not raised.
		/// </summary>
		public void NavigateUpstream(bool add)
		{
			ToolStripMenuItem item = new ToolStripMenuItem( string.Empty );
			item.Tag = new PropertyGridNavigatingEventArgs( UpstreamID, add, NavigationType.Upstream, false );
			Element_Clicked( item, EventArgs.Empty );
		}

		public void NavigateDownstream(bool add)
		{
			ToolStripMenuItem item = new ToolStripMenuItem( string.Empty );
			item.Tag = new PropertyGridNavigatingEventArgs( DownstreamID, add, NavigationType.Downstream, false );
			Element_Clicked( item, EventArgs.Empty );
		}


		/// <summary>
		/// Creates a collection for current list of DictionaryEntryExs(list of customizations).
		/// Set the current selected cuctomization is selected.
		/// </summary>
		/// <param name="index"> active customization index.</param>
		/// <param name="editable">editable flag</param>
		/// <returns>list of DictionaryEntryExs(list of customizations)</returns>
		public IList CurrentCustomizations(out int activeCustomizationIndex, out bool editable, bool updateActiveCustomization)
		{
			// A null project makes the main overload use the current project.
			return CurrentCustomizations(null, out activeCustomizationIndex, out editable, updateActiveCustomization);
		}

		/// <summary>
		/// Creates a collection for current list of DictionaryEntryExs(list of customizations).
		/// Set the current selected cuctomization is selected.
		/// </summary>
		/// <param name="index"> active customization index.</param>
		/// <param name="editable">editable flag</param>
		/// <returns>list of DictionaryEntryExs(list of customizations)</returns>
		public IList CurrentCustomizations(out int activeCustomizationIndex, out bool editable)
		{
			// Uses the current project and passes false for updateActiveCustomization.
			return CurrentCustomizations(null, out activeCustomizationIndex, out editable, false);
		}

		/// <summary>
		/// Creates a collection for current list of DictionaryEntryExs(list of customizations).
		/// Set the current selected cuctomization is selected.
		/// </summary>
		/// <param name="index">active customization index.</param>
		/// <param name="editable">editable flag</param>
		/// <param name="elementIds">current editor model member ids.</param>
		/// <param name="grid">grid type</param>
		/// <returns>list of DictionaryEntryExs(list of customizations)</returns>
		public IList CurrentCustomizations(IProject project, out int activeCustomizationIndex, out bool editable, bool updateActiveCustomization)
		{
			// When no listed workspace matches the active ID, the result points at index 0, the
			// default entry, and stays editable.
			editable = true;
			activeCustomizationIndex = 0;
		
			
			IWorkspaceManager projectWorkspaceManager = null;
			if(project == null)
				projectWorkspaceManager = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).ProjectWorkspaceManager;
			else
				projectWorkspaceManager = ((IDomainProject)project).ProjectWorkspaceManager;
			IWorkspaceManager sharedWorkspaceManager = DomainApplicationModel.SharedWorkspaceManager;
			IWorkspaceManager predefinedWorkspaceManager = DomainApplicationModel.PredefinedWorkspaceManager;

			// Capacity for every element of all three managers; only elements of type Workspace
			// are actually added.
			IList customizations = new ArrayList(projectWorkspaceManager.Count + sharedWorkspaceManager.Count + predefinedWorkspaceManager.Count);
			WorkspaceManagerType activeManagerType = WorkspaceManagerType.Project;


			//Add default custom view, it will fetch default cell styles ane backgrounds.
			customizations.Add(new DictionaryEntryEx(TextManager.Current["defaultViewCustomizations"], -1, DictionaryEntryExStringType.Key));

			//get project cuctomizations:
			int tmpactiveCustomizationIndex = customizations.Count;
			HmIDCollection elementIds  = projectWorkspaceManager.ElementIDs();
			// The entry value is the workspace element ID; the default entry added above uses -1.
			for(int i = 0; i < elementIds.Count; i++)
			{
				IWorkspaceElement el = projectWorkspaceManager.Element(elementIds[i]) as IWorkspaceElement;
				if(el.WorkspaceType == WorkspaceType.Workspace)
				{
					tmpactiveCustomizationIndex++;
					customizations.Add(new DictionaryEntryEx(TextManager.Current["workspaceLabel_Project", el.Label], elementIds[i], DictionaryEntryExStringType.Key));

					// All three loops compare against the project manager's active ID, so a later
					// match overrides an earlier one: predefined beats shared, and shared beats
					// project.
					if(el.Id == projectWorkspaceManager.ActiveWorkspaceID)
					{
						activeCustomizationIndex = customizations.Count - 1;
						activeManagerType = WorkspaceManagerType.Project;
					}
				}
			}

			//get shared cuctomizations:
			elementIds = sharedWorkspaceManager.ElementIDs();
			for(int i = 0; i < elementIds.Count; i++)
			{
				IWorkspaceElement workspaceElement = sharedWorkspaceManager.Element(elementIds[i]) as IWorkspaceElement;
				if(workspaceElement.WorkspaceType == WorkspaceType.Workspace)
				{
					tmpactiveCustomizationIndex++;
					customizations.Add(new DictionaryEntryEx(TextManager.Current["workspaceLabel_Shared", workspaceElement.Label], elementIds[i], DictionaryEntryExStringType.Key));

					if(workspaceElement.Id == projectWorkspaceManager.ActiveWorkspaceID)
					{
						activeCustomizationIndex = customizations.Count - 1;
						activeManagerType = WorkspaceManagerType.Shared;
					}
				}
			}

			//get predefined cuctomizations:
			elementIds  = predefinedWorkspaceManager.ElementIDs();
			for(int i = 0; i < elementIds.Count; i++)
			{
				IWorkspaceElement workspaceElement = predefinedWorkspaceManager.Element(elementIds[i]) as IWorkspaceElement;
				if(workspaceElement.WorkspaceType == WorkspaceType.Workspace)
				{
					tmpactiveCustomizationIndex++;
					customizations.Add(new DictionaryEntryEx(TextManager.Current["workspaceLabel_Predefined", workspaceElement.Label], elementIds[i], DictionaryEntryExStringType.Key));

					if(workspaceElement.Id == projectWorkspaceManager.ActiveWorkspaceID)
					{
						activeCustomizationIndex = customizations.Count - 1;
						activeManagerType = WorkspaceManagerType.FactoryDefined;
						// Only a predefined workspace makes the active customization read-only.
						editable = false;
					}
				}
			}

			// When the matched entry's value differs from the project manager's active ID and the
			// match was not a project workspace, the ID and manager type are pushed to all three
			// managers.
			if(activeCustomizationIndex > -1 && activeCustomizationIndex < customizations.Count)
			{
				DictionaryEntryEx activeWorkspaceEntry = customizations[activeCustomizationIndex] as DictionaryEntryEx;
				if(projectWorkspaceManager.ActiveWorkspaceID != (int)activeWorkspaceEntry.Value && activeManagerType != WorkspaceManagerType.Project)
				{
					projectWorkspaceManager.ActiveWorkspaceID = (int)activeWorkspaceEntry.Value;
				    projectWorkspaceManager.ActiveWorkspaceManagerType = activeManagerType;
					sharedWorkspaceManager.ActiveWorkspaceID = (int)activeWorkspaceEntry.Value;
					sharedWorkspaceManager.ActiveWorkspaceManagerType = activeManagerType;
					predefinedWorkspaceManager.ActiveWorkspaceID = (int)activeWorkspaceEntry.Value;
					predefinedWorkspaceManager.ActiveWorkspaceManagerType = activeManagerType;
				}
			}

			// The list is ordered default, project, shared, predefined, and
			// activeCustomizationIndex indexes into it.
			return customizations;
		}


		/// <summary>
		/// Save current customization at the given index.
		/// </summary>
		/// <param name="customization">list of customizations</param>
		/// <param name="index">current customization index.</param>
		public void SaveCustomizationSetting(IList customizations, int index)
		{
			// The index must be valid for the list, and the entry's Value must be an int. The ID
			// is written to all three managers before the type is decided.
			IWorkspaceManager projectWorkspaceManager = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).ProjectWorkspaceManager;
			IWorkspaceManager sharedWorkspaceManager = DomainApplicationModel.SharedWorkspaceManager;
			IWorkspaceManager predefinedWorkspaceManager = DomainApplicationModel.PredefinedWorkspaceManager;

			DictionaryEntryEx activeWorkspaceEntry = customizations[index] as DictionaryEntryEx;

			//update workspace manager id and type.
			projectWorkspaceManager.ActiveWorkspaceID = (int)activeWorkspaceEntry.Value;
			sharedWorkspaceManager.ActiveWorkspaceID = (int)activeWorkspaceEntry.Value;
			predefinedWorkspaceManager.ActiveWorkspaceID = (int)activeWorkspaceEntry.Value;

			// Formatting each label with an empty name gives the text that marks that category
			// inside an entry key.
			string projectCustomizationEntryKey = TextManager.Current["workspaceLabel_Project", string.Empty];
			string sharedCustomizationEntryKey = TextManager.Current["workspaceLabel_Shared", string.Empty];
			string predefinedCustomizationEntryKey = TextManager.Current["workspaceLabel_Predefined", string.Empty];

			// Categories are tested in the order project, shared, predefined, and the first hit
			// wins. IndexOf must be greater than 0, so a match at position 0 or no match falls
			// through to the next test. The default entry ends in the final branch.
			if(((string)activeWorkspaceEntry.Key).IndexOf(projectCustomizationEntryKey) > 0)
			{
				projectWorkspaceManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Project;
				sharedWorkspaceManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Project;
				predefinedWorkspaceManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Project;
			}
			else if (((string)activeWorkspaceEntry.Key).IndexOf(sharedCustomizationEntryKey) > 0)
			{
				projectWorkspaceManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Shared;
				sharedWorkspaceManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Shared;
				predefinedWorkspaceManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Shared;
			}
			else if (((string)activeWorkspaceEntry.Key).IndexOf(predefinedCustomizationEntryKey) > 0)
			{
				// A predefined choice sets the shared manager's type to Shared, unlike the other
				// two managers.
				projectWorkspaceManager.ActiveWorkspaceManagerType = WorkspaceManagerType.FactoryDefined;
				sharedWorkspaceManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Shared;
				predefinedWorkspaceManager.ActiveWorkspaceManagerType = WorkspaceManagerType.FactoryDefined;
			}
			else
			{
				// Project default.
				projectWorkspaceManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Project;
				sharedWorkspaceManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Project;
				predefinedWorkspaceManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Project;
			}
		}

		#region Properties
		/// <summary>
		/// Returns a boolean indicating whether an ArcGIS map is the current connected platform.
		/// </summary>
		public bool IsArcGIS
		{
			get 
			{
				return MappingApplicationModel.FeatureManager.PlatformType == Syrofen.Framework.Support.PlatformType.ArcGIS;
			}
		}

		public bool IsProjectAvailable
		{
			get 
			{
				// True only when a current project exists and is open.
				return DomainApplicationModel.ProjectManager.CurrentProject != null && DomainApplicationModel.ProjectManager.CurrentProject.IsOpen;
			}
		}

		/// <summary>
		/// Null unless the last NavigationChanged call for this direction received more than one
		/// ID.
		/// </summary>
		public ContextMenuStrip UpstreamElements
		{
			get { return m_upstreamElements; }
		}

		public ContextMenuStrip DownstreamElements
		{
			get { return m_downstreamElements; }
		}

		public bool SupportsNavigation
		{
			// Stored for callers; nothing in this class reads it.
			get{ return m_boolSupportsNavigation; }
			set{ m_boolSupportsNavigation = value;}
		}

		/// <summary>
		/// Set by Element_Clicked and checked by IsUpstreamIDValid.
		/// </summary>
		public int UpstreamSourceID
		{
			get{ return m_intUpstreamSourceID; }
			set{ m_intUpstreamSourceID = value;}
		}

		public int DownstreamSourceID
		{
			get{ return m_intDownstreamSourceID; }
			set{ m_intDownstreamSourceID = value;}
		}
		#endregion

		#region Private.Methods
		/// <summary>
		/// Non-positive IDs are rejected before the data set is queried; only existing IDs whose
		/// modeling type is DomainElement pass.
		/// </summary>
		private bool IsDomainElement( int id )
		{
			if( id <= 0 )
			{
				return false;
			}

			if( ! DomainDataSet.Exists( id ) )
			{
				return false;
			}

			return DomainDataSet.ModelingElementType( id ) == ModelingElementType.DomainElement;
		}

		/// <summary>
		/// Reads the shared Label field and gives an empty string for an ID that no longer exists.
		/// </summary>
		private string GetLabelForID(int id)
		{
			if (DomainDataSet.Exists(id))
			{
				return (string)LabelField.GetValue(id);
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Invokes the NavigationCompleted event.
		/// </summary>
		private void OnNavigationCompleted()
		{
			// No subscribers leaves the event null, so it is checked before invoking.
			if (NavigationCompleted != null)
			{
				NavigationCompleted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// This function is the master enabling/disabling 
		/// function for the inactive topology option from 
		/// the User Preference Configuration window.
		/// 
		/// </summary>
		/// <param name="elementTypeID"></param>
		/// <returns></returns>
		IField IsActiveFieldFor(int elementTypeID)
		{
			// The field is looked up by name for each element type.
			return DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", elementTypeID);
		}

		/// <summary>
		/// When the user option shows inactive topology, every element counts as active and no
		/// field is read. Otherwise the element's boolean active field decides, so an inactive
		/// element is left out of the menu or rejected as a target.
		/// </summary>
		private bool IsActiveFor(int elementTypeID, int id)
		{
			IGraphicalGlobalUserOptions opts = (IGraphicalGlobalUserOptions)LazyGlobalUserOptions;
			bool active = opts.DisplayInactiveTopology;
			if (active)
			{
				return true;
			}
			IField field = IsActiveFieldFor(elementTypeID);
			return (bool)field.GetValue(id);
		}

		/// <summary>
		/// Expects at least one entry in items. Groups the current selection by element type into a
		/// table seeded with the first item's type and ID collection. Each group is then merged
		/// into the first item when the type matches, or added as a new item, and the combined set
		/// is applied as the new selection.
		/// </summary>
		private void SelectElements(SelectionSetItemCollection items)
		{
			ElementIdentifier[] elementIds;
			int count = MappingApplicationModel.FeatureManager.GetSelectedElementIdentifiers((DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject), out elementIds);
			
			//Sort out the selected elements, and merge with items collection.
			IHmIDToObjectDictionary objTableNewSelection = new HmIDToObjectHashtable(elementIds.Length);
			
			objTableNewSelection.Add(items[0].ElementTypeId, items[0].Ids);
			foreach (ElementIdentifier id in elementIds)
			{
				if (objTableNewSelection.Contains(id.ElementTypeID) == false)
				{
					objTableNewSelection.Add(id.ElementTypeID, new HmIDCollection());
				}
				HmIDCollection tmpIds =  ((HmIDCollection)objTableNewSelection[id.ElementTypeID]);
				tmpIds.Add(id.ID);
			}

			IHmIDToObjectDictionaryEnumerator objTableNewSelectionEnum = objTableNewSelection.GetEnumerator();
			while (objTableNewSelectionEnum.MoveNext() )
			{
				if (items[0].ElementTypeId == objTableNewSelectionEnum.Int32Key)
				{
					items[0].Ids.AddRange((HmIDCollection)objTableNewSelectionEnum.Value);
				}
				else
				{
					items.Add(new SelectionSetItem(objTableNewSelectionEnum.Int32Key,(HmIDCollection)objTableNewSelectionEnum.Value));
				}
			}

			MappingApplicationModel.FeatureManager.SelectElements(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, items, true);
		}

		private IMappingApplicationModel MappingApplicationModel
		{
			// Throws InvalidCastException if the application model is not an
			// IMappingApplicationModel.
			get { return (IMappingApplicationModel)DomainApplicationModel; }
		}


		private IField LabelField
		{
			get
			{
				// Fetched again on every access, so it follows the current project's data set.
				return DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);
			}
		}


		private IDomainDataSet DomainDataSet
		{
			get 
			{ return  ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet ; }
		}

		private int UpstreamID
		{
			get { return m_intUpstreamID; }
		}

		private int DownstreamID
		{
			get { return m_intDownstreamID; }
		}
		#endregion


		#region Private Event.Methods
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender">the sender of the event.</param>
		/// <param name="args">Params to this event.</param>
		private void Element_Clicked( object sender, EventArgs args )
		{
			// The sender must be a ToolStripMenuItem whose Tag holds
			// PropertyGridNavigatingEventArgs. An ID of 0 returns before anything is recorded or
			// raised.
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			SelectionSetItemCollection ids = new SelectionSetItemCollection();
			PropertyGridNavigatingEventArgs eventArgs = (PropertyGridNavigatingEventArgs) item.Tag;
			if( eventArgs.ID == 0 )
			{
				return;
			}
			IDomainDataSet dataSet = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
			int typeId = DomainDataSet.DomainElementTypeID( eventArgs.ID );
			SelectionSetItem tmpSelectionItem = new SelectionSetItem(typeId, new HmIDCollection(new int[] {eventArgs.ID}));
			ids.Add(tmpSelectionItem);
		
			// Records the clicked element as the new source for its direction, so
			// IsUpstreamIDValid and IsDownstreamIDValid check it next.
			if (eventArgs.NavigationType == NavigationType.Upstream)
			{
				UpstreamSourceID = eventArgs.ID;
			} 
			else
			{
				DownstreamSourceID = eventArgs.ID;
			}
			
			// Off ArcGIS, adding selects through the feature manager and otherwise centers on the
			// element. The selection channel is notified either way, and its list is emptied when
			// adding leaves many elements selected.
			if (MappingApplicationModel.FeatureManager.PlatformType != PlatformType.ArcGIS)
			{
				if (eventArgs.Add == true)
				{
					// Add is true here, so the third argument is always false.
					MappingApplicationModel.FeatureManager.SelectElements(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, ids, !eventArgs.Add);
				}
				else
				{
					CenterOn(ids[0].Ids[0]);
				}
				if (eventArgs.Add == true && FeatureManager.GetSelectionState(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject) == SelectionState.Many)
				{
					ids.Clear();
				}
				DomainApplicationModel.DomainSelectionEventChannel.NotifySelectionChanged(ids);
			}
			else
			{
				// On ArcGIS, adding merges with the current selection through SelectElements
				// without a channel notification; otherwise it centers on the element and
				// notifies.
				if (eventArgs.Add == true)
				{
					SelectElements(ids);
				}
				else
				{ 
					CenterOn(ids[0].Ids[0]);
					DomainApplicationModel.DomainSelectionEventChannel.NotifySelectionChanged(ids);
				}
			}

			OnNavigationCompleted();
		}

		private void DomainSelectionEventChannel_SelectionChanged(object sender, DomainSelectionChangedEventArgs e)
		{
			// Reset upstream and downstream when the selection has been cleared,
			// so that navigation starts again from the next selected element.
			if (e.SelectionSetItems.Count == 0)
			{
				// Prefers the project named in the event and falls back to the current project.
				var tmpProject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
				if (e.Project != null)
				{
					tmpProject = e.Project as IDomainProject;
				}

				if (FeatureManager.GetSelectionState(tmpProject) == SelectionState.None)
				{
					UpstreamSourceID = 0;
					DownstreamSourceID = 0;
				}
			}
			 
			// Raised on every selection change, whether or not the source IDs were cleared.
			OnNavigationCompleted();
		}
		#endregion
	}
}
