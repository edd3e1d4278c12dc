/*
 * Sets up a two-column table editor for a boundary elevation-flow curve and gives it a matching
 * pair of graph axes. The field definitions for elevation and flow are added first. Columns and
 * graph axes are then built from the same two field names, with elevation on the bottom axis and
 * flow on the left.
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
	///  Editor model for manipulating a collection of modeling stormwater Channels in a Elevation Flow Curve Table. 
	/// </summary>
	public class ElevationFlowChannelCurveTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		#region Construction, Initialization
		/// <summary>
		/// ElevationFlowChannelCurveTableEditorModel Class Constructor
		/// </summary>
		public ElevationFlowChannelCurveTableEditorModel( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm ) : base(  aicflm, stringName, anpm )
		{
		}

		/// <summary>
		/// Both definitions take their default value from the field's IEditField and their
		/// formatter from its IDomainField type. A field lacking either interface makes the cast
		/// throw.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField ifld = null;
			
			ifld = CollectionFieldListManager.Field( "BoundaryElevationFlowCurve_Elevation" );
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ifld, ifld.Name, ((IEditField)ifld).DefaultValue, NumericPresentationManager[ ((IDomainField)ifld).FieldType.NumericFormatterName ] ) );

			ifld = CollectionFieldListManager.Field( "BoundaryElevationFlowCurve_Flow" );
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ifld, ifld.Name, ((IEditField)ifld).DefaultValue, NumericPresentationManager[ ((IDomainField)ifld).FieldType.NumericFormatterName ] ) );
		
		}
		#endregion

		/// <summary>
		/// Names must match those registered in InitializeFieldDefinitions for FieldDefinitionNamed
		/// to find them. Both columns share the width value 20.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			this.ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "BoundaryElevationFlowCurve_Elevation" ), 20 ) );
			this.ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "BoundaryElevationFlowCurve_Flow" ), 20 ) );
		}

		/// <summary>
		/// Returns exactly two definitions, with elevation at index 0 on the bottom axis and flow
		/// at index 1 on the left axis. Anything indexing this array depends on that order.
		/// </summary>
		protected override IGraphFieldDefinition[] GraphFieldDefinitions() 
		{
			IGraphFieldDefinition[] graphFieldDefinitions = new IGraphFieldDefinition[2];

			IUnitizedField ifld = null;

			// If the field is not an IUnitizedField, "as" gives null and reading FieldType on the
			// next line throws NullReferenceException.
			ifld = CollectionFieldListManager.Field( "BoundaryElevationFlowCurve_Elevation" ) as IUnitizedField;
			graphFieldDefinitions[0] = new UnitizedGraphFieldDefinition( AxisType.BottomAxis, NewGenericCollectionGraphModel(), ifld, NumericPresentationManager[ ((IDomainField)ifld).FieldType.NumericFormatterName ] );

			ifld = CollectionFieldListManager.Field( "BoundaryElevationFlowCurve_Flow" ) as IUnitizedField;
			graphFieldDefinitions[1] = new UnitizedGraphFieldDefinition( AxisType.LeftAxis, NewGenericCollectionGraphModel(), ifld, NumericPresentationManager[ ((IDomainField)ifld).FieldType.NumericFormatterName ] );
			
			return graphFieldDefinitions;
		}
	}
}
