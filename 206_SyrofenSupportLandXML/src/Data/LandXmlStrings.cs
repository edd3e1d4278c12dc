/*
 * Holds the string tokens that the LandXML data classes use as XML element names, attribute names
 * and table column names, plus allowed values such as unit tokens, flow directions and inlet
 * shapes. The element classes pass these constants to AddColumn and to their base constructors.
 * PipeNetworkElement uses them as case labels in GetValue, SetValue and GetAttributeType, which is
 * possible only because they are compile-time constants. Const values are copied into every
 * assembly that references them, so a changed value reaches other assemblies only after those
 * assemblies are rebuilt.
 */
namespace Syrofen.Support.LandXML.Data
{
	/// <summary>
	/// Has no state and no methods, only public const strings. The case of each value matters,
	/// because XML element and attribute names are case-sensitive.
	/// </summary>
	public class LandXmlStrings
	{
		// startup elements
		public const string ATT_NETWORKNAME = "networkname";

		// elements and attributes
		public const string EL_LANDXML = "LandXML";
		public const string ATT_VERSION = "version";
		public const string ATT_DATE = "date";
		public const string ATT_TIME = "time";
		public const string ATT_READ_ONLY = "readOnly";
		public const string ATT_LANGUAGE = "language";

		public const string EL_PROJECT = "Project";

		// attributes
		public const string EL_UNITS = "Units";
		/// <summary>
		/// These three keys are shared. PipeLandXmlElement and StructLandXmlElement both add desc
		/// and oID columns, ProjectLandXmlElement adds name and desc, and PipeNetworkElement
		/// matches name in its switches.
		/// </summary>
		public const string ATT_NAME = "name";
		public const string ATT_DESC = "desc";
		public const string ATT_OID = "oID";

		/// <summary>
		/// Imperial and Metric are the two element forms of a LandXML Units block. The ...Unit
		/// attribute names after them take the UNIT_ tokens further down as values, for example
		/// areaUnit="hectare".
		/// </summary>
		public const string EL_IMPERIAL = "Imperial";
		public const string EL_METRIC = "Metric";
		public const string ATT_AREA_UNIT = "areaUnit";
		public const string ATT_LINEAR_UNIT = "linearUnit";
		public const string ATT_VOLUME_UNIT = "volumeUnit";
		public const string ATT_TEMPERATURE_UNIT = "temperatureUnit";
		public const string ATT_PRESSURE_UNIT = "pressureUnit";
		public const string ATT_DIAMETER_UNIT = "diameterUnit";
		public const string ATT_WIDTH_UNIT = "widthUnit";
		public const string ATT_HEIGHT_UNIT = "heightUnit";
		public const string ATT_VELOCITY_UNIT = "velocityUnit";
		public const string ATT_FLOW_UNIT = "flowUnit";
		public const string ATT_ANGULAR_UNIT = "angularUnit";
		public const string ATT_DIRECTION_UNIT = "directionUnit";
		public const string ATT_LATLONG_ANGULAR_UNIT = "latLongAngularUnit";
		public const string ATT_ELEVATION_UNIT = "elevationUnit";

		/// <summary>
		/// pipeNetType is the key that PipeNetworkElement maps to its NetworkType property. Its
		/// GetAttributeType reports this key as int, the underlying type of PipeNetworkType.
		/// </summary>
		public const string ATT_PIPE_NET_TYPE = "pipeNetType";
		public const string ATT_OUTLET = "outlet";

		/// <summary>
		/// Feature and Property are LandXML's generic extension elements, and a Property carries a
		/// label and a value.
		/// </summary>
		public const string EL_FEATURE = "Feature";
		public const string EL_PROPERTY = "Property";
		public const string ATT_CODE = "code";
		public const string ATT_LABEL = "label";
		public const string ATT_VALUE = "value";

		public const string LABEL_BENTLEYDRAINAGE = "Bentley Drainage";
		/// <summary>
		/// Most MX_ constants are all-lowercase key names, unlike the camelCase LandXML attribute
		/// names above. Several become table columns, for example mxlibraryitem and
		/// mxlibraryitemtype, which both the pipe and the struct tables add.
		/// </summary>
		public const string MX_ATT_LIBRARY_ITEM = "mxlibraryitem";
		public const string MX_ATT_LIBRARY_ITEM_TYPE = "mxlibraryitemtype";
		public const string MX_ATT_RATIONALC = "rationalc";
		public const string MX_ATT_TIMEOFCONCENTRATION = "timeofconcentration";
		public const string MX_ATT_OUTFLOWNODENAME = "outflownode";
		public const string MX_ATT_OUTFLOWNETWORK = "outflownetwork";
		public const string MX_ATT_SUBAREA_COUNT = "subareacount";

