/*
 * Shows a storm event's rainfall intensities as a table and graph against a generated, read-only
 * time column, and rebuilds the rows for a new time increment. TimeField takes its Start and Step
 * in hours from the owning storm event when that editor model has a current position, and zero
 * otherwise. ChangeIncrement reads the intensities in millimetres per hour and turns them into a
 * cumulative series using the previous increment. It passes that series with the sorted times to
 * TimeSeriesLibrary.ChangeTimeStep, converts the result back to intensities with the new
 * increment, and replaces every row in one batch edit.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.EngineeringLibrary.Rainfall;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall
{
	public class StormEventLibraryIntensitiesCollectionTableEditorModel : StormEventLibraryCollectionTableEditorModelBase
	{
        #region Constructors (1) 

        /// <summary>
        /// Builds the field definitions and then the columns once the base constructor has stored
        /// the time fields and storm event editor model, since columns look up the definitions the
        /// first call adds.
        /// </summary>
        public StormEventLibraryIntensitiesCollectionTableEditorModel( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IDictionary adictionaryTimeFields, StormEventEngineeringLibraryElementEditorModel aeditormodelStormEvents ) : base( aicflm, stringName, anpm, adictionaryTimeFields, aeditormodelStormEvents)
		{
			IsInitialized = true;
			
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();


		}

        #endregion Constructors 

        #region Properties (1) 

        public override bool SupportsSorting
        {
            get
            {
                return false;
            }

        }

        #endregion Properties 

        #region Methods (3) 

        // Public Methods (1) 

        public override void ChangeIncrement( double adoubleStart, double adoubleIncrement, double adoubleEnd, double adoublePreviousStart, double adoublePreviousIncrement, double adoublePreviousEnd)
		{
			// The working unit is switched to millimetres per hour before the values are read, so
			// the intensities arrive in that unit.
			IField field = CollectionFieldListManager.Field("StormEventIntensities_StormEventIntensity");
			( (IUnitizedField)field ).WorkingUnitIndex = UnitConversionManager.UnitIndex.MilliMetersPerHour;
			IDictionary dictionaryData = field.GetValues();
			IList arraylistData = new System.Collections.ArrayList(dictionaryData.Values); 
			// ArrayList.ToArray(typeof(double)) throws InvalidCastException if any stored value is
			// not a double.
			double[] adoubleData = (double[])((System.Collections.ArrayList)arraylistData).ToArray(typeof(double));




			// The previous increment is used because the stored intensities belong to the old
			// step; the cumulative result is sorted ascending to line up by position with the
			// ascending times.
			adoubleData = TimeSeriesLibrary.TranslateIntensityToCumulative( adoublePreviousIncrement, adoubleData);
			Array.Sort( adoubleData );
			
			IDictionary dictionayTime = TimeField.GetValues();
			double[] adoubleTime = (double[])new System.Collections.ArrayList(dictionayTime.Values).ToArray(typeof(double));
			// Times are sorted because the value order of an IDictionary is not guaranteed.
			Array.Sort( adoubleTime );
			
			double[] adoubleTimeNew;
			double[] adoubleCumulativeNew;

			// The new times and cumulative values come back through the out arrays.
			TimeSeriesLibrary.ChangeTimeStep( adoublePreviousIncrement, adoubleIncrement, adoubleStart, adoubleEnd, adoubleTime, adoubleData, out adoubleTimeNew, out adoubleCumulativeNew );

			// The resampled series is turned back into intensities with the new increment, which
			// spaces the new rows.
			adoubleData = TimeSeriesLibrary.TranslateCumulativeToIntensity( adoubleIncrement, adoubleCumulativeNew);


			// All rows go: indices 0 to Count-1 are listed first, so 4 rows give {0, 1, 2, 3}, and
			// RemoveIndices then takes them out together.
			IList arraylistRemove = new System.Collections.ArrayList( this.Count );
			for ( int i=0; i<this.Count; i++ )
			{
				arraylistRemove.Add( i );
			}

			RemoveIndices( arraylistRemove );
			TimeField.Clear();

			// The emptied time field gets the new start and step and is sized to the new time
			// count before values are written by index.
			TimeField.Start = adoubleStart;
			TimeField.Step = adoubleIncrement;
			TimeField.SetValues( SetValuesOperation.ArrayLength, adoubleTimeNew.Length );


			// Rows are added as {intensity, time}; the loop length comes from the cumulative array
			// while it indexes the intensity and time arrays, so all three must have the same
			// length.
			this.BeginBatchEdit();
			for ( int i=0; i<adoubleCumulativeNew.Length; i++ )
			{
				this.BatchAddNew( new object[]{adoubleData[i], adoubleTimeNew[i] } );
				TimeField.SetValue( i, adoubleTimeNew[i] );
			}

			this.EndBatchEdit();
		}

		// Protected Methods (2) 

        //****************************************************************************
		//	InitializeFieldDefinitions()
		//****************************************************************************
		protected override void InitializeFieldDefinitions()
		{
			// Skipped while IsInitialized is false, which holds until the base constructor has
			// stored the TimeFields and StormEventElementEditorModel read below.
			if ( IsInitialized )
			{
				// Clearing first keeps a repeated call from adding each definition twice.
				FieldDefinitions.Clear();

				IEditField efield = (IEditField)CollectionFieldListManager.Field("StormEventIntensities_StormEventIntensity");
				// Intensity uses the xDiameterDefault formatter; the next line reaches this
				// definition as the last entry of FieldDefinitions.
				FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, efield, efield.Name, efield.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.xDiameterDefault)]));
				((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues( false );

				// Only with a current element (position above NO_POSITION) are start time and
				// increment read, in hours, by its id; otherwise the time column starts at 0 with
				// a step of 0.
				if ( StormEventElementEditorModel != null && StormEventElementEditorModel.Position > NO_POSITION )
				{
					IField startTimeField = (IField)TimeFields[ "StormEvent_StartTime" ];
					( (IUnitizedField)startTimeField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
					IField incrementField = (IField)TimeFields[ "StormEvent_Increment" ];
					( (IUnitizedField)incrementField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
					TimeField.Start = (double) startTimeField.GetValue( StormEventElementEditorModel.ElementId );
					TimeField.Step = (double) incrementField.GetValue( StormEventElementEditorModel.ElementId );
				}
				else
				{
					TimeField.Start = 0;
					TimeField.Step = 0;
				}

				// The time column wraps TimeField itself and is made read-only, so its values are
				// set through Start, Step and ChangeIncrement rather than typed into the table.
				FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, TimeField, TimeField.Name, TimeField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.xShortDefault)]));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
				((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues( false );

			}
		}
		

        //****************************************************************************
		//	InitializeColumnDefinitions()
		//****************************************************************************
		protected override void InitializeColumnDefinitions()
		{
			// Time comes first, then intensity, each found by the name used when its definition
			// was added.
			if ( IsInitialized )
			{
				ColumnDefinitions.Add(new ColumnDefinition( FieldDefinitionNamed( TimeField.Name ), 15 ));
				ColumnDefinitions.Add(new ColumnDefinition( FieldDefinitionNamed( "StormEventIntensities_StormEventIntensity" ), 15 ));
			}
		}


        //****************************************************************************
		//	GraphFieldDefinitions()
		//****************************************************************************
		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			// Intensity is plotted on the bottom axis and time on the left axis, with the same
			// formatters as the table columns.
			IGraphFieldDefinition[] agraphfielddefinitions = new IGraphFieldDefinition[2];

			agraphfielddefinitions[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("StormEventIntensities_StormEventIntensity"), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.xDiameterDefault)]);
			agraphfielddefinitions[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), TimeField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.xShortDefault)]);

			return agraphfielddefinitions;
		}

        #endregion Methods 
	}
}
