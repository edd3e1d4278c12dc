/*
 * Table and graph editor for a depth-ratio to volume-ratio curve. InitializeFieldDefinitions wraps
 * the two collection fields in unitized definitions, both using the pond height ratio formatter.
 * InitializeColumnDefinitions shows them as two 20-wide columns, found by the same field names.
 * GraphFieldDefinitions plots depth ratio on the bottom axis and volume ratio on the left. Each
 * axis uses the formatter named by its own field type rather than the one used in the table.
 */
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Support.Support;


namespace Syrofen.StormSewer.EditorModel.Domain.Collections
{
	/// <summary>
	/// Summary description for DepthRatioVolumeRatioCurveTableEditorModel.
	/// </summary>
	public class DepthRatioVolumeRatioCurveTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public override bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}


		public override bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}


		public override bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}


		public override bool SupportsRowHeightResizing
		{
			get
			{
				return true;
			}
		}


		public override bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}


		public override bool SupportsSorting
		{
			get
			{
				return true;
			}
		}


		/// <summary>
		/// Rows may be added, edited and removed, and the grid can sort them.
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				return true;
			}
		}


		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}


		public override bool AllowRemove
		{
			get
			{
				return true;
			}
		}


		public DepthRatioVolumeRatioCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm) : base(aicflm, stringName, anpm)
		{
		}


		protected override void InitializeFieldDefinitions()
		{
			IEditField                   iefTemp = null;
			
			iefTemp = (IEditField)CollectionFieldListManager.Field("DepthRatioVolumeRatioCurve_DepthRatio");
			// The volume ratio below reuses this same formatter, so both table columns are
			// formatted alike.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, iefTemp, iefTemp.Name, iefTemp.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PondHeightRatio)]));
			
			iefTemp = (IEditField)CollectionFieldListManager.Field("DepthRatioVolumeRatioCurve_VolumeRatio");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, iefTemp, iefTemp.Name, iefTemp.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PondHeightRatio)]));
		}


		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DepthRatioVolumeRatioCurve_DepthRatio"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DepthRatioVolumeRatioCurve_VolumeRatio"), 20));
		}


		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			// The as casts yield null for a field that is not unitized or not a domain field. The
			// FieldType access below would then throw.
			IUnitizedField				iufPool	= CollectionFieldListManager.Field("DepthRatioVolumeRatioCurve_DepthRatio") as IUnitizedField;
			IUnitizedField				iufElev	= CollectionFieldListManager.Field("DepthRatioVolumeRatioCurve_VolumeRatio") as IUnitizedField;
			
			// Each axis gets its own new generic collection graph model.
			return new IGraphFieldDefinition[]	{
													new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), iufPool, NumericPresentationManager[(iufPool as IDomainField).FieldType.NumericFormatterName]),
													new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), iufElev, NumericPresentationManager[(iufElev as IDomainField).FieldType.NumericFormatterName])
												};
		}

	}
}
