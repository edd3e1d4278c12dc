/*
 * Maps report page tag labels to a pair of section numbers, and supplies the string helpers used
 * in that matching. GetTagSectionNum normalizes the label with TrimX, strips 0xFF marker
 * characters and upper-cases it. A single switch then picks a main section number, which is
 * returned, and a sub-section number, passed out through SectS. Two groups of labels also read the
 * current engine's print head sublabel to choose PRE or POST sub-sections, so their result depends
 * on that shared state at call time. The remaining helpers split, trim and blank-fill strings and
 * string arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.Calculations.HHSolver.Library
{
	/// <summary>
	/// Has no fields, so each call depends only on its label and, for two groups of labels, on the
	/// engine's print head.
	/// </summary>
	public static class ReportBuilderLibrary
	{
		/// <summary>
		/// Many cases list two spellings, a display caption and a form-style name such as
		/// FRMTCCALC, and either spelling gives the same pair. Several distinct pages share a pair:
		/// SBUH CALCULATIONS and UNIT HYD. (HYG OUTPUT) both give 2000 and 12, so a pair cannot be
		/// turned back into a label.
		/// </summary>
		public static Int32 GetTagSectionNum(string TagLabel, out Int32 SectS)
		{
			// SectS is cleared before the switch so an unknown label leaves it at 0. That is the
			// only way to tell an unknown label from JOB TITLE or the preview notice, which also
			// return a main section of 0 but set SectS to 10.
			SectS = 0;
			Int32 SectM = 0;
			// Matching uses a normalized copy. TrimX removes every non-breaking space and trims,
			// each 0xFF character is removed, and the result is trimmed again because removing the
			// marker can expose spaces. It is then upper-cased with the invariant culture, so "
			// Design Storms" followed by 0xFF and a space becomes DESIGN STORMS. A null or empty
			// label becomes empty, matches no case, and yields 0 and 0.
			switch (TagLabel.TrimX().Replace("\u00FF", "").Trim().ToUpperInvariant())
			{
				case "FATAL ERROR":
				case "FRMFATAL":
					SectM = 1;
					SectS = 10;
					break;
				// This is the only case with a sub-section of 1; every other known label gets 9 or
				// more.
				case "WARNING MESSAGES":
					SectM = 1000;
					SectS = 1;
					break;
				case "(PRESS PREVIEW TO READ.)":
					SectM = 0;
					SectS = 10;
					break;
				case "1ST FLUSH":
				case "FRMBMP1ST":
					SectM = 1400;
					SectS = 10;
					break;
				// Equation pages use sub-section 9, one below the 10 used by the unit hydrograph
				// summary pages that share main section 2000.
				case "UNIT HYD. EQUATIONS":
				case "FRMHYDSCSEQU":
				case "UNIT HYDROGRAPH EQUATIONS":
				case "SCS UNIT HYD. EQUATIONS":
					SectM = 2000;
					SectS = 9;
					break;
				case "SBUH EQUATIONS":
				case "FRMHYDSBHEQU":
					SectM = 2000;
					SectS = 9;
					break;
				case "MIN DRAIN":
				case "FRMBMPMIN":
					SectM = 1400;
					SectS = 10;
					break;
				case "MUSK.CUNGE":
				case "FRMCHNCUNGE":
					SectM = 3400;
					SectS = 10;
					break;
				case "X-SECTION":
				case "FRMCHNIRREGA":
					SectM = 3200;
					SectS = 10;
					break;
				case "MUSKINGUM":
				case "FRMCHNMUSK":
					SectM = 3400;
					SectS = 10;
					break;
				case "MODIFIED PULS":
				case "FRMCHNPULS":
					SectM = 3400;
					SectS = 10;
					break;
				case "TRANSLATION":
				case "FRMCHNTRANS":
					SectM = 3400;
					SectS = 10;
					break;
				case "COMPUTE":
				case "FRMCOMPUTE":
					SectM = 20;
					SectS = 10;
					break;
				case "NETWORK COLOR SETUP":
				case "FRMDIAGCOLR":
					SectM = 26;
					SectS = 10;
					break;
				case "NETWORK":
				case "FRMDIAGEDIT":
					SectM = 27;
					SectS = 10;
					break;
				case "CONSTRUCT HYD.":
				case "FRMHYDCONS":
					SectM = 31;
					SectS = 10;
					break;
				case "EXPORT ASCII HYG":
				case "FRMHYDEXPT":
					SectM = 32;
					SectS = 10;
					break;
				case "IMPORT HYD. FILE":
				case "FRMHYDIMPT":
					SectM = 33;
					SectS = 10;
					break;
				case "MULTIPLY HYD.":
				case "FRMHYDMULT":
					SectM = 34;
					SectS = 10;
					break;
				case "UNIT HYD. SUMMARY":
				case "FRMHYDSCSSUM":
				case "UNIT HYDROGRAPH SUMMARY":
					SectM = 2000;
					SectS = 10;
					break;
				case "SBUH HYD. SUMMARY":
				case "FRMHYDSBHSUM":
					SectM = 2000;
					SectS = 10;
					break;
				case "HYDROGRAPH":
				case "FRMHYDTBL":
					SectM = 4200;
					SectS = 10;
					break;
				case "CHANGE INCREM.":
				case "FRMHYDTIME":
					SectM = 42;
					SectS = 10;
					break;
				case "24HR DESIGN STORMS":
				case "FRMHYDTR5B":
					SectM = 8000;
					SectS = 10;
					break;
				case "HYG VOLUME CALCS":
				case "FRMHYDVOL":
					SectM = 45;
					SectS = 10;
					break;
				case "IMPORT OLD VER.":
				case "FRMIMPORT":
					SectM = 46;
					SectS = 10;
					break;
				case "JOB TITLE":
				case "FRMJOBTITLE":
				case "PROJECT SUMMARY":
					SectM = 0;
					SectS = 10;
					break;
				case "NODE: POND VOL/INFILT":
				case "FRMNODEPOND":
					SectM = 7000;
					SectS = 10;
					break;
				case "PLOT SETUP":
				case "FRMPLOTSETUP":
					SectM = 80;
					SectS = 10;
					break;
				case "IMPORT IDF CURVE":
				case "FRMIDFIMPT":
					SectM = 1200;
					SectS = 10;
					break;
				case "IMPORT RAINFALL TABLE":
				case "FRMRNFIMPT":
					SectM = 1200;
					SectS = 10;
					break;
				case "BUILD RAIN TABLE FROM IDF":
				case "FRMRNFBLD":
					SectM = 1200;
					SectS = 10;
					break;
				case "RUNOFF CN-AREA":
				case "FRMRNFCN":
					SectM = 1800;
					SectS = 10;
					break;
				case "DESIGN STORMS":
				case "FRMRNFSTRM":
					SectM = 1100;
					SectS = 10;
					// The check runs on the raw label, not the normalized one, because the 0xFF
					// marker character is part of the caller's label and is removed from the
					// normalized label before matching. The marker moves the page from 1100 to
					// 1200, placing it with the rainfall and IDF pages instead of the design storm
					// pages.
					if (TagLabel.Contains((char)0xff))
					{
						SectM = 1200;
						SectS = 10;
					}
					break;
				// Time of concentration pages stay in main section 1600 but take their sub-section
				// from the print head sublabel. The same label can therefore give different
				// results depending on what was set before the call.
				case "TC CALCS":
				case "FRMTCCALC":
				case "FRMTCCALCPRE":
				case "FRMTCCALCPOST":
				case "TIME OF CONCENTRATION CALCULATION":
					SectM = 1600;
					// The sublabel is trimmed and upper-cased with the current culture, so " post
					// " gives 99 and "pre" gives 98. Any other text, including empty, falls back
					// to 10, and each comparison reads Engine.Current afresh.
					if (Engine.Current.PrintHead.Sublabel.Trim().ToUpper() == "POST") SectS = 99;
					else if (Engine.Current.PrintHead.Sublabel.Trim().ToUpper() == "PRE") SectS = 98;
					else SectS = 10;
					break;
				case "VOL: ELEV-AREA":
				case "FRMVOLAREA":
				case "ELEVATION-AREA VOLUME CURVE":
					SectM = 5000;
					SectS = 10;
					break;
				case "VOL: PLANIMETER":
				case "FRMVOLCNT":
					SectM = 5000;
					SectS = 10;
					break;
				case "VOL.EST: PEAK ESTIMATE":
				case "FRMESTPNDSTOR":
					SectM = 7400;
					SectS = 10;
					break;
				case "VOL: PIPE":
				case "FRMVOLPIPE":
					SectM = 5000;
					SectS = 10;
					break;
				case "VOL: ELEV-VOLUME":
				case "FRMVOLTBL":
				case "FRMVOLCHAMBER":
					SectM = 5000;
					SectS = 10;
					break;
				case "VOL: TRAPEZOIDAL":
				case "FRMVOLTRAPZ":
					SectM = 5000;
					SectS = 10;
					break;
				// Some captions here are exactly 32 characters, such as ELEVATION-VOLUME-FLOW
				// TABLE (CHA, so a label matches only with that cut-off text; the full wording
				// matches no case and gives 0.
				case "REACH E-V-Q TABLE":
				case "REACHEVQ":
				case "ELEVATION-VOLUME-FLOW TABLE (CHA":
					SectM = 3400;
					SectS = 10;
					break;
				case "OUTLET INPUT DATA":
				case "FRMOUTLETS":
					SectM = 6000;
					SectS = 10;
					break;
				// Network sequence gives 1050 with sub-section 30, above the node and link
				// executive summaries, which give 1050 with 10 and 20.
				case "NETWORK CALCS SEQUENCE":
				case "NETSEQUENCE":
					SectM = 1050;
					SectS = 30;
					break;
				case "TIME-ELEV":
				case "FRMTBLTIME":
				case "TIME VS. ELEVATION":
					SectM = 4400;
					SectS = 10;
					break;
				// The second time-elevation form shares main section 4400 with TIME-ELEV but takes
				// sub-section 11 instead of 10.
				case "FRMTBLTIME2":
					SectM = 4400;
					SectS = 11;
					break;
				case "TIME VS. VOLUME":
				case "FRMVOLTIME":
					SectM = 4500;
					SectS = 10;
					break;
				case "MANNINGS N":
				case "FRMCHNIRREGB":
					SectM = 3200;
					SectS = 11;
					break;
				case "UNIT HYD.":
				case "FRMHYDSCS0":
					SectM = 2000;
					SectS = 11;
					break;
				case "REACH INFILTRATION CALCS":
				case "INFILTRATERCH":
					SectM = 3400;
					SectS = 11;
					break;
				case "UNIT HYD. (HYG OUTPUT)":
				case "FRMHYDSCSHYG":
				case "UNIT HYDROGRAPH (HYDROGRAPH TABL":
					SectM = 2000;
					SectS = 12;
					break;
				case "SBUH (HYG OUTPUT)":
				case "FRMHYDSBHHYG":
					SectM = 2000;
					SectS = 14;
					break;
				case "LINK: ADD HYD.":
				case "FRMLINKCOMBINE":
					SectM = 4000;
					SectS = 12;
					break;
				case "NODE: ADDITION SUMMARY":
				case "FRMNODEJCTADD":
					SectM = 4000;
					SectS = 12;
					break;
				case "INDIVIDUAL OUTLET CURVES":
				case "FRMOTRATEONE":
					SectM = 6000;
					SectS = 12;
					break;
				case "RATIONAL STORMS":
				case "FRMRNFSTRM2":
					SectM = 1100;
					SectS = 12;
					break;
				case "VOL.EST: OVERLAY EST.":
				case "FRMVOLEST2":
					SectM = 7400;
					SectS = 12;
					break;
				case "VOL: VOID ADJUSTMENTS":
				case "FRMVOLVOIDS":
					SectM = 5000;
					SectS = 12;
					break;
				case "COMPOSITE RATING CURVE":
				case "FRMOTRATEALL":
					SectM = 6000;
					SectS = 14;
					break;
				case "VOL: EQUATIONS":
				case "FRMVOLEQU":
				case "VOLUME EQUATIONS":
					SectM = 5000;
					SectS = 14;
					break;
				case "POND INFILTRATION CALCS":
				case "INFILTRATEPND":
					SectM = 7000;
					SectS = 15;
					break;
				// Like the TC group, C and area pages read the print head sublabel, but the
				// default sub-section here is 14, not 10.
				case "C AND AREA":
				case "FRMRNFC":
				case "FRMRNFCPRE":
				case "FRMRNFCPOST":
					SectM = 8500;
					if (Engine.Current.PrintHead.Sublabel.Trim().ToUpper() == "POST") SectS = 99;
					else if (Engine.Current.PrintHead.Sublabel.Trim().ToUpper() == "PRE") SectS = 98;
					else SectS = 14;
					break;
				case "RUNOFF CN VOL":
				case "FRMRNFVOLCN":
					SectM = 1800;
					SectS = 15;
					break;
				case "UNIT HYD. COORDINATES":
				case "FRMHYDSCSCORD":
				case "UNIT HYDROGRAPH COORDINATES":
					SectM = 2000;
					SectS = 16;
					break;
				case "MULTIPLE OUTFALL RATING CURVES":
				case "FRMPONDDIVERT":
					SectM = 6000;
					SectS = 16;
					break;
				case "Q/QP TEMPLATE":
				case "FRMHYDQQPT":
					SectM = 8500;
					SectS = 18;
					break;
				case "UNIT HYD. CALCULATIONS":
				case "FRMHYDSCSCALC":
				case "UNIT HYDROGRAPH CALCULATIONS":
					SectM = 2000;
					SectS = 18;
					break;
				// SBUH calculations give 2000 and 12, whereas the unit hydrograph calculations
				// above give 2000 and 18.
				case "SBUH CALCULATIONS":
				case "FRMHYDSBHCALC":
					SectM = 2000;
					SectS = 12;
					break;
				case "CHN-CIRCULAR":
				case "FRMCHNCIR":
					SectM = 3200;
					SectS = 20;
					break;
				case "CHN-IRREG.":
				case "FRMCHNIRREG":
				case "IRREGULAR CHANNEL":
					SectM = 3200;
					SectS = 20;
					break;
				case "CHN-PARAB.":
				case "FRMCHNPARAB":
					SectM = 3200;
					SectS = 20;
					break;
				case "CHN-RECTANG.":
				case "FRMCHNRECT":
					SectM = 3200;
					SectS = 20;
					break;
				case "CHANNEL E-Q-A":
				case "FRMCHNTBL":
					SectM = 3200;
					SectS = 20;
					break;
				case "CHN-TRAPZ.":
				case "FRMCHNTRAPZ":
					SectM = 3200;
					SectS = 20;
					break;
				case "LINK: COORD.":
				case "FRMCORDLINK":
					SectM = 9800;
					SectS = 20;
					break;
				case "NODE: COORD.":
				case "FRMCORDNODE":
					SectM = 9800;
					SectS = 20;
					break;
				case "READ HYG":
				case "FRMHYDQUE":
					SectM = 2000;
					SectS = 20;
					break;
				case "SBUH DATA":
				case "FRMHYDSBH0":
					SectM = 2000;
					SectS = 20;
					break;
				case "SBUH ADV.OPTS":
				case "FRMHYDSBHADV":
					SectM = 2000;
					SectS = 20;
					break;
				case "SCS ADV.OPTS.":
				case "FRMHYDSCSADV":
					SectM = 2000;
					SectS = 20;
					break;
				case "INCREMENTAL IDF CALCS":
				case "RNFINCREMIDF":
					SectM = 1200;
					SectS = 20;
					break;
				case "POND E-V-Q TABLE":
				case "PONDEVQ":
				case "ELEVATION-VOLUME-FLOW TABLE (PON":
					SectM = 7000;
					SectS = 20;
					break;
				case "REACH ROUTING SUMMARY":
				case "FRMHYGREACHSUM":
					SectM = 3400;
					SectS = 20;
					break;
				case "NODE: JUNCTION":
				case "FRMNODEJCT":
					SectM = 4200;
					SectS = 20;
					break;
				case "NODE: OUTFALL":
				case "FRMNODEOUT":
					SectM = 4200;
					SectS = 20;
					break;
				// This caption has no form-style alias; it gives the same 4200 and 20 as the
				// junction form itself.
				case "NODE: JUNCTION (HYG OUTPUT)":
					SectM = 4200;
					SectS = 20;
					break;
				case "NODE: HYDROGRAPH":
				case "FRMNODEHYD":
					SectM = 4200;
					SectS = 20;
					break;
				case "NODE: SUBAREA":
				case "FRMNODESUBAREA":
					SectM = 2000;
					SectS = 20;
					break;
				case "CULVERT-BOX":
				case "FRMOTCLVBX":
				case "FRMCULVERTBOX":
					SectM = 6000;
					SectS = 20;
					break;
				case "FRMCULVERTARCH":
					SectM = 6000;
					SectS = 20;
					break;
				case "FRMCULVERTELLIPSE":
					SectM = 6000;
					SectS = 20;
					break;
				case "CULVERT-CIRCULAR":
				case "FRMOTCLVCR":
				case "FRMCULVERTCIR":
					SectM = 6000;
					SectS = 20;
					break;
				case "HW SETUP, ELEVATIONS":
				case "FRMOTHWELV":
					SectM = 6000;
					SectS = 20;
					break;
				case "INLET BOX":
				case "FRMOTINLBX":
					SectM = 6000;
					SectS = 20;
					break;
				case "E-Q-TW SERIES":
				case "FRMOTLEQS":
					SectM = 6000;
					SectS = 20;
					break;
				case "NULL STRUCTURE":
				case "FRMOTNULL":
					SectM = 6000;
					SectS = 20;
					break;
				case "ORIFICE-AREA":
				case "FRMOTORFAR":
					SectM = 6000;
					SectS = 20;
					break;
				case "ORIFICE-CIRCULAR":
				case "FRMOTORFVC":
					SectM = 6000;
					SectS = 20;
					break;
				case "STAND PIPE":
				case "FRMOTSTAND":
					SectM = 6000;
					SectS = 20;
					break;
				case "USER DEFINED TABLE":
				case "FRMOTTBL":
				case "FRMOTVORTEXT":
					SectM = 6000;
					SectS = 20;
					break;
				case "TW SETUP, DS CHANNEL":
				case "FRMOTTWNRM":
				case "FRMCULVTW":
				case "FRMOTWEIRTW":
					SectM = 6000;
					SectS = 20;
					break;
				case "TW SETUP, SERIES":
				case "FRMOTTWSER":
					SectM = 6000;
					SectS = 20;
					break;
				case "WEIR-VNOTCH":
				case "FRMOTWRVN":
					SectM = 6000;
					SectS = 20;
					break;
				case "WEIR-RECTANGULAR":
				case "FRMOTWRVR":
					SectM = 6000;
					SectS = 20;
					break;
				case "WEIR-XY POINTS":
				case "FRMOTWRXY":
					SectM = 6000;
					SectS = 20;
					break;
				case "RATIONAL PEAK Q'S":
				case "RATPEAKS":
					SectM = 8500;
					SectS = 20;
					break;
				case "RATIONAL PREDEV. PEAK Q":
				case "RATPEAKSPRE":
					SectM = 8500;
					SectS = 20;
					break;
				case "RATIONAL PEAK":
				case "FRMRATPEAK":
					SectM = 8500;
					SectS = 20;
					break;
				case "I-D-F TABLE":
				case "FRMRNFIDF":
					SectM = 1200;
					SectS = 20;
					break;
				case "I-D-F STORM":
				case "FRMRNFSTIDF":
					SectM = 1200;
					SectS = 20;
					break;
				case "SYNTHETIC STORM":
				case "FRMRNFSTORM":
					SectM = 1200;
					SectS = 20;
					break;
				case "I-D-F FROM N, A, B COEFF.":
				case "FRMRNFSTIDF2":
					SectM = 1200;
					SectS = 20;
					break;
				case "FRMRNFSTORM2":
					SectM = 1200;
					SectS = 20;
					break;
				case "RUNOFF CN VOL (CUMULATIVE)":
				case "CNVOLSUM":
					SectM = 1800;
					SectS = 20;
					break;
				case "TC: CARTER":
				case "FRMTCCARTER":
					SectM = 1600;
					SectS = 20;
					break;
				case "TC: EAGLESON":
				case "FRMTCEAGLE":
					SectM = 1600;
					SectS = 20;
					break;
				case "TC: ESPEY/WINSLOW":
				case "FRMTCESPEY":
					SectM = 1600;
					SectS = 20;
					break;
				case "TC: FAA EQUATION":
				case "FRMTCFAA":
					SectM = 1600;
					SectS = 20;
					break;
				case "TC: KERBY/HATHAWAY":
				case "FRMTCKERBY":
					SectM = 1600;
					SectS = 20;
					break;
				case "TC: KIRPICH (PA)":
				case "FRMTCKIRPCHPA":
					SectM = 1600;
					SectS = 20;
					break;
				case "TC: KIRPICH (TN)":
				case "FRMTCKIRPCHTN":
					SectM = 1600;
					SectS = 20;
					break;
				case "TC: LENGTH & VEL.":
				case "FRMTCLV":
					SectM = 1600;
					SectS = 20;
					break;
				case "TC: SCS LAG":
				case "FRMTCSCSLAG":
					SectM = 1600;
					SectS = 20;
					break;
				case "TC: TR-55 CHANNEL":
				case "FRMTCTCHANNEL":
					SectM = 1600;
					SectS = 20;
					break;
				case "TC: TR-55 SHALLOW":
				case "FRMTCTR55SHALLOW":
					SectM = 1600;
					SectS = 20;
					break;
				case "TC: TR-55 SHEET":
				case "FRMTCTR55SHEET":
					SectM = 1600;
					SectS = 20;
					break;
				case "TC: USER DEFINED":
				case "FRMTCUSRDEF":
					SectM = 1600;
					SectS = 20;
					break;
				case "POND EST.(GRAPHICAL PEAK QOUT)":
				case "FRMTR55POND":
					SectM = 8000;
					SectS = 20;
					break;
				// The executive summary, master summary and modified rational summary pages use
				// main sections from 1005 to 1050. That keeps them apart from the warning page at
				// 1000 and the design storm pages at 1100.
				case "EXECUTIVE SUMMARY (NODES)":
				case "NETSUMMARYNODE":
					SectM = 1050;
					SectS = 10;
					break;
				case "MODIFIED RATIONAL GRAND SUMMARY":
				case "NETGRANDMODRAT":
					SectM = 1005;
					SectS = 10;
					break;
				case "MASTER NETWORK SUMMARY":
				case "NETMASTERNODE":
					SectM = 1010;
					SectS = 20;
					break;
				case "MASTER DESIGN STORM SUMMARY":
				case "NETMASTERDESIGN":
					SectM = 1010;
					SectS = 10;
					break;
				case "POND ROUTING SUMMARY":
				case "FRMLINKOTLSUM":
					SectM = 7000;
					SectS = 26;
					break;
				case "ICPM NODE ROUTING SUMMARY":
				case "ICPRSUMNODE":
					SectM = 7000;
					SectS = 24;
					break;
				case "REACH ROUTE":
				case "FRMROUTECHN":
					SectM = 3400;
					SectS = 25;
					break;
				case "DETENTION TIME":
				case "FRMBMPMDT":
					SectM = 7000;
					SectS = 25;
					break;
				case "NODE: POND INFLOW SUMMARY":
				case "FRMNODEPONDADD":
					SectM = 7000;
					SectS = 22;
					break;
				case "CHANNEL EQUATIONS":
				case "FRMCHNEQU":
					SectM = 3200;
					SectS = 30;
					break;
				case "RAINFALL CURVE CALCS":
				case "RNFINCREMRNF":
					SectM = 1200;
					SectS = 30;
					break;
				case "NODE: POND INFLOW TOTAL HYG":
				case "FRMNODEPONDHYG":
					SectM = 7000;
					SectS = 30;
					break;
				case "LINK: REACH ROUTE":
				case "FRMLINKREACH":
					SectM = 3400;
					SectS = 30;
					break;
				case "RATIONAL Q/QP HYG":
				case "FRMRATQQP":
				case "FRMRATNETQQP":
					SectM = 8500;
					SectS = 30;
					break;
				case "RUNOFF CN VOL (WEIGHTED)":
				case "CNVOLWTD":
					SectM = 1800;
					SectS = 30;
					break;
				case "POND EST.(USER DEFINED QOUT)":
				case "FRMTR55USRD":
					SectM = 8000;
					SectS = 30;
					break;
				case "WEIR C TABLE":
				case "FRMWEIRCTBL":
					SectM = 6000;
					SectS = 30;
					break;
				case "WEIR SUBMRG. TABLE":
				case "FRMWEIRSTBL":
					SectM = 6000;
					SectS = 30;
					break;
				case "SYNTHETIC CURVE":
				case "FRMRNFTBL":
					SectM = 1200;
					SectS = 30;
					break;
				case "EXECUTIVE SUMMARY (LINKS)":
				case "NETSUMMARYLINK":
					SectM = 1050;
					SectS = 20;
					break;
				case "POND ROUTING CALCS (TOTAL OUT)":
				case "FRMLINKOTLNET":
					SectM = 7000;
					SectS = 35;
					break;
				case "SYNTHETIC CUMULATIVE DEPTH":
				case "FRMRNFTBL3":
					SectM = 1200;
					SectS = 35;
					break;
				case "REACH INFILTRATION HYG":
				case "FRMRCHINFILT":
					SectM = 3400;
					SectS = 35;
					break;
				case "TIME-DEPTH CURVE":
				case "FRMRNFTBL2":
					SectM = 1200;
					SectS = 40;
					break;
				case "REACH ROUTING (HYG OUTPUT)":
				case "FRMHYGREACH":
				case "REACH ROUTING (HYDROGRAPH OUTPUT":
					SectM = 3400;
					SectS = 40;
					break;
				case "MOD. RATIONAL GRAPH":
				case "RATMODGRAPH":
					SectM = 8500;
					SectS = 40;
					break;
				case "GRAPHICAL PEAK":
				case "FRMTR55PEAK":
					SectM = 8000;
					SectS = 40;
					break;
				case "LINK: POND ROUTE":
				case "FRMLINKOTL":
					SectM = 7000;
					SectS = 45;
					break;
				case "TABULAR HYDROGRAPH METHOD":
				case "FRMHYDTR55":
					SectM = 8000;
					SectS = 50;
					break;
				case "POND ROUTE":
				case "FRMROUTEPND":
					SectM = 7000;
					SectS = 50;
					break;
				case "REACH ROUTING CALCS":
				case "FRMREACHCALC":
					SectM = 3400;
					SectS = 50;
					break;
				case "MOD. RATIONAL STORM CALCS":
				case "RATMODSINGLE":
					SectM = 8500;
					SectS = 50;
					break;
				case "POND INFILTRATION HYG":
				case "FRMHYGINFILT":
					SectM = 7000;
					SectS = 55;
					break;
				case "POND ROUTED HYG (TOTAL OUT)":
				case "FRMHYGPOND":
				case "POND ROUTED HYDROGRAPH (TOTAL OU":
					SectM = 7000;
					SectS = 60;
					break;
				// MOD. RATIONAL GRAND SUMMARY gives 1010 and 10, the same pair as MASTER DESIGN
				// STORM SUMMARY. The longer MODIFIED RATIONAL GRAND SUMMARY gives 1005 and 10.
				case "MOD. RATIONAL GRAND SUMMARY":
				case "RATMODGRAND":
					SectM = 1010;
					SectS = 10;
					break;
				case "LINK: DIVERT HYD":
				case "FRMLINKDIVERT":
					SectM = 7000;
					SectS = 65;
					break;
				case "DIVERSION CALCULATIONS":
				case "FRMROUTEDIVERT":
					SectM = 7000;
					SectS = 70;
					break;
				case "MOD. RATIONAL HYG":
				case "FRMRATMOD":
				case "FRMRATNETMOD":
				case "FRMRATNETMODSS":
					SectM = 8500;
					SectS = 70;
					break;
				case "TR-55 TABULAR HYD.INPUT DATA":
				case "TR55INPUT":
					SectM = 8000;
					SectS = 70;
					break;
				case "TR-55 TABULAR HYD.PEAKS":
				case "TR55CMPPK":
					SectM = 8000;
					SectS = 72;
					break;
				case "TR-55 TABULAR HYD.SUMMARY":
				case "TR55HYDSUM":
					SectM = 8000;
					SectS = 74;
					break;
				case "DIVERTED HYDROGRAPH":
				case "FRMHYGDIVERT":
					SectM = 7000;
					SectS = 75;
					break;
				case "TR-55 TABULAR HYD.TOTAL":
				case "TR55HYDTOT":
					SectM = 8000;
					SectS = 76;
					break;
				// At 80, this is the largest sub-section used within main section 7000.
				case "ELEV-FLOW":
				case "FRMTBLFLOW":
					SectM = 7000;
					SectS = 80;
					break;
			}

			// Only the main section is returned, so callers need the out value to tell a known
			// label from an unknown one.
			return SectM;
		}
		//*************************************************************************
	}
	#region StringExtensions
	/// <summary>
	/// Extension and static helpers for strings and string arrays; TrimX is the one
	/// GetTagSectionNum relies on to normalize labels.
	/// </summary>
	public static class StringExtensions
	{
		// Splits a string into an enumerable collection of n size
		public static System.Collections.Generic.IEnumerable<string> SplitIntoLengths(this string input, int characterCount)
		{
			// The index counter is captured by the projection lambda and advanced once per
			// character as the query is enumerated, numbering characters 0, 1, 2 in order.
			// Grouping by index divided by characterCount keeps consecutive runs together:
			// "ABCDEFG" with 3 yields ABC, DEF and G, the last piece holding whatever is left.
			// Nothing runs until the result is enumerated. A characterCount of 0 throws
			// DivideByZeroException at that point, not at the call.
			int index = 0;
			return input
				.Select(c => new { c, itemIndex = index++ })
				.GroupBy(c => c.itemIndex / characterCount, c => c.c)
				.Select(g => new string(g.ToArray()));
		}

		public static string TrimX(this string value)
		{
			// Null and empty both return an empty string, so callers can chain further string
			// calls on the result without a null check.
			if (string.IsNullOrEmpty(value)) return string.Empty;

			// Every non-breaking space is removed, including ones between words, so A, a
			// non-breaking space, then B becomes AB rather than A B.
			string s = value.Replace("\u00A0", "");

			// Trim then removes ordinary leading and trailing whitespace left after that removal.
			return s.Trim();
		}

		public static string TrimRemarks(this string value)
		{
			// TrimStart treats the characters of REMARKS: as a set, not as a prefix. It strips any
			// leading run of R, E, M, A, K, S and colon in any order, so REMARKS:Note becomes Note
			// and MARK:Note also becomes Note. The match is case-sensitive, and leading spaces are
			// not removed.
			return value.TrimStart("REMARKS:".ToCharArray());
		}

		/// <summary>
		/// Overwrites every slot with an empty string, so a freshly allocated array, whose slots
		/// start as null, can be read with string calls. An empty array is left unchanged.
		/// </summary>
		public static void Initialize(string[] arr)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				arr[i] = string.Empty;
			}
		}

		/// <summary>
		/// Works like the one-dimensional overload for a rectangular array, visiting each row and,
		/// within it, each column. An array with zero rows or zero columns gets nothing written.
		/// </summary>
		public static void Initialize(string[,] arr)
		{
			int num1 = arr.GetLength(0); //rows
			int num2 = arr.GetLength(1); //columns
			for (int i = 0; i < num1; i++)
			{
				for (int j = 0; j < num2; j++)
				{
					arr[i, j] = string.Empty;
				}
			}
		}
	}
	#endregion StringExtensions
}
