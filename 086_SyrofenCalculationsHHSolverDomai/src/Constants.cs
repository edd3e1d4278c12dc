using System;

namespace Syrofen.Calculations.HHSolver.Domain
{
    #region Enums
    /// <summary>
    /// These members take consecutive values from 0, so inserting or reordering one changes the
    /// numbers of all later members.
    /// </summary>
    public enum CalculationType
    {
        Unassigned = 0,
        Network,
        Tc,
        CN,
        C,
        Hydrograph,
        LID,
        Volume,
        Channel,
        Outlet,
        Route,
        Other,
        NetworkElements,
        // Kinds the H&H solver (085) tells apart.
        Pump = 13, RatModAllCatchments = 14,
        RatModCatchment = 15, RENDATIAComputation = 16
    };

    public enum DetentionTimeEnum
    {
        None = 0,
        AllMethods = 1,
        PeakToPeak = 2,
        CentroidToCentroid = 3,
        IncrementalPlugFlow = 4,
        // The half-drain time the storm-sewer pond node loader (090) sets.
        HalfDrain = 90001
    }

    /// <summary>
    /// Consecutive numbering from 0 means any value that has been stored or passed as an integer
    /// depends on this exact order. Add new members only at the end.
    /// </summary>
    public enum DataType
    {
        FRMNONE = 0,
        FRMCALCLIST,
        FRMBMP1ST,
        FRMBMPDMT,
        FRMIMPORT,
        FRMCHNTBL,
        FRMCHNCIR,
        FRMCHNIRREG,
        FRMCHNPARAB,
        FRMCHNRECT,
        FRMCHNTRAPZ,
        FRMCHNMUSK,
        FRMCHNCUNGE,
        FRMCHNPULS,
        FRMCHNTRANS,
        FRMCOMPUTE,
        FRMCORDLINK,
        FRMCORDNODE,
        FRMDIAGNOT,
        FRMDIAGCOLR,
        FRMLINKCOMBINE,
        FRMDIAGEDIT,
        FRMLINKOTL,
        FRMNODEPOND,
        FRMLINKREACH,
        FRMNODESUBAREA,
        FRMNODEHYD,
        FRMHYDSCS0,
        FRMRATNETMOD,
        FRMRATNETQQP,
        FRMHYDSBH0,
        FRMHYDQUE,
        FRMHYDCONS,
        FRMHYDEXPT,
        FRMHYDIMPT,
        FRMHYDMULT,
        FRMHYDQQPT,
        FRMHYDTBL,
        FRMRNFTBL,
        FRMRNFTBL2,
        FRMHYDVOL,
        FRMHYDTIME,
        FRMHYDTR55,
        FRMHYDTR5B,
        FRMCHNDIR,
        FRMOUTLETS,
        FRMRATMOD,
        FRMRATPEAK,
        FRMRATQQP,
        FRMOTLEQS,
        FRMOTTBL,
        FRMWEIRCTBL,
        FRMWEIRSTBL,
        FRMCHNIRREGA,
        FRMOTWRXY,
        FRMROUTECHN,
        FRMROUTEPND,
        FRMBMPMIN,
        FRMRNFBLD,
        FRMRNFIMPT,
        FRMIDFIMPT,
        FRMRNFC,
        FRMRNFCN,
        FRMRNFIDF,
        FRMRNFSTRM,
        FRMRNFSTRM2,
        FRMRNFSTORM,
        FRMRNFSTORM2,
        FRMRNFSTIDF,
        FRMRNFSTIDF2,
        FRMRNFVOLCN,
        FRMTBLTIME,
        FRMTBLFLOW,
        FRMTCCALC,
        FRMTR55PEAK,
        FRMTR55POND,
        FRMTR55USRD,
        FRMVOLAREA,
        FRMVOLCNT,
        FRMVOLTBL,
        FRMVOLPIPE,
        FRMVOLTRAPZ,
        FRMVOLEST1,
        FRMVOLEST2,

        FRMESTPNDSTOR,
        FRMHYDCOMP,
        FRMHYDSCSADV,
        FRMHYDSBHADV,

        FRMNODEJCT,
        FRMNODEOUT,
        FRMHYDTR5BG,
        FRMHYDTR5BP,
        FRMHYDTR5BU,
        FRMCHNIRREGB,

