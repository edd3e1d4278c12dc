/*
 * Shared base for storm sewer profile adapters, supplying helpers that read domain and result
 * fields in the profile's working units. GetUnitizedFieldValue is the common entry point: it sets
 * a field's working unit from the requested profile unit type, then reads either a static value or
 * a time-variant result at the active scenario's active time step. Conduit heights, node invert
 * elevations, maximum hydraulic grade over time and collection aggregates are built on that entry
 * point, so each returns values in the profile's display units. Derived classes supply
 * SignedLength, and the only shared state is a static cached "not available" text used when NaN
 * values are formatted.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Framework.Support;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

/*
- Constants
- Class stuff
- Properties
- Methods - Overrides
- Methods - Protected
- Methods - Private
- Enumerations
*/

namespace Syrofen.StormSewer.Support.Profiling
{
	/// <summary>
	/// Summary description for StormSewerProfileComponentAdapterBase.
	/// </summary>
	public abstract class StormSewerProfileComponentAdapterBase : ProfileComponentAdapter
	{
        #region Constants

        public const double STATION_TOLERANCE = .001;
        public const double ELEV_TOLERANCE = .0025;
        public const double SMALL_FLOW = .00001;

        #endregion // Constants
        #region Class stuff

        /// <summary>
        /// Sentinel for "no value found", compared with exact equality in GetMaxRendatiaOfAllTimesteps.
        /// It is returned without unit conversion, so it keeps this exact value for callers to test
        /// against.
        /// </summary>
        protected const int BAD_VALUE = -234433324;

        /// <summary>
        /// Localized "not available" text, cached on first use.
        /// </summary>
        private static string m_LocalizedCachedNAString = null;

        /// <summary>
        /// Picks which aggregate GetSingleUnitizedValueFromValueCollection returns from a
        /// collection's values: the smallest, the largest, or the largest minus the smallest.
        /// </summary>
        protected enum CollectionResultType
        {
            Minimum,
            Maximum,
            MaximumDifference
        }

        #endregion // Class stuff
        #region Properties

		/// <summary>
		/// Enforce overriders to implement
		/// </summary>
		public abstract double SignedLength
		{
			 get;
		}

		/// <summary>
		/// Passes every argument to the base adapter unchanged and adds no state of its own; each
		/// unit is paired with its display decimal digits for stations, elevations, discharge,
		/// slope and rise.
		/// </summary>
		public StormSewerProfileComponentAdapterBase( ProfileSettingsElement aprofileSettingsElement,
						int domainElementId, IDomainProject adomainProject, double aleftStation,
                        int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
						Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit,
						int aelevationDecimalDigits, Unit adischargeUnit,
						int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits,
						Unit ariseUnit, int ariseDecimalDigits )
			:base(aprofileSettingsElement, domainElementId, adomainProject, aleftStation,
					apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit,
					aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit,
					aslopeDecimalDigits, ariseUnit, ariseDecimalDigits )
		{
			;
		}

        /// <summary>
        /// The lookups depend on each other in this order: the active scenario gives the engine
        /// type name for "HmiScenarioResultRecord", that name selects the numerical engine, and the
        /// engine's result connection is asked about the active scenario's id.
        /// </summary>
        public override bool HasResults
        {
            get
            {
                IDomainDataSet ds = this.DomainElementManager.DomainDataSet;
                IScenario activeScenario = ds.ScenarioManager.Element( ds.ScenarioManager.ActiveScenarioID ) as IScenario;
                string engineName = activeScenario.GetActiveNumericalEngineTypeName( "HmiScenarioResultRecord" );

                INumericalEngine numericalEngine = ds.NumericalEngine( engineName );
                int scenarioID = ds.ScenarioManager.ActiveScenarioID;
                return numericalEngine.ResultDataConnection.HasResults( scenarioID );
            }
        }
		/// <summary>
		/// LeftStation and RightStation are read from the profile component, so they reflect
		/// whatever stations the base adapter set up for it.
		/// </summary>
		public double LeftStation
		{
			get
			{
				return ProfileComponent.LeftStation;
			}
		}

		public double RightStation
		{
			get
			{
				return ProfileComponent.RightStation;
			}
		
		}

		public double Length
		{
			get
			{
				// Magnitude of the derived class's signed length, so direction is dropped; for
				// example a SignedLength of -12.5 gives 12.5.
				return Math.Abs( SignedLength );
			}
		}
		#endregion // Properties
		#region Methods - Overrides

		public override void ApplyAnnotationTablePointsAtTime( int atime, Line aline, bool hasResults )
		{
			// nop - child classes may choose to implement
		}

		public override void ApplyAnnotationTablePointsAtTime( int time,
                                                ScaledProfileDrawingData drawingData, bool hasResults )
		{
			// nop - child classes may choose to implement
		}

