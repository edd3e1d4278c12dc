using System;
using System.Collections;
using Syrofen.Domain;

using Syrofen.Framework.EditorModel;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Editor model for the filter grid. Each row is a TableEditorFilterContext holding a column,
	/// an operator and a value. Commit pushes all rows to the table editor being filtered.
	/// </summary>
	public class FilteringTableEditorModel : ElementEditorModelBase, ITableEditorModel
	{
		#region ITableEditorModel interface

		public bool SupportsSorting
		{
			get { return false; }
		}

		public bool SupportsColumnReordering
		{
			get { return false; }
		}

		public bool SupportsRowReordering
		{
			get { return false; }
		}

		public bool SupportsRowHeightResizing
		{
			get { return false; }
		}

		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public bool SupportsColumnWidthResizing
		{
			get { return true; }
		}
		#endregion

		#region ColumnDefinitions
		private IList columnDefinitions = new ArrayList();
		/// <summary>
		/// Defines how the columns should look.
		/// </summary>
		public IList ColumnDefinitions
		{
			get { return columnDefinitions; }
		}
		#endregion

		#region GetRowLabelAt
		/// <summary>
		/// Returns the text for the row header at index aindex.
		/// </summary>
		/// <param name="aindex">Index of the row</param>
		/// <returns>row header title</returns>
		public string GetRowLabelAt(int aindex)
		{
			// Row headers show the zero-based row index, formatted with the invariant culture so
			// the digits never depend on locale.
			return aindex.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
		#endregion

		#region InsertNew

		/// <summary>
		/// Inserts a new item at the current Position
		/// </summary>
		/// <returns>the index of the new item</returns>
		public int InsertNew()
		{
			// The new row is inserted at the current position, which shifts the current row down.
			// With no current row (position -1) it is appended instead.
			if (Position > -1)
			{
				FilterContexts.Insert(Position, NewTableEditorFilterContext());
				OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, new ArrayList(new int[] { Position })));
				return Position;
			}
			else
				return AddNew();
		}
		#endregion

		#region AddNew

		/// <summary>
		/// Adds a new filter context row
		/// </summary>
		/// <returns>the index of the new item.</returns>
		public int AddNew()
		{
			int newRow = FilterContexts.Add(NewTableEditorFilterContext());
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, new ArrayList(new int[] { newRow })));
			this.Position = newRow;
			return newRow;
		}
		#endregion

		#region AllowRemove

		/// <summary>
		/// Whether Deletes are allowed
		/// </summary>
		public bool AllowRemove
		{
			get { return true; }
		}
		#endregion

		#region AllowEdit and AllowNew
		/// <summary>
		/// Allow Editing of rows if true.
		/// </summary>
		public bool AllowEdit
		{
			get { return true; }
		}

		/// <summary>
		/// Should rows be insertable
		/// </summary>
		public bool AllowNew
		{
			get { return true; }
		}
		#endregion

		#region Item Count
		/// <summary>
		/// total number of rows in the grid, which is the
		/// number of filter contexts.
		/// </summary>
		public int Count
		{
			get { return FilterContexts.Count; }
		}
		#endregion

		#region RemoveIndices
		/// <summary>
		/// Removes a row from the table
		/// </summary>
		/// <param name="indices">indices to remove</param>
		public void RemoveIndices(IList indices)
		{
			// Sort indices array so that deletes are bottom up.
			int[] sortedIndices = new int[indices.Count];
			indices.CopyTo(sortedIndices, 0);
			Array.Sort(sortedIndices);

			// Deleting from the highest index down keeps the remaining lower indices valid. For
			// example, removing rows 1 and 3 removes 3 first, and row 1 is still row 1.
			for (int i = sortedIndices.Length - 1; i >= 0; i--)
			{
				FilterContexts.RemoveAt(sortedIndices[i]);
			}

			//the following is important because position is set to the index before the
			//one removed.  i.e., on back on the selection index is all that is notified of
			//the deletion until the controller decides to change it, at which point it changes it to
			//the new index of the grid rather than the prior one.
			int oldPosition = position;
			// Position is clamped to the new last row. If every row was removed, Count - 1 gives
			// -1, meaning no current row.
			int narrowPosition = Math.Min(Position, Count - 1);

			//the following is in a particular order for a reason.  Don't juggle it.
			position = narrowPosition;
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, sortedIndices));
			position = oldPosition;
			Position = narrowPosition;
		}
		#endregion

		#region Commit

		/// <summary>
		/// Applies the filter contexts to the table editor model.
		/// </summary>
		public int Commit()
		{
			ISelectableTableEditorModel tableEditor = (ISelectableTableEditorModel)TableEditorModel;
			// The table editor receives a snapshot array of the rows, so later edits here have no
			// effect until the next Commit.
			tableEditor.FilterContext = (TableEditorFilterContext[])FilterContexts.ToArray(typeof(TableEditorFilterContext));

			// When built from a query element, the filter is applied together with that query.
			// Otherwise the plain filter is applied.
			if (QueryElement != null)
			{
				tableEditor.ApplySortFilter(QueryElement);
			}
			else
			{
				tableEditor.ApplySortFilter();
			}

			return FilterContexts.Count;
		}

		/// <summary>
		/// Always true for this class.
		/// </summary>
		public bool IsDirty
		{
			get { return true; }
		}

		/// <summary>
		/// A no-op for this class. <see cref="ElementEditorModelBase.BeginEdit"/>.
		/// </summary>
		public void BeginEdit()
		{
		}

		/// <summary>
		/// A no-op for this class. <see cref="ElementEditorModelBase.EndEdit"/>.
		/// </summary>
		public void EndEdit()
		{
		}

		/// <summary>
		/// A no-op for this class. <see cref="ElementEditorModelBase.CancelEdit"/>.
		/// </summary>
		public void CancelEdit()
		{
		}
		#endregion

		#region constructors
		Manager.DomainQueryElement m_queryElement;
		/// <summary>
		/// queryElement must not be null, because its SQL statement is read before the field is
		/// assigned.
		/// </summary>
		public FilteringTableEditorModel(ITableEditorModel tableEditorModel, Manager.DomainQueryElement queryElement) :
			this(tableEditorModel, queryElement.SQLStatement)
		{
			m_queryElement = queryElement;
		}

		public FilteringTableEditorModel(ITableEditorModel tableEditorModel, string aSQLString) :
			base("FilteringTableEditorModel", null)
		{
			additionalSQLStatement = aSQLString;
			this.tableEditorModel = tableEditorModel;
			InitializeFilterContexts();
			InitializeFieldDefinitions();
		}

		public FilteringTableEditorModel(ITableEditorModel tableEditorModel, ColumnDefinition quickFilteringColumn, string aSQLString) :
			this(tableEditorModel, aSQLString)
		{
			// The quick-filter row is added only when no rows were carried over from the table
			// editor.
			if (FilterContexts.Count == 0)
			{
				FilterContexts.Add(new TableEditorFilterContext(quickFilteringColumn, ComparisonOperator.EqualTo, null, aSQLString));
			}
		}

		public bool IsSelectableField(IFieldDefinition fd)
		{
			return ((ISelectableTableEditorModel)tableEditorModel).IsSelectable(fd);
		}

		private ArrayList filterContexts = new ArrayList();
		#endregion

		#region Position

		// OK so you're thinking: How can this possibly work?  It
		// doesn't appear to be hooked up.  Well it is kind of.
		// The grid gets happy about the additions of the new
		// FilterContext.  It steals the new Position from the controller,
		// and then it fires the property changed notification to the
		// Grid which in turn fires it to the view which handles it
		// correctly.  This is vital to causing a new record to appear
		// in the grid also.  Consequently, don't not overlook it by
		// essentially duplicating it here.
		private int position;

		/// <summary>
		/// Only a real change stores the value and raises OnPositionChanged, so setting the same
		/// value does nothing.
		/// </summary>
		public override int Position
		{
			get { return position; }
			set
			{
				if (position != value)
				{
					position = value;
					OnPositionChanged(Position);
				}
			}
		}
		#endregion

		#region InitializeFieldDefinitions, LabelKey and IsEditStatusModified()
		/// <summary>
		/// Creates the List of available field definitions
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			// The column definition is created first and listens to ValueSet, so changing a row's
			// column commits immediately. All three columns start 15 wide.
			IFieldDefinition fieldDefinition = NewColumnFieldDefinition();
			((FieldDefinitionBase)fieldDefinition).ValueSet += new EventHandler(ColumnFieldDefinition_ValueSet);
			FieldDefinitions.Add(fieldDefinition);
			ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 15));

			fieldDefinition = NewOperatorFieldDefinition();
			FieldDefinitions.Add(fieldDefinition);
			ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 15));

			fieldDefinition = NewValueFieldDefinition();
			FieldDefinitions.Add(fieldDefinition);
			ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 15));
		}

		protected override string LabelKey
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Since this class keeps no status and saves on every change, it is
		/// never considered modified.
		/// </summary>
		/// <returns></returns>
		protected override bool IsEditStatusModified()
		{
			return false;
		}
		#endregion

		#region Field Definition Factories
		private TableEditorFilterContext NewTableEditorFilterContext()
		{
			// New rows default to the table's first column with Equal and no value, so the table
			// must have at least one column.
			return new TableEditorFilterContext((ColumnDefinition)TableEditorModel.ColumnDefinitions[0], ComparisonOperator.EqualTo, null, additionalSQLStatement);
		}

		private IFieldDefinition NewColumnFieldDefinition()
		{
			return new FilteringColumnFieldDefinition(this, TableEditorModel.ColumnDefinitions, FilterContexts);
		}

		private IFieldDefinition NewOperatorFieldDefinition()
		{
			return new FilteringOperatorFieldDefinition(this, FilterContexts);
		}

		private IFieldDefinition NewValueFieldDefinition()
		{
			return new FilteringValueFieldDefinition(this, FilterContexts);
		}
		#endregion

		#region Misc

		/// <summary>
		/// Initializes the FilterContexts property from the TableEditorModel passed in the
		/// constructor.  When there is an additional SQL statement, the filter contexts
		/// are replaced by a single one holding that statement.
		/// </summary>
		private void InitializeFilterContexts()
		{
			TableEditorFilterContext[] existingFilterContexts = ((ISelectableTableEditorModel)this.TableEditorModel).FilterContext;

			if (existingFilterContexts != null)
			{
				for (int filterContextsIndex = 0; filterContextsIndex < existingFilterContexts.Length; filterContextsIndex++)
				{
					TableEditorFilterContext oldFilterContext = existingFilterContexts[filterContextsIndex];
					// Carried-over rows that have no column are dropped.
					if (oldFilterContext.ColumnDefinition != null)
					{
						TableEditorFilterContext newFilterContext = new TableEditorFilterContext(oldFilterContext.ColumnDefinition,
							oldFilterContext.ComparisonOperator,
							oldFilterContext.Value, additionalSQLStatement);

						newFilterContext.ValueUnit = oldFilterContext.ValueUnit;
						FilterContexts.Add(newFilterContext);
					}
				}
			}

			// Any non-empty SQL statement replaces all carried-over rows with a single column-less
			// row holding that statement. A null statement also passes this test.
			if (additionalSQLStatement != string.Empty)
			{
				FilterContexts.Clear();
				TableEditorFilterContext newFilterContext = new TableEditorFilterContext(null,
					ComparisonOperator.EqualTo, null, additionalSQLStatement);
				FilterContexts.Add(newFilterContext);
			}
		}

		/// <summary>
		/// When the user selects a new column to check on, make sure we
		/// commit.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ColumnFieldDefinition_ValueSet(object sender, EventArgs e)
		{
			// when the column is changed, it must do an Apply so the SelectedIndexChanged works correctly.
			if (!boolCommitting)
			{
				try
				{
					boolCommitting = true;
					Commit();
				}
				finally
				{
					boolCommitting = false;
				}
			}
		}

		#endregion
		#region Private Variables
		private ITableEditorModel TableEditorModel
		{
			get { return tableEditorModel; }
		}

		private ArrayList FilterContexts
		{
			get { return filterContexts; }
		}

		private Manager.DomainQueryElement QueryElement
		{
			get { return m_queryElement; }
		}

		private ITableEditorModel tableEditorModel;
		private string additionalSQLStatement;
		private bool boolCommitting = false;
		#endregion
	}
}