        FRMOTORFVC,
        FRMOTORFAR,
        FRMOTINLBX,
        FRMOTSTAND,
        FRMOTCLVCR,
        FRMOTCLVBX,
        FRMOTWRVR,
        FRMOTWRVN,
        FRMOTHWELV,
        FRMOTTWNRM,
        FRMOTADV01,
        FRMOTADV02,
        FRMOTADV03,
        FRMOTADV04,
        FRMOTADV05,
        FRMOTADV06,
        FRMOTADV07,
        FRMOTADV08,
        FRMOTADV09,
        FRMOTADV10,
        FRMOTADV11,
        FRMOTTWSER,
        FRMGRAPHLIST,
        FRMTCMIN,
        FRMSTORMQUE,
        FRMTCUSRDEF,
        FRMTCCARTER,
        FRMTCEAGLE,
        FRMTCESPEY,
        FRMTCFAA,
        FRMTCKERBY,
        FRMTCKIRPCHPA,
        FRMTCKIRPCHTN,
        FRMTCLV,
        FRMTCSCSLAG,
        FRMTCTR55SHEET, //Form for the excel type report format of TR55 TC's
        FRMTCTR55SHALLOW, //Form for the excel type report format of TR55 TC's
        FRMTCTCHANNEL,
        FRMHYDTR5C,

        FRMVOLTIME,

        [System.ComponentModel.Description("The Intensity rainfall type.")]
        FRMRNFTBL3,

        [System.ComponentModel.Description("Generic Unit Hydrograph (Time/Flow)")] FRMHYDGUH,

        [System.ComponentModel.Description("Unit Hydrograph (Ttp/Qqp)")] FRMHYDUH,

        [System.ComponentModel.Description("Local storm event queue")]
        FRMSTORMQUE2,

        [System.ComponentModel.Description("SBUH local rainfall")] FRMHYDCOMPSBH,

        [System.ComponentModel.Description("\"None\" for volume type")]
        FRMVOLNONE,

        [System.ComponentModel.Description("Storm data sheet for Intensity storms.")]
        FRMRNFSTORM3,

        [System.ComponentModel.Description("Storm data sheet for incremental storms")]
        FRMRNFSTORM4,

        [System.ComponentModel.Description("rainfall curve for incremental storms")]
        FRMRNFTBL4,

        [System.ComponentModel.Description("Time variant results form (used only for network calculations)")]
        FRMTIMEVAR,

        [System.ComponentModel.Description("The \"Job Title\" which was the basic report summary that older ppkw versions had")]
        FRMJOBTITLE,

        FRMVOLROCK1,

        FRMVOLROCK2,

        FRMVOLROCK3,

        FRMVOLROCK4,

        FRMVOLROCK5,
        FRMNODEPONDADD,
        PONDEVQ,
        FRMNODEJCTADD,

        [System.ComponentModel.Description("This is for PondMaker data")] FRMPONDMAKER,

        [System.ComponentModel.Description("This is a special hydrograph form that will retrieve values from the results file of a particular scenario/element")] FRMHYDTBL2,

        [System.ComponentModel.Description("This is used to compute the volume of a pond via PondMaker")] FRMPONDMAKERVOL,

        [System.ComponentModel.Description("Used for underground storage chamber volume data. (pond data)")]
        FRMVOLCHAMBER,

        [System.ComponentModel.Description("Used for underground storage chamber volume data. (support element)")]
        FRMSTORCHAMBER,

        [System.ComponentModel.Description("Used for vortext valves in outlet structures")]
        FRMOTVORTEXT,

        [System.ComponentModel.Description("This is used for batch running outlet structures in CivilStorm/SewerGEMS")]
        FRMBATCHOTS,

        [System.ComponentModel.Description("This is used for culvert only calculations (CSD/SWRG)")]
        FRMCULVERT,

        [System.ComponentModel.Description("This is used for HW range for culvert only outlet structure (CSD/SWRG)")]
        FRMCULVHW,

        [System.ComponentModel.Description("This is used for TW range for culvert only outlet structure (CSD/SWRG)")]
        FRMCULVTW,

        [System.ComponentModel.Description("This is for the overtopping weir outlet structure.")] FRMOTWEIR,

        [System.ComponentModel.Description("This is for the overtopping weir form.")]
        FRMOTWEIRRECT,

        [System.ComponentModel.Description("This is for the headwater form for overtopping weir outlet structure")]
        FRMOTWEIRHW,

        [System.ComponentModel.Description("This is for the tailwater form for overtopping weir outlet structure")]
        FRMOTWEIRTW,

        [System.ComponentModel.Description("This is for RTK-based catchments.")] FRMHYDRTK,

        [System.ComponentModel.Description("This is for rational method calculations in CSD/SWRG which differ from PondPack.")] FRMHYDRAT,

        [System.ComponentModel.Description("This is for EPA SWMM runoff method")] FRMHYDEPA,

