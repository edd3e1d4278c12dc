using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Adapting
{
	/// <summary>
	/// A grid over the rows of an object list (rating table rows and setups, profile stations,
	/// irregular section points): one column a field of the list. Numbers are shown with the
	/// formatter their name or unit calls for.
	/// </summary>
	public abstract class ObjectListTableEditorModelBase : DisconnectedObjectEditorModelBase, IFlexGridTableEditorModel
	{
		private ArrayList m_columnDefinitions;

		protected ObjectListTableEditorModelBase(string name, IObjectListManager manager, NumericPresentationManager npm)
			: base(name, manager, npm)
		{
		}

		public bool SupportsSorting { get { return false; } }
		public bool SupportsColumnReordering { get { return false; } }
		public bool SupportsRowReordering { get { return false; } }
		public bool SupportsRowHeightResizing { get { return false; } }
		public bool SupportsColumnLabelEditing { get { return false; } }
		public bool SupportsColumnWidthResizing { get { return true; } }
		public int RowHeaderColumnWidthInCharacters { get { return 4; } }

		public IList ColumnDefinitions
		{
			get
			{
				if (m_columnDefinitions == null)
				{
					m_columnDefinitions = new ArrayList();
					foreach (IFieldDefinition fieldDefinition in FieldDefinitions)
					{
						m_columnDefinitions.Add(new ColumnDefinition(fieldDefinition, 12));
					}
				}
				return m_columnDefinitions;
			}
		}

		/// <summary>
		/// The field definition of that name, as the setup forms bind it to a control.
		/// </summary>
		public new IBindingFieldDefinition FieldDefinitionNamed(string aname)
		{
			return (IBindingFieldDefinition)base.FieldDefinitionNamed(aname);
		}

		public virtual string GetRowLabelAt(int aindex)
		{
			return (aindex + 1).ToString();
		}

		/// <summary>
		/// The list's objects themselves.
		/// </summary>
		public IList Elements
		{
			get { return ((IObjectListManager)ElementManager).Elements(); }
		}

		/// <summary>
		/// Replaces the rows by the given objects and tells the views.
		/// </summary>
		public void AssignElements(IList elements)
		{
			CancelEdit();
			Elements.Clear();
			if (elements != null)
			{
				foreach (object element in elements)
				{
					Elements.Add(element);
				}
			}
			Position = Count > 0 ? 0 : NO_POSITION;
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		/// <summary>
		/// Empties the rows and tells the views.
		/// </summary>
		public void ClearElements()
		{
			AssignElements(null);
		}

		/// <summary>
		/// A column for each field of the list: a number with its unit and formatter, else as it is.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			foreach (IField field in ((IObjectListManager)ElementManager).SupportedFields())
			{
				FieldDefinitions.Add(NewFieldDefinition(field));
			}
		}

		protected virtual IFieldDefinition NewFieldDefinition(IField field)
		{
			if (field.FieldDataType == FieldDataType.Real)
			{
				Unit unit = ((IAttributeDefinition)field).StorageUnit;
				return new UnitizedFieldDefinition(this, field, field.Name,
					FlowMasterElementEditorModel.FormatterFor(NumericPresentationManager, field.Name, unit.UnitIndex));
			}
			return new FieldDefinition(this, field, field.Name);
		}
	}
}