		/// <summary>
		/// subareas and subarea name features, while area and coefficient are keys inside a
		/// subarea. MX_ATT_SUBAREA_AREA has the same value, "area", as ATT_AREA, so the two can't
		/// be told apart by string alone.
		/// </summary>
		public const string MX_FEATURE_SUBAREAS = "subareas";
		public const string MX_FEATURE_SUBAREA = "subarea";
		public const string MX_ATT_SUBAREA_AREA = "area";
		public const string MX_ATT_SUBAREA_COEF = "coefficient";
		public const string MX_ATT_EXTERNALCAREA = "externalcarea";
		public const string MX_ATT_EXTERNALTC = "externaltc";
		public const string MX_ATT_ADDITIONALFLOW = "additionalflow";
		public const string MX_ATT_ISBASIN = "catchbasin";
		/// <summary>
		/// slopesurf, gutterslope and gutterwidth differ from the LandXML names slopeSurf,
		/// slopeGutter and widthGutter further down; slopesurf and slopeSurf differ only in case.
		/// StructLandXmlElement adds the MX gutter keys and ATT_SLOPE_GUTTER and ATT_WIDTH_GUTTER
		/// as separate columns.
		/// </summary>
		public const string MX_ATT_SLOPESURF = "slopesurf";
		public const string MX_ATT_GUTTERSLOPE = "gutterslope";
		public const string MX_ATT_GUTTERWIDTH = "gutterwidth";
		public const string MX_ATT_CARRYOVERFLOW = "carryoverflow";
		public const string MX_ATT_INLETCAPACITY = "inletcapacity";
		public const string MX_ATT_BLOCKAGEFACTOR = "blockagefactor";
		public const string MX_ATT_INLET_SHAPE = "inletshape";
        /// <summary>
        /// CIRCULAR and BOX are values stored under the inletshape key, not key names.
        /// StructLandXmlElement gives inletshape an empty-string default, so a new structure holds
        /// neither value.
        /// </summary>
        public const string MX_ATT_INLET_SHAPE_CIRCULAR = "CIRCULAR";
        public const string MX_ATT_INLET_SHAPE_BOX = "BOX";
        public const string MX_ATT_INLET_SHAPE_CIRCULAR_DIAMETER = "circularinletdiameter";
        public const string MX_ATT_INLET_SHAPE_BOX_LENGTH = "boxinletlength";
        public const string MX_ATT_INLET_SHAPE_BOX_WIDTH = "boxinletwidth";
		public const string MX_ATT_LENGTHDIR = "lengthdir";
		public const string MX_ATT_NUMBEROFBARRELS = "numberofbarrels";
		public const string MX_ATT_PNTLIST2D = "pntlist2d";
		public const string MX_ATT_IS_CULVERT = "isculvert";
		public const string MX_ATT_HEADWALL_DESCRIPTION = "headwalldescription";
		/// <summary>
		/// "(UNDEFINED)" is a value for the headwalldescription key, not a key itself.
		/// StructLandXmlElement defaults that column to an empty string, not to this token.
		/// </summary>
		public const string MX_ATT_HEADWALL_DESCRIPTION_UNDEFINED = "(UNDEFINED)";
		public const string MX_ATT_TAP_REFERENCE_LINK = "tapreferencelink";
		public const string MX_ATT_TREAT_AS_LATERAL = "treatlinkaslateral";

		//unit types
		// Area units
		public const string UNIT_NONE = "none";
		/// <summary>
		/// The UNIT_ constants are values for the ...Unit attributes, not attribute names, and
		/// their exact case must be kept, e.g. squareMeter and USSurveyFoot.
		/// </summary>
		public const string UNIT_HECTARE = "hectare";
		public const string UNIT_SQUARE_METER = "squareMeter";
		public const string UNIT_SQUARE_MILLIMETER = "squareMillimeter";
		public const string UNIT_SQUARE_CENTIMETER = "squareCentimeter";
		public const string UNIT_ACRE = "acre";
		public const string UNIT_SQUARE_FOOT = "squareFoot";
		public const string UNIT_SQUARE_INCH = "squareInch";
		public const string UNIT_SQUARE_MILES = "squareMiles";


		// Linear units
		public const string UNIT_MILLIMETER = "millimeter";
		public const string UNIT_CENTIMETER = "centimeter";
		public const string UNIT_METER = "meter";
		public const string UNIT_KILOMETER = "kilometer";
		public const string UNIT_FOOT = "foot";
		public const string UNIT_US_SURVEY_FOOT = "USSurveyFoot";
		public const string UNIT_INCH = "inch";
		public const string UNIT_MILE = "mile";
		/// <summary>
		/// Both foot and feet appear as linear tokens, so code that matches a linear unit must
		/// expect two spellings as well as USSurveyFoot.
		/// </summary>
		public const string UNIT_FEET = "feet";