        /// <summary>
        /// Sets the field's working unit first, so the value comes back in the profile's display
        /// unit for that quantity. The unit index stays set on the field object after the call
        /// returns, so later reads of the same field use it too.
        /// </summary>
        public override double GetUnitizedFieldValue( IUnitizedField aunitizedField, int adomainElementId, ProfileUnitType aprofileUnitType )
        {
            double unitizedVal = 0;
            // Profile unit types with no case here leave the field's working unit as it already
            // was.
            switch( aprofileUnitType )
            {
                case ProfileUnitType.Station:
                    aunitizedField.WorkingUnitIndex = this.StationUnitIndex;
                    break;
                case ProfileUnitType.Elevation:
                    aunitizedField.WorkingUnitIndex = this.ElevationUnitIndex;
                    break;
                case ProfileUnitType.Discharge:
                    aunitizedField.WorkingUnitIndex = this.DischargeUnitIndex;
                    break;
                case ProfileUnitType.Slope:
                    aunitizedField.WorkingUnitIndex = this.SlopeUnitIndex;
                    break;
            }

            // Time-variant result fields are read at the active scenario and active time step; any
            // other field is read as a plain double for the element. Both branches run after the
            // unit is set, so both use it.
            if( aunitizedField is IResultTimeVariantField )
            {
                return GetTimeVarantUnitizedFieldValueImpl( aunitizedField, adomainElementId );
            }
            else
            {
                unitizedVal = aunitizedField.GetDoubleValue( adomainElementId );
            }

            return unitizedVal;
        }

        #endregion // Methods - Overrides

        #region Methods - Protected


        /// <summary>
        /// Checks whether the previous profile element matches the order in which the results were stored.
        /// </summary>
        protected bool IsPreviousProfileElementMatchingResultStorageOrder( int sectionStartNodeIDFromResultFile )
        {
            // The first guess is a match only when the ids are identical; for example a previous
            // element 17 and a stored start node 17 give true.
            bool isMatchingResultStorage = ( this.PreviousElementID == sectionStartNodeIDFromResultFile ); // First guess
			// Handling case of pond outlet link, where the previous element is the pond outflow node
			bool isActuallyMatched = false;
			if ( this.DomainElementManager.DomainDataSet.DomainElementTypeID(this.PreviousElementID ) == (int) DomainElementType.PondOutflowNode )
			{
				 IField weirTypeField = this.DomainElementManager.DomainDataSet.DomainElementManager( (int) DomainElementType.PondOutflowNode ).ResultField( "HeadwallBoundaryType", "HeadwallNodeDerivedResults" );
				int weirType = (int) weirTypeField.GetValue(this.PreviousElementID);
				if ( weirType == 2 )
				{
					isActuallyMatched = true;
				}
			}
			else if ( isActuallyMatched || this.DomainElementManager.DomainDataSet.DomainElementTypeID(this.PreviousElementID) == (int) DomainElementType.PondElementManager )
			{
				// When the previous element is a pond and the start node stored in the result file
				// is also a pond, the order counts as matching even though the two ids differ.
				if ( this.DomainElementManager.DomainDataSet.DomainElementTypeID( sectionStartNodeIDFromResultFile ) == (int)DomainElementType.PondElementManager )
				{
					isMatchingResultStorage = true;
				}
			}

            return isMatchingResultStorage;
        }
        /// <summary>
        /// Determines which sub engine is actually active, using the HmiActiveSubNumericalEngine calculation option.
        /// </summary>
        protected string GetActiveNumericalEngineName( int scenarioID )
        {
            // The composite engine's calculation options store the active sub-engine as a
            // numerical engine type id. The id is read for this scenario's options and compared
            // against the ids of the known engine types, and the matching engine name is returned.
            IScenario scenario = this.DomainElementManager.DomainDataSet.ScenarioManager.Element( scenarioID ) as IScenario;
            string hmiSwmmNumericalEngineName = "IxsalioProductEngine";

            int calcOptionsID = scenario.CalculationOptionsID( hmiSwmmNumericalEngineName );
            ICalculationOptionsManager calOptionsManager = this.DomainElementManager.DomainDataSet.ScenarioManager.CalculationOptionsManager( hmiSwmmNumericalEngineName );
            IField calOptionsField = calOptionsManager.CalculationOptionsField( "HmiActiveSubNumericalEngine" );
            int activeSubEngineType = (int) calOptionsField.GetValue( calcOptionsID );

            string activeNumericalEngineName = "CivilStormDynamicEngine"; // Default

            // Type ids are looked up by name from the data set type, because the stored option
            // holds an id and not a name.
            int dynamicenginenumericalenginetype = this.DomainElementManager.DomainDataSet.DomainDataSetType().NumericalEngineType( "CivilStormDynamicEngine" ).Id;
            int gvfpressureengine = this.DomainElementManager.DomainDataSet.DomainDataSetType().NumericalEngineType( "GVFPressureEngine" ).Id;
            int gvfengine = this.DomainElementManager.DomainDataSet.DomainDataSetType().NumericalEngineType( "GVFEngine" ).Id;
            // An id that matches none of the three types keeps the default name, so unknown values
            // fall back to the dynamic engine.
            if ( activeSubEngineType == dynamicenginenumericalenginetype )
            {
                activeNumericalEngineName = "CivilStormDynamicEngine";
            }
            else if ( activeSubEngineType == gvfpressureengine )
            {
                activeNumericalEngineName = "GVFPressureEngine";
            }
            else if ( activeSubEngineType == gvfengine )
            {
                activeNumericalEngineName = "GVFEngine";
            }

            return activeNumericalEngineName;
        }

