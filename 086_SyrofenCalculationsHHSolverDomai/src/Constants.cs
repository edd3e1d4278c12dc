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
        NetworkElements
    };

    public enum DetentionTimeEnum
    {
        None = 0,
        AllMethods = 1,
        PeakToPeak = 2,
        CentroidToCentroid = 3,
        IncrementalPlugFlow = 4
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
        FRM_DESIGNSTORMSUMMARY_IDF, FRM_SEPARATOR, FRMRUNOFFHYG, FRMSURRGHYGRUROFF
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