        [System.ComponentModel.Description("This is for \"batch\" computing EPA catchments.")] FRMHYDEPABATCH,

        [System.ComponentModel.Description("This is for the box culvert defined at the conduit level")]
        FRMCULVERTBOX,

        [System.ComponentModel.Description("This is for the circular culvert defined at the conduit level")]
        FRMCULVERTCIR,

        [System.ComponentModel.Description("This is the form name for the Rain File type which is typically used with SWMM.")]
        FRMSWMMRAIN,

        [System.ComponentModel.Description("This is for the Time-Area method that Dana implemented for SU")] FRMHYDTIMEAREA,

        [System.ComponentModel.Description("This is for the ILSAX method that Dana implemented for SU")] FRMHYDILSAX,

        /// <summary>
        /// These members carry no description attribute, so anything that reads descriptions must
        /// handle their absence.
        /// </summary>
        NETWORKDIAG, FRMPONDDIVERT, INFILTRATEPND, INFILTRATERCH, FRMOTRATEALL,
        FRMOTRATEONE, FRMBMPMDT, ICPRSUMNODE, NETSUMMARYNODE, NETSUMMARYLINK,
        NETSEQUENCE, FRMHYDSCSEQU, FRMHYDSBHEQU, NETMASTERNODE, NETGRANDMODRAT,
        RATMODGRAND, WARNMSG, FRMHYDSCSSUM, FRMHYDSBHSUM, FRMHYDSCSHYG, FRMHYDSBHHYG,
        FRMHYDSCSCORD, FRMHYDSCSCALC, FRMHYDSBHCALC, FRMCHNEQU, REACHEVQ,
        FRMHYGREACHSUM, FRMLINKOTLSUM, FRMHYGPOND, FRMHYGREACH, FRMLINKOTLNET,
        FRMREACHCALC, FRMVOLEQU, FRMHYGDIVERT, FRMROUTEDIVERT, FRMHYGINFILT,
        FRMRCHINFILT, RATPEAKSPRE, RATMODGRAPH, RATMODSINGLE, FRMRNFCPRE,
        FRMTCCALCPRE, FRMTCCALCPOST, FRMRNFCPOST, FRMVOLVOIDS, FRMPONDDIM,
        FRMRATNETMODSS, FRMMESSAGES, FRMVOLFUNC, FRMHYDLID, FRMHYDLIDBATCH,
        FRMTBLTIME2, FRMCULVERTARCH, FRMCULVERTELLIPSE, FRMLIDTOTALINFLO,
        FRMLIDTOTALEVAP, FRMLIDSURFINFIL, FRMLIDPAVEPERC, FRMLIDSOILPERC,
        FRMLIDSTOREXFIL, FRMLIDSURFRUNOFF, FRMLIDDRAINOUTFL, FRMLIDSURFLEVEL,
        FRMLIDPAVELEVEL, FRMLIDSOILMOIST, FRMLIDSTORLEVEL,
        // Forms whose report sections the report builder skips (diversion ratings, pond and pump
        // curves, design storm summaries) or merges (runoff hydrographs).
        FRMDIVERTRATING, FRMPONDEVQCURVE, FRMPUMPSTATION, FRMPULSEHYET, FRMSCS_TYPE2STEP,
        FRM_DESIGNSTORMSUMMARY_IDF, FRM_SEPARATOR, FRMRUNOFFHYG, FRMSURRGHYGRUROFF,
        // Other names the H&H solver (085) uses.
        Null_PreRationalStormRunoff = 266,
        Null_PostRationalStormRunoff = 267, Null_PreTabulatedStormRunoff = 268,
        Null_PostTabulatedStormRunoff = 269, CCT = 270, Volume = 271, SurfaceArea = 272, DROP = 273,
        BIF = 274, QWWET = 275, FormIrregularChannel = 276, FormStandardInlet = 277, Culvert = 278,
        UNUSED = 279, FORMREACH = 280, FORMCHANNEL = 281, CulvertCurves = 296,
        EpaSwmmExternalCalculator = 301, ExternalHydrograph = 302, RainfallCurve = 303,
        HydrographResult = 304, EpaSwmmLID = 305, EPASWMM_EXT_LID = 306, Hydrograph = 307,
        HYS = 308, HAP = 309, RRG = 310, RV3 = 311, RV4 = 312, DistributionHydrograph = 313,
        HYGSBUHmassRun = 314, UHcomputationReport = 315, HYGSBUHsummary = 316, HYGSBUH = 317,
        LocalDefenseControl = 324, UnAssigned = 325, CATCHMENT_INFO_1 = 326, evpipepond = 327,
        seriesvolume = 328, multiplevolume = 329, eqtw = 332, unknown = 333, pond = 334,
        singlevolume = 337, RtRouteMuskingum = 338, RtRouteMODPUL = 339, RtRouteTrans = 340,
        RtRouteCunge = 341, NetworkReachRoute = 342, NodeHello = 343, ICPRpondWater = 344,
        PondElevationTable = 345, ElevationVsTime = 346, NodeSummary = 347, ICPRoutingNode = 348,
        PondDetentionHrsMin = 349, INP_TRANSLINK7_REC4 = 351, CALCDATA_BIORETENTIONROUTE = 354,
        Form13 = 357, Form10 = 358, NA = 359, Form2 = 360, POND = 362, IND = 363, TC = 364,
        ROUTERCH = 365, FRMPOND = 366, ROUTEPOND = 368, FRMRCH = 370, FRMSEC = 371, FRMTRAP = 372,
        FRMCHN = 378, TypeNull = 381, InvalidData = 382, ONE_DIMENSIONAL_XY_TABLE = 387,
        HYD_OVERLAY_OUT = 388, ESTIMATED_STORAGE_OUT = 389, ESTIMATED_STORAGE_TB_OUT = 390,
        DATA32 = 391, RATING_DATA = 392, L2C_DATA = 393, UHYD_DATA = 394, HYD_DATA = 395,
        STORCHARACT_DATA = 396, PRECIP_DATA = 397, BASEFLOW_DATA = 398, FIRSTFLUSH_DATA = 399,
        SCSCNVOLUME_SUBMENU = 400, QQPEAK_SUBMENU = 404, WORKSHEET_SUBMENU = 405,
        POND_AUTO_SIZE_SUBMENU = 406, HydrographData = 407, EstimatedStoragesWorksheet = 408,
        ReservoirModification = 409, AHGHyg = 410, DTpipe = 411, DTweir = 412, DTinline = 413,
        DTconnplus = 414, DTpump = 415, DTpumpstation = 416, DTStreamChannel = 417,
        DTreservoir = 418, DTnetwork = 419, DTSWMMlid = 420, DTSWMMlidUnitType = 421,
        DTSWMMLink = 422, DTSWMMNode = 423, IconGenericTimeSeries = 425, IconChannelTable = 426,
        IconLID = 430, IconTable = 431, IconSyntheticTimeSeries = 432, IconReadHydrograph = 433,
        IconRoute = 434, IconReservoirRoute = 435, IconPrismaticChannel = 436,
        IconDistributionRainfall = 437, IconDistributionIDFs = 438,
        IconTR55UserUnitHydrograph = 440, IconRationalMethod = 443,
        IconModifiedRationalMethod = 444, IconRationalAndModifiedMethod = 445,
        IconIDFToRainfallDepth = 446, IconReadRainfallFile = 447, IconReadIDFFile = 448,
        IconPipeInput = 449, IconPipeComputed = 450, IconChannelComputed = 451,
        IconGeneralLink = 452, IconGeneralLinkModified = 453, IconSheetAndShallowType = 463,
        IconCurveNumber = 464, IconRunoffCoefficient = 465, IconRainGage = 473,
        IconRainGageGroup = 474, IconCoverageData = 475, IconRainfallZone = 476,
        IconRandomRainEvent = 477, IconDistributionIDFGumbel = 478,
        IconDistributionIDFLMoments = 479, IconDistributionIDFWRCBulletin17B = 480,
        IconDevelopmentType = 481, IconRainfallTable = 482, IconRainfallCurve = 483,
        IconRainfallDepth = 484, IconRainfallSeries = 485, IconSeasonalRainfall = 486,
        IconIDFTable = 487, IconIDFCurve = 488, IconIDFEquation = 489, IconDepthAreaCurve = 490,
        IconStormEvent = 491, IconStormDataFile = 492, IconDesignStorm = 493,
        IconCompoundACurves = 494, IconCompoundBCurves = 495, _37_COEFF_TABLE_XYY = 496,
        _38_COEFF_TABLE_2 = 497, _39_COEFF_TABLE_3 = 498, _63_OUTLET_REFERENCES = 499,
        _72_AREA = 500, _154_XYTABLE = 501, _36_COEFF_TABLE_XY = 502, _49_TAILWATER_TABLE = 503,
        _54_TABLE = 504, _32_COEFF_TABLE = 505, _84_STORAGE_DATA_2_COLUMNS = 506, _5_TABLE_XY = 507,
        _71_NETWORK_HYDROGRAPH = 508, _51_STORAGE = 509, _50_HEADER_MULTI_SECT = 510,
        _52_UNSTEADY_PAVED = 511, _158_MULTI_SECT_TABLE = 512, _83_STORAGE_DATA_3_COLUMNS = 513,
        HydrographOutput = 514, ICPR_LINK = 515, NETWORK_DIVERSION = 516, RAIN2 = 518, RAIN = 519,
        RAIN1 = 520, MESSAGE_OUTPUT = 528, SERIES = 529, REPORT_BUILDER_OUTPUT = 530, Section = 531,
        Null = 532, GENERIC_UH_QUEUE = 533, SCS_UH_QUEUE = 534,
        NRCS_UNIT_HYD_SYNTHETIC_UH_QUEUE = 535, SNYDER_UH_QUEUE = 536,
        NRCS_UNIT_HYD_CURVILINEAR_UH_QUEUE = 537, UNDEFINED = 538,
        OCALC_INFLOW_VOLUME_ELEVATION_TIME = 539, OCALC_VOLUME_TIME = 540,
        OCALC_INFLOW_ELEVATION_TIME = 541, OCALC_ELEVATION_TIME = 542,
        LID_NET_CISTERN_VS_TIME = 543, LID_NET_GREEN_ROOF_VS_TIME = 544,
        LID_NET_PERMEABLE_PAVEMENT_VS_TIME = 545, LID_NET_RAIN_BARREL_VS_TIME = 546,
        LID_NET_DRY_SWALE_VS_TIME = 547, LID_NET_WET_SWALE_VS_TIME = 548,
        LID_NET_BIO_RETENTION_VS_TIME = 549, LID_NET_INFILTRATION_BASIN_VS_TIME = 550,
        LID_NET_INFILTRATION_TRENCH_VS_TIME = 551, LID_NET_RETENTION_POND_VS_TIME = 552,
        LID_NET_DETENTION_POND_VS_TIME = 553, LID_NET_RAIN_GARDEN_VS_TIME = 554,
        OCALC_PERCT_CN_TIME = 557,
        OCALC_CFS_SQMIN_TIME = 558, OCALC_ACFT_ACRE_TIME = 559, OCALC_INCH_HR_TIME = 560,
        OCALC_PERCENT_TIME = 561, OCALC_INFILTRATION_RATE_TIME = 562,
        OCALC_PERCENT_IMPERVIOUS_TIME = 563, OCALC_INCHES_TIME = 564, OCALC_CFS_TIME = 565,
        fCatchmentArea = 566, fNoData = 567, FORMMUSKINGUMREACHOUTPUT = 568, NetworkSummary = 570,
        FORMPONDOUTPUT = 572, EST_STORAGE = 574, MODIFIEDPULS = 577, PONDFORM = 578, TRANFORM = 579,
        RATKIN = 582, AVGRAT = 583, QQPFORM = 584, BASE_NODE = 585, DRNTIME = 586, POND_NODE = 587,
        EQTWtable = 588, OverlayHydrographStorageEstimate = 589, PeakFlowEstimatedStorage = 590,
        BasicFirstFlushOutput = 591, BasicDrainTimeOutput = 592, BasicRationalQPeakOutput = 593,
        BasicScsCnOutput = 594, BasicGraphicalPeakAndStorage = 595, BasicTabularHydrograph = 596,
        OUTERR = 597, Blank = 598, LIDResults = 599, BMP_Inflow = 600, BMP_Evaporation = 601,
        BMP_SurfaceInfiltration = 602, BMP_PavementPerc = 603, BMPSoilPerc = 604,
        BMP_BottomInfiltration = 605, BMPSurfaceRunoff = 606, LIDResults_DrainOutflow = 607,
        SurfaceLayerDepth = 608, PavementLayerWLEV = 609, SoilPavementMoisture = 610,
        StorageLayerDepth = 611, VRmanImpDetention = 612, VRmanNatDetention = 613,
        VRmanPitDetention = 614, Q = 615, Empty = 616,
        // A kind the H&H results reader (089) uses.
        STRUCT_ORIFICE = 617,
        // Forms of their own that the H&H loader (087) handles: a unit hydrograph catchment and a
        // free outfall node.
        UnitHydrographCatchment = 618, FreeOutfallNode = 619,
        // The report's input and output page headers, which the H&H results (088) put first.
        HMI_INPUT_PAGE = 620, HMI_OUTPUT_PAGE = 621,
        // Kinds the storm-sewer H&H part (090) names: a pond's volume table run, and two unit hydrograph catchments.
        PondVolumeTable = 622, CurveNumber_UnitHG = 623, Rl_Rs_TC_UnitHG = 624,
        // The storm-sewer volume calculators' (090) pond runs (the catchment calculator's scenario run is a
        // network run, FRMCOMPUTE).
        PpkStormSewer = 625,
        // The pond route's second elevation-volume table and the RENDATIA file (090).
        ElevationVol2Table = 628, RENDATIAFile = 629,
        // The pond route adapter's (090) pond water balance run (its runoff computation is the network run,
        // FRMCOMPUTE).
        POND_WATER_BAL = 90002,
        // The culvert calculator and inlet kinds that the storm-sewer domain reader (090) takes as outside calculators.
        CulvertCalculator = 90003, Inlet = 90004,
        // The poly catchment whose hydrograph the EPA SWMM external loader (090) keys by its owner catchment.
        PolyCatchment = 90005,
        // Pond volume kinds the storm-sewer pond node loader (090) names that no solver form above is: annular
        // cylinder, frustum (fully or stacked) and generic storage geometry ponds.
        type_pond_annular_cylinder = 90006, type_pond_frustum_curve = 90007, type_storage_geometry = 90008,
        // A composite outlet structure's rating curve and its structures' capacity tables, which 204's outlet structure editors read
        // from the structure results.
        OutletSturctureRatingCurve = 20401, CircularOrificeCapacity = 20402, RectangularOrificeCapacity = 20403, OrificeFlowRisersCapacity = 20404,
        WeirFlowRisersCapacity = 20405, BroadCrestedWeirCapacity = 20406, ContractedRectangularWeirCapacity = 20407, VNotchWeirCapacity = 20408,
        CustomFlowRatingTableCapacity = 20409, PowStructureCustomCapacity = 20410, TraditionalCulvertCapacity = 20411, StandpipeCulvertCapacity = 20412,
        GenericStructureCapacity = 20413,
        // The data type 204's pond maker engine wrapper gives the pond maker worksheet's own element.
        PRE_5_0_CALC_ACCESSORS_DONTUSE = 20420,
        // The element kind the ILSAX catchment loader (090) gives its critical-input messages.
        CriticalInput = 90009,
        // The conic and storage grid pond volumes the pond route's pond node loader (090) asks for.
        ConicVolume = 90010, StorageGridVolume = 90011
    }

