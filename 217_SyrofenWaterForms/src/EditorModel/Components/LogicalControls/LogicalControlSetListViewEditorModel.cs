/*
 * Extends the editable set table with list-view, row-label and report behavior, and keeps it in
 * step with project open, change and close events. Each event tears down the manager, undo
 * manager, field and column definitions and element ids with UnloadManager, then rebuilds them
 * from the new project with UpdateManager. It then raises an ItemsReset so bound views redraw. Row
 * labels are read and written through the Label field, using the element id at a row position.
 * NewReportGenerator builds a two-section report from field definitions looked up by the names the
 * base class defines.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using System;
using System.Collections;
namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	public class LogicalControlSetListViewEditorModel : LogicalControlSetEditorModel, IListViewEditorModel, ITableEditorModel, IEditorModel, ICommitModel, ILabeled, IDisposable, System.ComponentModel.IEditableObject, IReportEditorModelEx, IReportEditorModel, INamable
	{
		private IList m_listColumnDefinitions;
		/// <summary>
		/// Cached Label field, filled on first use by LabelField and dropped by UnloadManager, so
		/// the next read comes from the current manager.
		/// </summary>
		private IField m_fieldLabel;
		/// <summary>
		/// The column definitions look up Label and LogicalControlCollectionCount by name, so they
		/// rely on the field definitions created by the base InitializeFieldDefinitions.
		/// </summary>
		public LogicalControlSetListViewEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel eventChannelSupport, UndoManager aundoManager, IDomainProject aproject) : base(amanager, anpm, eventChannelSupport, aundoManager, aproject)
		{
			this.InitializeColumnDefinitions();
		}
		/// <summary>
		/// Narrows the rows to the single given id, then re-initializes the position for that
		/// one-element list.
		/// </summary>
		public LogicalControlSetListViewEditorModel(int id, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel eventChannelSupport, UndoManager aundoManager, IDomainProject aproject) : this(amanager, anpm, eventChannelSupport, aundoManager, aproject)
		{
			base.ElementIds.Clear();
			base.ElementIds.Add(id);
			base.InitializePosition();
		}
		public virtual void HandleProjectOpened(ProjectEventArgs apea)
		{
			this.UnloadManager();
			this.UpdateManager((IDomainProject)apea.Project);
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
		}
		public virtual void HandleProjectChanged(ProjectEventArgs apea)
		{
			// A change with no previous project is ignored, and the cast throws if the arguments
			// are not ChangedProjectEventArgs. When the new project is null or not open, nothing
			// is reloaded.
			if (((ChangedProjectEventArgs)apea).OldProject == null)
			{
				return;
			}
			if (apea.Project != null && apea.Project.IsOpen)
			{
				this.UnloadManager();
				this.UpdateManager((IDomainProject)apea.Project);
				this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
			}
		}
		public virtual void HandleProjectClosed(ProjectEventArgs apea)
		{
			// Closing some other project leaves this model alone; a null project is treated as
			// this one.
			if (apea.Project != null && apea.Project != base.Project)
			{
				return;
			}
			this.UnloadManager();
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
		}
		public void Refresh()
		{
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}
		public bool GetCheckedAt(int aposition)
		{
			return false;
		}
		public int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}
		public bool SetRowLabelAt(int aposition, string alabel)
		{
			// Any exception from the write is swallowed and reported as false.
			bool flag = false;
			try
			{
				((IEditField)this.LabelField).SetValue(base.ElementIdAt(aposition), alabel);
				flag = true;
			}
			catch
			{
				flag = false;
			}
			return flag;
		}
		public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			return false;
		}
		public string GetRowLabelAt(int aindex)
		{
			return (string)this.LabelField.GetValue(base.ElementIdAt(aindex));
		}
		public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			return new ReportSectionCollection();
		}
		public IReportGenerator NewReportGenerator(int elementId)
		{
			// The generator's label comes from ElementLabel, which is the label of the base's
			// current ElementId. The details section is added first, at index 0, ahead of the
			// collection table.
			IReportGenerator reportGenerator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(this.Name, this.ElementLabel, 0, elementId);
			IReportSection reportSection = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection", new string[0]], reportGenerator);
			reportSection.FieldDefinitions.Add(this.FieldDefinitionNamed("ElementID"));
			reportSection.FieldDefinitions.Add(this.FieldDefinitionNamed("Label"));
			reportSection.FieldDefinitions.Add(this.FieldDefinitionNamed("Notes"));
			reportGenerator.ReportSections.Add(reportSection);
			ITableReportSection tableReportSection = new XtraReportCollectionSection("LogicalControlCollection", TextManager.Current["LogicalControlCollection", new string[0]], reportGenerator, (ICollectionFieldDefinition)this.FieldDefinitionNamed("LogicalControlCollection"));
			tableReportSection.UseColumnWidthInCharacters = false;
			tableReportSection.WrapTable = false;
			reportGenerator.ReportSections.Add(tableReportSection);
			return reportGenerator;
		}
		public override int Position
		{
			get
			{
				return base.Position;
			}
			set
			{
				base.Position = value;
			}
		}
		public bool SupportsRowLabelEditing
		{
			get
			{
				return true;
			}
		}
		public bool SupportsCheckBoxes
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
		public bool SupportsColumnReordering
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
		public IList ColumnDefinitions
		{
			get
			{
				return this.m_listColumnDefinitions;
			}
		}
		public bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}
		public bool SupportsColumnLabelEditing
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
		protected override void InitializeElementIds()
		{
			// With no manager, the model gets an empty id list rather than null.
			if (base.Manager == null)
			{
				base.ElementIds = new HmIDCollection();
				return;
			}
			base.ElementIds = base.Manager.ElementIDs();
		}
		private void InitializeColumnDefinitions()
		{
			// Capacity 2: Label at width 15 and the count at width 8. The count field's label is
			// also replaced with the localized CountFieldLabel text.
			this.m_listColumnDefinitions = new ArrayList(2);
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"), 15));
			((FieldDefinitionBase)this.FieldDefinitionNamed("LogicalControlCollectionCount")).Label = TextManager.Current["CountFieldLabel", new string[0]];
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("LogicalControlCollectionCount"), 8));
		}
		private void UpdateManager(IDomainProject project)
		{
			// Order matters here. The project, manager and undo manager are replaced before the
			// field definitions are rebuilt. Column definitions come after those because they look
			// fields up by name. Element ids and position come last.
			base.ElementIds = new HmIDCollection(1);
			base.Project = project;
			// Throws if the project is not a DomainProjectBase.
			this.m_manager = ((DomainProjectBase)project).GetSupportManager(this.ElementTypeID);
			this.m_undomanager = project.UndoManager;
			base.FieldDefinitions.Clear();
			this.InitializeFieldDefinitions();
			this.ColumnDefinitions.Clear();
			this.InitializeColumnDefinitions();
			this.InitializeElementIds();
			base.InitializePosition();
		}
		/// <summary>
		/// Leaves an empty, unpositioned list after a close; the cached label field is dropped.
		/// </summary>
		private void UnloadManager()
		{
			base.Project = null;
			this.m_manager = null;
			this.m_fieldLabel = null;
			this.m_undomanager = null;
			base.FieldDefinitions.Clear();
			this.ColumnDefinitions.Clear();
			this.InitializeElementIds();
			base.Position = -1;
		}
		private IField LabelField
		{
			get
			{
				if (this.m_fieldLabel == null)
				{
					this.m_fieldLabel = base.Manager.ModelingElementField("Label");
				}
				return this.m_fieldLabel;
			}
		}
		public string ReportTypeKey
		{
			get
			{
				return "";
			}
		}
		public string ElementLabel
		{
			get
			{
				// Label of the element whose id the base reports as current.
				return (string)this.LabelField.GetValue(base.ElementId);
			}
		}
		public IList ReportFieldDefinitions()
		{
			// Returns the model's own definition list rather than a copy, so changes made by the
			// caller affect the model.
			return base.FieldDefinitions;
		}
	}
}
