/*
 * Fills the report's pressure pipe inventory table from a table editor model supplied by the
 * caller. Column labels come from the model's column definitions, and each cell is the string form
 * of that column's value at the row. Row and column counts both come from the model, so the table
 * mirrors it exactly.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Reporting.StormSewer
{
	public class StormSewerPressurePipeInventorySection : PressurePipeInventorySectionBase
	{
		public StormSewerPressurePipeInventorySection( IDomainProject domainProject, int scenarioID, ITableEditorModel pressurePipeInventoryTableModel ) : base( domainProject, scenarioID) 
		{
			TableEditorModel = pressurePipeInventoryTableModel;
		}
		
		/// <summary>
        /// This function is for initializing SectionTable and it may be overridded by subclasses.
        /// </summary>
		protected override void InitializeSectionTableImpl()
		{
			for( int row = 0 ; row < RowCount ; row ++ )
			{
				for( int column = 0 ; column < ColumnCount ; column ++ )
				{
					ColumnDefinition columnDef = (ColumnDefinition)TableEditorModel.ColumnDefinitions[ column ];
					// ToString is called on each value directly, so a null value from GetValueAt
					// throws a NullReferenceException.
					SectionTable[ row ][ column ] = columnDef.GetValueAt( row ).ToString();
				}
			}
		}

		protected override void InitializeColumnLabels()
		{
			for( int i = 0; i < TableEditorModel.ColumnDefinitions.Count; i++ )
			{
				ColumnDefinition columnDefinition = (ColumnDefinition)TableEditorModel.ColumnDefinitions[ i ];
				ColumnLabels.Add( columnDefinition.ColumnLabel );
			}
		}

		protected override int RowCount
		{
			get{ return TableEditorModel.Count; }
		}

		protected override int ColumnCount
		{			
			get{ return TableEditorModel.ColumnDefinitions.Count; }
		}

		private ITableEditorModel TableEditorModel	{ get; set; }
	}
}
