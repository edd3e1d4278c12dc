/*
 * Presents elevation results as a table with two columns, Label and Elevation, over the element
 * manager passed to the constructor. The first two supported fields become field definitions, the
 * first one read-only. The column definitions then look these up by name, so field setup must run
 * before column setup and the fields must carry those names. Rows are labelled by position, export
 * is handed to ResultExporter, and NotifyItemsReset tells views to reload.
 */
#region

using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.TerrainExtractor.Application;
using System.Globalization;

#endregion

namespace Syrofen.TerrainExtractor.Adapting
{
	public class TRexElevationResultsTableEditorModel : SelectableDisconnectedObjectEditorModelBase, ITableEditorModel
	{
		public TRexElevationResultsTableEditorModel(IObjectListManager manager, NumericPresentationManager npm)
			: base("TRexElevationResultsTableEditorModel", manager, npm)
		{
		}

		public override string GetRowLabelAt(int position)
		{
			// Formats the position with the current culture, so the row label is the index as a
			// number.
			return position.ToString(CultureInfo.CurrentCulture);
		}

		public void ExportResults(
			string filename, 
			Syrofen.TerrainExtractor.Support.ExportFormat format, 
			NumericFormatter elevationFormatter)
		{
			// ElementManager must be a TRexElevationResultManager, otherwise the cast throws
			// InvalidCastException.
			ResultExporter.ExportResults(filename, format, (Syrofen.TerrainExtractor.Support.TRexElevationResultManager)ElementManager, elevationFormatter);
	
		}

		public void NotifyItemsReset()
		{
			// A reset with an empty list signals that the whole item set changed rather than
			// particular items.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		#region Overridden Methods

		protected override void InitializeFieldDefinitions()
		{
			IField field = null;
			// Assumes at least two supported fields; the first is made read-only, so only the
			// second stays editable.
			field = ElementManager.SupportedFields()[0];
			FieldDefinition fd = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field); 
		
			fd.ReadOnly = true;
			FieldDefinitions.Add(fd);

			field = ElementManager.SupportedFields()[1];
			fd = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field);
			FieldDefinitions.Add(fd);

		}

		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Clear();
			// Widths are 35 and 20.
			ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"), 35));
			ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Elevation"), 20));
		}

		#endregion

		public override bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public override bool SupportsColumnReordering
		{
			get { return false; }
		}

		public override bool SupportsColumnWidthResizing
		{
			get { return true; }
		}

		public override bool SupportsRowHeightResizing
		{
			get { return true; }
		}

		public override bool SupportsRowReordering
		{
			get { return false; }
		}

		public override bool SupportsSorting
		{
			get { return true; }
		}

		public override bool AllowNew
		{
			// Returns false whatever was passed to the setter, which only forwards to the base;
			// AllowEdit and AllowRemove follow the same pattern with fixed true and false.
			get
			{
				return false;
			}
			set
			{
				base.AllowNew = value;
			}
		}

		public override bool AllowEdit
		{
			get
			{
				return true;
			}
			set
			{
				base.AllowEdit = value;
			}
		}

		public override bool AllowRemove
		{
			get
			{
				return false;
			}
			set
			{
				base.AllowRemove = value;
			}
		}

		public NumericFormatter ElevationFormatter
		{
			get { return NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]; }
		}
	}
}