        /// <summary>
        /// Maps a length unit to its square for area values. For example Meters gives SquareMeters.
        /// Feet and any unit without a case give SquareFeet.
        /// </summary>
        protected UnitConversionManager.UnitIndex GetAreaUnitIndexToMatchLengthUnitIndex( UnitConversionManager.UnitIndex stationUnitIndex )
        {
            UnitConversionManager.UnitIndex aut = UnitConversionManager.UnitIndex.SquareFeet;
            switch( stationUnitIndex )
            {
                case UnitConversionManager.UnitIndex.Inches:
                    aut = UnitConversionManager.UnitIndex.SquareInches;
                    break;
                case UnitConversionManager.UnitIndex.Meters:
                    aut = UnitConversionManager.UnitIndex.SquareMeters;
                    break;
                case UnitConversionManager.UnitIndex.Feet:
                    aut = UnitConversionManager.UnitIndex.SquareFeet;
                    break;
                case UnitConversionManager.UnitIndex.Kilometers:
                    aut = UnitConversionManager.UnitIndex.SquareKilometers;
                    break;
                case UnitConversionManager.UnitIndex.Miles:
                    aut = UnitConversionManager.UnitIndex.SquareMiles;
                    break;
                case UnitConversionManager.UnitIndex.Centimeters:
                    aut = UnitConversionManager.UnitIndex.SquareCentimeters;
                    break;
                case UnitConversionManager.UnitIndex.Millimeters:
                    aut = UnitConversionManager.UnitIndex.SquareMillimeters;
                    break;
                case UnitConversionManager.UnitIndex.Yards:
                    aut = UnitConversionManager.UnitIndex.SquareYards;
                    break;
                default:
                    aut = UnitConversionManager.UnitIndex.SquareFeet;
                    break;
            }

            return aut;
        }

		/// <summary>
		/// NaN values produce the localized short "not available" text instead of a number. Any
		/// other value is formatted by the base RoundValueToString with the given number of digits.
		/// </summary>
		protected string RoundValueToStringHandlingNan( double number, int decimalDigits )
		{
			if ( double.IsNaN( number ) )
			{
				return NAString;
			}
			return RoundValueToString( number, decimalDigits );
		}

        /// <summary>
        /// This method is called internally ONLY by GetUnitizedFieldValue where 
        /// It is indentified as a ITimeVariantUnitizedField by cast of unitizedField
        /// </summary>
        protected double GetTimeVarantUnitizedFieldValueImpl( IUnitizedField unitizedField, int domainElementID )
        {
            // Reads the active scenario to get its active time step. The result is cast directly
            // to double, so the field's value for that step must be a double. The unit comes from
            // the working index already set by GetUnitizedFieldValue.
            IScenarioManager sm = this.Project.ScenarioManager;
            IScenario scenario = ( IScenario )sm.Element( this.Project.ScenarioManager.ActiveScenarioID );

            return ( double )( ( unitizedField as IResultTimeVariantField ).GetValue( domainElementID,
                this.Project.ScenarioManager.ActiveScenarioID, scenario.ActiveTimeStep ) );
        }

        #region GetHeight

        protected double GetPressurePipeHeight( int elementID )
        {
            // A pressure pipe's height is its diameter, read in the elevation unit so that it can
            // be drawn on the same vertical axis as inverts.
            IField ConduitHeightField = this.DomainElementManager.DomainDataSet.FieldManager.DomainElementField( "Physical_PipeDiameter", "Physical", "PressurePipe" );
            return GetUnitizedFieldValue( ( IUnitizedField )ConduitHeightField, elementID, ProfileUnitType.Elevation );
        }

