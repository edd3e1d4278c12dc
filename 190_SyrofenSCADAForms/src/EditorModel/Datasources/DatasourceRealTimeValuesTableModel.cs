/*
 * Builds a read-only grid of live readings for one datasource's signals, one row per signal sorted
 * by label, with columns for label, timestamp, value, raw value and, when the source reports it,
 * quality. Requery drives the work: it rebuilds field and column definitions, asks the manager for
 * the signal IDs whose datasource ID matches, loads their labels and then writes each signal's
 * current reading into the real-time edit fields. The grid later reads those fields back through
 * GetDateDateValue. The ElementIds and Labels collections filled by Requery are the state that
 * GetRealtimeValues depends on, so a read only sees signals from the latest query.
 */
using System;
using System.Collections;
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.SCADA.Forms.Domain.Datasources;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.SCADA.Forms.Library;
using Syrofen.SCADA.Forms.Support;
using Syrofen.SCADA.Domain;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources
	{
	/// <summary>Editor model for a datasource's real-time values.</summary>
	public class DatasourceRealTimeValuesTableModel : RealTimeEditorModelBase, IFlexGridTableEditorModel
		{
		public DatasourceRealTimeValuesTableModel(ElementIdDelegate datasourceIDDelegate, ScadaSourceDelegate scadaSourceDelegate,
			IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel eventChannel,
			UndoManager undomanager, IDomainProject project)
			: base(datasourceIDDelegate, scadaSourceDelegate, manager, npm, eventChannel, undomanager, project)
			{

			// Both collections must exist before InitializeColumnDefinitions runs, because it
			// appends to ColumnDefinitions directly.
			ColumnDefinitions = new ArrayList();
			Labels = new Hashtable();

			IncludeDateTimeAndValueColumns = false;

			InitializeColumnDefinitions();
			}

		public override void Requery(bool reset)
			{
			// Field definitions are rebuilt before columns because each column looks up its field
			// by name with FieldDefinitionNamed.
			this.FieldDefinitions.Clear();
			ColumnDefinitions.Clear();
			InitializeFieldDefinitions();
			// Rebuilding columns on every requery lets the quality column appear or disappear as
			// the current source's IsQuestionableAvailable changes.
			InitializeColumnDefinitions();
			IScadaSourceAdapter scadaSource = ScadaSourceDelegate();

			// Rows are loaded only when a source exists, supports real-time data and has a
			// positive datasource ID, and the model is either auto-refreshing or asked to reset.
			if (scadaSource != null && scadaSource.SupportsRealTimeData && ((AutoRefresh || reset) && DatasourceID > 0))
				{
				if (reset)
					{
					// Clearing the stored readings first means signals that the source no longer
					// returns are not shown with stale values.
					ResetValues();
					}

				IField signalFilterField = ((ISupportElementManager)Manager).SupportElementField(ScadaSupportElementFields.ScadaSignal_ScadaDatasourceID);
				IField signalSortField = Manager.ModelingElementField(ModelingElementFields.Label);

				FilterContextCollection filterContexts = new FilterContextCollection();
				filterContexts.Add(signalFilterField, ComparisonOperator.EqualTo, DatasourceID);

				SortContextCollection sortContexts = new SortContextCollection();
				sortContexts.Add(signalSortField, SortOrder.Ascending);
				// Sorting by label here fixes the row order, so row N is always the Nth signal by
				// label.
				base.ElementIds = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(sortContexts, filterContexts);
				IField labelsField = ((ISupportElementManager)Manager).SupportElementField(ScadaSupportElementFields.ScadaSignal_SignalLabel);
				// Labels maps signal ID to signal label; GetRealtimeValues uses it because the
				// source is read by label, not by ID.
				Labels = labelsField.GetValues(ElementIds);

				//Read the current real-time values
				if ((AutoRefresh || reset))
					{
					GetRealtimeValues();
					}
				}
			else
				{
				//Avoid pointer going out of range when model loses connection to source
				base.ElementIds = new HmIDCollection();
				}

			// Raised on both branches, so the grid redraws after a load and also after the rows
			// are cleared.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
			}

		/// <summary>
		/// Rows carry no header text; the label is shown in its own column instead.
		/// </summary>
		public string GetRowLabelAt(int aindex)
			{
			return string.Empty;
			}

		public override bool AllowNew
			{
			get
				{
				return false;
				}
			}

		public override bool AllowEdit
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
				return false;
				}
			}

		public IList ColumnDefinitions { get; private set; }

		public bool SupportsColumnLabelEditing {get {return false;}}

		public bool SupportsColumnReordering {get {return false;}}

		public bool SupportsColumnWidthResizing {get {return true;}}

		public bool SupportsRowHeightResizing {get {return true;}}

		public bool SupportsRowReordering {get {return false;}}

		public bool SupportsSorting {get{return false;}}

		public int RowHeaderColumnWidthInCharacters
			{
			get
				{
				return 3;
				}
			}

		protected override void InitializeElementIds()
			{
			ElementIds = new HmIDCollection();
			}

		/// <summary>
		/// Clears the stored value, raw value, timestamp and quality for all signals, then tells
		/// the grid to redraw.
		/// </summary>
		private void ResetValues()
			{
			DomainFieldDefinition realTimeValueFieldDef = (DomainFieldDefinition)FieldDefinitionNamed(ScadaFieldNames.SignalRealTimeValueField);
			DomainFieldDefinition realtimeRawValueFieldDef = (DomainFieldDefinition)FieldDefinitionNamed(ScadaFieldNames.SignalRealTimeRawValueField);
			DomainFieldDefinition realTimeDateTimeValueFieldDef = (DomainFieldDefinition)FieldDefinitionNamed(ScadaFieldNames.SignalRealTimeDateTimeField);
			DomainFieldDefinition realTimeQualityFieldDef = (DomainFieldDefinition)FieldDefinitionNamed(ScadaFieldNames.SignalRealTimeQualityField);

			((SignalRealTimeValueUnitizedField)realTimeValueFieldDef.GetAttribute()).Reset();
			((SignalRealtimeRawValueField)realtimeRawValueFieldDef.GetAttribute()).Reset();
			((SignalRealTimeDateTimeField)realTimeDateTimeValueFieldDef.GetAttribute()).Reset();
			((SignalRealtimeQualityField)realTimeQualityFieldDef.GetAttribute()).Reset();

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
			}

		/// <summary>
		/// The second argument is the column width: label 30, timestamp 25, value 15, raw value 15,
		/// and quality 25 when that column is added.
		/// </summary>
		private void InitializeColumnDefinitions()
			{
			ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed(ModelingElementFields.Label), 30));
			ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed(ScadaFieldNames.SignalRealTimeDateTimeField), 25));
			ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed(ScadaFieldNames.SignalRealTimeValueField), 15));
			ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed(ScadaFieldNames.SignalRealTimeRawValueField), 15));

			IScadaSourceAdapter source = ScadaSourceDelegate();
			if (source != null && source.IsQuestionableAvailable)
				{
				ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed(ScadaFieldNames.SignalRealTimeQualityField), 25));
				}
			}

		/// <summary>
		/// Opens the source only if it is available and not already open, then writes one reading
		/// per signal into the four real-time fields, keyed by signal ID. If the source is null, no
		/// field is written.
		/// </summary>
		private void GetRealtimeValues()
			{
			IScadaSourceAdapter scadaSource = ScadaSourceDelegate();
			if(SCADAFormsLibrary.IsSourceAvailable(scadaSource) && !scadaSource.IsOpen())
				{
				scadaSource.Open();
				}

			DomainFieldDefinition realTimeValueFieldDef = (DomainFieldDefinition)FieldDefinitionNamed(ScadaFieldNames.SignalRealTimeValueField);
			IEditField realTimeValueField = realTimeValueFieldDef.GetAttribute() as IEditField;

			DomainFieldDefinition realTimeRawValueFieldDef = (DomainFieldDefinition)FieldDefinitionNamed(ScadaFieldNames.SignalRealTimeRawValueField);
			IEditField realTimeRawValueField = realTimeRawValueFieldDef.GetAttribute() as IEditField;

			DomainFieldDefinition realTimeDateTimeValueFieldDef = (DomainFieldDefinition)FieldDefinitionNamed(ScadaFieldNames.SignalRealTimeDateTimeField);
			IEditField realTimeDateTimeValueField = realTimeDateTimeValueFieldDef.GetAttribute() as IEditField;

			DomainFieldDefinition realTimeQualityFieldDef = (DomainFieldDefinition)FieldDefinitionNamed(ScadaFieldNames.SignalRealTimeQualityField);
			IEditField realTimeQualityField = realTimeQualityFieldDef.GetAttribute() as IEditField;

			for (int i = 0; i < ElementIds.Count; i++)
				{
				int signalID = ElementIds[i];
				if (scadaSource != null && scadaSource.SupportsRealTimeData)
					{
					// The label lookup assumes every ID in ElementIds has an entry in Labels,
					// which holds when both come from the same Requery.
					ISignalValue signalValue = scadaSource.ReadRealTimeValue((string)Labels[signalID]);
					if (signalValue != null)
						{
						realTimeValueField.SetValue(signalID, signalValue.Value);
						// The raw text is kept only when the numeric value is NaN: a reading of
						// 12.5 stores an empty raw value, while a NaN reading stores its RawValue
						// text.
						realTimeRawValueField.SetValue(signalID, double.IsNaN(signalValue.Value) ? signalValue.RawValue : String.Empty);
						realTimeDateTimeValueField.SetValue(signalID, signalValue.TimeStamp);
						realTimeQualityField.SetValue(signalID, (int)signalValue.Quality);
						}
					else
						{
						//Signal value is null, so no signalValue was returned from the datasource
						realTimeValueField.SetValue(signalID, double.NaN);
						// With no reading, the row shows NaN, an empty raw value, the current time
						// and the goodLocalOverride quality.
						realTimeRawValueField.SetValue(signalID, String.Empty);
						realTimeDateTimeValueField.SetValue(signalID, DateTime.Now);
                        realTimeQualityField.SetValue(signalID, (int)SignalValueQuality.goodLocalOverride);
						}
					}
				else if (scadaSource != null && !scadaSource.SupportsRealTimeData)
					{
					realTimeValueField.SetValue(signalID, double.NaN);
					realTimeRawValueField.SetValue(signalID, String.Empty);
					realTimeDateTimeValueField.SetValue(signalID, DateTime.Now);
                    realTimeQualityField.SetValue(signalID, (int)SignalValueQuality.goodLocalOverride);
					}
				}
			}

		private IDictionary Labels { get; set; }

		private bool IncludeDateTimeAndValueColumns { get; set; }

		/// <summary>
		/// Reads the stored value straight from the field's attribute for the given signal ID; fd
		/// is expected to be a DomainFieldDefinition.
		/// </summary>
		protected override object GetDateDateValue(IFieldDefinition fd, int id)
			{
			DomainFieldDefinition dfd = fd as DomainFieldDefinition;
			return dfd.GetAttribute().GetValue(id);
			}

		}
	}