    public enum AddReportType
    {
        Report = 1,
        Graph = 2,
        Curve = 3,
        CurveSetup = 4
    }

    #endregion

    /// <summary>
    /// A struct is used only as a holder for constants. Its const fields are compiled into the code
    /// that uses them, so a change takes effect only after those assemblies are rebuilt.
    /// </summary>
    public struct Constants
    {
        public const int ColLength = 7;
        public const int ARRAYADJUSTMENT = 1;
        /// <summary>
        /// This number is not tied to the CalculationType enum, whose members outnumber it. It has
        /// to be kept up to date by hand.
        /// </summary>
        public const int nCalculationTypes = 11; // number of calculation types
        public const double Zero = 0.0;
        public const double One = 1.0;
        public const double Two = 2.0;
        public const double Four = 4.0;
        /// <summary>
        /// ScsCn.ComputeWeightedCN uses this half factor to reduce how much unconnected impervious
        /// area raises the CN.
        /// </summary>
        public const double Half = 0.5;
        public const double Quarter = 0.25;
        public const double Twelve = 12.0;
        public const double Sixty = 60.0;
        public const double Hundred = 100.0;
        public const double Epsilon = 1.0e-5; // Computtaion Epsilon, it is compared with computed products
        public const double FlowEpsilon = 1.0e-4; // Computation Epsilon for the Flow
        public const double Epsilon2 = 0.01; // Convergence Epsilon for the Elevations, 0.01ft is not realistic for large networks?  Maybe use SEED
        public const double Epsilon3 = 0.001; // Convergence Epsilon for the Flows
        public const double Epsilon4 = 0.0001; // Convergence Epsilon for the LINKS flows only
        public const double Epsilon6 = 1.0e-6;
        public const double Epsilon7 = 1.0e-7; // Convergence Epsilon for the Reservoir Levels
        public const double Epsilon8 = 1.0e-8;
        public const double Epsilon9 = 1.0e-9;
        public const double EpsilonX = 1.0e-10;
        public const double EpsilonXI = 1.0e-11;
        public const double EpsilonXIII = 1.0e-13;
        public const double SUPERSMALLEPS = 1.0e-12;
        public const double SUPERSMALLEPS2 = 1.0e-11;

