/*
 * Table editor for a boundary's elevation-flow curve: a sortable grid with resizable rows and
 * column widths whose rows can be added, edited and removed. InitializeFieldDefinitions looks up
 * the elevation and flow fields in the collection field list manager. It wraps each in a unitized
 * definition with its own plotting formatter. InitializeColumnDefinitions finds those definitions
 * again by the same names, so the name strings in both methods must match.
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
	/// Summary description for BoundaryElevationFlowCollectionTableEditorModel.
	/// </summary>
	public class BoundaryElevationFlowCollectionTableEditorModel : SelectableCollectionElementTableEditorModelBase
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


		public BoundaryElevationFlowCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm) : base(aicflm, stringName, anpm)
		{
		}


		protected override void InitializeFieldDefinitions()
		{
			IEditField                   iefTemp = null;
			
			iefTemp = (IEditField)CollectionFieldListManager.Field("BoundaryElevationFlowCurve_Elevation");
			// The cast to IEditField throws if the manager returns some other field type. The
			// field's name and default value go into the definition, which is what lets later
			// lookups by name resolve.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, iefTemp, iefTemp.Name, iefTemp.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.BoundaryElevationValueToPlot)]));
			
			iefTemp = (IEditField)CollectionFieldListManager.Field("BoundaryElevationFlowCurve_Flow");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, iefTemp, iefTemp.Name, iefTemp.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.BoundaryFlowValueToPlot)]));
		}


		protected override void InitializeColumnDefinitions()
		{
			// Both columns are 20 wide; FieldDefinitionNamed finds nothing if these names differ
			// from the field names used above.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BoundaryElevationFlowCurve_Elevation"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BoundaryElevationFlowCurve_Flow"), 20));
		}
	}
}
