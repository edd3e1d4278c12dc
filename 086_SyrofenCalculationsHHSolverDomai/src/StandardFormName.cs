/*
 * Holds form names as string constants, each spelled the same as its constant name, and maps a
 * name to the DataType enum. GetDataType parses case-insensitively and returns DataType.FRMNONE
 * for any name it cannot parse, so callers never get an exception from it. Several of these names
 * match DataType members that DataHeader tests: IsChannel and IsNetwork compare exact members,
 * IsNode and IsLink test the FRMNODE and FRMLINK prefixes of the member name, and GetKeyImpl gives
 * a few types their own key rule. The struct has no instance state and only groups the constants
 * and the method.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
    public struct StandardFormName {
        /// <summary>
        /// Each value equals its constant name, so passing one to GetDataType yields the DataType
        /// member of the same spelling when there is one, and FRMNONE when there is not.
        /// </summary>
        public const string FRMCALCLIST = "FRMCALCLIST";  // Job Summary
        public const string FRMBMP1ST = "FRMBMP1ST";  // Used in FRM_ListInputMenu
        public const string FRMBMPDMT = "FRMBMPDMT";
        public const string FRMIMPORT = "FRMIMPORT";
        /// <summary>
        /// DataType.FRMCHNTBL is the first case in DataHeader.IsChannel, and the circular,
        /// irregular, parabolic and rectangular names below it are listed there too.
        /// </summary>
        public const string FRMCHNTBL = "FRMCHNTBL";  // Tablular Cross Sections
        public const string FRMCHNCIR = "FRMCHNCIR";  // Circular Cross Sections
        public const string FRMCHNIRREG = "FRMCHNIRREG";  // Irregular Cross Sections
        public const string FRMCHNPARAB = "FRMCHNPARAB";  // Parabolic Cross Sections
        public const string FRMCHNRECT = "FRMCHNRECT";  // Rectangular Cross Sections
        /// <summary>
        /// No IsChannel case has this name, and it starts with neither FRMNODE nor FRMLINK and is
        /// not a network case, so a header with this form type satisfies IsOther.
        /// </summary>
        public const string FRMCHNTRAPZ = "FRMCHNTRAPZ";  // Trapezoidal Cross Sections
        /// <summary>
        /// The same holds for these two routing names: CHN in a name does not make IsChannel true,
        /// because that method lists members rather than testing a prefix.
        /// </summary>
        public const string FRMCHNMUSK = "FRMCHNMUSK";  // Muskingum-Cunge Routing
        public const string FRMCHNPULS = "FRMCHNPULS";  // Modified-Puls Routing
        /// <summary>
        /// FRMCHNTRANS is an IsChannel case.
        /// </summary>
        public const string FRMCHNTRANS = "FRMCHNTRANS";
        /// <summary>
        /// For FRMCOMPUTE, DataHeader.GetKeyImpl replaces an owner and ID of -1 with ScenarioID and
        /// leaves the label out of the key.
        /// </summary>
        public const string FRMCOMPUTE = "FRMCOMPUTE";  // Compute window form
        public const string FRMCORDLINK = "FRMCORDLINK";  // HYG Coordinate Profiles
        public const string FRMCORDNODE = "FRMCORDNODE";  // HYG Coordinate Summary
        public const string FRMDIAGNOT = "FRMDIAGNOT";  // Diagram Notes
        public const string FRMDIAGCOLR = "FRMDIAGCOLR";  // Compute colors
        /// <summary>
        /// Begins with FRMLINK, so a header whose form type has this name passes DataHeader.IsLink
        /// on the prefix alone.
        /// </summary>
        public const string FRMLINKCOMBINE = "FRMLINKCOMBINE";
        /// <summary>
        /// Follows the same key rule as FRMCOMPUTE in DataHeader.GetKeyImpl.
        /// </summary>
        public const string FRMDIAGEDIT = "FRMDIAGEDIT";  // NETDRW, Network Diagram Configuration
        /// <summary>
        /// Also begins with FRMLINK, so IsLink holds for it.
        /// </summary>
        public const string FRMLINKOTL = "FRMLINKOTL";  // Link:OTL Rating Curve input
        /// <summary>
        /// Begins with FRMNODE, so IsNode holds, as it does for the other FRMNODE names in this
        /// run.
        /// </summary>
        public const string FRMNODEPOND = "FRMNODEPOND";  // Detention Pond
        public const string FRMLINKREACH = "FRMLINKREACH";  // Link:SBH Reach input
        public const string FRMNODESUBAREA = "FRMNODESUBAREA";  // Node:SBH Subarea input
        public const string FRMNODEHYD = "FRMNODEHYD";  // Culvert input in HYD53
        /// <summary>
        /// FRMHYDSCS0, FRMRATNETMOD, FRMRATNETQQP, FRMHYDSBH0 and FRMHYDQUE are all IsNetwork
        /// cases.
        /// </summary>
        public const string FRMHYDSCS0 = "FRMHYDSCS0";  // Network
        public const string FRMRATNETMOD = "FRMRATNETMOD";
        public const string FRMRATNETQQP = "FRMRATNETQQP";
        public const string FRMHYDSBH0 = "FRMHYDSBH0";  // Network
        public const string FRMHYDQUE = "FRMHYDQUE";
        /// <summary>
        /// Not an IsNetwork case despite its FRMHYD start, and the same is true of the other FRMHYD
        /// names in this run, since IsNetwork matches whole members.
        /// </summary>
        public const string FRMHYDCONS = "FRMHYDCONS";
        public const string FRMHYDEXPT = "FRMHYDEXPT";
        public const string FRMHYDIMPT = "FRMHYDIMPT";
        public const string FRMHYDMULT = "FRMHYDMULT";
        public const string FRMHYDQQPT = "FRMHYDQQPT";
        public const string FRMHYDTBL = "FRMHYDTBL";
        public const string FRMRNFTBL = "FRMRNFTBL";
        public const string FRMRNFTBL2 = "FRMRNFTBL2";
        public const string FRMHYDVOL = "FRMHYDVOL";
        public const string FRMHYDTIME = "FRMHYDTIME";
        public const string FRMHYDTR55 = "FRMHYDTR55";
        public const string FRMHYDTR5B = "FRMHYDTR5B";
        /// <summary>
        /// Not an IsChannel case, even with CHN in its name.
        /// </summary>
        public const string FRMCHNDIR = "FRMCHNDIR";  // Modified-Puls channel input via forms
        public const string FRMOUTLETS = "FRMOUTLETS";  // Outlets input
        public const string FRMRATMOD = "FRMRATMOD";  // RATIONAL rainfall
        public const string FRMRATPEAK = "FRMRATPEAK";
        public const string FRMRATQQP = "FRMRATQQP";  // RATIONAL rainfall
        public const string FRMOTLEQS = "FRMOTLEQS";
        public const string FRMOTTBL = "FRMOTTBL";  // Outlet forms
        public const string FRMWEIRCTBL = "FRMWEIRCTBL";
        public const string FRMWEIRSTBL = "FRMWEIRSTBL";
        /// <summary>
        /// FRMCHNIRREGA is an IsChannel case, and so is FRMCHNIRREGB further down.
        /// </summary>
        public const string FRMCHNIRREGA = "FRMCHNIRREGA";
        public const string FRMOTWRXY = "FRMOTWRXY";
        public const string FRMROUTECHN = "FRMROUTECHN";  // Modified-Puls route input
        public const string FRMROUTEPND = "FRMROUTEPND";  // Modified-Puls route input
        /// <summary>
        /// For FRMBMPMIN, GetKeyImpl returns an int hash built from owner, ID and the upper-cased
        /// name with the label cleared, so headers that differ only in label or storm event share
        /// one key.
        /// </summary>
        public const string FRMBMPMIN = "FRMBMPMIN";
        public const string FRMRNFBLD = "FRMRNFBLD";  // BLOCK Rainfall
        public const string FRMRNFIMPT = "FRMRNFIMPT";  // BLOCK Rainfall
        public const string FRMIDFIMPT = "FRMIDFIMPT";
        public const string FRMRNFC = "FRMRNFC";  // Rainfall Characteristics
        public const string FRMRNFCN = "FRMRNFCN";
        public const string FRMRNFIDF = "FRMRNFIDF";  // RATIONAL rainfall
        public const string FRMRNFSTRM = "FRMRNFSTRM";  // SCS Rainfall
        public const string FRMRNFSTRM2 = "FRMRNFSTRM2";  // SCS Rainfall
        public const string FRMRNFSTORM = "FRMRNFSTORM";  // SCS Rainfall
        public const string FRMRNFSTORM2 = "FRMRNFSTORM2";  // SCS Rainfall
        public const string FRMRNFSTIDF = "FRMRNFSTIDF";  // Modified Rational rainfall
        public const string FRMRNFSTIDF2 = "FRMRNFSTIDF2";  // Modified Rational rainfall
        /// <summary>
        /// Gets the same label-free int key as FRMBMPMIN in DataHeader.GetKeyImpl.
        /// </summary>
        public const string FRMRNFVOLCN = "FRMRNFVOLCN";  // RATIONAL rainfall
        public const string FRMTBLTIME = "FRMTBLTIME";  // Time-Area Diagram
        public const string FRMTBLTIME2 = "FRMTBLTIME2";  // Time-Area Diagram
        /// <summary>
        /// An IsChannel case even though its name has no CHN.
        /// </summary>
        public const string FRMTBLFLOW = "FRMTBLFLOW";  // Trapezoidal input
        public const string FRMTCCALC = "FRMTCCALC";  // TR55 Time of Concentration Calculation Method
        /// <summary>
        /// For this name and FRMTR55POND, GetKeyImpl appends the header's Sublabel to the string
        /// key, so headers with the same owner and ID still differ by sublabel.
        /// </summary>
        public const string FRMTR55PEAK = "FRMTR55PEAK";  // TR55 rainfall input
        public const string FRMTR55POND = "FRMTR55POND";  // TR55 rainfall input
        public const string FRMTR55USRD = "FRMTR55USRD";  // Use TR55 Table rainfall input
        public const string FRMVOLAREA = "FRMVOLAREA";  // ParabCross Section
        public const string FRMVOLCNT = "FRMVOLCNT";  // Volume Curve
        public const string FRMVOLTBL = "FRMVOLTBL";  // Circular Cross Section
        public const string FRMVOLPIPE = "FRMVOLPIPE";  // Circular Cross Section
        public const string FRMVOLTRAPZ = "FRMVOLTRAPZ";  // Circular Cross Section
        public const string FRMVOLEST1 = "FRMVOLEST1";  // Estimated volume for Rational HYG
        public const string FRMVOLEST2 = "FRMVOLEST2";  // Estimated volume for non Rational
        public const string FRMESTPNDSTOR = "FRMESTPNDSTOR";  // Sizes pond for HYD53, Comp 30
        public const string FRMHYDCOMP = "FRMHYDCOMP";  // Compute windows
        /// <summary>
        /// Shares the FRMHYDSCS start with the network name FRMHYDSCS0 but is not an IsNetwork
        /// case, since that switch matches whole members.
        /// </summary>
        public const string FRMHYDSCSADV = "FRMHYDSCSADV";
        public const string FRMHYDSBHADV = "FRMHYDSBHADV";
        public const string FRMNODEJCT = "FRMNODEJCT";  // Junction Node
        public const string FRMNODEOUT = "FRMNODEOUT";  // Outlet Node
        public const string FRMHYDTR5BG = "FRMHYDTR5BG";
        public const string FRMHYDTR5BP = "FRMHYDTR5BP";
        public const string FRMHYDTR5BU = "FRMHYDTR5BU";
        public const string FRMCHNIRREGB = "FRMCHNIRREGB";
        public const string FRMOTORFVC = "FRMOTORFVC";
        public const string FRMOTORFAR = "FRMOTORFAR";
        public const string FRMOTINLBX = "FRMOTINLBX";
        public const string FRMOTSTAND = "FRMOTSTAND";
        public const string FRMOTCLVCR = "FRMOTCLVCR";
        public const string FRMOTCLVBX = "FRMOTCLVBX";
        public const string FRMCULVERTBOX = "FRMCULVERTBOX";
        public const string FRMCULVERTCIR = "FRMCULVERTCIR";
        public const string FRMOTWRVR = "FRMOTWRVR";
        public const string FRMOTWRVN = "FRMOTWRVN";
        public const string FRMOTHWELV = "FRMOTHWELV";
        public const string FRMOTTWNRM = "FRMOTTWNRM";
        public const string FRMOTADV01 = "FRMOTADV01";
        public const string FRMOTADV02 = "FRMOTADV02";
        public const string FRMOTADV03 = "FRMOTADV03";
        public const string FRMOTADV04 = "FRMOTADV04";
        public const string FRMOTADV05 = "FRMOTADV05";
        public const string FRMOTADV06 = "FRMOTADV06";
        public const string FRMOTADV07 = "FRMOTADV07";
        public const string FRMOTADV08 = "FRMOTADV08";
        public const string FRMOTADV09 = "FRMOTADV09";
        public const string FRMOTADV10 = "FRMOTADV10";
        public const string FRMOTADV11 = "FRMOTADV11";
        public const string FRMOTTWSER = "FRMOTTWSER";
        public const string FRMGRAPHLIST = "FRMGRAPHLIST";
        public const string FRMTCMIN = "FRMTCMIN";
        public const string FRMSTORMQUE = "FRMSTORMQUE";
        public const string FRMTCUSRDEF = "FRMTCUSRDEF";
        public const string FRMTCCARTER = "FRMTCCARTER";
        public const string FRMTCEAGLE = "FRMTCEAGLE";
        public const string FRMTCESPEY = "FRMTCESPEY";
        public const string FRMTCFAA = "FRMTCFAA";
        public const string FRMTCKERBY = "FRMTCKERBY";
        public const string FRMTCKIRPCHPA = "FRMTCKIRPCHPA";
        public const string FRMTCKIRPCHTN = "FRMTCKIRPCHTN";
        public const string FRMTCLV = "FRMTCLV";
        public const string FRMTCSCSLAG = "FRMTCSCSLAG";
        public const string FRMTCTR55SHEET = "FRMTCTR55SHEET";
        public const string FRMTCTR55SHALLOW = "FRMTCTR55SHALLOW";
        public const string FRMTCTCHANNEL = "FRMTCTCHANNEL";
        public const string FRMHYDTR5C = "FRMHYDTR5C";
        public const string FRMVOLTIME = "FRMVOLTIME";
        public const string FRMRNFTBL3 = "FRMRNFTBL3";
        public const string FRMHYDGUH = "FRMHYDGUH";
        public const string FRMHYDUH = "FRMHYDUH";
        public const string FRMSTORMQUE2 = "FRMSTORMQUE2";
        public const string FRMHYDCOMPSBH = "FRMHYDCOMPSBH";
        public const string FRMVOLNONE = "FRMVOLNONE";
        public const string FRMRNFSTORM3 = "FRMRNFSTORM3";
        public const string FRMRNFSTORM4 = "FRMRNFSTORM4";
        public const string FRMRNFTBL4 = "FRMRNFTBL4";
        public const string FRMJOBTITLE = "FRMJOBTITLE";
        public const string FRMPONDDIVERT = "FRMPONDDIVERT";
        public const string FRMVOLROCK1 = "FRMVOLROCK1";
        public const string FRMVOLROCK2 = "FRMVOLROCK2";
        public const string FRMVOLROCK3 = "FRMVOLROCK3";
        public const string FRMVOLROCK4 = "FRMVOLROCK4";
        public const string FRMVOLROCK5 = "FRMVOLROCK5";
        public const string FRMPLOTSETUP = "FRMPLOTSETUP";
        public const string FRMREPORT = "FRMREPORT";
        public const string FRMOTNULL = "FRMOTNULL";
        public const string FRMVOLEQU = "FRMVOLEQU";
        /// <summary>
        /// GetDataType looks up names without the FRM start the same way, and the parse succeeds
        /// only if DataType has a member with that spelling.
        /// </summary>
        public const string CNVOLSUM = "CNVOLSUM";
        public const string CNVOLWTD = "CNVOLWTD";
        public const string RNFINCREMIDF = "RNFINCREMIDF";
        public const string RNFINCREMRNF = "RNFINCREMRNF";
        public const string RATPEAKSPRE = "RATPEAKSPRE";

        /// <summary>
        /// FRMLINK and FRMNODE are the prefixes that DataHeader.IsLink and IsNode test; those
        /// methods use their own literals, so changing these constants does not affect them, and a
        /// member named exactly FRMLINK or FRMNODE would also pass.
        /// </summary>
        public const string FRMLINK = "FRMLINK";
        public const string FRMNODE = "FRMNODE";
        /// <summary>
        /// Begins with FRMLINK, so IsLink holds for it.
        /// </summary>
        public const string FRMLINKDIVERT = "FRMLINKDIVERT";
        /// <summary>
        /// This name and the one below begin with FRMNODE, so they count as nodes.
        /// </summary>
        public const string FRMNODEPONDADD = "FRMNODEPONDADD";
        public const string FRMNODEJCTADD = "FRMNODEJCTADD";   // Junction
        public const string FRMHYGDIVERT = "FRMHYGDIVERT";
        /// <summary>
        /// Contains NODE but does not begin with FRMNODE, so IsNode is false for it; NETMASTERNODE
        /// and NETSUMMARYNODE are the same.
        /// </summary>
        public const string ICPRSUMNODE = "ICPRSUMNODE";    // Catchment Summary
        public const string FRMBMPMDT = "FRMBMPMDT";
        /// <summary>
        /// Not an IsNetwork case, because only the exact members in that switch count.
        /// </summary>
        public const string FRMHYDSCSEQU = "FRMHYDSCSEQU"; // Network - hyd53
        public const string FRMHYDSBHEQU = "FRMHYDSBHEQU"; // Network - hyd57
        public const string FRMHYDSCSCORD = "FRMHYDSCSCORD"; // Coordinates - hyd53
        public const string PONDEVQ = "PONDEVQ";
        public const string REACHEVQ = "REACHEVQ";
        public const string INFILTRATEPND = "INFILTRATEPND";
        public const string INFILTRATERCH = "INFILTRATERCH";
        public const string RATMODGRAND = "RATMODGRAND"; // Master estimator - runoff
        public const string NETMASTERNODE = "NETMASTERNODE";
        public const string FRMFATAL = "FRMFATAL";
        public const string WARNMSG = "WARNMSG";

        public const string FRMHYDSCSCALC = "FRMHYDSCSCALC"; // HY53 Network Calctype
        public const string FRMHYDSBHCALC = "FRMHYDSBHCALC"; // HY57 Network Calctype
        public const string FRMHYDSCSHYG = "FRMHYDSCSHYG";  // HYD53 Hydrograph Options.
        public const string FRMHYDSBHHYG = "FRMHYDSBHHYG";  // HYD57 Hydrograph Options.
        public const string FRMHYDSCSSUM = "FRMHYDSCSSUM";// HYD53 output summary window.
        public const string FRMHYDSBHSUM = "FRMHYDSBHSUM";// HYD57 output summary window.
        public const string FRMROUTEDIVERT = "FRMROUTEDIVERT";
        /// <summary>
        /// Contains LINK but not at the front, so IsLink is false for it and for NETMASTERLINK.
        /// </summary>
        public const string NETSUMMARYLINK = "NETSUMMARYLINK";// Network peaks
        public const string NETMASTERLINK = "NETMASTERLINK"; // Master estimator - links
        public const string NETSEQUENCE = "NETSEQUENCE"; // Master estimator - sequence of events
        public const string NETSUMMARYNODE = "NETSUMMARYNODE"; // Network peak volumes
        public const string NETGRANDMODRAT = "NETGRANDMODRAT"; // Master analysis
        public const string FRMOTRATEALL = "FRMOTRATEALL"; // Network
        public const string FRMOTRATEONE = "FRMOTRATEONE";
        public const string FRMOTTW = "FRMOTTW";
        public const string FRMOTCLV = "FRMOTCLV";
        public const string FRMHYGREACHSUM = "FRMHYGREACHSUM";
        /// <summary>
        /// FRMLINKOTLSUM and FRMLINKOTLNET begin with FRMLINK and pass IsLink.
        /// </summary>
        public const string FRMLINKOTLSUM = "FRMLINKOTLSUM";
        public const string FRMREACHCALC = "FRMREACHCALC";
        public const string FRMLINKOTLNET = "FRMLINKOTLNET";
        /// <summary>
        /// FRMCHNCUNGE, FRMCHN and FRMCHNEQU are not IsChannel cases.
        /// </summary>
        public const string FRMCHNCUNGE = "FRMCHNCUNGE";
        public const string FRMCHN = "FRMCHN";
        public const string TR55HYDTOT = "TR55HYDTOT";
        public const string TR55HYDSUM = "TR55HYDSUM";
        public const string TR55CMPPK = "TR55CMPPK";
        public const string TR55INPUT = "TR55INPUT";
        public const string FRMVOLVOIDS = "FRMVOLVOIDS";
        public const string NETMASTERDESIGN = "NETMASTERDESIGN";
        public const string FRMCHNEQU = "FRMCHNEQU"; // Channel Equations(aka User-Defined Rating)
        /// <summary>
        /// Does not begin with FRMNODE, so IsNode is false for it, whereas FRMNODEPONDHYG and
        /// FRMNODEJCTHYG below do begin with that prefix.
        /// </summary>
        public const string FRMHYGPOND = "FRMHYGPOND"; // Detention Pond
        public const string FRMHYGREACH = "FRMHYGREACH"; // Link SBH Reach Hydrograph
        public const string FRMHYGINFILT = "FRMHYGINFILT"; // Link SBH Detention Reservoir Hydrogrpah
        public const string FRMRCHINFILT = "FRMRCHINFILT";
        public const string FRMNODEPONDHYG = "FRMNODEPONDHYG"; // Node SBH Detention Pond Hydrograph
        public const string RATMODGRAPH = "RATMODGRAPH"; // Master Analysis
        public const string RATMODSINGLE = "RATMODSINGLE"; // Master Analysis
        public const string RATPEAKS = "RATPEAKS"; // Master Analysis
        public const string FRMNODEJCTHYG = "FRMNODEJCTHYG"; // Node Junction Node Hydrographs
        public const string FRMTCCALCPRE = "FRMTCCALCPRE"; // Time of Concentration Calculations
        public const string FRMTCCALCPOST = "FRMTCCALCPOST"; // Time of Concentration Calculations
        public const string FRMRNFCPRE = "FRMRNFCPRE"; // Multiple RIF
        public const string FRMRNFCPOST = "FRMRNFCPOST"; // Multiple RIF
        public const string FRMST2OPOS = "FRMST2OPOS";
        public const string FRMST2ONEG = "FRMST2ONEG";
        public const string FRMPONDMAKER = "FRMPONDMAKER"; // Predevelopment Pond Analysis
        public const string FRMHYDTBL2 = "FRMHYDTBL2"; // Pond Maker Output Inlet Table
        public const string FRMPONDMAKERVOL = "FRMPONDMAKERVOL";
        public const string FRMVOLCHAMBER = "FRMVOLCHAMBER";
        public const string FRMOTVORTEXT = "FRMOTVORTEXT";
        public const string FRMBATCHOTS = "FRMBATCHOTS";
        public const string FRMCULVERT = "FRMCULVERT";
        public const string FRMCULVHW = "FRMCULVHW";
        public const string FRMCULVTW = "FRMCULVTW";
        public const string FRMOTWEIR = "FRMOTWEIR";
        public const string FRMOTWEIRRECT = "FRMOTWEIRRECT";
        public const string FRMOTWEIRHW = "FRMOTWEIRHW";
        public const string FRMOTWEIRTW = "FRMOTWEIRTW";
        /// <summary>
        /// FRMHYDRTK is an IsNetwork case, FRMHYDRAT next to it is not, and FRMHYDEPA and
        /// FRMHYDEPABATCH are.
        /// </summary>
        public const string FRMHYDRTK = "FRMHYDRTK";
        public const string FRMHYDRAT = "FRMHYDRAT";
        public const string FRMHYDEPA = "FRMHYDEPA";
        public const string FRMHYDEPABATCH = "FRMHYDEPABATCH";
        public const string FRMSWMMRAIN = "FRMSWMMRAIN";
        public const string FRMUNITS = "FRMUNITS";

        /// <summary>
        /// Has both LINK and NODE inside the name but starts with FRMUNL, so neither IsLink nor
        /// IsNode holds for it.
        /// </summary>
        public const string FRMUNLINKEDNODES = "FRMUNLINKEDNODES";
        public const string FRMCOORDINATES = "FRMCOORDINATES";
        public const string WORKSHEETWIZARD = "WORKSHEETWIZARD";
        public const string FRMLABELCOORD = "FRMLABELCOORD";
        public const string FRMSCHEMNETWORK = "FRMSCHEMNETWORK";
        /// <summary>
        /// These three are IsNetwork cases; IsNetwork lists FRMRATNETMOD and FRMRATNETMODSS
        /// separately because it does not match prefixes.
        /// </summary>
        public const string FRMHYDTIMEAREA = "FRMHYDTIMEAREA";
        public const string FRMHYDILSAX = "FRMHYDILSAX";
        public const string FRMRATNETMODSS = "FRMRATNETMODSS";
        public const string FRMMESSAGES = "FRMMESSAGES";
        public const string FRMCULVERTARCH = "FRMCULVERTARCH";
        public const string FRMCULVERTELLIPSE = "FRMCULVERTELLIPSE";
        public const string FRMVOLFUNC = "FRMVOLFUNC";
        /// <summary>
        /// FRMHYDLID and FRMHYDLIDBATCH are IsNetwork cases.
        /// </summary>
        public const string FRMHYDLID = "FRMHYDLID";
        public const string FRMHYDLIDBATCH = "FRMHYDLIDBATCH";
        /// <summary>
        /// FRMLID differs from FRMLINK at the sixth letter, so none of these LID names passes
        /// IsLink.
        /// </summary>
        public const string FRMLIDTOTALINFLO = "FRMLIDTOTALINFLO";
        public const string FRMLIDTOTALEVAP = "FRMLIDTOTALEVAP";
        public const string FRMLIDSURFINFIL = "FRMLIDSURFINFIL";
        public const string FRMLIDPAVEPERC = "FRMLIDPAVEPERC";
        public const string FRMLIDSOILPERC = "FRMLIDSOILPERC";
        public const string FRMLIDSTOREXFIL = "FRMLIDSTOREXFIL";
        public const string FRMLIDSURFRUNOFF = "FRMLIDSURFRUNOFF";
        public const string FRMLIDDRAINOUTFL = "FRMLIDDRAINOUTFL";
        public const string FRMLIDSURFLEVEL = "FRMLIDSURFLEVEL";
        public const string FRMLIDPAVELEVEL = "FRMLIDPAVELEVEL";
        public const string FRMLIDSOILMOIST = "FRMLIDSOILMOIST";
        public const string FRMLIDSTORLEVEL = "FRMLIDSTORLEVEL";

        /// <summary>
        /// Example: "frmchntbl" returns DataType.FRMCHNTBL because case is ignored, while null,
        /// empty text or a name that is not a member returns FRMNONE. Enum.Parse also accepts a
        /// numeric string, so "5" returns the value 5 cast to DataType whether or not a member has
        /// that value.
        /// </summary>
        public static DataType GetDataType(string formName) {
            DataType dataType = DataType.FRMNONE;

            try {
                // Every parse exception is swallowed, so a result of FRMNONE cannot tell a failed
                // parse apart from the name FRMNONE itself.
                dataType = (DataType)Enum.Parse(typeof(DataType), formName, true);
            }
            catch {
                // Eat all errors.  
            }
            
            return dataType;
        }
    }
}