        protected double GetConduitHeight( int conduitElementID )
        {
            // A non-positive id or an id not in the data set gives a height of 0 rather than an
            // error.
            if ( conduitElementID <= 0 || Project.DomainDataSet.Exists( conduitElementID ) == false )
            {
                return 0;
            }

            if ( ( DomainElementType )Project.DomainDataSet.DomainElementTypeID( conduitElementID ) == DomainElementType.PressurePipeElementManager )
            {
                return GetPressurePipeHeight( conduitElementID );
            }

            // Non-pressure conduits take one of two routes. A ConduitType of 0 derives the height
            // from the shape fields, and any other type derives it from the referenced catalog
            // conduit's class-size rows.
            IDomainElementManager dem = Project.DomainDataSet.DomainElementManager( ( int )DomainElementType.ConduitElementManager );
            IField conduitTypeField = dem.DomainElementField( "ConduitType", "Physical" );
            IField conduitShapeField = dem.DomainElementField( "ConduitShape", "Physical" );
            // Every branch below assigns a height, and any exception inside the try block turns
            // the result into 0.
            double height = double.NaN;

            IUnitizedField conduitRiseField = null;
            try
            {
                bool useShapeForRendatia = ( ( int )conduitTypeField.GetValue( conduitElementID ) == 0 ); /* Conduits (Not Channels) set height by shape, */
                ConduitShapeEnum conduitShape = ( ConduitShapeEnum )conduitShapeField.GetValue( conduitElementID );

                ICollectionFieldListManager icflm = null;
                IUnitizedField depthField = null;
                IUnitizedField widthField = null;
                double maxDepth = 0;
                double maxWidth = 0;

                conduitRiseField = ( IUnitizedField )dem.DomainElementField( "ConduitRise", "Physical" );
                if ( useShapeForRendatia == true )
                {

                    switch ( conduitShape )
                    {
                        case ConduitShapeEnum.Arch:
                            double rise = GetUnitizedFieldValue( ( IUnitizedField )dem.DomainElementField( "ConduitRise", "Physical" ), conduitElementID, ProfileUnitType.Elevation );
                            double span = GetUnitizedFieldValue( ( IUnitizedField )dem.DomainElementField( "ConduitSpan", "Physical" ), conduitElementID, ProfileUnitType.Elevation );
                            // An arch's height is its rise plus half its span; for example a rise
                            // of 4 and a span of 6 give 7, all in the elevation unit.
                            height = rise + 0.5 * span;
                            break;
                        case ConduitShapeEnum.CircularConduitType:
                            height = GetUnitizedFieldValue( ( IUnitizedField )dem.DomainElementField( "ConduitDiameter", "Physical" ), conduitElementID, ProfileUnitType.Elevation );
                            break;
                        case ConduitShapeEnum.Irregular:
                            icflm = ( ICollectionFieldListManager )dem.DomainElementField( "IrregularChannelCollection", "Physical" ).GetValue( conduitElementID );
                            depthField = ( IUnitizedField )icflm.Field( "IrregularChannelCollection_Elevation" );
                            widthField = ( IUnitizedField )icflm.Field( "IrregularChannelCollection_Station" );
                            // Depths are set to the elevation unit and widths to the station unit
                            // before the maximum depth of the irregular section is computed; that
                            // maximum depth becomes the height.
                            depthField.WorkingUnitIndex = ElevationUnitIndex;
                            widthField.WorkingUnitIndex = StationUnitIndex;
                            StormSewerPipeInventoryCalculator.GetIrregularChannelMaxDepthWidth( ref maxDepth, ref maxWidth, icflm, depthField, widthField );
                            height = maxDepth;
                            break;
                        case ConduitShapeEnum.IrregularClosedSectionType:
                            icflm = ( ICollectionFieldListManager )dem.DomainElementField( "ElevationWidthCurve", "Physical" ).GetValue( conduitElementID );
                            depthField = ( IUnitizedField )icflm.Field( "ElevationWidthCurve_IrregClosedElevation" );
                            widthField = ( IUnitizedField )icflm.Field( "ElevationWidthCurve_IrregClosedWidth" );
                            depthField.WorkingUnitIndex = ElevationUnitIndex;
                            widthField.WorkingUnitIndex = StationUnitIndex;
                            StormSewerPipeInventoryCalculator.GetIrregularClosedChannelMaxDepthWidth( ref maxDepth, ref maxWidth, icflm, depthField, widthField );
                            height = maxDepth;
                            break;
                        case ConduitShapeEnum.ModHorseshoe:
                            // A modified horseshoe gets a fixed height of 0.1 in whatever the
                            // elevation unit is, without reading any of the conduit's fields.
                            height = 0.1; // A default value 
                            break;
                        default:
                            // Any other shape uses the conduit's rise field.
                            height = GetUnitizedFieldValue( conduitRiseField, conduitElementID, ProfileUnitType.Elevation );
                            break;
                    }
                }
                else
                {
                    // Profiling cat conds
                    IField catalogPipeTypeField = dem.DomainElementField( "CatalogPipeType_CatalogPipeID", "Physical" );
                    int catalogPipeId = ( int )catalogPipeTypeField.GetValue( conduitElementID );
                    // A catalog id of 0 or less means no catalog pipe is assigned, which gives a
                    // height of 0.
                    if ( catalogPipeId > 0 )
                    {
                        ISupportElementManager sem = dem.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
                        CatalogConduitShapeEnum catCondShape = ( CatalogConduitShapeEnum )sem.SupportElementField( "CatalogConduitShape" ).GetValue( catalogPipeId );
                        IField classSizeCollectionField = sem.SupportElementField( "ClassSizeCollection" );
                        ICollectionFieldListManager classSizeFLM = ( ICollectionFieldListManager )classSizeCollectionField.GetValue( catalogPipeId );
                        IField catalogPipeTypeGuidField = dem.DomainElementField( "CatalogPipeType_CatalogPipeSize", "Physical" );
                        string catalogPipeTypeGuid = ( string )catalogPipeTypeGuidField.GetValue( conduitElementID );
                        IField guidField = classSizeFLM.Field( "ClassSizeCollection_Guid" );
                        FilterContextCollection f = new FilterContextCollection();
                        // Filters the catalog's class-size rows down to the one whose guid equals
                        // the size guid stored on the conduit.
                        f.Add( guidField, ComparisonOperator.EqualTo, catalogPipeTypeGuid );

                        CatalogConduitShapeEnum shapeEnum = catCondShape;
                        HmIDCollection hmiDCollection = (HmIDCollection) ((ISelectableManager)classSizeFLM).SelectElementIDs( new SortContextCollection(), f );

                        int id2 = -1;
                        if ( shapeEnum != CatalogConduitShapeEnum.IrregularChannel )
                        {
                            // Only the first matching row is used when several match the guid.
                            id2 = hmiDCollection[ 0 ];
                        }
                        else
                        {
                            // Catalog irregular channels return straight away with the largest
                            // elevation in the catalog's channel collection, without using the
                            // class-size row.
                            return GetHeightOfCatalogIrregularChannel( catalogPipeId, sem );
                        }



                        IUnitizedField riseInFieldListAsIUnitizedField = classSizeFLM.Field( "ClassSizeCollection_Rise" ) as IUnitizedField;
                        // Rise, inside diameter and span are all read in the elevation unit,
                        // because each of them gives a vertical size.
                        riseInFieldListAsIUnitizedField.WorkingUnitIndex = ElevationUnitIndex;
                        IUnitizedField iDInFieldListAsIUnitizedField = classSizeFLM.Field( "ClassSizeCollection_InsideDiameter" ) as IUnitizedField;
                        iDInFieldListAsIUnitizedField.WorkingUnitIndex = ElevationUnitIndex;
                        IUnitizedField spanInFieldListAsIUnitizedField = classSizeFLM.Field( "ClassSizeCollection_Span" ) as IUnitizedField;
                        spanInFieldListAsIUnitizedField.WorkingUnitIndex = ElevationUnitIndex;

                        // Without a valid row id the height is 0.
                        if ( id2 > -1 )
                        {
                            switch ( catCondShape )
                            {
                                case CatalogConduitShapeEnum.Circular:
                                    height = iDInFieldListAsIUnitizedField.GetDoubleValue( id2 );
                                    break;
                                case CatalogConduitShapeEnum.Arch:
                                    double rise = riseInFieldListAsIUnitizedField.GetDoubleValue( id2 );
                                    double span = spanInFieldListAsIUnitizedField.GetDoubleValue( id2 );
                                    height = rise + .5 * span;
                                    break;
                                case CatalogConduitShapeEnum.IrregularClosedSectionPipe:
                                    icflm = ( ICollectionFieldListManager )classSizeFLM.Field( "IrregClosedDepthWidthCurve" ).GetValue( id2 );
                                    depthField = ( IUnitizedField )icflm.Field( "IrregClosedDepthWidthCurve_IrregClosedElevation" );
                                    widthField = ( IUnitizedField )icflm.Field( "IrregClosedDepthWidthCurve_IrregClosedWidth" );
                                    depthField.WorkingUnitIndex = StationUnitIndex;
                                    widthField.WorkingUnitIndex = ElevationUnitIndex;
                                    StormSewerPipeInventoryCalculator.GetIrregularClosedChannelMaxDepthWidth( ref maxDepth, ref maxWidth, icflm, depthField, widthField );
                                    height = maxDepth;
                                    break;
                                default:
                                    height = riseInFieldListAsIUnitizedField.GetDoubleValue( id2 );
                                    break;
                            }
                        }
                        else
                        {
                            height = 0;
                        }
                    }
                    else
                    {
                        height = 0;
                    }
                }
            }
            catch
            {
                // Any failure while reading the fields, for example a failed cast or lookup, gives
                // a height of 0 rather than propagating the error.
                height = 0;
            }

            return height;
        }

