/*
 * Holds the list-view model over the current project's subnetworks, with Label and NumOfLinks
 * columns. It subscribes to the project event channel in the constructor and unsubscribes in
 * Dispose. On open, change and close it swaps the element manager, ids, numeric presentation
 * manager, field and column definitions, resets the position and raises an ItemsReset change.
 * Renaming and adding mark the project dirty. Check-box and image calls return fixed values: every
 * row is checked and uses image 0.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Application;
using System.Collections.Generic;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Network
{
	public class SubnetworkListViewEditorModel : SelectableDisconnectedObjectEditorModelBase , IListViewEditorModel
	{
		 /// <summary>
		 /// The source of project lifecycle events, also cast to IProjectManager to reach the
		 /// current project.
		 /// </summary>
		 private IProjectEventChannel m_projectEventChannel;

		 public SubnetworkListViewEditorModel(string name, IObjectListManager manager, NumericPresentationManager npm, IProjectEventChannel projectEventChannel) : base(name,  manager, npm)
		 {
			 m_projectEventChannel = projectEventChannel;
			 // These subscriptions are removed in Dispose; until then the channel holds a
			 // reference to this model through its handlers.
			 InitializeEvents();
			 
		 }

		 public override string GetRowLabelAt(int aindex)
		{
			// The row label is the Label field's value at that position, cast to string.
			IPositioningFieldDefinition fd = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
			return (string)fd.GetValueAt(aindex);
		}

		public bool GetCheckedAt(int aposition)
		{
			return true;
		}
		
		public int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		
 		/// <summary>
		/// Set the state of the check mark  in a row.
		/// </summary>
		/// <param name="aposition">index of the object</param>
		/// <param name="aboolchecked">The check state </param>
		public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			// Ignores the requested state and always reports success.
			return true;
		}

		/// <summary>
		/// Sets the label (name) for a particular object (by position)
		/// </summary>
		/// <param name="alabel">The new label</param>
		public  bool SetRowLabelAt(int aposition, string alabel)
		{
			IPositioningFieldDefinition fd = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");

			// The steps run in this order: write the value, mark the project dirty, report the
			// change for this single position, then Commit. For example, renaming position 2
			// raises ItemsReset with a list holding just 2 and the LabelChanged attribute type.
			fd.SetValueAt(aposition, alabel);

			((ProjectBase)this.CurrentProject).MakeDirty();
			IList coll = new ArrayList(1);
			coll.Add(aposition);
			OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsReset, coll, ListViewItemAttributeChangeType.LabelChanged));


			Commit();
			return true;

		}

		public override int AddNew()
		{
			((ProjectBase)(this.CurrentProject)).MakeDirty();
			// The project is marked dirty before the base class adds the element.
			return base.AddNew();
		}

		public void RefreshImageIcons()
		{
			// Lists every position from 0 to Count-1; with 3 elements the PositionChanged event
			// carries 0, 1, 2, and with none the list is empty.
			ArrayList positions = new ArrayList(ElementManager.Count);
			for(int position = 0; position < ElementManager.Count; ++position)
			{
				positions.Add(position);
			}
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.PositionChanged, positions));
		}

		public override void Dispose()
		{
			// Unsubscribes from the channel before base disposal.
			DisposeEvents();
			base.Dispose();
		}

		#region  Properties added as part of merge
		public override bool AllowEdit
		{
			get
			{
				return true;
			}
			// The setter is empty, so assigning AllowEdit has no effect.
			set{}
		}
		public override bool AllowRemove
		{
			get
			{
				return false;
			}
			// The setter is empty, so removal stays off whatever is assigned.
			set{}
		}
		public SubnetworkElement CurrentElement
		{
			get
			{
				// The id at the current position is used as an index into the manager's element
				// list, and only when it lies in 0 to Count-1. For example, with Count 4 an id of
				// 4 gives null.
				int id = this.ElementIdAt(this.Position);
				if(ElementManager != null && id > -1 && id < Count)
				{
					return (SubnetworkElement) ((IObjectListManager)ElementManager).Elements()[id];
				}
				return null;
			}
		}

		public SubnetworkElementManager SubnetworkElementManager
		{
			get
			{
				return (SubnetworkElementManager) this.ElementManager;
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
				return true;
			}
		}

		public override bool SupportsSorting
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region  Project accessors
		protected IProject CurrentProject
		{ get{ return ((IProjectManager)m_projectEventChannel).CurrentProject;}
		}
		#endregion

		#region Initialization functions

		protected override void InitializeFieldDefinitions()
		{
			// With no element manager the list stays empty. Otherwise the first two supported
			// fields are taken by index, and the column code looks them up as Label and
			// NumOfLinks.
			FieldDefinitions.Clear();
			if(ElementManager != null)
			{
				IField f = ElementManager.SupportedFields()[0];
				this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, f, f.Name));
				f = ElementManager.SupportedFields()[1];
				this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, f, f.Name));
			}
		}


		protected override void InitializeColumnDefinitions()
		{
			base.ColumnDefinitions.Clear();
			// Columns are built only when fields exist, so clearing the fields first leaves the
			// column list empty.
			if(FieldDefinitions.Count > 0)
			{
				base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
				base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NumOfLinks"), 15));			
			}
		}

		protected override int DefaultPosition(IDisconnectedElementManager amanager)
		{
			if (amanager != null)
			{
				// An empty manager gives NO_POSITION and a non-empty one starts at 0; with no
				// manager the result is -1.
				return ((amanager.Count == 0) ? ElementEditorModelBase.NO_POSITION : 0);
			}
			return -1;
		}
		protected override void RemoveElementIndex(int aiIndex){}
		#endregion
		#region Events
		private void InitializeEvents()
		{
			m_projectEventChannel.ProjectOpened +=new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
			m_projectEventChannel.ProjectChanged +=new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
			m_projectEventChannel.ProjectClosed +=new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
		}
		private void DisposeEvents()
		{
			m_projectEventChannel.ProjectOpened -=new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
			m_projectEventChannel.ProjectChanged -=new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
			m_projectEventChannel.ProjectClosed -=new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
		}
		private void InitializeElementManager(IProject project)
		{
			// The project must be a StormSewerProductProject for this cast; its subnetwork manager
			// becomes this model's element manager.
			m_ielementmanager = ((StormSewerProductProject) project).SubnetworkElementManager;

		}
		private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
		{
			// The manager is set first because InitializeFieldDefinitions reads ElementManager.
			// Columns come after fields because they look fields up by name.
			InitializeElementManager(apea.Project);	
			InitializeElementIds();
			SetNumericPresentationManager(apea.Project.NumericPresentationManager);
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
			// Selects the first row when there are subnetworks, or -1 otherwise.
			SetPosition(Count > 0 ? 0:-1, false, true);
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));

		}
		private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
		{
			// An open project gets a full teardown and rebuild; a null or not-open project leaves
			// the model empty at position -1.
			if( apea.Project != null && apea.Project.IsOpen)
			{
				m_ielementmanager = null;
				// Fields are cleared before InitializeColumnDefinitions, so the column list is
				// emptied before the rebuild.
				SetNumericPresentationManager(null);
				FieldDefinitions.Clear();
				InitializeColumnDefinitions();
				InitializeElementManager(apea.Project);
				InitializeElementIds();
				SetNumericPresentationManager(apea.Project.NumericPresentationManager);
				InitializeFieldDefinitions();
				InitializeColumnDefinitions();
				SetPosition(Count > 0 ? 0:-1, false, true);

			}
			else
			{
				m_ielementmanager = null;
				InitializeElementIds();
				SetNumericPresentationManager(null);
				FieldDefinitions.Clear();
				InitializeColumnDefinitions();
				this.SetPosition(-1, false, true);

			}
			// Both branches end with the same single ItemsReset notification.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
		{
			// The manager is dropped first, so InitializeFieldDefinitions adds nothing and
			// InitializeColumnDefinitions leaves the column list empty.
			m_ielementmanager = null;
			InitializeElementIds();
			SetNumericPresentationManager(null);
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
			SetPosition(-1, false, true);
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}


		#endregion
	}
}
