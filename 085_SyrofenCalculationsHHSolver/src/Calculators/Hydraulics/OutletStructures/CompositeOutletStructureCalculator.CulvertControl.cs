/*
 * Culvert setup and solving for a composite outlet structure: OtlData_Culvert derives full-barrel
 * geometry, slope, length, Manning capacity and critical values for box, circular, arch or ellipse
 * barrels, then asks GET_Transition_ElevFlow for the T1/T2 transition points. CULVERTCONTROL
 * bisects on trial flow Qg until the available headwater Elev matches the controlling headwater
 * elevation, taken from inlet control (COMP_HWDinlet), outlet control (CulvertOutletControl), or
 * both. Inlet control picks an unsubmerged, transition or submerged equation by comparing Qg with
 * Qt1 and Qt2, so the transition points must be set before any solve. All methods share state
 * through the CalcOutletType record passed by ref, plus the cached m_Section field.
 */
using System;
using System.Linq;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
	public partial class CompositeOutletStructureCalculator : HHCalculatorBase
	{
		/// <summary>
		/// Must run before any CULVERTCONTROL call, because it fills Afull, Pfull, CritQ, CSlp and
		/// the T1/T2 transition fields that inlet control reads.
		/// </summary>
		void OtlData_Culvert(ref CalcDataType oData)
		{
			double Flux = 0;
			double AhCulv = 0, WpCulv = 0, HydDculv = 0;
			double _FullArea = 0, _FullVel = 0, _FullWp = 0, _FullTW = 0;
			double _Angle = 0, rTextValue = 0, _rTextValue = 0, _DefaultRsspro = 0, _n = 0;
			double _Height = 0, _Width = 0, _FullArea2 = 0, _BottomDist = 0, _BottomRad = 0, _CornerRad = 0, _TopRad = 0;

			string IDsx = null;

			//		| Culvert Calculations
			IDsx = oData.OTL.sType.Trim().ToUpperInvariant();
			// The same form ids map to shape codes in CULVERTCONTROL and CalcCritDepthCulvert. Any
			// other id leaves every geometry value at zero.
			switch (IDsx)
			{
				case "FRMCULVERTARCH":
					oData.OTL.D = oData.OTL.HT;

					_Height = oData.OTL.HT;
					_Width = oData.OTL.W;
					_FullArea2 = _Height;

					_FullArea = oData.OTL.FullArea;
					_BottomDist = oData.OTL.BottomDistance;
					_BottomRad = oData.OTL.BottomRadius;
					_CornerRad = oData.OTL.CornerRadius;
					_TopRad = oData.OTL.TopRadius;

					CHANgetGeometryArch(_FullArea2, _Height, _Width, _FullArea, _BottomDist, _BottomRad, _CornerRad, _TopRad, ref oData.OTL.Afull, ref _FullTW, ref oData.OTL.Pfull, ref _FullVel);

					AhCulv = oData.OTL.Afull;
					// rTextValue is the hydraulic radius later fed to the Manning capacity
					// calculation.
					rTextValue = oData.OTL.Afull / oData.OTL.Pfull;

					_n = oData.OTL.nclvt;
					// Barrel slope as drop over plan length. Positive means the inlet is higher
					// than the outlet.
					_Angle = (oData.OTL.InvertElevation - oData.OTL.dsIE) / oData.OTL.Lplan;

					CalcCritFlowArch(_FullArea2, _Width, _Height, _n, _Angle, ref oData.OTL.CritArea, ref oData.OTL.CritVel, ref oData.OTL.CritQ, ref oData.OTL.CritD);
					break;

				case "FRMCULVERTELLIPSE":
					oData.OTL.D = oData.OTL.HT;

					_Height = oData.OTL.HT;
					_Width = oData.OTL.W;
					_FullArea2 = _Height;

					CHANgetGeometryEllipse(_FullArea2, _Height, _Width, ref oData.OTL.Afull, ref _FullTW, ref oData.OTL.Pfull, ref _FullVel);

					AhCulv = oData.OTL.Afull;
					rTextValue = oData.OTL.Afull / oData.OTL.Pfull;

					_n = oData.OTL.nclvt;
					_Angle = (oData.OTL.InvertElevation - oData.OTL.dsIE) / oData.OTL.Lplan;

					CalcCritFlowEllipse(_FullArea2, _Width, _Height, _n, _Angle, ref oData.OTL.CritArea, ref oData.OTL.CritVel, ref oData.OTL.CritQ, ref oData.OTL.CritD);
					break;

				case "FRMOTCLVCR":           // | Culvert Circular
				case "FRMCULVERTCIR":           // | Culvert Circular
					_FullArea2 = oData.OTL.D;
					// _FullArea2 is both the depth input and an output, so the call overwrites it.
					CHANgetGeometryCIR(_FullArea2, oData.OTL.D, ref _FullArea2, ref _FullTW, ref oData.OTL.Pfull, ref _FullVel, ref oData.OTL.Afull, ref oData.OTL.Radius);

					// Capacity for circular barrels uses the area and wetted perimeter at 0.9382 ×
					// D rather than the full section.
					_DefaultRsspro = 0.9382 * oData.OTL.D;
					CHANgetGeometryCIR(_DefaultRsspro, oData.OTL.D, ref AhCulv, ref _FullTW, ref WpCulv, ref _FullVel, ref HydDculv, ref Flux);

					rTextValue = AhCulv / WpCulv;

					// The depth handed to CalcCritFlowCir is 0.9995 × D, which is also the upper
					// bound used by the circular critical-depth bisection.
					_rTextValue = 0.9995 * oData.OTL.D;

					//        | Critical Depth
					CalcCritFlowCir(ref _rTextValue, ref oData.OTL.CritArea, ref oData.OTL.CritVel, ref oData.OTL.CritQ, ref oData.OTL.CritD, ref oData.OTL.D);

					break;

				case "FRMOTCLVBX":   // | Culvert Box
				case "FRMCULVERTBOX":   // | Culvert Box
					// Box barrels treat the rise HT as their size D, as arch and ellipse do.
					oData.OTL.D = oData.OTL.HT;

					//        | Full Values
					CHANgetGeometryTRAPZ(oData.OTL.D, 0, 0, oData.OTL.W, ref oData.OTL.Afull, ref _FullTW, ref oData.OTL.Pfull, ref _FullVel);

					AhCulv = oData.OTL.Afull;
					// With zero side slopes the TRAPZ perimeter is W + 2D, which is open at the
					// top. Example with D = 4 and W = 6: Afull = 24 and Pfull = 14, so rTextValue
					// ≈ 1.714.
					rTextValue = oData.OTL.Afull / oData.OTL.Pfull;
					// Replaced after rTextValue is taken, so Rfull below uses the closed perimeter
					// (20 in the example, giving Rfull = 1.2) while capacity keeps 1.714. The next
					// line sets CritQ = sqrt(32.174·W²·D³), the critical flow of a rectangle
					// running full.
					oData.OTL.Pfull = 2 * (oData.OTL.D + oData.OTL.W);

					//         | Critical Values
					oData.OTL.CritQ = Math.Sqrt(Math.Pow(oData.OTL.W, 2) * Math.Pow(oData.OTL.D, 3) * 32.174);

					break;
			}
			//'|        | culvert slopes
			if (oData.OTL.Lplan <= 0)
			{
				oData.OTL.CSlp = 0;
				oData.OTL.CulvertLength = 0;
			}
			else
			{
				// Sloped barrel length. For example, Lplan 100 with a 1 ft drop gives 100.005 and
				// CSlp 0.01.
				oData.OTL.CulvertLength = Math.Sqrt(Math.Pow(oData.OTL.Lplan, 2) + Math.Pow((oData.OTL.InvertElevation - oData.OTL.dsIE), 2));
				oData.OTL.CSlp = (oData.OTL.InvertElevation - oData.OTL.dsIE) / oData.OTL.Lplan;
			}

			oData.OTL.Rfull = oData.OTL.Afull / oData.OTL.Pfull;
			oData.OTL.Kb = CulvertBarrelCoeff(ref oData.OTL.Rfull, ref oData.OTL.nclvt);

			//'|        | culvert capacity 
			if (oData.OTL.nclvt > 0 && oData.OTL.CSlp >= 0)
			{
				// Zero roughness or an adverse slope leaves Capacity at 0, because CalcFlowFromK
				// takes the square root of the slope.
				_rTextValue = CalcConveyance(oData.OTL.nclvt, AhCulv, rTextValue);
				oData.OTL.Capacity = CalcFlowFromK(ref _rTextValue, ref oData.OTL.CSlp);
			}
			else
			{
				oData.OTL.Capacity = 0;
			}

			//
			//'        'Compute Transition Points T1 and T2
			//'
			var TemP = CalcOutletType.New();
			// The transition solve mutates many Qp fields. It runs on a clone and the whole record
			// is copied back afterward, carrying T1, T2, Et1, Et2, Qt1 and Qt2.
			TemP = oData.OTL.Clone();
			GET_Transition_ElevFlow(ref IDsx, ref TemP);
			oData.OTL = TemP.Clone();

			// Interpolation in COMP_HWDinlet divides by Et2 − Et1 and Qt2 − Qt1, so crossed or
			// equal transition points are flagged as a fatal data error.
			if (oData.OTL.T1 >= oData.OTL.T2)
			{
				Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.CrossoverCulvertTransition, Engine.Current.CurrentHeader.Clone());
				Engine.Current.DataOK = -1;
			}


			// Defaults for bisection tolerance and section count when the inputs are unset.
			if (oData.OTL.HWclvtEps <= 0)
				oData.OTL.HWclvtEps = 0.001;

			if (oData.OTL.DefnXsecs < 2)
				oData.OTL.DefnXsecs = 11;

			oData.OTL.DatumElevation = oData.OTL.dsIE;
			oData.OTL.Holes = oData.OTL.nBarrels;

			// A missing reverse-flow loss coefficient falls back to the entrance coefficient Ke,
			// and a warning is logged.
			if (oData.OTL.Kr <= 0.001)
			{
				oData.OTL.Kr = oData.OTL.Ke;
				Engine.Current.AddWarningMessage(WarningMessageKeys.CulvertReverseFlowLoss, oData.OTL.Ke, oData.OTL.FormOutlet.Clone());
			}

		}







		/// <summary>
		/// Finds the transition points. T1 is the upper end of unsubmerged inlet flow and T2 the
		/// start of submerged flow, each stored as a HW/D ratio, a head (Et) and a flow (Qt).
		/// Tailwater and cInlet are overridden for the solve and restored at the end.
		/// </summary>
		void GET_Transition_ElevFlow(ref string IDsx, ref CalcOutletType Qp)
		{
			double Wp = 0;
			int ix = 0;
			double oldTW = 0;
			bool oldTWconstant = false;
			double HWxerr = 0;
			int NotConv = 0;
			double Htemp = 0, Vtemp = 0;
			int inletcontrol = 0;
			int Warn = -99;
			oldTWconstant = Qp.TailwaterIsConstant;
			oldTW = Qp.TW;
			ix = Qp.cInlet;

			// A tailwater far below any invert models a free outfall; CULVERTCONTROL treats TW <
			// −1000 as free outfall in its messages. cInlet = −1 restricts the later solves to
			// inlet control.
			Qp.TW = -888888;
			Qp.TailwaterIsConstant = true;
			Qp.cInlet = -1;

			//'T1T2def = 0 => use Default T1 and T2 computed for full pipe
			//'T1T2def = 1 => use user input T1 and T2
			var eTemp = Qp.T1T2def;
			if (eTemp == 1)
			{
				//'Use T1 and T2
			}
			else
			{
				//'Set T1 and T2 to zero so defaults will be computed 
				Qp.T1 = 0;
				// Zeroing both forces the default branches below. Only T1T2def == 1 keeps user
				// ratios.
				Qp.T2 = 0;
			}

			//'COMPUTE T1
			if (Qp.T1 <= 0)
			{
				//'HW-D ratio for orifice flow = 3.5
				Qp.Qad = 3.5;
				// Default T1 flow is 3.5·Afull·√D. For D = 4 and Afull = 12.566 this is 87.96.
				Wp = Qp.Qad * Qp.Afull * Math.Pow(Qp.D, 0.5);
				Qp.Qg = Wp;
				// A huge Qt1 makes COMP_HWDinlet take its unsubmerged branch for this flow.
				Qp.Qt1 = 100000000;
				COMP_HWDinlet(ref IDsx, ref Qp, ref HWxerr, ref NotConv);
				Qp.T1 = Qp.HWD;
				Qp.Et1 = Qp.T1 * Qp.D;
				// Set after COMP_HWDinlet so that the call above did not see the new Qt1.
				Qp.Qt1 = Wp;
			}
			else
			{
				//'ELEVATION FOR PIPE FLOW
				Qp.Et1 = Qp.T1 * Qp.D;
				// With a user ratio the head is known instead, so CULVERTCONTROL runs in
				// inlet-only mode (−1) with Esolve 0 to solve for the flow at that headwater.
				Qp.Qt1 = 100000000;
				Qp.Elev = Qp.Et1 + Qp.InvertElevation;
				Qp.HW = Math.Round(Qp.Elev - Qp.InvertElevation, 6);
				Qp.Qflg = 0;  //'No flags if flow error or convergence error
				CULVERTCONTROL(IDsx, ref Qp, -1, 0, ref Htemp, ref Vtemp, ref inletcontrol, ref Warn);
				Qp.Qt1 = Qp.Q;
			}

			//'COMPUTE T2
			if (Qp.T2 <= 0)
			{
				//'HW-D ratio for Inlet Control = 4.0
				Qp.Qad = 4;
				// Default T2 uses factor 4. This exceeds the 3.5-based Qt1 just stored, and
				// together with Qt2 = −1e8 it sends COMP_HWDinlet to the submerged equation.
				Wp = Qp.Qad * Qp.Afull * Math.Pow(Qp.D, 0.5);
				Qp.Qg = Wp;
				Qp.Qt2 = -100000000;
				COMP_HWDinlet(ref IDsx, ref Qp, ref HWxerr, ref NotConv);
				Qp.T2 = Qp.HWD;
				Qp.Et2 = Qp.T2 * Qp.D;
				Qp.Qt2 = Wp;
			}
			else
			{
				//'ELEVATION FOR INLET CONTROL (SUBMERGED)
				Qp.Et2 = Qp.T2 * Qp.D;
				Qp.Qt2 = -100000000;
				Qp.Elev = Qp.Et2 + Qp.InvertElevation;
				Qp.HW = Math.Round(Qp.Elev - Qp.InvertElevation, 6);
				Qp.Qflg = 0;  //'No flags if flow error or convergence error
				CULVERTCONTROL(IDsx, ref Qp, -1, 0, ref Htemp, ref Vtemp, ref inletcontrol, ref Warn);
				Qp.Qt2 = Qp.Q;
			}

			// Restore the caller's tailwater settings so only transition results leak out.
			Qp.TailwaterIsConstant = oldTWconstant;
			Qp.TW = oldTW;
			Qp.cInlet = ix;
		}



		/// <summary>
		/// Returns through Qp.Q the flow that matches the headwater Qp.Elev. When Esolve == −1 and
		/// MasterQreverse != −1, it instead evaluates the control elevation for the fixed flow
		/// Qflow. HWcontrolElev receives the governing elevation and ClvtInletControl is −1 when
		/// inlet control governs. WarnMsgcInlet == −99 suppresses the relaxed-convergence warning.
		/// </summary>
		public void CULVERTCONTROL(string IDsx, ref CalcOutletType Qp, int InletOnly, int Esolve, ref double Qflow, ref double HWcontrolElev, ref int ClvtInletControl, ref int WarnMsgcInlet)
		{
			string _WcMsg = null;
			double wGmin = 0, wGmax = 0, Wp2 = 0, found = 0, wGrav = 0;
			string Sng = null;
			string Snq = null;
			string Sng1 = null;
			double Qxerr = 0, oldQxerr = 0, oldQg = 0, Vel = 0;
			int iOutlet = 0, iInlet = 0, iterations = 0;
			int iControl = 0, cTemp = 0, NotConv = 0;
			double HWinlet = 0, y_xmax = 0, y_xmin = 0, y_iter = 0, z_iter = 0, y = 0, HWintemp = 0;
			int ix1 = 0, ix4 = 0, ix3 = 0;
			double wsec_culv = 0, wsec_rect = 0;

			IDataHeader tempData = null;

			// Message header, tagged as a culvert form when an outlet form is attached.
			if (Qp.FormOutlet != null)
			{
				tempData = Qp.FormOutlet.Clone();
				((DataHeader)tempData).SetFormType(DataType.Culvert);
			}
			else
			{
				tempData = Engine.Current.CurrentHeader.Clone();
			}


			HWcontrolElev = 0;
			//'Culvert Type
			switch (IDsx)
			{
				case "FRMOTCLVBX":   // | Concrete Box Culvert
				case "FRMCULVERTBOX":   // | Concrete Box Culvert
					iOutlet = 3;
					break;
				case "FRMOTCLVCR":   // | Circular Culvert
				case "FRMCULVERTCIR":   // | Circular Culvert
					iOutlet = 1;
					break;
				case "FRMCULVERTARCH":    // | Arch Culvert
					iOutlet = 7;
					break;
				case "FRMCULVERTELLIPSE":    // | Elliptical Culvert
					iOutlet = 8;
					break;
				default:
					Qp.Mesg = "Unknown Culvert Type";
					Qp.Qflg = -2;
					Qp.Qg = 0;
					Qp.Q = 0;
					Qp.NoConverge = 1;
					found = 0;
					break;
			}

			//' | HW-Q iterative loop
			wGrav = Qp.HWclvtEps;
			// Bisection state: 40 passes, found starts above tolerance so the loop is entered, and
			// the flow bracket starts at 0 to max(100000, 100·Afull). For Afull = 12.566 the first
			// trial Qg is 50000.
			iterations = 40;
			found = wGrav + 1;
			wGmax = 0;
			wGmin = 100000;
			Wp2 = 100 * Qp.Afull;
			if (Wp2 > wGmin)
				wGmin = Wp2;
			Qp.Qg = 0;

			if (Esolve == -1 && MasterQreverse != -1)
			{
				wGmax = Qflow;
				wGmin = Qflow;
				Qp.Qg = Qflow;
				wGrav = 99999;
				found = wGrav + 1;
			}

			cTemp = 0;
			Qp.QgOk = 1;
			Qp.NoConverge = 0;
			// ix3 = 0 means inlet control only. ix3 = −1 starts with inlet control and may later
			// switch to outlet control (2).
			if (InletOnly != 0 || (Qp.cInlet != 0 && Qp.cInlet != -99))
				ix3 = 0;
			else
				ix3 = -1;

			double HWcontrolElevTemp = 0;
			double Hw0 = 0;

			// ix3 is passed to CheckForReLoop by reference after each bisection, and the outer
			// loop stops once it holds 10.
			while (ix3 != 10)
			{
				if (Esolve != -1)
					y = -99999;

				y_xmin = 999999;
				y_xmax = 999999;
				y_iter = 0;
				z_iter = 0;

				//        'QG iterative loop
				while (Math.Abs(found) > wGrav)
				{
					// QgOk == 0 marks the trial flow as too large, either above CritQ or with a
					// riser loss exceeding the available head.
					if (Qp.QgOk == 0)
					{
						wGmin = Qp.Qg;
					}
					else
					{
						// found = Elev − control elevation. A positive value means the headwater
						// exceeds what Qg needs, so Qg becomes the lower bound (kept in wGmax);
						// otherwise it becomes the upper bound (wGmin).
						if (found > 0)
							wGmax = Qp.Qg;
						else
							wGmin = Qp.Qg;
					}

					Qp.Qg = (wGmax + wGmin) / 2;

					// Saved so the riser adjustment below can be undone at CONTINUE_LOOP before
					// the next trial.
					HWcontrolElevTemp = Qp.Elev;
					if (Qp.ConnectedRiserID != 0 && Qp.RiserEntraceVelocityLossCoefficient > 0 && Qp.ConnectedRiserArea > 0 && Qp.Qreverse == 0)
					{
						Qp.RiserEntranceVelocity = Qp.Qg / Qp.ConnectedRiserArea;
						// Velocity head loss at the riser entrance. Example: Qg 50 through area 10
						// gives V = 5, and with coefficient 0.5 the loss is 0.194.
						Qp.RiserEntranceHeadLoss = Qp.RiserEntraceVelocityLossCoefficient * Math.Pow(Qp.RiserEntranceVelocity, 2) / (2 * 32.174);

						if (Qp.strHWelev + Qp.RiserEntranceHeadLoss > Qp.ConnectedRiserCrest && Qp.strHWelev + Qp.RiserEntranceHeadLoss > Qp.KeepedElevation)
						{
							if (Qp.InvertElevation > Qp.TW)
								Hw0 = Qp.InvertElevation;
							else
								Hw0 = Qp.TW;

							// Available head is Elev minus the higher of invert and tailwater.
							Hw0 = Math.Round(Qp.Elev - Hw0, 6);

							if (Qp.RiserEntranceHeadLoss > Hw0)
							{
								// A loss larger than the available head rejects this trial flow as
								// too high, skipping the control computation.
								found = -100;
								Qp.QgOk = 0;
								goto CONTINUE_LOOP;
							}
							// Inlet and outlet control for this trial see the headwater reduced by
							// the riser loss.
							Qp.Elev = Math.Round(Qp.Elev - Qp.RiserEntranceHeadLoss, 6);
						}
						else
						{
							Qp.RiserEntranceHeadLoss = 0;
						}
					}

					Qp.QgOk = 1;

					if (ix3 == -1 || ix3 == 0)
					{
						if (Qp.Qreverse == 0)
						{
							//'Inlet Control
							COMP_HWDinlet(ref IDsx, ref Qp, ref wGrav, ref Esolve);
							// HWD is a ratio, so the inlet control elevation is invert + HWD·D.
							HWinlet = Qp.InvertElevation + Qp.HWD * Qp.D;
							iInlet = Qp.Qflg;
							NotConv = Qp.NoConverge;
							if (Qp.NoConverge == 0)
							{
								HWcontrolElev = HWinlet;
							}
							else
							{
								// A non-converged inlet solve gives a huge control elevation,
								// making found strongly negative so the bisection lowers Qg.
								HWcontrolElev = Qp.Elev + 30000;
							}
						}
						else
						{
							if (ix3 == 0)
							{
								//'Fatal Error - Reverse flow for inlet only calculations and either solving for flow or head no solution
								Qp.Mesg = "Fatal Error: REVERSE FLOW FOR INLET ONLY CALCS";
								Qp.Qflg = -2;
								Qp.Qg = 0;
								Qp.Q = 0;
								Qp.NoConverge = 1;
								found = 0;
								Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.ReverseFlowInInletOnly, tempData.Clone()); //'Fatal Error: REVERSE FLOW FOR INLET ONLY CALCS
								return;
							}
							else
							{
								// For reverse flow with combined control, inlet control is skipped
								// and outlet control runs in the same pass.
								ix3 = 2;  //'skip inlet control and go check for outlet control for reverse flow
							}
						}
					}

					if (InletOnly == 0)
					{
						if (Qp.cInlet == 0 || Qp.cInlet == -99)
						{
							if (ix3 == 2)
							{
								//'Outlet Control
								Qp.Qflg = 0;
								iControl = 0;  //'Don't print calcs in outletControl subroutine
								// y receives the outlet-control headwater elevation. A DataOK of
								// −1 after the call aborts the whole solve.
								CulvertOutletControl(iOutlet, ref iControl, ref Qp, ref y, ref ix1, ref Vel, ref wsec_culv, ref wsec_rect, ref ix4);
								if (Engine.Current.DataOK == -1)
								{
									Qp.Mesg = "DID NOT CONVERGE ON OUTLET CONTROL";
									Qp.Qflg = -2;
									Qp.Qg = 0;
									Qp.Q = 0;
									Qp.NoConverge = 1;
									found = 0;
									return;
								}
								HWcontrolElev = y;
							}
						}
					}

					if (Esolve == -1 && MasterQreverse != -1)
					{
						found = 0;
						y_xmin = 0;
						y_xmax = 0;
					}
					else
					{
						// Rounded to 6 places to match the rounding of HW elsewhere.
						found = Math.Round(Qp.Elev - HWcontrolElev, 6);
					}

					// Track the trial flows that came closest from each side: y_iter with a
					// headwater shortfall, z_iter with a surplus.
					if (found < 0 && Math.Abs(found) < y_xmin)
					{
						y_xmin = Math.Abs(found);
						y_iter = Qp.Qg;
					}

					if (found > 0 && found < y_xmax)
					{
						y_xmax = found;
						z_iter = Qp.Qg;
					}

					cTemp++;
					// cTemp also goes through CheckForReLoop, so this limit counts trials across
					// outer passes.
					if (cTemp > iterations)
					{
						if (y_xmin > 0 && y_xmax > 0 && y_xmin < 999999 && y_xmax < 999999)
						{
							// After 40 trials with both sides seen, the answer is the midpoint of
							// the two closest flows and found = 0 ends the loop.
							Qp.Qg = (z_iter + y_iter) / 2;
							HWcontrolElev = Qp.Elev;
							found = 0;

							// The IsRelaxedConvergence flag is cleared on first use, so the spread
							// warning is issued once while it stays false.
							if (Math.Abs(y_iter - z_iter) > 0.1 && IsRelaxedConvergence)
							{
								IsRelaxedConvergence = false;

								if (Math.Abs(y_xmax) > Math.Abs(y_xmin))
									HWintemp = Math.Abs(y_xmax);
								else
									HWintemp = Math.Abs(y_xmin);

								Sng = "HW +/-" + Math.Abs(HWintemp);
								Snq = "Q +/-" + Math.Abs(y_iter - z_iter);

								if (Qp.TW < -1000)
								{
									Sng1 = "free outfall";
								}
								else
								{
									Sng1 = Qp.TW.ToString();
								}

								if (WarnMsgcInlet != -99)
								{
									Engine.Current.AddWarningMessage(WarningMessageKeys.OutletStructureRelaxedConvergence, tempData.Clone(), Qp.Elev, Qp.TW, Qp.Qg, HWintemp, y_iter - z_iter);
								}

								Qp.Mesg = "RELAXED CONVERGENCE: " + Sng + Snq;
								if (Qp.Qg <= Qxerr && Qp.Qg <= oldQxerr)
								{
									Qxerr = Qp.Qg;
									_WcMsg = Qp.Mesg;
								}
							}
						}
						else
						{
							Qp.Qflg = -2;
							Qp.Qg = 0;
							// Setting found equal to wGrav ends the loop because the loop test is
							// strict.
							found = wGrav;
							Qp.Mesg = "Did not converge. Check #X-Sec, TW tol, and/or trans ratios.";
							Qp.NoConverge = 1;
						}
					}

				CONTINUE_LOOP:
					if (Qp.ConnectedRiserID != 0 && Qp.RiserEntraceVelocityLossCoefficient > 0 && Qp.ConnectedRiserArea > 0 && Qp.Qreverse == 0)
					{
						// Restore the unreduced headwater for the next trial.
						Qp.Elev = HWcontrolElevTemp;
					}
				}


				CheckForReLoop(ref Qp, ref cTemp, ref ix1, ref found, ref wGrav, ref HWcontrolElev, ref y, ref oldQxerr, ref Vel, ref iOutlet, ref ix3, ref oldQg, ref _WcMsg, ref Qxerr, ref wGmax, ref wGmin, ref Esolve, ref HWinlet);
			}

			//'Culvert Final Q; 
			if (Qp.Qreverse != -1)
			{
				if (Esolve == -1)
				{
					// For a fixed flow, inlet control governs when the outlet-control elevation
					// plus tolerance is below the inlet elevation. Otherwise the outlet value y is
					// reported.
					if (y + Qp.HWclvtEps < HWinlet)
					{
						InletControlMesg(ref IDsx, ref Qp, ref HWinlet, HWinlet - Qp.InvertElevation);
						Qp.Qflg = iInlet;
						Qp.NoConverge = NotConv;
						ClvtInletControl = -1;
					}
					else
					{
						HWcontrolElev = y;
						ClvtInletControl = 0;
					}
				}
				else if (Qp.Qg >= oldQxerr)
				{
					// When solving for flow, a trial at or above oldQxerr (kept by CheckForReLoop)
					// is cut back to it and reported as inlet control.
					Qp.Qg = oldQxerr;
					Hw0 = Qp.Elev;
					InletControlMesg(ref IDsx, ref Qp, ref Hw0, Qp.HW);
					Qp.Qflg = iInlet;
					Qp.NoConverge = NotConv;
					ClvtInletControl = -1;
				}
				else
				{
					ClvtInletControl = 0;
				}
			}

			Qp.Q = Qp.Qg;

		}

		/// <summary>
		/// Sets Qp.HWD for trial flow Qg. At or below Qt1 the unsubmerged form is used, at or above
		/// Qt2 the submerged form, and between them head is interpolated linearly. Qt1 is tested
		/// first, so Qt1 = 1e8 or Qt2 = −1e8 force a branch.
		/// </summary>
		private void COMP_HWDinlet(ref string IDsx, ref CalcOutletType Qp, ref double Err_Cvg, ref int Esolve)
		{
			double HW_D = 0;

			//'Inlet Control HW_D
			if (Qp.Elev < Qp.TW || Qp.InletOff == -1)
			{
				//'Out of Range or Inlet Control turned off
				Qp.Mesg = "Fatal Error: INLET CONTROL...  Out of Range: Q=" + Qp.Q + " HWelv=" + Qp.Elev + "< TW=" + Qp.TW;
				Qp.Qflg = -2;
				Qp.Q = 0;
				// InletOff stays −1 after this, so every later call repeats the error. The
				// branches below still run.
				Qp.InletOff = -1;
				Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.OutletStructureIsOutOfRange, Engine.Current.CurrentHeader, Qp.Q, Qp.Elev, Qp.TW);
			}

			if (Qp.Qg <= Qp.Qt1)
			{
				switch (Qp.ClvtForm)
				{
					case 1: //'Form1 Equation: HW/D=Q/(A*Rad(D)) 
						Form1_HWD(IDsx, ref Qp);
						break;
					case 2: //'HW/D=Klt*(Q/(A*Rad(D)))^Mex due to Gillette
						// Form 2 needs no critical depth: HW/D = ClvtK·(Qg/(Afull·√D))^ClvtM.
						Qp.HWD = Qp.ClvtK * Math.Pow(Qp.Qg / (Qp.Afull * Math.Pow(Qp.D, 0.5)), Qp.ClvtM);
						break;
					default:
						Form1_HWD(IDsx, ref Qp);
						break;
				}
			}
			else if (Qp.Qg >= Qp.Qt2)
			{
				//'Submerged Flow
				Qp.HWD = Qp.ClvtC * Math.Pow(Qp.Qg / (Qp.Afull * Math.Pow(Qp.D, 0.5)), 2) + Qp.ClvtY + Qp.cf * Qp.CSlp;
				// Submerged HW/D = ClvtC·(Qg/(Afull·√D))² + ClvtY + cf·CSlp.
				Qp.Mesg = "Submerged Flow:  HW =";
			}
			else if (Qp.Qt1 < 0)
			{
				//'No solution for the T1 and T2 inlet control elevation computations
				Qp.Qflg = -2;
				// Reached only when Qt1 < Qg < Qt2 with a negative Qt1.
				Qp.Qg = 0;
				Qp.Mesg = "Fatal Error:OUT OF RANGE (Transition);   HW=";
				Qp.HWD = Qp.HW / Qp.D;
			}
			else
			{
				//'Linear Interpolation from T1 to T2
				HW_D = Qp.Et1 + ((Qp.Qg - Qp.Qt1) / (Qp.Qt2 - Qp.Qt1)) * (Qp.Et2 - Qp.Et1);
				// The interpolated value is a head, not a ratio. Example: Qt1 80, Qt2 120, Et1 6,
				// Et2 10 and Qg 100 give head 8, and with D = 4, HWD = 2.
				Qp.HWD = HW_D / Qp.D;

				if (Math.Abs(Qp.InvertElevation + HW_D - Qp.Elev) <= Err_Cvg && Esolve == 0)
				{
					// When solving for flow (Esolve 0) within tolerance, the interpolation is
					// inverted to give the flow exactly matching the current headwater.
					HW_D = Math.Round(Qp.Elev - Qp.InvertElevation, 6);
					Qp.Qg = Qp.Qt1 + ((HW_D - Qp.Et1) / (Qp.Et2 - Qp.Et1)) * (Qp.Qt2 - Qp.Qt1);
					Qp.HWD = HW_D / Qp.D;
				}
				Qp.Mesg = "Transition flow: HW =";
			}
		}

		/// <summary>
		/// Unsubmerged form 1: HW/D = Hc/D + ClvtK·(Qg/(Afull·√D))^ClvtM + cf·CSlp, where Hc is the
		/// critical specific energy. HWD is left unchanged for Qg ≤ 0.
		/// </summary>
		private void Form1_HWD(string IDsx, ref CalcOutletType Qp)
		{
			if (Qp.Qg > 0)
			{
				Qp.QgOk = 1;

				if (Qp.Qg > Qp.CritQ)
				{
					// Flows above the full-barrel CritQ are rejected without solving.
					// CULVERTCONTROL then treats Qg as too high.
					Qp.QgOk = 0;
					return;
				}

				CalcCritDepthCulvert(IDsx, ref Qp.CritArea, ref Qp.CritVel, ref Qp.CritD, ref Qp.Qg, ref Qp.D, ref Qp.W, ref Qp.NoConverge, Qp.FullArea, Qp.BottomDistance, Qp.BottomRadius, Qp.CornerRadius, Qp.TopRadius);

				if (Qp.NoConverge != 1)
				{
					// Hc = dc + Vc²/64.348, the velocity head using twice 32.174.
					Qp.Hc = Qp.CritD + Math.Pow(Qp.CritVel, 2) / (64.348);
					Qp.HWD = (Qp.Hc / Qp.D) + Qp.ClvtK * Math.Pow(Qp.Qg / (Qp.Afull * Math.Pow(Qp.D, 0.5)), Qp.ClvtM) + Qp.cf * Qp.CSlp;
				}
			}

			return;
		}

		/// <summary>
		/// Maps the form id to the shape code used by CalcCritDepth, with unknown ids treated as
		/// circular. NoConverge is reset before each solve.
		/// </summary>
		void CalcCritDepthCulvert(string IDsx, ref double CritArea, ref double CritVel, ref double CritD, ref double Qg,
			ref double Diam, ref double W, ref int NoConverge, double fullA, double botDist, double botRad, double cornRad, double topRad)
		{
			//' - CALCULATE CRITICAL DEPTH FOR CULVERTS
			int chanShape = 1;

			switch (IDsx)
			{
				case "FRMOTCLVBX":   // | Concrete Box Culvert
				case "FRMCULVERTBOX":   // | Concrete Box Culvert
					chanShape = 3;
					break;
				case "FRMOTCLVCR":   // | Circular Culvert
				case "FRMCULVERTCIR":   // | Circular Culvert
					chanShape = 1;
					break;
				case "FRMCULVERTARCH":    // | Arch Culvert
					chanShape = 7;
					break;
				case "FRMCULVERTELLIPSE":    // | Elliptical Culvert
					chanShape = 8;
					break;
			}

			NoConverge = 0;
			CalcCritDepth(chanShape, ref CritArea, ref CritVel, ref CritD, ref Qg, ref Diam, ref W, ref NoConverge, fullA, botDist, botRad, cornRad, topRad);

		}

		/// <summary>
		/// Fills critical depth, area and velocity for flow Qg. Arch and ellipse use the m_Section
		/// object, box uses the closed-form rectangle, and circular bisects on depth. Qg = 0 gives
		/// all zeros and unknown shapes leave the outputs untouched.
		/// </summary>
		private void CalcCritDepth(int mChanType, ref double CritArea, ref double CritVel, ref double CritD, ref double Qg, ref double Diam, ref double W, ref int NoConverge, double fullA, double botDist, double botRad, double cornRad, double topRad)
		{
			double yTemp = 0, G = 0, gTemp = 0, Sntemp = 0, Snq10 = 0, SnFLOW = 0, ymax = 0, ymin = 0, myErr = 0, iterBegin = 0, fVal = 0, QTextValue = 0;
			int cTemp = 0;
			double errDep = 0, fTempDouble = 0, errQ = 0;

			if (Qg == 0)
			{
				CritD = 0;
				CritArea = 0;
				CritVel = 0;
				return;
			}

			switch (mChanType)
			{
				//'Arch Culvert
				case 7:
					bool isInvalidArch = false;

					if (double.IsNaN(botDist))
						isInvalidArch = true;

					// m_Section is built only on first use, so its geometry persists across calls
					// while only FlowDischarge changes.
					if (m_Section == null)
					{
						if (isInvalidArch)
						{
							m_Section = new GenericArchTableBasedSection(Diam, W);
						}
						else
						{
							// NaN bottom distance selects the table-based arch instead of the one
							// built from radii. Width and height are scaled by 12 for
							// PipeArchSection.
							m_Section = new PipeArchSection(W * 12, Diam * 12, fullA, botDist, botRad, cornRad, topRad);
						}
					}

					m_Section.FrictionMethod = Mannings.Instance;
					m_Section.Roughness = .025;
					m_Section.ChannelSlope = .02;
					m_Section.FlowDischarge = Qg;
					m_Section.FlowDepth = m_Section.ComputeCriticalDepth();
					CritD = m_Section.FlowDepth;
					CritArea = m_Section.ComputeFlowAreaGivenDepth();
					CritVel = Qg / CritArea;

					break;

				//'Elliptic Culvert
				case 8:
					if (m_Section == null)
					{
						m_Section = new EllipseSection(W, Diam);
					}

					m_Section.FrictionMethod = Mannings.Instance;
					m_Section.Roughness = .025;
					m_Section.ChannelSlope = .02;
					m_Section.FlowDischarge = Qg;
					m_Section.FlowDepth = m_Section.ComputeCriticalDepth();
					CritD = m_Section.FlowDepth;
					CritArea = m_Section.ComputeFlowAreaGivenDepth();
					CritVel = Qg / CritArea;
					break;

				//'Box Culvert
				case 3:
					// dc = (Q²/(32.174·W²))^(1/3). Example: Q 100 and W 6 give dc ≈ 2.052, area
					// 12.31 and V ≈ 8.12.
					CritD = Math.Pow((Math.Pow(Qg, 2) / (32.174 * Math.Pow(W, 2))), (1.0 / 3));
					CritArea = CritD * W;
					CritVel = Qg / CritArea;
					break;

				//'Circular Channel 
				case 1:
					yTemp = 0;

					//'Solve yTemp
					gTemp = 0.9995 * Diam;
					// Depth bracket from G = 0 to gTemp = 0.9995·D. SnFLOW starts at 1 so the
					// first pass keeps G at 0 and tries about half the diameter.
					G = yTemp;
					QTextValue = 0;

					//'use user input iteration criteria
					iterBegin = OutletIteration;
					fVal = OutletQTol;
					myErr = OutletHWTol;
					SnFLOW = 1;
					cTemp = 0;
					ymax = 999999;
					ymin = 999999;
					Sntemp = 0;
					Snq10 = 0;
					errDep = 1;
					// The loop stops when the flow residual is within OutletQTol or changes by no
					// more than 0.0001 between passes.
					while (Math.Abs(SnFLOW) > fVal && errDep > 0.0001)
					{
						// A positive residual means critical flow at yTemp is below Qg, so the
						// depth is too shallow and the lower bound rises.
						if (SnFLOW > 0)
							G = yTemp;
						else
							gTemp = yTemp;

						yTemp = (G + gTemp) / 2;
						//'Solve
						CalcCritFlowCir(ref yTemp, ref CritArea, ref CritVel, ref QTextValue, ref CritD, ref Diam);

						// errDep tracks how much the residual changed, not a depth error.
						errDep = SnFLOW;
						SnFLOW = Qg - QTextValue;
						errDep = Math.Abs(errDep - SnFLOW);

						// Closest depths with too much flow (Sntemp) and too little (Snq10) are
						// kept for the iteration-limit test.
						if (SnFLOW < 0 && Math.Abs(SnFLOW) < ymax)
						{
							ymax = Math.Abs(SnFLOW);
							Sntemp = yTemp;
						}

						if (SnFLOW > 0 && SnFLOW < ymin)
						{
							ymin = SnFLOW;
							Snq10 = yTemp;
						}

						cTemp++;
						if (cTemp > iterBegin)
						{
							fTempDouble = Math.Abs(Diam - Sntemp);
							errQ = Math.Abs(Diam - Snq10);

							// Both near-side depths within OutletHWTol of the diameter means the
							// flow needs a full barrel, so CritD is set to the diameter. Otherwise
							// the solve is marked non-converged.
							if (fTempDouble < myErr && errQ < myErr && Engine.Current.DataOK != -1)
							{
								CritD = Diam;
								return;
							}

							NOT_CONVERGE(ref NoConverge, ref SnFLOW, fVal);
							return;
						}

					}
					// On normal exit the outputs hold the values from the last CalcCritFlowCir
					// call.
					return;

				default:
					return;
			}
		}


		/// <summary>
		/// Flags non-convergence and overwrites the caller's residual with the tolerance.
		/// </summary>
		private void NOT_CONVERGE(ref int NoConverge, ref double Ep2, double Err_Cnv)
		{
			NoConverge = 1;
			Ep2 = Err_Cnv;
		}


		private double CalcFlowFromK(ref double K, ref double Slope)
		{
			// Q = K·√S. OtlData_Culvert calls it only when CSlp ≥ 0.
			return K * Math.Pow(Slope, 0.5);
		}

		private double CalcConveyance(double N, double FlowArea, double R)
		{
			double Temp = 0;

			if (N > 0)
			{
				// Manning conveyance K = 1.485919·A·R^(2/3)/n. Example: A 24, R 1.714 and n 0.013
				// give K ≈ 3928, which at slope 0.01 yields about 392.8.
				Temp = 1.485919 * FlowArea * Math.Pow(R, 0.6666666666666666) / N;
			}
			else
			{
				Temp = 0;
			}

			return Temp;
		}

		/// <summary>
		/// Trapezoid geometry with side slopes Rss and Lss as horizontal per vertical. Returns
		/// area, top width, wetted perimeter without the top, and hydraulic depth.
		/// </summary>
		void CHANgetGeometryTRAPZ(double Depth, double Rss, double Lss, double BaseW, ref double Area, ref double TopW, ref double Wp, ref double HydD)
		{
			double wP1 = 0, wP2 = 0, w2 = 0, w1 = 0;

			w1 = Rss * Depth;
			w2 = Lss * Depth;
			TopW = w1 + BaseW + w2;
			// Each sloped side length is the hypotenuse of its depth and horizontal projection, so
			// zero slopes give two vertical walls of length Depth.
			wP1 = Math.Sqrt(Math.Pow(Depth, 2) + Math.Pow(w2, 2));
			wP2 = Math.Sqrt(Math.Pow(Depth, 2) + Math.Pow(w1, 2));
			Wp = wP1 + wP2 + BaseW;
			Area = Depth * BaseW + 0.5 * w1 * Depth + 0.5 * w2 * Depth;
			// Hydraulic depth A/T, which is Depth for a rectangle.
			HydD = Area / TopW;

		}


	}
}
