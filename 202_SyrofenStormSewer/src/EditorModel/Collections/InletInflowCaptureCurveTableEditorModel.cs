namespace Syrofen.StormSewer.EditorModel.Collections
{
	using System.ComponentModel;
	using System.Windows.Forms;

	using Syrofen.Domain;
	using Syrofen.Framework;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.EditorModel;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Support;
	
	/// <summary>
	/// Real-Time TableEditorModel for Inlet Inflow Capture Curve
	/// Used in Inlet Dialog Editors
	/// </summary>
	public class InletInflowCaptureCurveTableEditorModel : SelectableCollectionElementTableEditorModelBase
	{
		private GenericCollectionGraphModel m_graphmodel;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="aicflm">The CollectionFieldListManager.</param>
		/// <param name="stringName">The name of the Table Model.</param>
		/// <param name="anpm"><see cref="NumericPresentationManager"/>The NumericPresentationManager.</param>
		public InletInflowCaptureCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName,
			NumericPresentationManager anpm) : base(aicflm, stringName, anpm) {}

		/// <summary>
		/// Rebuilds the graph model on every call: the cached instance is dropped first, so each
		/// call returns a fresh model whose field definitions reflect the current field list rather
		/// than one shared with an earlier caller.
		/// </summary>
		public override IGraphModel GraphModel()
		{
			m_graphmodel = null;
			// The field definitions must be set before the series is built, because the series
			// takes them from the graph model.
			NewGenericCollectionGraphModel().GraphFieldDefinitions = GraphFieldDefinitions();
			// Clearing and then re-adding keeps exactly one series, so repeated calls never stack
			// duplicate lines on the chart.
			NewGenericCollectionGraphModel().GraphSeriesModels.Clear();
			if (NewGenericCollectionGraphModel().GraphSeriesModels.Count == 0) { NewGenericCollectionGraphModel().GraphSeriesModels.Add(new GraphSeriesModel(1, Label, ChartType.Line, NewGenericCollectionGraphModel().GraphFieldDefinitions)); }

			return NewGenericCollectionGraphModel(); }

		public override string GetTabularReportDisplayValue()
		{
			// The report cell shows a count summary text rather than the curve values themselves.
			return Syrofen.Support.Support.TextManager.Current["CollectionMoreItems", Count.ToString()];
		}

		#region Properties
		/// <summary>
		/// Gets whether column label editing supported or not.
		/// </summary>
		public override bool SupportsColumnLabelEditing { get { return false; } }

		/// <summary>
		/// Gets whether column reordering is supported or not.
		/// </summary>
		public override bool SupportsColumnReordering { get { return false; } }

		/// <summary>
		/// Gets whether column width resizing is supported or not.
		/// </summary>
		public override bool SupportsColumnWidthResizing { get { return true; } }

		/// <summary>
		/// Gets whether row height resizing support is supported or not.
		/// </summary>
		public override bool SupportsRowHeightResizing { get { return true; } }

		/// <summary>
		/// Gets Whether row reordering is supported or not.
		/// </summary>
		public override bool SupportsRowReordering { get { return false; } }

		/// <summary>
		/// Gets whether sorting is supported or not.
		/// </summary>
		public override bool SupportsSorting { get { return false; } }

		/// <summary>
		/// Gets whether new value can be added or not.
		/// </summary>
		public override bool AllowNew { get { return true; } }

		/// <summary>
		/// Gets whether editing is allowed or not.
		/// </summary>
		public override bool AllowEdit { get { return true; } }

		/// <summary>
		/// Gets whether remove column is allowed or not.
		/// </summary>
		public override bool AllowRemove { get { return true; } }

		/// <summary>
		/// Gets whether inserting column is allowed or not.
		/// </summary>
		public override bool AllowInsert { get { return true; } }
		#endregion

		/// <summary>
		/// Initializes the columns.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IEditField eField = null;

			// The cast to IEditField assumes this field exists in the manager; a missing name or a
			// field of another kind fails here before any definition is added.
			eField = (IEditField)CollectionFieldListManager.Field("InletInflowCaptureCurve_FlowCaptured");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, eField, eField.Name, eField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FlowNumericFormatter)]));
			eField = (IEditField)CollectionFieldListManager.Field("InletInflowCaptureCurve_FlowToInlet");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, eField, eField.Name, eField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FlowNumericFormatter)]));
		}

		/// <summary>
		/// Initializes the column definitions.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			// Column order is independent of field definition order: flow to the inlet is shown
			// first, then flow captured, matching the horizontal and vertical graph axes.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("InletInflowCaptureCurve_FlowToInlet"),15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("InletInflowCaptureCurve_FlowCaptured"),15));
		}

		/// <summary>
		/// Index 0 is the vertical axis (flow captured) and index 1 the horizontal axis (flow to
		/// inlet); each axis is formatted by its own field type's numeric formatter.
		/// </summary>
		protected IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			IGraphFieldDefinition[] defs = new IGraphFieldDefinition[2];

			IUnitizedField uField = null;

			uField = (IUnitizedField)CollectionFieldListManager.Field("InletInflowCaptureCurve_FlowCaptured");
			defs[0] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis,
				NewGenericCollectionGraphModel(),
				uField,
				NumericPresentationManager[((IDomainField)uField).FieldType.NumericFormatterName]);
			((FieldDefinitionBase)defs[0]).Label = Syrofen.Support.Support.TextManager.Current["InletInflowCaptureCurve_FlowCaptured"];

			uField = (IUnitizedField)CollectionFieldListManager.Field("InletInflowCaptureCurve_FlowToInlet");
			defs[1] = new UnitizedGraphFieldDefinition(
				AxisType.BottomAxis,
				NewGenericCollectionGraphModel(),
				uField,
				NumericPresentationManager[((IDomainField)uField).FieldType.NumericFormatterName]);
			((FieldDefinitionBase)defs[1]).Label = Syrofen.Support.Support.TextManager.Current["InletInflowCaptureCurve_FlowToInlet"];

			return defs;
		}

		/// <summary>
		/// Lazily creates the graph model and then keeps returning the same instance until
		/// GraphModel clears it, so the field definitions and the series all attach to one object.
		/// </summary>
		protected GenericCollectionGraphModel NewGenericCollectionGraphModel()
		{
			if (m_graphmodel == null) { m_graphmodel = new GenericCollectionGraphModel(NumericPresentationManager, true); }

			return m_graphmodel; }
	}
}
