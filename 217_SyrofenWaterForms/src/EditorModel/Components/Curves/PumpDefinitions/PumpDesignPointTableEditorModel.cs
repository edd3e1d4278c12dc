/*
 * Drives a fixed four-row, two-column table of pump design points: rows for shutoff, design, max
 * operating and max extended, with columns for flow and head. Which cells can be edited depends on
 * the pump definition type given at construction, through the read-only delegates attached to each
 * field. Edits call Refresh, which raises targeted ItemsModified notifications for the rows whose
 * state depends on that type. An edit on the last row commits at once, and the IsCommitting flag
 * holds back the base class's per-item notifications during any commit.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	/// <summary>
	/// Table editor model for the design points of a pump definition.
	/// </summary>
	public class PumpDesignPointTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel
	{
		#region Constructors

		public PumpDesignPointTableEditorModel(IObjectListManager amanager, NumericPresentationManager anpm, PumpDefinitionTypeEnum pumpDefinitionType)
			: base("PumpDesignPointTableEditorModel", amanager, anpm)
		{
            // InitializeColumnDefinitions indexes FieldDefinitions[0] and [1], so both field
            // definitions must already exist at this point; the pump type is assigned afterwards,
            // so neither initializer may read PumpDefinitionType.
            InitializeRowLabels();
			InitializeColumnDefinitions();
			m_typePumpDefinition = pumpDefinitionType;
		}

		#endregion
		
		#region ITable Members
		/// <summary>
		/// On this editor row reordering is not supported since there are a fixed number of rows in the Operating Range table.
		/// </summary>
		public bool SupportsRowReordering
		{
			get { return false; }
		}

		/// <summary>
		/// On this editor column reordering is not supported since there are only two columns in the table.
		/// </summary>
		public bool SupportsColumnReordering
		{
			get { return false; }
		}

		/// <summary>
		/// On this editor sorting is not supported since there are a fixed number of rows in the Operating Range table.
		/// </summary>
		public bool SupportsSorting
		{
			get { return false; }
		}

		/// <summary>
		/// On this editor the Column interface is implemented.
		/// </summary>
		public IList ColumnDefinitions
		{
			get { return m_listColumnDefinitions; }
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

		public int RowHeaderColumnWidthInCharacters
		{
			// The row header is 20 characters wide, against 15 for each data column.
			get { return 20; }
		}

		#endregion

		#region ICommitModel Members

		public override int Commit()
		{
			// While this flag is set, NotifyModifiedItemsChanged returns without notifying, so a
			// commit raises no per-item change events from the base class.
			IsCommitting = true;
			int retVal = base.Commit ();
			IsCommitting = false;

			return retVal;
		}
		#endregion

		#region Public Methods

		public void Refresh()
		{
			// Re-entrancy guard: OnItemsChanged can lead back into an edit and then into Refresh
			// again, and this flag stops that nested call.
			if (!m_boolRefreshing)
			{
                // Rows 0 and 2 are the ones GetFlowReadOnly and GetHeadReadOnly lock for this
                // type, so only they are reported as modified.
                if (PumpDefinitionType == PumpDefinitionTypeEnum.DesignPointType)
                {
                    m_boolRefreshing = true;

                    IList positionsList = new ArrayList(2);;
                    positionsList.Add(0);
                    positionsList.Add(2);

                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, positionsList));

                    m_boolRefreshing = false;

                    return;
                }

                // Rows 0 and 3 are reported here, matching the rows locked for the standard
                // extended type.
                if (PumpDefinitionType == PumpDefinitionTypeEnum.StandardExtendedType)
                {
                    m_boolRefreshing = true;

                    IList positionsList = new ArrayList(2); ;
                    positionsList.Add(0);
                    positionsList.Add(3);
                    
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, positionsList));

                    m_boolRefreshing = false;

                    return;
                }

				// For any other type, such as custom extended, only the last row is reported, and
				// only when it is the current position; with Count 4 that is row 3.
				if (Position == Count-1)
				{
					m_boolRefreshing = true;
					
					IList positionsList = new ArrayList(1);;
					positionsList.Add(Count-1);

					OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, positionsList));
					
					m_boolRefreshing = false;
				}
			}
		}

		public string GetRowLabelAt(int aindex)
		{
			// RowLabels is a Hashtable, so an index with no entry returns null rather than
			// throwing.
			return (string)RowLabels[aindex];
		}

		#endregion

		#region Protected Methods

		protected override void InitializeFieldDefinitions()
		{
			// Field 0: Flow
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ElementManager.SupportedFields()[0], ElementManager.SupportedFields()[0].Name));
			((FieldDefinitionBase)FieldDefinitions[(FieldDefinitions.Count-1)]).ReadOnlyDelegate = new ReadOnlyDelegate(GetFlowReadOnly);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ValueSet += new EventHandler(HandleFlowValueSet);

			// Field 1: Head
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ElementManager.SupportedFields()[1], ElementManager.SupportedFields()[1].Name));
			((FieldDefinitionBase)FieldDefinitions[(FieldDefinitions.Count-1)]).ReadOnlyDelegate = new ReadOnlyDelegate(GetHeadReadOnly);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ValueSet += new EventHandler(HandleDepthValueSet);

		}

		protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
		{
			base.HandleValueSet(afielddefinitionbase);
			Refresh();
		}

		protected override void NotifyModifiedItemsChanged(int aiPosition)
		{
			if (IsCommitting)
			{
				// Don't notify items changed for modified items when we are committing
				return;
			}

			base.NotifyModifiedItemsChanged(aiPosition);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Row 0 flow is read-only for every type. Design point type also locks row 2, and standard
		/// extended locks row 3. For example, standard extended row 2 flow falls through to false
		/// and stays editable.
		/// </summary>
		private bool GetFlowReadOnly(IFieldDefinition afd, int aintIndex)
		{
			if (aintIndex == 0)
			{
				return true;
			}
			switch(PumpDefinitionType)
			{
                case PumpDefinitionTypeEnum.DesignPointType:
				{
					if (aintIndex == 2)
					{
						return true;
					}
					break;
				}
				case PumpDefinitionTypeEnum.StandardExtendedType:
				{
					if (aintIndex == 3)
					{
						return true;
					}
					break;
				}
                case PumpDefinitionTypeEnum.CustomExtendedType:
				{
					// Read Write
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Unlike flow, row 0 head is editable for the standard and custom extended types. Design
		/// point locks rows 0 and 2, and both extended types lock row 3.
		/// </summary>
		private bool GetHeadReadOnly(IFieldDefinition afd, int aintIndex)
		{
			switch(PumpDefinitionType)
			{
                case PumpDefinitionTypeEnum.DesignPointType:
				{
					if ((aintIndex == 0) || (aintIndex == 2))
					{
						return true;
					}
					break;
				}
				case PumpDefinitionTypeEnum.StandardExtendedType:
				{
					if (aintIndex == 3)
					{
						return true;
					}
					break;
				}
                case PumpDefinitionTypeEnum.CustomExtendedType:
				{
					if (aintIndex == 3)
					{
						return true;
					}
					return false;
				}
			}
			return false;
		}

        private void InitializeRowLabels()
        {
            // The row keys are integer indexes 0 to 3, matching the positions used by Refresh and
            // the read-only delegates.
            RowLabels[0] = TextManager.Current["ShutoffRowLabel"];
            RowLabels[1] = TextManager.Current["DesignRowLabel"];
            RowLabels[2] = TextManager.Current["MaxOperatingRowLabel"];
            RowLabels[3] = TextManager.Current["MaxExtendedRowLabel"];
        }

        private void InitializeColumnDefinitions()
        {
			// There are two columns, flow then head, each 15 characters wide.
			m_listColumnDefinitions = new ArrayList(2);
			ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[0], 15));
			ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[1], 15));
        }

		#endregion

		#region Properties

        private IDictionary RowLabels
        {
            get { return m_dictionaryRowLabels; }
        }

		private PumpDefinitionTypeEnum PumpDefinitionType
		{
			get { return m_typePumpDefinition; }
		}

		private bool IsCommitting
		{
			get { return m_boolIsCommitting; }
			set { m_boolIsCommitting = value; }
		}

		#endregion

		#region Private Event Handlers

		private void HandleDepthValueSet(object sender, EventArgs e)
		{
			// Edits on any row other than the last are left for a later commit; the last row
			// commits immediately.
			if (Position == Count-1)
			{
				IsCommitting = true;

				try
				{
				    Commit ();
				}
				finally
				{
					// This runs in finally so that the flag is cleared and the table refreshed
					// even if Commit throws.
					IsCommitting = false;
					Refresh ();
				}
			}
		}

		private void HandleFlowValueSet(object sender, EventArgs e)
		{
			// Mirrors HandleDepthValueSet for the flow column, with the same last-row immediate
			// commit.
			if (Position == Count-1)
			{
				IsCommitting = true;

				try
				{
				    Commit ();
				}
				finally
				{
					IsCommitting = false;
					Refresh ();
				}
			}
		}

		#endregion

		#region Private Objects

        /// <summary>
        /// Row labels are keyed by row index, with an initial capacity for the four fixed rows.
        /// </summary>
        private IDictionary m_dictionaryRowLabels = new Hashtable(4);
		private IList m_listColumnDefinitions;
		private PumpDefinitionTypeEnum m_typePumpDefinition;
		/// <summary>
		/// Set only while Refresh raises its notifications.
		/// </summary>
		private bool m_boolRefreshing = false;
		private bool m_boolIsCommitting = false;

		#endregion
	}
}
