/*
 * Presents one performance-study support element (class type 263) for a single pump as typed
 * properties that read and write the data set through the study's ID. The constructor first looks
 * for the study that belongs to the pump; if it finds none, it creates one and fills in defaults
 * for label, scenario, gauge elevations and dates. Fields are looked up by name once and kept in a
 * map, and Label comes from the modeling-element label. The include flag, interval count,
 * axis-limit flag and minimum and maximum system head live in lazily created in-memory fields
 * rather than in the data set. After setup, the constructor loads the system-head-curve times and
 * copies these settings into a SystemHeadCurveElement.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using System.Collections;
using Syrofen.Support.NumericalMethods;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance
{
    /// <summary>
    /// Used to encapsulate the different fields in v8i related to PerformanceStudies
    /// in a more intuitive and consistent
    /// </summary>
    public class PerformanceStudy : IDisposable, IEditLabeled
    {
        /// <summary>
        /// Class type id passed to SupportElementManager to reach performance-study elements.
        /// </summary>
        private const int PerformanceStudyClassTypeID = 263;

        private PerformanceStudyPressureDataTableManager _pressureDataTable;
        private bool _needsResetting;
        private DateTime _initialDate;
        private DateTime _initialTime;
        
        public PerformanceStudy(IDomainDataSet domainDataSet, NumericPresentationManager npm, int pumpID)
        {
            DomainDataSet = domainDataSet;
            NumericPresentationManager = npm;
            // Yields 0 when there is no study for this pump or when more than one matches, and 0
            // is treated as "create new".
            ID = GetPerformanceStudyIDFor(pumpID);

            if(ID == 0)
            {
                IsNewStudy = true;
                // ID must be set before the properties below, because each one reads or writes
                // through ID.
                ID = PerformanceStudyManager.Add();
                PumpID = pumpID;
                ScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
                // Builds an untitled-style label from the localized "PerformanceStudy" text,
                // checked against the labels already in the study manager.
                Label = UntitledNameLibrary.NewElementLabel(TextManager.Current["PerformanceStudy"], PerformanceStudyManager);
                
                //Elevation defaults
                SuctionGaugeElevation = GetPumpElevation(PumpID);
                // Both gauges start at the pump node's elevation, which GetPumpElevation returns
                // in the storage unit that these setters write.
                DischargeGaugeElevation = GetPumpElevation(PumpID);

                //Initial date and time default
                InitialDate = DateTime.Now;
                // The initial time is midnight of the initial date; for example, a creation at
                // 14:25 gives 00:00 on the same day.
                InitialTime = new DateTime(this.InitialDate.Year, this.InitialDate.Month, this.InitialDate.Day, 0, 0, 0);
                // DaysAhead is read from the newly added element, so both end fields become now
                // plus that stored count of days.
                DateType_Date = InitialDate.AddDays(DaysAhead);
                DateType_Time = InitialDate.AddDays(DaysAhead);
                // Setting InitialDate and InitialTime above turned the flag on, so it is turned
                // off again and a new study begins as not initialized.
                DateTimeInitialized = false;
            } else
            {
                IsNewStudy = false;
                PumpID = pumpID;
            }

            // Rebuilds the rows of the collection field from the current time ranges and writes
            // the result back through the SystemHeadCurveTimes setter.
            SystemHeadCurveTimes = LoadSystemHeadCurveTimes();
            // Copies the settings once; later changes to these properties are not pushed into
            // SystemHeadCurve.
            InitializeSystemHeadCurveElement();
            Page1SettingsChanged = false;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public ICollectionFieldListManager LoadSystemHeadCurveTimes()
        {
            return LoadSystemHeadCurveTimes(SystemHeadCurveTimes, false);
        }

        /// <summary>
        /// Replaces the rows of cflm with one row for each time-range element while keeping the
        /// selection per time. For example, old rows {0: false, 3600: true} and new times {0, 3600,
        /// 7200} first select row 0 by default, and then the earlier selections turn 0 off and 3600
        /// on, while 7200 stays off. A time repeated in the old rows makes dict.Add throw.
        /// </summary>
        public ICollectionFieldListManager LoadSystemHeadCurveTimes(ICollectionFieldListManager cflm, bool reload)
        {
            var timeRangeElementManager = new TimeRangeElementManager(DomainDataSet);
            //Convert the time to seconds
            var timeInSecondsDbField = (timeRangeElementManager.Field("TimeInSeconds") as IUnitizedField);
            // With no unit set, the stored time values are read as raw seconds, matching the rows'
            // unitless time field.
            timeInSecondsDbField.WorkingUnitIndex = UnitConversionManager.UnitIndex.None;
            
            //Changing this working unit index to unitless was a pain in the arse that cost me a day to figure out.
            //Basically, the collection field list manager wasn't loading correctly because, it would set the field's 
            //value to 0 and then reassign it, discarding the working unit that was there... which was why it
            //was necessary to pull this value out and save it prior to the cflm being created.
            IEditField collFieldMgrTimeInSecconds = cflm.Field("SystemHeadCurveTimes_Time") as IEditField;
            ((IUnitizedField)collFieldMgrTimeInSecconds).WorkingUnitIndex = UnitConversionManager.UnitIndex.None;
            IEditField collFieldMgrIsSelected = cflm.Field("SystemHeadCurveTimes_IsSelected") as IEditField;
            // The dictionary is sized to the new element count, and it is filled from the old
            // rows.
            IDictionary<double, bool> dict = DictionaryLibrary.NewDictionary<double, bool>( timeRangeElementManager.Count );

            for ( int i = 0; i < cflm.Count; i++ )
            {
                double time = (double)collFieldMgrTimeInSecconds.GetValue( i );
                bool isSelected = (bool)collFieldMgrIsSelected.GetValue( i );
                dict.Add( time, isSelected );
            }

            // The old rows are removed one at a time from the front until none are left.
            while ( cflm.Count > 0 )
            {
                cflm.Delete( 0 );
            }
            
            // The loop above always empties cflm, so this block always runs.
            if (cflm.Count == 0)
            {
                //point to element values...
                for (int i = 0; i < timeRangeElementManager.Count; i++)
                {
                    double value = timeInSecondsDbField.GetDoubleValue(i);

                    // Add returns the new row's id, and that id is used for the writes below.
                    int id = cflm.Add();

                    collFieldMgrIsSelected.SetValue(id, false);
                        
                    //Set the first element to selected by default..
                    if (i == 0)
                        collFieldMgrIsSelected.SetValue(id, true);

                    collFieldMgrTimeInSecconds.SetValue(id, value);
                }

                for ( int j = 0; j < cflm.Count; j++ )
                {
                    double time = (double)collFieldMgrTimeInSecconds.GetValue( j );

                    // Times that were not in the old rows keep the default selection.
                    if ( dict.ContainsKey( time ) )
                        collFieldMgrIsSelected.SetValue( j, dict[ time ] );
                }
            }
            
            return cflm;
        }

        /// <summary>
        /// Returns the pump node's elevation in the storage unit of the suction gauge elevation
        /// field, which is the unit the gauge elevation setters write.
        /// </summary>
        public double GetPumpElevation(int pumpID)
        {
            // This field object is the data set's own, so its working unit is changed in place and
            // is not put back.
            IUnitizedField elevationField = DomainDataSet.FieldManager.DomainElementField( "Physical_NodeElevation", "Physical", "StandardPump" ) as IUnitizedField;
            elevationField.WorkingUnitIndex = ((IUnitizedField)Field( "SuctionPressureType_GaugeElevation" )).StorageUnitIndex;
            return elevationField.GetDoubleValue( pumpID );
        }
        
        #region Properties
        public int ID
        {
            get;
            private set;
        }

        public string Label
        {
            get
            {
                    // Field maps "Label" to the modeling-element label rather than a
                    // support-element field.
                    return (string)Field("Label").GetValue( ID );
            }
            set
            {
                Field("Label").SetValue( ID, value );
            }
        }

        public bool IsNewStudy
        {
            get;
            set;
        }

        public int PumpID
        {
            get
            {
                // ReferenceField wraps the cached field in a new SupportReferenceField on every
                // call.
                return (int)ReferenceField("PerformanceStudy_PumpID").GetValue( ID );
            }
            set
            {
                ReferenceField("PerformanceStudy_PumpID").SetValue( ID, value );
            }
        }
        
        public int ScenarioID
        {
            get
            {
                return (int)Field("PerformanceStudy_ScenarioID").GetValue( ID );
            }
            set
            {
                Field("PerformanceStudy_ScenarioID").SetValue( ID, value );
            }
        }
        
        #region DATA SOURCES
        public int FlowSignalID
        {
            get
            {
                return (int)ReferenceField( "PerformanceStudy_FlowSignalID" ).GetValue( ID );
            }
            set
            {
                ReferenceField( "PerformanceStudy_FlowSignalID" ).SetValue( ID, value );
            }
        }

        public int SuctionPressureSignalID
        {
            get
            {
                return (int)ReferenceField( "PerformanceStudy_SuctionPressureSignalID" ).GetValue( ID );
            }
            set
            {
                ReferenceField( "PerformanceStudy_SuctionPressureSignalID" ).SetValue( ID, value );
            }
        }

        public int SuctionLevelSignalID
        {
            get
            {
                return (int)ReferenceField( "PerformanceStudy_SuctionLevelSignalID" ).GetValue( ID );
            }
            set
            {
                ReferenceField( "PerformanceStudy_SuctionLevelSignalID" ).SetValue( ID, value );
            }
        }
        
        public int DischargePressureSignalID
        {
            get
            {
                return (int)ReferenceField("PerformanceStudy_DischargePressureSignalID").GetValue( ID );
            }
            set
            {
                ReferenceField("PerformanceStudy_DischargePressureSignalID").SetValue( ID, value );
            }
        }

        public int DischargeLevelSignalID
        {
            get
            {
                return (int)ReferenceField("PerformanceStudy_DischargeLevelSignalID").GetValue( ID );
            }
            set
            {
                ReferenceField( "PerformanceStudy_DischargeLevelSignalID" ).SetValue( ID, value );
            }
        }

        public bool ComputeEfficiency
        {
            get
            {
                return (bool)Field( "PerformanceStudy_ComputeEfficiency" ).GetValue( ID );
            }
            set
            {
                Field( "PerformanceStudy_ComputeEfficiency" ).SetValue( ID, value );
            }
        }

        public int PowerSignalID
        {
            get
            {
                return (int)ReferenceField( "PerformanceStudy_PowerSignalID" ).GetValue( ID );
            }
            set
            {
                ReferenceField( "PerformanceStudy_PowerSignalID" ).SetValue( ID, value );
            }
        }
        #endregion

        #region Page 1
        
        public DateTime InitialDate
        {
            get
            {
                return (DateTime)Field( "PerformanceStudy_InitialDate" ).GetValue(ID);
            }
            set
            {
                // The stored value is read first, so that a write happens only when the date
                // really changes.
                _initialDate = this.InitialDate;

                //This block was necessary because setting the parent dates was updating the 
                //child date times. It would perpetually crash the forms, so the primary
                //forms, on which this field is updated, performs the continuity check.
                if ( value != _initialDate )
                {
                    Field( "PerformanceStudy_InitialDate" ).SetValue( ID, value );
                    // Only an actual change marks the date and time as initialized.
                    this.DateTimeInitialized = true;
                }
            }
        }

        public DateTime InitialTime
        {
            get
            {
                return (DateTime)Field( "PerformanceStudy_InitialTime" ).GetValue(ID);
            }
            set
            {
                _initialTime = this.InitialTime;

                // Writing the same time again leaves both the store and DateTimeInitialized
                // untouched.
                if ( value != _initialTime )
                {
                    Field( "PerformanceStudy_InitialTime" ).SetValue( ID, value );
                    this.DateTimeInitialized = true;
                }
            }
        }

        // This is an integer for number of days
        public int DaysAhead
        {
            get
            {
                return (int)Field("PerformanceStudy_DaysAhead").GetValue(ID);
            }
            set
            {
                Field("PerformanceStudy_DaysAhead").SetValue( ID, value );
            }
        }

        // Elevation calculation methods for the suction and discharge gauges.
        public SuctionDataTypeEnum SuctionDataType
        {
            get
            {
                return (SuctionDataTypeEnum)Field("SuctionDataType").GetValue(ID);
            }
            set
            {
                // The enum is stored as its integer value, and the getter casts it back.
                Field("SuctionDataType").SetValue( ID, (int)value );
            }
        }

        // Elevation calculation methods for the suction and discharge gauges.
        public DischargeDataTypeEnum DischargeDataType
        {
            get
            {
                return (DischargeDataTypeEnum)Field( "DischargeDataType" ).GetValue( ID );
            }
            set
            {
                Field( "DischargeDataType" ).SetValue( ID, (int)value );
            }
        }

        public double SuctionGaugeElevation
        {
            get
            {
                IUnitizedField gaugeElevationField = Field("SuctionPressureType_GaugeElevation") as IUnitizedField;
                // The cached field is shared, so the working unit is set to the storage unit
                // before every read and write, and values always move in storage units whatever
                // unit was left before.
                gaugeElevationField.WorkingUnitIndex = gaugeElevationField.StorageUnitIndex;
                return gaugeElevationField.GetDoubleValue(ID);
            }
            set
            {
                IUnitizedField gaugeElevationField = Field("SuctionPressureType_GaugeElevation") as IUnitizedField;
                gaugeElevationField.WorkingUnitIndex = gaugeElevationField.StorageUnitIndex;
                ((IEditField)gaugeElevationField).SetValue( ID, value );
            }
        }

        public double SuctionReferenceElevation
        {
            get
            {
                IUnitizedField referenceElevationField = Field("SuctionLevelType_ReferenceElevation") as IUnitizedField;
                referenceElevationField.WorkingUnitIndex = referenceElevationField.StorageUnitIndex;
                return referenceElevationField.GetDoubleValue(ID);
            }
            set
            {
                IUnitizedField referenceElevationField = Field("SuctionLevelType_ReferenceElevation") as IUnitizedField;
                referenceElevationField.WorkingUnitIndex = referenceElevationField.StorageUnitIndex;
                ((IEditField)referenceElevationField).SetValue( ID, value );
            }
        }

        public double DischargeGaugeElevation
        {
            get
            {
                IUnitizedField referenceElevationField = Field("DischargePressureType_GaugeElevation") as IUnitizedField;
                referenceElevationField.WorkingUnitIndex = referenceElevationField.StorageUnitIndex;
                return referenceElevationField.GetDoubleValue(ID);
            }
            set
            {
                IUnitizedField referenceElevationField = Field("DischargePressureType_GaugeElevation") as IUnitizedField;
                referenceElevationField.WorkingUnitIndex = referenceElevationField.StorageUnitIndex;
                ((IEditField)referenceElevationField).SetValue( ID, value );
            }
        }

        public double DischargeReferenceElevation
        {
            get
            {
                IUnitizedField referenceElevationField = Field("DischargeLevelType_ReferenceElevation") as IUnitizedField;
                referenceElevationField.WorkingUnitIndex = referenceElevationField.StorageUnitIndex;
                return referenceElevationField.GetDoubleValue(ID);
            }
            set
            {
                IUnitizedField referenceElevationField = Field("DischargeLevelType_ReferenceElevation") as IUnitizedField;
                referenceElevationField.WorkingUnitIndex = referenceElevationField.StorageUnitIndex;
                ((IEditField)referenceElevationField).SetValue( ID, value );
            }
        }

        #endregion

        #region Page 2
        public ICollectionFieldListManager SystemHeadCurveTimes
        {
            get
            {
                // The collection field holds one value, so id 0 is used and not ID.
                return SystemHeadCurveTimesField.GetValue( 0 ) as ICollectionFieldListManager;
            }
            set
            {
                SystemHeadCurveTimesField.SetValue( 0, value );
            }
        }

        public double ZeroFlowTolerance
        {
            get
            {
                IUnitizedField zeroFlowToleranceField = (Field("PerformanceStudy_ZeroFlowTolerance") as IUnitizedField);
                // As with the elevations, the tolerance is read and written in storage units.
                zeroFlowToleranceField.WorkingUnitIndex = zeroFlowToleranceField.StorageUnitIndex;
                return zeroFlowToleranceField.GetDoubleValue( ID );
            }
            set
            {
                IUnitizedField zeroFlowToleranceField = (Field("PerformanceStudy_ZeroFlowTolerance") as IUnitizedField);
                zeroFlowToleranceField.WorkingUnitIndex = zeroFlowToleranceField.StorageUnitIndex;
                ((IEditField)zeroFlowToleranceField).SetValue( ID, value );
            }
        }

        public bool IncludeSystemHeadCurves
        {
            get
            {
                // This flag lives only in memory, is not written to the study, and starts as false
                // on each new instance.
                return (bool) IncludeSystemHeadCurvesField.GetValue(0);
            }
            set
            {
                IncludeSystemHeadCurvesField.SetValue(0, value);
            }
        }
        
        public int NumberOfIntervals
        {
            get
            {
                // The in-memory field ignores ID and starts at 10.
                return (int)NumberOfIntervalsField.GetValue(ID);
            }
            set
            {
                NumberOfIntervalsField.SetValue( ID, value );
            }
        }

        public bool SpecifyVerticalAxisLimits
        {
            get
            {
                return (bool)SpecifyVerticalAxisLimitsField.GetValue(ID);
            }
            set
            {
                SpecifyVerticalAxisLimitsField.SetValue( ID, value );
            }
        }

        public double MinimumSystemHead
        {
            get
            {
                IUnitizedField minHeadField = MinimumSystemHeadField as IUnitizedField;
                // The in-memory field's storage unit is feet, so this reads and writes feet; a new
                // instance starts at 0.0.
                minHeadField.WorkingUnitIndex = minHeadField.StorageUnitIndex;
                return minHeadField.GetDoubleValue(ID);
            }
            set
            {
                IUnitizedField minHeadField = MinimumSystemHeadField as IUnitizedField;
                minHeadField.WorkingUnitIndex = minHeadField.StorageUnitIndex;
                ((IEditField)minHeadField).SetValue( ID, value);
            }
        }

        public double MaximumSystemHead
        {
            get
            {
                IUnitizedField maxHeadField = MaximumSystemHeadField as IUnitizedField;
                maxHeadField.WorkingUnitIndex = maxHeadField.StorageUnitIndex;
                return maxHeadField.GetDoubleValue(ID);
            }
            set
            {
                IUnitizedField maxHeadField = MaximumSystemHeadField as IUnitizedField;
                maxHeadField.WorkingUnitIndex = maxHeadField.StorageUnitIndex;
                ((IEditField)maxHeadField).SetValue( ID, value);
            }
        }

        public int EndDateType
        {
            get
            {
                // Read and written as a raw integer with no enum mapping.
                return (int) this.Field( "EndDateType" ).GetValue( ID );
            }
            set
            {
                this.Field( "EndDateType" ).SetValue( ID, value );
            }
        }

        public DateTime DateType_Date
        {
            get
            {
                return (DateTime)Field( "DateType_Date" ).GetValue( ID );
            }
            set
            {
                this.Field( "DateType_Date" ).SetValue( ID, value );
            }
        }

        public DateTime DateType_Time
        {
            get
            {
                return (DateTime)Field( "DateType_Time" ).GetValue( ID );
            }
            set
            {
                Field( "DateType_Time" ).SetValue( ID, value );
            }
        }

        /// <summary>
        /// Turned on by real changes to InitialDate or InitialTime, and turned off by the
        /// constructor for a new study and by setting NeedsResetting to true.
        /// </summary>
        public bool DateTimeInitialized { get; private set; }
        #endregion
        #endregion

        public PerformanceStudyPressureDataTableManager PressureDataTableManager
        {
            get
            {
                // Made lazily, and made again after Dispose has cleared it.
                if(_pressureDataTable == null)
                {
                    _pressureDataTable = new PerformanceStudyPressureDataTableManager(DomainDataSet, this, NumericPresentationManager);
                    // Clearing the flag lets a later Dispose dispose this new manager as well.
                    isDisposed = false;
                }
                return _pressureDataTable;
            }
        }

        public bool NeedsResetting
        {
            get { return _needsResetting; }
            set 
            {
                _needsResetting = value;
                // Setting this to false leaves DateTimeInitialized as it is.
                if ( _needsResetting )
                    this.DateTimeInitialized = false;
            }
        }
        
        #region System Head Curve
        /// <summary>
        /// A snapshot that the constructor takes; the field properties below do not update it.
        /// </summary>
        public SystemHeadCurveElement SystemHeadCurve { get; private set; }

		/// <summary>
		/// Used to set the SystemHeadCurveTimes collection field. 
		/// Does not affect the SystemHeadCurveElement object.
		/// </summary>
        public SystemHeadCurveTimesCollectionField SystemHeadCurveTimesField
        {
            get
            {
                if (_systemHeadCurvesField == null)
                {
                    _systemHeadCurvesField = new SystemHeadCurveTimesCollectionField();
                }
                return _systemHeadCurvesField;
            }
        }
        SystemHeadCurveTimesCollectionField _systemHeadCurvesField;

		/// <summary>
		/// Used to set the IncludeSystemHeadCurves field.
		/// Does not affect the SystemHeadCurveElement object.
		/// </summary>
        public IEditField IncludeSystemHeadCurvesField
        {
            get
            {
                if (_includeSystemHeadCurveField == null)
                {
					_includeSystemHeadCurveField = new IncludeSystemHeadCurvesField();
                }
                return _includeSystemHeadCurveField;
            }
        }
        IEditField _includeSystemHeadCurveField;

		/// <summary>
		/// Used to set the SpecifyVerticalAxisLimits field.
		/// Does not affect the SystemHeadCurveElement object.
		/// </summary>
        public IEditField SpecifyVerticalAxisLimitsField
        {
            get
            {
                if(_specifyVerticalAxisLimitsField == null)
                {
                        // In-memory boolean with id 1, starting as false.
                        _specifyVerticalAxisLimitsField = new PerformanceStudyGenericField
                        (1, "PerformanceStudy_SpecifyVerticalAxisLimits", FieldDataType.Boolean, false);
                }
                return _specifyVerticalAxisLimitsField;
            }
        }
        IEditField _specifyVerticalAxisLimitsField;

		/// <summary>
		/// Used to set the NumberOfIntervals field.
		/// Does not affect the SystemHeadCurveElement object.
		/// </summary>
        public IEditField NumberOfIntervalsField
        {
            get
            {
                if ( _numberOfIntervalsField == null )
                {
                    // In-memory integer with id 5, starting at 10.
                    _numberOfIntervalsField = new PerformanceStudyGenericField( 5, "PerformanceStudy_NumberOfIntervals", Syrofen.Support.Support.FieldDataType.Integer, 10 );
                }
                return _numberOfIntervalsField;
            }
        }
        IEditField _numberOfIntervalsField;

		/// <summary>
		/// Used to set the MinimumSystemHead field.
		/// Does not affect the SystemHeadCurveElement object.
		/// </summary>
        public IEditField MinimumSystemHeadField
        {
            get
            {
                if(_minimumSystemHeadField == null)
                {
                        // In-memory real with id 2, 0.0 and feet as storage and starting unit.
                        _minimumSystemHeadField = new PerformanceStudyGenericUnitizedField
                    (2,"PerformanceStudy_MinimumSystemHead", 0.0, UnitConversionManager.UnitIndex.Feet);
                }
                return _minimumSystemHeadField;
            }
        }
        IEditField _minimumSystemHeadField;

		/// <summary>
		/// Used to set the MaximumSystemHead field.
		/// Does not affect the SystemHeadCurveElement object.
		/// </summary>
        public IEditField MaximumSystemHeadField
        {
            get
            {
                if(_maximumSystemHeadField == null)
                {
                        // In-memory real with id 3, set up the same way as the minimum.
                        _maximumSystemHeadField = new PerformanceStudyGenericUnitizedField
                    (3,"PerformanceStudy_MaximumSystemHead", 0.0, UnitConversionManager.UnitIndex.Feet);
                }
                return _maximumSystemHeadField;
            }
        }
        IEditField _maximumSystemHeadField;

        /// <summary>
        /// Only the constructor writes this, setting it to false; other code sets it when needed.
        /// </summary>
        public bool Page1SettingsChanged { get; set; }

        private void InitializeSystemHeadCurveElement()
        {
            this.SystemHeadCurve = new SystemHeadCurveElement();
            this.SystemHeadCurve.ElementId = this.PumpID;
            this.SystemHeadCurve.Label = this.Label;
            this.SystemHeadCurve.NumberOfIntervals = this.NumberOfIntervals;
            this.SystemHeadCurve.SpecifyVerticalAxisLimits = this.SpecifyVerticalAxisLimits;
            this.SystemHeadCurve.MinimumSystemHead = this.MinimumSystemHead;
            this.SystemHeadCurve.MaximumSystemHead = this.MaximumSystemHead;
        }
        #endregion
        #region Dispose
        private bool isDisposed = false;

        private void Dispose(bool disposing)
        {
            // The flag keeps a second Dispose from disposing the same manager again.
            if(!isDisposed)
            {
                if(disposing)
                    if(_pressureDataTable != null )
                        _pressureDataTable.Dispose();
                isDisposed = true;
            }
            // The reference is cleared on every call, so the next PressureDataTableManager read
            // creates a new manager.
            _pressureDataTable = null;
        }

        #endregion

        #region Private Methods
        private int GetPerformanceStudyIDFor(int pumpID)
        {
            var supportElementManager = DomainDataSet.SupportElementManager(PerformanceStudyClassTypeID);
            FilterContextCollection filter = new FilterContextCollection();
            // Selects the study elements whose PumpID field equals the given pump.
            filter.Add(supportElementManager.SupportElementField("PerformanceStudy_PumpID"), ComparisonOperator.EqualTo, pumpID);
            // The delayed id collection is disposed when the block ends, on return as well.
            using (IHmIDDelayedCollection ids = supportElementManager.SelectElementIDs(new SortContextCollection(), filter))
            {
                // Only a single match counts; both no match and several matches fall through to 0.
                if (ids.Count == 1)
                    return ids[0];
            }

            return 0;
        }

        private IEditField Field(string name)
        {
            //In v8i, the performance study label is derived from the modeling element label
            //we want to disconnect that so that both may be updated independently
            if (name == "Label" && !FieldMap.ContainsKey(name))
            {
                // The label field is added once, and later calls take it from the map.
                FieldMap.Add(name, PerformanceStudyManager.ModelingElementField("Label") as IEditField);
            }else
            if( !FieldMap.ContainsKey(name))
                FieldMap.Add(name, PerformanceStudyManager.SupportElementField(name) as IEditField);

            // Each name is looked up in the manager only the first time; an unknown name stores
            // whatever the manager returns.
            return FieldMap[name];
        }

        private SupportReferenceField ReferenceField(string name)
        {
            return new SupportReferenceField(Field(name));
        }

        #endregion

        #region Private Properties

        private IDomainDataSet DomainDataSet { get; set; }

        private ISupportElementManager PerformanceStudyManager
        {
            get
            {
                // The manager is fetched from the data set again on every access, not cached.
                return DomainDataSet.SupportElementManager(PerformanceStudyClassTypeID);
            }
        }

        private NumericPresentationManager NumericPresentationManager { get; set; }

        private IDictionary<string, IEditField> _fieldMap;
        private IDictionary<string, IEditField> FieldMap
        {
            get
            {
                if ( _fieldMap == null )
                    _fieldMap = new Dictionary<string, IEditField>();

                return _fieldMap;
            }
        }

        #endregion
    }
}
