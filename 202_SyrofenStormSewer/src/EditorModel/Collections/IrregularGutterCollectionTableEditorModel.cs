/*
 * Shows a gutter cross section as a two-column table of station and relative elevation, sorted by
 * station, with inserts allowed. GraphModel plots the same rows as one fast-line series, with
 * relative elevation on the left axis and station on the bottom axis. The graph model object is
 * created on first access and reused. Each GraphModel call refreshes its field definitions and
 * replaces its series, so the graph follows the current collection.
 */
#region Using Directives

using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;

#endregion


namespace Syrofen.StormSewer.EditorModel.Collections
{
	/// <summary>
	/// This model represents a gutter cross section
	/// </summary>
	public class IrregularGutterCollectionTableEditorModel : SelectableCollectionElementTableEditorModelBase
	{
		#region Fields

		/// <summary>
		/// Backing store for the lazily created graph model; read it only through the
		/// GenericCollectionGraphModel property, which creates it when it is null.
		/// </summary>
		private GenericCollectionGraphModel m_genericCollectionGraphModel;

		#endregion Fields


		#region Constructors

		public IrregularGutterCollectionTableEditorModel(ICollectionFieldListManager aicflm, string astrName, NumericPresentationManager anpm)
			: base(aicflm, astrName, anpm){}

		#endregion Constructors


		#region Properties

		public override bool AllowInsert
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Rebuilds the graph field definitions before the series, because the new series is built
		/// from those definitions.
		/// </summary>
		public override IGraphModel GraphModel()
		{
			GenericCollectionGraphModel.GraphFieldDefinitions = GraphFieldDefinitions();
			GenericCollectionGraphModel.GraphSeriesModels.Clear();
			// The list was just cleared, so this branch runs on every call and each call leaves
			// exactly one series.
			if (GenericCollectionGraphModel.GraphSeriesModels.Count == 0)
			{
				// Series 1 uses the table's Label as its title and draws the points as a fast
				// line.
				GenericCollectionGraphModel.GraphSeriesModels.Add(new GraphSeriesModel(1, Label, ChartType.FastLine, GenericCollectionGraphModel.GraphFieldDefinitions));
			}
			return GenericCollectionGraphModel;
		}

		#endregion Properties


		#region Methods

		/// <summary>
		/// Station uses the station formatter, and relative elevation uses the depth formatter
		/// rather than its field type's formatter. The as-cast gives null when a field is not an
		/// IEditField, so reading DefaultValue would then throw NullReferenceException.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField aIfield = null;
			aIfield = CollectionFieldListManager.Field("IrregularGutterCrossSection_Station");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, aIfield, aIfield.Name, (aIfield as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StationFormatter)]));

			aIfield = CollectionFieldListManager.Field("IrregularGutterCrossSection_RelativeElevation");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, aIfield, aIfield.Name, (aIfield as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth)]));
		}

		protected override void InitializeColumnDefinitions()
		{
			// 100 / 7 is integer division, so each of the two columns gets width 14.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularGutterCrossSection_Station"), 100 / 7));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularGutterCrossSection_RelativeElevation"), 100 / 7));
		}

		protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
		{
			return acollectionmanager.Field("IrregularGutterCrossSection_Station");
		}

		/// <summary>
		/// Index 0 holds the Y series and index 1 the X series. Their labels come from the text
		/// manager under the field names.
		/// </summary>
		protected IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			IGraphFieldDefinition[] aIgraphfielddefinitions = new IGraphFieldDefinition[2];
			IUnitizedField aIunitizedfield = null;
			//Y value
			aIunitizedfield = (IUnitizedField)CollectionFieldListManager.Field("IrregularGutterCrossSection_RelativeElevation");
			aIgraphfielddefinitions[0] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, GenericCollectionGraphModel, aIunitizedfield, NumericPresentationManager[((IDomainField)aIunitizedfield).FieldType.NumericFormatterName]);
			aIgraphfielddefinitions[0].Label = TextManager.Current["IrregularGutterCrossSection_RelativeElevation"];
			//X Value
			aIunitizedfield = (IUnitizedField)CollectionFieldListManager.Field("IrregularGutterCrossSection_Station");
			aIgraphfielddefinitions[1] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, GenericCollectionGraphModel, aIunitizedfield, NumericPresentationManager[((IDomainField)aIunitizedfield).FieldType.NumericFormatterName]);
			aIgraphfielddefinitions[1].Label = TextManager.Current["IrregularGutterCrossSection_Station"];
			return aIgraphfielddefinitions;
		}

		#endregion Methods

		#region Variables & Constants

		/// <summary>
		/// Passes true along with the presentation manager; the object created here serves every
		/// later GraphModel call.
		/// </summary>
		private GenericCollectionGraphModel GenericCollectionGraphModel
		{
			get
			{
				if (m_genericCollectionGraphModel == null)
				{
					m_genericCollectionGraphModel = new GenericCollectionGraphModel(NumericPresentationManager, true);
				}
				return m_genericCollectionGraphModel;
			}
		}

		#endregion Variables & Constants
	}
}
