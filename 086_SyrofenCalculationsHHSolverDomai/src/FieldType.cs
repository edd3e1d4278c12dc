/*
 * Defines the fixed set of integer codes for the quantities a hydrology and hydraulics calculation
 * stores: watershed runoff and rainfall, pond, channel, culvert, weir and orifice data, report and
 * network options, and per-step LID results. Every member has an explicit value, so a member's
 * code does not depend on where it sits in the list. Most members carry a
 * System.ComponentModel.Description attribute whose text is a readable label and sometimes lists
 * the coded states the value may take. No member equals 0. UNASSIGNED is -1, and every other value
 * lies between 1000 and 1584.
 */
using System;
using System.Linq;
namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// There is no FlagsAttribute and the underlying type is the default int, so each member is a
    /// single code and not a bit to combine. default(FieldType), which is what an unset field or a
    /// new array element holds, is 0. No member has that value, so a zero-initialised FieldType is
    /// not the same as UNASSIGNED.
    /// </summary>
    public enum FieldType
    {
        /// <summary>
        /// This is the only negative value and the only value outside 1000 to 1584, so a range
        /// check on 1000 to 1584 separates real field codes from this marker. Enum.IsDefined
        /// accepts -1 but rejects 0.
        /// </summary>
        [System.ComponentModel.Description("Unassigned field type")]UNASSIGNED = -1,
        /// <summary>
        /// Assigned codes start here, and from this member on each explicit value is larger than
        /// the one before it, with gaps. A member added without an initializer takes the previous
        /// value plus one. Placed after OTL_EpsQchan (1064), it would get 1065, the same number as
        /// OTL_Et1, and C# accepts such a duplicate without warning as an alias of the existing
        /// member.
        /// </summary>
        [System.ComponentModel.Description("Full flow area")]OTL_Afull = 1000,
        /// <summary>
        /// Ai and Ap split a watershed area into impervious and pervious parts. The same split
        /// appears in the descriptions of CNi and CNp, Rai and Rap, Vri and Vrp, and fLossI and
        /// fLossP further down.
        /// </summary>
        [System.ComponentModel.Description("Area (impervious) of watershed")]Ai = 1001,
        [System.ComponentModel.Description("V-Notch weir angle")]OTL_ANGD = 1002,
        [System.ComponentModel.Description("Area (pervious) of watershed")]Ap = 1003,
        /// <summary>
        /// For a round opening the area follows from OTL_Diam as pi times d squared over 4, so a 1
        /// ft hole gives 0.785 sq ft. OTL_Holes gives the number of such openings.
        /// </summary>
        [System.ComponentModel.Description("Orifice area")]OTL_Area = 1004,
        [System.ComponentModel.Description("Area pond contours")]AreaContour = 1005,
        [System.ComponentModel.Description("Area pond contours planimeter")]AreaScale = 1006,
        [System.ComponentModel.Description("Ai + At")]At = 1007,
        /// <summary>
        /// In the bisection method these three name, the middle guess lies halfway between the two
        /// bounds. For example, bounds of 10 and 20 give a guess of 15, and the interval halves
        /// each time a bound is replaced by the guess.
        /// </summary>
        [System.ComponentModel.Description("Bisection method upper boundary")]OTL_bHi = 1008,
        [System.ComponentModel.Description("Bisection method lower boundary")]OTL_bLow = 1009,
        [System.ComponentModel.Description("Bisection method middle (guess)")]OTL_bMiddle = 1010,
        /// <summary>
        /// These bottom dimensions, together with TopElev, TopLength and TopWidth at 1306 to 1308
        /// and the offsets OTL_OffsetLeft and OTL_OffsetTop, describe the same trapezoidal basin.
        /// </summary>
        [System.ComponentModel.Description("Bottom elevation of trapezoidal basin")]OTL_BotElev = 1011,
        [System.ComponentModel.Description("Bottom length of trapezodial basin")]OTL_BotLength = 1012,
        [System.ComponentModel.Description("Bottom width  of trapezodial basin")]OTL_BotWidth = 1013,
        /// <summary>
        /// The leading asterisk seen here and in many descriptions below is part of the attribute
        /// string. Any code that displays or compares description text receives it unless it
        /// removes it.
        /// </summary>
        [System.ComponentModel.Description("*Set to TRUE if building custom storm for an area")]BuildLocal = 1014,
        /// <summary>
        /// UsrDefC, FormC, Cadjust and FormCPre further down refer to this same rational
        /// coefficient, as a user-defined value, a weighted-coefficient data set, an adjustment
        /// factor and a predeveloped-conditions form.
        /// </summary>
        [System.ComponentModel.Description("Rational C coefficient")]C = 1015,
        [System.ComponentModel.Description("Full flow capacity")]OTL_Capacity = 1016,
        [System.ComponentModel.Description("Slope correction factor")]OTL_cf = 1017,
        [System.ComponentModel.Description("+,?, TW")]OTL_ChkTW = 1018,
        [System.ComponentModel.Description("Channelization factor")]ChnFactor = 1019,
        /// <summary>
        /// The description gives -1 as the set state. Several other flags use the same -1
        /// convention, including OTL_CulvertQ, OTL_done, Free, OTL_InletOff, mChanMatch,
        /// OTL_Tapered and SeriesConverge. Others use 1 for the set state, such as mSpot and
        /// OTL_ItemOn, so read each flag by its own description.
        /// </summary>
        [System.ComponentModel.Description("*IF -1 then inlet control only")]OTL_cInlet = 1020,
        /// <summary>
        /// Each of the c, K, M and Y culvert coefficients has a plain member and a matching member
        /// ending in ud for a user-defined value. The Y pair sits at 1028 and 1029, after
        /// OTL_ClvtType.
        /// </summary>
        [System.ComponentModel.Description("c coeff.")]OTL_ClvtC = 1021,
        [System.ComponentModel.Description("c coeff. user defined")]OTL_ClvtCud = 1022,
        [System.ComponentModel.Description("K coeff.")]OTL_ClvtK = 1023,
        [System.ComponentModel.Description("K coeff. user defined")]OTL_ClvtKud = 1024,
        [System.ComponentModel.Description("M coeff.")]OTL_ClvtM = 1025,
        [System.ComponentModel.Description("M coeff. user defined")]OTL_ClvtMud = 1026,
        /// <summary>
        /// According to this description, a list index of 0 selects the user-defined values. With
        /// that index the members ending in ud apply in place of the plain coefficients.
        /// </summary>
        [System.ComponentModel.Description("*Combo box specifying c,K,M,Y (if listindex=0%, use UD values)")]OTL_ClvtType = 1027,
        [System.ComponentModel.Description("Y coeff.                                                      ")]OTL_ClvtY = 1028,
        [System.ComponentModel.Description("Y coeff. user defined                                         ")]OTL_ClvtYud = 1029,
        /// <summary>
        /// CN is a single curve number, while CNi and CNp give separate numbers for impervious and
        /// pervious areas. FormCNi and FormCNp at 1072 and 1073 carry nearly the same description
        /// text as CNi and CNp.
        /// </summary>
        [System.ComponentModel.Description("SCS runoff curve number                                       ")]CN = 1030,
        [System.ComponentModel.Description("SCS runoff curve number for impervious areas                  ")]CNi = 1031,
        [System.ComponentModel.Description("SCS runoff curve number for pervious   areas                  ")]CNp = 1032,
        [System.ComponentModel.Description("*0-not contributing to outflow, -1 contributing               ")]OTL_contribute = 1033,
        /// <summary>
        /// OTL_CrD1 and OTL_CritD have identical description text. So do Eps and Eps2, Lf and Lm,
        /// and the max/min tolerance pairs for HW, Q and TW. A lookup from description text back to
        /// a member cannot pick one member of such a pair, so identify fields by member or value.
        /// </summary>
        [System.ComponentModel.Description("Critical depth                                                ")]OTL_CrD1 = 1034,
        [System.ComponentModel.Description("Critical depth                                                ")]OTL_CritD = 1035,
        [System.ComponentModel.Description("*Supressed=0%;  Contracted=1%                                 ")]OTL_CS = 1036,
        /// <summary>
        /// The value is a ratio of fall to run in the same unit. A barrel that drops 0.5 ft over 50
        /// ft has a slope of 0.01.
        /// </summary>
        [System.ComponentModel.Description("Culvert Slope (ft/ft)                                         ")]OTL_CSlp = 1037,
        [System.ComponentModel.Description("*IF -1, solve for culvert Q (not culvert HWD)                 ")]OTL_CulvertQ = 1038,
        [System.ComponentModel.Description("Weir coefficient for X-Y cross sections                       ")]OTL_Cxy = 1039,
        /// <summary>
        /// This diameter also stands for barrel height. The transition ratios OTL_T1 and OTL_T2 are
        /// described as HW/D, so with D = 4 ft a headwater depth of 6 ft gives a ratio of 1.5.
        /// </summary>
        [System.ComponentModel.Description("Culvert Diameter, (height of barrel)                          ")]OTL_D = 1040,
        [System.ComponentModel.Description("Downstream datum elevation                                    ")]OTL_DE = 1041,
        [System.ComponentModel.Description("Max manning's depth                                           ")]OTL_Dg = 1042,
        [System.ComponentModel.Description("Diameter of hole                                              ")]OTL_Diam = 1043,
        [System.ComponentModel.Description("*-1 if all US nodes are fully accounted for                   ")]OTL_done = 1044,
        /// <summary>
        /// This is a distance. For example, with a zone of 0.1, a headwater of 10.05 and a
        /// tailwater of 10.0, the difference of 0.05 falls inside the zone, so the description
        /// excludes weir flow for that case.
        /// </summary>
        [System.ComponentModel.Description("IF HW within this of TW, don't use weir flow                  ")]OTL_DrownZone = 1045,
        [System.ComponentModel.Description("Depression storage depth                                      ")]Ds = 1046,
        /// <summary>
        /// The downstream members OTL_dsID, OTL_dsIE, OTL_dsNmbr and OTL_dsType have upstream
        /// counterparts usID, usNmbr and usType at 1342 to 1344. In each group, the Nmbr member is
        /// an array position, while the ID member is the structure's identifier.
        /// </summary>
        [System.ComponentModel.Description("Structure ID dnstream                                         ")]OTL_dsID = 1047,
        [System.ComponentModel.Description("Downstream invert                                             ")]OTL_dsIE = 1048,
        [System.ComponentModel.Description("*Array counter for downstream ID                              ")]OTL_dsNmbr = 1049,
        [System.ComponentModel.Description("Structure type dnstream                                       ")]OTL_dsType = 1050,
        /// <summary>
        /// This is an upper limit on the time increment. tSCS and tSCSud at 1317 and 1318 hold the
        /// internal increment for the same SCS/SBUH computation.
        /// </summary>
        [System.ComponentModel.Description("Max.computational time increment for SCS method               ")]Dt = 1051,
        [System.ComponentModel.Description("Duration of storm event                                       ")]DurStorm = 1052,
        [System.ComponentModel.Description("*Elevation counter                                            ")]OTL_E = 1053,
        /// <summary>
        /// OTL_E1 and OTL_E2 bound an elevation range that OTL_Eincr steps through. An inclusive
        /// range from 10 to 12 in steps of 0.5 holds 5 elevations: 10, 10.5, 11, 11.5 and 12.
        /// OTL_Elast and OTL_E2total hold counts of this kind, the second being the actual count.
        /// </summary>
        [System.ComponentModel.Description("Elevation of lower range limit                                ")]OTL_E1 = 1054,
        [System.ComponentModel.Description("Elevation of upper range limit                                ")]OTL_E2 = 1055,
        [System.ComponentModel.Description("*Actual number of elevations in an E-Q table                  ")]OTL_E2total = 1056,
        [System.ComponentModel.Description("Pond rating table increment                                   ")]OTL_Eincr = 1057,
        [System.ComponentModel.Description("*Number of elevations in E-Q table                            ")]OTL_Elast = 1058,
        /// <summary>
        /// OTL_Emin and OTL_Emax, which follow, are described as the minimum and maximum pond water
        /// surface, so this elevation is expected to lie between them.
        /// </summary>
        [System.ComponentModel.Description("Pond W.S. elevation                                           ")]OTL_Elev = 1059,
        [System.ComponentModel.Description("Maximum pond water surface elevation                          ")]OTL_Emax = 1060,
        [System.ComponentModel.Description("Minimum pond water surface elevation                          ")]OTL_Emin = 1061,
        [System.ComponentModel.Description("Precision for calcs                                           ")]Eps = 1062,
        [System.ComponentModel.Description("Precision for calcs                                           ")]Eps2 = 1063,
        /// <summary>
        /// This tolerance is given in flow units, not depth. With a tolerance of 0.01, a depth is
        /// accepted once its computed flow is within 0.01 of the flow sought.
        /// </summary>
        [System.ComponentModel.Description("*Convergence tolerance (+/- flow) when solving depth          ")]OTL_EpsQchan = 1064,
        /// <summary>
        /// OTL_Et1 and OTL_Et2 pair with OTL_Qt1 and OTL_Qt2, the flows at those elevations, and
        /// with the transition ratios OTL_T1 and OTL_T2 at 1289 and 1291.
        /// </summary>
        [System.ComponentModel.Description("Depth at T1 Elevation                                         ")]OTL_Et1 = 1065,
        [System.ComponentModel.Description("Depth at T2 Elevation                                         ")]OTL_Et2 = 1066,
        [System.ComponentModel.Description("*Counter for trailing messages                                ")]OTL_ExtraMSG = 1067,
        /// <summary>
        /// This member has three states chosen by sign, with 0 allowing both directions.
        /// OTL_Qreverse at 1262 separately records whether a flow is forward (0) or reverse (-1).
        /// </summary>
        [System.ComponentModel.Description("*1=Forward only; -1=Reverse only; 0=Both                      ")]OTL_FlowDir = 1070,
        /// <summary>
        /// Going by their descriptions, the members whose names start with Form hold a reference to
        /// a data set, such as a sheet, table, file or form, rather than a single number.
        /// </summary>
        [System.ComponentModel.Description("Channel data sheet name                                       ")]OTL_FormChan = 1071,
        [System.ComponentModel.Description("SCS runoff curve number for impervious areas                  ")]FormCNi = 1072,
        [System.ComponentModel.Description("SCS runoff curve number for pervious areas                    ")]FormCNp = 1073,
        [System.ComponentModel.Description("Hydrograph file/id                                            ")]FormHYG = 1074,
        [System.ComponentModel.Description("Default storm, or custom storm data                           ")]FormQue = 1075,
        [System.ComponentModel.Description("Rainfall curve                                                ")]FormRain = 1076,
        [System.ComponentModel.Description("Time of concentration                                         ")]FormTc = 1077,
        [System.ComponentModel.Description("User defined unit hydrograph                                  ")]FormUH = 1078,
        [System.ComponentModel.Description("Weir coefficient table                                        ")]OTL_FormWeirCtbl = 1079,
        [System.ComponentModel.Description("Weir submergence table                                        ")]OTL_FormWeirStbl = 1080,
        [System.ComponentModel.Description("Irregular cross section data                                  ")]FormXsection = 1081,
        [System.ComponentModel.Description("*Set to -1 if free outfall for a structure                    ")]Free = 1082,
        [System.ComponentModel.Description("Return event, years                                           ")]Freq = 1083,
        /// <summary>
        /// Codes 1084 to 1086 belong to no member. Enum.IsDefined returns false for them, and
        /// casting such an int to FieldType gives an unnamed value whose ToString is just the
        /// digits.
        /// </summary>
        [System.ComponentModel.Description("Specific head at critical depth                               ")]OTL_hc = 1087,
        /// <summary>
        /// The crossover where weir flow equals orifice flow sits between the transition flows
        /// OTL_Q1 (weir) and OTL_Q2 (orifice) at 1243 and 1244.
        /// </summary>
        [System.ComponentModel.Description("Point where weir flow = orifice flow                          ")]OTL_Hcross = 1088,
        [System.ComponentModel.Description("Number of orifice openings                                    ")]OTL_Holes = 1089,
        [System.ComponentModel.Description("Interior height                                               ")]OTL_HT = 1090,
        /// <summary>
        /// Driving head is headwater minus tailwater. For example, HW 12.0 and TW 10.5 give 1.5.
        /// The value turns negative when tailwater is higher, which is the reverse-flow case that
        /// OTL_Qreverse records.
        /// </summary>
        [System.ComponentModel.Description("Total driving head (HW-TW)                                    ")]OTL_Htw = 1091,
        /// <summary>
        /// OTL_HW and OTL_HWD are depths, while OTL_HWelev is an elevation. A depth measured from
        /// the invert OTL_IE converts by adding that invert, so 2.5 ft above an invert of 100.0 is
        /// elevation 102.5.
        /// </summary>
        [System.ComponentModel.Description("Actual headwater depth                                        ")]OTL_HW = 1092,
        [System.ComponentModel.Description("Computed (guessed) headwater depth                            ")]OTL_HWD = 1093,
        [System.ComponentModel.Description("Computed HW elevation                                         ")]OTL_HWelev = 1094,
        /// <summary>
        /// OTL_HWminEps, OTL_HWminQ and OTL_HWminVal together hold the closest approach found so
        /// far: its error, its flow and its water surface elevation. They should be updated as a
        /// set. OTL_HWerr uses the same 0, -1, -2 codes as OTL_Qflg, but applied to OTL_HWminVal.
        /// </summary>
        [System.ComponentModel.Description("*Iterations within same structure pair                        ")]OTL_HWepsiter = 1095,
        [System.ComponentModel.Description("HW elevation converge tolerance                               ")]OTL_HWepsMax = 1096,
        [System.ComponentModel.Description("HW elevation converge tolerance                               ")]OTL_HWepsMin = 1097,
        [System.ComponentModel.Description("*Same as Qflg, except for HWminVal                            ")]OTL_HWerr = 1098,
        [System.ComponentModel.Description("Closest convergence for struct. WS elev.                      ")]OTL_HWminEps = 1099,
        [System.ComponentModel.Description("Closest converged structure Q                                 ")]OTL_HWminQ = 1100,
        [System.ComponentModel.Description("Closest converged structure WS elev.                          ")]OTL_HWminVal = 1101,
        /// <summary>
        /// Only two codes are listed, 0 and 1. tSCS and tSCSud describe their increments as
        /// applying to both methods.
        /// </summary>
        [System.ComponentModel.Description("*0-SCS; 1-SBUH                                                ")]HYGmethod = 1102,
        /// <summary>
        /// The unit is depth per time, so 2 inches falling in 0.5 hours is an intensity of 4 in/hr.
        /// </summary>
        [System.ComponentModel.Description("Rainfall intensity (depth/time)                               ")]I = 1103,
        [System.ComponentModel.Description("Routing constant for SBUH method                              ")]Ic = 1104,
        /// <summary>
        /// OTL_ID is a descriptive ID. OTL_IDTW names a structure to check against, and OTL_IDTWn
        /// is that structure's array number. OTL_IDwsn is 0 when the upstream side is the pond
        /// water surface; otherwise it is the count of contributing upstream structures.
        /// </summary>
        [System.ComponentModel.Description("ID description for an outlet structure                        ")]OTL_ID = 1105,
        [System.ComponentModel.Description("ID final output table for this structure                      ")]OTL_IDout = 1106,
        [System.ComponentModel.Description("ID to check against downstream structure                      ")]OTL_IDTW = 1107,
        [System.ComponentModel.Description("*Structure array number of IDTW                               ")]OTL_IDTWn = 1108,
        [System.ComponentModel.Description("*0 if US is pond ws, otherwise # upstream structures contributing")]OTL_IDwsn = 1109,
        /// <summary>
        /// OTL_OutletIE is described as the lowest of all pond outlet inverts. Outlets at 100.5,
        /// 101.0 and 99.8 give 99.8. OTL_PondIE separately holds the lowest point of the pond
        /// itself.
        /// </summary>
        [System.ComponentModel.Description("Structure invert or crest                                     ")]OTL_IE = 1110,
        /// <summary>
        /// This flag and OTL_cInlet both use -1 to force a condition: this one forces outlet
        /// control, and OTL_cInlet forces inlet control.
        /// </summary>
        [System.ComponentModel.Description("*IF -1 then condition must be outlet control                  ")]OTL_InletOff = 1111,
        [System.ComponentModel.Description("Imperviousness %                                              ")]Ip = 1112,
        [System.ComponentModel.Description("Land cover coefficient                                        ")]k = 1113,
        /// <summary>
        /// OTL_Ke, OTL_Kr and OTL_Ko are separate loss coefficients for entrance, reverse flow and
        /// other losses. OTL_Kb at 1498 adds a barrel loss given per foot of pipe.
        /// </summary>
        [System.ComponentModel.Description("Ke coeff. (entrance coefficient)                              ")]OTL_Ke = 1114,
        [System.ComponentModel.Description("Kr coeff. (reverse flow losses)                               ")]OTL_Kr = 1115,
        [System.ComponentModel.Description("Ko coeff. (other additional losses)                           ")]OTL_Ko = 1116,
        [System.ComponentModel.Description("Shape factor ratio                                            ")]Kp = 1117,
        /// <summary>
        /// Krc and Ic are both described as SBUH routing constants, so each has its own code
        /// although both descriptions name the same constant.
        /// </summary>
        [System.ComponentModel.Description("SBUH routing constant                                         ")]Krc = 1118,
        [System.ComponentModel.Description("Shape factor                                                  ")]Ks = 1119,
        [System.ComponentModel.Description("Unit hydrograph shape factor                                  ")]KsUD = 1120,
        [System.ComponentModel.Description("Pipe or overland flow length                                  ")]l = 1121,
        [System.ComponentModel.Description("SCS lag time                                                  ")]Lag = 1122,
        [System.ComponentModel.Description("*Used to mark last time step with computed SCS runoff         ")]LastZero = 1123,
        /// <summary>
        /// OTL_Lplan is a plan-view distance, which differs from a length along a sloped barrel.
        /// For example, 100 ft in plan at a slope of 0.02 falls 2 ft, so the sloped length is the
        /// square root of 100 squared plus 2 squared, about 100.02 ft.
        /// </summary>
        [System.ComponentModel.Description("Barrel length                                                 ")]OTL_Lbarrel = 1124,
        [System.ComponentModel.Description("Culvert length                                                ")]OTL_Lclvt = 1125,
        [System.ComponentModel.Description("Hydraulic length                                              ")]Lf = 1126,
        [System.ComponentModel.Description("Hydraulic length                                              ")]Lm = 1127,
        [System.ComponentModel.Description("Culvert length (plan view stat. distance)                     ")]OTL_Lplan = 1128,
        [System.ComponentModel.Description("Weir length                                                   ")]OTL_lw = 1129,
        /// <summary>
        /// Each composite Total member sums its segments. Areas of 20, 50 and 15 across left
        /// overbank, channel and right overbank give 85. mWP and mWPTotal, mTopWidth and
        /// mTopWidthTotal, and mQtotal follow the same pattern.
        /// </summary>
        [System.ComponentModel.Description("Mannings area                                                 ")]mA = 1130,
        [System.ComponentModel.Description("Mannings area for composite section                           ")]mATotal = 1131,
        /// <summary>
        /// MaxIncrI limits internal time steps, and MaxIncrO limits output ordinates. TooMany at
        /// 1305 records that a hydrograph was cut off on the right.
        /// </summary>
        [System.ComponentModel.Description("*Maximum # internal computational time steps                  ")]MaxIncrI = 1133,
        [System.ComponentModel.Description("*Maximum # output hydrograph file ordinates                   ")]MaxIncrO = 1134,
        [System.ComponentModel.Description("Trapezoidal channel base width                                ")]mBaseWidth = 1135,
        /// <summary>
        /// The constant is added to every Y point. A ground point at Y = 2.5 with a constant of 100
        /// becomes 102.5.
        /// </summary>
        [System.ComponentModel.Description("Elevation constant to add to all Y points                     ")]OTL_mcElev = 1136,
        [System.ComponentModel.Description("*Set to -1 if data is found                                   ")]mChanMatch = 1137,
        /// <summary>
        /// The description lists five channel shapes. For the trapezoid, mBaseWidth, mLss and mRss
        /// hold the dimensions, and for the parabola, mP, mPdepth and mPtopWidth do.
        /// </summary>
        [System.ComponentModel.Description("*Glo_CHNcircular; Glo_CHNparabolic; Glo_CHNrectangular; Glo_CHNtrapezoidal; Glo_CHNirregular                     ")]mChanType = 1138,
        [System.ComponentModel.Description("Mannings depth                                                ")]Md = 1139,
        [System.ComponentModel.Description("Pipe diameter for mannings                                    ")]mDiam = 1140,
        [System.ComponentModel.Description("Rating table elevation                                        ")]mElev = 1141,
        [System.ComponentModel.Description("*Message for each elevation (also can be used as drive\\path\\file name)                                           ")]OTL_MESG = 1142,
        /// <summary>
        /// The Froude number uses velocity and hydraulic depth (mHd), where hydraulic depth is area
        /// over top width. For area 32 and top width 22, the hydraulic depth is 1.4545. With
        /// velocity 1.977, F = 1.977 divided by the square root of 32.2 times 1.4545, which is
        /// about 0.289, below 1.
        /// </summary>
        [System.ComponentModel.Description("Mannings froude number                                        ")]mF = 1143,
        /// <summary>
        /// The switchback check relates to mnBreaks, which counts switchbacks in the rating curve.
        /// mPrevE and mPrevQ hold the elevation and flow of the previous increment.
        /// </summary>
        [System.ComponentModel.Description("*If -1, run filter check for switchbacks                      ")]mFilter = 1144,
        [System.ComponentModel.Description("Mannings hydraulic depth                                      ")]mHd = 1145,
        [System.ComponentModel.Description("Channel invert                                                ")]mIE = 1146,
        [System.ComponentModel.Description("Minimum elevation in volume table                             ")]MinElevVol = 1147,
        /// <summary>
        /// mLCR, mMainSeg and mSegNo place a cross-section segment: its side, which segment is the
        /// main channel, and the segment's own number.
        /// </summary>
        [System.ComponentModel.Description("*Left/Center/Right channel segment                            ")]mLCR = 1149,
        /// <summary>
        /// With side slopes of SS:1, a trapezoid with base width b at depth y has area b·y + (mLss
        /// + mRss)/2·y². With base 10, depth 2 and both slopes 3, the area is 20 + 12 = 32 and the
        /// top width is 10 + 6·2 = 22.
        /// </summary>
        [System.ComponentModel.Description("Left Trapezoidal channel side slope SS:1                      ")]mLss = 1150,
        [System.ComponentModel.Description("*Segment number for main channel segment                      ")]mMainSeg = 1151,
        /// <summary>
        /// mMaxY and mMinY bound the cross-section's Y values. OTL_Ymin at 1363 also holds the
        /// lowest Y, and OTL_Yminx holds its array position.
        /// </summary>
        [System.ComponentModel.Description("Highest point in cross section                                ")]mMaxY = 1152,
        [System.ComponentModel.Description("Lowest point in cross section                                 ")]mMinY = 1153,
        /// <summary>
        /// Roughness appears in several members: mN, n, OTL_nclvt, mObankChanN, mObankLtn and
        /// mObankRtn. mWn chooses between subdividing the section (S) and a weighted n value (W).
        /// </summary>
        [System.ComponentModel.Description("Mannings n value                                              ")]mN = 1154,
        [System.ComponentModel.Description("*Number of switchbacks in rating curve                        ")]mnBreaks = 1155,
        [System.ComponentModel.Description("*Number of rating curves to compute                           ")]mnCurves = 1156,
        [System.ComponentModel.Description("*If -1, then DO NOT print channel output file                 ")]mNoPrint = 1157,
        [System.ComponentModel.Description("*Number of extra elevations & n values                        ")]mnOthers = 1158,
        [System.ComponentModel.Description("*Number of channel subsections                                ")]mnSubSec = 1159,
        /// <summary>
        /// mnXY counts the ground point pairs, whose individual values are OTL_mXdistance (X from
        /// the left end) and OTL_mYelev (elevation).
        /// </summary>
        [System.ComponentModel.Description("*Number of X-Y ground point pairs                             ")]mnXY = 1160,
        [System.ComponentModel.Description("n value of channel                                            ")]mObankChanN = 1161,
        [System.ComponentModel.Description("*n value of left  overbank                                    ")]mObankLtn = 1162,
        [System.ComponentModel.Description("Left overbank position                                        ")]mObankLtX = 1163,
        [System.ComponentModel.Description("*n value of right overbank                                    ")]mObankRtn = 1164,
        [System.ComponentModel.Description("Right overbank position                                       ")]mObankRtX = 1165,
        /// <summary>
        /// A parabola's top width grows with the square root of depth. If mPtopWidth is 20 at
        /// mPdepth 4, the width at depth 1 is 20 times the square root of 1/4, which is 10.
        /// </summary>
        [System.ComponentModel.Description("Parabola shape factor                                         ")]mP = 1166,
        [System.ComponentModel.Description("Parabola depth for mPtopWidth                                 ")]mPdepth = 1167,
        [System.ComponentModel.Description("*If -1, print output variable headings                        ")]mPhead = 1168,
        [System.ComponentModel.Description("E value for previous increment                                ")]mPrevE = 1169,
        [System.ComponentModel.Description("Q value for previous increment                                ")]mPrevQ = 1170,
        [System.ComponentModel.Description("Parabola top width                                            ")]mPtopWidth = 1171,
        [System.ComponentModel.Description("Channel Q corresponding to a depth                            ")]mQchn = 1172,
        [System.ComponentModel.Description("Sum of all flow segments (composite channel)                  ")]mQtotal = 1173,
        /// <summary>
        /// Hydraulic radius is flow area over wetted perimeter. For the trapezoid of base 10, depth
        /// 2 and slopes 3:1, the wetted perimeter is 10 + 2·2·√10, about 22.65, so R is 32/22.65,
        /// about 1.41.
        /// </summary>
        [System.ComponentModel.Description("Mannings hydraulic radius                                     ")]mR = 1174,
        [System.ComponentModel.Description("Right Trapezoidal channel side slope SS:1                     ")]mRss = 1175,
        [System.ComponentModel.Description("Mannings channel slope                                        ")]mS = 1176,
        /// <summary>
        /// mSolve has three codes: 0 is the default, 1 solves for flow and 2 solves for depth.
        /// </summary>
        [System.ComponentModel.Description("*Cross section segment number                                 ")]mSegNo = 1178,
        [System.ComponentModel.Description("*Solve for: 0%=Default;  1%=Glo_SolveQ;  2%=Glo_SolveD        ")]mSolve = 1179,
        [System.ComponentModel.Description("*Number of split flows for this elevation                     ")]mSplitFlows = 1180,
        [System.ComponentModel.Description("Highest split flow elevation in channel                       ")]mSplitFlowTop = 1181,
        /// <summary>
        /// mSpot marks a single elevation or depth. OTL_mSpotElev and mSpotFlow hold spot values
        /// for the rating table.
        /// </summary>
        [System.ComponentModel.Description("*If 1, single elevation or depth                              ")]mSpot = 1182,
        [System.ComponentModel.Description("Spot elevations for channel rating table                      ")]OTL_mSpotElev = 1183,
        [System.ComponentModel.Description("Spot Flows for channel rating table                           ")]mSpotFlow = 1184,
        /// <summary>
        /// Rating tables run from a minimum to a maximum in steps of the increment. From 0 to 5 by
        /// 0.5 gives 11 entries. The members ending in Q are the flow counterparts of the OTL_
        /// elevation members.
        /// </summary>
        [System.ComponentModel.Description("Table step increment                                          ")]OTL_mTblIncr = 1185,
        [System.ComponentModel.Description("Table step increment                                          ")]mTblIncrQ = 1186,
        [System.ComponentModel.Description("Maximum channel rating value                                  ")]OTL_mTblMax = 1187,
        [System.ComponentModel.Description("Maximum channel rating value                                  ")]mTblMaxQ = 1188,
        [System.ComponentModel.Description("Minimum channel rating value                                  ")]OTL_mTblMin = 1189,
        [System.ComponentModel.Description("Minimum channel rating value                                  ")]mTblMinQ = 1190,
        [System.ComponentModel.Description("Top of channel                                                ")]mTopChn = 1191,
        [System.ComponentModel.Description("Top width for flow depth                                      ")]mTopWidth = 1192,
        [System.ComponentModel.Description("Top width for flow depth                                      ")]mTopWidthTotal = 1193,
        /// <summary>
        /// Manning's equation in English units gives V = 1.49/n · R^(2/3) · S^(1/2). With n 0.03, R
        /// 1.413 and S 0.001, V = 49.67 × 1.259 × 0.03162, about 1.98 ft/s. For area 32, that is a
        /// flow of about 63.3 (mQchn).
        /// </summary>
        [System.ComponentModel.Description("Mannings velocity                                             ")]mV = 1194,
        [System.ComponentModel.Description("Channel velocity for segmented section                        ")]OTL_mVchnl = 1195,
        [System.ComponentModel.Description("*IF -1, channel data file already read in                     ")]mWasRead = 1196,
        [System.ComponentModel.Description("*S (Glo_nSeg=0%) Subdivide cross section;  W (Glo_nWt=1%) weigthed n value                                       ")]mWn = 1197,
        [System.ComponentModel.Description("Mannings wetted perimeter                                     ")]mWP = 1198,
        [System.ComponentModel.Description("Mannings wetted perimeter for composite sec                   ")]mWPTotal = 1199,
        [System.ComponentModel.Description("Table value: X distance from left end of X-section            ")]OTL_mXdistance = 1200,
        /// <summary>
        /// mXL and mXR are where the water surface meets the ground. For one wetted span, their
        /// difference is the top width: 37.5 − 12.5 = 25.
        /// </summary>
        [System.ComponentModel.Description("*value of left  intersection of WS & GRND                     ")]mXL = 1201,
        [System.ComponentModel.Description("*Type of axis units on X axis                                 ")]mXPlotType = 1202,
        [System.ComponentModel.Description("*value of right intersection of WS & GRND                     ")]mXR = 1203,
        [System.ComponentModel.Description("Table value: X-section elevation                              ")]OTL_mYelev = 1204,
        [System.ComponentModel.Description("*Type of axis units on Y axis                                 ")]mYPlotType = 1205,
        [System.ComponentModel.Description("Mannings n                                                    ")]n = 1206,
        [System.ComponentModel.Description("Number of barrels                                             ")]OTL_nBarrels = 1207,
        [System.ComponentModel.Description("Mannings n for culvert                                        ")]OTL_nclvt = 1208,
        /// <summary>
        /// OTL_nCurves above 1 selects a family of E-V-Q-TW curves. OTL_nTWcurves at 1216 gives the
        /// number of TW series.
        /// </summary>
        [System.ComponentModel.Description("*If > 1, then E-V-Q-TW series of curves                       ")]OTL_nCurves = 1209,
        [System.ComponentModel.Description("*Number of elevations where contour data was given            ")]nElevContour = 1210,
        [System.ComponentModel.Description("*Number of pond rating table points                           ")]nElevTable = 1211,
        /// <summary>
        /// The n members here are counts of points, fields and rating entries. They are stored as
        /// field values alongside the data they count.
        /// </summary>
        [System.ComponentModel.Description("*Number of fields in this structure                           ")]nFields = 1212,
        [System.ComponentModel.Description("*Number of points in hydrograph file                          ")]nHYGpts = 1213,
        [System.ComponentModel.Description("*Non-convergence flag                                         ")]OTL_NoConverge = 1214,
        [System.ComponentModel.Description("*Number of points in rainfall distribution file               ")]nRainPts = 1215,
        [System.ComponentModel.Description("*Number of TW series to compute                               ")]OTL_nTWcurves = 1216,
        [System.ComponentModel.Description("*Number of points on SCS original unit hydrograph points (from file)                                             ")]nUHfilePts = 1217,
        [System.ComponentModel.Description("*Number of points on SCS unit hydrograph w/internal increment ")]nUnitPts = 1218,
        [System.ComponentModel.Description("*Number of points <= pond ws elevation                        ")]OTL_NX = 1219,
        /// <summary>
        /// The orifice equation Q = C·A·√(2gh) uses this coefficient. With C 0.6, a 1 ft hole of
        /// area 0.785 and head 4, √(2·32.2·4) = 16.05, so Q is about 7.56.
        /// </summary>
        [System.ComponentModel.Description("Orifice coefficient                                           ")]OTL_OC = 1220,
        /// <summary>
        /// Here -1 means off and 0 means on, so this flag cannot be read the same way as the flags
        /// whose -1 means set.
        /// </summary>
        [System.ComponentModel.Description("*Equation is Off=-1, On=0                                     ")]OTL_Off = 1221,
        [System.ComponentModel.Description("Offset from left corner to left bottom corner of trapezoidal basin                                               ")]OTL_OffsetLeft = 1222,
        [System.ComponentModel.Description("Offset from top corner to top of bottom corner of trapezoidal basin                                              ")]OTL_OffsetTop = 1223,
        /// <summary>
        /// OTL_ItemOn uses 1 for open and 0 for closed.
        /// </summary>
        [System.ComponentModel.Description("*1 if check valve open;  0 if closed                          ")]OTL_ItemOn = 1224,
        [System.ComponentModel.Description("*Orifice flag for perpendicular/horizontal:  0=Horizontal (Parallel) to WS;   1=Perpendicular to WS              ")]OTL_ORhp = 1225,
        [System.ComponentModel.Description("Orifice top of opening elevation                              ")]OTL_orTop = 1226,
        [System.ComponentModel.Description("*Lowest invert of all pond outlet inverts                     ")]OTL_OutletIE = 1227,
        [System.ComponentModel.Description("*0=User defined standpipe/inlet box K; 1=match C coefficient equivalent                                          ")]OTL_Kdefault = 1228,
        /// <summary>
        /// Pa is accumulated depth, Pa1 is the accumulated depth one step earlier, and Pi is the
        /// depth for the step. For example, Pa 1.30 and Pa1 1.15 give an increment of 0.15.
        /// </summary>
        [System.ComponentModel.Description("Precipitation depth                                           ")]P = 1229,
        [System.ComponentModel.Description("Inches, Accumulative precipitation depth at time step         ")]Pa = 1230,
        [System.ComponentModel.Description("Inches, Accumulative precipitation depth at time step for previous time step                                     ")]Pa1 = 1231,
        [System.ComponentModel.Description("TR-55 Shallow concentrated surface (check box)                ")]Paved = 1232,
        [System.ComponentModel.Description("Rainfall fraction computed for this time step                 ")]Pfract = 1234,
        [System.ComponentModel.Description("Full flow wetted perimeter                                    ")]OTL_Pfull = 1235,
        [System.ComponentModel.Description("Inches, Incremental  precipitation depth at time step         ")]Pi = 1236,
        [System.ComponentModel.Description("Lowest point in pond                                          ")]OTL_PondIE = 1237,
        [System.ComponentModel.Description("*% complete status for a given form                           ")]PrcntCompleteStatus = 1239,
        [System.ComponentModel.Description("*Print equation for this calc type                            ")]PrintEq = 1240,
        /// <summary>
        /// Pt is the storm total. With cumulative rainfall fractions (RainFract), a fraction of
        /// 0.35 of a 4.0 inch total is 1.40 inches accumulated.
        /// </summary>
        [System.ComponentModel.Description("Total precipitation depth (inches) for full duration          ")]Pt = 1241,
        [System.ComponentModel.Description("Computed flow rate                                            ")]OTL_q = 1242,
        [System.ComponentModel.Description("Weir flow for 1st transition point                            ")]OTL_Q1 = 1243,
        [System.ComponentModel.Description("Orifice flow for 2nd transition point                         ")]OTL_Q2 = 1244,
        [System.ComponentModel.Description("Flow area (sq.ft.)                                            ")]Qa = 1245,
        /// <summary>
        /// The description fixes this parameter at 3.5. For a 4 ft circular barrel of area 12.57,
        /// the flow at that value is 3.5 × 12.57 × √4, about 88.
        /// </summary>
        [System.ComponentModel.Description("Unsubmerged zone (Q/ AD^.5) = 3.5                             ")]OTL_Qad = 1246,
        [System.ComponentModel.Description("Q  converge tolerance                                         ")]OTL_QepsMax = 1248,
        [System.ComponentModel.Description("Q  converge tolerance                                         ")]OTL_QepsMin = 1249,
        /// <summary>
        /// There are three codes: 0 means ok, -1 means below invert and -2 means out of range.
        /// OTL_HWerr reuses them for the closest-converged elevation.
        /// </summary>
        [System.ComponentModel.Description("*0-ok; -1 below invert, -2 out of range                       ")]OTL_Qflg = 1250,
        [System.ComponentModel.Description("Q  (guess at)                                                 ")]OTL_Qg = 1251,
        [System.ComponentModel.Description("If 1, Qg=unsubmerged guess; otherwise submerged               ")]OTL_QgOk = 1252,
        [System.ComponentModel.Description("Miscellaneous place holder for flow rates                     ")]OTL_Qmisc = 1254,
        /// <summary>
        /// Qp, QpH and QpUH are separate peaks for the output hydrograph, the HYG file and the unit
        /// hydrograph.
        /// </summary>
        [System.ComponentModel.Description("Peak flow rate                                                ")]Qp = 1256,
        [System.ComponentModel.Description("Peak flow rate for output hyg file                            ")]QpH = 1257,
        [System.ComponentModel.Description("Computed flow rate for previous elevation                     ")]OTL_Qprev = 1258,
        [System.ComponentModel.Description("Peak flow rate, Unit hydrograph                               ")]QpUH = 1259,
        [System.ComponentModel.Description("Hydrograph flow ordinate                                      ")]Qqi = 1260,
        [System.ComponentModel.Description("Runoff volume Q                                               ")]Qr = 1261,
        [System.ComponentModel.Description("*0-forward flow; -1 reverse flow                              ")]OTL_Qreverse = 1262,
        [System.ComponentModel.Description("Q  at Et1                                                     ")]OTL_Qt1 = 1263,
        [System.ComponentModel.Description("Q  at Et2                                                     ")]OTL_Qt2 = 1264,
        [System.ComponentModel.Description("Hydraulic radius                                              ")]R = 1265,
        [System.ComponentModel.Description("Radius of a circular section                                  ")]OTL_Radius = 1266,
        /// <summary>
        /// Rai and Rai1 are accumulated runoff at this step and the previous step. The incremental
        /// runoff Rii follows as their difference, for example 0.82 − 0.70 = 0.12. Rap, Rap1 and
        /// Rip follow the same pattern for pervious area.
        /// </summary>
        [System.ComponentModel.Description("Inches, Accumulated runoff (inches) at time step t for impervious area                                           ")]Rai = 1267,
        [System.ComponentModel.Description("Inches, Accumulated runoff (inches) at time step t for impervious area for previous time step                    ")]Rai1 = 1268,
        [System.ComponentModel.Description("Accumulated runoff depth at time step t for pervious area     ")]Rap = 1269,
        [System.ComponentModel.Description("Accumulated runoff depth at time step t for pervious area for previous time step                                 ")]Rap1 = 1270,
        /// <summary>
        /// For a full circular pipe of diameter 4 ft, OTL_Afull is 12.57 sq ft and OTL_Pfull is
        /// 12.57 ft. OTL_Rfull is therefore 1.0 ft, which is D/4.
        /// </summary>
        [System.ComponentModel.Description("Full flow hydraulic radius                                    ")]OTL_Rfull = 1271,
        [System.ComponentModel.Description("*Incremental runoff at time step t for impervious area        ")]Rii = 1272,
        [System.ComponentModel.Description("*Incremental runoff at time step t for pervious area          ")]Rip = 1273,
        [System.ComponentModel.Description("Weighted runoff                                               ")]Rwt = 1274,
        [System.ComponentModel.Description("*Structure counter                                            ")]OTL_s = 1275,
        [System.ComponentModel.Description("Drawing scale                                                 ")]ScaleW = 1276,
        [System.ComponentModel.Description("*-1 if structure series didn't converge                       ")]SeriesConverge = 1277,
        [System.ComponentModel.Description("Slope                                                         ")]Sf = 1278,
        /// <summary>
        /// The SCS method relates maximum retention to curve number as S = 1000/CN − 10, so CN 80
        /// gives S 2.5 in. With P 4.0 and an initial abstraction of 0.2·S = 0.5, runoff is
        /// (3.5)²/(4 + 2) = 2.04 in.
        /// </summary>
        [System.ComponentModel.Description("Maximume retention, impervious                                ")]Si = 1279,
        [System.ComponentModel.Description("SliceWidth for pipe volume calcs                              ")]SliceWidth = 1280,
        [System.ComponentModel.Description("Maximum retention, pervious                                   ")]Sp = 1281,
        [System.ComponentModel.Description("*Accumulated rainfall depth computed for this time step       ")]StepP = 1282,
        [System.ComponentModel.Description("*Hydrograph flow ordinate from HYG file table                 ")]StepQ = 1283,
        [System.ComponentModel.Description("Time of storm simulation for this loop                        ")]Stormt = 1284,
        /// <summary>
        /// OTL_strHWelev and OTL_strHWelevPrev are the current and previous headwater elevations of
        /// one structure in a series. OTL_strHWelevMin is the lowest headwater the structure may
        /// have.
        /// </summary>
        [System.ComponentModel.Description("Individual HW elev for structure in series                    ")]OTL_strHWelev = 1285,
        [System.ComponentModel.Description("Min. possible HW (either DS HW, or IE)                        ")]OTL_strHWelevMin = 1286,
        [System.ComponentModel.Description("Individual HW elev for structure in series                    ")]OTL_strHWelevPrev = 1287,
        [System.ComponentModel.Description("Type of structure                                             ")]OTL_sType = 1288,
        /// <summary>
        /// OTL_T1 and OTL_T2 are HW/D ratios. OTL_T1T2def chooses between default ratios (0) and
        /// user-defined ratios (1).
        /// </summary>
        [System.ComponentModel.Description("T1 ratio (transition point)                                   ")]OTL_T1 = 1289,
        [System.ComponentModel.Description("T2 ratio (transition point)                                   ")]OTL_T2 = 1291,
        [System.ComponentModel.Description("*0%=Default inlet control unsub-sub transition ratios T1, T2;  1%=Specify user defined ratios T1, T2  (HW/D)     ")]OTL_T1T2def = 1292,
        [System.ComponentModel.Description("*Set to -1 if a tapered inlet                                 ")]OTL_Tapered = 1293,
        [System.ComponentModel.Description("Time step increment                                           ")]TblIncr = 1296,
        /// <summary>
        /// In the standard SCS triangular unit hydrograph (UHflag 1), the receding limb is 1.67
        /// times the time to peak. A TpUH of 0.6 hr gives a TrUH of about 1.0 and a TbUH of about
        /// 1.6.
        /// </summary>
        [System.ComponentModel.Description("Time base of unit hydrograph (hrs)                            ")]TbUH = 1297,
        [System.ComponentModel.Description("User defined Tc                                               ")]TC = 1298,
        [System.ComponentModel.Description("*Temporary variable, can be used anywhere                     ")]Temp1 = 1299,
        /// <summary>
        /// The hydrograph spans from the start to the end time in steps of tHYGstep. From 0 to 24
        /// by 0.1, that is 241 ordinates. Such counts are limited by MaxIncrO.
        /// </summary>
        [System.ComponentModel.Description("Ending time for hydrograph                                    ")]tHYGend = 1302,
        [System.ComponentModel.Description("*Starting time for hydrograph                                 ")]tHYGstart = 1303,
        [System.ComponentModel.Description("Time step for hydrograph                                      ")]tHYGstep = 1304,
        [System.ComponentModel.Description("If too many points computed, hyg truncated on right           ")]TooMany = 1305,
        [System.ComponentModel.Description("Top elevation of trapezoidal basin                            ")]TopElev = 1306,
        [System.ComponentModel.Description("Top length of trapezodial basin                               ")]TopLength = 1307,
        [System.ComponentModel.Description("Top width  of trapezodial basin                               ")]TopWidth = 1308,
        [System.ComponentModel.Description("Time to peak for output hydrograph                            ")]Tp = 1309,
        [System.ComponentModel.Description("Time to peak in HYG file                                      ")]TpH = 1310,
        [System.ComponentModel.Description("Time to peak for SCS unit hydrograph                          ")]TpUH = 1311,
        [System.ComponentModel.Description("End time for rain table                                       ")]tRainEnd = 1312,
        [System.ComponentModel.Description("*Start time for rain table                                    ")]tRainStart = 1313,
        [System.ComponentModel.Description("Time step for rain table                                      ")]tRainStep = 1314,
        [System.ComponentModel.Description("Ratio of receding limb on unit hydrograph                     ")]TrRatio = 1315,
        [System.ComponentModel.Description("Time of receding limb on unit hydrograph                      ")]TrUH = 1316,
        [System.ComponentModel.Description("Internal computational increment for SCS/SBUH method          ")]tSCS = 1317,
        [System.ComponentModel.Description("User defined Main internal computational increment for SCS/SBUH method                                           ")]tSCSud = 1318,
        /// <summary>
        /// The members from here to 1329 drive tailwater iteration. OTL_TWeps is the working
        /// tolerance, OTL_TWepsiter caps the iterations, and OTL_TWerr is -1 when the flow depth
        /// did not converge.
        /// </summary>
        [System.ComponentModel.Description("Tailwater elevation                                           ")]OTL_TW = 1319,
        [System.ComponentModel.Description("*-1 if there are structures in series (ie, backwater effects) ")]OTL_TWbackwater = 1320,
        [System.ComponentModel.Description("*-1 for constant, free outfall, or TW series                  ")]OTL_TWconst = 1321,
        [System.ComponentModel.Description("Epsilon for guessed & computed TW elevs.                      ")]OTL_TWeps = 1322,
        /// <summary>
        /// Each loosening adds this increment to the tolerance, so 0.01 becomes 0.015 and then
        /// 0.02.
        /// </summary>
        [System.ComponentModel.Description("Loosen eps by this increment step                             ")]OTL_TWepsincr = 1323,
        [System.ComponentModel.Description("*Maximum number of iterations allowed                         ")]OTL_TWepsiter = 1324,
        [System.ComponentModel.Description("Tailwater elevation converge tolerance                        ")]OTL_TWepsMax = 1325,
        [System.ComponentModel.Description("Tailwater elevation converge tolerance                        ")]OTL_TWepsMin = 1326,
        [System.ComponentModel.Description("*IF -1, did not converge on flow depth                        ")]OTL_TWerr = 1327,
        [System.ComponentModel.Description("*Tailwater counter                                            ")]OTL_TWi = 1328,
        [System.ComponentModel.Description("Tailwater elev previous iteration, culverts                   ")]OTL_TWprev = 1329,
        /// <summary>
        /// The transition zone starts at OTL_TZE and is OTL_TZ high. A start of 101.0 with a height
        /// of 0.5 ends at 101.5. OTL_TZE0 records a zero entry.
        /// </summary>
        [System.ComponentModel.Description("Transition zone height                                        ")]OTL_TZ = 1331,
        [System.ComponentModel.Description("Transition zone starting elevation                            ")]OTL_TZE = 1332,
        [System.ComponentModel.Description("*Checks for zeros entered for trans zone                      ")]OTL_TZE0 = 1333,
        [System.ComponentModel.Description("*Transition zone flag                                         ")]OTL_TZFLG = 1334,
        [System.ComponentModel.Description("*Unit hydrograph   pointer to last array point used           ")]UHc1 = 1335,
        [System.ComponentModel.Description("*Rain distribution pointer to last array point used           ")]UHd1 = 1336,
        [System.ComponentModel.Description("*0-default curvilinear; 1-Triangular; 2-UH file               ")]UHflag = 1337,
        [System.ComponentModel.Description("*IF true, include directly connected impervious area          ")]UHimperv = 1338,
        [System.ComponentModel.Description("*Use directly connected impervious area (check box)           ")]UseImpervArea = 1340,
        [System.ComponentModel.Description("Structure ID upstream                                         ")]usID = 1342,
        [System.ComponentModel.Description("*Array counter for upstream ID                                ")]usNmbr = 1343,
        [System.ComponentModel.Description("Structure type dnstream                                       ")]usType = 1344,
        /// <summary>
        /// The V-notch equation Q = C·tan(θ/2)·H^2.5 combines this coefficient with the notch angle
        /// OTL_ANGD. For a 90 degree notch, C 2.5 and H 2, Q is about 14.1.
        /// </summary>
        [System.ComponentModel.Description("V-Notch weir coefficient                                      ")]OTL_VC = 1345,
        [System.ComponentModel.Description("Velocity                                                      ")]Vel = 1346,
        /// <summary>
        /// Vh is the volume under a hydrograph. Vi and Vp are cumulative runoff depths, and Vri and
        /// Vrp are total runoff volumes, each split into impervious and pervious parts.
        /// </summary>
        [System.ComponentModel.Description("Volume under a hydrograph                                     ")]Vh = 1347,
        [System.ComponentModel.Description("Velocity head coefficient for reverse flow                    ")]OTL_VheadC = 1348,
        [System.ComponentModel.Description("Velocity head entrance coeff, submrged crest                  ")]OTL_VheadE = 1349,
        [System.ComponentModel.Description("Volume, impervious cumulative runoff depth                    ")]Vi = 1350,
        [System.ComponentModel.Description("Pond volume                                                   ")]VolPOND = 1351,
        [System.ComponentModel.Description("*Type of volume calculation                                   ")]Voltype = 1352,
        [System.ComponentModel.Description("Volume,   pervious cumulative runoff depth, inches            ")]Vp = 1353,
        [System.ComponentModel.Description("Total Runoff Volume, impervious area                          ")]Vri = 1354,
        [System.ComponentModel.Description("Total Runoff Volume,   pervious area                          ")]Vrp = 1355,
        /// <summary>
        /// OTL_W and OTL_HT are the interior sides of a box culvert, so a 6 by 4 box has a full
        /// area of 24.
        /// </summary>
        [System.ComponentModel.Description("Interior width of box culvert                                 ")]OTL_W = 1356,
        /// <summary>
        /// The rectangular weir equation Q = C·L·H^1.5 uses this coefficient with weir length
        /// OTL_lw. With C 3.0, L 10 and H 1.44, Q = 30 × 1.728, about 51.8.
        /// </summary>
        [System.ComponentModel.Description("Rectangular weir coefficient                                  ")]OTL_WC = 1357,
        /// <summary>
        /// OTL_WCi and OTL_Wki are values read from tables. OTL_WeirTableC and OTL_WeirTableS
        /// choose between a table (1) and a single coefficient or equation (0).
        /// </summary>
        [System.ComponentModel.Description("Weir coefficient interpolated from table                      ")]OTL_WCi = 1358,
        [System.ComponentModel.Description("Sumbergence reduction interpolated from table                 ")]OTL_Wki = 1359,
        [System.ComponentModel.Description("Wetted perimeter (ft)                                         ")]wp = 1360,
        /// <summary>
        /// WsubmergedTW is tailwater over headwater, so 1.8 over 2.0 is 0.9. WsubmergedR is the
        /// reduction factor for that ratio.
        /// </summary>
        [System.ComponentModel.Description("Submerged weir reduction factor for TW/HW ratio               ")]WsubmergedR = 1361,
        [System.ComponentModel.Description("Submerged weir ratio of TW to HW.                             ")]WsubmergedTW = 1362,
        [System.ComponentModel.Description("Lowest Y elevation in XY ground pairs                         ")]OTL_Ymin = 1363,
        [System.ComponentModel.Description("*Array counter for lowest Y elevation                         ")]OTL_Yminx = 1364,
        [System.ComponentModel.Description("*Cumulative rainfall fractions                                ")]RainFract = 1365,
        [System.ComponentModel.Description("*IF 0, use single coeff;  IF 1, use table                     ")]OTL_WeirTableC = 1366,
        [System.ComponentModel.Description("*IF 0, use equation;      IF 1, use table                     ")]OTL_WeirTableS = 1367,
        [System.ComponentModel.Description("Form 1 or Form 2 equation                                     ")]OTL_ClvtForm = 1368,
        [System.ComponentModel.Description("Form 1 or Form 2 equation, user defined                       ")]OTL_ClvtFormUD = 1369,
        [System.ComponentModel.Description("Elevation outflow name (single curve)                         ")]OTL_FormEQTW = 1370,
        [System.ComponentModel.Description("*IF 0%, don't compute channel table, if 1% compute/print channel table                                           ")]mCalcTable = 1371,
        /// <summary>
        /// There are three codes: 0 for free outfall, 1 for a downstream channel and 2 for an
        /// E-Q-TW table. OTL_TwTblIncr, OTL_TwTblMax and OTL_TwTblMin describe that table's steps.
        /// </summary>
        [System.ComponentModel.Description("*IF 0%, free outfall;  if 1% use downstream channel; if 2% use ICPM E-Q-TW table                                 ")]OTL_TWoutfallType = 1372,
        [System.ComponentModel.Description("ICPM TW table step increment                                  ")]OTL_TwTblIncr = 1373,
        [System.ComponentModel.Description("ICPM TW series maximum rating value                           ")]OTL_TwTblMax = 1374,
        [System.ComponentModel.Description("ICPM TW series minimum rating value                           ")]OTL_TwTblMin = 1375,
        [System.ComponentModel.Description("*Name of current form being processed                         ")]OTL_FormCurrent = 1376,
        [System.ComponentModel.Description("*Critical flow... velocity                                    ")]OTL_CritVel = 1377,
        [System.ComponentModel.Description("*Critical flow... area                                        ")]OTL_CritArea = 1378,
        [System.ComponentModel.Description("*Critcial flow                                                ")]OTL_CritQ = 1379,
        /// <summary>
        /// HYGpeakcount is the array location of the peak. With a zero-based location, a start of 0
        /// and a step of 0.1, location 125 corresponds to time 12.5.
        /// </summary>
        [System.ComponentModel.Description("*Time of peak flow on hydrograph                              ")]HYGpeaktime = 1380,
        [System.ComponentModel.Description("*Peak flow on a hydrograph                                    ")]HYGpeak = 1381,
        [System.ComponentModel.Description("*Array count location of hydrograph peak                      ")]HYGpeakcount = 1382,
        [System.ComponentModel.Description("Overlay Hydrograph data                                       ")]FormHYGoverlay = 1383,
        [System.ComponentModel.Description("*Allowable peak outflow for detention estimate                ")]HYGmaxOutflow = 1384,
        [System.ComponentModel.Description("Composite CN data form                                        ")]FormCN = 1385,
        [System.ComponentModel.Description("*Rainfall precipitation depth                                 ")]PrecipDepth = 1386,
        [System.ComponentModel.Description("*Rainfall frequency for PrecipDepth()                         ")]PrecipFreq = 1387,
        /// <summary>
        /// There are three codes: user-defined Tc and area (0), CN forms (1), or fLoss with area
        /// (2). The UsrDef members that follow hold the values for the user-defined choices.
        /// </summary>
        [System.ComponentModel.Description("*0% user defined Tc/Area; 1% CN/Area forms; 2% fLoss/Area     ")]HYGinfiltration = 1388,
        [System.ComponentModel.Description("*Rational C coeff.                                            ")]UsrDefC = 1389,
        [System.ComponentModel.Description("SCS CN                                                        ")]UsrDefCN = 1390,
        [System.ComponentModel.Description("Drainage Area                                                 ")]UsrDefAp = 1391,
        [System.ComponentModel.Description("*IF 0%, user defined Tc/Area                                  ")]HYGtc = 1392,
        [System.ComponentModel.Description("Tc                                                            ")]UsrDefTc = 1393,
        [System.ComponentModel.Description("Drainage Area for fLoss                                       ")]UsrDefApF = 1394,
        [System.ComponentModel.Description("*Impervious directly connected 0% use CN; 1% fLoss            ")]HYGinfiltrationImp = 1395,
        [System.ComponentModel.Description("*1% - Use value for depression storage (Ds)                   ")]UseDepression = 1396,
        /// <summary>
        /// A constant loss rate removes rate times step. For example, 0.5 in/hr over a 0.1 hr step
        /// removes 0.05 in.
        /// </summary>
        [System.ComponentModel.Description("Constant loss rate pervious area                              ")]fLossP = 1397,
        [System.ComponentModel.Description("Constant loss rate impervious area                            ")]fLossI = 1398,
        [System.ComponentModel.Description("*Type of file to import                                       ")]HYGimport = 1399,
        /// <summary>
        /// TR20operation, TR20idtype and TR20id form one set of codes. The operation and id-type
        /// codes are listed in the descriptions.
        /// </summary>
        [System.ComponentModel.Description("*TR-20 operation (0=RUNOFF, 1=RESVOR, 2=REACH, 3=ADDHYD)      ")]TR20operation = 1400,
        [System.ComponentModel.Description("*TR-20 id type (0=Cross section, 1=Structure)                 ")]TR20idtype = 1401,
        [System.ComponentModel.Description("*TR-20 id number                                              ")]TR20id = 1402,
        [System.ComponentModel.Description("Hydrograph (HYG) output name                                  ")]FormHYGout = 1403,
        [System.ComponentModel.Description("*Optional storm hydrograph tag name (default is storm freqency)                                                  ")]UserTag = 1404,
        [System.ComponentModel.Description("Duration multiplier for rainfall curve                        ")]DurationMultiplier = 1405,
        [System.ComponentModel.Description("Pond node data                                                ")]FormPondNode = 1406,
        [System.ComponentModel.Description("Outlet structure data                                         ")]OTL_FormOutlet = 1407,
        [System.ComponentModel.Description("*Pond/Reach Infiltration type number                          ")]InfiltType_Renamed = 1408,
        [System.ComponentModel.Description("*Type of HYG output file to create                            ")]HYGoutputtype = 1409,
        [System.ComponentModel.Description("Pond volume data                                              ")]FormPondVolume = 1410,
        /// <summary>
        /// PondStartFlow, PondStartVol and PondStartInfilt are described as values at this
        /// elevation. PondStartWStype chooses between the invert (0) and this user-defined
        /// elevation (1).
        /// </summary>
        [System.ComponentModel.Description("Starting w.s. elevation for pond routing                      ")]PondStartWSelev = 1411,
        [System.ComponentModel.Description("*Pond infiltration rate (depth/time)                          ")]InfiltDepthTime = 1412,
        [System.ComponentModel.Description("*Pond infiltration rate (vol/time)                            ")]InfiltVolTime = 1413,
        /// <summary>
        /// The description gives the rate per head raised to InfiltKexp (1471). With K 0.5, a head
        /// of 4 ft and an exponent of 0.5, the rate is 0.5 × 2 = 1.0 in/hr.
        /// </summary>
        [System.ComponentModel.Description("*Infiltration factor (in/hr) / ft^Kexp head                   ")]InfiltK = 1414,
        /// <summary>
        /// There are three codes: detention (0), retention (1) and no volume (2). PondNoVolumes at
        /// 1445 refers back to the first two.
        /// </summary>
        [System.ComponentModel.Description("*0=Detention; 1=Retention; 2=No vol                           ")]PondType = 1415,
        [System.ComponentModel.Description("*Reach base flow                                              ")]ReachBaseFlow = 1417,
        [System.ComponentModel.Description("*Type of detention time to calculate                          ")]PondDetentionTime = 1418,
        [System.ComponentModel.Description("Reach data                                                    ")]FormReachData = 1419,
        [System.ComponentModel.Description("*Outlet table to store (0=none, 1=E-Q, 2=Series)              ")]OTL_OutletCurveType = 1420,
        [System.ComponentModel.Description("Elev-Flow-TW rating curves                                    ")]OTL_FormEQTWseries = 1421,
        [System.ComponentModel.Description("*Pond starting outflow rate (@ PondStartWSelev)               ")]PondStartFlow = 1422,
        [System.ComponentModel.Description("*Pond starting storage vol  (@ PondStartWSelev)               ")]PondStartVol = 1423,
        [System.ComponentModel.Description("Hydrograph queue data                                         ")]FormHYGque = 1424,
        [System.ComponentModel.Description("*0-Route single HYG, 1-Route HYG queue                        ")]RouteHYGmatchingID = 1425,
        [System.ComponentModel.Description("*Pond starting infiltration outflow rate (@ PondStartWSelev)  ")]PondStartInfilt = 1426,
        /// <summary>
        /// In the standard Muskingum method with K 1 hr, X 0.2 and a step of 0.5 hr, the
        /// denominator is 2·1·0.8 + 0.5 = 2.1. That gives C0 0.048, C1 0.429 and C2 0.524, which
        /// sum to 1.
        /// </summary>
        [System.ComponentModel.Description("*Muskingum K coefficient                                      ")]MuskK = 1427,
        [System.ComponentModel.Description("*Muskingum X coefficient                                      ")]MuskX = 1428,
        [System.ComponentModel.Description("*0-use default increment, 1-user defined increments           ")]MuskIncrDefault = 1429,
        [System.ComponentModel.Description("*Number channel routing subreaches                            ")]MuskIncr = 1430,
        [System.ComponentModel.Description("*Reach translation time                                       ")]ReachTranslate = 1431,
        [System.ComponentModel.Description("*% Loss after routing and constant infilt rate removed        ")]InfiltLossReach = 1433,
        [System.ComponentModel.Description("*Form for a hydrograph que                                    ")]FormOutputFile = 1436,
        [System.ComponentModel.Description("Node through which to compute (for partial network)           ")]FormComputeThru = 1437,
        /// <summary>
        /// NetStormsGlobal and NetStormsCustom choose where storms apply. NetComputeAll and
        /// NetComputePartial choose the extent of the computation, with FormComputeThru naming the
        /// node for a partial run.
        /// </summary>
        [System.ComponentModel.Description("*IF checked, apply global storms everywhere                   ")]NetStormsGlobal = 1438,
        [System.ComponentModel.Description("*IF checked, apply custom storms where specified              ")]NetStormsCustom = 1439,
        [System.ComponentModel.Description("*IF checked, compute entire network                           ")]NetComputeAll = 1440,
        [System.ComponentModel.Description("*IF checked, compute part of the network                      ")]NetComputePartial = 1441,
        [System.ComponentModel.Description("Upstream node for link                                        ")]FormLinkUSnode = 1442,
        [System.ComponentModel.Description("Downstream node for link                                      ")]FormLinkDSnode = 1443,
        [System.ComponentModel.Description("Hydrograph method/data for node                               ")]FormNodeArea = 1444,
        [System.ComponentModel.Description("*0=Volume required (either detention or retention, .PondType=0% or 1%);  1=NO volumes                            ")]PondNoVolumes = 1445,
        [System.ComponentModel.Description("*0=Use invert for start ws;  1=user defined ws elev.          ")]PondStartWStype = 1446,
        [System.ComponentModel.Description("*0=Don't adjust for voids; 1=Adjust for % voids               ")]PondVoidsType = 1447,
        /// <summary>
        /// PondVoidsType 1 applies this percentage. At 40 percent voids, 1000 cubic feet of fill
        /// holds 400.
        /// </summary>
        [System.ComponentModel.Description("Pond voids (percent)                                          ")]PondVoids = 1448,
        /// <summary>
        /// The REP_ members are report options, and each lists its own codes in its description.
        /// </summary>
        [System.ComponentModel.Description("*1=print TOC;   0%= NO TOC                                    ")]REP_TOC = 1450,
        [System.ComponentModel.Description("*0% by Section+Label+ID;  1% by ID; 2% by Section+ID+Label; 3% by Graphlabel+ID                                  ")]REP_SortStyle = 1451,
        [System.ComponentModel.Description("*0%=Sections w/out numbers; 1%=Sections w/Numbers; 2%=No sections or numbers                                     ")]REP_Section = 1452,
        [System.ComponentModel.Description("*Starting section number                                      ")]REP_StartSection = 1453,
        [System.ComponentModel.Description("*Starting page number                                         ")]REP_StartPage = 1454,
        [System.ComponentModel.Description("*1=print Index; 0%= NO Index                                  ")]REP_Index = 1455,
        [System.ComponentModel.Description("*0=Don't use calc builder; 1=Use calc builder                 ")]REP_CalcBuilder = 1456,
        /// <summary>
        /// As a constant multiplier, 2.0 applied to a flow ordinate of 15 gives 30.
        /// </summary>
        [System.ComponentModel.Description("Hydrograph multiplier constant                                ")]HYGmultiply = 1457,
        [System.ComponentModel.Description("TR-55 pond and swamp areas, %                                 ")]TR55pondswamp = 1459,
        [System.ComponentModel.Description("*Check box output options for TR-55 tabular method and rational method                                           ")]OutputOptions = 1460,
        [System.ComponentModel.Description("Graphical Peak Discharge Data                                 ")]FormGraphPeak = 1461,
        [System.ComponentModel.Description("User defined Tt                                               ")]Tt = 1462,
        [System.ComponentModel.Description("Weighted Rational C Coefficient Data                          ")]FormC = 1463,
        [System.ComponentModel.Description("Rational Method Q/qp Ratio Hydrograph Template Data           ")]FormQQp = 1464,
        /// <summary>
        /// MethodTI, CriticalStorm and Td work together: CriticalStorm 1 uses the user-defined
        /// duration Td rather than solving for the critical storm.
        /// </summary>
        [System.ComponentModel.Description("*0=Method I, 1=Method T for Modified Rational Method Hydrographs                                                 ")]MethodTI = 1465,
        [System.ComponentModel.Description("*0=Solve for critical storm;  1=User defined duration         ")]CriticalStorm = 1466,
        [System.ComponentModel.Description("User defined storm duration, Td                               ")]Td = 1467,
        [System.ComponentModel.Description("C adjustment factor                                           ")]Cadjust = 1468,
        [System.ComponentModel.Description("*(Rational Method)... IF 0, Use 1.00833 conversion for English units, IF 1, Use 1.0 for English conversion units ")]ConvertType = 1469,
        [System.ComponentModel.Description("Channel reach length                                          ")]ReachLength = 1470,
        [System.ComponentModel.Description("*Infiltration factor head exponent                            ")]InfiltKexp = 1471,
        /// <summary>
        /// OverflowType has two codes: 0 adds the overflow on top of the primary channel flow, and
        /// 1 replaces the primary flow. ExtrapHeight and FormOverflow hold the related height and
        /// data.
        /// </summary>
        [System.ComponentModel.Description("*0=Add Overflow to top of primary channel flow;  1=Replace primary channel flow with overflow channel            ")]OverflowType = 1472,
        [System.ComponentModel.Description("Maximum overflow extrapolation height                         ")]ExtrapHeight = 1473,
        [System.ComponentModel.Description("*Overflow channel data                                        ")]FormOverflow = 1474,
        [System.ComponentModel.Description("Rational Method IDF equation coefficient e                    ")]EBDcoeffE = 1476,
        [System.ComponentModel.Description("Rational Method IDF equation coefficient b                    ")]EBDcoeffB = 1477,
        [System.ComponentModel.Description("Rational Method IDF equation coefficient d                    ")]EBDcoeffD = 1478,
        [System.ComponentModel.Description("IDF curve data                                                ")]FormIDF = 1479,
        [System.ComponentModel.Description("XYZ coordinate values                                         ")]XYZcoord = 1480,
        /// <summary>
        /// ICPR selects ICPM techniques (1) or standard routing (0). The ICPR members after it hold
        /// that method's times, tolerances and loop limit.
        /// </summary>
        [System.ComponentModel.Description("*IF 0% standard pond/reach routing; IF 1% use ICPM techniques ")]ICPR = 1481,
        [System.ComponentModel.Description("ICPM Time-Elev table                                          ")]FormTblTime = 1482,
        [System.ComponentModel.Description("*Combo box for selecting node type                            ")]NodeJctType = 1483,
        [System.ComponentModel.Description("*ICPM working file start time                                 ")]ICPRtimeStart = 1484,
        [System.ComponentModel.Description("ICPM analyses time step                                       ")]ICPRtimeStep = 1485,
        [System.ComponentModel.Description("ICPM analyses maximum hydrograph time                         ")]ICPRtimeEnd = 1486,
        [System.ComponentModel.Description("Maximum elevation convergence tolerance for ICPM analyses     ")]ICPRtolE = 1487,
        [System.ComponentModel.Description("*Minimum flow convergence tolerance for ICPM analyses         ")]ICPRtolQ = 1488,
        [System.ComponentModel.Description("*Maximum flow convergence tolerance for ICPM analyses (warning message tolerance)                                ")]ICPRtolQmax = 1489,
        [System.ComponentModel.Description("Maximum number of ICPM iterations                             ")]ICPRloops = 1490,
        /// <summary>
        /// HYGpeaktimeN, HYGpeakN and VhN are the negative-flow counterparts of HYGpeaktime,
        /// HYGpeak and Vh.
        /// </summary>
        [System.ComponentModel.Description("*Time of NEGATIVE peak flow on hydrograph                     ")]HYGpeaktimeN = 1491,
        [System.ComponentModel.Description("*NEGATIVE Peak flow on a hydrograph                           ")]HYGpeakN = 1492,
        [System.ComponentModel.Description("*NEGATIVE Volume under a hydrograph                           ")]VhN = 1493,
        /// <summary>
        /// The codes read like bits: 1 is left, 2 is right, and 3 (both) equals 1 + 2.
        /// </summary>
        [System.ComponentModel.Description("*HYG truncation flag (0%=none; 1%=Left; 2%=Right; 3%=Left & Right truncation)                                    ")]HYGtrunc = 1494,
        [System.ComponentModel.Description("*0%=Use default #sections for culvert backwater; 1%=user defined #sections                                       ")]OTL_UsrDefSecs = 1495,
        [System.ComponentModel.Description("*User defined number of sections to use for culvert backwater calcs                                              ")]OTL_DefnXsecs = 1496,
        [System.ComponentModel.Description("Culvert HW convergence tolerance                              ")]OTL_HWclvtEps = 1497,
        /// <summary>
        /// The coefficient applies per foot of pipe, so 0.01 over a 50 ft barrel gives 0.5.
        /// </summary>
        [System.ComponentModel.Description("*Kb barrel loss coeff (per foot of full flow pipe)            ")]OTL_Kb = 1498,
        /// <summary>
        /// The value is a percentage of the maximum flow, so 10 percent of a maximum of 50 is 5.
        /// </summary>
        [System.ComponentModel.Description("*Stretch parameter (% of max Q) for estimating third order outflow                                               ")]Qstretch = 1499,
        [System.ComponentModel.Description("*SCS dimensionless unit hydrograph total volume               ")]UHvol = 1500,
        /// <summary>
        /// A code of 0 uses custom tags from the design storms rather than a prefix.
        /// </summary>
        [System.ComponentModel.Description("*Combo box for 3 letter storm tag prefix (pre, dev, A, B, etc)  (0=use custom tags in design storms)             ")]StormLabel = 1501,
        /// <summary>
        /// For ICPRfactorE and ICPRfactorQ, 0 turns the factor off. For ICPRavgQ, 0 is off and 1 is
        /// on.
        /// </summary>
        [System.ComponentModel.Description("*ICPM exponential convergence factor based on change in elevation (0=OFF)                                        ")]ICPRfactorE = 1502,
        [System.ComponentModel.Description("*ICPM exponential convergence factor based on change in flow rate (0=OFF)                                        ")]ICPRfactorQ = 1503,
        [System.ComponentModel.Description("*ICPM outflow averaging combo box (0=OFF; 1=ON; 2-n future options)                                              ")]ICPRavgQ = 1504,
        [System.ComponentModel.Description("Tc pick/edit form for Predeveloped Conditions              	")]FormTCPre = 1505,
        [System.ComponentModel.Description("C coefficient pick/edit form for Predeveloped Conditions   	")]FormCPre = 1506,
        [System.ComponentModel.Description("Selection combo box for predeveloped /user defined outflow 	")]OutflowMethod = 1507,
        [System.ComponentModel.Description("                                                              ")]gaPSI = 1508,
        [System.ComponentModel.Description("                                                              ")]gaArea = 1509,
        [System.ComponentModel.Description("                                                              ")]gaKs = 1510,
        [System.ComponentModel.Description("                                                              ")]gaMd = 1511,
        [System.ComponentModel.Description("                                                              ")]hiFo = 1512,
        [System.ComponentModel.Description("                                                              ")]hiFc = 1513,
        [System.ComponentModel.Description("                                                              ")]hiIa = 1514,
        [System.ComponentModel.Description("                                                              ")]hiArea = 1516,
        [System.ComponentModel.Description("                                                              ")]hiK = 1517,
        [System.ComponentModel.Description("                                                              ")]GenUHID = 1518,
        [System.ComponentModel.Description("                                                              ")]DimUHID = 1519,
        [System.ComponentModel.Description("                                                              ")]UHMethodType = 1520,
        [System.ComponentModel.Description("ICPM TW series minimum rating value                           ")]OTL_ConstantElevation = 1521,
        [System.ComponentModel.Description("                                                              ")]OTL_RiserEntranceVelocityLossCoefficient = 1522,
        [System.ComponentModel.Description("                                                              ")]OTL_RiserUseOrificeDepthToCrest = 1523,
        [System.ComponentModel.Description("                                                              ")]OTL_RiserUseSubmergedWeirEquation = 1524,
        /// <summary>
        /// The LID_ members carry no Description attribute, so a reflection lookup for
        /// DescriptionAttribute finds none and returns null. The unprefixed names later in the list
        /// with the same wording sit exactly 35 higher, for example LID_Inflow 1526 and Inflow
        /// 1561, but they remain separate codes.
        /// </summary>
        LID_Time = 1525,
        LID_Inflow = 1526,
        LID_Evaporation = 1527,
        LID_SurfaceInfiltration = 1528,
        LID_PavementPerc = 1529,
        LID_SoilPerc = 1530,
        LID_BottomInfiltration = 1531,
        LID_SurfaceRunoff = 1532,
        LID_DrainOutflow = 1533,
        LID_SurfaceDepth = 1534,
        LID_PavementLevel = 1535,
        LID_SoilPavementMoisture = 1536,
        LID_StorageDepth = 1537,
        // Other names the H&H solver (085) uses.
        OTHTW_SERIES_GROUP = 1538, OTHTW_OUTPUT_FLOW = 1539, Elevation = 1540, Discharge = 1541, Text = 1542,
        /// <summary>
        /// The members from the previous line to the end carry no Description attribute. Several
        /// repeat quantities listed earlier under other names, such as Velocity 1573 next to Vel
        /// 1346 and Volume 1574 next to VolPOND 1351. They are distinct codes, so a switch on one
        /// name does not match the other.
        /// </summary>
        Integer8 = 1543, Feet2 = 1544, CfeetClock = 1545, NetworkLib_FrmGrp = 1546,
        GenSt_DISPLAY_MINUTES = 1547, NetworkLib_FrmVAR = 1548, GenSt_DEPTH = 1549, FLDTMHR = 1550,
        FLDOUTFL = 1551, FLDMEASARL = 1552, FLDCARRYOVERFLOW = 1553, FLDTMSEC = 1554, typRF = 1555,
        typTI = 1556, Blank = 1557, Length = 1558, TimeElapsed = 1559, Diameter = 1560, Inflow = 1561,
        Evaporation = 1562, SurfaceInfiltration = 1563, PavementPercolation = 1564, SoilPercolation = 1565,
        BottomInfiltration = 1566, SurfaceRunoff = 1567, DrainOutflow = 1568, SurfaceDepth = 1569,
        PavementLevel = 1570, SoilPavementMoisture = 1571, StorageDepth = 1572, Velocity = 1573,
        /// <summary>
        /// AreaOfSectionTotal, ChannelVelocityTotal and WettedPerimeterTotal pair with
        /// AreaOfSection, ChannelVelocity and WettedPerimeter at 1582 to 1584. TopWidthTotal has no
        /// plain partner here, since TopWidth (1308) is the basin's top width.
        /// </summary>
        Volume = 1574, Area = 1575, VoidSpaceFactor = 1576, ElevOfWaterSurface = 1577,
        AreaOfSectionTotal = 1578, TopWidthTotal = 1579, ChannelVelocityTotal = 1580,
        /// <summary>
        /// WettedPerimeter at 1584 is the highest value. A member appended after it without an
        /// initializer would get 1585.
        /// </summary>
        WettedPerimeterTotal = 1581, AreaOfSection = 1582, ChannelVelocity = 1583, WettedPerimeter = 1584
    }
}
