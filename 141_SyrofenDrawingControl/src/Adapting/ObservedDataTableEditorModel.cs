/*
 * Adapts the rows of an observed-data table to a two-column table, Time and Y, and builds a
 * scatter graph model from the same fields. One constructor takes a manager directly. The other
 * takes an ObservedDataElement, uses its ObservedDataTableElementManager and keeps the element.
 * InitializeFieldDefinitions looks up "Time" and "Y" in the supported-attribute map. The first
 * read of ColumnDefinitions then builds the columns from those field definitions by name. Rows can
 * be added and removed, but reordering, sorting, resizing and column label edits are all off.
 */
namespace Syrofen.Drawing.Control.Adapting
{
	using System.Collections;
	using System.Windows.Forms;

	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.EditorModel;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;

	public class ObservedDataTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel
	{
		#region Construction

		public ObservedDataTableEditorModel( IObjectListManager amanager, NumericPresentationManager anpm ) : base( "ObservedDataEditorModel", amanager, anpm ) {}


		/// <summary>
		/// Chains to the manager constructor with the element's table manager. The first
		/// constructor leaves m_observedDataElement null.
		/// </summary>
		public ObservedDataTableEditorModel( ObservedDataElement observedDataElement, NumericPresentationManager anpm )
			: this( observedDataElement.ObservedDataTableElementManager, anpm )
		{
			m_observedDataElement = observedDataElement;
		}

		#endregion // Construction

		#region Public Methods

		public GraphModelBase NewGraphModel()
		{
			GenericCollectionGraphModel graphModel = new GenericCollectionGraphModel( this.NumericPresentationManager, false );
			// The graph uses two field definitions: index 0 is the time field on the left axis,
			// and index 1 is the Y field on the bottom axis.
			graphModel.GraphFieldDefinitions = new IGraphFieldDefinition[ 2 ];

			IDictionary supportedFields = this.SupportedAttributeMap();

			// Both formatters resolve to the same unitless default formatter, looked up by its
			// standard name.
			NumericFormatter nfTime = this.NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.UnitlessNumberDefault ) ];
			NumericFormatter nfElev = this.NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.UnitlessNumberDefault ) ];

			graphModel.GraphFieldDefinitions[ 0 ] = new UnitizedGraphFieldDefinition( AxisType.LeftAxis, graphModel, ObservedDataTableElementManager.ObservedDataTableTimeField, nfTime );
			graphModel.GraphFieldDefinitions[ 1 ] = new UnitizedGraphFieldDefinition( AxisType.BottomAxis, graphModel, ObservedDataTableElementManager.ObservedDataTableYField, nfElev );

			// Adds one scatter series with an empty label, built over both field definitions.
			graphModel.GraphSeriesModels.Add( new GraphSeriesModel( 0, string.Empty, ChartType.Scatter,
				graphModel.GraphFieldDefinitions ) );

			return graphModel;
		}

		#endregion // Public Methods

		#region Protected Methods

		protected override void InitializeFieldDefinitions()
		{
			IField field;

			IDictionary supportedFields = this.SupportedAttributeMap();
			// The field definitions are added in the order Time then Y.
			field = (IField) supportedFields[ "Time" ];
			IFieldDefinition fd = FieldDefinition.NewFieldDefinition( this, field );
			this.FieldDefinitions.Add( fd );

			field = (IField) supportedFields[ "Y" ];
			fd = FieldDefinition.NewFieldDefinition( this, field );
			this.FieldDefinitions.Add( fd );
		}

		#endregion // Protected Methods

		#region Overrides

		/// <summary>
		/// The getter is always true, and any assignment forces the base value to true; AllowRemove
		/// works the same way.
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				return true;
			}
			set
			{
				base.AllowNew = true;
			}
		}

		public override bool AllowRemove
		{
			get
			{
				return true;
			}
			set
			{
				base.AllowRemove = true;
			}
		}

		/// <summary>
		/// The getter reflects the base value, but any assignment sets the base value to true
		/// regardless of what was passed.
		/// </summary>
		public override bool AllowEdit
		{
			get
			{
				return base.AllowEdit;
			}
			set
			{
				base.AllowEdit = true;
			}
		}
		#endregion // Overrides

		#region ITableEditorModel Implementation

		public bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}

		public string GetRowLabelAt( int aindex )
		{
			// Each row's label is the Label of the element at that index in the table manager.
			return ( (ObservedDataTableElement) this.ObservedDataTableElementManager.ElementAt( aindex ) ).Label;
		}

		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}

		public IList ColumnDefinitions
		{
			get
			{
				// The columns are built lazily on first read. If a caller clears the returned
				// list, the next read rebuilds it.
				if (m_ColumnDefinitions.Count == 0)
					InitializeColumnDefinitions();
				return m_ColumnDefinitions;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowHeightResizing
		{
			get
			{
				return false;
			}
		}

		#endregion

		public int AddObservedDataTableRow()
		{
				// Returns the position of the new row as reported by the base AddNew.
				int result = this.AddNew();
				return result;
		}

		#region Properties

		private ObservedDataTableElementManager ObservedDataTableElementManager
		{
			get
			{
				return (ObservedDataTableElementManager) this.ElementManager;
			}
		}
		#endregion // Properties

		#region Helper Methods

		private void InitializeColumnDefinitions()
		{
			this.m_ColumnDefinitions.Clear();
			// Both columns are given a width of 15 and are found by the same field definition
			// names used in InitializeFieldDefinitions.
			this.m_ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Time"),15));
			this.m_ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Y"),15));
		}

		#endregion // Helper Methods

		private ObservedDataElement m_observedDataElement;
		private ArrayList m_ColumnDefinitions = new ArrayList();
	}
}
