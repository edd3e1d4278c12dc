/*
 * Edits a disconnected list of elements shown as a single read-only Label column. Rows cannot be
 * created or removed through AllowNew or AllowRemove, only through Add, AddRange, Remove and
 * RemoveRange. Add copies an integer id from another list model's
 * LogicalControlCollection_IdahoLogicalControlID field into NewElementId and then calls AddNew.
 * NewElementArguments hands that stored id back as the construction argument, so the id must be
 * set before each AddNew. LogicalControlId and LogicalControlIdAt read ElementId straight from the
 * manager's element list by position.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using System;
using System.Collections;
namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	public class LogicalControlSetElementListViewEditorModel : DisconnectedObjectEditorModelBase, IListViewEditorModel, ITableEditorModel, IEditorModel, ICommitModel, ILabeled, IDisposable, System.ComponentModel.IEditableObject, IAddRemoveListViewEditorModel
	{
		/// <summary>
		/// First supported field of the manager, captured in InitializeFieldDefinitions and read by
		/// GetRowLabelAt.
		/// </summary>
		private IField m_fieldLabel;
		private IList m_listColumnDefinitions;
		/// <summary>
		/// Id consumed by the next AddNew through NewElementArguments; it keeps its last value
		/// between adds.
		/// </summary>
		private int m_intNewElementId;
		/// <summary>
		/// The column lookup for "Label" only succeeds if the first supported field, added in
		/// InitializeFieldDefinitions, is named Label.
		/// </summary>
		public LogicalControlSetElementListViewEditorModel(IObjectListManager amanager, NumericPresentationManager anpm) : base("LogicalControlSetElementEditorModel", amanager, anpm)
		{
			this.InitializeColumnDefinitions();
		}
		public void Add(IAddRemoveListViewEditorModel source, int index)
		{
			string identifier = "LogicalControlCollection_IdahoLogicalControlID";
			// If the source has no such field, or the field is not positional, the as-cast yields
			// null and GetValueAt throws; a null or non-int value throws on the unboxing cast.
			IPositioningFieldDefinition positioningFieldDefinition = source.FieldDefinitionNamed(identifier) as IPositioningFieldDefinition;
			IEditField editField = base.ElementManager.SupportedFields()[0] as IEditField;
			object valueAt = positioningFieldDefinition.GetValueAt(index);
			this.NewElementId = (int)valueAt;
			this.AddNew();
		}
		public void AddRange(IAddRemoveListViewEditorModel source, int[] indices)
		{
			string identifier = "LogicalControlCollection_IdahoLogicalControlID";
			IPositioningFieldDefinition positioningFieldDefinition = source.FieldDefinitionNamed(identifier) as IPositioningFieldDefinition;
			IEditField editField = base.ElementManager.SupportedFields()[0] as IEditField;
			ArrayList arrayList = new ArrayList();
			// Each index adds one element, in array order; with an empty array nothing is added,
			// but the reset below is still raised.
			for (int i = 0; i < indices.Length; i++)
			{
				object valueAt = positioningFieldDefinition.GetValueAt(indices[i]);
				this.NewElementId = (int)valueAt;
				int item = this.AddNew();
			}
			// A single ItemsReset carrying an empty list is raised once the loop has finished.
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, arrayList));
		}
		public void Remove(int index)
		{
			base.RemoveIndices(new ArrayList
			{
				index
			});
		}
		public void RemoveRange(int[] indices)
		{
			base.RemoveIndices(new ArrayList(indices));
		}
		public int[] SelectIndices(Syrofen.Framework.Support.SelectionSetItemCollection elements)
		{
			return new int[0];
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
			return false;
		}
		public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			return false;
		}
		public string GetRowLabelAt(int aindex)
		{
			return (string)this.LabelField.GetValue(aindex);
		}
		public int LogicalControlIdAt(int aintPosition)
		{
			// A position of -1 means no row and maps to -1 instead of indexing the element list;
			// for example, position 2 returns the ElementId of the third element.
			if (aintPosition == -1)
			{
				return -1;
			}
			return ((LogicalControlSetElement)((IObjectListManager)base.ElementManager).Elements()[aintPosition]).ElementId;
		}
		/// <summary>
		/// The setters here and below discard the value, so these flags never change.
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
		public int NewElementId
		{
			get
			{
				return this.m_intNewElementId;
			}
			set
			{
				this.m_intNewElementId = value;
			}
		}
		public int LogicalControlId
		{
			get
			{
				if (base.Position == -1)
				{
					return -1;
				}
				return ((LogicalControlSetElement)((IObjectListManager)base.ElementManager).Elements()[base.Position]).ElementId;
			}
		}
		public bool SupportsRowLabelEditing
		{
			get
			{
				return false;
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
		protected override object[] NewElementArguments()
		{
			return new object[]
			{
				this.NewElementId
			};
		}
		/// <summary>
		/// Only the first supported field becomes a definition, and it is made read-only right
		/// after being added by addressing the last entry of the list.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			FieldCollection fieldCollection = base.ElementManager.SupportedFields();
			IField field = fieldCollection[0];
			this.m_fieldLabel = field;
			this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			((FieldDefinitionBase)base.FieldDefinitions[base.FieldDefinitions.Count - 1]).ReadOnly = true;
		}
		private void InitializeColumnDefinitions()
		{
			// Capacity 1 for the one Label column, which is 25 wide.
			this.m_listColumnDefinitions = new ArrayList(1);
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"), 25));
		}
		private IField LabelField
		{
			get
			{
				return this.m_fieldLabel;
			}
		}
	}
}
