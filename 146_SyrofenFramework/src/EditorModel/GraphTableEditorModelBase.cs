/*
 * Presents a read-only numeric table over a list of cached time values, reaching every row through
 * a position map from display position to underlying row index. The constructor stores the graph
 * model and data set and calls Update, which builds field definitions and then resets the map to
 * the identity sequence sized by the cached time values. ApplySortFilter rebuilds that identity
 * map, narrows it with each filter, reorders it with each sort and raises an items-reset
 * notification. Count, MappedPositionAt and the field definitions read rows through the map, while
 * every editing entry point throws or reports false.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
	public abstract class GraphTableEditorModelBase : ElementEditorModelBase, ISelectableTableEditorModel, ITableEditorModel
	{
		/// <summary>
		/// Raised only when a derived class calls OnBeforeSortAndFilter or OnAfterSortAndFilter;
		/// ApplySortFilter raises neither.
		/// </summary>
		public event EventHandler BeforeSortAndFilter;
		public event EventHandler AfterSortAndFilter;

		private IList columnDefinitions;
		protected IDictionary FieldDefinitionsData
		{
			get
			{
				if (this.fieldDefinitionsData == null)
				{
					this.fieldDefinitionsData = new Hashtable();
				}
				return fieldDefinitionsData;
			}
		}
		private IDictionary fieldDefinitionsData;

		private IGraphModel graphModel;
		private IDomainDataSet domainDataSet;

		protected IDomainDataSet DomainDataSet
		{
			get { return domainDataSet; }
		}
		protected IGraphModel GraphModel
		{
			get { return graphModel; }
		}
		
		/// <summary>
		/// Either context array may be null, which ApplySortFilter treats as no sort or no filter.
		/// </summary>
		private TableEditorSortContext[] m_sortContext;
		private TableEditorFilterContext[] m_filterContext;
		/// <summary>
		/// Maps each display position to an underlying row index into the cached time values; its
		/// Count is the table's row count.
		/// </summary>
		private ArrayList m_positionMap;
		/// <summary>
		/// Index used to read a row's value while filtering; every rebuild sets it to 0..Count-1,
		/// so filters read by current display position.
		/// </summary>
		private ArrayList m_filteredPositionIndexMap;
		
		protected ArrayList CachedTimeValues
		{
			get { return cachedTimeValues; }
		}
		protected Hashtable TimeMap
		{
			get { return timeMap; }
		}
		
		/// <summary>
		/// Starts empty; the position map is sized from it, so rows appear only for values a
		/// derived class adds before the map is rebuilt.
		/// </summary>
		private ArrayList cachedTimeValues = new ArrayList();
		private Hashtable timeMap = new Hashtable();

		public GraphTableEditorModelBase(string astringName, NumericPresentationManager anpm, IGraphModel graphModel, IDomainDataSet domainDataSet)
			: base(astringName, anpm)
		{
			this.graphModel = graphModel;
			this.domainDataSet = domainDataSet;
			// Calls InitializeFieldDefinitions and InitializeElementIds before any derived
			// constructor body runs, so overrides can use GraphModel and DomainDataSet but not
			// state set in a derived constructor body.
			Update();
		}

		/// <summary>
		/// Ignores the query element and runs the in-memory sort and filter instead.
		/// </summary>
		public virtual void ApplySortFilter(DomainQueryElement queryElement)
		{
			// Just apply the client side sort filter in the non query case.
			ApplySortFilter();
		}

		public void ApplySortFilter()
		{
			ResetPositionMap();

			if (FilterContext != null)
			{
				// Filters run last to first, and each keeps only matching rows, so together they
				// act as a logical AND whatever their order.
				for (int x = FilterContext.Length; x > 0; x--)
				{
					ApplyFilterContext(FilterContext[x - 1]);
				}
			}

			// Sorts run last to first, and each insertion pass keeps equal values in their current
			// order, so SortContext[0] ends up as the primary key and later entries break its
			// ties.
			if (SortContext != null)
			{
				for (int x = SortContext.Length; x > 0; x--)
				{
					ApplySortContext(SortContext[x - 1]);
				}
			}

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
		}

		private void ApplyFilterContext(TableEditorFilterContext filterContext)
		{
			IPositioningFieldDefinition fieldDefinition = filterContext.ColumnDefinition.FieldDefinition;
			int elementCount = m_positionMap.Count;
			ArrayList valuesList = new ArrayList(elementCount);
			ArrayList positionList = new ArrayList(elementCount);
			ArrayList filterMap = new ArrayList();

			int position = 0;
			GraphTimeFieldDefinition graphTimeFieldDefinition = fieldDefinition as GraphTimeFieldDefinition;

			for (int x = 0; x < elementCount; x++)
			{
				// The value must be a non-null string even for time fields, because it is cast and
				// upper-cased before the time branch is chosen.
				string fieldVal = (string)fieldDefinition.GetValueAt((int)m_filteredPositionIndexMap[x]);
				double value = Double.NaN;
				// Text equal to the not-applicable label leaves value as NaN, and every comparison
				// with NaN is false except NotEqualTo, so such rows survive only a not-equal
				// filter.
				if (fieldVal.ToUpper(CultureInfo.InvariantCulture) != TextManager.Current["notApplicable"])
				{
					if (graphTimeFieldDefinition != null)
					{
						value = graphTimeFieldDefinition.GetNumericValueAt((int)m_filteredPositionIndexMap[x]);
					}
					else
					{
						value = Double.Parse(fieldVal);
					}
				}
				// filterContext.Value must hold a boxed double; unboxing any other type throws
				// InvalidCastException.
				if (ComparisonMatch(filterContext.ComparisonOperator, value, (double)filterContext.Value))
				{
					positionList.Add(m_positionMap[x]);
					// Renumbers kept rows 0,1,2... so the index map stays the same length as the
					// shortened position map.
					filterMap.Add(position++);
				}
			}
			m_positionMap = positionList;
			m_filteredPositionIndexMap = filterMap;
		}

		// Resets to the original position map, in case another sort or filter is applied. (Since the buttons can be toggled.)
		private void ResetPositionMap()
		{
			m_positionMap = new ArrayList(cachedTimeValues.Count);
			for (int x = 0; x < cachedTimeValues.Count; x++)
			{
				m_positionMap.Add(x);
			}
			m_filteredPositionIndexMap = (ArrayList)m_positionMap.Clone();
		}

		private void ApplySortContext(TableEditorSortContext sortContext)
		{
			IPositioningFieldDefinition fieldDefinition = sortContext.ColumnDefinition.FieldDefinition;
			// Reads values by display position x while carrying along the row index
			// m_positionMap[x] found at that position.
			int elementCount = Count;
			ArrayList valuesList = new ArrayList(elementCount);
			ArrayList positionList = new ArrayList(elementCount);
			string unavailable = TextManager.Current["notAvailable_short"];

			GraphTimeFieldDefinition graphTimeFieldDefinition = fieldDefinition as GraphTimeFieldDefinition;
			for (int x = 0; x < elementCount; x++)
			{
				double currentValue;
				if (graphTimeFieldDefinition != null)
				{
					currentValue = graphTimeFieldDefinition.GetNumericValueAt(x);
				}
				else
				{
					string valueStr = (string)fieldDefinition.GetValueAt(x);
					// Text matching the short not-available label sorts as 0 rather than being
					// parsed.
					currentValue = (valueStr == unavailable ? 0 : Double.Parse(valueStr, CultureInfo.CurrentCulture));
				}
				bool inserted = false;
				// Insertion sort: the value goes before the first stored value it strictly beats,
				// so equal values keep arrival order; e.g. ascending values 5,3,5,1 on rows 0..3
				// end as rows 3,1,0,2. Cost grows with the square of the row count.
				for (int i = 0; i < valuesList.Count; i++)
				{
					// turn the SortOrder into a ComparisonOperator
					inserted = ComparisonMatch((sortContext.SortOrder == SortOrder.Ascending ? ComparisonOperator.LessThan : ComparisonOperator.GreaterThan), currentValue, (double)valuesList[i]);
					if (inserted)
					{
						valuesList.Insert(i, currentValue);
						positionList.Insert(i, m_positionMap[x]);
						break;
					}
				}
				if (!inserted)
				{
					valuesList.Add(currentValue);
					positionList.Add(m_positionMap[x]);
				}
			}
			m_positionMap = positionList;
		}

		/// <summary>
		/// Returns false for any operator not listed in the switch.
		/// </summary>
		private bool ComparisonMatch(ComparisonOperator comparisonOperator, double value1, double value2)
		{
			bool returnValue = false;

			switch (comparisonOperator)
			{
				case ComparisonOperator.EqualTo:
					returnValue = value1 == value2;
					break;
				case ComparisonOperator.LessThan:
					returnValue = value1 < value2;
					break;
				case ComparisonOperator.GreaterThan:
					returnValue = value1 > value2;
					break;
				case ComparisonOperator.LessThanOrEqualTo:
					returnValue = value1 <= value2;
					break;
				case ComparisonOperator.GreaterThanOrEqualTo:
					returnValue = value1 >= value2;
					break;
				case ComparisonOperator.NotEqualTo:
					returnValue = value1 != value2;
					break;
			}
			return returnValue;
		}

		public TableEditorSortContext[] SortContext
		{
			get { return m_sortContext; }
			set { m_sortContext = value; }
		}

		public TableEditorFilterContext[] FilterContext
		{
			get { return m_filterContext; }
			set { m_filterContext = value; }
		}

		public void FullRefresh()
		{
			ItemsChangedEventArgs itemsChangedEventArgs = new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList());
			OnItemsChanged(itemsChangedEventArgs);
		}

		protected virtual void InitializeElementIds()
		{
			int outputTimeCount = cachedTimeValues.Count;
			m_positionMap = new ArrayList(outputTimeCount);

			for (int x = 0; x < outputTimeCount; x++)
			{
				m_positionMap.Add(x);
			}
			m_filteredPositionIndexMap = (ArrayList)m_positionMap.Clone();
		}

		//we're not using positions in this grid, so never mind...
		public override int Position
		{
			set
			{
			}
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Translates a display position into an underlying row index; positions at or past Count
		/// give -1, while a negative position makes the ArrayList indexer throw.
		/// </summary>
		public int MappedPositionAt(int position)
		{
			if (position >= m_positionMap.Count)
			{
				return -1;
			}

			return (int)m_positionMap[position];
		}

		/// <summary>
		/// The table is read-only: adding, removing and editing rows all throw
		/// NotSupportedException, in line with the false Allow flags below.
		/// </summary>
		public int AddNew()
		{
			throw new NotSupportedException();
		}

		public void RemoveIndices(IList list)
		{
			throw new NotSupportedException();
		}

		public int Commit()
		{
			throw new NotSupportedException();
		}

		public void BeginEdit()
		{
			throw new NotSupportedException();
		}

		public void EndEdit()
		{
			throw new NotSupportedException();
		}

		public void CancelEdit()
		{
			throw new NotSupportedException();
		}

		public bool AllowSaveSortAsDefault
		{
			get { return false; }
		}

		public bool AllowEdit
		{
			get { return false; }
		}

		public bool AllowNew
		{
			get { return false; }
		}

		public bool AllowRemove
		{
			get { return false; }
		}

		public int Count
		{
			get
			{
				return m_positionMap.Count;
			}
		}

		/// <summary>
		/// Looks up the date-time formatter in the presentation manager and returns true when it
		/// uses either elapsed-time format; the cast throws if that entry is not a
		/// DateTimeFormatter.
		/// </summary>
		protected bool ShouldShowSimulationTimeInElapsedFormat()
		{
			DateTimeFormatter dtFormatter = (DateTimeFormatter)NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DateTime)];
			if (dtFormatter.DateTimeFormat == DateTimeFormats.ElapsedTimeShort || dtFormatter.DateTimeFormat == DateTimeFormats.ElapsedTimeLong)
			{
				return true;
			}
			return false;
		}

		public void Update()
		{
			//re-initialize everyhting..
			InitializeFieldDefinitions();
			// Field definitions are built first; rebuilding the element ids from the cached time
			// values then discards any earlier sort or filter until ApplySortFilter runs again.
			InitializeElementIds();
		}


		protected override bool IsEditStatusModified()
		{
			return false;
		}

		protected override String LabelKey
		{
			get
			{
				return String.Empty;
			}
		}

		public bool IsDirty
		{
			get { return false; }
		}

		/// <summary>
		/// The setter casts to ArrayList, so any other IList type throws InvalidCastException.
		/// </summary>
		protected IList PositionMap
		{
			get { return m_positionMap; }
			set { m_positionMap = (ArrayList)value; }
		}

		public bool IsSelectable(IFieldDefinition fieldDefinition)
		{
			return true;
		}

		protected void OnBeforeSortAndFilter(EventArgs e)
		{
			if (this.BeforeSortAndFilter != null)
				this.BeforeSortAndFilter(this, e);
		}

		protected void OnAfterSortAndFilter(EventArgs e)
		{
			if (this.AfterSortAndFilter != null)
				this.AfterSortAndFilter(this, e);
		}

		public virtual void OnAfterGlobalEdit(IDomainFieldDefinition dfd)
		{
		}
		public virtual bool ApplyDefaultSort()
		{
			return false;
		}

		public bool SupportsRowReordering
		{
			get { return false; }
		}

		public virtual bool SupportsColumnReordering
		{
			get { return false; }
		}

		public string GetRowLabelAt(int aindex)
		{
			return aindex.ToString(CultureInfo.InvariantCulture);
		}

		public virtual bool SupportsSorting
		{
			get { return true; }
		}

		public IList ColumnDefinitions
		{
			get
			{
				if (columnDefinitions == null)
				{
					columnDefinitions = new ArrayList();
				}
				return columnDefinitions;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get { return true; }
		}

		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public bool SupportsRowHeightResizing
		{
			get { return false; }
		}
	}
}