        /// <summary>
        /// Returns the largest elevation in the catalog conduit's irregular channel collection, in
        /// the elevation unit. Rows are read by keys 0 to Count minus 1. An empty collection
        /// returns the starting value of -9999999999.
        /// </summary>
        double GetHeightOfCatalogIrregularChannel( int catalogConduitId, ISupportElementManager catalogConduitManager )
        {
            IField catalogConduitCollectionField = catalogConduitManager.SupportElementField( "IrregularChannelCollection" );
            ICollectionFieldListManager catalogConduitCollectionFLM = ( ICollectionFieldListManager )catalogConduitCollectionField.GetValue( catalogConduitId );
            IUnitizedField depthField = ( IUnitizedField )catalogConduitCollectionFLM.Field( "IrregularChannelCollection_Elevation" );
            depthField.WorkingUnitIndex = this.ElevationUnitIndex;

            int count = catalogConduitCollectionFLM.Count;
            IDictionary intToDepthMap = depthField.GetValues();
            double maxDepth = -9999999999;
            for ( int i = 0; i < count; i++ )
            {
                double depth = ( double )intToDepthMap[ i ];
                if ( depth > maxDepth )
                {
                    maxDepth = depth;
                }
            }

            return maxDepth;
        }

        #endregion GetHeight