        public const string TAILWATER = "TW";
        public const string TAILWATER_LONG = "Tailwater";

        // NOTE: Set to 32.2 to ensure consistency across all products.
        public const double G = 32.2; // ACC. GRAV.
        /// <summary>
        /// A sentinel that marks a free outfall, not a real elevation. Comparisons must test for it
        /// before treating the value as a number.
        /// </summary>
        public const double FREEOUTFALL = -88888.0;
        public const int MaxIncrI = 40000;

        public const double MINIMUM_AMC = 1.0;
        public const double MAXIMUM_AMC = 4.0;
        public const double MINIMUM_SOILTYPE = 1.0;
        public const double MAXIMUM_SOILTYPE = 4.0;


        public const double HYDRO35_MAXTIME = 1.0; //1 hour
        public const double HYDRO35_MAXTIME_MINUTES = 60.0; //1 hour
        public const double IDFTABLEEQUATION_MAXTIME_HOURS = 2.0; //2 hours
        public const double IDFTABLEEQUATION_MAXTIME_MINUTES = 120.0; //2 hours
        public const double IDFCURVEEQUATION_MAXTIME_HOURS = 24.0; //24 hours
        public const double IDFCURVEEQUATION_MAXTIME_MINUTES = 1440.0; //24 hours
        public const double IDFPOLYNOMIALLOGEQUATION_MAXTIME_HOURS = 2.0; //2 hours
        public const double IDFPOLYNOMIALLOGEQUATION_MAXTIME_MINUTES = 120.0; //2 hours

