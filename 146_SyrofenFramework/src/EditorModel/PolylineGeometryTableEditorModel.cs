/*
 * Edits polyline vertices as an X and Y coordinate table whose first and last rows act as fixed
 * end points. Those rows are marked read-only by the delegates, ignore writes through
 * PolylineCoordinateFieldDefinition and are dropped from removal requests. New points enter only
 * by insertion, since AllowNew is false.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
	public class PolylineGeometryTableEditorModel : CollectionElementTableEditorModelBase
	{	
		public PolylineGeometryTableEditorModel(Syrofen.Domain.ICollectionFieldListManager aicflm, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm) : base(aicflm, stringName, anpm)
		{

		}
		public override int InsertNew()
		{
			// With no current row, Position is set to the manager's last row before the base
			// inserts, e.g. 4 for five points.
			if (Position == ElementEditorModelBase.NO_POSITION )
				Position = CollectionFieldListManager.Count - 1;
			return base.InsertNew();
		}
		
		//don't allow deletion of first and last
		public override void RemoveIndices(IList aindices)
		{
			ArrayList manipulatableIndices = new ArrayList(aindices) ;
			// ArrayList.Remove drops the first element equal to the boxed int, so with four rows a
			// request for 0, 2 and 3 becomes just 2; a duplicated 0 would survive because only the
			// first match is removed.
			manipulatableIndices.Remove(0);
			manipulatableIndices.Remove(Count-1);
			base.RemoveIndices(manipulatableIndices);
		}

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
		public override bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}
		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}
		public override bool AllowRemove
		{
			get
			{
				return true;
			}
		}
		public override bool SupportsSorting
		{
			get
			{
				return false;
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			IEditField ief = null;
			ief = (IEditField)CollectionFieldListManager.Field("PolylineXPointField");
			// Each coordinate uses PolylineCoordinateFieldDefinition so writes to the end rows are
			// ignored, on top of the delegates that mark them read-only.
			FieldDefinitions.Add(new PolylineCoordinateFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate)]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetXReadonly);
			ief = (IEditField)CollectionFieldListManager.Field("PolylineYPointField");
			FieldDefinitions.Add(new PolylineCoordinateFieldDefinition(this, ief, ief.Name,  ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate)]));
			((PolylineCoordinateFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetYReadonly);
		}

		
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PolylineXPointField"), 25));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PolylineYPointField"), 25));
		}
		
		/// <summary>
		/// Row 0 and row Count-1 report read-only; with a single row, both tests hit row 0.
		/// </summary>
		private bool GetXReadonly(IFieldDefinition afielddefinition, int aintPosition)
		{
			if (aintPosition == 0 || aintPosition == Count - 1)
				return true;
			return false;
		}

		private bool GetYReadonly(IFieldDefinition afielddefinition, int aintPosition)
		{
			if (aintPosition == 0 || aintPosition == Count - 1)
				return true;
			return false;
		}
		
		public override bool AllowInsert
		{
			get
			{
				return true;
			}
		}
	}
}