        #region GetMaxRENDATIA


        protected double GetMaxRendatiaOfAllTimesteps( IDomainDataSet domainDataSet )
        {
            // Scans every time step's hydraulic grade for this element in the active scenario and
            // keeps the largest value that is not NaN. The values are stored in the field's
            // storage unit and are converted only once at the end.
            IUnitizedField hydraulicGradeField = ( IUnitizedField )GetResultField( "BasicHydraulicGradeResults_HydraulicGrade", "BasicHydraulicGradeResults" );

            IScenarioManager sm = domainDataSet.ScenarioManager;
            int scenarioID = sm.ActiveScenarioID;
            Unit goalUnit = this.ProfileComponent.ElevationUnit;
            Unit storageUnit = UnitConversionManager.Current.UnitAt( hydraulicGradeField.StorageUnitIndex );

            Array rendatiaValues = ( ( IResultTimeVariantField )hydraulicGradeField ).GetValuesOverTime( this.DomainElement.Id, scenarioID );
            // BAD_VALUE marks that no value has been taken yet, so the first value that is not NaN
            // always replaces it, even a negative one.
            double maxRENDATIA = BAD_VALUE;
            for ( int i = 0; i < rendatiaValues.Length; i++ )
            {
                if ( maxRENDATIA == BAD_VALUE && !double.IsNaN( ( double )rendatiaValues.GetValue( i ) ) )
                {
                    maxRENDATIA = ( double )rendatiaValues.GetValue( i );
                }
                // Later values replace the current one only if they are larger and not NaN. For
                // example [NaN, 101.2, 103.5, NaN] takes 101.2 first, then 103.5.
                if ( ( double )rendatiaValues.GetValue( i ) > maxRENDATIA && !double.IsNaN( ( double )rendatiaValues.GetValue( i ) ) )
                {
                    maxRENDATIA = ( double )rendatiaValues.GetValue( i );
                }
            }
            if ( maxRENDATIA == BAD_VALUE ) // Means nothing was ever set inside the Array loop
            {
                // An empty array or one holding only NaN values returns the sentinel unconverted,
                // so callers can compare against BAD_VALUE exactly.
                return maxRENDATIA;
            }
            // Converts the maximum from the field's storage unit to the profile component's
            // elevation unit.
            return goalUnit.ConvertFrom( maxRENDATIA, storageUnit );
        }

        #endregion GetMaxRENDATIA


        protected IDomainElement GetElementFromId( int aid )
        {
            // Resolves the element's type id first, because elements are fetched through the
            // manager for their own type.
            int elementType = this.DomainElement.Manager.DomainDataSet.DomainElementTypeID( aid );

            IDomainElement le = ( IDomainElement )this.DomainElement.Manager.DomainDataSet.DomainElementManager( elementType ).Element( aid );
            return le;
        }