        public const int CALCTABLE_SIGNIFICANTDIGITS = 6;    // Used for the calculation tables in the front form
    	public const int SIGNIFICANTDIGTS = 6;
    	public const int FLOAT_SIGNIFICANTDIGITS = 4;    // Used for 'float' type output.  i.e.. graphs and tables      
    	public const int SMALL_SIGNIFICANTDIGITS = 2;    // Time to peak

        /// <summary>
        /// A sentinel warning code for a tailwater below the minimum.
        /// </summary>
        public const int TWBELOWMINIMUMWARNING = -888;

        public const int Glo_CHNUnknown = 0;
        public const int Glo_CHNcircular = 1; //.Type = Glo_CHNcircular, "Circular" Natural Channel Type
        /// <summary>
        /// Irregular shares the value 5 with Glo_CHNElevationFlow, so a type code alone cannot tell
        /// the two apart without context.
        /// </summary>
        public const int Glo_CHNirregular = 5; //.Type = Glo_CHNirregular, "Irregular" Natural Channel Type
        public const int Glo_CHNparabolic = 2; //.Type = Glo_CHNparabolic, "Parabolic" Natural Channel Type
        public const int Glo_CHNrectangular = 3; //.Type = Glo_CHNrectangular, "Rectangular" Natural Channel Type
        public const int Glo_CHNtrapezoidal = 4; //.Type = Glo_CHNtrapezoidal, "Trapezoidal" Natural Channel Type
        public const int Glo_CHNElevationFlow = 5; //.Type = Glo_CHNElevationFlow, "Elevation/Flow" tailwater type
        public const int Glo_CHNElevationFlowArea = 6; //.Type = Glo_CHNElevationFlowArea, "Elevation/Flow/Area" tailwater type
        public const int Glo_CHNarch = 7; //.Type = Glo_CHNarch, "Arch" conduit type
        public const int Glo_CHNellipse = 8; //.Type = Glo_CHNellipse, "Ellipse" conduit type

