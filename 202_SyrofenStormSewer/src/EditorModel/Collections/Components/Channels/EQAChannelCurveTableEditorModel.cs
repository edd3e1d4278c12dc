/*
 * Sets up a three-column table editor for a channel curve with elevation, flow and area fields,
 * and builds a graph from the same fields. InitializeFieldDefinitions registers unitized
 * definitions under their field names, and InitializeColumnDefinitions looks those definitions up
 * again by name. GraphFieldDefinitions fixes the order of the axis definitions as elevation, flow,
 * area. GraphModel relies on that order when it pairs elevation with each of the other two fields.
 */
using System.Data;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.EditorModel.Collections.Components.Channels
{
	/// <summary>
	///  Editor model for manipulating a collection of modeling stormwater Channels in a Elevation Flow Area Curve Table. 
	/// </summary>
	public class EQAChannelCurveTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		#region Construction, Initialization
		/// <summary>
		/// EQAChannelCurveTableEditorModel Class Constructor
		/// </summary>
		public EQAChannelCurveTableEditorModel( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm ) : base(  aicflm, stringName, anpm )
		{
		}
		#endregion

		#region Model Building
		/// <summary>
		/// Builds the graph model plotting flow and area against elevation.
		/// </summary>
		public override IGraphModel GraphModel( )
		{
			// Installs a fresh set of axis definitions, then clears the series list so that only
			// the two series added below remain in it.
			NewGenericCollectionGraphModel().GraphFieldDefinitions = GraphFieldDefinitions(); 
			NewGenericCollectionGraphModel().GraphSeriesModels.Clear();
			// Series 1 plots index 0 (elevation) against index 1 (flow). Series 2, on the next
			// line, plots elevation against index 2 (area). Reordering the array in
			// GraphFieldDefinitions would silently swap what these series show.
			NewGenericCollectionGraphModel().GraphSeriesModels.Add( new GraphSeriesModel( 1, Label, ChartType.Scatter, new IGraphFieldDefinition[] { NewGenericCollectionGraphModel().GraphFieldDefinitions[0], NewGenericCollectionGraphModel().GraphFieldDefinitions[1] } ) );
			NewGenericCollectionGraphModel().GraphSeriesModels.Add( new GraphSeriesModel( 2, Label, ChartType.Scatter, new IGraphFieldDefinition[] { NewGenericCollectionGraphModel().GraphFieldDefinitions[0], NewGenericCollectionGraphModel().GraphFieldDefinitions[2] } ) );

			return NewGenericCollectionGraphModel();
		}	
		#endregion

		protected override void InitializeFieldDefinitions()
		{
			IField ifld = null;

			// The explicit casts to IEditField and IDomainField throw InvalidCastException if the
			// field lacks either interface. The numeric formatter is chosen by the formatter name
			// of the field's type.
			ifld = CollectionFieldListManager.Field( "EQAChannelCurve_Elevation" );
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ifld, ifld.Name, ((IEditField)ifld).DefaultValue, NumericPresentationManager[ ((IDomainField)ifld).FieldType.NumericFormatterName ] ) );

			ifld = CollectionFieldListManager.Field( "EQAChannelCurve_Flow" );
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ifld, ifld.Name, ((IEditField)ifld).DefaultValue, NumericPresentationManager[ ((IDomainField)ifld).FieldType.NumericFormatterName ] ) );

			ifld = CollectionFieldListManager.Field( "EQAChannelCurve_Area" );
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ifld, ifld.Name, ((IEditField)ifld).DefaultValue, NumericPresentationManager[ ((IDomainField)ifld).FieldType.NumericFormatterName ] ) );
		}

		/// <summary>
		/// Each column finds its definition by the same name used in InitializeFieldDefinitions, so
		/// the names in both methods must match exactly. All three columns get the same width
		/// value, 15.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			this.ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "EQAChannelCurve_Elevation" ), 15 ) );
			this.ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "EQAChannelCurve_Flow" ), 15 ) );
			this.ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "EQAChannelCurve_Area" ), 15 ) );

			
		}

		/// <summary>
		/// Obtains the graph field definitions.
		/// </summary>
		protected override IGraphFieldDefinition[] GraphFieldDefinitions() 
		{
			IGraphFieldDefinition[] graphFieldDefinitions = new IGraphFieldDefinition[3];

			// Each "as" cast yields null if the field is not an IUnitizedField. The later
			// IDomainField cast then also gives null, and reading FieldType throws
			// NullReferenceException.
			IUnitizedField elevationField = CollectionFieldListManager.Field( "EQAChannelCurve_Elevation" ) as IUnitizedField;
			IUnitizedField flowField = CollectionFieldListManager.Field( "EQAChannelCurve_Flow" ) as IUnitizedField;
			IUnitizedField areaField = CollectionFieldListManager.Field( "EQAChannelCurve_Area" ) as IUnitizedField;

			// X Axis Field
			graphFieldDefinitions[0] = new UnitizedGraphFieldDefinition( AxisType.BottomAxis, NewGenericCollectionGraphModel(), elevationField, 
						   NumericPresentationManager[ ((IDomainField)elevationField).FieldType.NumericFormatterName ] );
			// Y Axis Field
			graphFieldDefinitions[1] = new UnitizedGraphFieldDefinition( AxisType.LeftAxis, NewGenericCollectionGraphModel(), flowField, 
						   NumericPresentationManager[ ((IDomainField)flowField).FieldType.NumericFormatterName ] );
			// Z Axis Field
			graphFieldDefinitions[2] = new UnitizedGraphFieldDefinition( AxisType.ZValues, NewGenericCollectionGraphModel(), areaField, 
						   NumericPresentationManager[ ((IDomainField)areaField).FieldType.NumericFormatterName ] );
			
			// The array order (0 elevation, 1 flow, 2 area) is the contract that GraphModel
			// indexes into.
			return graphFieldDefinitions;
		}
	}
}
