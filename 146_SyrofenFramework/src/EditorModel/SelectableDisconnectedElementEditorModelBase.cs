/*
 * Base editor model for a table of disconnected elements that can be sorted, filtered and narrowed
 * to a selection. It keeps an ID list that maps table rows to element IDs. With no sort or filter
 * set, the list holds every index from 0 to the manager's count minus one. Otherwise the
 * selectable manager computes the list from domain sort and filter contexts, which are built from
 * the column definitions. ApplySortFilter rebuilds the list after SortContext, FilterContext or
 * SelectedIds change, raises the sort/filter and items-reset events, and then moves to the first
 * row. Field lookups by name use two maps that are built once and then cached.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using System.Globalization;

namespace Syrofen.Framework.EditorModel
{
	abstract public class SelectableDisconnectedElementEditorModelBase : DisconnectedElementEditorModelBase, IDisconnectedSelectableTableEditorModel
	{
		#region class methods
		public SelectableDisconnectedElementEditorModelBase(string astringName, IDisconnectedElementManager amanager, NumericPresentationManager anpm) : this(astringName, amanager, anpm, null)
		{}
		
		/// <summary>
		/// A null manager is allowed and yields an empty ID list, but a non-null one must be
		/// selectable because SelectableManager casts it. These virtual calls run subclass
		/// overrides before the subclass constructor body, so the overrides cannot rely on fields
		/// that constructor sets. The default sort runs only when a subclass makes both
		/// SupportsSorting and AllowSaveSortAsDefault true.
		/// </summary>
		public SelectableDisconnectedElementEditorModelBase(string astringName, IDisconnectedElementManager amanager, NumericPresentationManager anpm, object aoMapping) : base (astringName, amanager, anpm, aoMapping)
		{
			if(ElementManager != null && ! (ElementManager is ISelectableManager))
			{
				throw new NotSupportedException("ElementManager must implement ISelectableManager");
			}
			InitializeElementIds();
			InitializeColumnDefinitions();

			if(SupportsSorting && AllowSaveSortAsDefault)
			{
				ApplyDefaultSort();
			}
		}
		#endregion class methods

		#region implementing ISelectableEditorModel
		public abstract string GetRowLabelAt(int aindex);

		/// <summary>
		/// The query element is ignored and the plain sort/filter runs.
		/// </summary>
		public virtual void ApplySortFilter(DomainQueryElement queryElement)
		{
			ApplySortFilter();
		}

		public virtual void ApplySortFilter()
		{
			// An edit in progress is ended and restarted before the ID list is replaced.
			if(IsEditStatusModified())
			{
				EndEdit();
				BeginEdit();
			}

            // A non-null SelectedIds, even an empty one, counts as a restriction and takes the
            // computed path.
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
			OnItemsChanged ( new ItemsChangedEventArgs ( ItemChangeType.ItemsReset, null) ) ;
			int position;
			if(Count > 0)
			{
				position = 0;
			}
			else
			{
				position = -1;
			}
			// When the position is unchanged, the position-changed notification is still raised so
			// listeners see the reset rows. Example: 5 rows with the position already 0, so
			// Position is not set and OnPositionChanged(0) fires.
			if(position != Position)
			{
				Position = position;
			}
			else
			{
				OnPositionChanged(Position);
			}
		}

		public event EventHandler BeforeSortAndFilter;
		public event EventHandler AfterSortAndFilter;

		/// <summary>
		/// Every field is selectable unless a subclass says otherwise.
		/// </summary>
		public virtual bool IsSelectable(IFieldDefinition fd)
		{
			return true;
		}

		/// <summary>
		/// No default sort is applied here; the false result reports that.
		/// </summary>
		public virtual bool ApplyDefaultSort()
		{
			return false;
		}
		#endregion implementing ISelectableEditorModel

		#region Properties
		public virtual bool AllowSaveSortAsDefault
		{
			get
			{
				return false;
			}
		}
		public override int Count
		{
			get
			{
                // Unsorted, unfiltered and unselected, the count comes from the manager; otherwise
                // from the computed ID list, which can be shorter.
                if ((IsNullOrEmpty(SortContext)) && (IsNullOrEmpty(FilterContext)) && SelectedIds == null)
				{
					if(ElementManager == null)
					{
						return 0;
					}
					return ElementManager.Count;
				}
				else
				{
					if(ElementIds == null)
					{
						return 0;
					}
					else
					{
						return ElementIds.Count;
					}
				}
			}
		}
		public virtual TableEditorSortContext[] SortContext
		{
			set
			{
				tableEditorSortContext = value;
			}
			get
			{
				return tableEditorSortContext;
			}
		}
		public virtual TableEditorFilterContext[] FilterContext
		{
			set
			{
				tableEditorFilterContext = value;
			}
			get
			{
				return tableEditorFilterContext;
			}
		}
		/// <summary>
		/// Null means no selection restriction. A non-null collection is passed to the manager as
		/// IdsToFilter.
		/// </summary>
		public HmIDCollection SelectedIds
		{
			set
			{
				m_selectedIds = value;
			}
			get
			{
				return m_selectedIds;
			}
		}

		/// <summary>
		/// Built on the first read from the manager's supported fields and keyed by name; a later
		/// field with the same name replaces an earlier one. ResetFieldIDToFieldMap forces a
		/// rebuild.
		/// </summary>
		public virtual IDictionary FieldIDToFieldMap
		{
			get
			{
				if (m_fieldIDToFieldMap == null)
				{
					FieldCollection fieldCollection = ElementManager.SupportedFields();
					m_fieldIDToFieldMap = new Hashtable(fieldCollection.Count);
					for (int i = 0; i < fieldCollection.Count; i++)
					{
                        m_fieldIDToFieldMap[fieldCollection[i].Name] = fieldCollection[i];
					}
				}
				return m_fieldIDToFieldMap;
			}
		}

		public virtual bool SupportsSorting
		{
			get
			{
				return true;
			}
		}
		public virtual bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}
		public virtual bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}
		public virtual bool SupportsRowHeightResizing
		{
			get
			{
				return true;
			}
		}

		public virtual bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}
		
		public virtual bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The list is created empty on first read, and the same instance is returned afterwards.
		/// </summary>
		public virtual IList ColumnDefinitions
		{
			get
			{
				if(m_listColumnDefinitions == null)
				{
					m_listColumnDefinitions = new ArrayList();

				}
				return m_listColumnDefinitions;
			}
		}
		/// <summary>
		/// Resolves the current row through ElementIdAt, so position -1 gives -1.
		/// </summary>
		public int EditId
		{
			get
			{
				return ElementIdAt(Position);
			}
		}

		#endregion Properties

		#region implementing IDisconnectedElementEditorModel

		/// <summary>
		/// A position inside the list returns the stored ID; any other position, such as -1 or one
		/// past the end, is returned unchanged. Example: list {4, 9} gives 9 for position 1 and 2
		/// for position 2.
		/// </summary>
		public virtual int ElementIdAt(int position)
		{
			if(position >= 0 && ElementIds.Count > position)
			{
				return ElementIds[position];
			}
			else
			{
				return position;
			}
		}

		public void NotifyValueSet(FieldDefinitionBase fieldDefinitionBase)
		{
		}

		public virtual void OnAfterGlobalEdit(IDomainFieldDefinition dfd)
		{}
		#endregion implementing IDisconnectedElementEditorModel

		#region baseclass override
		/// <summary>
		/// The new ID is appended, so the row shows at the end of the current list even when sorted
		/// or filtered, until the next ApplySortFilter.
		/// </summary>
		public override int AddNew()
		{
			int id = base.AddNew();
			ElementIds.Add(id);
			return id;
		}

		#endregion baseclass override

		#region protected class methods
		/// <summary>
		/// Any exception from the manager is traced at debug level and becomes a null result, which
		/// the caller replaces with a fallback list.
		/// </summary>
		protected virtual IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
		{
			IHmIDDelayedCollection ids = null;
			try
			{
				ids = SelectableManager.SelectElementIDs(sortContexts, filterContexts);	
			}
			catch(Exception ex)
			{
				TraceLibrary.WriteLine ( HmTraceLevel.Debug, this, "SortAndFilterEelementIdsImpl",  ex);
			}
			return ids;
		}

		/// <summary>
		/// With a manager and no sort or filter, the list becomes every index and the selection is
		/// cleared. With a sort or filter set, the current list is left as it is. Without a
		/// manager, the list is empty.
		/// </summary>
		protected virtual void InitializeElementIds()
		{
            if (ElementManager != null)
			{
				if ((IsNullOrEmpty(SortContext)) && (IsNullOrEmpty(FilterContext)))
				{
					ElementIds = AllElementIds();
					SelectedIds = null;
				}
			}
			else
			{
				ElementIds = new HmIDCollection();
			}
		}

		/// <summary>
		/// Empty collections stand in for unset contexts. When no filter is set, the selection
		/// still travels as IdsToFilter.
		/// </summary>
		protected void BasicSortAndFilterElementIds()
		{
			SortContextCollection sortContexts = null;
			FilterContextCollection filterContexts = null;

            if (!IsNullOrEmpty(SortContext))
			{
				sortContexts = NewSortContextCollection();
			}
			else
			{
				sortContexts = new SortContextCollection();
			}
            if (!IsNullOrEmpty(FilterContext))
			{
				filterContexts = NewFilterContextCollection();
			}
			else
			{
				filterContexts = new FilterContextCollection();
				filterContexts.IdsToFilter = SelectedIds;
			}
			ElementIds = (HmIDCollection)SortAndFilterElementIdsImpl(sortContexts, filterContexts);
			// InitializeElementIds refills a null list only when sort and filter are both empty,
			// and in that case it also drops the selection; AllElementIds is the last fallback
			// when a sort or filter is set.
			if(ElementIds == null)
			{
				InitializeElementIds();
				if(ElementIds == null)
				{
					ElementIds = AllElementIds();
				}
			}
		}

		/// <summary>
		/// Positions stand for IDs; for example, a count of 3 gives {0, 1, 2}.
		/// </summary>
		private HmIDCollection AllElementIds()
		{
			HmIDCollection ids = new HmIDCollection(ElementManager.Count);
			for(int i=0;i<ElementManager.Count;i++)
			{
				ids.Add(i);
			}
			return ids;
		}

		protected void OnBeforeSortAndFilter(EventArgs e)
		{
			if(BeforeSortAndFilter != null)
			{
				BeforeSortAndFilter(this, e);
			}
		}

		protected void OnAfterSortAndFilter(EventArgs e)
		{
			if(AfterSortAndFilter != null)
			{
				AfterSortAndFilter(this, e);
			}
		}
		/// <summary>
		/// Each UI sort context becomes a domain SortContext. Flex-table columns supply their field
		/// directly; others are looked up by field-definition name. Contexts without a column, or
		/// whose lookup gives no IField, are skipped.
		/// </summary>
		protected virtual SortContextCollection NewSortContextCollection()
		{
			SortContextCollection sortContexts = new SortContextCollection(SortContext.Length);
			for(int i=0;i<SortContext.Length;i++)
			{
				TableEditorSortContext editorSortContext = SortContext[i];
				if(editorSortContext.ColumnDefinition != null)
				{
					IField field = null;
					if(! (editorSortContext.ColumnDefinition is FlexTableUIColumnDefinition))
					{
                        object o = FieldIDToFieldMap[editorSortContext.ColumnDefinition.FieldDefinition.Name];
						if(o is IField)
						{
							field = (IField)o;
						}
					}
					else if(editorSortContext.ColumnDefinition is FlexTableUIColumnDefinition)
					{
						field = ((FlexTableUIColumnDefinition)(editorSortContext.ColumnDefinition)).FieldColumnDefinition.Field;
					}

					if(field != null)
					{
						string[] enumLabelArray = null;
						int[] enumValueArray = null;

						// For enumerated fields, the label and value arrays are filled in
						// parallel, so index j pairs a member's label with its value.
						if(field.FieldDataType == FieldDataType.Enumerated)
						{
							IEnumeratedMember[] members = ((IEnumeratedField)field).GetEnumeratedMembers();
							
							enumLabelArray = new string[members.Length];
							enumValueArray = new int[members.Length];
						
							for(int j=0;j<members.Length; j++)
							{
								enumLabelArray[j] = members[j].Label;
								enumValueArray[j] = members[j].EnumerationValue;
							}
						}

						SortContext sc = new SortContext(field, editorSortContext.SortOrder, editorSortContext.AlternativeID, enumLabelArray, enumValueArray);
						sortContexts.Add(sc);
					}
				}
			}
			return sortContexts;
		}

		/// <summary>
		/// Value-based contexts become FilterContexts with their values converted. Query-based
		/// contexts attach the supported-field map and their SQL string instead, and a later
		/// query-based context overwrites an earlier one's SQL.
		/// </summary>
		protected virtual FilterContextCollection NewFilterContextCollection()
		{
			FilterContextCollection filterContexts;
            if (!IsNullOrEmpty(FilterContext))
			{
				filterContexts = new FilterContextCollection(FilterContext.Length);
				for(int i=0;i<FilterContext.Length;i++)
				{
					TableEditorFilterContext editorFilterContext = FilterContext[i];
					if(editorFilterContext.ColumnDefinition != null)
					{
						if(editorFilterContext.IsQueryBased == false)
						{
                            // A name missing from the map gives a null field; the conversions are
                            // then skipped and no context is added.
                            IField field = (IField)FieldIDToFieldMap[editorFilterContext.ColumnDefinition.FieldDefinition.Name];
							object val = editorFilterContext.Value;

							if(field is IUnitizedField)
							{
								// A value that is not a double is parsed as text with 0 as the
								// fallback, then converted by the working unit from the column's
								// display unit.
								if ( ! (val is double) )
								{
									val = StringLibrary.ParseDoubleAny(val as string, 0);
								}
								Unit u = Unit.FromIndex(((IUnitizedField)field).WorkingUnitIndex);
								val = u.ConvertFrom((double)val, ((IUnitizedFieldDefinition)editorFilterContext.ColumnDefinition.FieldDefinition).DisplayUnit);
							}
							else if(field is IAttributeDefinition)
							{
								// Attribute doubles are converted only when they have a type
								// category; text that does not parse falls back to 0.
								if( ((IAttributeDefinition)field).Type == typeof(double) &&
								    ((IAttributeDefinition)field).TypeCategory != null &&
									((IAttributeDefinition)field).TypeCategory != string.Empty)
								{
									if ( ! (val is double) )
									{
										val = StringLibrary.ParseDoubleAny(val as string, 0);
									}
									Unit u = ((IAttributeDefinition)field).StorageUnit;
									val = u.ConvertFrom((double)val, ((IUnitizedFieldDefinition)editorFilterContext.ColumnDefinition.FieldDefinition).DisplayUnit);
								}
							}

							if(field != null)
							{
								switch(field.FieldDataType)
								{
									case FieldDataType.Text : 
									{
										// Only text that is a whole number in invariant culture is
										// kept, as an int; other strings become null. Example:
										// "42" gives 42 and "abc" gives null.
										if(val != null && val is String)
										{
											if(StringLibrary.IsWholeNumber ( (string)val, CultureInfo.InvariantCulture.NumberFormat ))
											{
												val = Int32.Parse((string)val, CultureInfo.InvariantCulture);
											}
											else
											{
												val = null;
											}
                                    
										}
										FilterContext filterContext = new FilterContext(field, editorFilterContext.ComparisonOperator, val, editorFilterContext.AlternativeID);
										filterContexts.Add(filterContext);
										break;
									}
									case FieldDataType.Enumerated :
									{
										// Anything not already an int becomes 0.
										if ( ! (val is int) )
										{
											val = 0;
										}
										FilterContext enumContext = new FilterContext(field, editorFilterContext.ComparisonOperator, val, editorFilterContext.AlternativeID);
										filterContexts.Add(enumContext);
										break;
									}
									default:
									{
										FilterContext filterContext = new FilterContext(field, editorFilterContext.ComparisonOperator, val, editorFilterContext.AlternativeID);
										filterContexts.Add(filterContext);
										break;
									}            
								}
							}
						}
						else
						{
							filterContexts.AdditionalFilterStringToFieldsMap = SupportedFields;
							System.Collections.IDictionaryEnumerator enumerator = SupportedFields.GetEnumerator();
							while (enumerator.MoveNext())
							{
								// Before the SQL string is attached, each unitized domain field's
								// working unit is set to the display unit of its type's numeric
								// formatter.
								IField field = (IField)enumerator.Value;
								if (field is IUnitizedField)
								{
									if (field is IDomainField)
									{
										IDomainField domainField = field as IDomainField;
										NumericFormatter nf = NumericPresentationManager[domainField.FieldType.NumericFormatterName];
										(field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(nf.DisplayUnit);
									}
								}
							}
							filterContexts.AdditionalFilterSQL = editorFilterContext.SQLString;
						}
					}
				}
			}
			else
			{
				filterContexts = new FilterContextCollection();
			}
			// The selection is attached whether or not any filter was set.
			filterContexts.IdsToFilter = SelectedIds;
			return filterContexts;
		}

		/// <summary>
		/// Only the name map is cleared; the SupportedFields cache stays.
		/// </summary>
		protected void ResetFieldIDToFieldMap()
		{
			m_fieldIDToFieldMap = null;
		}
		#endregion protected class methods

		#region private Properties
		/// <summary>
		/// Built once and keyed by name like FieldIDToFieldMap. An attribute definition with a type
		/// category also gets its working unit set to the display unit of that category's numeric
		/// formatter. An exception while reading the category counts as no category, and a category
		/// with no formatter leaves the unit unchanged.
		/// </summary>
		public IDictionary SupportedFields
		{
			get
			{
				if (supportedFields == null)
				{
					FieldCollection fieldCollection = ElementManager.SupportedFields();
					supportedFields = new Hashtable(fieldCollection.Count);
					for (int i = 0; i < fieldCollection.Count; i++)
					{
						IField @field = fieldCollection[i];

						if (@field is IAttributeDefinition)
						{
							IAttributeDefinition attributeDef = (IAttributeDefinition)@field;
							string typeCat = null;

							try
							{
								if ( attributeDef.TypeCategory != null )
								{
									typeCat = attributeDef.TypeCategory;
								}
								else
								{
									typeCat = null;
								}
							}
							catch
							{
								typeCat = null;
							}

							if ( typeCat != null )
							{
								NumericFormatter nf = NumericPresentationManager[typeCat];
								if (nf != null)
								{
									(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(nf.DisplayUnit);
								}
							}
						}
						supportedFields[fieldCollection[i].Name] = fieldCollection[i];
                    }
				}
				return supportedFields;
			}
		}

		protected HmIDCollection ElementIds
		{
			get
			{
				return m_elementIDs;
			}
			set
			{
				m_elementIDs = value;
			}
		}
		/// <summary>
		/// The constructor has already rejected a manager that cannot be cast.
		/// </summary>
		protected ISelectableManager SelectableManager
		{
			get
			{
				return (ISelectableManager)ElementManager;
			}
		}
		#endregion private Properties

		#region baseclass override
		protected abstract void InitializeColumnDefinitions();
		#endregion baseclass override

		#region data members
		HmIDCollection m_selectedIds;
		TableEditorSortContext[] tableEditorSortContext;
		TableEditorFilterContext[] tableEditorFilterContext;
		private IDictionary supportedFields;        
		IDictionary m_fieldIDToFieldMap;
		HmIDCollection m_elementIDs;
		IList m_listColumnDefinitions;
		#endregion data members
	}
}
