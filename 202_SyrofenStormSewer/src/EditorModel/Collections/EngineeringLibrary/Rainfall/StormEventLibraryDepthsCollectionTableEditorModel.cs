/*
 * Shows a storm event's rainfall depths as a table and graph of depth against a generated,
 * read-only time column, and rebuilds the rows for a new time increment. The time column is the
 * inherited TimeField. Its Start and Step are read in hours from the owning storm event when that
 * editor model has a current position, and are zero otherwise. ChangeIncrement reads the depths in
 * inches and brings them to cumulative form. It passes them with the sorted times to
 * TimeSeriesLibrary.ChangeTimeStep, converts the result back if the stored series is incremental,
 * then removes every row and adds the new ones in one batch edit.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.EngineeringLibrary.Rainfall;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall
{
	public class StormEventLibraryDepthsCollectionTableEditorModel : StormEventLibraryCollectionTableEditorModelBase
	{
        #region Constructors (1) 

        /// <summary>
        /// Runs field and then column initialization after the base constructor has stored the time
        /// fields and storm event editor model; columns are built from name lookups of the
        /// definitions the first call adds.
        /// </summary>
        public StormEventLibraryDepthsCollectionTableEditorModel( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IDictionary adictionaryTimeFields, StormEventEngineeringLibraryElementEditorModel aeditormodelStormEvents ) : base( aicflm, stringName, anpm, adictionaryTimeFields, aeditormodelStormEvents)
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

        #region Methods (4) 

        // Public Methods (1) 

        public override void ChangeIncrement( double adoubleStart, double adoubleIncrement, double adoubleEnd, double adoublePreviousStart, double adoublePreviousIncrement, double adoublePreviousEnd)
		{
			// The storm event's StormEventDepthType binding decides whether stored depths are
			// incremental or cumulative; the cast throws if the value is not that enum.
			IBindingFieldDefinition bindingfielddefinition = StormEventElementEditorModel.BindingFieldDefinitionNamed( "StormEventDepthType" );
			StormEventDepthType stormeventdepthtype = (StormEventDepthType)bindingfielddefinition.Value;

			// The working unit is switched to inches before GetValues so the depths are read in
			// inches.
			IField field = CollectionFieldListManager.Field("StormEventDepths_StormEventDepth");
			( (IUnitizedField)field ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
			IDictionary dictionaryData = field.GetValues();
			IList arraylistData = new System.Collections.ArrayList(dictionaryData.Values); 
			// ArrayList.ToArray(typeof(double)) throws InvalidCastException if any value is not a
			// double.
			double[] adoubleData = (double[])((System.Collections.ArrayList)arraylistData).ToArray(typeof(double));

        	// Kept so the resampled cumulative series can be turned back into increments after
        	// ChangeTimeStep.
        	bool boolCurveConverted = (stormeventdepthtype == StormEventDepthType.IncrementalDepth);


			if ( stormeventdepthtype == StormEventDepthType.IncrementalDepth )
			{
				// Incremental values are reversed before accumulation: element i takes element
				// Length-1-i, as intLow walks down while i walks up, so [0.1, 0.2, 0.3] becomes
				// [0.3, 0.2, 0.1].
				double[] adoubleDataReversed = new double[ adoubleData.Length ];

				int intLow = adoubleData.Length - 1;

				for ( int i=0; i<adoubleData.Length; i++ )
				{
					adoubleDataReversed[i] = adoubleData[ intLow ];
					intLow --;
				}
				adoubleData = adoubleDataReversed;

				adoubleData = TimeSeriesLibrary.TranslateIncrementalToCumulative( adoubleData);
			}
			else
			{
				// A cumulative series never decreases, so sorting it ascending puts it in the same
				// order as the ascending times it is paired with by position.
				Array.Sort( adoubleData );
			}
			
			
			// Times come from TimeField's own values and are sorted, since the value order of an
			// IDictionary is not guaranteed.
			IDictionary dictionayTime = TimeField.GetValues();
			double[] adoubleTime = (double[])new System.Collections.ArrayList(dictionayTime.Values).ToArray(typeof(double));
			Array.Sort( adoubleTime );
			
			double[] adoubleTimeNew;
			double[] adoubleCumulativeNew;

			// The previous and new increments go in with the new start and end; the new times and
			// cumulative depths come back through the two out arrays.
			TimeSeriesLibrary.ChangeTimeStep( adoublePreviousIncrement, adoubleIncrement, adoubleStart, adoubleEnd, adoubleTime, adoubleData, out adoubleTimeNew, out adoubleCumulativeNew );

			if (boolCurveConverted)
			{
				adoubleCumulativeNew = TimeSeriesLibrary.TranslateCumulativeToIncremental( adoubleCumulativeNew);
			}


			// Every existing row is removed by listing all indices from 0 to Count-1, so 3 rows
			// give {0, 1, 2}; the list is complete before RemoveIndices changes Count.
			IList arraylistRemove = new System.Collections.ArrayList( this.Count );
			for ( int i=0; i<this.Count; i++ )
			{
				arraylistRemove.Add( i );
			}

			RemoveIndices( arraylistRemove );
			// The time field is emptied, given the new start and step, then sized to the number of
			// new times before values are written by index.
			TimeField.Clear();

			TimeField.Start = adoubleStart;
			TimeField.Step = adoubleIncrement;
			TimeField.SetValues( SetValuesOperation.ArrayLength, adoubleTimeNew.Length );


			// Rows are added as {depth, time} inside one batch edit; the loop runs over the depth
			// array but also indexes the time array, so both must have the same length or an
			// IndexOutOfRangeException follows.
			this.BeginBatchEdit();
			for ( int i=0; i<adoubleCumulativeNew.Length; i++ )
			{
				this.BatchAddNew( new object[]{ adoubleCumulativeNew[i], adoubleTimeNew[i] } );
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
			// Does nothing until IsInitialized is true, which the base constructor sets only after
			// storing the TimeFields and StormEventElementEditorModel read below.
			if ( IsInitialized )
			{
				// Clearing first lets a repeated call rebuild the definitions instead of adding
				// them twice.
				FieldDefinitions.Clear();

				IEditField efield = (IEditField)CollectionFieldListManager.Field("StormEventDepths_StormEventDepth");
				// Depth uses the xVelocityDefault formatter; the next line reaches this definition
				// as the last entry, so the order of add and cast must stay together.
				FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, efield, efield.Name, efield.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.xVelocityDefault)]));
				((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues( false );

				// A position above NO_POSITION means the storm event model has a current element
				// whose id can be read; otherwise the time column starts at 0 with a step of 0.
				if ( StormEventElementEditorModel != null && StormEventElementEditorModel.Position > NO_POSITION )
				{
					IField startTimeField = (IField)TimeFields[ "StormEvent_StartTime" ];
					( (IUnitizedField)startTimeField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
					IField incrementField = (IField)TimeFields[ "StormEvent_Increment" ];
					( (IUnitizedField)incrementField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
					// Both time fields were switched to hours just before, so Start and Step are
					// in hours; the cast throws if a stored value is not a double.
					TimeField.Start = (double) startTimeField.GetValue( StormEventElementEditorModel.ElementId );
					TimeField.Step = (double) incrementField.GetValue( StormEventElementEditorModel.ElementId );
				}
				else
				{
					TimeField.Start = 0;
					TimeField.Step = 0;
				}
					
				// The time column wraps TimeField itself rather than a manager field and is made
				// read-only in the table.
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
			// Time comes first, then depth; both are looked up by name, so
			// InitializeFieldDefinitions must already have added them.
			if ( IsInitialized )
			{
				ColumnDefinitions.Add(new ColumnDefinition( FieldDefinitionNamed( TimeField.Name ), 15 ));
				ColumnDefinitions.Add(new ColumnDefinition( FieldDefinitionNamed( "StormEventDepths_StormEventDepth" ), 15 ));
			}
		}


        //****************************************************************************
		//	GraphFieldDefinitions()
		//****************************************************************************
		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			// Depth is plotted on the bottom axis and time on the left axis, with the same
			// formatters as the table columns.
			IGraphFieldDefinition[] agraphfielddefinitions = new IGraphFieldDefinition[2];

			agraphfielddefinitions[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("StormEventDepths_StormEventDepth"), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.xVelocityDefault)]);
			agraphfielddefinitions[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), TimeField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.xShortDefault)]);

			return agraphfielddefinitions;
		}

        #endregion Methods 

	}
}
