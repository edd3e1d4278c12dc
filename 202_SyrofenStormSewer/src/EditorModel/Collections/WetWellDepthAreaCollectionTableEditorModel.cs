/*
 * Edits a wet-well depth-area curve as a two-column table with sorting enabled, using depth as the
 * sort key. The graph puts depth on the bottom axis and area on the left axis. ApplySort rewrites
 * the curve so that its rows follow the order of a given id collection. It copies every depth and
 * area out, clears the collection, and then adds one row per id with the copied values.
 */
#region Using Directives

using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

#endregion Using Directives

namespace Syrofen.StormSewer.EditorModel.Collections
{
	public class WetWellDepthAreaCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Constructs a new WetWellDepthAreaCollectionTableEditorModel
		/// </summary>
		/// <param name="aicflm"></param>
		/// <param name="stringName"></param>
		/// <param name="anpm"></param>
		public WetWellDepthAreaCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
		}

		#region ElementTableEditorModelBase Members
		/// <summary>
		/// Turns sorting on; GetFieldToSort names depth as the key, and ApplySort does the
		/// reordering.
		/// </summary>
		public override bool SupportsSorting
		{
			get
			{
				return true;
			}
		}

		protected override void InitializeFieldDefinitions()
		{			
			// Typed as IEditField so DefaultValue is read directly; the as-cast to IDomainField
			// gives null for a field without that interface, which would make the formatter lookup
			// throw.
			IEditField aIfield = null;
			aIfield = (IEditField)CollectionFieldListManager.Field("TankDepthAreaCurve_Depth");			
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
				aIfield, 
				aIfield.Name,
				aIfield.DefaultValue,
				NumericPresentationManager[(aIfield as IDomainField).FieldType.NumericFormatterName]));			
			
			aIfield = (IEditField)CollectionFieldListManager.Field("TankDepthAreaCurve_Area");

			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
				aIfield,
				aIfield.Name,
				aIfield.DefaultValue,
				NumericPresentationManager[(aIfield as IDomainField).FieldType.NumericFormatterName]));
			
		}

		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TankDepthAreaCurve_Depth"), 25));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TankDepthAreaCurve_Area"), 25));
		}
		

		/// <summary>
		/// Unlike the gutter model, index 0 here is the X axis (depth) and index 1 the Y axis
		/// (area).
		/// </summary>
		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			IGraphFieldDefinition[] aIgraphfielddefinitions = new IGraphFieldDefinition[2];
			IUnitizedField aIunitizedfield = null;
			//x value
			aIunitizedfield = (IUnitizedField)CollectionFieldListManager.Field("TankDepthAreaCurve_Depth");
			aIgraphfielddefinitions[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), aIunitizedfield, NumericPresentationManager[((IDomainField)aIunitizedfield).FieldType.NumericFormatterName]);
			//y value
			aIunitizedfield = (IUnitizedField)CollectionFieldListManager.Field("TankDepthAreaCurve_Area");
			aIgraphfielddefinitions[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), aIunitizedfield, NumericPresentationManager[(aIunitizedfield as IDomainField).FieldType.NumericFormatterName]);

			return aIgraphfielddefinitions;
			
		}

		/// <summary>
		/// Rebuilds the curve in the order of the given ids before graphing.
		/// </summary>
		/// <param name="acollectionmanager"></param>
		/// <param name="ahmidcollection"></param>
		/// <returns></returns>
		protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
		{
			// Both arrays are sized to the id count, so an empty id collection clears the curve
			// and adds nothing back.
			double[] adepths = new double[ahmidcollection.Count]; 
			double[] aareas = new double[ahmidcollection.Count];

			IEditField adepth = (IEditField)acollectionmanager.Field("TankDepthAreaCurve_Depth");
			IEditField aarea = (IEditField)acollectionmanager.Field("TankDepthAreaCurve_Area");

			for (int i = 0; i < ahmidcollection.Count; i++)
			{
				// Unboxing with (double) needs the stored value to be a double; any other boxed
				// type throws InvalidCastException.
				adepths[i] = (double)adepth.GetValue(ahmidcollection[i]);						
				aareas[i] = (double)aarea.GetValue(ahmidcollection[i]);
			}

			// Values must be copied before this clear, because the old ids are read through
			// GetValue only in the loop above.
			acollectionmanager.Clear();
			// Rows are written back by position. For ids [7, 3, 5], row 0 gets the values of id 7,
			// row 1 those of id 3, and row 2 those of id 5.
			for (int i = 0; i < ahmidcollection.Count; i++)
			{
				// Each Add creates the row that the next two SetValue calls fill at position i.
				acollectionmanager.Add();
				adepth.SetValue(i, adepths[i]);
				aarea.SetValue(i, aareas[i]);
			}
			return acollectionmanager;			
		}		
		
		/// <summary>
		/// Sorting is keyed on depth, so ApplySort receives ids ordered by depth.
		/// </summary>
		protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
		{
			return acollectionmanager.Field("TankDepthAreaCurve_Depth");
		}

		#endregion
	}
}
