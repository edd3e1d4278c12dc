/*
 * Summary page of the pump performance study. It lazily builds a pressure data table model over
 * the study's PressureDataTableManager and re-queries it after committing the editor's edits. The
 * first time a new study is shown, it seeds the study's date range from the historical range of
 * the flow signal's data source. NeedsRequery exposes the study's NeedsResetting flag, which
 * ResetPressureTableModel clears once the table has been re-queried and discarded.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpPerformance
{
	public class PerformanceStudySummaryPageControlModel : PerformanceStudyPageControlModelBase
	{
		private const int ScadaDataSourceElementTypeID = 256;
		private const int ScadaSignalElementTypeID = 257;
		private const int PerformanceStudyElementTypeID = 263;

		private PerformanceStudyPressureDataTableModel _performanceStudyTableModel;

		public PerformanceStudySummaryPageControlModel(IApplicationModel applicationModel, IDomainProject project,  
			PumpPerformanceStudyEditorModel performanceStudyEditorModel, PerformanceStudy performanceStudy) 
			: base(applicationModel, project, performanceStudy)
		{
			PerformanceStudyEditorModel = performanceStudyEditorModel;
		}
		
		public override void Dispose()
		{
			// Releases the table model this page created. The editor model belongs to the caller
			// and is left alone.
			DisposePerformanceStudyTable();
		}

		public string Validate()
		{
			// Reading the property builds the table model if needed. An empty table yields the
			// no-data text.
			if(PerformanceStudyPressureTableModel.Count == 0)
			{
				return TextManager.Current["PerformanceStudy_NoDataRetrieved"];
			}
			return null;//No Error occured
		}

		/// <summary>
		/// Requery runs on the current table, or on a freshly built one. The table is then
		/// disposed, so the next property read builds a new model.
		/// </summary>
		public void ResetPressureTableModel()
		{
			Requery();
			DisposePerformanceStudyTable();
			PerformanceStudy.NeedsResetting = false;
		}
		
		public bool SetDefaultFromToDateTimes()
		{
			// Runs only for a new study whose date range has not been initialized. It clears
			// IsNewStudy afterwards, so later calls return false.
			if(PerformanceStudy.IsNewStudy && !PerformanceStudy.DateTimeInitialized)
			{
				ISupportElementManager supportDataSourceManager = 
					CurrentProject.DomainDataSet.SupportElementManager(ScadaSignalElementTypeID);
				IField scadaSignalSourceID = 
					supportDataSourceManager.SupportElementField("ScadaSignal_ScadaDatasourceID");

				IBindingFieldDefinition signalField = 
					PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_FlowSignalID");
				// Resolves the flow signal to its data source ID through
				// ScadaSignal_ScadaDatasourceID. That ID is the key for the historical date and
				// time fields read below.
				int flowSignalID = (int)scadaSignalSourceID.GetValue((int)signalField.Value);

				ISupportElementManager scadaManager = 
					CurrentProject.DomainDataSet.SupportElementManager(ScadaDataSourceElementTypeID);
				IField historicalStartDate = scadaManager.SupportElementField(
					"ScadaDataSource_HistoricalStartDate");
				IField historicalStartTime = scadaManager.SupportElementField(
					"ScadaDataSource_HistoricalStartTime");
				IField historicalEndDate = scadaManager.SupportElementField(
					"ScadaDataSource_HistoricalEndDate");
				IField historicalEndTime = scadaManager.SupportElementField(
					"ScadaDataSource_HistoricalEndTime");

				var dateIn = (DateTime)historicalStartDate.GetValue(flowSignalID);
				var timeIn = (DateTime)historicalStartTime.GetValue(flowSignalID);
				var dateOut = (DateTime)historicalEndDate.GetValue(flowSignalID);
				var timeOut = (DateTime)historicalEndTime.GetValue(flowSignalID);

				PerformanceStudy.InitialDate = dateIn;
				PerformanceStudy.InitialTime = timeIn;

				PerformanceStudy.DateType_Date = dateOut;
				PerformanceStudy.DateType_Time = timeOut;

				// Joins the date part of one field with the hours, minutes and seconds of the
				// other.
				DateTime historicalStart = new DateTime(dateIn.Year, dateIn.Month, dateIn.Day,
					timeIn.Hour, timeIn.Minute, timeIn.Second);
				DateTime historicalEnd = new DateTime(dateOut.Year, dateOut.Month, dateOut.Day,
					timeOut.Hour, timeOut.Minute, timeOut.Second);

				// Counts only whole days. A start of 1 Jan 08:00 and an end of 3 Jan 07:00 span 1
				// day 23 hours, giving 1.
				PerformanceStudy.DaysAhead = historicalEnd.Subtract(historicalStart).Days;

				PerformanceStudy.IsNewStudy = false;
				return true;
			}
			return false;
		}

		public void Requery()
		{
			// The QueryExecuting flag stops a nested call from starting a second query. The
			// finally block clears the flag even when the commit or the query throws.
			if(QueryExecuting)
				return;

			QueryExecuting = true;
			try
			{
				PerformanceStudyEditorModel.Commit();
				PerformanceStudyPressureTableModel.ReQuery();
			}
			finally
			{
				QueryExecuting = false;
			}

		}

		public bool NeedsRequery
		{
			get
			{
				return PerformanceStudy.NeedsResetting;
			}
		}

		public PumpPerformanceStudyEditorModel PerformanceStudyEditorModel { get; private set; }

		public PerformanceStudyPressureDataTableModel PerformanceStudyPressureTableModel
		{
			get
			{
				// The model is built on first use. After DisposePerformanceStudyTable has nulled
				// the field, the next read builds it again.
				if(_performanceStudyTableModel == null)
				{
					_performanceStudyTableModel = 
						new PerformanceStudyPressureDataTableModel(
							PerformanceStudy.PressureDataTableManager, CurrentNumericPresentationManager);
					
					_performanceStudyTableModel.Position = -1;
				}
				return _performanceStudyTableModel;
			}
		}
		
		public override string Title
		{
			get { return TextManager.Current["PerformanceStudy_Summary_Title"]; }
		}

		public override string Description
		{
			get { return TextManager.Current["PerformanceStudy_Summary_Description"]; }
		}

		private void DisposePerformanceStudyTable()
		{
			// Safe to call repeatedly: the field is nulled even when it was already empty.
			if(_performanceStudyTableModel != null)
				_performanceStudyTableModel.Dispose();
			_performanceStudyTableModel = null;
		}

		private IModelingElementManager GetPerformanceStudyManager()
		{
			return CurrentProject.DomainDataSet.SupportElementManager(PerformanceStudyElementTypeID);
		}

		private bool QueryExecuting { get; set; }
	}
}
