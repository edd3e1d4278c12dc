/*
 * Presents a performance study's pressure data table as a read-only grid: adding, editing and
 * removing rows are switched off, and column width is the only grid feature enabled. Field
 * definitions are made for time stamp, flow, suction and discharge pressure and level, and head.
 * Input power, water power and efficiency are added when the manager computes efficiency. The grid
 * columns then show only the suction and discharge fields that match the study's data types, and
 * they look up field definitions by name, so those definitions must already exist. ReQuery and the
 * two worker handlers reload the table, rebind the view, clamp the position and raise a reset
 * event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Globalization;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpPerformance
{
    /// <summary>
    /// Implements an EditorModel that acts as a source for the FieldDataTable element.
    /// </summary>
    public class PerformanceStudyPressureDataTableModel : DisconnectedDataEditorModelBase, IFlexGridTableEditorModel
	{
		#region Private Fields
		
		// Permits maintaining arbitrary column orders independent of the 
		// underlying storage structures.
        private IList _columnDefinitions;		

		#endregion

		#region Constructors
		
		/// <summary>
		/// Column definitions are built last, after the editing flags are switched off. Each one
		/// refers to a field definition by its field name.
		/// </summary>
		public PerformanceStudyPressureDataTableModel(IDataTableManager amanager, NumericPresentationManager anpm) : base("PerformanceStudyDataTableModel", amanager, anpm)
        {
			AllowNew = false;
			AllowEdit = false;
			AllowRemove = false;

			InitializeColumnDefinitions();
		}

		#endregion

		#region IFlexGridTableEditorModel Members

        public bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

        public bool SupportsColumnReordering
        {
            get 
            {
                return false; 
            }
        }

        public bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        public bool SupportsRowHeightResizing
        {
            get
            {
                return false;
            }
        }

        public bool SupportsColumnLabelEditing 
        {
            get 
            { 
                return false; 
            }
        }

        public bool SupportsColumnWidthResizing
        {
            get 
            { 
                return true; 
            }
        }

        /// <summary>
        /// Created on first access, so callers never receive null; InitializeColumnDefinitions
        /// fills the list through this getter.
        /// </summary>
        public IList ColumnDefinitions
        {
            get 
            {
                if(_columnDefinitions == null)
                {
                    _columnDefinitions = new ArrayList();
                }
                return _columnDefinitions; 
            }
        }

        public int RowHeaderColumnWidthInCharacters
        {
            get
            {
                return 6;
            }
        }

		#endregion

		#region ITableEditorModel Members
		
		/// <summary>
		/// Row labels are the zero-based row index as text, so the first row shows "0".
		/// </summary>
		public string GetRowLabelAt(int aindex)
		{
			return aindex.ToString();
		}
	
		#endregion

		#region IEditorModel Members
		
		public override void Dispose()
        {
			base.Dispose();
		}

		/// <summary>
		/// Reloads the manager's data, points the view at the new DataTable and notifies listeners
		/// that all items changed.
		/// </summary>
		public override void ReQuery()
		{
			IDataTableManager manager = (IDataTableManager)ElementManager;
			manager.ReQuery();
			DataView.Table = manager.DataTable;
			
			// Keeps the position inside the reloaded rows: with 5 rows and position 7 it becomes
			// 4, and with no rows it becomes -1.
			m_intPosition = Math.Min(Count - 1, Position);
			// An ItemsReset event with an empty list tells listeners to reload everything rather
			// than single items.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		#endregion

		#region Protected Members
		
		protected override void InitializeFieldDefinitions()
        {
            IField field = PerformanceStudyDataTableManager.Field("TimeStamp");
            // The time stamp uses a custom format built from the current culture's short date and
            // short time patterns, the same format the graph labels use.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            ((DateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Custom;
            ((DateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).
                CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + 
                System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

            field = PerformanceStudyDataTableManager.Field("Flow");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = PerformanceStudyDataTableManager.Field("SuctionPressure");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = PerformanceStudyDataTableManager.Field("SuctionLevel");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = PerformanceStudyDataTableManager.Field("DischargePressure");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = PerformanceStudyDataTableManager.Field("DischargeLevel");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = PerformanceStudyDataTableManager.Field("Head");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            // The three efficiency columns are defined only when an InputPower field exists and
            // ComputeEfficiency is on.
            field = PerformanceStudyDataTableManager.Field("InputPower");
            if (field != null && PerformanceStudyDataTableManager.ComputeEfficiency)
            {
                FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
                field = PerformanceStudyDataTableManager.Field("WaterPower");
                FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
                field = PerformanceStudyDataTableManager.Field("Efficiency");
                FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            }
        }
        #endregion

		#region Private Members
		
		/// <summary>
		/// Creates the ColumnDefinitions shown in the grid.
		/// </summary>
		private void InitializeColumnDefinitions()
        {
			// Time stamp and flow are always the first two columns; the second argument is the
			// width given to each column.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeStamp"), 22));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Flow"), 9));

            // Both suction field definitions exist, but only the one that matches SuctionDataType
            // is shown. Discharge is handled the same way below.
            if (PerformanceStudyDataTableManager.PerformanceStudy.SuctionDataType == SuctionDataTypeEnum.Pressure)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SuctionPressure"), 15));
            }
            else
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SuctionLevel"), 15));
            }

            if (PerformanceStudyDataTableManager.PerformanceStudy.DischargeDataType == DischargeDataTypeEnum.Pressure)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DischargePressure"), 15));
            }
            else
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DischargeLevel"), 15));
            }

            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Head"), 9));
            
            IFieldDefinition def = FieldDefinitionNamed("InputPower");
            // Repeats the condition used when the field definitions were created, so the
            // efficiency columns appear only when their definitions were made.
            if (def != null && PerformanceStudyDataTableManager.ComputeEfficiency)
            {
                ColumnDefinitions.Add(new ColumnDefinition(def, 9));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("WaterPower"), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Efficiency"), 15));
            }
		}

		
		#endregion

		#region Properties
		
		/// <summary>
		/// An 'as' cast, so this is null when ElementManager is another kind of manager.
		/// </summary>
		private PerformanceStudyPressureDataTableManager PerformanceStudyDataTableManager
		{
            get
            {
                return ElementManager as PerformanceStudyPressureDataTableManager;
            }
		}
        #endregion
        #region Event Handling
    
        /// <summary>
        /// Does the reload part of ReQuery; the rebinding is left to
        /// DataTableManager_WorkerCompleted, which matches the work and completion events of a
        /// BackgroundWorker.
        /// </summary>
        private void DataTableManager_DoWork(Object sender, DoWorkEventArgs e)
		{
			IDataTableManager manager = (IDataTableManager)ElementManager;
			manager.ReQuery();
		}

		/// <summary>
		/// Finishes what DoWork started: rebinds the view, clamps the position to the new row count
		/// and raises the reset event, just as ReQuery does after its reload.
		/// </summary>
		private void DataTableManager_WorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
		{
			IDataTableManager manager = (IDataTableManager)ElementManager;
			DataView.Table = manager.DataTable;
			
			m_intPosition = Math.Min(Count - 1, Position);
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

        #endregion
	}
}