        protected double GetUnitizedInvertElevationForNodeId( int aid )
        {
            IDomainElement element = GetElementFromId( aid );
            string fieldName = string.Empty;
            // Chooses the invert field by element type. The listed gravity node types share one
            // field name, while air valves and pressure junctions each use their own elevation
            // field.
            switch( ( DomainElementType )( Project.DomainDataSet.DomainElementTypeID( aid ) ) )
            {
                case DomainElementType.Junction:
                case DomainElementType.Outlet:
                case DomainElementType.OutletTideGate:
                case DomainElementType.Divert:
                case DomainElementType.DirectInflow:
                case DomainElementType.HeadwallOutflow:
                case DomainElementType.PondOutflowNode:
                // This version's structures, outfalls and pump (a gravity node), which hold the same invert.
                case DomainElementType.ManholeElementManager:
                case DomainElementType.CatchBasinElementManager:
                case DomainElementType.JunctionChamberElementManager:
                case DomainElementType.OutfallElementManager:
                case DomainElementType.Headwall:
                case DomainElementType.PumpElementManager:
                    fieldName = "Physical_InvertElevation";
                    break;
                case DomainElementType.AirValveNode:
                    fieldName = "Physical_AirValveElevation";
                    break;
                // Ponds, wet wells and cross-section nodes return early through their own helpers,
                // so their values skip the rounding below.
                case DomainElementType.PondElementManager:
                    // The invert is taken from the link connected to the pond.

                    return GetPondOutletNodeUnitizedInvertElevation( element );

                case DomainElementType.PressureJunctionElementManager:
                    fieldName = "Physical_PressureJunctionElevation";
                    break;
                case DomainElementType.WetWellElementManager:
                    return GetWetWellIncomingLinkInvertElevation( element );
                case DomainElementType.CrossSectionNodeElementManager:
                    return GetCrossSectionNodeUnitizedInvertElevation( element );
            }
            IUnitizedField unitizedField = ( IUnitizedField )element.DomainElementField( fieldName, "Physical" );
            double rawInvertElevation = GetUnitizedFieldValue( unitizedField, aid, ProfileUnitType.Elevation );
			// Rounds to the digits the field's numeric formatter displays, so node and link
			// elevations compare equal when they display equal; for example 101.2349 with 2
			// displayed digits gives 101.23.
			double roundedInvertElevation = RoundValue( rawInvertElevation, ((IDomainField)unitizedField).FieldType.NumericFormatterName );
            return roundedInvertElevation;
        }

		// Round the values according to the displayed decimal digits, so that node/link elev-ranges are comparable
		private double RoundValue( double val, string numericFormatterName )
		{
			// The digit count comes from the project's numeric presentation settings for the
			// formatter name. Math.Round with no mode rounds a midpoint to even, so 2.5 rounded to
			// 0 digits gives 2.
			IProject project = this.Project;
			int displayedDecimalDigits = project.NumericPresentationManager[ numericFormatterName ].DecimalDigits;
			double roundedVal = Math.Round( val, displayedDecimalDigits );
			return roundedVal;
		}

        double GetWetWellIncomingLinkInvertElevation( IDomainElement wetWellElement )
        {
            // A wet well's invert is its tank base elevation, read in the elevation unit and not
            // rounded.
            IUnitizedField unitizedField = ( IUnitizedField ) wetWellElement.DomainElementField( "Physical_TankBaseElevation", "Physical" );
            double unitizedInvertElev = this.GetUnitizedFieldValue( unitizedField, wetWellElement.Id, ProfileUnitType.Elevation );
            return unitizedInvertElev;
        }

        /// <summary>
        /// Computes the minimum, maximum or maximum difference of the unitized values in a collection field.
        /// </summary>
        protected double GetSingleUnitizedValueFromValueCollection( ICollectionFieldListManager avalueList, string afieldName,
                                                                CollectionResultType acollectionResultType,
                                                                ProfileUnitType aprofileUnitType )
        {
            // An empty collection returns 0 before any aggregate is taken.
            IUnitizedField unitizedField = (IUnitizedField) avalueList.Field( afieldName );
            IDictionary unitizedValues = GetUnitizedFieldValues( unitizedField, ProfileUnitType.Elevation );

            if ( unitizedValues.Count == 0 )
            {
                return 0;
            }
            else
            {
                // The dictionary values are converted by the base class to a plain array for the
                // math helpers.
                double[] doubleArrayValues = base.DictionaryToDoubleArray( unitizedValues );
                double foundValue = 0;
                switch( acollectionResultType )
                {
                    case CollectionResultType.Minimum:
                        foundValue = MathLibrary.Min( doubleArrayValues );
                        break;
                    case CollectionResultType.Maximum:
                        foundValue = MathLibrary.Max( doubleArrayValues );
                        break;
                    case CollectionResultType.MaximumDifference:
                        // The difference is the range of the values; for example 98.0, 100.5 and
                        // 99.2 give 100.5 minus 98.0, which is 2.5.
                        foundValue = MathLibrary.Max( doubleArrayValues ) - MathLibrary.Min( doubleArrayValues );
                        break;
                }
                return foundValue;
            }
        }

        #endregion // Methods - Protected

        #region Methods - Private

        protected IModelingElementManager ElementManager
        {
            get
            {
                // The element manager that owns this adapter's domain element.
                return DomainElement.Manager;
            }
        }

