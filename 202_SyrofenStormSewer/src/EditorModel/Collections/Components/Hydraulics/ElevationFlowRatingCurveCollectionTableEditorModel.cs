/*
 * Editor model for a two-column table of outlet elevation against outlet discharge. Each field
 * definition takes its default from the field's edit default and its number format from the
 * field's domain type. Two columns of width 20 show the values, and the graph plots elevation on
 * the left axis against discharge on the bottom axis.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;


namespace Syrofen.StormSewer.EditorModel.Collections.Components.Hydraulics
{
	public class ElevationFlowRatingCurveCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Initializing Constructor
		/// </summary>
		public ElevationFlowRatingCurveCollectionTableEditorModel(
			ICollectionFieldListManager aicflm, 
			string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{}

		protected override void InitializeFieldDefinitions()
		{
			Syrofen.Support.Support.IField ifield;
			

			ifield = CollectionFieldListManager.Field("ElevationFlowCurve_OutletElevation");
			// The default is read through an 'as IEditField' cast, so a field without that
			// interface yields null and the DefaultValue access throws NullReferenceException.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, ifield, ifield.Name, 
				((ifield as Syrofen.Support.Support.IEditField).DefaultValue),
				NumericPresentationManager[(ifield as IDomainField).FieldType.NumericFormatterName]));

			ifield = CollectionFieldListManager.Field("ElevationFlowCurve_OutletDischarge");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, ifield, ifield.Name, 
				((ifield as Syrofen.Support.Support.IEditField).DefaultValue),
				NumericPresentationManager[(ifield as IDomainField).FieldType.NumericFormatterName]));
		}

		protected override void InitializeColumnDefinitions()
		{
			// FieldDefinitionNamed finds definitions by the same names used in
			// InitializeFieldDefinitions, so those definitions must exist before the columns are
			// built.
			ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("ElevationFlowCurve_OutletElevation"),20));
			ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("ElevationFlowCurve_OutletDischarge"),20));
		}

		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			IUnitizedField iufOutletElevation = this.CollectionFieldListManager.Field("ElevationFlowCurve_OutletElevation") as IUnitizedField;
			IUnitizedField iufOutletDischarge = this.CollectionFieldListManager.Field("ElevationFlowCurve_OutletDischarge") as IUnitizedField;
			
			IGraphFieldDefinition[] gfda = new IGraphFieldDefinition[2];
			
			// SortPoints is switched on every time the graph definitions are requested.
			NewGenericCollectionGraphModel().SortPoints = true;
			
			// Index 0 carries elevation on the left axis and index 1 carries discharge on the
			// bottom axis. Each uses the formatter named by its field's domain type.
			gfda[0] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), iufOutletElevation, NumericPresentationManager[(iufOutletElevation as IDomainField).FieldType.NumericFormatterName]);
			gfda[1] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), iufOutletDischarge, NumericPresentationManager[(iufOutletDischarge as IDomainField).FieldType.NumericFormatterName]);
			
			return gfda;
		}
	}
}
