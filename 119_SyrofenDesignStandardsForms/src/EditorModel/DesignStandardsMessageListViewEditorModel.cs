/*
 * Presents the design-standard messages of the current project as rows of an object list view, one
 * row per message, with fixed fields and columns. The constructor subscribes to project open,
 * change and close events and to the messages manager's checked event; the project handlers call
 * UpdateManager or UnloadManager and then raise an items-reset notification. UpdateManager swaps
 * in the messages manager held by the project's lead file, rebuilding the field and column
 * definitions bound to it. Row lookups go from a view position through ElementIdAt to an index
 * into the manager's Elements list.
 */
#region Using Directives
using System;
using System.ComponentModel;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Domain.LibraryObjects;
using Syrofen.DesignStandards.Calculations;
using System.Linq;
#endregion


namespace Syrofen.DesignStandards.Forms.EditorModel
{
	public class DesignStandardsMessageListViewEditorModel : SelectableDisconnectedObjectEditorModelBase,
																	IListViewEditorModel , IDisposable , IEditableObject
	{
		#region Constructors

		public DesignStandardsMessageListViewEditorModel ( IObjectListManager amanager , NumericPresentationManager anpm,
																IProjectEventChannel projecteventchannel,
																IApplicationModel applicationModel)
			: base("DesignStandardsMessageListViewEditorModel" , amanager , anpm )
		{
			// Stored before InitializeEvents, whose ProjectEventChannel property reads this field.
			m_projecteventchannel = projecteventchannel;
			// Assumes the application model is an IDomainApplicationModel and the current project
			// an IDomainProject; both casts throw otherwise, while a null current project passes
			// through.
			Project = (IDomainProject)((IDomainApplicationModel)applicationModel).ProjectManager.CurrentProject;
			
			// Runs before UpdateManager so the checked handler is attached to the manager passed
			// in; UpdateManager then moves it if the manager changes.
			InitializeEvents();

			InitializeFieldDefinitions();
			if (Project != null)
				UpdateManager(Project);
		}
		#endregion


		#region Fields


		private IProjectEventChannel m_projecteventchannel;							

		#endregion


		#region Properties
		
		/// <summary>
		/// Casts ElementManager on each read, so it throws if the manager is of another type and is
		/// null when ElementManager is null.
		/// </summary>
		public DesignStandardQueryBasedMessagesManager DesignStandardQueryBasedMessagesManager
		{
			get
			{
				return ( DesignStandardQueryBasedMessagesManager ) ElementManager;
			}
		}


		/// <summary>
		/// Fixed at false; the setter ignores any value, and the three Allow properties are
		/// constant.
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				return false;
			}
			set
			{
			} 
		}


		public override bool AllowEdit
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		public override bool AllowRemove
		{
			get
			{
				return false;
			}
			set
			{
				
			}
		}


		/// <summary>
		/// Reports zero rows while no manager is set, so the view can ask before a project is
		/// loaded.
		/// </summary>
		public override int Count
		{
			get
			{
				if (ElementManager != null)
					return base.Count;
				return 0;
			}
		}
		/// <summary>
		/// The project that this run applies to.
		/// </summary>
		public IDomainProject Project { get; set; }


		#endregion


		#region Methods 

		public void Add(IDesignStandardMessage element)
		{
			// Adds the message by the array its ToArray returns.
			AddNewElement( element.ToArray());
		}
		/// <summary>
		/// Attach events object list adapter form needs to listen to 
		/// </summary>
		private void InitializeEvents()
		{
			ProjectEventChannel.ProjectOpened += ProjectEventChannel_ProjectOpened;
			ProjectEventChannel.ProjectChanged += ProjectEventChannel_ProjectChanged;
			ProjectEventChannel.ProjectClosed += ProjectEventChannel_ProjectClosed;
			DesignStandardQueryBasedMessagesManager.DesignStandardsCheckedHandler += DesignStandardsMessageListViewEditorModel_DesignStandardsCheckedHandler;
		}
		/// <summary>
		/// Detach events from object list adapter
		/// </summary>
		private void DisposeEvents()
		{
			ProjectEventChannel.ProjectChanged -= ProjectEventChannel_ProjectChanged;
			ProjectEventChannel.ProjectClosed -= ProjectEventChannel_ProjectClosed;
			ProjectEventChannel.ProjectOpened -= ProjectEventChannel_ProjectOpened;
			// Detaches the checked handler from whichever manager is current at that moment.
			DesignStandardQueryBasedMessagesManager.DesignStandardsCheckedHandler -= DesignStandardsMessageListViewEditorModel_DesignStandardsCheckedHandler;
		}
		/// <summary>
		/// Clears the project, the ElementIds and the numeric presentation manager
		/// </summary>
		/// <summary>
		/// Shows the messages of the project (those its lead file keeps) and follows their checks.
		/// </summary>
		private void UpdateManager(IDomainProject project)
		{
			Project = project;
			// The lead project file must be an IDesignStandardSettingsFile to supply a manager;
			// otherwise the current manager is kept and only its data set and presentation manager
			// are refreshed.
			IDesignStandardSettingsFile settingsFile = ((ProjectBase)project).LeadProjectFile as IDesignStandardSettingsFile;
			if (settingsFile != null && settingsFile.DesignStandardMessagesManager != ElementManager)
			{
				// The handler moves from the old manager to the new one so checks on the old
				// project no longer re-sort this view.
				DesignStandardQueryBasedMessagesManager.DesignStandardsCheckedHandler -= DesignStandardsMessageListViewEditorModel_DesignStandardsCheckedHandler;
				ElementManager = (IDisconnectedElementManager)settingsFile.DesignStandardMessagesManager;
				DesignStandardQueryBasedMessagesManager.DesignStandardsCheckedHandler += DesignStandardsMessageListViewEditorModel_DesignStandardsCheckedHandler;
				// Field definitions hold a reference to the manager they were built with, so they
				// must be rebuilt after the swap.
				InitializeFieldDefinitions();
				// InitializeColumnDefinitions only appends, so the old columns are cleared first
				// to avoid duplicates.
				ColumnDefinitions.Clear();
				InitializeColumnDefinitions();
			}
			DesignStandardQueryBasedMessagesManager.DomainDataSet = project.DomainDataSet;
			DesignStandardQueryBasedMessagesManager.NumericPresentationManager = project.NumericPresentationManager;
			SetNumericPresentationManager(project.NumericPresentationManager);
			// Rebuilt last, after the manager and data set are in place, so row ids come from the
			// new project's messages.
			InitializeElementIds();
		}

		private void UnloadManager()
		{
			// Clears the project and row ids but keeps the current manager and its event
			// subscription.
			Project = null;	
			InitializeElementIds();
			SetNumericPresentationManager(null);
		}

		/// <summary>
		/// The project event channel.
		/// </summary>
		/// <value>The project event channel.</value>
		private IProjectEventChannel ProjectEventChannel
		{ 
			get
			{
				return m_projecteventchannel;
			}
		}


		/// <summary>
		/// Handles the project opened event
		/// </summary>
		/// <param name="aobject"></param>
		/// <param name="apea"></param>
		protected virtual void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
		{
			HandleProjectOpened(apea);
		}
		/// <summary>
		///  Handles the project changed event 
		/// </summary>
		/// <param name="aobject"></param>
		/// <param name="apea"></param>
		protected virtual void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
		{
			HandleProjectChanged(apea);
		}
		/// <summary>
		/// Clears DesignStandardsMessagesManager and related element ids
		/// </summary>
		/// <param name="aobject"></param>
		/// <param name="apea"></param>
		protected virtual void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
		{
			HandleProjectClosed(apea);
		}

		public void HandleProjectClosed(ProjectEventArgs apea)
		{
			// A non-null project that is not the current one is ignored; a null project still
			// unloads.
			if (apea.Project != null)
			if (apea.Project != apea.Project.ProjectManager.CurrentProject)
				return;
			UnloadManager();
		}


		public void HandleProjectChanged(ProjectEventArgs apea)
		{
			// Requires ChangedProjectEventArgs, since the cast throws on any other argument type;
			// a change with no previous project is ignored.
			if (((ChangedProjectEventArgs)apea).OldProject == null)
				return;
			if (apea.Project != null)
			if (apea.Project.IsOpen)
			{
				UpdateManager((IDomainProject)apea.Project);
				OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
			}
		}
		public void HandleProjectOpened(ProjectEventArgs apea)
		{
			// Reads apea.Project without a null check, so the event must carry a project; projects
			// other than the current one are ignored.
			if (apea.Project != apea.Project.ProjectManager.CurrentProject)
					return;
			UpdateManager((IDomainProject)apea.Project);
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
		}
		private void DesignStandardsMessageListViewEditorModel_DesignStandardsCheckedHandler(object sender, EventArgs e)
		{
			// Re-applies sort and filter whenever the messages manager reports a completed check,
			// so new results appear in view order.
			ApplySortFilter();
		}

		/// <summary>
		/// Empties the manager's element list and this view's row ids. A null ElementManager
		/// throws, because it is dereferenced before any check.
		/// </summary>
		public void Clear()
		{
			((IObjectListManager)ElementManager).Elements().Clear();
			if (ElementIds != null)
				this.ElementIds.Clear();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aindex"></param>
		/// <returns></returns>
		public override string GetRowLabelAt(int aindex)
		{
			// Uses the message's MessageId as the row label; a position with no row gives a null
			// message and throws.
			return this.DesignStandardMessageAt(aindex).MessageId.ToString();
		}
		public int GetIndexOfImageAt(int aposition)
		{
			
			// The image index is the level cast to int, shifted by 3 for message collections; a
			// level of 1 gives 1 for a single message and 4 for a DesignStandardMessageCollection.
			var notificationLevel = DesignStandardMessageAt(aposition).Level;
			var der = DesignStandardMessageAt(aposition);
			var res = (int)notificationLevel;
			// An exact type match, so subclasses of DesignStandardMessageCollection take the
			// unshifted index.
			if (der.GetType() == typeof (DesignStandardMessageCollection))
			{
				res += 3;
			}
			
			
			return res;

			
		}
		/// <summary>
		/// Determines the highest priority level of the messages in the message manager
		/// </summary>
		/// <returns>The highest priority value in the collection of messages</returns>
		public int GetHighestLevel()
		{
			if (DesignStandardQueryBasedMessagesManager == null)
				return 0;
			if (DesignStandardQueryBasedMessagesManager == null)
				return 0;
			// Starting at 0 means an empty list, or one with only levels at or below 0, yields 0.
			var currentHighest = 0;
			foreach (IDesignStandardMessage message in DesignStandardQueryBasedMessagesManager.DesignStandardMessages)
			{
				if ((int)message.Level > currentHighest)
				{
					currentHighest = (int) message.Level;
				}
			}
			return currentHighest;
		}


		public void Refresh()
		{
			InitializeElementIds();
			// Rebuilds the row ids from the manager, then tells the view to reload all rows.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,new System.Collections.ArrayList()));
		}

		private void ResetElementIds()
		{
			ElementIds = new HmIDCollection();
		}

		/// <summary>
		/// This method needs for the proper work inside the object list view. 
		/// </summary>
		public string MessageAt(int aintIndex)
		{
			return null;
		}

		public int MessageElementId(int aintIndex)
		{
			// Maps the view position to an index into the manager's elements, then returns the
			// ElementId of the object that message is about, not the message's own id.
			int elementId = this.ElementIdAt(aintIndex);
			return ((IDesignStandardMessage)this.DesignStandardQueryBasedMessagesManager.Elements()[elementId]).ElementId;

		}
		public IDesignStandardMessage DesignStandardMessageAt(int position)
		{
			if (this.ElementManager != null)
			{
				int index = this.ElementIdAt(position);
				// A negative index from ElementIdAt yields null instead of an indexing error.
				if (index > -1)
					return (IDesignStandardMessage)this.DesignStandardQueryBasedMessagesManager.Elements()[index];
				else
					return null;
			}
			return null;
		}
		protected override object ElementAt( int aiIndex )
		{
			if ( ElementManager == null )
				return null;

			if( ElementManager is IObjectListManager ) 
				return ( ( IObjectListManager ) ElementManager ).Elements()[ aiIndex ];

			return null;
		}

		protected override void InitializeFieldDefinitions()
		{
			// Clears first because UpdateManager calls this again after switching managers.
			FieldDefinitions.Clear();

			// MessageId
			IField field = new ObjectListAttributeModel(new
			   DisconnectedAttributeDefinition("MessageId", typeof(int),"MessageId",Unit.None,ChoiceValidaterFactory.Current.None(),"MessageId",TextManager.Current["domainStandardFieldsCategory"],String.Empty,0),
			   DesignStandardQueryBasedMessagesManager, "MessageId");
			FieldDefinitions.Add(new FieldDefinition(this,field, field.Name));
			
			// Elementtype : the type of the object that the message is about
			field = new ElementTypeField(this.DesignStandardQueryBasedMessagesManager, GetDomainDataSet);
			// Uses GetDomainDataSet as a delegate, so the field reads the data set current at the
			// time of lookup instead of the one present now.
			FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
			// ElementId = Object Id
			field = new ElementIDField(this.DesignStandardQueryBasedMessagesManager);
			FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
			// Label, the name
			field = new ObjectListAttributeModel(new
			   DisconnectedAttributeDefinition("Label", typeof(string)),
			   DesignStandardQueryBasedMessagesManager, "Label");
			FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
			// The HelpId
			field = new ObjectListAttributeModel(new
			   DisconnectedAttributeDefinition("HelpId", typeof(string), "HelpId"),
			   DesignStandardQueryBasedMessagesManager, "HelpId");
			FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
			// The level of the design standard
			field = new ObjectListAttributeModel(new
			   DisconnectedAttributeDefinition("Level", typeof(NotificationLevel), "Level"),
			   DesignStandardQueryBasedMessagesManager, "Level");
			FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
			// The display message
			field = new DesignStandardDisplayMessageField(this.DesignStandardQueryBasedMessagesManager);
			FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
			// The source Key
			field = new ObjectListAttributeModel(new
			   DisconnectedAttributeDefinition("SourceKey", typeof(string)),
			   DesignStandardQueryBasedMessagesManager, "SourceKey");
			FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
			// The scenario label
			field = new LabelField(this.DesignStandardQueryBasedMessagesManager, GetDomainDataSet, "ScenarioId");
			FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
			// The time step index
			field = new ObjectListAttributeModel(new
			   DisconnectedAttributeDefinition("TimeStepIndex", typeof(string)),
			   DesignStandardQueryBasedMessagesManager, "TimeStepIndex");
			FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
		}
		private IDomainDataSet GetDomainDataSet()
		{
			// Reads the data set that UpdateManager assigns to the manager for the current
			// project.
			return DesignStandardQueryBasedMessagesManager.DomainDataSet;
		}
		protected override void InitializeColumnDefinitions()
		{
			// Column lookups go by field name, so each name must match a field definition; the
			// numbers are the column widths.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MessageId"), 12));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ScenarioId"),20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementType"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementId"), 12));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeStepIndex"), 8));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MessageKey"), 75));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SourceKey"),25));
		}


		/// <summary>
		/// Check boxes, row-label editing and their setters are reported as unsupported, with the
		/// setters always returning false.
		/// </summary>
		public bool GetCheckedAt(int aposition)
		{
			return false;
		}

		public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			return false;
		}

		public bool SetRowLabelAt(int aposition, string alabel)
		{
			return false;
		}

		public bool SupportsCheckBoxes
		{
			get { return false; }
		}
		public bool SupportsRowLabelEditing
		{
			get
			{
			   return false;
			}
		}
		#endregion
	}
}
