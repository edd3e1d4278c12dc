/*
 * Wraps an inner table editor model and keeps its columns, sort order and filters in step with a
 * persisted flex table definition. The constructor builds column definitions from the flex table's
 * selected fields and then restores the saved sort and filter contexts. Commit does the reverse:
 * it writes the column order, sort and filter state back to the flex table. Handlers on the flex
 * table definition channel and the scenario channel rebuild columns or reset all items, and
 * Dispose unsubscribes them. Selection, batching and statistics are passed to the inner model when
 * it implements the matching interface.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;


using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
	#region FlexTableEditorModel Class
	/// <summary>
	/// Summary description for FlexTableEditorModel.
	/// </summary>
	public class FlexTableEditorModel : TableEditorModelWrapperBase, ISelectableDomainTableEditorModel, IFlexGridTableEditorModel
	{		
		#region Fields
		private string						formTitle;
		private FlexTableManagerElement		flexTable;
		private FlexTableDefinitionEventChannel	flexTableDefinitionEventChannel;
		private ITableEditorModel			atableEditorModel;
		private ScenarioEventChannel		scenarioEventChannel;
		/// <summary>
		/// Overwritten with a fresh id list every time ElementIds is read.
		/// </summary>
		private HmIDCollection				hmidCollection;
		private IProject					aproject;
		private DomainElementEventChannel	domainelementEventChannel;
		/// <summary>
		/// Together with the next two fields, caches the element count that UnfilteredCount returns
		/// for element types that have sub element types.
		/// </summary>
		private IDomainElementType			m_domainElementType;
		/// <summary>
		/// Set once the count has been cached; from then on UnfilteredCount returns m_intCount
		/// without recounting.
		/// </summary>
		private bool						m_boolInitialized;
		private int							m_intCount;
		#endregion

		#region ISelectableTableEditorModel Members
		/// <summary>
		/// Indicates if the table editor model supports column reordering.
		/// </summary>
		/// <remarks>
		/// A table supports column reordering if the user can modify the order of the columns on the view 
		/// and have that same ordering reflected in this model, else <see langword="false"/>.
		/// </remarks>
		public override bool SupportsColumnReordering
		{
			// Column reordering and column label editing are both allowed only when the flex table
			// itself is editable.
			get { return flexTable.IsEditable;}
		}
		/// <summary>
		/// Indicates if the table editor model supports row height resizing.
		/// </summary>
		/// <remarks>
		/// A table supports row height resizing if the user can modify the height of rows the view 
		/// and have that same row height reflected in this model, else <see langword="false"/>.
		/// </remarks>
		public override bool SupportsRowHeightResizing
		{
			get { return true;}
		}

		/// <summary>
		/// Gets the label for the row at the specified index.
		/// </summary>
		/// <param name="aindex">The model index of the row for which the label is to be retreived.</param>
		/// <returns>The label associated with the row at the specified index, <see langword="null"/> if none.</returns>
		public override string GetRowLabelAt(int aindex)
		{
			// The row index is turned into an element id, and that element's Label field is read
			// from the manager; a null label becomes an empty string.
			int intId = ElementIdAt(aindex);
			IField ifield = this.Manager.ModelingElementField("Label");
			object ob = ifield.GetValue(intId);
			string labelValue = ob == null? string.Empty: ob.ToString();

			// The id is formatted with the invariant culture so it reads the same in every locale,
			// and it is combined with the label through a localized text resource.
			return TextManager.Current["hfe.FlexTableEditorModelElementIDElementValue", new string[] { intId.ToString(CultureInfo.InvariantCulture), labelValue }];
		}
		/// <summary>
		/// Indicates if the table editor model supports column header label editing.
		/// </summary>
		/// <remarks>
		/// A table supports column label editing if the user can modify the label of a column on the view 
		/// and have that same label reflected in this model, else <see langword="false"/>.
		/// </remarks>
		public override bool SupportsColumnLabelEditing
		{
			get { return flexTable.IsEditable;}
		}
		#endregion

		#region ISelectableDomainEditorModel Members
		/// <summary>
		/// Returns the element ids currently selected on the view.
		/// </summary>
		public virtual HmIDCollection SelectedIds
		{
			// The selection is held by the inner model; if that model does not implement
			// ISelectableDomainTableEditorModel, this cast throws InvalidCastException.
			get{ return ((ISelectableDomainTableEditorModel)TableEditorModel).SelectedIds;}
			set{ ((ISelectableDomainTableEditorModel)TableEditorModel).SelectedIds = value;}
		}
		#endregion

		/// <summary>
		/// Gets the width of the row header column. Used the for lookup column.
		/// </summary>
		public int RowHeaderColumnWidthInCharacters
		{
			get { return 15; /* 15 is a common column width we used in the system for 5 character string id's */ }
		}
		/// <summary>
		/// Batching is forwarded only when the inner model supports it and is otherwise a no-op;
		/// each BeginBatch should be paired with EndBatch.
		/// </summary>
		public void BeginBatch(ItemChangeType itemChangeType, string label)
		{
			if (TableEditorModel is IBatchEditorModel)
			{
				((IBatchEditorModel)TableEditorModel).BeginBatch(itemChangeType, label);
			}
		}
		public void EndBatch()
		{
			if (TableEditorModel is IBatchEditorModel)
			{
				((IBatchEditorModel)TableEditorModel).EndBatch();
			}
		}
		#region Constructors and Destructors
		public FlexTableEditorModel(ITableEditorModel tableEditorModel, FlexTableManagerElement flexTable,
			ScenarioEventChannel scenarioEventChannel,  FlexTableDefinitionEventChannel flexTableDefinitionEventChannel, 
			IModelingElementManager manager, string formTitle, NumericPresentationManager numericPresentationManager,
			UndoManager undoManager, DomainElementEventChannel domainEventChannel, IDomainProject project) 
			: base(tableEditorModel, manager, numericPresentationManager, undoManager,domainEventChannel, project)
		{		
			this.formTitle	= formTitle;
			this.flexTable	= flexTable;
			this.flexTableDefinitionEventChannel = flexTableDefinitionEventChannel;
			this.atableEditorModel = tableEditorModel;
			this.domainelementEventChannel= domainEventChannel;
			this.aproject = project;

			// make sure the editor model knows what we are capable of
			if (tableEditorModel is IFlexTableWrapperedEditorModel)
			{
				((IFlexTableWrapperedEditorModel)tableEditorModel).InitializeUsingWrapper(this);
			}


			// Because this instance listens here, any change it announces on this channel, such as
			// a column move, comes back to it and rebuilds its columns.
			FlexTableDefinitionEventChannel.FlexTableDefinitionChanged += new FlexTableDefinitionEventHandler(this.HandleFlexTableDefinitionChanged);
			InitializeColumnDefinitions();
			// Sort and filter restoration runs after the columns have been rebuilt from the flex
			// table's selected fields.
			InitializePersistentSortFilterContexts();

			// The ScenarioEventChannel property reads this field, so the assignment has to come
			// before the subscription on the next line.
			this.scenarioEventChannel = scenarioEventChannel;
			ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(HandleScenarioChanged);
		}
		/// <summary>
		/// Starts true so the first read of UnfilteredCount inspects the element type; it is
		/// cleared once the type turns out to have no sub element types, and later reads then skip
		/// the lookup.
		/// </summary>
		private bool m_boolHasSubElementTypes = true;
		public double[] GetStatistics(StatisticType[] statTypes, IDomainFieldDefinition domainFieldDefinition)
		{
			// The wrapper's current filter is copied onto the inner model first, so the statistics
			// cover the rows this view filters to; models of other types yield an empty array.
			if(this.TableEditorModel is DomainElementEditorModelBase)
			{
				(this.TableEditorModel as ISelectableTableEditorModel).FilterContext = this.FilterContext;
				return (this.TableEditorModel as DomainElementEditorModelBase).GetStatistics(statTypes, domainFieldDefinition);
			}

			return new double[0];
		}
		public override void Dispose()
		{
			// Removing a newly constructed delegate works because delegates compare equal when
			// their target and method match.
			ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(HandleScenarioChanged);
			FlexTableDefinitionEventChannel.FlexTableDefinitionChanged -= new FlexTableDefinitionEventHandler(this.HandleFlexTableDefinitionChanged);

			((ArrayListEx)ColumnDefinitions).ListChanged -= new ListChangedEventHandler(HandleColumnDefinitionsChanged);

			base.Dispose ();
		}
		#endregion

		#region ICommitModel Members
		public override int Commit()
		{
			// The base commit runs first, and its edit count is returned unchanged after the flex
			// table has been updated.
			int intEditsRetVal = base.Commit ();

			// Flex Table - Handle  Flex Table Field ordering
			FlexTableColumnDefinitionCollection flexTableDefinitionCollection = new FlexTableColumnDefinitionCollection(this.ColumnDefinitions.Count);                 
			// The columns are gathered in their current view order, so a reordering done in the
			// grid becomes the persisted field order; each column must be a
			// FlexTableUIColumnDefinition, which NewColumnDefnition produces.
			for(int i = 0; i < this.ColumnDefinitions.Count; i++)
			{
				FlexTableUIColumnDefinition columnDef = (FlexTableUIColumnDefinition)this.ColumnDefinitions[i];
				flexTableDefinitionCollection.Add(columnDef.FieldColumnDefinition);
			}

			FlexTable.SetSelectedFields(flexTableDefinitionCollection);

			// Handle scenario sort criteria
			HmIDCollection fieldIds = new HmIDCollection(SortContext.Length);
			SortOrder[] sortOrders = new SortOrder[SortContext.Length];
			for (int i=0; i < SortContext.Length; i++)
			{
				// Sort fields are persisted by the AttributeId of their domain field definition,
				// and the sort orders are stored in a parallel array with the same index.
				fieldIds.Add(((IDomainFieldDefinition)SortContext[i].ColumnDefinition.FieldDefinition).AttributeId);
				sortOrders[i] = SortContext[i].SortOrder;
			}
			FlexTable.SetSortContexts(fieldIds, sortOrders);
			
			// Handle scenario filter criteria
			HmIDCollection filterFieldIds	= new HmIDCollection(FilterContext.Length);
			ComparisonOperator[] compareOps = new ComparisonOperator[FilterContext.Length];
			string[] filterValues			= new string[FilterContext.Length];
			string[] filterValueUnits		= new string[FilterContext.Length];

			bool boolIsQueryBased			= false;
			string strSQLString				= string.Empty;
			// Value filters fill the field id, operator, value and unit entries; query-based
			// filters only set the query flag and SQL string, and if there are several the last
			// one's SQL string is kept.
			for (int i=0; i < FilterContext.Length; i++)
			{
				if(!FilterContext[i].IsQueryBased)
				{
					filterFieldIds.Add(((IDomainFieldDefinition)FilterContext[i].ColumnDefinition.FieldDefinition).AttributeId);
					compareOps[i]	= FilterContext[i].ComparisonOperator;
                    filterValues[i] = FilterContext[i].Value.ToString();
					// A unit is serialized only for unitized fields, so the value can be read back
					// in the same unit; every other field stores an empty string.
					if(FilterContext[i].ColumnDefinition.FieldDefinition is IUnitizedFieldDefinition)
					{
						filterValueUnits[i] = ((IUnitizedFieldDefinition)FilterContext[i].ColumnDefinition.FieldDefinition).DisplayUnit.ToSerializedString();
					}
					else
					{
						filterValueUnits[i]	= String.Empty;
					}
				}
				else
				{
					boolIsQueryBased = FilterContext[i].IsQueryBased;
					strSQLString = FilterContext[i].SQLString;
				}
			}
			(FlexTable).SetFilterContexts(filterFieldIds, compareOps, filterValues, filterValueUnits, boolIsQueryBased, strSQLString);

			return intEditsRetVal;
		}
		#endregion

		#region ISelectableTableEditorModel Members
		public void AssignNewLabels(IHmIDToObjectDictionary astring, DomainFieldDefinition adomainFieldDefinition)
		{
			// With an undo manager, relabeling goes through an undoable action on the selection,
			// or on every row when nothing is selected; astring maps each element id to its new
			// label.
			if (this.UndoManager != null)
			{			
				UndoableElementRelabelingAction relableAction	=
					new UndoableElementRelabelingAction((IDomainElementEditorModel)TableEditorModel, 
					SelectedIds != null ? SelectedIds : ElementIds, astring, 
					this.domainelementEventChannel, (IDomainProject)this.aproject);

				relableAction.DoAction(this.UndoManager);
			}
			else
			{	
				// Without an undo manager labels are written directly, one per element; the
				// selection is used if present, otherwise every row.
				HmIDCollection ids = SelectedIds != null ? SelectedIds : ElementIds;
				for (int i = 0; i < ids.Count; i++)
				{
					((IEditField)this.Manager.ModelingElementField("Label")).SetValue(ids[i], astring[ids[i]]);
				}
			}
		}
		public IHmIDToObjectDictionary GetLabels()
		{
			// Reads the labels of the selected ids, or of every row when the selection is null.
			return (IHmIDToObjectDictionary)this.Manager.ModelingElementField("Label").GetValues(SelectedIds != null ? SelectedIds : ElementIds);
		}
		public string GetFirstLabel()
		{
			string strLabel = (string)this.Manager.ModelingElementField("Label").GetValue(ElementIdAt(0));
			return strLabel;
		}
		#endregion

		#region IEditorModel Members
		public virtual int UnfilteredCount
		{
			get 
			{ 
				// A multiple-element table has no single element type, so the inner model's count
				// is used directly.
				if(this.ElementTypeID == FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID)
				{
					return this.TableEditorModel.Count;
				}
				// The element type is looked up again on each read while this flag stays true. For
				// example, if the type has sub element types and its domain element manager holds
				// 120 ids, the first read caches 120 and every later read returns 120. If it has
				// none, the flag is cleared and Manager.Count is used from then on.
				if(this.m_boolHasSubElementTypes)
				{
					m_domainElementType = this.Manager.DomainDataSet.DomainDataSetType().DomainElementType(this.ElementTypeID);
					if(m_domainElementType.SubElementTypes().Count>0)
					{
						if(!this.m_boolInitialized)
						{
							this.m_intCount = this.Manager.DomainDataSet.DomainElementManager(this.ElementTypeID).ElementIDs().Count;
							this.m_boolHasSubElementTypes = true;
							this.m_boolInitialized = true;
						}
						return this.m_intCount;  
					}
					this.m_boolHasSubElementTypes = false;
				}
				return this.Manager.Count; 
			}
		}
		#endregion

		#region ICommonControlFunctionality Members
		public string Label
		{
			get { return this.formTitle; }
			set { this.formTitle = value; }
		}
		#endregion

		public IDomainProject ContextProject
		{
			get { return (IDomainProject)this.aproject; }
		}

		#region Private Methods
		/// <summary>
		/// Only column moves are handled. The move is applied to the flex table's selected field
		/// list, which is then stored back and announced; this instance's own definition-changed
		/// handler then rebuilds the columns and resets the items.
		/// </summary>
		protected override	void HandleColumnDefinitionsChanged(object sender, ListChangedEventArgs e)
		{
			ListChangedType changeType = e.ListChangedType;
			switch (changeType)
			{
				case ListChangedType.ItemMoved:
					FlexTableColumnDefinitionCollection flexTableDefinitionCollection = FlexTable.GetSelectedFields();
					flexTableDefinitionCollection.Move(e.OldIndex, e.NewIndex);

					FlexTable.SetSelectedFields(flexTableDefinitionCollection);
					FlexTableDefinitionEventChannel.NotifyFlexTableDefinitionChanged(FlexTable);
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Rebuilds every column from the flex table's selected fields. The label, width and
		/// sparkline settings of the previous columns are captured first, keyed by field name, so
		/// that user customisations survive the rebuild.
		/// </summary>
		protected void InitializeColumnDefinitions()
		{
			// Remember the headings from the previous column definitions.
			IDictionary headings = new Hashtable(this.ColumnDefinitions.Count);
			IDictionary widths = new Hashtable(this.ColumnDefinitions.Count);
			IDictionary sparklines = new Hashtable(this.ColumnDefinitions.Count);

			for (int i = 0; i < this.ColumnDefinitions.Count; i++)
			{
				ColumnDefinition columndefinition = (ColumnDefinition)this.ColumnDefinitions[i];
				headings[columndefinition.FieldDefinition.Name] = columndefinition.Label;
				widths[columndefinition.FieldDefinition.Name] = columndefinition.WidthInCharacters;
				sparklines[columndefinition.FieldDefinition.Name] = columndefinition.SparklineSettings;
			}

			// The old values have already been copied out, so clearing here loses nothing that is
			// restored below.
			this.ColumnDefinitions.Clear();

			FlexTableColumnDefinitionCollection flexColumnDefinitionCollection = FlexTable.GetSelectedFields();
			for (int i = 0; i < flexColumnDefinitionCollection.Count; i++)
			{
				FlexTableColumnDefinition flexColumn = flexColumnDefinitionCollection[i];
				IFieldDefinition domainFD = null;
				// A flex column is matched to the inner model's column by field name; a field the
				// inner model does not expose falls back to a new DomainFieldDefinition with an
				// empty default value.
				ColumnDefinition selectedColumn = (ColumnDefinition)ColumnDefinitionsDictionary[flexColumn.Field.Name];

				if (selectedColumn != null)
				{
					domainFD = selectedColumn.FieldDefinition;
				}
				else
				{
					// Default for not found columns is fairly undetermined, but at least we couldn't 
					// find it, so it's read-only.
					domainFD = new DomainFieldDefinition((IElementEditorModel)this.TableEditorModel, flexColumn.Field, flexColumn.Field.Name, string.Empty);
					TraceLibrary.WriteLine(HmTraceLevel.Debug, "ColumnDefinition not found in TableEditorModel (" + flexColumn.Label + ") (" + flexColumn.Field.Name + ")");
				}
				
				ColumnDefinition colDef = NewColumnDefnition(domainFD, flexColumn);
				this.ColumnDefinitions.Add(colDef);
				
				// Restoring the previous values overrides the ones just taken from the flex
				// column. Because the FlexTableUIColumnDefinition setters write through, the flex
				// column definition receives them as well.
				if (headings.Contains(colDef.FieldDefinition.Name))
				{
					colDef.Label = (string)headings[colDef.FieldDefinition.Name];
					colDef.WidthInCharacters = (int)widths[colDef.FieldDefinition.Name];
					colDef.SparklineSettings = (SparklineSettings)sparklines[colDef.FieldDefinition.Name];
				}
			}
		}

		/// <summary>
		/// A factory hook; the multi-element subclass overrides it to return a column type that
		/// hides values for unsupported elements.
		/// </summary>
		protected virtual ColumnDefinition NewColumnDefnition(IFieldDefinition fd, FlexTableColumnDefinition selectedColumn)
		{
			return new FlexTableUIColumnDefinition(fd, selectedColumn);
		}

		private void HandleScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
			// Only a change of the current scenario or of the time step resets all items; every
			// other scenario change is ignored.
			switch(e.ScenarioChangeType)
			{
				case ScenarioChangeType.SetCurrent:
				case ScenarioChangeType.TimeStepChanged:
					this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
					break;
			}
		}

		/// <summary>
		/// Reads the persisted sort and filter arrays and maps each stored field id to a current
		/// column; ids with no matching column are dropped, so the restored contexts can be shorter
		/// than what was saved.
		/// </summary>
		private void InitializePersistentSortFilterContexts()
		{
			HmIDCollection flexSortFields;
			SortOrder[] flexSortOrders;
			FlexTable.GetSortContexts(out flexSortFields, out flexSortOrders);
            					
			ArrayList sortContextList = new ArrayList(flexSortFields.Count);

			// Handle scenario filter criteria
			HmIDCollection flexFilterFields;
			ComparisonOperator[] flexCompareOps;
			string[] flexFilterValues;
			string[] flexFilterValueUnits;
			bool boolIsQueryBased;
			string strSQLString;

			FlexTable.GetFilterContexts(out flexFilterFields, out flexCompareOps, out flexFilterValues, out flexFilterValueUnits, out boolIsQueryBased, out strSQLString);
            
			ArrayList filterContextList = new ArrayList(flexFilterFields.Count);
			
			for (int i=0; i < flexSortFields.Count; i++)
			{
				ColumnDefinition sortCol = (ColumnDefinition)this.FieldIdToColumnDefinitionDictionary[ flexSortFields[i] ];
				if (sortCol != null)
				{
					sortContextList.Add(new TableEditorSortContext(sortCol, flexSortOrders[i]));
				}
			}

			TableEditorSortContext[] sortContexts = new TableEditorSortContext[sortContextList.Count];
			sortContextList.CopyTo(sortContexts);

			for (int i=0; i < flexFilterFields.Count; i++)
			{
				ColumnDefinition filterColumn = (ColumnDefinition)this.FieldIdToColumnDefinitionDictionary[ flexFilterFields[i] ];
				if (filterColumn != null)
				{
					// The same SQL string from the flex table is passed to every restored filter
					// context.
					TableEditorFilterContext filterContext = new TableEditorFilterContext(filterColumn, flexCompareOps[i], flexFilterValues[i], strSQLString);
					
					// Units are restored only for Real columns, mirroring Commit, which stores an
					// empty unit string for fields that are not unitized.
					if(filterColumn.FieldDataType == FieldDataType.Real)
					{
						filterContext.ValueUnit = Unit.FromSerializedString(flexFilterValueUnits[i]);
					}
					filterContextList.Add(filterContext);
				}
			}

			TableEditorFilterContext[] filterContexts				= new TableEditorFilterContext[filterContextList.Count];

			filterContextList.CopyTo(filterContexts);

			this.SortContext		= sortContexts;
			this.FilterContext		= filterContexts;
		}
		private void HandleFlexTableDefinitionChanged(object sender, FlexTableDefinitionEventArgs e)
		{
			InitializeColumnDefinitions();
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
		}
		/// <summary>
		/// Collects the element id of every row in current model order, one ElementIdAt call per
		/// row.
		/// </summary>
		private HmIDCollection GetFlexTableElementIDs()
		{
			HmIDCollection ids = new HmIDCollection(this.Count);
			for (int i = 0; i < this.Count; i++)
			{
				ids.Add(this.ElementIdAt(i));
			}
			return ids;
		}
		#endregion

		#region Properties
		protected ScenarioEventChannel ScenarioEventChannel
		{
			get { return this.scenarioEventChannel; }
		}
		protected FlexTableDefinitionEventChannel FlexTableDefinitionEventChannel
		{
			get { return this.flexTableDefinitionEventChannel;}
		}		
		protected FlexTableManagerElement FlexTable
		{
			get { return this.flexTable;}
		}
		protected HmIDCollection ElementIds
		{
			// Builds a new list on every read, which costs one pass over all rows; callers that
			// loop should read it once.
			get { hmidCollection = GetFlexTableElementIDs(); return this.hmidCollection;}
		}
		#endregion
	}
	#endregion
}
