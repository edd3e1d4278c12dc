/*
 * Maps help topics to integer help ids, kept as consts in a struct, and grouped by the dialog area
 * named in the comments. The numbers are not in ascending order within a group, and no two members
 * share a value. Consts are compiled into the code that uses them, so a changed id reaches other
 * assemblies only after they are rebuilt. Before adding an id, check the whole list for
 * duplicates, because a repeated number would send two topics to one help entry.
 */
namespace Syrofen.StormSewerProduct.Support
{
	/// <summary>
	/// Contains all of the help id values to be used with the help key mapping file.
	/// </summary>
	public struct StormSewerProductHelpIDValues
	{
		// Collections
		public const int CnAreaList						= 35007;
		/// <summary>
		/// ElevationWidth (35127) sits among values near 35010, so the order of members says
		/// nothing about numeric order.
		/// </summary>
		public const int ElevationArea					= 35010;
		public const int ElevationFlow					= 35015;
		public const int ElevationWidth					= 35127;
		public const int ElevationVolume				= 35011;
		public const int GenericUnitHydrograph			= 35008;
		public const int HydrologicRatingCurve			= 35016;
		public const int RainfallHydrograph				= 35009;
		public const int SurfaceDepthArea				= 35012;
		public const int GeometryPolylineVertices		= 35028;
		public const int TidalElevation					= 35014;
		public const int TimeOfConcentration			= 35006;
		public const int InflowList						= 35017;
		public const int GenericChannel					= 35018;
		public const int ManningsList      			    = 35026;
		public const int CompositeOutletStructure		= 35024;
		public const int ConduitControlStructure		= 35110;
		public const int CatalogPipe					= 35023;
		public const int CumulativeRainfallCurves		= 35019;
		/// <summary>
		/// The highest value in this group is 35127 (ElevationWidth) and the lowest is 35006
		/// (TimeOfConcentration).
		/// </summary>
		public const int GeometryPolygonVertices      = 35020;
		public const int GlobalRainfall                 = 35056;


		// Startup Dialog Box
		public const int ProfileGraph                   = 35053;
		public const int ProjectProperties              = 35050;
		public const int ReferenceTables                = 35076;
		/// <summary>
		/// These five form one consecutive block, 34990 to 34994, below every other id.
		/// </summary>
		public const int UsingGarvivik					= 34990;
		public const int ReleaseNotes				    = 34991;
		public const int HowDoI							= 34992;
		public const int Tutorials						= 34993;
		public const int Welcome						= 34994;

		// Editor Dialog Box
		public const int FlexTableManager				= 35055;

		// Forms Tree
		public const int BackgroundLayers				= 35001;
		/// <summary>
		/// The forms-tree ids are 35001 to 35005, plus Properties at 35059 and Options at 35066.
		/// </summary>
		public const int ScenarioManager				= 35002;
		public const int AlternativeManager				= 35003;
		public const int CalculationOptions				= 35004;
		public const int Properties						= 35059;
		public const int Options						= 35066;
		public const int EngineeringLibraryManager		= 35005;

		// All other
		public const int ZoomCenter						= 35051;
		/// <summary>
		/// The ids from ZoomCenter down mostly run upward from 35051, but some values interleave
		/// with other groups, such as RainfallCurveImportSettings at 35104.
		/// </summary>
		public const int DrawingNavigator				= 35052;
		public const int TutorialsDialog				= 35054;
		/// <summary>
		/// FlexTablesManager (35057) is a different id from FlexTableManager (35055) above; the
		/// names differ by one letter.
		/// </summary>
		public const int FlexTablesManager				= 35057;
		public const int FlexTableSetup					= 35058;
		public const int ShapeFileProperties			= 35060;
		public const int DXFProperties					= 35061;
		public const int ScenarioAnimation				= 35062;
		public const int ScenarioAnimationOptions		= 35063;
		public const int RainfallCurveSettings			= 35064;
		public const int RainfallCurveImportSettings	= 35104;
		public const int IrregularWeirCrossSection		= 35065;
		public const int ProfileSetup					= 35067;
		public const int SelectionSetManager			= 35068;
		public const int ElementSymbology				= 35069;
		public const int AnnotationProperties			= 35070;
		public const int ColorCodingProperties			= 35071;
		/// <summary>
		/// ProfileSetup through Pump_Curve_Manager run 35067 to 35084, skipping 35076, which
		/// ReferenceTables uses.
		/// </summary>
		public const int BatchRun						= 35072;
		public const int ElementLabeling				= 35073;
		public const int ProfileViewer					= 35074;
		public const int ProfileManager					= 35075;
		public const int AlternativeEditor				= 35077;
		public const int ReportPrintPreview				= 35078;
		public const int DrawingPrintPreview			= 35079;
		public const int GraphDisplay					= 35080;
		public const int GraphManager					= 35081;
		public const int GraphOptions					= 35082;
		public const int PumpCurveDefinitions			= 35083;
		public const int Pump_Curve_Manager				= 35084;
        /// <summary>
        /// These six dialog ids run 35086 to 35091.
        /// </summary>
        public const int Aquifer_DialogBox              = 35086;
        public const int Pollutant_DialogBox            = 35087;
        public const int Land_Use_DialogBox             = 35088;
        public const int Land_Use_CollectionCatchmentGrid = 35089;
        public const int xdControl_Sets_DialogBox       = 35090;
        public const int Evaporation_DialogBox          = 35091;
        public const int DimensionlessRainfallCurveLibraryElementEditor = 35105;
        /// <summary>
        /// CalculationDetailedSummary is 35113, one above CalculationExecutiveSummary on the next
        /// line.
        /// </summary>
        public const int CalculationDetailedSummary     = 35113;
        public const int CalculationExecutiveSummary    = 35112;
        public const int ContinuitySummary	            = 35094;
		public const int UserNotifications				= 35114;
		
		
		public const int RationalMethodIDFCurveDialogBox = 35121;

		/// <summary>
		/// This id and the next lie outside the 34990–35127 range used by every other member.
		/// </summary>
		public const int CivilStormCoverPage = 89997;
		public const int Pollutographs = 40033;
	}
}
