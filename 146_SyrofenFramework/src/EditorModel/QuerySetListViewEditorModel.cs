/*
 * Table editor model listing the query elements held in a QueryElementManager, with three columns:
 * label, domain element type label and manager type. Rows are added by copying elements from
 * another model of this type and removed by index. Each change raises an items-changed
 * notification, and removals also mark the model dirty. Sorting rewrites the manager's contents in
 * sorted order and then signals a reset. Checkboxes, row-label editing, row images, reordering and
 * resizing are reported as unsupported or do nothing.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
    public class QuerySetListViewEditorModel : DisconnectedObjectEditorModelBase,
                                               IAddRemoveListViewEditorModel,
                                               ISelectableTableEditorModel
    {
      public event EventHandler BeforeSortAndFilter;
      public event EventHandler AfterSortAndFilter;

      /// <summary>
      /// While true, Add skips its own notification so that AddRange can raise a single one for the
      /// whole batch.
      /// </summary>
      private bool m_boolBatchAdd;
		
      private IList m_listColumnDefinitions = new ArrayList();
      private TableEditorSortContext[] m_sortContexts;
    	private TableEditorFilterContext[] m_filterContexts;

      #region Constructors

      /// <summary>
      /// Fields must be defined before columns, because each column looks up its field by name.
      /// </summary>
      public QuerySetListViewEditorModel(QueryElementManager manager) 
        : base("QuerySetListViewEditorModel", manager, null)
      {
        InitializeFieldDefinitions();
        InitializeColumnDefinitions();
      }

      #endregion Constructors

      #region IListViewEditorModel Members
		
      public void Add(IAddRemoveListViewEditorModel source, int index)
      {
        // source must be a QuerySetListViewEditorModel, and index is a row in its manager. The
        // element is appended here, so its new row is Count - 1.
        IQueryElementNodeModel queryElement = ((QuerySetListViewEditorModel)source).QueryElementManager.ElementAt(index);
        base.AddNewElement(new object[] {queryElement});
			
        if (!BatchAdd)
          OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, new ArrayList(new int[] {Count - 1})));
      }

      public void AddRange(IAddRemoveListViewEditorModel source, int[] indices)
      {
        HmIDCollection allIndices = new HmIDCollection(indices.Length);
        try
        {
          BatchAdd = true;
          for (int i = 0; i < indices.Length; i++)
          {
            int index = indices[i];
            Add(source, index);
            allIndices.Add(Count - 1);
          }
        }
        finally
        {
          // The finally block clears BatchAdd and raises one ItemsAdded event for every appended
          // row. If an Add throws partway, the event still fires and lists only the rows added so
          // far.
          BatchAdd = false;
          OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, allIndices));
        }
      }

      public void Remove(int index)
      {
        IQueryElementNodeModel n = QueryElementManager.ElementAt(index);

        try
        {
          // DeleteByIndex is set only around the Delete call and reset in finally, so the flag
          // doesn't stay on if Delete throws.
          QueryElementManager.DeleteByIndex = true;
          QueryElementManager.Delete(index);
        }
        finally
        {
          QueryElementManager.DeleteByIndex = false;
        }

        MakeDirty();
		 		
        NotifyRemoveItemsChanged(new ArrayList(new int[] {index}));
      }

      public void RemoveRange(int[] indices)
      {
        // Deleting from the highest index down keeps the remaining indices valid. For {5, 2} the
        // array becomes {2, 5}, and row 5 goes before row 2; deleting row 2 first would have moved
        // row 5 to 4. The caller's array is sorted in place, and the notification lists the
        // indices in sorted order.
        Array.Sort(indices);

        try
        {
          QueryElementManager.DeleteByIndex = true;
          for (int j = indices.Length - 1; j > - 1; j--)
            QueryElementManager.Delete(indices[j]);
        }
        finally
        {
          QueryElementManager.DeleteByIndex = false;
        }

        MakeDirty();
		 		
        NotifyRemoveItemsChanged(new ArrayList(indices));
      }

      public int[] SelectIndices(SelectionSetItemCollection items)
      {
        // Selecting rows from a selection set is not supported, and every call throws.
        throw new NotImplementedException("Not supported in this use case.");
      }

      public int FindQuery(IQueryElementNodeModel aelement)
      {
        // Matches on Id and manager type together, so equal ids from different managers are kept
        // apart. Returns -1 when no row matches.
        for (int i = 0; i < Count; i++)
        {
          IQueryElementNodeModel element = QueryElementManager.ElementAt(i);
          if (element.Id == aelement.Id && element.QueryElementManagerType == aelement.QueryElementManagerType)
            return i;
        }
        return -1;
      }
      #endregion IListViewEditorModel Members

      #region ITableEditorModel Members

      /// <summary>
      /// Gets the label of the specified row.
      /// </summary>
      /// <param name="aindex">Index of the row whose label to retrive.</param>
      public string GetRowLabelAt(int aindex)
      {
			// The row label is the Label of the query element at that index in the manager.
			return QueryElementManager.ElementAt(aindex).Label;
      }

      /// <summary>
      /// Sets the label of the specified row.
      /// </summary>
      public bool SetRowLabelAt(int aposition, string alabel)
		{
         return false;
		}

      /// <summary>
      /// Gets the index of the image corresponding to row at
      /// specified index.
      /// </summary>
      /// <param name="aposition">position index.</param>
      public int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}
		
      /// <summary>
      /// Gets whether the row is checked or not at the specified index.
      /// </summary>
      public bool GetCheckedAt(int aposition)
		{
			return false;
      }
		
      /// <summary>
      /// Sets whether the row is checked or not at specified index.
      /// </summary>
      public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			return false;
		}
		
      /// <summary>
      /// Applies the filter specified when accessing the sort filter.
      /// </summary>
      public void ApplySortFilter()
      {
        if (SortContext != null)
        {
          // Contexts run from last to first. Since the insertion sort keeps equal values in their
          // current order, the first context ends up as the main key. For example, [Label, Type]
          // sorts by Type and then by Label, so rows with equal labels stay in Type order.
          for (int i = SortContext.Length; i > 0; i--)
            ApplySortContext(SortContext[i - 1]);
        }
      }

      /// <summary>
      /// The query element is not used; this runs the same sort as the parameterless overload.
      /// </summary>
      public void ApplySortFilter(DomainQueryElement queryElement)
      {
        ApplySortFilter();
      }

      /// <summary>
      /// Whether the field is selectable or not.
      /// </summary>
      /// <param name="fieldDefinition">FieldDefinition that is queried.</param>
      public bool IsSelectable(IFieldDefinition fieldDefinition)
      {
        return true;
      }

		public void OnAfterGlobalEdit(IDomainFieldDefinition dfd)
		{}

      /// <summary>
      /// Applies the default sort/filter to the list.
      /// </summary>
      public virtual bool ApplyDefaultSort()
		{
			return false;
		}

		/// <summary>
		/// Whether the ability to save the sort is available or not.
		/// </summary>
		public bool AllowSaveSortAsDefault
		{
			get { return false; }
		}
    	
      #endregion ITableEditorModel Members

      #region IEditorModel Members

      /// <summary>
		/// Gets or sets the current position in the DomainElementManager.
		/// </summary>
		public override int Position
		{
			get { return m_intPosition; }
			set 
			{
				// Values at or beyond Count become -1; with 3 rows, setting 3 stores -1.
				// PositionChanged fires only when the requested value differs from the stored one.
				if (m_intPosition != value)
				{
					m_intPosition = value;

					if (m_intPosition >= Count)
						m_intPosition = -1;
					
					OnPositionChanged(Position); 
				}
			}
		}

        #endregion IEditorModel Members

        #region IDataTable Members

        /// <summary>
        /// Gets whether the table editor supports sorting.
        /// </summary>
        public bool SupportsSorting
        {
            get { return true; }
        }

        /// <summary>
        /// Gets whether the table editor supports reordering of columns.
        /// </summary>
        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the table editor supports reordering rows.
        /// </summary>
        public bool SupportsRowReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether rows can be resized from the bottom.
        /// </summary>
        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the column labels are editable or not.
        /// </summary>
        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the column width can be adjusted or not.
        /// </summary>
        public bool SupportsColumnWidthResizing
        {
            get { return false; }
        }

        /// <summary>
        /// A backing list of ColumnDefinitions.
        /// </summary>
        public IList ColumnDefinitions
        {
            get { return m_listColumnDefinitions; }
        }

        #endregion IDataTable Members

        #region IStaticTableDataModel Members

        /// <summary>
        /// Gets whether to support check-boxes or not.
        /// </summary>
        public bool SupportsCheckBoxes
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether row labels can be edited in-line.
        /// </summary>
        public bool SupportsRowLabelEditing
        {
            get { return false; }
        }

        #endregion IStaticTableDataModel Members

        #region CustomDomainEditorModelBase Overrides
		
        protected override void InitializeFieldDefinitions()
        {
			// Without a query manager no fields are defined.
			if (QueryElementManager == null)
				return;

			IAttributeDefinition labelAttributeDef = 
				new DisconnectedAttributeDefinition("Label", typeof(string), null,
				Unit.None, ChoiceValidaterFactory.Current.None(), "Label", 
				null, null, string.Empty);
		
			// The label, type and domain-type fields are each built on this.QueryElementManager.
			// InitializeColumnDefinitions later finds them by the names given in their attribute
			// definitions.
			IField labelField = new QuerySetLabelField(labelAttributeDef, this.QueryElementManager);
			FieldDefinition labelFieldDefinition = 
				FieldDefinition.NewFieldDefinition(this, labelField);
			FieldDefinitions.Add(labelFieldDefinition);

			IAttributeDefinition queryTypeAttributeDef = 
				new DisconnectedAttributeDefinition("QueryElementManagerType", 
				typeof(QueryElementManagerType), null, Unit.None, 
				ChoiceValidaterFactory.Current.None(), 
				"QueryElementManagerType", null, null, 
				QueryElementManagerType.Project);

			IField queryTypeField = 
				new QueryElementTypeField(queryTypeAttributeDef, 
				this.QueryElementManager);
			FieldDefinition queryFD = 
				new FieldDefinition(this, queryTypeField, queryTypeField.Name);
			FieldDefinitions.Add(queryFD);

			IAttributeDefinition domainTypeAttributeDef = 
				new DisconnectedAttributeDefinition("DomainElementTypeLabel", 
				typeof(string), null, Unit.None, 
				ChoiceValidaterFactory.Current.None(), "DomainElementTypeLabel", 
				null, null, string.Empty);

			IField domainTypeField = 
				new QueryDomainElementTypeLabelField(domainTypeAttributeDef, 
				this.QueryElementManager);
			FieldDefinition domainFD = 
				FieldDefinition.NewFieldDefinition(this, domainTypeField);
			FieldDefinitions.Add(domainFD);
        }
		
        #endregion Overrides

		
		#region protected definitions

		protected void OnBeforeSortAndFilter(EventArgs e) 
      {
			// The null check skips raising the event when nobody has subscribed; the same applies
			// to OnAfterSortAndFilter.
			if (BeforeSortAndFilter != null)
				BeforeSortAndFilter(this, e);			
		}

		protected void OnAfterSortAndFilter(EventArgs e) 
      {
			if (AfterSortAndFilter != null)
				AfterSortAndFilter(this, e);
		}

      /// <summary>
      /// Returns false, so this model never reports its edit status as modified.
      /// </summary>
      protected override bool IsEditStatusModified()
      {
        return false;
      }
      
      protected override string LabelKey
		{
			get { return this.Name; }
		}

		#endregion protected definitions
      
      #region Helper Methods

      private void InitializeColumnDefinitions()
      {
        // Columns are added in the order Label, DomainElementTypeLabel, QueryElementManagerType,
        // each with the same second argument of 10, whatever order the fields were defined in.
        ColumnDefinitions.Add(new
          ColumnDefinition(FieldDefinitionNamed("Label"), 10));

        ColumnDefinitions.Add(new
          ColumnDefinition(FieldDefinitionNamed("DomainElementTypeLabel"), 10));

        ColumnDefinitions.Add(new
          ColumnDefinition(FieldDefinitionNamed("QueryElementManagerType"), 10));
      }

      /// <summary>
      /// Applies the specified sort context to the list.
      /// </summary>
      private void ApplySortContext(TableEditorSortContext sortContext)
      {
        // Reads each row's value as a string through the column's field, then insertion-sorts
        // values and elements in step. A value goes before the first stored value it strictly
        // beats, or at the end otherwise, so ties keep their original order. Comparison is
        // ordinal, so "10" sorts before "9" and "Z" before "a". The work grows with the square of
        // the row count.
        IPositioningFieldDefinition fd = sortContext.ColumnDefinition.FieldDefinition;
        IList<string> values = new List<string>(Count);
        List<IQueryElementNodeModel> elements = new List<IQueryElementNodeModel>(Count);

        for (int i = 0; i < Count; i++)
        {
          string value = Convert.ToString(fd.GetValueAt(i));
          
          bool insertedValue = false;
          for (int j = 0; j < values.Count; j++)
          {
            insertedValue = this.ComparisonMatch(sortContext.SortOrder == SortOrder.Ascending ? ComparisonOperator.LessThan : ComparisonOperator.GreaterThan, value, values[j]);
            if (insertedValue)
            {
              values.Insert(j, value);
              elements.Insert(j, QueryElementManager.ElementAt(i));
              break;
            }
          }

          if (!insertedValue)
          {
            values.Add(value);
            elements.Add(QueryElementManager.ElementAt(i));
          }
        }

        // The manager is cleared and refilled in sorted order, so a row index held from before
        // this call may now point at a different element. ItemsReset tells listeners to reload all
        // rows.
        QueryElementManager.Clear();
        for (int j = 0; j < elements.Count; j++)
          QueryElementManager.Add(new object[] { elements[j] });

        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
      }

      private bool ComparisonMatch(ComparisonOperator comparisonOperator,
        string value1, string value2)
      {
        bool match = false;

        // Only GreaterThan and LessThan are handled; any other operator yields false.
        switch (comparisonOperator)
        {
          case ComparisonOperator.GreaterThan:
            match = string.Compare(value1, value2, StringComparison.Ordinal) > 0;
            break;
          case ComparisonOperator.LessThan:
            match = string.Compare(value1, value2, StringComparison.Ordinal) < 0;
            break;
        }
        
        return match;
      }

      #endregion Helper Methods
    	
      #region Properties

      public QueryElementManager QueryElementManager
      {
        // Null when the base ElementManager is not a QueryElementManager.
        get { return ElementManager as QueryElementManager; }
      }

      /// <summary>
      /// Gets or sets the SortContext that is used when initializing.
      /// </summary>
      public TableEditorSortContext[] SortContext
      {
        get
        {
          return m_sortContexts;
        }
        set
        {
          m_sortContexts = value;
        }
      }

    	/// <summary>
    	/// Gets or sets the FilterContext that is used when initializing.
    	/// </summary>
    	public TableEditorFilterContext[] FilterContext
    	{
    		get { return m_filterContexts;  }
    		set { m_filterContexts = value;  }
    	}

    	private bool BatchAdd
      {
        get { return m_boolBatchAdd; }
        set { m_boolBatchAdd = value; }
      }

      #endregion Properties
    }
}