        public const int Glo_VOLplanimeter = 1;
        public const int Glo_VOLarea = 2;
        public const int Glo_VOLtable = 3;
        public const int Glo_VOLpipe = 4;
        public const int Glo_VOLtrapz = 5;

        public const int Glo_SolveQ = 1; // Solve for Capacity
        public const int Glo_SolveD = 2; // Solve for size
        /// <summary>
        /// Glo_Prcnt and Glo_K are used as given, with no stated meaning.
        /// </summary>
        public const double Glo_Prcnt = 0.9382;
        public const double Glo_G = 32.174; // FT/SEC2
        public const double Glo_K = 1.485919;
        public const int Glo_nSeg = 0; // no smoothing segments
        public const int Glo_nWt = 1; // equal weights (simple avg.)

        /// <summary>
        /// This large negative value and its positive twin act as "not set" or extreme starting
        /// values. The Epsilon2 comment suggests using SEED.
        /// </summary>
        public const double SEED = -9.999999e6;
        public const double SEED_POS = 9.999999e6;

        //comparisonForm Constants
        public const int SLOPE_SIGNIFICANTDIGITS = 6;    // For hydraulic grade line slope
        public const int ELEVATION_SIGNIFICANTDIGITS = 4; // Elevation output in comparison form
    	public const int MANNINGSN_SIGNIFICANTDIGITS = 3; // Manning's 'n' output in comparison form
    	public const int FLOW_SIGNIFICANTDIGITS = 4;
        
