/*
 * Shows a read-only report table of gravity-flow headloss results, limited to elements of one
 * headloss method by an extra equality filter on the HeadlossMethod field. SetupDefaultFilter
 * saves a copy of the current filter list into OriginalFilter and makes sure a HeadlossMethod
 * filter equal to HeadlossType is in place. ApplySortFilter then sorts and filters with that
 * combined list, and RestoreDefaultFilter puts the saved copy back, so the added filter does not
 * stay in FilterContext. Derived classes supply HeadlossType and the column definitions; this
 * class supplies the Label and result field definitions and refuses new, edited or removed rows.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Domain.Polylines
{
	public abstract class HeadlossReportTableEditorModelBase : SelectableDomainElementTableEditorModelBase, ITableEditorModel
	{
		/// <summary>
		/// Created empty on first read of ColumnDefinitions; SetupDefaultFilter uses the field
		/// directly rather than the getter.
		/// </summary>
		private IList m_listColumnDefinitions = null;
		/// <summary>
		/// Stays -1 until SetupDefaultFilter finds an existing HeadlossMethod filter, and keeps the
		/// last index found across calls.
		/// </summary>
		private int  m_intFilterIndex = -1;
		private int  m_intHeadlossTableType;
		/// <summary>
		/// Copy of FilterContext taken before the HeadlossMethod filter is added, used by
		/// RestoreDefaultFilter.
		/// </summary>
		private IList m_listOriginalFilter;

		protected abstract void InitializeColumnDefinitions();
		/// <summary>
		/// Value the added HeadlossMethod filter must equal for a row to be shown.
		/// </summary>
		protected abstract int HeadlossType { get; }
        
		#region Constructors
		public HeadlossReportTableEditorModelBase( int headlossTableType,
			string           name, 
			int              elementTypeID, 
			IModelingElementManager       manager,
			NumericPresentationManager     npm,
			DomainElementEventChannel  eventChannel, 
			UndoManager        aundoManager,
			IDomainProject     project )
			: base (name, elementTypeID, manager, npm, eventChannel, aundoManager, project)
		{
			// Only exposed through HeadlossTableType; the filter uses HeadlossType instead.
			m_intHeadlossTableType = headlossTableType;
			OriginalFilter = new ArrayList();
			// The filter is set up before the derived class builds its column definitions.
			SetupDefaultFilter();
			InitializeColumnDefinitions();
		}
		#endregion

		#region IEditorModel Members
		public override bool IsSelectable(IFieldDefinition fd)
		{
			return true;
		}

		public override void ApplySortFilter()
		{
			SetupDefaultFilter();

			// Commits pending edits and reopens editing before the row ids are rebuilt.
			if(IsEditStatusModified())
			{
				EndEdit();
				BeginEdit();
			}

			// With no sort, filter or selection, the full id list is reloaded without sorting.
			if( SortContext == null && FilterContext == null && SelectedIds == null )
			{
				InitializeElementIds();
			}
			else
			{
				OnBeforeSortAndFilter(EventArgs.Empty);
				BasicSortAndFilterElementIds();
				OnAfterSortAndFilter(EventArgs.Empty);
			}

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.FilterSortChanged, null));

			// Example: 5 rows gives index 0, an empty table gives -1.
			int index = (Count > 0) ? 0 : -1;
			if(index != Position)
			{
				Position = index;
			}
			else
			{
				// Raised by hand when the position value is unchanged, so listeners still refresh
				// after the rows changed.
				OnPositionChanged(Position);
			}
			// Drops the added HeadlossMethod filter, leaving FilterContext as it was before
			// SetupDefaultFilter ran.
			RestoreDefaultFilter();
		}

		public string GetRowLabelAt(int aindex)
		{
			return string.Empty;
		}

		#region Unsupported Methods

		public override bool AllowNew
		{
			get { return false; }
		}

		public override bool AllowEdit
		{
			get { return false; }
		}

		public override bool AllowRemove
		{
			get { return false; }
		}

		public bool SupportsRowReordering
		{
			get { return false; }
		}

		public bool SupportsColumnReordering
		{
			get { return false; }
		}

		public bool SupportsSorting
		{
			get { return true; }
		}

		#endregion

		#endregion IEditorModel Members

		#region ITableEditorModel Members
		public  IList ColumnDefinitions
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
		#endregion ITableEditorModel Members

		protected override void InitializeFieldDefinitions()
		{
			IField field = null;
			// The Label column comes first and is marked read-only right after being added, found
			// as the last entry in FieldDefinitions.
			field = base.Manager.ModelingElementField("Label");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			//downstream conduit
			IResultField resultsField;
			// Each result field below is formatted by the numeric formatter named by its field
			// type, with a default of 0.0. Together with Label they give 8 field definitions, in
			// the order added.
			field = DomainElementManager.ResultField("GVFGravityStructureDownstreamResults_DownstreamConduitFlow", "GVFEngine", "GVFGravityStructureDownstreamResults");
			resultsField = (IResultField)field;
			FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(
				resultsField, 
				NumericPresentationManager[((IDomainField)resultsField).FieldType.NumericFormatterName], 
				0.0, 
				this, 
				DomainElementManager));

			field = DomainElementManager.ResultField("GVFGravityStructureDownstreamResults_DownstreamConduitVelocity", "GVFEngine", "GVFGravityStructureDownstreamResults");
			resultsField = (IResultField)field;
			FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(
				resultsField, 
				NumericPresentationManager[((IDomainField)resultsField).FieldType.NumericFormatterName], 
				0.0, 
				this, 
				DomainElementManager));

			field = DomainElementManager.ResultField("GVFGravityStructureDownstreamResults_DownstreamConduitVelocityHead", "GVFEngine", "GVFGravityStructureDownstreamResults");
			resultsField = (IResultField)field;
			FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(
				resultsField, 
				NumericPresentationManager[((IDomainField)resultsField).FieldType.NumericFormatterName], 
				0.0, 
				this, 
				DomainElementManager));

            //Outlet
            field = DomainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "GVFEngine", "BoundingHydraulicGradeResults");
			resultsField = (IResultField)field;
			FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(
				resultsField, 
				NumericPresentationManager[((IDomainField)resultsField).FieldType.NumericFormatterName], 
				0.0, 
				this, 
				DomainElementManager));

			field = DomainElementManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineOut", "GVFEngine", "BoundingEnergyGradeLineResults");
			resultsField = (IResultField)field;
			FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(
				resultsField, 
				NumericPresentationManager[((IDomainField)resultsField).FieldType.NumericFormatterName], 
				0.0, 
				this, 
				DomainElementManager));

			//Inlet
			field = DomainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "GVFEngine", "BoundingHydraulicGradeResults");
			resultsField = (IResultField)field;
			FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(
				resultsField, 
				NumericPresentationManager[((IDomainField)resultsField).FieldType.NumericFormatterName], 
				0.0, 
				this, 
				DomainElementManager));

			field = DomainElementManager.ResultField("GVFGravityNodeResults_EnergyGradeLineIn", "GVFEngine", "GVFGravityNodeResults");
			resultsField = (IResultField)field;
			FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(
				resultsField, 
				NumericPresentationManager[((IDomainField)resultsField).FieldType.NumericFormatterName], 
				0.0, 
				this, 
				DomainElementManager));
		}


		protected virtual void SetupDefaultFilter()
		{
			IField headlossMethodField = DomainElementManager.DomainElementField("HeadlossMethod", "Headloss");
			IFieldDefinition headlossMethodDef = ChoiceFieldDefinitionFactory.New(headlossMethodField.Name, this, (IEnumeratedField)headlossMethodField);
			// Column built only so the added filter can point at the HeadlossMethod field.
			ColumnDefinition columnDefinition = new ColumnDefinition(headlossMethodDef, 15);

			// A null filter is turned into an empty array so the copy and the Length checks below
			// work.
			if(FilterContext == null)
				FilterContext = new TableEditorFilterContext[0];

			// keep the original filter
			m_listOriginalFilter = new ArrayList(FilterContext);

			// Example: with no filters, FilterContext becomes one entry, HeadlossMethod EqualTo
			// HeadlossType.
			if(FilterContext.Length == 0)
			{
				//add a filter for headloss method
				TableEditorFilterContext filterContext = new TableEditorFilterContext(columnDefinition, ComparisonOperator.EqualTo, HeadlossType, string.Empty);
				FilterContext = new TableEditorFilterContext[1]{filterContext};
			}
			else if(FilterContext != null && FilterContext.Length > 0)
			{
				bool foundColumnFilter = false;
				for(int i = 0; i < FilterContext.Length; i++)
				{
					// Existing filters are matched to the HeadlossMethod field by field definition
					// name.
					if(FilterContext[i].ColumnDefinition.FieldDefinition.Name == headlossMethodDef.Name)
					{
						m_intFilterIndex = i; 
						foundColumnFilter = true;
						break;
					}
				}
				if(!foundColumnFilter)
				{
					// Example: two filters on other fields become three, with the HeadlossMethod
					// filter placed first at index 0.
					IList tempOriginalFilter = new ArrayList(FilterContext);
					tempOriginalFilter.Insert(0, new TableEditorFilterContext(columnDefinition, ComparisonOperator.EqualTo, HeadlossType, string.Empty));
					FilterContext = (TableEditorFilterContext[])(((ArrayList)tempOriginalFilter).ToArray(typeof(TableEditorFilterContext)));
				}
				else
				{
					m_listColumnDefinitions.RemoveAt(m_intFilterIndex);
				}
			}

		}

		protected void RestoreDefaultFilter()
		{
			// Rebuilds a typed array from the saved copy; ToArray throws InvalidCastException if
			// an entry is not a TableEditorFilterContext.
			FilterContext = (TableEditorFilterContext[])(((ArrayList)OriginalFilter).ToArray(typeof(TableEditorFilterContext)));
		}

		protected IDomainElementManager DomainElementManager
		{
			// The cast throws InvalidCastException if Manager does not implement
			// IDomainElementManager.
			get { return (IDomainElementManager)Manager; }
		}

		protected int HeadlossTableType
		{
			get {return m_intHeadlossTableType;}
		}

		protected IList OriginalFilter
		{
			get { return m_listOriginalFilter; }
			set { this.m_listOriginalFilter = value;}
		}

		protected int FilterIndex
		{
			// Holds -1 unless a HeadlossMethod filter was found in FilterContext.
			get { return m_intFilterIndex; }
			set { this.m_intFilterIndex = value; }
		}
	}
}
