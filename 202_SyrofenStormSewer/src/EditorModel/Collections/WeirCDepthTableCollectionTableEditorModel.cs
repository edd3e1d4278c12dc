/*
 * Edits a weir-coefficient-by-depth table with two fields, each taking its default value and
 * formatter from its own field. The columns show depth before coefficient, although the fields are
 * defined in the opposite order. The graph puts the coefficient on the left axis and depth on the
 * bottom axis.
 */
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
	public class WeirCDepthTableCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public WeirCDepthTableCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
		}

		#region ElementTableEditorModelBase Members

		protected override void InitializeFieldDefinitions()
		{			
			IField aIfield = null;
			// The field is cast to IEditField for its default and to IDomainField for its
			// formatter name, so it must implement both.
			aIfield = this.CollectionFieldListManager.Field("WeirCDepthTable_WeirCoefficient");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
																		aIfield,
																		aIfield.Name,
																		((IEditField)aIfield).DefaultValue,
																		this.NumericPresentationManager[((IDomainField)aIfield).FieldType.NumericFormatterName]));
			aIfield = this.CollectionFieldListManager.Field("WeirCDepthTable_Depth");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
																		aIfield,
																		aIfield.Name,
																		((IEditField)aIfield).DefaultValue,
																		this.NumericPresentationManager[((IDomainField)aIfield).FieldType.NumericFormatterName]));
		}

		protected override void InitializeColumnDefinitions()
		{
			// Column order is set here, not by the order of the field definitions, so depth
			// appears first at width 25.
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("WeirCDepthTable_Depth"), 25));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("WeirCDepthTable_WeirCoefficient"), 25));
		}
		
		/// <summary>
		/// NewGenericCollectionGraphModel is called separately for each axis definition, not once
		/// and shared.
		/// </summary>
		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			IGraphFieldDefinition[] aIgraphfielddefinitions = new IGraphFieldDefinition[2];
			IUnitizedField aIunitizedfield = (IUnitizedField)this.CollectionFieldListManager.Field("WeirCDepthTable_WeirCoefficient");
			//y value
			aIgraphfielddefinitions[0] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, this.NewGenericCollectionGraphModel(), aIunitizedfield, this.NumericPresentationManager[(aIunitizedfield as IDomainField).FieldType.NumericFormatterName]);

			// The depth field supplies the X values.
			IUnitizedField cunitizedfield = (IUnitizedField)this.CollectionFieldListManager.Field("WeirCDepthTable_Depth");
			//x value
			aIgraphfielddefinitions[1] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, this.NewGenericCollectionGraphModel(), cunitizedfield, this.NumericPresentationManager[(cunitizedfield as IDomainField).FieldType.NumericFormatterName]);
			return aIgraphfielddefinitions;
		}

		#endregion		
	}
}
