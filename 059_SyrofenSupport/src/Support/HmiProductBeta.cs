namespace Syrofen.Support.Support
   {
   //*******************************************************
   /// <summary cref="HmiProductBeta" lastEdit='5/5/97'>
   /// Specify version info.
   /// </summary>
   /// <seealso cref="HmiProduct" >
   /// <seealso cref="HmiProductName">
   /// <seealso cref="HmiProductRelease">
   //*******************************************************
   public enum HmiProductBeta
      {
      /// <summary>
      /// None
      /// </summary>
      None,

      /// <summary>
      /// Test
      /// </summary>
      Test,

      /// <summary>
      /// Garvivik
      /// </summary>
      Garvivik,

      /// <summary>
      /// Vegas
      /// </summary>
      Vegas,

      /// <summary>
      /// Ixsalio
      /// </summary>
      Ixsalio,

      /// <summary>
      /// Hammer
      /// </summary>
      Hammer,

      /// <summary>
      /// Idaho
      /// </summary>
      Idaho,

      /// <summary>
      /// UDX
      /// </summary>
      UDX,

      /// <summary>
      /// Idaho_WaterCAD
      /// </summary>
      Idaho_WaterCAD,

      /// <summary>
      /// Melrevik
      /// </summary>
      Melrevik,
      /// <summary>
      /// Toronto
      /// </summary>
      Toronto,
      /// <summary>
      /// Zendadex
      /// </summary>
      Zendadex,
      /// <summary>
      /// Montana
      /// </summary>
      Montana,
      /// <summary>
      /// Gas Analysis
      /// </summary>
      GasAnalysis = 14,
      /// <summary>
      /// Melrevik UK (UK Storm)
      /// </summary>
      Melrevik_UK = 15,      
      /// <summary>
      /// Washington
      /// </summary>
      Washington = 16,
      /// <summary>
      /// Control Room
      /// </summary>
      ControlRoom = 17,
      /// <summary>
      /// SUE
      /// </summary>
      SUE = 18,


      // Products that feature tracking counts apart.
      H2oMap = 19, Hydrant = 20, BentleyWater = 21, H2oMapSewer = 22, BentleyCulvert = 23, HammerH2OPlatform = 24,
      WaterOpenFlows = 26, WaterCAD = 27, WaterCADWMods = 28, WaterCADSELines = 29, CulvertMaster = 30, SewerGEMS = 31, StormCADWMods = 32, StormCADSELines = 33, // release names the converter program (195) takes

      // A server product that some screens tell apart; no product built here is it.
      WaterGEMS_Server = 25,

      // Products whose flex tables show no time status; no product built here is them.
      FastFRA = 34, FastTunnel = 35,
      HammerPro = 40,
      INTERGRAPH_WATER = 41,
      NotesShared = 42,
      Scada = 43,
      SewersShared = 44,
      WaterGEMS = 45,
      // The product that a derived-results engine takes when no calculation options retriever names one.
      InlineHydrographComputation = 46,
      // Products whose own element types the ribbon's commands (143) choose; no product built here is them.
      HydroFlowModeler = 60, HydroFlowPlus = 61, HydroFlowEngine = 62, FpWater = 63, FpWastewater = 64, FpWaterOld = 65,
      HestiaAir = 66, HestiaWater = 67, HammerStudio = 68, SewerCad = 69,
      // The storm-sewer product whose engineering libraries (material library) the CAD-side drainage import (156) reads.
      StormCAD = 70,
      // Products the logical-control editors (217) tell apart, none of which is built here.
      HAMMERLITE = 327, AquaGEMS = 328, CybeNET = 329, CybeEPS = 330, CybeWORKS = 331, SedCad = 332, IndovStudio = 333,
      // Products for which the pump definition editor (217) offers the flow-depth and flow-volume curves, none of
      // which is built here.
      WaterCADUH = 21711, WaterGEMSUH = 21712, StormTACenter = 21713,
      // Products for which the totalizing flow meter panel (217) makes only valves and pumps unpickable; neither is built here.
      PICE = 21791, V57Integration = 21792,
      // The H2OMap water products for which the totalizing flow meter editor (217) makes other element types unpickable; none is built here.
      H2OMap_Water_Community = 21793, H2OMap_Water_GIS = 21794, H2OMap_Water_Standalone = 21795,
      // Product filters under which the storm events tree (202) hides depth, intensity and rain-file groups, none of
      // which is built here.
      H2OMap_CS = 20201, H2OMap_SWMM = 20202,
      // Products for which 202's control centers and load collection actions choose their element types,
      // none of which is built here.
      Sediment = 20220, PipeNet = 20221, HydroGEMS = 20222, Culverter = 20223,
      PondPackCivilD = 20224, PondPack = 20225, SWMM = 20226, StormNETEngine = 20227,
      // The product whose intensity storm events carry no snow catch factor (202's intensity storm events
      // editor model); none is built here.
      Sammamish = 20203,
      // Products 202's catalog conduit editor offers its roughness curves to.
      StormSewer = 20230,
      HammerAndHadden,
      HammerSewer,
      // The sanitary, combined and two other storm-sewer products that 202's element editor and hydrology alternative models tell apart.
      Sanitary = 20250, Allsat = 20251, SanitaryAndStorm = 20252, StormCADSubmittal = 20253,
      // The product whose storm events tree (202) offers no time-depth or time-intensity groups, and the products for
      // which 202's conduit design constraints offer no tractive stress; none is built here.
      Declivit = 20240, FullEngineering = 20241, Academic = 20242,
      // The two products for which 204's global IDF storm events table hides the IDF duration column; none is
      // built here.
      HydraflowHydrographs = 20460, StormCADWeb = 20461,
      // The editions 204's project and parent form tell apart (the edition whose urban solver other editions switch off,
      // the products whose engineering library type info is dropped on a catalog upgrade, and the reviewer edition
      // the storm-sewer product filters name); none is built here.
      FenleLix = 20470, ChannelManager = 20471, InRoadsStormAndSanitaryAnalysis = 20472, HydraulicsAndHydrology = 20473, StormSewerReviewer = 20474,
      // Products 204's compute, validate and publish actions tell apart (other hydraulic programs and editions whose runs or
      // solvers they refuse or label); none is built here.
      HmiSWMM4 = 20490, HmiSewerCADGP = 20491, FlowMaster = 20492, ChannelModeller = 20493, GradualVariedFlow = 20494, SanitarySewer = 20495,
      WaterDistribution = 20496, EpanetOnly = 20497, StormwaterManagement = 20498, FlowMasterReviewer = 20499, FlowMasterXM = 20500,
      PondMasterXM = 20501, CatchmentXM = 20502, CulvertMasterXM = 20503, StormConveyanceProduct = 20504, Press = 20505, Hec22 = 20506,
      // The platforms the storm-sewer calculation options (204) offer their solvers by.
      StormCadAndGeoPac = 20480, AutoCad = 20481, MicroStation = 20482, CivilSite = 20483,
      // The storm and sewer products whose icon the storm-sewer ribbon window (205) chooses, and the water products
      // it gives the pressure pipe-only inventory report; none is built here.
      StormNet = 20520, SewerNet = 20521, WaterMainnet = 20522, WaterSupply = 20523, WaterDistrict = 20524
      }
   }
