/*
 * Builds a one-series line chart of a signal's historical readings from a DataView. The data
 * source's configured time, value and questionable column names choose the columns that are read.
 * Each row's time becomes hours after the data source's historical start date and time, and rows
 * may be dropped when questionable readings are excluded. The constructor stores its inputs and
 * then runs Initialize, which loads the arrays and registers the series. The base-class overrides
 * return empty names, false or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.SCADA.Domain.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.EditorModel;

namespace Syrofen.SCADA.Forms.EditorModel.Signals
{
    /// <summary>
    /// 
    /// </summary>
    public class SignalHistoricalDataGraphModel : DomainGraphModel
    {
		#region Constructors
		/// <summary>
		/// 
		/// </summary>
		/// <param name="datasourceID"></param>
		/// <param name="domainDataSet"></param>
		/// <param name="graphElementManager"></param>
		/// <param name="dataView"></param>
		public SignalHistoricalDataGraphModel( int datasourceID, int signalID, IDomainDataSet domainDataSet, GraphElementManager graphElementManager,
			DataView dataView, bool excludeQuestionable, NumericPresentationManager numericPresentationManager )
            : base( domainDataSet, new GraphElement( 1, graphElementManager, numericPresentationManager, domainDataSet), numericPresentationManager )
		{
			// All four properties must be set before Initialize, which reads them through LoadData
			// and GetStartDateTime.
			DataSourceID			= datasourceID;
			SignalID				= signalID;
			ExcludeQuestionable		= excludeQuestionable;
			DataView				= dataView;

			Initialize();
		}
		#endregion Constructors

        #region Public Methods
        /// <summary>
        /// 
        /// </summary>
        /// <param name="scenarioId"></param>
        /// <returns></returns>
		public override DateTime GetSimulationStartDateTime( int scenarioId )
		{
			// The scenario id is ignored; every scenario starts at the data source's historical
			// start.
			return GetStartDateTime();
		}
		#endregion Public Methods
		#region Private Methods;
		/// <summary>
		/// 
		/// </summary>
		/// <param name="start"></param>
		/// <param name="times"></param>
		/// <param name="values"></param>
		private void LoadData( DateTime start, out double[] times, out double[] values )
		{
			ISupportElementManager dataSource	= DomainDataSet.SupportElementManager( ( int )SupportElementType.ScadaDataSource );
			ISupportElementManager signal		= DomainDataSet.SupportElementManager( ( int )SupportElementType.ScadaSignal );
			IField				   labelField	= signal.ModelingElementField( "Label" );
			IField				   timeField	= dataSource.SupportElementField( "ScadaDataSource_TimeStampField" );
			IField				   valueField	= dataSource.SupportElementField( "ScadaDataSource_ValueField" );
			IField				   questionableField	= dataSource.SupportElementField( "ScadaDataSource_QuestionableField" );
			IField				   formatField	= dataSource.SupportElementField( "SourceFormat" );

			// Column names come from the data-source record and fall back to each field's default
			// when blank.
			ScadaSourceFormatType  sourceType	= ( ScadaSourceFormatType )formatField.GetValue( DataSourceID );

			string		predefinedTimeField	= ( string )timeField.GetValue( DataSourceID );
			string		predefinedValueField= ( string )valueField.GetValue( DataSourceID );
			string		predefinedQuestionableField	= ( string )questionableField.GetValue( DataSourceID );
			
			if ( string.IsNullOrEmpty( predefinedTimeField ) )
			{
				predefinedTimeField = ( string )( ( IEditField )timeField ).DefaultValue;
			}

			// For the Multiple source format the configured value column is never used; the field
			// default is used instead.
			if ( sourceType == ScadaSourceFormatType.Multiple || string.IsNullOrEmpty( predefinedValueField ) )
			{
				predefinedValueField = ( string )( ( IEditField )valueField ).DefaultValue;
			}

			if ( string.IsNullOrEmpty( predefinedQuestionableField ) )
			{
				predefinedQuestionableField = ( string )( ( IEditField )questionableField ).DefaultValue;
			}

			// Questionable flags are read only if that column exists in the view's table.
			bool questionableFieldAvailable	= DataView.Table.Columns.Contains( predefinedQuestionableField );

			List<double> timeResult = new List<double>( DataView.Count );
			List<double> valueResult= new List<double>( DataView.Count );
			
			// This stays true when the column is absent, and in that case it is never read.
			bool boolQuestionableField = true;

			if ( questionableFieldAvailable )
			{
				boolQuestionableField = DataView.Table.Columns[ predefinedQuestionableField ].DataType == typeof( bool );
			}

			for ( int i = 0; i < DataView.Count; i++ )
			{
				bool valid = true;

				double doubleValue	= double.NaN;
				
				// A database null is not null here. Its ToString is empty, so TryParse fails and
				// the value becomes NaN.
				if ( DataView[ i ][ predefinedValueField ] != null )
				{
					object value		= DataView[ i ][ predefinedValueField ];

					// Boolean readings chart as numbers: true becomes -1 and false becomes 0.
					if ( value is bool )
					{
						value = ( bool )value ? -1 : 0;
					}

					if ( !double.TryParse( value.ToString(), out doubleValue ) )
					{
						doubleValue = double.NaN;
					}
				}

				// Filtering happens only when ExcludeQuestionable is set; otherwise every row is
				// kept, including rows with NaN values.
				if ( questionableFieldAvailable && ExcludeQuestionable )
				{
					if ( boolQuestionableField )
					{
						// A true flag drops the row. A null or non-boolean cell counts as not
						// questionable, so the row is kept.
						valid = ! ( DataView[ i ][ predefinedQuestionableField ] as bool? ?? false );
					}
					else
					{
						bool.TryParse( DataView[ i ][ predefinedQuestionableField ].ToString(), out valid );
					}
				}
				else if ( !questionableFieldAvailable && ExcludeQuestionable &&	double.IsNaN(doubleValue) )
				{
					//If there is no question data field and ouput vlaye is not a number then
					//this row data is consider as invalid in order to keep the hydraulic
					//caculation valid.
					valid = false;
				}

				if ( valid )
				{
					// ToDateTime falls back to the current time for missing or unparseable
					// timestamps.
					DateTime	dt			= ToDateTime( DataView[ i ][ predefinedTimeField ] );
					// Example: with a start of 08:00, a row stamped 09:30 gives 1.5. Earlier
					// stamps give negative hours.
					double		doubleTime	= ( dt - start ).TotalHours;
				
					timeResult.Add( doubleTime );
					valueResult.Add( doubleValue );
				}
			}

			// Kept rows stay in view order, and the times and values arrays have equal length.
			times	= timeResult.ToArray();
			values	= valueResult.ToArray();
		}

		/// <summary>
		/// Charts the signal's readings: one line of the values against the hours after the
		/// data source's historical start.
		/// </summary>
		private void Initialize()
		{
			double[] times;
			double[] values;
			// Data is loaded relative to the same start time that GetSimulationStartDateTime
			// returns.
			LoadData( GetStartDateTime(), out times, out values );

			IGraphFieldDefinition[] fieldDefinitions = new IGraphFieldDefinition[]
			{
				new SignalValuesGraphFieldDefinition( AxisType.Time, this, "Time", times ),
				new SignalValuesGraphFieldDefinition( AxisType.LeftAxis, this, "Value", values )
			};
			SetFieldDefinitions( fieldDefinitions );

			string label = ( string )DomainDataSet.SupportElementManager( ( int )SupportElementType.ScadaSignal ).ModelingElementField( "Label" ).GetValue( SignalID );
			// The series is keyed by the signal id and titled with the signal's Label.
			GraphSeriesModels.Add( new GraphSeriesModel( SignalID, label, ChartType.Line, fieldDefinitions ) );
		}

		private DateTime GetStartDateTime()
		{
			DateTime start						= DateTime.Now;
			ISupportElementManager dataSource	= DomainDataSet.SupportElementManager( ( int )SupportElementType.ScadaDataSource );
			
			IField				   dateField	= dataSource.SupportElementField( "ScadaDataSource_HistoricalStartDate" );
			IField				   timeField    = dataSource.SupportElementField( "ScadaDataSource_HistoricalStartTime" );
			
			DateTime startDate					= ( DateTime )dateField.GetValue( DataSourceID );
			DateTime startTime					= ( DateTime )timeField.GetValue( DataSourceID );

			// Takes year, month and day from the date field and hour and minute from the time
			// field, and drops seconds. For example, a time of 14:37:52 contributes 14:37:00.
			return new DateTime( startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, 0 );
		}
		#endregion Private Methods;
        #region Protected Methods
        /// <summary>
        /// 
        /// </summary>
        protected override string SimulationStartDateFieldName
        {
            // These field names are empty and the factories below return null or false. The only
            // series this model shows is the one added in Initialize.
            get { return string.Empty; }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override string SimulationStartTimeFieldName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override string DurationFieldName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="calculationOptionsId"></param>
        /// <returns></returns>
        protected override bool HasDurationField(int calculationOptionsId)
        {
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        protected override string NumericalEngineTypeName
        {
			get { return string.Empty; }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override IDictionary GetDefaultElementTypeIdFieldCollectionMap()
        {
			return null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="scenario"></param>
        /// <returns></returns>
        protected override string GetActiveNumericalEngineTypeName(IScenario scenario)
        {
			return string.Empty;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="axisType"></param>
        /// <param name="field"></param>
        /// <param name="numericFormatter"></param>
        /// <param name="minYValueUnit"></param>
        /// <returns></returns>
        protected override IGraphFieldDefinition NewGraphFieldDefinition(AxisType axisType, IUnitizedField field, NumericFormatter numericFormatter, Unit minYValueUnit)
        {
			return null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="scenario"></param>
        /// <param name="modelingElement"></param>
        /// <param name="field"></param>
        /// <param name="fieldDefs"></param>
        /// <returns></returns>
        protected override IGraphSeriesModel NewGraphSeriesModel(IScenario scenario, IModelingElement modelingElement, IUnitizedField field, IGraphFieldDefinition[] fieldDefs)
        {
			return null;
        }
		#endregion Protected Methods
		#region Private Methods
		/// <summary>
		/// A null input, or text that DateTime.TryParse rejects, yields the current time.
		/// </summary>
		private DateTime ToDateTime( object value )
		{
			DateTime result = DateTime.Now;

			if ( value != null )
			{
				if ( !DateTime.TryParse( value.ToString(), out result ) )
				{
					result = DateTime.Now;
				}
			}

			return result;
		}
		#endregion Private Methods
		#region Private Properties
		/// <summary>
		/// 
		/// </summary>
		private int DataSourceID { get; set; }

		/// <summary>
		/// 
		/// </summary>
		private int SignalID { get; set; }

		/// <summary>
		/// 
		/// </summary>
		private DataView DataView { get; set; }

		/// <summary>
		/// 
		/// </summary>
		private bool ExcludeQuestionable { get; set; }
		#endregion Private Properties
    }
}
