using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;

using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
	#region FlexTableManagerElement Class

	/// <summary>
	/// One saved table view, backed by a row in the flex table element table plus its definition
	/// row, which holds the column, filter, sort and window settings.
	/// </summary>
	public class FlexTableManagerElement : ElementListManagerElementBase
	{
		#region fields...

		/// <summary>
		/// These tag values are written into SpecialTableTag and SpecialFieldTag rows, so changing
		/// them makes stored views lose their special handling.
		/// </summary>
		public static string PIPENODEFLEXTABLE = "PipeNodeFlexTable";
		public static string PIPENODEFIELD = "PipeNodeField";
		public static string NODECONNECTEDPIPEFLEXTABLE = "NodeConnectedPipeFlexTable";
		public static string NODECONNECTEDPIPEFIELD = "NodeConnectedPipeField";
		public static string MULTIPLEELEMENTSNODEFLEXTABLE = "MultipleElementsFlexTable";

		/// <summary>
		/// Table type used for a view that mixes element types; GetAvailableFields then merges
		/// fields from every type instead of asking one element manager.
		/// </summary>
		public static int MULTIPLE_ELEMENT_TYPEID = -2;

		private FlexTableManagerCache.FlexTableElementRow flexTableElementRow;
		private FlexTableManagerCache.FlexTableDefinitionRow flexTableDefinitionRow;
		private IDomainDataSet domainDataSet;
		private IElementListManagerElement parentElement;
		private bool isEditable;
        private int m_iSelectedElementTypeID;

		#endregion

		#region methods

		#region constructors...

		public FlexTableManagerElement(IDomainDataSet domainDataSet,
			IElementListManager manager,
			FlexTableManagerCache.FlexTableElementRow flexTableElementRow,
			IElementListManagerElement parentElement,
			bool isEditable)
			: base(flexTableElementRow.Id, manager)
		{
			this.domainDataSet = domainDataSet;
			this.flexTableElementRow = flexTableElementRow;
			this.parentElement = parentElement;
			this.isEditable = isEditable;
		}

		#endregion

		/// <summary>
		/// Copies every setting of another view into this one, places it under the given parent and
		/// labels it as a copy.
		/// </summary>
		public void Duplicate( FlexTableManagerElement flexTableElement, IElementListManagerElement parent)
		{
			// Selected fields are read before the data set is switched, so they are read through
			// the source view's data set; they are written once the table type and tag are set.
			FlexTableColumnDefinitionCollection selectedFields = flexTableElement.GetSelectedFields();

			SetDomainDataSet( flexTableElement.GetDomainDataSet() );

			HmIDCollection filterContextIDs;
			ComparisonOperator[] comOps;
			string[] filterValues;
			string[] filterAdditionalValues;
			bool isQueryBased;
			string sqlStatement;
			
			// The filter is read and written back as a whole, so the query-based flag and SQL text
			// travel with the field filters.
			flexTableElement.GetFilterContexts( out filterContextIDs, out comOps, out filterValues, out filterAdditionalValues, out isQueryBased, out sqlStatement );
			SetFilterContexts( filterContextIDs, comOps, filterValues, filterAdditionalValues, isQueryBased, sqlStatement );

			HmIDCollection sortContextIDs;
			SortOrder[] sortOrders;
			flexTableElement.GetSortContexts( out sortContextIDs, out sortOrders );
			SetSortContexts( sortContextIDs, sortOrders );

			SetTableType( flexTableElement.GetTableType() );

			Parent = parent;
			FormHeight = flexTableElement.FormHeight;
			FormWidth = flexTableElement.FormWidth;
			FormLeft = flexTableElement.FormLeft;
			FormTop = flexTableElement.FormTop;
			SetCustomTag( flexTableElement.SpecialTableTag );
			SetSelectedFields( selectedFields );

			// The label is set last, from the source label, through the "CopyOf" text entry.
			Label = TextManager.Current[ "CopyOf", flexTableElement.Label ];
		}

		/// <summary>
		/// Equality rests only on hash codes, so two elements from different managers whose Manager
		/// hash plus ID happen to match also compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return (obj.GetHashCode() == GetHashCode());
		}

		public override int GetHashCode()
		{
			return Manager.GetHashCode() + ID;
		}

		/// <summary>
		/// A stored type of -1 means none was chosen yet; the first ordered domain element type is
		/// then written into the row and kept from then on.
		/// </summary>
		public virtual int GetTableType()
		{
			if (FlexTableDefinitionRow.DomainElementTypeID == -1)
			{
				FlexTableDefinitionRow.DomainElementTypeID = GetDomainElementTypes()[0].Id;
			}

			return FlexTableDefinitionRow.DomainElementTypeID;
		}

		public int GetFlexTableID()
		{
			return FlexTableDefinitionRow.FlexTableID;
		}

		public virtual void SetTableType(int tableTypeId)
		{
			FlexTableDefinitionRow.DomainElementTypeID = tableTypeId;
		}

		/// <summary>
		/// Builds every column a view of the given type could show, each 15 wide and labelled with
		/// the field's own label; surrogate fields are left out.
		/// </summary>
		public virtual FlexTableColumnDefinitionCollection GetAvailableFields(int tableTypeID)
		{
            FieldCollection allFields = new FieldCollection();

            // The requested type is remembered even when it differs from the view's stored table
            // type.
            m_iSelectedElementTypeID = tableTypeID;

            if (tableTypeID != MULTIPLE_ELEMENT_TYPEID)
            {
                IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager(tableTypeID);
                
                if (domainDataSet.FieldManager is IFieldManagerEx)
                {
                    // Special field-manager columns come first, and only for pipe-node or
                    // node-connected-pipe views; the element type's normal and result fields are
                    // appended after them.
                    if(IsPipeNodeFlexTable || IsNodeConnectedPipeFlexTable)
                        allFields = ((IFieldManagerEx)domainDataSet.FieldManager).SupportedFlexTableFields(tableTypeID, false);
                }

                allFields.AddRange(domainElementManager.SupportedFields());
                allFields.AddRange(domainElementManager.SupportedResultFields());
            }
            else
            {
                allFields.AddRange(GetMultipleElementsReportFields());
            }

			FlexTableColumnDefinitionCollection columnDefinitions = new FlexTableColumnDefinitionCollection( allFields.Count );

			for( int i = 0; i < allFields.Count; i++ )
			{
				IField field = allFields[i];

				if (field.FieldDataType != FieldDataType.Surrogate)
				{
					columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, field.Label ) );
				}
			}

			return columnDefinitions;
		}

		public virtual DomainElementTypeCollection GetDomainElementTypes()
		{
			return DomainElementTypeLibrary.GetOrderedDomainElementTypes(DomainDataSet);
		}

        public virtual DomainElementTypeCollection GetDomainElementTypes(bool includeBaseTypes)
        {
            return DomainElementTypeLibrary.GetOrderedDomainElementTypes(DomainDataSet, includeBaseTypes);
        }

		/// <summary>
		/// Rebuilds the column list from the stored field rows, in row order.
		/// </summary>
		public virtual FlexTableColumnDefinitionCollection GetSelectedFields()
		{
			FlexTableManagerCache.TableFieldRow[] tableFieldRows = FlexTableDefinitionRow.GetTableFieldRows();

			TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetSelectedFields", "Retrieving " + tableFieldRows.Length +
				" fields for ElementTypeID:  " + GetTableType());

			FlexTableColumnDefinitionCollection columnDefinitions = new FlexTableColumnDefinitionCollection( tableFieldRows.Length );

			for( int i = 0; i < tableFieldRows.Length; i++ )
			{
				FlexTableManagerCache.TableFieldRow tableFieldRow = tableFieldRows[i];
				IField field;

				// A field that can no longer be resolved becomes a NullField carrying the stored
				// name and label, so the column stays in the view instead of failing the whole
				// load.
				try
				{
					field = FieldFor( tableFieldRow );
				}
				catch (Exception exception)
				{
					field = new Support.NullField(tableFieldRow.Name, tableFieldRow.Label);

					System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(exception, true);
					System.Text.StringBuilder builder = new System.Text.StringBuilder();
					builder.AppendLine("Failed to retrieve the field named '" + field.Name + "'.");
					builder.AppendLine(tableFieldRow.Name + ", ");
					builder.Append(tableFieldRow.Label + ", ");
					builder.Append(tableFieldRow.Descriptor1 + ", ");
					builder.AppendLine(tableFieldRow.Descriptor2);
					builder.AppendLine(stackTrace.ToString());
					TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetSelectedFields", builder.ToString());
				}

				if (field != null)
				{
					if (!(field is Support.NullField))
					{
						// An empty stored label is filled from the field and written back into the
						// row; NullFields are skipped because they have only the stored label.
						if (tableFieldRow.Label == null || tableFieldRow.Label == string.Empty)
							tableFieldRow.Label = field.Label;
					}

					columnDefinitions.Add( new FlexTableColumnDefinition( field, tableFieldRow.ColumnWidth, tableFieldRow.Label ) );
				}
			}

			return columnDefinitions;
		}

		/// <summary>
		/// Replaces all stored field rows with the given columns, in the given order.
		/// </summary>
		public void SetSelectedFields( FlexTableColumnDefinitionCollection fields )
		{
			FlexTableManagerCache.TableFieldRow[] rows = FlexTableDefinitionRow.GetTableFieldRows();

			foreach( FlexTableManagerCache.TableFieldRow r in rows )
				r.Delete();

			FlexTableManagerCache flexTableCache = (FlexTableManagerCache)FlexTableElementRow.Table.DataSet;
			FlexTableManagerCache.TableFieldDataTable dataTable = flexTableCache.TableField;

			for( int i = 0; i < fields.Count; i++ )
			{
				FlexTableColumnDefinition def = fields[i];

				DomainFieldType dataType;
				string descriptor1;
				string descriptor2;

				PersistenceDataForField( def.Field, out dataType, out descriptor1, out descriptor2 );

                // A field gets a special tag only when the view is of a special kind and the field
                // manager confirms the field exists for this table type; FieldFor uses the tag to
                // find it again.
                string fieldTag = string.Empty;

                if (IsPipeNodeFlexTable && domainDataSet.FieldManager is IFieldManagerEx)
                {
                    if (((IFieldManagerEx)domainDataSet.FieldManager).FlexTableFieldExists(GetTableType(), def.Field.Name))
                        fieldTag = PIPENODEFIELD;
                }
                else if (IsNodeConnectedPipeFlexTable && domainDataSet.FieldManager is IFieldManagerEx)
                {
                    if (((IFieldManagerEx)domainDataSet.FieldManager).FlexTableFieldExists(GetTableType(), def.Field.Name))
                        fieldTag = NODECONNECTEDPIPEFIELD;
                }

                dataTable.AddTableFieldRow(FlexTableDefinitionRow, def.Field.Name, dataType.ToString(), def.ColumnWidth, def.Label, descriptor1, descriptor2, def.Field.Id, fieldTag);
            }
		}

		/// <summary>
		/// Returns sort field IDs and orders as parallel arrays with the same index meaning the
		/// same sort key.
		/// </summary>
		public void GetSortContexts(out HmIDCollection fieldIds, out SortOrder[] sortOrders)
		{
			fieldIds = new HmIDCollection();
			System.Collections.ArrayList sorts = new System.Collections.ArrayList();

			FlexTableManagerCache.SortContextRow[] sortContextRows = FlexTableDefinitionRow.GetSortContextRows();

			for (int i = 0; i < sortContextRows.Length; i++)
			{
				FlexTableManagerCache.SortContextRow sortContext = sortContextRows[i];
				
                fieldIds.Add(sortContext.FieldTypeId);

				sorts.Add((SortOrder)Enum.Parse(typeof(SortOrder), sortContext.SortOrder));
			}

			// Accepting changes here also commits any other pending edits in the whole cache data
			// set, not only the sort rows.
			this.FlexTableDefinitionRow.Table.DataSet.AcceptChanges();

			sortOrders = (SortOrder[])sorts.ToArray(typeof(SortOrder));
		}

		/// <summary>
		/// fieldIds and sortOrders must have equal length; a shorter sortOrders array throws
		/// partway after the old rows were already removed.
		/// </summary>
		public void SetSortContexts(HmIDCollection fieldIds, SortOrder[] sortOrders)
		{
			FlexTableManagerCache.SortContextRow[] rows = FlexTableDefinitionRow.GetSortContextRows();

			foreach( FlexTableManagerCache.SortContextRow r in rows )
				r.Delete();

			// Committing the deletes first removes the old rows from the table before the new ones
			// are added.
			this.FlexTableDefinitionRow.Table.DataSet.AcceptChanges();

			FlexTableManagerCache flexTableCache = (FlexTableManagerCache)FlexTableDefinitionRow.Table.DataSet;
			FlexTableManagerCache.SortContextDataTable dataTable = flexTableCache.SortContext;

			for (int i = 0; i < fieldIds.Count; i++)
			{
				dataTable.AddSortContextRow(FlexTableDefinitionRow, fieldIds[i], sortOrders[i].ToString());
			}

			this.FlexTableDefinitionRow.Table.DataSet.AcceptChanges();
		}

		/// <summary>
		/// Every filter row carries the same query flag and SQL text, so the values from the last
		/// row are returned; with no rows they stay false and empty.
		/// </summary>
		public void GetFilterContexts(out HmIDCollection fieldIds, out ComparisonOperator[] comparisonOperators, out string[] values, out string[] additionalValues, out bool isQueryBased, out string sqlStatement)
		{
			fieldIds = new HmIDCollection();
			System.Collections.ArrayList filters = new System.Collections.ArrayList();
			System.Collections.ArrayList valuesList = new System.Collections.ArrayList();
			System.Collections.ArrayList additionalValuesList = new System.Collections.ArrayList();

			isQueryBased = false;
			sqlStatement = string.Empty;

			FlexTableManagerCache.FilterContextRow[] filterContextRows = FlexTableDefinitionRow.GetFilterContextRows();

			for (int i = 0; i < filterContextRows.Length; i++)
			{
				FlexTableManagerCache.FilterContextRow filterContext = filterContextRows[i];
				
                fieldIds.Add(filterContext.FieldTypeId);

				filters.Add((ComparisonOperator)Enum.Parse(typeof(ComparisonOperator), filterContext.ComparisonOperator));

				valuesList.Add(filterContext.Value);

				additionalValuesList.Add(filterContext.Descriptor1);

				isQueryBased = filterContext.IsQueryBased;

				sqlStatement = filterContext.SQLStatement;
			}

			this.FlexTableDefinitionRow.Table.DataSet.AcceptChanges();

			comparisonOperators = (ComparisonOperator[])filters.ToArray(typeof(ComparisonOperator));

			values = (string[])valuesList.ToArray(typeof(string));

			additionalValues = (string[])additionalValuesList.ToArray(typeof(string));
		}

		/// <summary>
		/// All four arrays must be at least as long as fieldIds; old filter rows are removed and
		/// committed before the new ones are written.
		/// </summary>
		public void SetFilterContexts(HmIDCollection fieldIds, ComparisonOperator[] comparisonOperators, string[] values, string[] additionalValues, bool isQueryBased, string sqlStatement)
		{
			FlexTableManagerCache.FilterContextRow[] rows = FlexTableDefinitionRow.GetFilterContextRows();

			foreach (FlexTableManagerCache.FilterContextRow r in rows)
				r.Delete();

			this.FlexTableDefinitionRow.Table.DataSet.AcceptChanges();

			FlexTableManagerCache flexTableCache = (FlexTableManagerCache)FlexTableDefinitionRow.Table.DataSet;
			FlexTableManagerCache.FilterContextDataTable dataTable = flexTableCache.FilterContext;

			// A query-based filter is stored as a single row with field ID 0 and operator None,
			// and the field filter arrays are ignored.
			if (isQueryBased)
			{
				dataTable.AddFilterContextRow(
					FlexTableDefinitionRow,
					0,
					ComparisonOperator.NoOperator.ToString(),
					string.Empty,
					string.Empty,
					isQueryBased,
					sqlStatement);
			}
			else
			{
				for (int i = 0; i < fieldIds.Count; i++)
				{
					dataTable.AddFilterContextRow(
						FlexTableDefinitionRow,
						fieldIds[i],
						comparisonOperators[i].ToString(),
						values[i],
						additionalValues[i],
						isQueryBased,
						sqlStatement);

				}
			}

			this.FlexTableDefinitionRow.Table.DataSet.AcceptChanges();
		}

		public void SetDomainDataSet(IDomainDataSet domainDataSet)
		{
			this.domainDataSet = domainDataSet;
		}

		public IDomainDataSet GetDomainDataSet()
		{
			return DomainDataSet;
		}

		/// <summary>
		/// A null tag is stored as empty so the Is... tag checks compare against a string.
		/// </summary>
		public void SetCustomTag(string customTag)
		{
			if (customTag == null)
				customTag = string.Empty;

			FlexTableDefinitionRow.SpecialTableTag = customTag;
		}

		#region properties...

		public override string Label
		{
			get
			{
				return FlexTableElementRow.Label;
			}
			set
			{
				FlexTableElementRow.Label = value;
			}
		}
        
        public IElementListManagerElement Parent
        {
			get
			{
				return parentElement;
			}
            // The parent row ID is mirrored into the element row, with 0 meaning the root.
            set
            {
				parentElement = value;

				if (Parent == null)
				{
					FlexTableElementRow.ParentId = 0;
				}
				else
				{
					FlexTableElementRow.ParentId = Parent.ID;
				}
            }
        }

		public int ParentId
		{
            get
			{
                return flexTableElementRow.ParentId;
            }
        }

		public int FormWidth
		{
			get
			{
				return FlexTableDefinitionRow.Width;
			}
			set
			{
				FlexTableDefinitionRow.Width = value;
			}
		}

		public int FormHeight
		{
			get
			{
				return FlexTableDefinitionRow.Heigth;
			}
			set
			{
				FlexTableDefinitionRow.Heigth = value;
			}
		}

		public int FormTop
		{
			get
			{
				return FlexTableDefinitionRow.Top;
			}
			set
			{
				FlexTableDefinitionRow.Top = value;
			}
		}

		public int FormLeft
		{
			get
			{
				return FlexTableDefinitionRow.Left;
			}
			set
			{
				FlexTableDefinitionRow.Left = value;
			}
		}

		public int FlexTableID
		{
			get
			{
				return FlexTableDefinitionRow.FlexTableID;
			}
			set
			{
				FlexTableDefinitionRow.FlexTableID = value;
			}
		}

		public bool IsEditable
		{
			get
            {
				return isEditable;
			}
		}

		public bool IsPipeNodeFlexTable
		{
			get
			{
				return (FlexTableDefinitionRow.SpecialTableTag == PIPENODEFLEXTABLE);
			}
		}

        public bool IsNodeConnectedPipeFlexTable
        {
            get
            {
                return (FlexTableDefinitionRow.SpecialTableTag == NODECONNECTEDPIPEFLEXTABLE);
            }
        }

        public bool IsMultiElementsNodeFlexTable
        {
            get
            {
                return (SpecialTableTag == MULTIPLEELEMENTSNODEFLEXTABLE);
            }
        }

        /// <summary>
        /// Holds the table type last passed to GetAvailableFields, or a value set by a caller; it
        /// is not stored in the definition row.
        /// </summary>
        public int SelectedElementTypeID
        {
            get
            {
                return m_iSelectedElementTypeID;
            }
            set
            {
                m_iSelectedElementTypeID = value;
            }
        }

		public string SpecialTableTag
		{
			get
			{
				return FlexTableDefinitionRow.SpecialTableTag;
			}
		}

		#endregion

		#region protected methods and properties

		protected virtual void PersistenceDataForField( IField field, out DomainFieldType type, out string descriptor1, out string descriptor2 )
		{
			string fieldClassName;

			FieldLibrary.GetPersistantDataForField(
				field,
				out type,
				out fieldClassName,
				out descriptor1,
				out descriptor2);
		}

		/// <summary>
		/// Resolves a stored field row back to a live field, filling missing descriptors of older
		/// rows from the current table type before the lookup.
		/// </summary>
		protected virtual IField FieldFor( FlexTableManagerCache.TableFieldRow fieldRow )
		{
			DomainFieldType domainFieldType = (DomainFieldType)Enum.Parse(typeof(DomainFieldType), fieldRow.Type);

			switch( domainFieldType )
			{
				case DomainFieldType.SupportElementField:
					{
						if (fieldRow.Descriptor1 == string.Empty)
						{
							//This is only for backward compatability.  Older files may not have cached the fieldType, but
							//they need to be represented as DataPropertyFields.
							fieldRow.Descriptor1 = DomainDataSet.DomainDataSetType().SupportElementType(GetTableType()).Name;
						}
					}
					break;
				case DomainFieldType.ResultField:
					{
						if (fieldRow.Descriptor2 == string.Empty)
						{
							//This is only for backward compatability.  Older files may not have cached the elementType, but
							//they need to be represented as ResultFields with that type.
							fieldRow.Descriptor2 = DomainDataSet.DomainDataSetType().DomainElementType(GetTableType()).Name;
						}
						else
						{
							// Descriptor2 is replaced only when Descriptor1 names an alternative
							// type and Descriptor2 no longer names a known element type; numerical
							// engine types keep it as is.
							bool descriptor1IsAltType = false;
							bool descriptor1IsNumericalEngineType = false;

							if (domainDataSet.DomainDataSetType().AlternativeTypeExists(fieldRow.Descriptor1))
							{
								descriptor1IsAltType = true;
							}
							else
							{
								if (domainDataSet.DomainDataSetType().NumericalEngineTypeExists(fieldRow.Descriptor1))
								{
									descriptor1IsNumericalEngineType = true;
								}
							}

							if (!descriptor1IsNumericalEngineType)
							{
								if (descriptor1IsAltType)
								{
									if (!domainDataSet.DomainDataSetType().DomainElementTypeExists(fieldRow.Descriptor2))
									{
										fieldRow.Descriptor2 = domainDataSet.DomainDataSetType().DomainElementType(GetTableType()).Name;
									}
								}
							}
						}
					}
					break;
			}

            // Tagged fields are resolved by name through the extended field manager; without that
            // manager they fall through to the normal persistent lookup.
            if (fieldRow.SpecialFieldTag == PIPENODEFIELD)
            {
                if (DomainDataSet.FieldManager is IFieldManagerEx)
                    return ((IFieldManagerEx)DomainDataSet.FieldManager).FlexTableField(fieldRow.Name);
            }
            else if (fieldRow.SpecialFieldTag == NODECONNECTEDPIPEFIELD)
            {
                if (DomainDataSet.FieldManager is IFieldManagerEx)
                    return ((IFieldManagerEx)DomainDataSet.FieldManager).FlexTableField(fieldRow.Name);
            }

            return FieldLibrary.GetFieldFromPersistantData(
                DomainDataSet,
                domainFieldType,
                fieldRow.Name,
                fieldRow.Descriptor1,
                fieldRow.Descriptor2);
            
		}

		/// <summary>
		/// Merges fields of all element types for the multiple-element view; a name already taken
		/// by an earlier type is skipped, so the first type's field wins.
		/// </summary>
		protected virtual FieldCollection GetMultipleElementsReportFields()
		{
			DomainElementTypeCollection domainElemTypes = DomainDataSet.DomainDataSetType().DomainElementTypes(false);
			FieldCollection allFields = new FieldCollection();
			IDictionary fieldDict = new Hashtable();

			foreach (IDomainElementType type in domainElemTypes) //Add all of type-specific fields (common ledgers for singular types)
			{
				// Types 10 and 6 are left out of the merged field list.
				if (type.Id == 10 || type.Id == 6)
					continue;

				IDomainElementManager elemMgr = DomainDataSet.DomainElementManager(type.Id);
				FieldCollection fields = elemMgr.SupportedFields();
				FieldCollection resultsFields = elemMgr.SupportedResultFields();

				foreach (IField fld in fields)
				{
					if (!fieldDict.Contains(fld.Name))
					{
						allFields.Add(fld);
						fieldDict.Add(fld.Name, null);
					}
				}

				foreach (IField resFld in resultsFields)
				{
					if (!fieldDict.Contains(resFld.Name))
					{
						allFields.Add(resFld);
						fieldDict.Add(resFld.Name, null);
					}
				}
			}

			return allFields;
		}

		protected IDomainDataSet DomainDataSet
		{
			get
            {
				return domainDataSet;
			}
		}
        
        protected FlexTableManagerCache.FlexTableElementRow FlexTableElementRow
        {
            get
			{
                return flexTableElementRow;
            }
        }

		/// <summary>
		/// The definition row is fetched once on first use and cached; an element row with no
		/// definition row throws here.
		/// </summary>
		protected FlexTableManagerCache.FlexTableDefinitionRow FlexTableDefinitionRow
		{
			get
			{
				if (flexTableDefinitionRow == null)
				{
					flexTableDefinitionRow = this.FlexTableElementRow.GetFlexTableDefinitionRows()[0];
				}

				return flexTableDefinitionRow;
			}
		}

		#endregion

		#endregion
	}
	#endregion

	#region FlexTableColumnDefinition Class

	/// <summary>
	/// Represents the definition of a single column within a <see cref="FlexTableManagerElement"/>.
	/// </summary>
	public class FlexTableColumnDefinition
	{
		#region fields...

		private string label;
		private IField field;
		private int columnWidth;

		#endregion

		#region constructors...

		/// <summary>
		/// Default constructor.  Creates a new <see cref="FlexTableColumnDefinition"/> instance.
		/// </summary>
		public FlexTableColumnDefinition() : this(null, 0, null)
		{
		}
		
		/// <summary>
		/// Creates a new <see cref="FlexTableColumnDefinition"/> instance.
		/// </summary>
		public FlexTableColumnDefinition(IField field, int columnWidth, string label)
		{
			this.Label = label;
			this.Field = field;
			this.ColumnWidth = columnWidth;
		}

		#endregion

		#region properties...

		/// <summary>
		/// Gets or sets the field associated with this definition.
		/// </summary>
		public IField Field
		{
			get
            {
				return this.field;
			}
			set
            {
				this.field = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the column.
		/// </summary>
		public int ColumnWidth
		{
			get
            {
				return columnWidth;
			}
			set
            {
				columnWidth = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the label to use for the column.
		/// </summary>
		public string Label
		{
			get
            {
				return label;
			}
			set
            {
				label = value;
			}
		}
		#endregion
	}
	#endregion

	#region FlexTableColumnDefinitionCollection Class

	/// <summary>
	/// Represents a strongly typed collection of <see cref="FlexTableColumnDefinition"/> objects.
	/// </summary>
	[Serializable()]
	public class FlexTableColumnDefinitionCollection : System.Collections.CollectionBase
	{
		#region constructors...

		/// <summary>
		/// Default constructor.  Creates a new <see cref="FlexTableColumnDefinitionCollection"/> instance.
		/// </summary>
		public FlexTableColumnDefinitionCollection()
		{
		}

		/// <summary>
		/// Creates a new <see cref="FlexTableColumnDefinitionCollection"/> instance.
		/// </summary>
		/// <param name="capacity">The initial number of element the collection can contain.</param>
		public FlexTableColumnDefinitionCollection(int capacity)
		{
			this.InnerList.Capacity = capacity;
		}

		#endregion

		#region methods...

		/// <summary>
		/// Adds a <see cref="FlexTableColumnDefinition"/> to the end of the collection.
		/// </summary>
		/// <param name="field">A <see cref="FlexTableColumnDefinition"/> to be added to the end of the collection.</param>
		/// <returns>The index at which the value has been added.</returns>
		public int Add(FlexTableColumnDefinition field)
		{
			return List.Add(field);
		}
		
		/// <summary>
		/// Searches the collection for a given value and returns the equal element's zero-based index.
		/// </summary>
		/// <param name="value">The <see cref="FlexTableColumnDefinition"/> to locate in the current <see cref="FlexTableColumnDefinitionCollection"/>.</param>
		/// <returns>The zero-based index of the first occurrence of the value parameter in the entire collection, if found; otherwise, -1.</returns>
		public int IndexOf(FlexTableColumnDefinition value)
		{
			return List.IndexOf(value);
		}
		
		/// <summary>
		/// Inserts an element into the <see cref="FlexTableColumnDefinitionCollection"/> at the specified index
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The <see cref="FlexTableColumnDefinition"/> to insert.</param>
		public void Insert(int index, FlexTableColumnDefinition value)
		{
			List.Insert(index, value);
		}
		
		/// <summary>
		/// Removes the first occurrence of a specific <see cref="FlexTableColumnDefinition"/> from the <see cref="FlexTableColumnDefinitionCollection"/>.
		/// </summary>
		/// <param name="value">The <see cref="FlexTableColumnDefinition"/> to remove from the <see cref="FlexTableColumnDefinitionCollection"/>.</param>
		public void Remove(FlexTableColumnDefinition value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Determines whether a specfic <see cref="FlexTableColumnDefinition"/> value is in the <see cref="FlexTableColumnDefinitionCollection"/>.
		/// </summary>
		/// <param name="value">The <see cref="FlexTableColumnDefinition"/> value to locate in the <see cref="FlexTableColumnDefinitionCollection"/>.</param>
		/// <returns>true if value is found in the <see cref="FlexTableColumnDefinitionCollection"/>; otherwise, false.</returns>
		public bool Contains(FlexTableColumnDefinition value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Shifts the elements between the two positions by one toward index and puts the moved
		/// item at targetIndex; e.g. Move(0, 2) on A,B,C gives B,C,A.
		/// </summary>
		public void Move(int index, int targetIndex)
		{
			FlexTableColumnDefinition toMove = this[index];

			int moveBy;
			if (index > targetIndex)
			{
				moveBy = -1;
			}
			else
			{
				moveBy = 1;
			}

			for (int i = index; i != targetIndex; i += moveBy)
			{
				this[i] = this[i + moveBy];
			}

			this[targetIndex] = toMove;
		}
		
		#endregion

		#region properties...

		/// <summary>
		/// Gets or sets the <see cref="FlexTableColumnDefinition"/> at the specified index. 
		/// </summary>
		public FlexTableColumnDefinition this[int index]
		{
			get
            {
				return (FlexTableColumnDefinition)List[index];
			}
			set
            {
				List[index] = value;
			}
		}
		#endregion

		#region event handlers...

		/// <summary>
		/// Fires immediately before the given value will be inserted at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsert(int index, object value)
		{
			// Only exact FlexTableColumnDefinition instances are allowed; derived types are
			// rejected too, and a null value throws.
			if (value.GetType() != typeof(FlexTableColumnDefinition))
				throw new ArgumentException("value must be of type FlexTableColumnDefinition.", "value");
		}
		
		/// <summary>
		/// Fires immediately before the value at the specified index is removed.
		/// </summary>
		/// <param name="index">The zero-based index at which value can be found.</param>
		/// <param name="value">The value of the element to remove from index.</param>
		protected override void OnRemove(int index, object value)
		{
			if (value.GetType() != typeof(FlexTableColumnDefinition))
				throw new ArgumentException("value must be of type FlexTableColumnDefinition.", "value");
		}

		/// <summary>
		/// Fires immediately before the value at the specified index is overwritten by the specified value
		/// </summary>
		/// <param name="index">The zero-based index at which oldValue can be found.</param>
		/// <param name="oldValue">The value to replace with newValue.</param>
		/// <param name="newValue">The new value of the element at index.</param>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (newValue.GetType() != typeof(FlexTableColumnDefinition))
				throw new ArgumentException("newValue must be of type FlexTableColumnDefinition.", "newValue");
		}
		
		/// <summary>
		/// Fires immediately before a new element is added to the collection with ListManagerElement.
		/// </summary>
		/// <param name="value">The value of the element to validate.</param>
		protected override void OnValidate(object value)
		{
			if (value.GetType() != typeof(FlexTableColumnDefinition))
				throw new System.ArgumentException("value must be of type FlexTableColumnDefinition.");
		}
		#endregion
	}
	#endregion
}