		//Volume Units
		public const string UNIT_CUBIC_METER = "cubicMeter";
		public const string UNIT_LITER = "liter";
		public const string UNIT_HECTARE_METER = "hectareMeter";
		public const string UNIT_US_GALLON = "USGallon";
		/// <summary>
		/// IMP_gallon keeps an underscore and an upper-case prefix, unlike the camelCase volume
		/// tokens around it.
		/// </summary>
		public const string UNIT_IMP_GALLON = "IMP_gallon";
		public const string UNIT_CUBIC_INCH = "cubicInch";
		public const string UNIT_CUBIC_FEET = "cubicFeet";
		public const string UNIT_CUBIC_YARD = "cubicYard";
		public const string UNIT_ACRE_FEET = "acreFeet";


		// Temperature Units
		public const string UNIT_CELSIUS = "celsius";
		public const string UNIT_KELVIN = "kelvin";
		public const string UNIT_FARENHEIT = "fahrenheit";

		// Pressure Units
		public const string UNIT_HPA = "HPA";
		public const string UNIT_MILLIBARS = "milliBars";
		/// <summary>
		/// Pressure has two spellings each for millimeters and inches of mercury (mmHG and
		/// millimeterHG, inchHG and inHG), and HPA is written in capitals.
		/// </summary>
		public const string UNIT_MM_HG = "mmHG";
		public const string UNIT_MILLIMETERS_HG = "millimeterHG";
		public const string UNIT_INCH_HG = "inchHG";
		public const string UNIT_IN_HG = "inHG";

		//Average Velocity
		public const string UNIT_METERS_PER_SECOND = "metersPerSecond";
		public const string UNIT_KILOMETERS_PER_HOUR = "kilometersPerHour";
		public const string UNIT_CUBIC_METER_PER_SECOND = "cubicMeterSecond";
		public const string UNIT_FEET_PER_SECOND = "feetPerSecond";
		public const string UNIT_MILES_PER_HOUR = "milesPerHour";

		//Flow
		public const string UNIT_LITER_PER_SECOND = "literPerSecond";
		public const string UNIT_LITER_PER_MINUTE = "literPerMinute";
		/// <summary>
		/// The gallons-per-day token is gallonPerDay with no US prefix, while the per-minute gallon
		/// tokens carry US_ and IMP_ prefixes. cubicFeetDay, acreFeetDay and cubicFeetSecond leave
		/// out the word Per.
		/// </summary>
		public const string UNIT_US_GALLON_PER_DAY = "gallonPerDay";
		public const string UNIT_CUBIC_FEET_DAY = "cubicFeetDay";
		public const string UNIT_US_GALLON_PER_MINUTE = "US_gallonPerMinute";
		public const string UNIT_IMP_GALLON_PER_MINUTE = "IMP_gallonPerMinute";
		public const string UNIT_ACRE_FEET_PER_DAY = "acreFeetDay";
		public const string UNIT_CUBIC_FEET_PER_SECOND = "cubicFeetSecond";

		// Angular Units
		public const string UNIT_RADIANS = "radians";

		// Direction Units
		public const string UNIT_DECIMAL_DEGREES = "decimal degrees";
		/// <summary>
		/// Both direction tokens contain a space, and they are the only unit values here that do,
		/// so a match must compare the whole attribute string.
		/// </summary>
		public const string UNIT_DECIMAL_DEGREES_MINUTES_SECONDS = "decimal dd.mm.ss";


		#region Consts for elements

		/// <summary>
		/// CircPipe, EggPipe, ElliPipe, RectPipe and Channel are LandXML shape elements inside a
		/// Pipe. PipeLandXmlElement stores the shape as a PipeShape value in its int pipeShape
		/// column, not as one of these names.
		/// </summary>
		public const string EL_CIRC_PIPE = "CircPipe";


		public const string EL_PIPE_FLOW = "PipeFlow";

		// pipes elements
		public const string EL_PIPE = "Pipe";
		public const string EL_PIPES = "Pipes";

		//struct element
		public const string EL_STRUCT = "Struct";
		/// <summary>
		/// Struct serves as the structure element name and also as a column name in
		/// StructPipeLandXmlElement, where it holds a structure label. Pipe is used the same way in
		/// that table.
		/// </summary>
		public const string EL_STRUCTS = "Structs";
		/// <summary>
		/// StructType is used as a column name, not an element name. StructLandXmlElement stores a
		/// StructType enum value there as an int, which is -1 until set.
		/// </summary>
		public const string STRUCT_TYPE = "StructType";
		public const string ATT_RIM_ELEVATION = "elevRim";

		public const string ATT_LENGTH = "length";
		public const string ATT_WIDTH = "width";

		public const string EL_CIRC_STRUCT = "CircStruct";

		//outlet element
		public const string EL_OUTLET_STRUCT = "OutletStruct";

		//inlet element
		public const string EL_INLET = "InletStruct";