        protected string NumericalEngineName
        {
            get
            {
                // Asks the composite engine object which sub-engine is active for the active
                // scenario and returns that engine's type name.
                CompositeNumericalEngineBase engine = DomainElementManager.DomainDataSet.NumericalEngine( "IxsalioProductEngine" ) as CompositeNumericalEngineBase;
                INumericalEngine activeEngine = engine.GetActiveNumericalEngine( ActiveScenarioID );
                return activeEngine.NumericalEngineTypeName;
            }
        }

        /// <summary>
        /// Returns the number of time steps in the active scenario's results for
        /// "HMIStandardResultRecord", or 0 when there are no results. For example 25 steps give 25,
        /// so the last valid step index is 24.
        /// </summary>
        public int GetMaxTimeStep( IDomainDataSet domainDataSet )
        {
            int maxTimeSteps = 0;

            IScenario scenario = domainDataSet.ScenarioManager.Element( domainDataSet.ScenarioManager.ActiveScenarioID ) as IScenario;
            IResultManager resultManger = scenario.ResultManager( scenario.GetActiveNumericalEngineTypeName(
                "HMIStandardResultRecord" ) );
            // Stays true when the result manager was already active or when no results exist. It
            // turns false only when this method opens the manager itself, so the manager is closed
            // again only in that case.
            bool resultIsOpen = true;

            if ( resultManger.HasResults )
            {
                if ( !resultManger.IsActive )
                {
                    resultManger.Open();
                    resultIsOpen = false;
                }

                // The time unit changes only the step values, not how many steps there are.
                double[] timesteps = resultManger.TimeSteps( TimeUnit.Seconds );
                maxTimeSteps = timesteps.Length;
            }

            // Close the result manager again if it was opened here
            if ( !resultIsOpen )
            {
                resultManger.Close();
            }

            return maxTimeSteps;
        }
        /// <summary>
        /// Need to find link-id to get invert elevation that is also used in draw.
        /// </summary>
        private double GetPondOutletNodeUnitizedInvertElevation( IDomainElement nodeElement )
        {
            // Go get link to the downstream, problem is that this is an output value only and not stored, so look for elements
            //	"downstream" of the node
            int nodeElementID = nodeElement.Id;
            // Uses the first outgoing link of the pond. A pond with no outgoing links falls back
            // to its first incoming link, and a pond with neither gives 0.
            HmIDCollection outcomingLinks = ( ( IDomainDataSetSearch )this.DomainElementManager.DomainDataSet ).GetOutcomingLinkIDsFromNode( nodeElementID );
            if ( outcomingLinks.Count <= 0 )
            {
                outcomingLinks = ( ( IDomainDataSetSearch )this.DomainElementManager.DomainDataSet ).GetIncomingLinkIDsToNode( nodeElementID );
            }
            if ( outcomingLinks.Count > 0 )
            {
                // Only the first link is used when there are several. Its upstream invert field is
                // looked up for that link's own element type and read in the elevation unit.
                int linkElementId = (int)outcomingLinks[ 0 ];
                IUnitizedField unitizedField = ( IUnitizedField )this.DomainElementManager.DomainDataSet.FieldManager.DomainElementField
                    ( "Physical_UpstreamInvert", 4, this.DomainElementManager.DomainDataSet.DomainElementTypeID( linkElementId ) );
                double unitizedInvertElev = this.GetUnitizedFieldValue( unitizedField, linkElementId, ProfileUnitType.Elevation );
                return unitizedInvertElev;
            }
            else
            {
                return 0;
            }

        }

        private double GetCrossSectionNodeUnitizedInvertElevation( IDomainElement anodeElement )
        {
            string fieldName = string.Empty;
            int elementTypeId = anodeElement.DomainElementTypeID;
            IDomainElementManager domainElementManager = Project.DomainDataSet.DomainElementManager( elementTypeId );
            // Reads the invert from the manager of the node's own element type, so it works for
            // any type whose manager has this field.
            IUnitizedField unitizedField = ( IUnitizedField )domainElementManager.DomainElementField( "Physical_InvertElevation", "Physical" );
            double unitizedInvertElev = this.GetUnitizedFieldValue( unitizedField, anodeElement.Id, ProfileUnitType.Elevation );
            return unitizedInvertElev;

        }


        #region NAParsing

        private string NAString
        {
            get
            {
                // Loads the localized text once into a static shared by every instance, and later
                // calls return the cached string. Concurrent first calls can each load it, in
                // which case the last write is kept.
                if ( m_LocalizedCachedNAString == null )
                {
                    m_LocalizedCachedNAString = TextManager.Current[ "notAvailable_short" ];
                }
                return m_LocalizedCachedNAString;
            }
        }

        #endregion // NAParsing

        #endregion Methods - Private
    }
}
