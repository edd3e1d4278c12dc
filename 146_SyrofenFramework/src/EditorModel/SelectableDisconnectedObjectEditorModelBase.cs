using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.EditorModel
{
  /// <summary>
  /// Base for table models whose rows are a list of element indices kept in ElementIds, which can
  /// be sorted and filtered through an ISelectableManager.
  /// </summary>
  public abstract class SelectableDisconnectedObjectEditorModelBase  : DisconnectedObjectEditorModelBase,
		IDisconnectedSelectableTableEditorModel, ITableEditorModel
  {
    #region Constructors

    public SelectableDisconnectedObjectEditorModelBase(string astringName, IObjectListManager amanager, NumericPresentationManager anpm)
      : base(astringName, amanager, anpm)
    {
			// A null manager is allowed, but any manager given must be selectable because sorting
			// and filtering cast to ISelectableManager.
			if (ElementManager != null && !(ElementManager is ISelectableManager))
			{
				throw new NotSupportedException("ElementManager must implement ISelectableManager");
			}

      // ElementIds has to exist before column setup and the default sort, because both read
      // through it.
      InitializeElementIds();
			InitializeColumnDefinitions();
			if (this.SupportsSorting && AllowSaveSortAsDefault == true)
			{
				this.ApplyDefaultSort();
			}
    }

    #endregion

    #region Overridable
		public abstract string GetRowLabelAt(int aindex);

		protected abstract void InitializeColumnDefinitions();

		public virtual void ApplySortFilter(DomainQueryElement queryElement)
		{
			ApplySortFilter();
		}

		public virtual void ApplySortFilter()
		{
			// Pending edits are committed and a new edit started before the rows are rebuilt, so
			// the edit is not applied to a different row afterwards.
			if (this.IsEditStatusModified())
			{
				EndEdit();
				BeginEdit();
			}

			this.ApplySortFilterImpl();
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,null));
			int newPosition;
			// After a reset the first row is selected, or -1 if no rows remain.
			if(Count > 0)
			{
				newPosition = 0;
			}
			else
			{
				newPosition = -1;
			}
			if(newPosition != Position)
			{
				Position = newPosition;
			}
			else
			{
				// When Position is unchanged, the event is still raised so listeners refresh after
				// the reset.
				OnPositionChanged(Position);
			}
		}

		public virtual bool IsSelectable(IFieldDefinition fd)
		{
			return true;
		}

		public virtual int ElementIdAt(int position)
		{
			// Out-of-range positions return the position itself rather than -1; the existing note
			// gives undoing a delete as the reason.
			if(position > -1 && ElementIds != null && ElementIds.Count > position)
			{
				return ElementIds[position];
			}
			else
			{
				return position;	// I don't like this either, but
				// returning -1 here can cause problems.
				// Undoing a delete is one of the problems areas.
			}
		}

		public void NotifyValueSet(FieldDefinitionBase fieldDefinitionBase)
		{
		}

		/// <summary>
		/// Calculate any derived fields that may be dependent on this value.
		/// </summary>
		/// <param name="dfd"></param>
		public virtual void OnAfterGlobalEdit(IDomainFieldDefinition dfd)
		{
		}

		public virtual bool ApplyDefaultSort()
		{
			return false;
		}
		#endregion Overridable

		#region Virtual members
		/// <summary>
		/// Indicates whether or not the user can save sorts as default.
		/// </summary>
		/// <remarks>
		/// Descendants override this if the user can save column choices
		/// and sorts as default.
		/// </remarks>
		public virtual bool AllowSaveSortAsDefault
		{
			get
			{
				return false;
			}
		}
		#endregion Virtual members

		#region Overrride members
		/// <summary>
		/// Count override
		/// </summary>
		public override int Count
		{
			get
			{
				object[] tempSortContext = this.SortContext;
				// The filtered id list gives the row count only while a sort or filter context or
				// a selection is set; otherwise every element in the manager is counted.
				bool hasContext = !IsNullOrEmpty(tempSortContext);
				if (!hasContext)
				{
					tempSortContext = this.FilterContext;
					hasContext = !IsNullOrEmpty(tempSortContext);
				}

				if ((hasContext || this.SelectedIds != null) && this.ElementIds != null)
				{
					return this.ElementIds.Count;
				}

				if(this.ElementManager == null)
				{
					return 0;
				}
				else
				{
					return this.ElementManager.Count;
				}
			}
		}

		#endregion Overrride members


		#region Interface IFlexTabelEditorModel implementation

		/// <summary>
		/// SortContext defines how the user wants to see the data sorted.<br/>
		/// 
		/// </summary>
		public virtual TableEditorSortContext[] SortContext
		{
			get
			{
				return this.tableEditorSortContext;
			}
			set
			{
				this.tableEditorSortContext = value;
			}
		}
		
		/// <summary>
		/// FilterContext defines how the user wants the data filtered.<br/>
		/// One should expect to see a FilterContext element if one
		/// uses a domain query.  This is used when turning a query
		/// back into filter that the table editor model can understand
		/// so that they can can pull up the domain query again later
		/// and it will run.<br/>
		/// 
		/// </summary>
		public virtual TableEditorFilterContext[] FilterContext
		{
			get
			{
				return this.tableEditorFilterContext;
			}
			set
			{
				this.tableEditorFilterContext = value;
			}
		}
		
		/// <summary>
		/// SelectedIds is a collection of Element Ids that you would like filtered.<br/>
		/// This property only filters on existing elements.  If you are looking to add new
		/// elements, see the FlexTableManager class.
		/// 
		/// </summary>
		public HmIDCollection SelectedIds
		{
			get
			{
				return m_selectedIds;
			}
			set
			{
				m_selectedIds = value;
			}
		}

		/// <summary>
		/// FieldIDToFieldMap is a Dictionary that is a mapping of the Field name to the
		/// actual <c>IField</c> interface.<br/>
		/// 
		/// </summary>
		public virtual IDictionary FieldIDToFieldMap
		{
			get
			{
				if (m_fieldIDToFieldMap == null)
				{
					// Built once from the manager's fields, keyed by field name; later changes to
					// the field set are not picked up.
					FieldCollection fields = this.ElementManager.SupportedFields();
					m_fieldIDToFieldMap = new Hashtable(fields.Count);
					for (int i = 0; i < fields.Count; i++)
					{
						m_fieldIDToFieldMap[fields[i].Name] = fields[i];
					}
				}
				return m_fieldIDToFieldMap;
			}
		}
		
		/// <summary>
		/// Return true if the model supports sorting.<br/>
		/// 
		/// </summary>
		public virtual bool SupportsSorting
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// Return true if the model supports reordering columns.<br/>
		/// 
		/// </summary>
		public virtual bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Return true if the model supports reordering rows.<br/>
		/// 
		/// </summary>
		public virtual bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Return true if the model supports resizing of row height in place of what is shown on screen.<br/>
		/// 
		/// </summary>
		public virtual bool SupportsRowHeightResizing
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// Return true if the model supports editing of the Column Labels.<br/>
		/// If this property returns true then the GetColumnLabelAt
		/// and ColumnLabelSetAt methods should be implemented
		/// 
		/// </summary>
		public virtual bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Return true if the model supports resizing of column width in place of what is shown on screen.<br/>
		/// 
		/// </summary>
		public virtual bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// ColumnDefinitions is a list of <c>IColumnDefinition</c> objects the given model works on.
		/// 
		/// </summary>
		public System.Collections.IList ColumnDefinitions
		{
			get
			{
				if (m_listColumnDefinitions == null)
				{
					m_listColumnDefinitions = new ArrayList();
				}
				return m_listColumnDefinitions;
			}
		}
		
		/// <summary>
		/// EditId returns the id associated with the current Position.
		/// 
		/// </summary>
		public int EditId
		{
			get
			{
				return this.ElementIdAt(this.Position);
			}
		}
		#endregion Interface IFlexTableEditorModel implementation

		#region AbstractGridModel overrides

		protected override object AddNewElement(object[] aarrayArgs)
		{
			object obj = base.AddNewElement(aarrayArgs);
			// A new element is appended at the end of the manager, so its index is the last one,
			// Count - 1.
			ElementIds.Add(ElementManager.Count-1);
			return obj;
		}

		protected override object InsertNewElement(object[] args)
		{
			object obj = base.InsertNewElement(args);
			// In this list, index and id are the same value at the insert point; later ids are
			// shifted up by one, skipping the new row.
			ElementIds.Insert(Position, Position);
			FixIndicesAfterInsert(Position, Position);
			return obj;
		}

		protected override void RemoveElementIndex(int aiIndex)
		{
			// The position is turned into an element index before removal, and the base is given
			// that index rather than the row position.
			int elementId = ElementIdAt(aiIndex);

			base.RemoveElementIndex(elementId);

			ElementIds.RemoveAt(aiIndex);
			// Indices above the removed one move down by one; for example, after deleting 3, the
			// list 0,2,3,5 becomes 0,2,2,4.
			FixIndicesAfterDelete(elementId);
		}

		#endregion AbstractGridModel overrides

		#region Protected members

		/// <summary>
		/// Call this method when you are certain that you need a re-sort or re-filter.<br/>
		/// This method will also clear out the ElementManager's cache as it is also assumed that
		/// any call to this method means that the user had changed something that might effect
		/// the sorting or filtering.
		/// 
		/// </summary>
		protected virtual IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
		{
			IHmIDDelayedCollection idCollection = null;
			try
			{
				// Any failure is traced and null is returned; the caller then falls back to
				// listing every element.
				idCollection = SelectableManager.SelectElementIDs(sortContexts, filterContexts);
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "SortAndFilterEelementIdsImpl", e);
			}

			return idCollection;
		}


		/// <summary>
		/// This initializes the ElementIds to contain all of the Elements in the ElementManager.
		/// </summary>
		protected void InitializeElementIds()
		{
			if(ElementManager != null)
			{
				object[] tempSortContext = this.SortContext;
				if (this.IsNullOrEmpty(tempSortContext))
				{
					tempSortContext = this.FilterContext;
					if (this.IsNullOrEmpty(tempSortContext))
					{
						// With no sort or filter context, rows are simply 0..Count-1 in manager
						// order.
            ElementIds = AllElementIds();
						this.SelectedIds = null;
            return;
					}
				}
			}
			else
			{
				// When sort or filter contexts exist, ElementIds is left unchanged here.
				this.ElementIds = new HmIDCollection();
			}
		}


		/// <summary>
		/// Update the ElementIds based on changes to the sort or filter fields.
		/// </summary>
		protected void BasicSortAndFilterElementIds()
		{
			SortContextCollection sortContexts = null;
			if (this.SortContext != null)
			{
				sortContexts = this.NewSortContextCollection();
			}
			else
			{
				sortContexts = new SortContextCollection();
			}
			FilterContextCollection filterContexts = null;
			if (FilterContext != null)
			{
				filterContexts = NewFilterContextCollection();
			}
			else
			{
				filterContexts = new FilterContextCollection();
				// With no filter context, only the selected ids, if any, limit the rows.
				filterContexts.IdsToFilter = this.SelectedIds;
			}

			this.ElementIds = (HmIDCollection)this.SortAndFilterElementIdsImpl(sortContexts, filterContexts);

			if (ElementIds == null)
			{
				// A failed selection restores the unsorted, unfiltered list so the grid still has
				// rows.
				InitializeElementIds();
				if (ElementIds == null)
				{
					ElementIds = AllElementIds();
				}
			}
		}

		/// <summary>
		/// Every element in manager order: 0..Count-1.
		/// </summary>
		private HmIDCollection AllElementIds()
		{
			HmIDCollection localCollection = new HmIDCollection(ElementManager.Count);
			for(int i=0;i< ElementManager.Count;i++)
			{
				localCollection.Add(i);
			}
			return localCollection;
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

		#region Methods
		/// <summary>
		/// Create a sort context collection for the datamanager.
		/// </summary>
		/// <returns></returns>
		protected virtual SortContextCollection NewSortContextCollection()
		{
			SortContextCollection sortContexts = new SortContextCollection(this.SortContext.Length);
			for (int i = 0; i < this.SortContext.Length; i++)
			{
				TableEditorSortContext editorContext = SortContext[i];
				// Columns with no definition are skipped, so they add no sort key.
				if (editorContext.ColumnDefinition != null)
				{
					IField field = null;
					//NOTE:  if you do change the following, you MUST also verify changes in FilterContextCollection NewFilterContextCollection method.
					if (editorContext.ColumnDefinition is FlexTableUIColumnDefinition == false)
					{
						//We are considering that other requests from the FlexTable will come in without the a DomainFieldDefinition implementing the correct interface
						object possibleField = this.FieldIDToFieldMap[(editorContext.ColumnDefinition.FieldDefinition).Name];
						if (possibleField is IField)
						{
							field = (IField)possibleField;
						}
					}
					else if (editorContext.ColumnDefinition is FlexTableUIColumnDefinition)
					{
						field = ((FlexTableUIColumnDefinition)editorContext.ColumnDefinition).FieldColumnDefinition.Field;
					}
					if (field != null)
					{
						string[] enumeratedMemberValues = null;
						int[] enumeratedMemberIds = null;
						if (field.FieldDataType == FieldDataType.Enumerated)
						{
							// Enumerated fields carry member labels and values so the manager can
							// sort by the label shown rather than by the stored number.
							IEnumeratedMember[] enumeratedMembers = ((IEnumeratedField)field).GetEnumeratedMembers();
							enumeratedMemberValues = new string[enumeratedMembers.Length];
							enumeratedMemberIds = new int[enumeratedMembers.Length];
							for (int enumeratedMemberIndex = 0; enumeratedMemberIndex < enumeratedMembers.Length; enumeratedMemberIndex++)
							{
								enumeratedMemberValues[enumeratedMemberIndex] = enumeratedMembers[enumeratedMemberIndex].Label;
								enumeratedMemberIds[enumeratedMemberIndex] = enumeratedMembers[enumeratedMemberIndex].EnumerationValue;
							}
						}
						SortContext sortContext = new SortContext(field, editorContext.SortOrder, editorContext.AlternativeID, enumeratedMemberValues, enumeratedMemberIds);
						sortContexts.Add(sortContext);
					}
				}
			}
			return sortContexts;
		}

		/// <summary>
		/// Create a filter context collection for the datamanager.
		/// </summary>
		/// <returns></returns>
		protected virtual FilterContextCollection NewFilterContextCollection()
		{
			FilterContextCollection filterContexts;
			if (FilterContext != null)
			{
				filterContexts = new FilterContextCollection(FilterContext.Length);
				for (int i = 0; i < FilterContext.Length; i++)
				{
					TableEditorFilterContext editorContext = FilterContext[i];
					if (editorContext.IsQueryBased == false)
					{
						// The field is looked up by the column's field-definition name; a name
						// that is not in the map gives null, and that filter is skipped further
						// down.
						IField field = (IField)this.FieldIDToFieldMap[(editorContext.ColumnDefinition.FieldDefinition).Name];
						object filterValue = editorContext.Value;
						if (field is IUnitizedField)
						{
							//We must assume the filter value is in String -> Double format and then convert it to a double
							if (filterValue is double == false)
							{
								// Text that cannot be parsed becomes 0.0 before unit conversion.
								filterValue = StringLibrary.ParseDoubleAny(filterValue as String, 0.0);
							}

							//Translate the filter from the display back to storage units.
							Unit workingUnit = Unit.FromIndex(((IUnitizedField)field).WorkingUnitIndex);
							// The value typed by the user is in display units and is converted to
							// the field's working unit before the manager compares it.
							filterValue = workingUnit.ConvertFrom((double)filterValue, ((IUnitizedFieldDefinition)editorContext.ColumnDefinition.FieldDefinition).DisplayUnit);
						}
						else if (field is IAttributeDefinition && ((IAttributeDefinition)field).Type == typeof(double) &&
							((IAttributeDefinition)field).TypeCategory != null && ((IAttributeDefinition)field).TypeCategory != string.Empty)
						{
							//Translate the filter from the display back to storage units.
							if (filterValue is double == false)
							{
								filterValue = StringLibrary.ParseDoubleAny(filterValue as String, 0.0);
							}
							Unit storageUnit = ((IAttributeDefinition)field).StorageUnit;
							filterValue = storageUnit.ConvertFrom((double)filterValue, ((IUnitizedFieldDefinition)editorContext.ColumnDefinition.FieldDefinition).DisplayUnit);
						}

						if (field != null)
						{
							FilterContext filterContext;
							switch (field.FieldDataType)
							{
								case FieldDataType.Integer:
									//Assume that the original string came in with ACS number
								  if (filterValue != null && filterValue is string)
								  {
								    // Integer filters arriving as text must be whole numbers in
								    // invariant format; anything else becomes a null filter value.
								    if (StringLibrary.IsWholeNumber((string)filterValue,System.Globalization.CultureInfo.InvariantCulture.NumberFormat))
								    {
								      filterValue = Int32.Parse((string)filterValue, System.Globalization.CultureInfo.InvariantCulture);
								    }
								    else
								    {
								      filterValue = null;
								    }
								  }
	  						filterContext = new FilterContext(field, editorContext.ComparisonOperator, filterValue, editorContext.AlternativeID);
									break;
								case FieldDataType.Enumerated:
									if (filterValue is int == false)
									{
										// A non-integer value for an enumerated field is replaced
										// by 0.
										filterValue = 0;
									}
									filterContext = new FilterContext(field, editorContext.ComparisonOperator, filterValue, editorContext.AlternativeID);
									break;
								default:
									filterContext = new FilterContext(field, editorContext.ComparisonOperator, filterValue, editorContext.AlternativeID);
									break;
							}
							filterContexts.Add(filterContext);
						}
					}
					else
					{
						// Query-based filters pass raw SQL text together with the supported-field
						// map, so the field names in the text can be resolved.
						filterContexts.AdditionalFilterStringToFieldsMap = this.SupportedFields;
						filterContexts.AdditionalFilterSQL = editorContext.SQLString;
					}
				}
			}
			else
			{
				filterContexts = new FilterContextCollection();
			}
			// Selected ids always narrow the result, together with any column filters.
			filterContexts.IdsToFilter = this.SelectedIds;
			return filterContexts;
		}

		/// <summary>
		/// Check to see if anything needes to be updated.
		/// </summary>
		protected void ApplySortFilterImpl()
		{
			object[] tempSortContext = this.SortContext;
			if (IsNullOrEmpty(tempSortContext))
			{
				tempSortContext = this.FilterContext;
				if (IsNullOrEmpty(tempSortContext))
				{
					// Only when there is no sort, no filter and no selection is the manager's own
					// filter and sort reset, and the plain index list used.
					if (this.SelectedIds == null)
					{
						InitializeElementIds();
						if (ElementManager is SelectableObjectListManagerBase)
						{
							((SelectableObjectListManagerBase)ElementManager).ResetFilterSort();
						}
						this.SelectedIds = null;
						return;
					}
				}
			}
			// The Before and After events bracket only a real sort or filter, never the plain
			// reset path.
			OnBeforeSortAndFilter(EventArgs.Empty);
			this.BasicSortAndFilterElementIds();
			OnAfterSortAndFilter(EventArgs.Empty);
		}

		private void FixIndicesAfterDelete(int deletedElementId)
		{
			for(int i=0;i<Count;i++)
			{
				if(ElementIds[i] >= deletedElementId)
				{
					ElementIds[i]-= 1;
				}
			}
		}

		private void FixIndicesAfterInsert(int insertedElementId, int insertionPosition)
		{
			for(int i=0;i<Count;i++)
			{
				if(ElementIds[i] >= insertedElementId && i != insertionPosition)
				{
					ElementIds[i]+= 1;
				}
			}
		}

		#endregion Methods

		/// <summary>
		/// Allows me to get a mapping of the supported fields of the model.
		/// </summary>
		public IDictionary SupportedFields
		{
			get
			{
				if (supportedFields == null)
				{
					FieldCollection fields = this.ElementManager.SupportedFields();
					supportedFields = new Hashtable(fields.Count);
					for (int i = 0; i < fields.Count; i++)
					{
						IField supportedField = fields[i];

						if (supportedField is IAttributeDefinition)
						{
							IAttributeDefinition attrDef = (IAttributeDefinition)supportedField;

							string strTypeCategory = null;

							try
							{
								// TypeCategory can throw; any failure means the field keeps its
								// unit settings.
								if (attrDef.TypeCategory != null)
								{
									strTypeCategory = attrDef.TypeCategory;
								}
								else
								{
									strTypeCategory = null;
								}
							}
							catch
							{
								strTypeCategory = null;
							}

							if (strTypeCategory != null)
							{
								NumericFormatter numFormatter = this.NumericPresentationManager[strTypeCategory];
								if (numFormatter != null)
								{
									((IUnitizedField)supportedField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(numFormatter.DisplayUnit);
								}
							}						
						}
						supportedFields[fields[i].Name] = fields[i];
					}
				}
				return supportedFields;
			}
		}


		

		/// <summary>
		/// Used to track the element ids that are showing up during a filter.
		/// </summary>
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


		protected ISelectableManager SelectableManager
		{
			get
			{
				return (ISelectableManager)ElementManager;
			}
		}

		#endregion Protected members

		#region Members
		private HmIDCollection m_selectedIds = null;
		private TableEditorSortContext[] tableEditorSortContext;
		private TableEditorFilterContext[] tableEditorFilterContext;
		private IDictionary supportedFields;
		/// <summary>
		/// Need to maintain a mapping between the columns I have to database rows
		/// </summary>
		private IDictionary m_fieldIDToFieldMap;
		private HmIDCollection m_elementIDs;
		private System.Collections.IList m_listColumnDefinitions = null;
		#endregion //Members
		#region Events
		/// <summary>
		/// Event fired before the filter or sort occur
		/// </summary>
		public event EventHandler BeforeSortAndFilter;
		/// <summary>
		/// Event fired after the filter and sort occur
		/// </summary>
		public event EventHandler AfterSortAndFilter;
		#endregion //Events
	}
}