		/// <summary>
		/// Invert is the element name given to StructPipeLandXmlElement, the table of
		/// structure-to-pipe connections. refPipe and elev are attributes of the LandXML Invert
		/// element.
		/// </summary>
		public const string EL_INVERT = "Invert";
		public const string ATT_REF_PIPE = "refPipe";

		public const string ATT_ELEV = "elev";

		// struct pipe element
		public const string ATT_FLOW_DIR = "flowDir";
		/// <summary>
		/// in and out are the values for flowDir. StructLandXmlElement.AddPipe takes the direction
		/// as a plain string and does not check it against these values.
		/// </summary>
		public const string FLOW_DIR_IN = "in";
		public const string FLOW_DIR_OUT = "out";
		public const string ATT_LOSS_COEFF = "lossCoeff";

		// pipe attributes
		public const string ATT_MANNINGS = "mannings";
		public const string ATT_REF_START = "refStart";
		/// <summary>
		/// The stop-reference constant holds "refEnd", not "refStop", so every lookup through
		/// ATT_REF_STOP reads or writes refEnd.
		/// </summary>
		public const string ATT_REF_STOP = "refEnd";
		/// <summary>
		/// These three keys carry an EX_ prefix. PipeLandXmlElement holds them as double, double
		/// and int columns.
		/// </summary>
		public const string EX_START_INVERT = "startInvert";
		public const string EX_STOP_INVERT = "stopInvert";
		public const string EX_PIPE_SHAPE = "pipeShape";
		public const string ATT_DIAMETER = "diameter";
		public const string ATT_HEIGHT = "height";
		public const string ATT_RISE = "rise";
		public const string ATT_SPAN = "span";
		public const string ATT_TOP_WIDTH = "widthTop";
		public const string ATT_BOTTOM_WIDTH = "widthBottom";
		/// <summary>
		/// X and Y are point column names, and both the pipe and the struct tables give them a
		/// default of 0.0.
		/// </summary>
		public const string X = "X";
		public const string Y = "Y";

		public const string ATT_SUMP_ELEV = "elevSump";

		public const string EL_PIPE_NETWORK = "PipeNetwork";
		public const string EL_PIPE_NETWORKS = "PipeNetworks";
		public const string EL_CENTER = "Center";
		public const string EL_CONNECTION = "Connection";
		public const string EL_CHANNEL = "Channel";
		public const string EL_EGG_PIPE = "EggPipe";
		public const string EL_ELLIPSE_PIPE = "ElliPipe";
		public const string EL_RECT_PIPE = "RectPipe";
		public const string EL_RECT_STRUCT = "RectStruct";
		public const string ATT_PNT_REF = "pntRef";
		public const string ATT_MATERIAL = "material";
		public const string ATT_SLOPE = "slope";
		public const string ATT_HAZENWILLIAMS = "hazenwilliams";
		public const string ATT_HAS_RESULTS = "hasResults";
		public const string ATT_FLOW_IN = "flowIn";
		public const string ATT_AREA_CATCHMENT = "areaCatchment";
		public const string ATT_DEPTH_CRITICAL = "depthCritical";
		public const string ATT_RENDATIA_DOWN = "rendatiaDown";
		public const string ATT_RENDATIA_UP = "rendatiaUp";
		public const string ATT_INTENSITY = "intensity";
		public const string ATT_RUNOFF_COEFF = "runoffCoeff";
		public const string ATT_TIME_INLET = "timeInlet";
		public const string ATT_ISINLET = "isInlet";
		public const string ATT_ISHEADWALL = "isHeadwall";
		public const string ATT_RENDATIA_IN = "rendatiaIn";
		public const string ATT_RENDATIA_OUT = "rendatiaOut";
		public const string ATT_LOCAL_DEPRESSION = "localDepression";
		public const string ATT_SLOPE_SURF = "slopeSurf";
		public const string ATT_SLOPE_GUTTER = "slopeGutter";
		public const string ATT_WIDTH_GUTTER = "widthGutter";
		public const string EL_STRUCT_FLOW = "StructFlow";
		public const string ATT_LOSS_IN = "lossIn";
		public const string ATT_LOSS_OUT = "lossOut";
		public const string EL_WATERSHEDS = "Watersheds";
		public const string EL_WATERSHED = "Watershed";
		public const string EL_SURFACES = "Surfaces";
		public const string EL_SURFACE = "Surface";
		public const string EL_POINT_LIST_2D = "PntList2D";
		public const string EL_POINT_LIST_3D = "PntList3D";
		public const string EL_OUTLET = "Outlet";
		public const string ATT_AREA = "area";
		/// <summary>
		/// hasCenter is used only as a column key: PipeLandXmlElement adds it as a Boolean that
		/// defaults to false.
		/// </summary>
		public const string HAS_CENTER = "hasCenter";

		#endregion

	}
}