        //for computing the difference in outputs for comparison form
        public const double ELEVATION_TOLERANCE = 0.001; //round all rpt outputs for elevation to this tolerance.
        public const double DEPTH_TOLERANCE = 0.01; //round depth value to this is tolerance.
        /// <summary>
        /// Per its own comment, tolerances finer than two decimal places need checking before they
        /// are changed.
        /// </summary>
        public const double FLOW_TOLERANCE = 0.01; //if this is changed to more than 2 decimal places need to investigate
        public const double VELOCITY_TOLERANCE = 0.01;
        public const double FLOWAREA_TOLERANCE = 0.001; //fourth decimal place has stepped lines of accuracy
        public const double TOPWIDTH_TOLERANCE = 0.01;
        public const double WP_TOLERANCE = 0.01;
        public const double HD_TOLERANCE = 0.01;
        public const double FROUDE_TOLERANCE = 0.01;
        public const int MaxIncrO = 32000;
        public const int NodeLinkLength = 78;

        //HydrographTruncationEps - Primarily for Detention Time comparison.
        public const double HydrographTruncationEps = 0.001;  // (m3) Set to a small number, but large enough to handle peaks in the thousands

        public const int StormMethodSCS = 0;
        public const int StormMethodRational = 1;

        public const int PageLabelLength = 32;
        public const int GraphLabelLength = 32;
        public const int PageFileLength = 12;
        /// <summary>
        /// The V8i variants have the same value as their base constant except for the ID lengths,
        /// where 16 becomes 255. Code must pick the variant that matches the layout being read.
        /// </summary>
        public const int PageFileLengthV8i = 12;
        public const int PageTypeLength = 16;
        public const int PageTypeLengthV8i = 16;
        public const int PageIDLength = 16;
        public const int PageIDLengthV8i = 255;
        public const int PageTagLength = 6;
        public const int PageTagLengthV8i = 6;
        public const int MainTitleLength = 36;
        public const int MasterLength = 76;
        public const int fFileLength = 12;
        public const int fFileLengthV8i = 12;
        public const int fTypeLength = 16;
        public const int fTypeLengthV8i = 16;
        public const int fIDLength = 16;
        public const int fIDLengthV8i = 255;
        public const int fTagLength = 6;
        public const int fTagLengthV8i = 6;
        public const int FutureSize = 60;
        public const int FutureSizeV8i = 60;
        public const int fExtLength = 3;
        public const int fExtLengthV8i = 3;
        public const int FreqLength = 10;
        public const int ReportHeadxLabelLength = 25;
        public const int ReportHeadxLabelLengthV8i = 25;
        public const int ReportHeadyLabelLength = 25;
        public const int ReportHeadyLabelLengthV8i = 25;
        public const int LabelUnitLength = 8;
        public const int DatesLength = 10;
        public const int TimeLength = 8;
        public const int ReportHeadLengthXM = 747;
        public const int BlockSize = 128;
        /// <summary>
        /// Evaluates to 24.
        /// </summary>
        public const int AcadSize = 2 * 12;
        public const int PageLength = 12;
        public const int MaximumHWPoints = 3000;
        // The most rows the solver (085) lets a combined outlet rating table have.
        public const int MAXRESULTS = MaximumHWPoints;
        /// <summary>
        /// An empty string, in the style of Visual Basic's vbNullString. In C# it is "", not null.
        /// </summary>
        public const string vbNullString = "";
        public const long QTypeLength = 64;

        //Outlet PondTW Types.
        public const int TAILWATERTYPE_FREEOUTFALL = 0;
        public const int TAILWATERTYPE_CHANNEL = 1;
        public const int TAILWATERTYPE_ICPM = 2;
        public const int TAILWATERTYPE_CONSTANT = 3;
        public const int TAILWATERTYPE_ELEVFLOW = 4;
        public const int TAILWATERTYPE_ELEVFLOWAREA = 5;
        public const int ICPRHygOrdLength = 16;

        //Realtime hydraulic timer values.
        public const double TIMERREFRESHLENGTH = 125.0;
        public const double TIMEREFRESHLONGLENGTH = 250.0;
        public const int STATUSCHECK = 5;
    }
}
