using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Table editor model over the elements of one domain or modeling element manager, whose rows
	/// (ElementIds) can be sorted, filtered or limited to a selection of element ids.
	/// </summary>
	public abstract class SelectableDomainElementTableEditorModelBase : DomainElementEditorModelBase, ISelectableDomainTableEditorModel, IGlobalEditTableEditorModel
	{
		#region Data members
		private HmIDCollection m_selectedIds;
		private TableEditorSortContext[] m_tableEditorSortContext;
		private TableEditorFilterContext[] m_tableEditorFilterContext;
		private IDictionary m_fieldIDToFieldMap;
		private IDictionary m_supportedFields;
		#endregion

		#region Constructors
		public SelectableDomainElementTableEditorModelBase(
			string name,
			int elementTypeID,
			IModelingElementManager manager,
			NumericPresentationManager npm,
			DomainElementEventChannel channel,
			UndoManager undomanager,
			IDomainProject project)
			: base(name, elementTypeID, manager, npm, channel, undomanager, project)
		{
		}
		#endregion

		#region ISelectableTableEditorModel
		public event EventHandler BeforeSortAndFilter;
		public event EventHandler AfterSortAndFilter;

		public virtual TableEditorSortContext[] SortContext
		{
			get { return m_tableEditorSortContext; }
			set { m_tableEditorSortContext = value; }
		}

		public virtual TableEditorFilterContext[] FilterContext
		{
			get { return m_tableEditorFilterContext; }
			set { m_tableEditorFilterContext = value; }
		}

		/// <summary>
		/// When set, the rows are limited to these element ids on the next ApplySortFilter.
		/// </summary>
		public HmIDCollection SelectedIds
		{
			get { return m_selectedIds; }
			set { m_selectedIds = value; }
		}

		public virtual void ApplySortFilter(DomainQueryElement queryElement)
		{
			ApplySortFilter();
		}

		/// <summary>
		/// Rebuilds the rows from the sort, the filter and the selection, then moves to the first
		/// row (or -1 when none is left).
		/// </summary>
		public virtual void ApplySortFilter()
		{
			if (IsEditStatusModified())
			{
				EndEdit();
				BeginEdit();
			}

			if (IsNullOrEmpty(SortContext) && IsNullOrEmpty(FilterContext) && SelectedIds == null)
			{
				InitializeElementIds();
			}
			else
			{
				OnBeforeSortAndFilter(EventArgs.Empty);
				BasicSortAndFilterElementIds();
				OnAfterSortAndFilter(EventArgs.Empty);
			}

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));

			int position = Count > 0 ? 0 : -1;
			if (position != Position)
			{
				Position = position;
			}
			else
			{
				OnPositionChanged(Position);
			}
		}

		public virtual bool IsSelectable(IFieldDefinition fd)
		{
			return true;
		}

		public virtual void OnAfterGlobalEdit(IDomainFieldDefinition dfd)
		{
		}

		public virtual bool AllowSaveSortAsDefault
		{
			get { return false; }
		}

		public virtual bool ApplyDefaultSort()
		{
			return false;
		}
		#endregion

		#region IGlobalEditTableEditorModel
		public GlobalEditEditorModel NewGlobalEditEditorModel(IFieldDefinition fieldDefinition)
		{
			return new GlobalEditEditorModel(NumericPresentationManager, (IDomainFieldDefinition)fieldDefinition, this, UndoManager, DomainElementEventChannel, Project);
		}

		/// <summary>
		/// Bulk edits go through the current filter and selection, so only the rows shown change.
		/// </summary>
		public void SetValues(ISelectableField field, SetValuesOperation operation, object newValue)
		{
			field.SetValues(operation, newValue, NewFilterContextCollection());
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
		}
		#endregion

		#region Field maps
		/// <summary>
		/// The manager's fields keyed by name, built on first use; ResetFieldMap drops it.
		/// </summary>
		public virtual IDictionary FieldIDToFieldMap
		{
			get
			{
				if (m_fieldIDToFieldMap == null)
				{
					FieldCollection fieldCollection = Manager.SupportedFields();
					m_fieldIDToFieldMap = new Hashtable(fieldCollection.Count);
					for (int i = 0; i < fieldCollection.Count; i++)
					{
						m_fieldIDToFieldMap[fieldCollection[i].Name] = fieldCollection[i];
					}
				}
				return m_fieldIDToFieldMap;
			}
		}

		/// <summary>
		/// The fields a query-based filter may name, keyed by name; built on first use.
		/// </summary>
		public virtual IDictionary SupportedFields
		{
			get
			{
				if (m_supportedFields == null)
				{
					FieldCollection fieldCollection = Manager.SupportedFields();
					m_supportedFields = new Hashtable(fieldCollection.Count);
					for (int i = 0; i < fieldCollection.Count; i++)
					{
						m_supportedFields[fieldCollection[i].Name] = fieldCollection[i];
					}
				}
				return m_supportedFields;
			}
		}

		/// <summary>
		/// Adds the alternative's fields for this element type to the field maps, so columns of an
		/// alternative record table sort and filter on them.
		/// </summary>
		public virtual void InitializeFieldMap(IAlternative alternative)
		{
			FieldCollection fieldCollection = alternative.AlternativeFields(ElementTypeID);
			for (int i = 0; i < fieldCollection.Count; i++)
			{
				FieldIDToFieldMap[fieldCollection[i].Name] = fieldCollection[i];
				SupportedFields[fieldCollection[i].Name] = fieldCollection[i];
			}
		}

		protected void ResetFieldMap()
		{
			m_fieldIDToFieldMap = null;
			m_supportedFields = null;
		}
		#endregion

		#region Sort and filter
		/// <summary>
		/// A query failure is traced and gives null, which the caller takes as "all rows".
		/// </summary>
		protected virtual IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
		{
			IHmIDDelayedCollection ids = null;
			try
			{
				ids = ((ISelectableManager)Manager).SelectElementIDs(sortContexts, filterContexts);
			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "SortAndFilterElementIdsImpl", ex);
			}
			return ids;
		}

		protected void BasicSortAndFilterElementIds()
		{
			FilterContextCollection filterContexts = NewFilterContextCollection();
			SortContextCollection sortContexts = NewSortContextCollection(filterContexts.UseSmartLabels);
			ElementIds = (HmIDCollection)SortAndFilterElementIdsImpl(sortContexts, filterContexts);
			if (ElementIds == null)
			{
				InitializeElementIds();
			}
		}

		protected void OnBeforeSortAndFilter(EventArgs e)
		{
			if (BeforeSortAndFilter != null)
			{
				BeforeSortAndFilter(this, e);
			}
		}

		protected void OnAfterSortAndFilter(EventArgs e)
		{
			if (AfterSortAndFilter != null)
			{
				AfterSortAndFilter(this, e);
			}
		}

		protected virtual SortContextCollection NewSortContextCollection()
		{
			return NewSortContextCollection(false);
		}

		/// <summary>
		/// One sort context per sorted column whose field is known; enumerated fields carry their
		/// labels so they sort by label.
		/// </summary>
		protected virtual SortContextCollection NewSortContextCollection(bool defaultUseSmartLabel)
		{
			if (IsNullOrEmpty(SortContext))
			{
				SortContextCollection empty = new SortContextCollection();
				empty.UseSmartLabels = defaultUseSmartLabel;
				return empty;
			}

			SortContextCollection sortContexts = new SortContextCollection(SortContext.Length);
			sortContexts.UseSmartLabels = defaultUseSmartLabel;
			for (int i = 0; i < SortContext.Length; i++)
			{
				TableEditorSortContext editorSortContext = SortContext[i];
				if (editorSortContext.ColumnDefinition == null)
				{
					continue;
				}

				IField field = null;
				if (editorSortContext.ColumnDefinition is FlexTableUIColumnDefinition)
				{
					field = ((FlexTableUIColumnDefinition)editorSortContext.ColumnDefinition).FieldColumnDefinition.Field;
				}
				else
				{
					field = FieldIDToFieldMap[editorSortContext.ColumnDefinition.FieldDefinition.Name] as IField;
				}

				if (field != null)
				{
					string[] enumLabelArray = null;
					int[] enumValueArray = null;
					if (field.FieldDataType == FieldDataType.Enumerated)
					{
						IEnumeratedMember[] members = ((IEnumeratedField)field).GetEnumeratedMembers();
						enumLabelArray = new string[members.Length];
						enumValueArray = new int[members.Length];
						for (int j = 0; j < members.Length; j++)
						{
							enumLabelArray[j] = members[j].Label;
							enumValueArray[j] = members[j].EnumerationValue;
						}
					}
					sortContexts.Add(new SortContext(field, editorSortContext.SortOrder, editorSortContext.AlternativeID, enumLabelArray, enumValueArray));
				}
			}
			return sortContexts;
		}

		/// <summary>
		/// One filter context per filtered column, with the value brought from the column's display
		/// unit to the field's; the selection, when set, limits the ids as well.
		/// </summary>
		protected virtual FilterContextCollection NewFilterContextCollection()
		{
			FilterContextCollection filterContexts;
			if (!IsNullOrEmpty(FilterContext))
			{
				filterContexts = new FilterContextCollection(FilterContext.Length);
				for (int i = 0; i < FilterContext.Length; i++)
				{
					TableEditorFilterContext editorFilterContext = FilterContext[i];
					if (editorFilterContext.ColumnDefinition == null)
					{
						continue;
					}

					if (editorFilterContext.IsQueryBased)
					{
						// The SQL names fields, which are read in the units the user sees.
						filterContexts.AdditionalFilterStringToFieldsMap = SupportedFields;
						foreach (DictionaryEntry entry in SupportedFields)
						{
							if (entry.Value is IUnitizedField && entry.Value is IDomainField)
							{
								NumericFormatter nf = NumericPresentationManager[((IDomainField)entry.Value).FieldType.NumericFormatterName];
								((IUnitizedField)entry.Value).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(nf.DisplayUnit);
							}
						}
						filterContexts.AdditionalFilterSQL = editorFilterContext.SQLString;
						continue;
					}

					IField field;
					if (editorFilterContext.ColumnDefinition is FlexTableUIColumnDefinition)
					{
						field = ((FlexTableUIColumnDefinition)editorFilterContext.ColumnDefinition).FieldColumnDefinition.Field;
					}
					else
					{
						field = FieldIDToFieldMap[editorFilterContext.ColumnDefinition.FieldDefinition.Name] as IField;
					}
					if (field == null)
					{
						continue;
					}

					object val = editorFilterContext.Value;
					if (field is IUnitizedField)
					{
						if (field is IDomainField)
						{
							// A domain field compares in the display unit of its formatter.
							NumericFormatter nf = NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName];
							((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(nf.DisplayUnit);
						}
						else
						{
							if (!(val is double))
							{
								val = StringLibrary.ParseDoubleAny(val as string, 0);
							}
							Unit workingUnit = Unit.FromIndex(((IUnitizedField)field).WorkingUnitIndex);
							val = workingUnit.ConvertFrom((double)val, ((IUnitizedFieldDefinition)editorFilterContext.ColumnDefinition.FieldDefinition).DisplayUnit);
						}
					}

					switch (field.FieldDataType)
					{
						case FieldDataType.Enumerated:
							if (!(val is int))
							{
								val = 0;
							}
							break;
						case FieldDataType.Referenced:
							// A whole-number string is an id; other text, other values and id 0
							// mean no reference.
							if (val is string)
							{
								val = StringLibrary.IsWholeNumber((string)val, CultureInfo.InvariantCulture.NumberFormat)
									? Int32.Parse((string)val, CultureInfo.InvariantCulture)
									: null;
							}
							else if (val != null && !(val is int))
							{
								val = null;
							}
							else if (val is int && (int)val == 0)
							{
								val = null;
							}
							break;
						case FieldDataType.Boolean:
							val = Boolean.Parse(val.ToString());
							break;
					}
					filterContexts.Add(new FilterContext(field, editorFilterContext.ComparisonOperator, val, editorFilterContext.AlternativeID));
				}
			}
			else
			{
				filterContexts = new FilterContextCollection();
			}
			filterContexts.IdsToFilter = SelectedIds;
			return filterContexts;
		}

		private static bool IsNullOrEmpty(object[] array)
		{
			return array == null || array.Length == 0;
		}
		#endregion
	}
}
