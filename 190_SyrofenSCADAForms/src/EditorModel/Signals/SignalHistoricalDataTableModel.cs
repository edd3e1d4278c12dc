/*
 * Read-only grid model over a data table of SCADA signal readings. Its columns are chosen by the
 * names an IScadaSourceAdapter reports for the name, value, date-time, raw value and questionable
 * fields. Field definitions are created for just those fields, and columns are then laid out in a
 * fixed order with fixed widths. The same DataView can be turned into a
 * SignalHistoricalDataGraphModel for charting.
 */
using System.Collections.Generic;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using System.Collections;
using System.Globalization;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;

namespace Syrofen.SCADA.Forms.EditorModel.Signals
{
    /// <summary>
    /// This is the signal history data model.
    /// </summary>
    public class SignalHistoricalDataTableModel : DisconnectedDataEditorModelBase, IFlexGridTableEditorModel
    {
        #region Constructors

        /// <summary>
        /// 
        /// </summary>
        /// <param name="amanager"></param>
        /// <param name="scadaSource"></param>
        /// <param name="anpm"></param>
        public SignalHistoricalDataTableModel(IDataTableManager amanager, IScadaSourceAdapter scadaSource, 
			NumericPresentationManager anpm)
            : base("SignalHistoricalDataTableModel", amanager, anpm)
        {
            ScadaSource = scadaSource;
            // ColumnDefinitions is created before the two initializers run, since
            // InitializeColumnDefinitions adds to it.
            ColumnDefinitions = new ArrayList();    

            // Field definitions must exist first because column setup looks them up by name.
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
           
        }

        #endregion

        #region ITableEditorModel Members
		/// <summary>
		/// Gets the label of the row
		/// </summary>
		/// <param name="aindex"></param>
		/// <returns></returns>
		public string GetRowLabelAt( int aindex )
		{
			// Rows are numbered from 1, so index 0 shows "1".
			return (aindex + 1).ToString();
		}
        #endregion

        #region IFlexGridTableEditorModel Members

        /// <summary>
        /// Gets number of characters in width of row header column.
        /// </summary>
        public int RowHeaderColumnWidthInCharacters
        {
            get
            {
                return 10;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public IList ColumnDefinitions { get; private set; }

        /// <summary>
        /// 
        /// </summary>
		public IGraphModel NewGraphModel(int dataSourceID, int signalID, IDomainDataSet domainDataSet, bool excludeQuestionable, GraphElementManager graphElementManager)
		{
			// An empty view yields no graph model, so callers must handle a null result.
			if ( base.DataView.Count == 0 )
			{
				return null;
			}

			// The graph model is given this model's DataView, so it reads the same rows as the
			// grid.
			return new SignalHistoricalDataGraphModel( dataSourceID, signalID, domainDataSet, graphElementManager, 
			  DataView, excludeQuestionable, this.NumericPresentationManager );
		}
        #endregion

        #region IDataTableEditorModel Members

        /// <summary>
        /// 
        /// </summary>
        public override bool AllowEdit
        {
            // Editing is always off, and assignments to AllowEdit are ignored.
            get
            { return false; }
            set
            { }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool SupportsColumnLabelEditing
        { get { return false; } }

        /// <summary>
        /// 
        /// </summary>
        public bool SupportsColumnReordering
        { get { return false; } }

        /// <summary>
        /// 
        /// </summary>
        public bool SupportsColumnWidthResizing
        { get { return true; } }

        /// <summary>
        /// 
        /// </summary>
        public bool SupportsRowHeightResizing
        { get { return true; } }

        /// <summary>
        /// 
        /// </summary>
        public bool SupportsRowReordering
        { get { return false; } }

        /// <summary>
        /// 
        /// </summary>
        public bool SupportsSorting
        { get { return false; } }

        #endregion

        #region ElementManagerEditorModel Members

        /// <summary>
        /// Initializes the field definitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if ( ScadaSource == null )
                return;

            // Fields whose names match none of the adapter's five field names get no definition
            // and therefore no column.
            FieldCollection collection = ElementManager.SupportedFields();
			
			for ( int i = 0; i < collection.Count; i++ )
            {
                IField	field			= collection[ i ];
                IFieldDefinition fieldDef  = null;

                if (	field.Name == ScadaSource.SignalNameField )
                {
                    fieldDef = FieldDefinition.NewFieldDefinition( this, field );
                }
				else if ( field.Name == ScadaSource.SignalValueField )
                {
					// Values are shown with the four-decimal-place formatter.
					fieldDef = new UnitizedFieldDefinition(this, field, field.Name,
						NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.FourDecimalPlaces ) ] );
                }
				else if ( field.Name == ScadaSource.SignalDateTimeField )
                {
                    // Date-times use the current culture's short date and short time patterns
                    // joined by a space, for example M/d/yyyy h:mm tt under en-US.
                    fieldDef = new DateTimeFieldDefinition(this, field, field.Name);
                    (( DateTimeFieldDefinition )fieldDef).Format = DateTimeFormat.Custom;
                    (( DateTimeFieldDefinition )fieldDef).CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                        CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
                }
				else if ( field.Name == ScadaSource.SignalRawValueField )
                {
					fieldDef = FieldDefinition.NewFieldDefinition( this, field );
                }
				else if ( field.Name == ScadaSource.SignalQuestionableField )
                {
					fieldDef = FieldDefinition.NewFieldDefinition( this, field );
				}

				// Every definition created here is read-only, matching AllowEdit.
				if ( fieldDef != null )
				{
					( ( FieldDefinitionBase )fieldDef ).ReadOnly = true;
					FieldDefinitions.Add( fieldDef );
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private void InitializeColumnDefinitions()
		{
            // The signal name field gets a definition but no column; only date, value, raw value
            // and questionable are laid out.
            string dateFieldName	= ScadaSource.SignalDateTimeField;
            string valueFieldName	= ScadaSource.SignalValueField;
		    string rawValueFieldName= ScadaSource.SignalRawValueField;
            string questionableFieldName = string.Empty;
            
            // The questionable column is looked up by its adapter name only when the adapter
            // reports it as available.
            if ( ScadaSource.IsQuestionableAvailable )
            {
                questionableFieldName = ScadaSource.SignalQuestionableField;
            }

			IFieldDefinition dateFieldDefinition	= FieldDefinitionNamed( dateFieldName );
			IFieldDefinition valueFieldDefinition	= FieldDefinitionNamed( valueFieldName );
            IFieldDefinition rawValueFieldDefinition= FieldDefinitionNamed( rawValueFieldName );
            IFieldDefinition questionableFieldDefinition = FieldDefinitionNamed( questionableFieldName );

			// Columns are added in this fixed order: date at 30 wide, then value, raw value and
			// questionable at 15 each. Any field with no definition is skipped.
			if ( dateFieldDefinition != null )
			{
				ColumnDefinitions.Add( new ColumnDefinition( dateFieldDefinition, 30 ) );
			}

			if ( valueFieldDefinition != null )
			{
				ColumnDefinitions.Add( new ColumnDefinition( valueFieldDefinition, 15 ) );
			}

			if ( rawValueFieldDefinition != null )
			{
					ColumnDefinitions.Add( new ColumnDefinition( rawValueFieldDefinition, 15 ) );
			}

            if ( questionableFieldDefinition != null )
            {
                ColumnDefinitions.Add( new ColumnDefinition( questionableFieldDefinition, 15 ) );
            }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Set in the constructor and read by both initializers to match field names.
		/// </summary>
		private IScadaSourceAdapter ScadaSource { get; set; }

		#endregion Properties
	}
}
