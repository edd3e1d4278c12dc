/*
 * Drives a two-list column picker for a flex table: a table-type list held in a DataTable, plus an
 * available-fields list and a selected-fields list, each held by its own editor model over its own
 * column-picker element manager. The constructor builds the table-type rows first, then both
 * managers and editor models, and only then sets SelectedTableType, whose setter re-initializes
 * both field lists. Add, AddAll, Remove and RemoveAll move rows between the two editor models by
 * copying into the target list before removing from the source. Commit writes the chosen type and
 * the selected fields, in selected-list order, back to the flex table element and notifies the
 * definition event channel.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Data;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Library;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.Framework.Application
{
	/// <summary>
	/// The control model for the FlexTableColumnPicker form and usercontrol.
	/// </summary>
	public class FlexTableColumnPickerControlModel : SyrofenUserControlModel
	{
		
		public FlexTableColumnPickerControlModel(string astringName, IApplicationModel amodel, FlexTableManagerElement aflexTableManagerElement, FlexTableDefinitionEventChannel aflexTableDefinitionEventChannel, bool addingFlexTable) : base(astringName, amodel)
		{
			m_flexTableManagerElement = aflexTableManagerElement;
			this.flexTableDefinitionEventChannel = aflexTableDefinitionEventChannel;
			m_boolAddingFlexTable = addingFlexTable;
			
			// Runs before the managers and editor models exist, so it may only use the flex table
			// element and the current project; its return value is held back and applied at the
			// end of the constructor.
			int tableTypeDomainElementTypeID = InitializeTableTypesTable();
            
			// Both managers start from the fields of the element's stored table type; the later
			// SelectedTableType assignment re-initializes the field lists through the editor
			// models.
			m_flexTableDisplayColumnPickerElementManager = new FlexTableColumnPickerElementManager(FlexTableElement.GetAvailableFields(FlexTableElement.GetTableType()));
			m_flexTableSelectColumnPickerElementManager = new FlexTableColumnPickerElementManager(FlexTableElement.GetAvailableFields(FlexTableElement.GetTableType()));
            m_flexTableSelectColumnPickerElementManager.IsSelectedFields = true;

			// Created through virtual factory methods so a subclass can supply its own editor
			// model types; each one receives this control model and the event channel.
			m_FlexTableAvailableColumnPickerEditorModel = NewFlexTableAvailableColumnPickerEditorModel(
				m_flexTableDisplayColumnPickerElementManager, aflexTableManagerElement);
            m_flexTableSelectedColumnPickerEditorModel = NewFlexTableSelectedColumnPickerEditorModel(
                m_flexTableSelectColumnPickerElementManager, aflexTableManagerElement);

			// Must come last, because the setter calls RefreshColumnTables, which uses both editor
			// models. The setter skips the refresh when the value equals the backing field, which
			// starts at 0. A returned 0 therefore leaves the field lists as built above, while -1
			// (no default found) still triggers a refresh.
			SelectedTableType = tableTypeDomainElementTypeID;
			
			return;
		}
  
		public FlexTableAvailableColumnPickerEditorModel FlexTableAvailableColumnPickerEditorModel
		{
			get
			{
				return m_FlexTableAvailableColumnPickerEditorModel;
			}
			set
			{
				m_FlexTableAvailableColumnPickerEditorModel = value;
			}
		}

        public FlexTableSelectedColumnPickerEditorModel FlexTableSelectedColumnPickerEditorModel
		{
			get
			{
                return m_flexTableSelectedColumnPickerEditorModel;
			}
			set
			{
                m_flexTableSelectedColumnPickerEditorModel = value;
			}
		}

		/// <summary>
		/// The domain specific element type of the Flex Table being created or revised.
		/// </summary>
		public int SelectedTableType
		{
			get
			{ 
				return selectedTableType; 
			}
			set
			{
				// Re-selecting the current type returns early, so it does not re-initialize both
				// field lists.
				if ( selectedTableType == value )
				{
					return;
				}
				selectedTableType = value;
				RefreshColumnTables(m_boolAddingFlexTable);
			}
		}

		public IApplicationModel AppModel
		{
			get
			{
				return this.ApplicationModel;
			}
		}

		public string DisplayFieldName
		{
			get
			{
				return "FieldName";
			}
		}

		public string ValueFieldName
		{
			get
			{
				return "ValueFieldName";
			}
		}

		public string OrderIndexFieldName
		{
			get
			{
				return "OrderIndexFieldName";
			}
		}

		/// <summary>
		/// Returns the DefaultView of the table-type DataTable, which InitializeTableTypesTable
		/// sorts by the order-index column. A DataView implements IList, so it can be bound
		/// directly as a list of rows with the DisplayFieldName, ValueFieldName and
		/// OrderIndexFieldName columns.
		/// </summary>
		public IList TableTypes
		{
			get
			{
				return TableTypesTable.DefaultView;
			}
		}

        public bool IsPipeNodeFlexTable
        {
            get
            {
                return FlexTableElement.IsPipeNodeFlexTable;
            }
        }

        public bool IsNodeConnectedPipeFlexTable
        {
            get
            {
                return FlexTableElement.IsNodeConnectedPipeFlexTable;
            }
        }

        /// <summary>
        /// Reads and writes the user option directly, so the choice is shared through the
        /// application's user options rather than held in this model; FilterAvailableFields reads
        /// it to pick the selected list's field set.
        /// </summary>
        public bool FilterFieldsByActiveSolver
        {
            get
            {
                return DomainApplicationModel.UserOptions.FilterFieldsByActiveSolver;
            }

            set
            {
                DomainApplicationModel.UserOptions.FilterFieldsByActiveSolver = value;
            }
        }

        /// <summary>
        /// Asks FlexTableLibrary whether the current project's domain data set allows field
        /// filtering. The project is cast with 'as', so a current project that is not an
        /// IDomainProject ends in a NullReferenceException at the DomainDataSet access.
        /// </summary>
        public virtual bool SupportsFieldFiltering()
        {
            return FlexTableLibrary.SupportsFieldFiltering((DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet);
        }

		/// <summary>
		/// Disposes both editor models and clears their references before base disposal; the two
		/// picker element managers and the table-type DataTable are not disposed here.
		/// </summary>
		public override void Dispose()
		{
			if ( this.m_FlexTableAvailableColumnPickerEditorModel != null )
			{
				this.m_FlexTableAvailableColumnPickerEditorModel.Dispose();
			}
            if ( this.m_flexTableSelectedColumnPickerEditorModel != null )
            {
                this.m_flexTableSelectedColumnPickerEditorModel.Dispose();
            }
			this.m_FlexTableAvailableColumnPickerEditorModel = null;
            this.m_flexTableSelectedColumnPickerEditorModel = null;
			base.Dispose();
		}

		/// <summary>
		/// The element's table type is set first. Then each selected picker element's
		/// ElementPosition is used as an index into the full available-field collection of
		/// SelectedTableType, so the new column list follows the selected list's order. For
		/// example, selected entries with positions 4 and 0 yield the columns [fields[4],
		/// fields[0]]. Always returns 1.
		/// </summary>
		public virtual int Commit()
		{
            FlexTableElement.SetTableType(SelectedTableType);
			FlexTableColumnDefinitionCollection aflextablecolumndefinitioncollection = new FlexTableColumnDefinitionCollection(FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager.Count);
			FlexTableColumnDefinitionCollection allColumnDefinitions = FlexTableElement.GetAvailableFields(SelectedTableType);

			int i = 0;
			FlexTableColumnPickerElement t = null;
			for ( i = 0; i < FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager.Count; i++ )
			{
				t = (FlexTableColumnPickerElement) FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager.ElementAt(i);
				// ElementPosition must be a valid index into the unfiltered field collection for
				// SelectedTableType.
				aflextablecolumndefinitioncollection.Add(allColumnDefinitions[t.ElementPosition]);
			}
			FlexTableElement.SetSelectedFields(aflextablecolumndefinitioncollection);

			this.FlexTableDefinitionEventChannel.NotifyFlexTableDefinitionChanged(FlexTableElement);

			// Note "currentproject" actually is a domain project
			DomainProjectBase objDomainProject = DomainApplicationModel.ProjectManager.CurrentProject as DomainProjectBase;
			ElementListManagerElementCollection openelements = objDomainProject.FlexTableManager.Elements();
			// Linear search by ID that stops at the first match; if the element is not among the
			// project's flex table manager elements, the project is not marked dirty.
			for (i = 0; i < openelements.Count;  i++)
			{
				if (openelements[i].ID == FlexTableElement.ID)
				{
                    objDomainProject.MakeDirty();
					break;
				}
			}

			return 1;
		}

		/// <summary>
		/// Moves the rows at the given available-list positions into the selected list. The copy
		/// must come first: AddNewRange reads those positions from the available manager, and
		/// removing them first would shift or drop the rows being read. The same positions are then
		/// boxed into an IList, the form RemoveIndices takes.
		/// </summary>
		public virtual void Add(int[] positions)
		{
			FlexTableSelectedColumnPickerEditorModel.AddNewRange(positions, m_FlexTableAvailableColumnPickerEditorModel.FlexTableColumnPickerElementManager, true);

			// remove the positions from the available table
			// convert to indices list
			IList indices = new ArrayList();
			for (int ai = 0; ai < positions.Length; ai++)
			{
				indices.Add(positions[ai]);
			}
			FlexTableAvailableColumnPickerEditorModel.RemoveIndices(indices);
			return;
		}
		/// <summary>
		/// Moves every available row into the selected list. Before copying, the selected manager's
		/// field collection is reset to the full available fields of SelectedTableType, replacing
		/// any solver-filtered set. Both index lists cover 0..Count-1 of the available manager;
		/// with three available rows, both hold 0, 1, 2. Afterwards the selected list's current row
		/// is moved to the top.
		/// </summary>
		public virtual void AddAll()
		{
			IList indices = new ArrayList();
            
			FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager.FlexTableColumnDefinitionCollection = FlexTableElement.GetAvailableFields(SelectedTableType);
			int[] tidxs = new int[FlexTableAvailableColumnPickerEditorModel.FlexTableColumnPickerElementManager.Count];
			for (int i = 0; i < FlexTableAvailableColumnPickerEditorModel.FlexTableColumnPickerElementManager.Count; i++)
			{
				tidxs[i] = i;
				indices.Add(i);
			}

			FlexTableSelectedColumnPickerEditorModel.AddNewRange(tidxs, m_FlexTableAvailableColumnPickerEditorModel.FlexTableColumnPickerElementManager, true);
			FlexTableAvailableColumnPickerEditorModel.RemoveIndices(indices);

            FlexTableSelectedColumnPickerEditorModel.Position = 0;  
        }
		/// <summary>
		/// Mirror of Add: copies the rows at the given selected-list positions back into the
		/// available list, then removes them from the selected list, in that order for the same
		/// reason.
		/// </summary>
		public virtual void Remove(int[] positions)
		{
			FlexTableAvailableColumnPickerEditorModel.AddNewRange(positions, m_flexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager, true);
						
			// convert to indices list
			IList indices = new ArrayList();
			for (int ai = 0; ai < positions.Length; ai++)
			{
				indices.Add(positions[ai]);
			}
			FlexTableSelectedColumnPickerEditorModel.RemoveIndices(indices);
			return;
		}
		/// <summary>
		/// Moves every selected row back to the available list. Unlike Remove, it then re-sorts the
		/// available list, so the returned rows take their sorted place rather than the order
		/// AddNewRange gave them, and it moves the available list's current row to the top.
		/// </summary>
		public virtual void RemoveAll()
		{
            int[] remove = new int[FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager.Count];
			int i;
            for (i = 0; i < FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager.Count; i++)
			{
				remove[i] = i;
			}
            FlexTableAvailableColumnPickerEditorModel.AddNewRange(remove, m_flexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager, true);

            IList indices = new ArrayList();
            for (int j = 0; j < FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager.Count; j++)
            {
                indices.Add(j);
            }
            FlexTableSelectedColumnPickerEditorModel.RemoveIndices(indices);

            FlexTableAvailableColumnPickerEditorModel.Sort();
			FlexTableAvailableColumnPickerEditorModel.Position = 0;
			return;
		}

		public virtual void ResetRowPosition()
		{
			FlexTableAvailableColumnPickerEditorModel.Position = 0;
            FlexTableSelectedColumnPickerEditorModel.Position = 0;
		}

		/// <summary>
		/// When the project's data set does not support field filtering, filtering is switched off
		/// on both managers and nothing else changes. Otherwise, the selected manager's field
		/// collection is switched to its solver-specific or full field set according to the user
		/// option. The available editor model then filters itself, given the data set, the support
		/// flag, the option and the selected manager.
		/// </summary>
		public void FilterAvailableFields(bool addingFlexTable)
		{
			if ( !SupportsFieldFiltering() )
			{
				FlexTableAvailableColumnPickerEditorModel.FlexTableColumnPickerElementManager.IsFiltered = false;
				FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager.IsFiltered = false;
			}
			else
			{
				IDomainDataSet ds = ( DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject ).DomainDataSet;
				// Computed from the library directly rather than through the virtual
				// SupportsFieldFiltering(), so a subclass override of that method only affects the
				// branch test above.
				bool supportsfieldfiltering = FlexTableLibrary.SupportsFieldFiltering( ds );

                if (FilterFieldsByActiveSolver)
                {
                    FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager.FlexTableColumnDefinitionCollection = FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager.SolverAvailableFields;
                }
                else
                {
                    FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager.FlexTableColumnDefinitionCollection = FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager.AllAvailableFields;
                }
                FlexTableAvailableColumnPickerEditorModel.FilterAvailableFields(addingFlexTable, ds, supportsfieldfiltering, FilterFieldsByActiveSolver, FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager);
            }
		}

		protected virtual FlexTableAvailableColumnPickerEditorModel NewFlexTableAvailableColumnPickerEditorModel(
			FlexTableColumnPickerElementManager pickerManager, FlexTableManagerElement flexTableElement)
		{
			return new FlexTableAvailableColumnPickerEditorModel(
				pickerManager, flexTableElement, this, FlexTableDefinitionEventChannel);
		}

        protected virtual FlexTableSelectedColumnPickerEditorModel NewFlexTableSelectedColumnPickerEditorModel(FlexTableColumnPickerElementManager pickerManager, FlexTableManagerElement flexTableElement)
		{
            return new FlexTableSelectedColumnPickerEditorModel(
				pickerManager, flexTableElement, this, FlexTableDefinitionEventChannel);
		}

		/// <summary>
		/// Builds the table-type DataTable and returns the type to preselect. A normal table lists
		/// every leaf type. A pipe-node table lists point leaf types that pass
		/// SupportsPipeNodeTable. A node-connected pipe table lists polyline types, leaf or not,
		/// that pass SupportsNodeConnectedPipeTable. For pipe-node and node-connected tables the
		/// return value is the chosen default, or -1 when none was chosen; for other tables it is
		/// the element's stored type.
		/// </summary>
		protected virtual int InitializeTableTypesTable()
		{
			int selectedTableTypeElementType = -1;

			TableTypesTable = new DataTable();
			// An invariant locale keeps string comparison and sorting on this table independent of
			// the user's culture.
			TableTypesTable.Locale = CultureInfo.InvariantCulture;
			{
				DataColumn c1 = new DataColumn(DisplayFieldName, typeof(string));
				DataColumn c2 = new DataColumn(ValueFieldName, typeof(int));
				DataColumn c3 = new DataColumn(OrderIndexFieldName, typeof(int));
				TableTypesTable.Columns.AddRange( new DataColumn[]{ c1, c2, c3 } );
				// Load mode stays on until EndLoadData, after all rows have been added.
				TableTypesTable.BeginLoadData();
			}

			int index;
			DomainElementTypeCollection types = FlexTableElement.GetDomainElementTypes(true);
			IDomainDataSetType ddst = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainDataSetType();
			for (int i = 0; i < types.Count; i++ )
			{
				IDomainElementType type = types[i];
				if (type.SubElementTypes().Count == 0)
				{
					// Don't add elements with subelements to 'what is this table for popup', the table isn't for them, they need
					// to be urilized within those subelements.
					
					if (!this.IsPipeNodeFlexTable && !this.IsNodeConnectedPipeFlexTable)
					{
						// add all types of objects to the table (normal behavior)
						index = DomainElementTypeLibrary.GetOrderIndex(ddst, type.Id);
						// Each row holds the localized type name, the type id and its order index,
						// matching the three columns created above.
						TableTypesTable.Rows.Add( new object[]{ TextManager.Current[ StandardDomainElementTypeName.GetStandardDomainElementTypeName( type.Id ) ], type.Id, index } );
					}
					else if (!this.IsNodeConnectedPipeFlexTable && (type.DomainElementShapeType() == DomainElementShapeType.Point))
					{
						// only add objects that support node-linked tables
						if (this.SupportsPipeNodeTable(type.Id))
						{
							index = DomainElementTypeLibrary.GetOrderIndex(ddst, type.Id);
							TableTypesTable.Rows.Add( new object[]{ TextManager.Current[ StandardDomainElementTypeName.GetStandardDomainElementTypeName( type.Id ) ], type.Id, index } );
							// Pipe-node tables take the first qualifying type as the default,
							// whether adding or editing.
							if (selectedTableTypeElementType == -1)
							{
								// Set the first element added as the default -- if we are in a state where we don't 
								// have a pre-existing table type for the table being changed.
								selectedTableTypeElementType = type.Id;
							}
						}
					}
                    else if (IsNodeConnectedPipeFlexTable && (type.DomainElementShapeType() == DomainElementShapeType.Polyline))
                    {
						// only add objects that support network-partition-pipe tables
						if (this.SupportsNodeConnectedPipeTable(type.Id))
						{
							index = DomainElementTypeLibrary.GetOrderIndex(ddst, type.Id);
							TableTypesTable.Rows.Add( new object[]{ TextManager.Current[ StandardDomainElementTypeName.GetStandardDomainElementTypeName( type.Id ) ], type.Id, index } );
							// Only when adding; when editing, the default comes from the element's
							// existing type after the loop.
							if (this.AddingFlextable && (selectedTableTypeElementType == -1) )
							{
								// Set the first element added as the default -- if we are in a state where we don't 
								// have a pre-existing table type for the table being changed.
								selectedTableTypeElementType = type.Id;
							}
						}
					}
        
                }
				else
				{
 					// it's a lower-level element: pipe element with subelements like a fitting element, if we are doing a 
					// network-partition-pipe they are valid table types.
					// Additional code at other case ".NodeConnectedPipe" will add Hydraulic Element type; whose
					// subelements are Hydraulic Element and Partition 
                    if (IsNodeConnectedPipeFlexTable && (type.DomainElementShapeType() == DomainElementShapeType.Polyline))
					{
						// only add objects that support network-partition-pipe tables
						if (this.SupportsNodeConnectedPipeTable(type.Id))
						{
							index = DomainElementTypeLibrary.GetOrderIndex(ddst, type.Id);
							TableTypesTable.Rows.Add( new object[]{ TextManager.Current[ StandardDomainElementTypeName.GetStandardDomainElementTypeName( type.Id ) ], type.Id, index } );
							if (this.AddingFlextable && (selectedTableTypeElementType == -1) )
							{
								// Set the first element added as the default -- if we are in a state where we don't 
								// have a pre-existing table type for the table being changed.
								selectedTableTypeElementType = type.Id;
							}
						}
					}
				}
			}
			if ((!this.AddingFlextable) && this.IsNodeConnectedPipeFlexTable)
			{
				// If we are doing an edit and we're doing a network-partition-pipe table
				// set the default type to our existing one right away.  Can't use the general "no default found yet"
				// test in the general 'element types loop' 'cuz there can be multiple element types per table (Hydraulic Element and Partition) 
				// and that test would fail subsequant additions of table types as potential "because we already have one"
				// (tho' we could change the test to ignore additions of 'other' supported types)
				int ideid = FlexTableElement.GetTableType();
				// If the stored type is not one of the supported node-connected types, the default
				// stays -1, because the loop only picks a default when adding.
				if ( this.SupportsNodeConnectedPipeTable(ideid) )
				{
					selectedTableTypeElementType = ideid;
				}
			}

            // Add the multi elements flex table type if applicable.
            if ( FlexTableElement.IsMultiElementsNodeFlexTable )
            {
                index = -1; // Make this as the first item in the list.
                TableTypesTable.Rows.Add( 
                    new object[]{ TextManager.Current[ "FlexTableColumnPickerControlModel.MultiElementsFlexTable.ComboBox.Text" ], -2, index } );
            }
			TableTypesTable.EndLoadData();
			TableTypesTable.AcceptChanges();
			// Sorting on the order index puts the multi-elements row (index -1) first; for
			// example, rows with indices 3, 1 and -1 show as -1, 1, 3.
			TableTypesTable.DefaultView.Sort = OrderIndexFieldName;
            if ( IsPipeNodeFlexTable || IsNodeConnectedPipeFlexTable )
            {
                return selectedTableTypeElementType;
            }
            else
            {
                return FlexTableElement.GetTableType();  
            }
		}

		/// <summary>
		/// Rejects exactly the five listed types and accepts every other type; it is reached only
		/// for point leaf types in the loop above, and it is virtual so a subclass can change the
		/// set.
		/// </summary>
		protected virtual bool SupportsPipeNodeTable(int elementTypeID)
		{
			switch((DomainElementType)elementTypeID)
			{
                case DomainElementType.IdahoHydrantElementManager:
                case DomainElementType.IdahoJunctionElementManager:
                case DomainElementType.PressurePipeElementManager:
				case DomainElementType.IdahoReservoirElementManager:
				case DomainElementType.IdahoTankElementManager:
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// Accepts only the six listed types; used both in the type loop and to validate the
		/// existing type when editing.
		/// </summary>
		protected virtual bool SupportsNodeConnectedPipeTable(int elementTypeID)
		{
			switch((DomainElementType)elementTypeID)
			{
				case DomainElementType.ConduitElementManager:
				case DomainElementType.Partition:
				case DomainElementType.PressurePipeElementManager:
				case DomainElementType.BaseValveElementManager:
				case DomainElementType.FittingElement:
                case DomainElementType.HydraulicElement:
					return true;
				default:
					return false;
			}
		}

		protected DataTable TableTypesTable
		{
			set
			{
				m_tableTypes = value;
			}
			get
			{
				return m_tableTypes;
			}
		}

		protected FlexTableDefinitionEventChannel FlexTableDefinitionEventChannel
		{
			get
			{
				return this.flexTableDefinitionEventChannel;
			}
		}

		protected FlexTableManagerElement FlexTableElement
		{
			get
			{ 
				return m_flexTableManagerElement; 
			}
		}

        protected bool AddingFlextable
        {
            get
            {
                return m_boolAddingFlexTable;
            }
        }

		#region Private methods

		/// <summary>
		/// Re-initializes the available list before the selected list, each with the adding flag,
		/// the field-filtering support and the current data set; called only from the
		/// SelectedTableType setter.
		/// </summary>
		private void RefreshColumnTables(bool addingFlexTable)
		{
            IDomainDataSet ds = ( DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject ).DomainDataSet;
			bool supportsFieldFiltering = SupportsFieldFiltering();

            FlexTableAvailableColumnPickerEditorModel.InitializeFieldList(addingFlexTable, supportsFieldFiltering, ds);
            FlexTableSelectedColumnPickerEditorModel.InitializeFieldList(addingFlexTable, supportsFieldFiltering, ds);
        }

		#endregion

		#region Fields

		/// <summary>
		/// Starts at 0, the value the SelectedTableType setter compares against on the first
		/// assignment.
		/// </summary>
		private int selectedTableType;
		private FlexTableManagerElement m_flexTableManagerElement;
		/// <summary>
		/// Backs the available-fields editor model.
		/// </summary>
		private FlexTableColumnPickerElementManager m_flexTableDisplayColumnPickerElementManager;
        /// <summary>
        /// Backs the selected-fields editor model.
        /// </summary>
        private FlexTableColumnPickerElementManager m_flexTableSelectColumnPickerElementManager;
		private FlexTableDefinitionEventChannel flexTableDefinitionEventChannel;
		private bool m_boolAddingFlexTable;

		private DataTable m_tableTypes;

		private const string FieldColumnName = "Field";

		private FlexTableAvailableColumnPickerEditorModel m_FlexTableAvailableColumnPickerEditorModel;
		private FlexTableSelectedColumnPickerEditorModel m_flexTableSelectedColumnPickerEditorModel;

		#endregion
	}			
}
