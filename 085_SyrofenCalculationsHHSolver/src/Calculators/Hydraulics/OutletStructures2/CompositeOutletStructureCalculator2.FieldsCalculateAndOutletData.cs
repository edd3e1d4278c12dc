/*
 * Builds and solves a composite outlet structure from its member outlets and its headwater and
 * tailwater records. Calculate(header, InputData) opens the outlet file, loads the element, runs
 * the overload that does the work, stores the result and closes the file. ReadOutlets fills an
 * array of CalcOutletType, one slot per member outlet plus headwater, tailwater and a blank slot.
 * ReadOutletData derives each outlet's areas, loss coefficients, capacity and transition
 * elevations by structure type and form type. The array then goes through PrepOutletInput,
 * SolveOutlets and PrintOutletOutput in that order, with the iteration and tolerance fields set
 * during reading. The line-intersection helpers use slope and intercept, with an integer flag for
 * vertical lines.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
	using System;
	using System.Windows.Forms;

	using Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators;
	using Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support;
	using Syrofen.Hydraulics.UniformFlowSections;
	using Syrofen.Calculations.HHSolver.Domain;
	using Syrofen.Calculations.HHSolver.Support;
	using Syrofen.Calculations.HHSolver.Interfaces.ElementCalculators;
	using Syrofen.Domain.Hydraulics;
	using Syrofen.Domain.HwAppSupport;
	using Syrofen.Domain.StormSewer;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	
	/// <summary>
	/// Composite Outlet Structure Calculator class
	/// </summary>
    [ExcludeFromCodeCoverage]
	public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
	{
		#region Data Fields

		/// <summary>
		/// Set in ReadOutlets from the tailwater record's tolerances, together with the next two
		/// fields, so the limits are in place before SolveOutlets runs.
		/// </summary>
		private int OutletIteration;
		private double OutletQTol;
		private double OutletHWTol;
		private double TempTW;
		private double TempElev;
		private int TempQReverse;
		private bool IsRelaxedConvergence;
		private bool IsWarningFirstForwardReverse;
		private UniformFlowSectionBase m_Section;
		// Global variables, used in downstream calculations
		private int MasterQreverse;
		// tracks if a station-discharge table is entered instead of Manning's 'n' values
		private bool IsUserDefinedTable;
		private const int mDeadLockIterMultiplier = 1;

		private string[] WarnMsg;		//array of warning messages created in composite structure capacity routine

		private IChannelSectionCalculator m_channelCalculator;
		#endregion

		/// <summary>
		/// Solve for the intersection of 2 lines
		/// </summary>
		/// <param name="Xi"></param>
		/// <param name="Yi"></param>
		/// <param name="Ax1"></param>
		/// <param name="Ay1"></param>
		/// <param name="Ax2"></param>
		/// <param name="Ay2"></param>
		/// <param name="Bx1"></param>
		/// <param name="By1"></param>
		/// <param name="Bx2"></param>
		/// <param name="By2"></param>
		/// <param name="Parallel"></param>
		private void SolveIntersectionTwoLines(ref double Xi, ref double Yi, double Ax1, ref double Ay1, ref double Ax2, 
			                                    ref double Ay2, ref double Bx1, ref double By1, ref double Bx2, ref double By2, 
												ref int Parallel)
		{
			double m = 0;
			double Btemp = 0;
			int Vert = 0;
			double M2 = 0;
			double B2 = 0;
			int Vert2 = 0;
			double M1 = 0;
			double B1 = 0;

			// Each line gets a slope and an intercept. For a vertical line the slope is 0, so the
			// intercept is simply its Y1, and the code below never uses that value.
			SolveLineSlope(ref M1, ref Ax1, ref Ay1, ref Ax2, ref Ay2, ref Vert);
			SolveYintercept(ref B1, ref M1, ref Ax1, ref Ay1);
			SolveLineSlope(ref M2, ref Bx1, ref By1, ref Bx2, ref By2, ref Vert2);
			SolveYintercept(ref B2, ref M2, ref Bx1, ref By1);
			Parallel = 0;

			//Both lines have the same slope or are both vertical. In either case there is no possible intersection for these two lines.
			if (Vert == 0 && Vert2 == 0 && System.Math.Abs(M1 - M2) == 0 || Vert == -1 && Vert2 == -1) {
				Parallel = -1;
				Xi = 0;
				Yi = 0;
				return;
			}
			// First line has undefined slope
			if (Vert == -1) {
				// A vertical first line fixes X at its own x and takes Y from the second line's
				// equation. The next branch is the mirror case.
				Xi = Ax1;
				m = M2;
				Btemp = B2;
			} else if (Vert2 == -1) {
				Xi = Bx1;
				m = M1;
				Btemp = B1;
			} else {
				// Example: A runs (0,0)–(1,1), so M1=1 and B1=0. B runs (0,2)–(2,0), so M2=-1 and
				// B2=2. Then Xi=(2-0)/(1+1)=1 and Yi=1·1+0=1.
				Xi = (B2 - B1) / (M1 - M2);
				m = M1;
				Btemp = B1;
			}
			// Y=mX+B
			Yi = m * Xi + Btemp;
		}

		/// <summary>
		/// Solve Line Slope
		/// </summary>
		/// <param name="M"></param>
		/// <param name="X1"></param>
		/// <param name="Y1"></param>
		/// <param name="X2"></param>
		/// <param name="Y2"></param>
		/// <param name="Vertical"></param>
		private void SolveLineSlope(ref double M, ref double X1, ref double Y1, ref double X2, ref double Y2, ref int Vertical)
		{
			Vertical = 0;
			// Any nonzero difference in x counts as non-vertical. There is no tolerance, so nearly
			// vertical lines give very large slopes.
			if (System.Math.Abs(X2 - X1) > 0) {
				M = (Y2 - Y1) / (X2 - X1);
			} else { 
				//Slope is vertical ie undefined
				M = 0;
				Vertical = -1;
			}
		}

		/// <summary>
		/// Solve for Y-intercept
		/// </summary>
		/// <param name="B"></param>
		/// <param name="M"></param>
		/// <param name="X1"></param>
		/// <param name="Y1"></param>
		private void SolveYintercept(ref double B, ref double M, ref double X1, ref double Y1)
		{
			// B = Y1 − M·X1. For the vertical case, M=0 makes this Y1.
			B = Y1 - M * X1;
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CompositeOutletStructureCalculator2()
		{
			this.m_Section = null;
		}

		/// <summary>
		/// Calculates Composite Outlet Structure capacity, and stores the results in the output file.
		/// </summary>
		/// <param name="header">The data header.</param>
		/// <param name="InputData">The input data.</param>
		public override void Calculate(IDataHeader header, CalcDataType InputData)
		{
			// The file is opened before any data is read. The finally block closes it even when
			// reading, solving or storing throws.
			Engine.Current.OpenOutletFile();
			try 
			{
				IHHDataLoader dataLoader = Engine.Current.DataReader.GetDataLoader(header);
				// If the loaded data is not an ICompositeOutletStructure, the `as` cast yields
				// null and that null is passed on.
				ICompositeOutletStructure element = dataLoader.ReadData() as ICompositeOutletStructure;
				IHHOutputElement result = Calculate(header.GetKey(), header, element, InputData);
				Engine.Current.StoreResults(result);
			}
			finally 
			{
				Engine.Current.CloseOutletFile();
			}
		}

		/// <summary>
		/// Method implementation that satisfies IElementCalculator<IHHOutputElement>
		/// </summary>
		/// <param name="uid"></param>
		/// <param name="header"></param>
		/// <param name="element"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public override IHHOutputElement Calculate(object uid, IDataHeader header, IHHElement element, params object[] args)
		{
			IHHOutputElement result = null;

			//no header ID needed for this type of element
			ICompositeOutletStructure cos = (ICompositeOutletStructure)element;
			// args[0] must hold a CalcDataType. An empty args array or another type throws here.
			CalcDataType InputData = (CalcDataType)args[0];
		
			//initialize first element in the array of CalcOutletType
			CalcOutletType[] CalcOutletDataArray = new CalcOutletType[1];
			CalcOutletDataArray[0].Initialize();
			string OutletID;
			string OutletTag;

			// The returned count is the number of member outlets plus two, for the headwater and
			// tailwater slots. ReadOutlets replaces the one-element array with a larger one.
			Engine.Current.Outfall.nOutlets = this.ReadOutlets(header, cos, ref CalcOutletDataArray, out OutletID, out OutletTag);

			if (!Engine.Current.Outfall.ExitRead)
			{
				// These arrays start null and are allocated and filled by PrepOutletInput through
				// ref.
				int[,] RoutlInv = null;
				int[] RoutlQFlg = null;
				double[] RoutlENG = null;
				double[] RoutlHW = null;
				double[,,] RoutlNet = null;
				int[] RoutlnBarrels = null;
				int[,] Routlnsect = null;

				//calculate and add data to the output
				PrepOutletInput(Engine.Current.Outfall.nOutlets, ref CalcOutletDataArray, InputData, ref RoutlInv, ref Routlnsect, ref RoutlQFlg, ref RoutlENG, ref RoutlHW, ref RoutlNet, ref RoutlnBarrels, OutletID, OutletTag);
				// The flags are checked again because the preparation step runs between the two
				// checks.
				if (!Engine.Current.Outfall.ExitRead && Engine.Current.IsDataOK)
				{
					this.SolveOutlets(ref CalcOutletDataArray, ref InputData, ref RoutlInv, ref Routlnsect, ref RoutlQFlg, ref RoutlENG, ref RoutlHW, ref RoutlNet, ref RoutlnBarrels);

					// DataOK of -1, set for example by OtlData_Culvert when T1 >= T2, or -100
					// skips printing, and result stays null.
					if (Engine.Current.DataOK != -100 && Engine.Current.DataOK != - 1) 
					{
						double[,] optSect = null;
						
						result = PrintOutletOutput(ref CalcOutletDataArray, ref InputData, ref RoutlInv, ref RoutlENG, ref RoutlNet, ref RoutlnBarrels, ref optSect);
					} 
				}
			}
			return result;
		}
		/// <summary>
		/// Rounds to six decimals. GET_Transition_ElevFlow uses it for headwater depths.
		/// </summary>
		private double Round(double val)
		{
			return Math.Round(val, 6);
		}

		/// <summary>
		/// Reads data.
		/// </summary>
		/// <param name="header">The data header.</param>
		/// <param name="cos">The Composite Outlet Structure.</param>
		/// <param name="OutletX">The outlets.</param>
		/// <param name="OutletID">The label.</param>
		/// <param name="OutletTag">The sublabel.</param>
		/// <returns></returns>
		private int ReadOutlets(IDataHeader header, ICompositeOutletStructure cos, ref CalcOutletType[] OutletX, out string OutletID, out string OutletTag)
		{
			// Length is Count+4. Slot 0 is left as initialized, slots 1..Count hold the outlets,
			// Count+1 the headwater, Count+2 the tailwater and Count+3 a blank record. Example:
			// Count=3 gives length 7, headwater at 4, tailwater at 5, and a return value of 5.
			OutletX = new CalcOutletType[cos.Count + 2 + 1 + 1];
			HeadwaterWrapper otldHW;
			TailwaterWrapper otldTW;

			foreach (CalcOutletType outlet in OutletX) 
			{
				outlet.Initialize();
			}
			OutletID = Engine.Current.CurrentHeader.Label;
			OutletTag = Engine.Current.CurrentHeader.Sublabel;
			// The solve tolerances come only from the tailwater record's settings.
			this.OutletIteration = cos.Tailwater.Tolerances.MaxIterations;
			this.OutletQTol = cos.Tailwater.Tolerances.MinQTol;
			this.OutletHWTol = cos.Tailwater.Tolerances.MinHWTolerance;
			for (int i = 0; i < cos.Count; i++) 
			{
				// Each outlet gets a fresh CalcDataType whose FormOutlet is a copy of the
				// composite structure's header, so later warnings can refer to the parent.
				CalcDataType oData = CalcDataType.New();
				oData.OTL.FormOutlet = header.Clone();
				this.ReadOutletData(cos[i], ref oData);
				this.ReadAdvOptions(cos[i], ref oData);
				OutletX[i + 1] = oData.OTL.Clone();
			}
			otldHW = new HeadwaterWrapper(header, cos.Headwater);
			OutletX[cos.Count + 1] = otldHW.OutletData;
			otldTW = new TailwaterWrapper(header, cos.Tailwater);
			OutletX[cos.Count + 2] = otldTW.OutletData;
			OutletX[cos.Count + 3] = CalcOutletType.New();
			return cos.Count + 2;
		}

		/// <summary>
		/// Reads data.
		/// </summary>
		/// <param name="outletStructure">The outlet.</param>
		/// <param name="oData">The outlet data.</param>
		private void ReadOutletData(IOutletStructure outletStructure, ref CalcDataType oData)
		{
			// The structure type selects the loader. Pump and any unlisted type throw
			// NotSupportedException, which stops the whole read.
			switch (outletStructure.OutletStructureType)
			{
				case OutletStructureType.Culvert:
					LoadCulvertData(outletStructure as IStructureCulvert, ref oData);
					break;
				case OutletStructureType.Orifice:
					LoadOrificeData(outletStructure as IStructureOrifice, ref oData);
					break;
				case OutletStructureType.RatingTable:
					LoadRatingtableData(outletStructure as IStructureRatingTable, ref oData);
					break;
				case OutletStructureType.Riser:
					LoadRiserData(outletStructure as IStructureRiser, ref oData);
					break;
				case OutletStructureType.VortexValve:
					LoadVortexValveData(outletStructure as IStructureVortexValve, ref oData);
					break;
				case OutletStructureType.Weir:
					LoadWeirData(outletStructure as IStructureWeir, ref oData);
					break;
				case OutletStructureType.Pump:
				default:
					throw new NotSupportedException(outletStructure.OutletStructureType + " not yet supported.");
			}

			AssignStructureID(outletStructure, ref oData);  

			// The outlet's own header form type drives the second switch. Form types not listed
			// keep only what the loader set.
			IDataHeader fT = outletStructure.GetHeader();
			oData.OTL.FormCurrent = fT.Clone();
			oData.OTL.sType = ((IHHElement)fT).FormType.ToString();
			oData.OTL.fType = ((IHHElement)fT).FormType;
			switch (((IHHElement)fT).FormType) 
			{
				// For a box riser, FullFlowKb still leaves Afull, Pfull and Rfull set, even though
				// the lines after it zero Kb, VheadE and the culvert length.
				case DataType.FRMOTRSBX:
					oData.OTL.Kdefault = 0;
					OtlData_FullFlowKb(ref oData, ((IHHElement)fT).FormType);
					oData.OTL.VheadE = 0;
					oData.OTL.Kb = 0;
					oData.OTL.CulvertLength = 0;
					break;
				case DataType.FRMOTRSSP:
					// Area and weir length must be set first: Get_TZ reads them, and FullFlowKb
					// needs Lw for the box case.
					OtlData_Stand(ref oData);
					oData.OTL.Kdefault = 0;
					OtlData_FullFlowKb(ref oData, ((IHHElement)fT).FormType);
					oData.OTL.VheadE = 0;
					oData.OTL.Kb = 0;
					oData.OTL.CulvertLength = 0;
					break;
				case DataType.FRMOTORFGN:
					this.OtlData_InitKvalues(oData);
					this.OtlData_CalcDefaultK(oData);
					break;
				case DataType.FRMOTORFVC:
					// A vertical circular orifice is modelled as a circular culvert. OrfVC
					// supplies culvert-style defaults before the K values are set.
					this.OtlData_OrfVC(oData);
					this.OtlData_InitKvalues(oData);
					this.OtlData_CalcDefaultK(oData);
					string saveSType = oData.OTL.sType;
					// OtlData_Culvert selects geometry by sType, so it is switched to the circular
					// culvert name for this call and restored afterwards.
					oData.OTL.sType = "FRMOTCLVCR";
					// Orifice Control: use outlet OC for discharge coeff Co and default end loss ke = 0.1
					oData.OTL.Kr = 0.1;
					// OtlData_Culvert overwrites DatumElevation with dsIE. Saving and restoring it
					// keeps the orifice centre elevation set in OrfVC.
					double save_dseg = oData.OTL.DatumElevation;
					this.OtlData_Culvert(ref oData);
					oData.OTL.DatumElevation = save_dseg;
					oData.OTL.sType = saveSType;
					oData.OTL.Kr = oData.OTL.Ke;
					// Orifice flow at a head of half the diameter: Q = OC·A·√(2g·D/2), where
					// 64.348 = 2·32.174 ft/s². Example: OC 0.6 and D 1 ft give A 0.7854, √32.174 =
					// 5.672, and Q ≈ 2.673. This replaces the capacity OtlData_Culvert computed.
					oData.OTL.Capacity = oData.OTL.OC * oData.OTL.Area * Math.Sqrt(64.348 * (oData.OTL.Diam / 2));
					break;
				case DataType.FRMOTCLVCR:
				case DataType.FRMOTCLVBX:
				case DataType.FRMCULVERTCIR:
				case DataType.FRMCULVERTBOX:
				case DataType.FRMCULVERTARCH:
				case DataType.FRMCULVERTELLIPSE:
					OtlData_Culvert(ref oData);
					break;
			}
		}

		/// <summary>
		/// Reads data.
		/// </summary>
		/// <param name="oData">The outlet data.</param>
		public void OtlData_Stand(ref CalcDataType oData)
		{
			// Circular riser: area from diameter and the circumference as weir crest length.
			oData.OTL.Area = Math.PI * Math.Pow(oData.OTL.Diam, 2) / 4;
			oData.OTL.Lw = Math.PI * oData.OTL.Diam;
			// Computes the orifice/weir crossover head and places or checks the transition zone
			// against it.
			this.Get_TZ(oData.OTL.FormCurrent, ref oData.OTL.TransitionElevation, ref oData.OTL.TransitionHeight, ref oData.OTL.InvertElevation, ref oData.OTL.Hcross, ref oData.OTL.OC, ref oData.OTL.Area, ref oData.OTL.WC, ref oData.OTL.Lw);
		}

		/// <summary>
		/// Reads data.
		/// </summary>
		/// <param name="oData">The outlet data.</param>
		/// <param name="OtlType">The type of outlet.</param>
		public void OtlData_FullFlowKb(ref CalcDataType oData, DataType OtlType)
		{
			double Hfull = 0;
			double T1 = 0;
			double T2 = 0;
			double n = 0;

			// A box riser uses its opening area and weir length as full-flow area and perimeter. A
			// standpipe takes them from circular geometry at full depth, since depth equals the
			// diameter.
			if  (OtlType == DataType.FRMOTRSBX) 
			{
				oData.OTL.Afull = oData.OTL.Area;
				oData.OTL.Pfull = oData.OTL.Lw;
			} 
			else if (OtlType == DataType.FRMOTRSSP) 
			{
				n = oData.OTL.Diam;
				this.CHANgetGeometryCIR(n, oData.OTL.Diam, ref T1, ref T2, ref oData.OTL.Pfull, ref Hfull, ref oData.OTL.Afull, ref oData.OTL.Radius);
			}
			// Full-flow hydraulic radius. A zero perimeter gives a non-finite value here and in
			// Kb.
			oData.OTL.Rfull = oData.OTL.Afull / oData.OTL.Pfull;
			oData.OTL.Kb = this.CulvertBarrelCoeff(ref oData.OTL.Rfull, ref oData.OTL.nclvt);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Rfull"></param>
		/// <param name="nclvt"></param>
		/// <returns></returns>
		private double CulvertBarrelCoeff(ref double Rfull, ref double nclvt)
		{
			// 2g divided by the square of 1.485919, Manning's US-unit constant, which is about
			// 29.14. Kb is therefore friction loss per unit length in velocity heads:
			// 29.14·n²/R^(4/3).
			double constantForConveyance = 64.348 / Math.Pow(1.485919, 2);
			// The (double) cast keeps 4/3 from being integer division, which would give 1.
			// Example: n 0.013 and R 0.25 give 29.14·0.000169/0.1575 ≈ 0.0313.
			return constantForConveyance * Math.Pow(nclvt, 2) / Math.Pow(Rfull, 4 / (double)3);  //Eqn: 4.30 Wilson et al 1990
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="OutletStuff"></param>
		/// <param name="tze"></param>
		/// <param name="Tz"></param>
		/// <param name="ie"></param>
		/// <param name="Hcross"></param>
		/// <param name="OC"></param>
		/// <param name="Area"></param>
		/// <param name="WC"></param>
		/// <param name="L"></param>
		private void Get_TZ(IDataHeader OutletStuff, ref double tze, ref double Tz, ref double ie, ref double Hcross, ref double OC, ref double Area, ref double WC, ref double L)
		{
			int lflg = 0;
			IDataHeader CT2;

			// This equals OC·A·√(2g)/(WC·L), the head at which orifice flow OC·A·√(2gH) and weir
			// flow WC·L·H^1.5 are equal.
			Hcross = Math.Sqrt(Math.Pow(OC, 2) * Math.Pow(Area, 2) * 2 * 32.174 / (Math.Pow(WC, 2) * Math.Pow(L, 2)));  //Eqn: 4.812 Brater/King 1976
			lflg = 0;
			// A transition elevation near zero is treated as unset, and the zone is centred on the
			// crossover. Example: invert 100, Hcross 0.8 and Tz 0.4 give a zone from 100.6 to
			// 101.0.
			if (Math.Abs(tze) <= 0.001 && Tz > 0) 
			{
				tze = ie + Hcross - Tz / 2;
			}
			if (Tz > 0) 
			{
				// The zone cannot start below the invert.
				if (tze < ie) 
				{
					tze = ie;
				}
				// lflg 1 means the zone starts above the crossover head, and lflg 2 means it ends
				// below it. With Tz > 0 both cannot hold at once.
				if (tze > Hcross + ie) 
				{
					lflg = 1;
				}
				if (tze + Tz < Hcross + ie) 
				{
					lflg = 2;
				}
				if (Tz <= 0) 
				{
					tze = 0;
				}
				WarningMessageKeys warnKey = 0;
				switch (lflg) 
				{
					case 1:
						warnKey = WarningMessageKeys.WFRMOTCLVTWHdropBelowLip;
						break;
					case 2:
						warnKey = WarningMessageKeys.WFRMOTCLVTWHriseAboveTop;
						break;
				}
				if (lflg > 0) 
				{
					// The warning carries a copy of the outlet header with its form type changed
					// to FRMOTCLVTW.
					CT2 = ((ICloneable<IDataHeader>)OutletStuff).Clone();
					((DataHeader)CT2).SetFormType(DataType.FRMOTCLVTW);
					Engine.Current.AddWarningMessage(warnKey, ((ICloneable<IDataHeader>)CT2).Clone());
				}
			}
		}

		/// <summary>
		/// Reads data.
		/// </summary>
		/// <param name="oData">The outlet data.</param>
		private void OtlData_OrfVC(CalcDataType oData)
		{
			// Sets up the orifice as a short circular culvert: one barrel per hole, diameter used
			// for D, HT and W, and the invert as the downstream invert.
			oData.OTL.Area = Math.PI * Math.Pow(oData.OTL.Diam, 2) / 4;
			oData.OTL.orTop = oData.OTL.InvertElevation + oData.OTL.Diam;
			// The datum sits at the orifice centre, half a diameter above the invert.
			oData.OTL.DatumElevation = oData.OTL.InvertElevation + 0.5 * oData.OTL.Diam;
			oData.OTL.HWclvtEps = 0.001;
			oData.OTL.DefnXsecs = 3;
			oData.OTL.UsrDefSecs = 1;
			oData.OTL.nBarrels = oData.OTL.Holes;
			oData.OTL.D = oData.OTL.Diam;
			oData.OTL.HT = oData.OTL.Diam;
			oData.OTL.W = oData.OTL.Diam;
			oData.OTL.dsIE = oData.OTL.InvertElevation;
			// A plan length of 0.002 makes barrel friction negligible, so the orifice behaves
			// almost like an opening with no length.
			oData.OTL.Lplan = 0.002;
			oData.OTL.nclvt = 0.013;           //concrete pipe = 0.013
			oData.OTL.Ke = 0;
			oData.OTL.Ko = 0;
			oData.OTL.Kr = oData.OTL.Ke;
			oData.OTL.cInlet = -99;
			oData.OTL.ClvtForm = 2;
			oData.OTL.ClvtK = 0.534;
			oData.OTL.ClvtM = 0.555;
			oData.OTL.ClvtC = 0.0196;
			oData.OTL.ClvtY = 0.89;
			// T1T2def = 1 keeps T1 = 2.0 and T2 = 2.1 in GET_Transition_ElevFlow instead of
			// zeroing them. T1 < T2 also passes the check in OtlData_Culvert.
			oData.OTL.T1T2def = 1;
			oData.OTL.T1 = 2.0;
			oData.OTL.T2 = 2.1;
			oData.OTL.cf = -0.5;
			oData.OTL.CSlp = 0;
		}

		/// <summary>
		/// Initializes the k values.
		/// </summary>
		/// <param name="oData">The outlet data.</param>
		private void OtlData_InitKvalues(CalcDataType oData)
		{
			// Kdefault = 1 tells OtlData_CalcDefaultK to derive the velocity-head coefficients
			// from OC.
			oData.OTL.Kdefault = 1;
			oData.OTL.CulvertLength = 0;
			oData.OTL.nclvt = 0;
			oData.OTL.Kb = 0;
		}

		/// <summary>
		/// Calculates the default k values.
		/// </summary>
		/// <param name="oData">The outlet data.</param>
		private void OtlData_CalcDefaultK(CalcDataType oData)
		{
			if (oData.OTL.Kdefault == 1) 
			{
				double vheadc;
				// Velocity-head coefficient 1/OC², for example OC 0.6 gives 2.778. OC at or below
				// 0.001 gives 0 instead of a huge value.
				if (oData.OTL.OC <= 0.001) 
				{
					vheadc = 0;
				} 
				else 
				{
					vheadc = 1 / Math.Pow(oData.OTL.OC, 2);
				}
				oData.OTL.VheadE = vheadc;
				oData.OTL.VheadC = vheadc;
			}
		}

        //======================================================
		
        //  Culvert
        // ======================================================
        private void OtlData_Culvert(ref CalcDataType oData)
        {
            double conveyance = 0;
            double manningN = 0;
            double slope = 0;
            double flowArea = 0;
            double hydraulicRadius = 0;
            double height = 0;
            double width = 0;
            double depth = 0;
            double fullArea = 0;
            double bottomDistance = 0;
            double bottomRadius = 0;
            double cornerRadius = 0;
            double topRadius = 0;
            double topWidth = 0;
            double hydraulicDepth = 0;
            double fullFlowArea = 0;
            double partialDepth = 0;
            double wettedPerimeter = 0;
            double sectionArea = 0;
            double sectionRadius = 0;
            double critDepth = 0;
            string sType = null;

            // The trimmed, upper-cased form name selects the geometry. For an unmatched name,
            // flowArea and hydraulicRadius stay 0, so Manning capacity uses zeros.
            sType = oData.OTL.sType.Trim().ToUpperInvariant();
            switch (sType)
            {
                case "FRMCULVERTARCH":
                    // Arch	ARCHED type
                    oData.OTL.D = oData.OTL.HT;
                    height = oData.OTL.HT;
                    width = oData.OTL.W;
                    depth = height;
                    fullArea = oData.OTL.FullArea;
                    bottomDistance = oData.OTL.BottomDistance;
                    bottomRadius = oData.OTL.BottomRadius;
                    cornerRadius = oData.OTL.CornerRadius;
                    topRadius = oData.OTL.TopRadius;
                    //  for arched shape get area radius and perimeter of FULL FLOWING
                    this.CHANgetGeometryArch(depth, height, width, fullArea, bottomDistance, bottomRadius, cornerRadius, topRadius, ref oData.OTL.Afull, ref topWidth, ref oData.OTL.Pfull, ref hydraulicDepth);
                    flowArea = oData.OTL.Afull;
                    hydraulicRadius = oData.OTL.Afull / oData.OTL.Pfull;
                    manningN = oData.OTL.nclvt;
                    // Slope is fall over plan length and is used only for critical flow here. CSlp
                    // is derived again below.
                    slope = (oData.OTL.InvertElevation - oData.OTL.dsIE) / oData.OTL.Lplan;
                    this.CalcCritFlowArch(depth, width, height, manningN, slope, ref oData.OTL.CritArea, ref oData.OTL.CritVel, ref oData.OTL.CritQ, ref oData.OTL.CritD);
                    break;
                case "FRMCULVERTELLIPSE":
                    // Ellipse ELLIPTICAL type
                    oData.OTL.D = oData.OTL.HT;
                    height = oData.OTL.HT;
                    width = oData.OTL.W;
                    depth = height;
                    //  for Elliptical shape get area radius and perimeter
                    this.CHANgetGeometryEllipse(depth, height, width, ref oData.OTL.Afull, ref topWidth, ref oData.OTL.Pfull, ref hydraulicDepth);
                    flowArea = oData.OTL.Afull;
                    hydraulicRadius = oData.OTL.Afull / oData.OTL.Pfull;
                    manningN = oData.OTL.nclvt;
                    slope = (oData.OTL.InvertElevation - oData.OTL.dsIE) / oData.OTL.Lplan;
                    this.CalcCritFlowEllipse(depth, width, height, manningN, slope, ref oData.OTL.CritArea, ref oData.OTL.CritVel, ref oData.OTL.CritQ, ref oData.OTL.CritD);
                    break;
                case "FRMOTCLVCR":
                case "FRMCULVERTCIR":
                    depth = oData.OTL.D;
                    // Full-pipe geometry at depth D gives Afull, Pfull and Radius.
                    this.CHANgetGeometryCIR(depth, oData.OTL.D, ref fullFlowArea, ref topWidth, ref oData.OTL.Pfull, ref hydraulicDepth, ref oData.OTL.Afull, ref oData.OTL.Radius);
                    // 0.9382·D is close to the depth of maximum discharge in a circular pipe.
                    // Capacity uses the area and hydraulic radius at that depth.
                    partialDepth = 0.9382 * oData.OTL.D;
                    this.CHANgetGeometryCIR(partialDepth, oData.OTL.D, ref flowArea, ref topWidth, ref wettedPerimeter, ref hydraulicDepth, ref sectionArea, ref sectionRadius);
                    hydraulicRadius = flowArea / wettedPerimeter;
                    //  computing crit flow.
                    critDepth = 0.9995 * oData.OTL.D;
                    this.CalcCritFlowCir(ref critDepth, ref oData.OTL.CritArea, ref oData.OTL.CritVel, ref oData.OTL.CritQ, ref oData.OTL.CritD, ref oData.OTL.D);
                    break;
                case "FRMOTCLVBX":
                case "FRMCULVERTBOX":
                    oData.OTL.D = oData.OTL.HT;
                    // A trapezoid with zero side slopes is a rectangle of width W. The hydraulic
                    // radius is taken from this open-section perimeter before Pfull is replaced.
                    this.CHANgetGeometryTRAPZ(oData.OTL.D, 0, 0, oData.OTL.W, ref oData.OTL.Afull, ref topWidth, ref oData.OTL.Pfull, ref hydraulicDepth);
                    flowArea = oData.OTL.Afull;
                    hydraulicRadius = oData.OTL.Afull / oData.OTL.Pfull;
                    // actual perimeter is hP, not Be.
                    oData.OTL.Pfull = 2 * (oData.OTL.D + oData.OTL.W);
                    //  This statement is performed only for RECTANGULAR channel.
                    oData.OTL.CritQ = Math.Sqrt(Math.Pow(oData.OTL.W, 2) * Math.Pow(oData.OTL.D, 3) * 32.174);
                    break;
            }

            // for box, arch, ellipse, and circular..
            if (oData.OTL.Lplan <= 0)
            {
                oData.OTL.CSlp = 0;
                oData.OTL.CulvertLength = 0;
            }
            else
            {
                // Length along the slope, with slope as fall over plan length. Example: Lplan 100
                // and fall 2 give length ≈ 100.02 and CSlp 0.02.
                oData.OTL.CulvertLength = Math.Sqrt(Math.Pow(oData.OTL.Lplan, 2) + Math.Pow(oData.OTL.InvertElevation - oData.OTL.dsIE, 2));
                oData.OTL.CSlp = (oData.OTL.InvertElevation - oData.OTL.dsIE) / oData.OTL.Lplan;
            }

            oData.OTL.Rfull = oData.OTL.Afull / oData.OTL.Pfull;

            oData.OTL.Kb = this.CulvertBarrelCoeff(ref oData.OTL.Rfull, ref oData.OTL.nclvt);

            // Manning capacity is computed only for a positive n and a non-adverse slope.
            // Otherwise capacity is 0.
            if (oData.OTL.nclvt > 0 && oData.OTL.CSlp >= 0)
            {
                conveyance = this.CalcConveyance(oData.OTL.nclvt, flowArea, hydraulicRadius);
                oData.OTL.Capacity = this.CalcFlowFromK(ref conveyance, ref oData.OTL.CSlp);
            }
            else
            {
                oData.OTL.Capacity = 0;
            }
            // Transitions are computed on a copy, which is then copied back into oData.OTL.
            CalcOutletType Q = CalcOutletType.New();
            Q = oData.OTL.Clone();

            this.GET_Transition_ElevFlow(ref sType, ref Q);

            oData.OTL = Q.Clone();

            // T1 must be below T2. Otherwise a fatal message is added and DataOK = -1, which keeps
            // Calculate from printing.
            if (oData.OTL.T1 >= oData.OTL.T2)
            {
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.FFRMOTCLVTWHelevations, Engine.Current.CurrentHeader.Clone());
                Engine.Current.DataOK = -1;
            }

            // Defaults apply when the headwater tolerance is not positive or fewer than two
            // cross-sections are given.
            if (oData.OTL.HWclvtEps <= 0)
                oData.OTL.HWclvtEps = 0.001;
            if (oData.OTL.DefnXsecs < 2)
                oData.OTL.DefnXsecs = 11;
            // The datum moves to the downstream invert. The vertical-orifice branch restores its
            // own datum afterwards.
            oData.OTL.DatumElevation = oData.OTL.dsIE;
            oData.OTL.Holes = oData.OTL.nBarrels;
            // A rounding coefficient that is effectively zero falls back to Ke, and a warning
            // records the value used.
            if (oData.OTL.Kr <= 0.001)
            {
                oData.OTL.Kr = oData.OTL.Ke;
                Engine.Current.AddWarningMessage(WarningMessageKeys.WFRMOTRatingtableRke, oData.OTL.Ke, oData.OTL.FormOutlet.Clone());
            }
        }


		/// <summary>
		/// 
		/// </summary>
		/// <param name="IDsx"></param>
		/// <param name="Qp"></param>
		private void GET_Transition_ElevFlow(ref string IDsx, ref CalcOutletType Qp)
		{
			double Elup = 0;
			double HWup = 0;
			int QFLGup = 0;
			bool TWup;
			double TWdn;
			int INup;
			double HWdn;
			int INdn = 0;
			double QB = 0;
			int UNDfac = -99;
			// The tailwater, its constant flag and the inlet setting are saved. They are then
			// forced to fixed values so both transition points are computed under the same
			// conditions, and restored at the end.
			TWup = Qp.TailwaterIsConstant;
			TWdn = Qp.TW;
			INup = Qp.cInlet;
			Qp.TW = -888888;
			Qp.TailwaterIsConstant = true;
			Qp.cInlet = -1;
			// Unless T1T2def is 1, both transition points are derived instead of taken from input.
			if (Qp.T1T2def != 1) 
			{
				Qp.T1 = 0;
				Qp.T2 = 0;
			}
			if (Qp.T1 <= 0) 
			{
				// With no T1, a trial flow Qad·Afull·√D is used and the inlet headwater ratio
				// becomes T1. Example: D 2 and Afull 3.1416 give 3.5·3.1416·1.414 ≈ 15.55. The T2
				// branch uses 4 instead, giving ≈ 17.77.
				Qp.Qad = 3.5; //Qbase is max flow critical depth
				HWdn = Qp.Qad * Qp.Afull * Math.Pow(Qp.D, 0.5);
				Qp.Qg = HWdn;
				Qp.Qt1 = 100000000; // so the sequence will assign q
				this.COMP_HWDinlet(ref IDsx, ref Qp, ref QB, ref INdn);
				Qp.T1 = Qp.HWD;   // in fortran its HWD2 but this is o.k.
				// T1 is a ratio of D, so the transition height is T1·D.
				Qp.Et1 = Qp.T1 * Qp.D;
				Qp.Qt1 = HWdn;
			} 
			else 
			{
				// With T1 given, the headwater is set at T1·D above the invert, and culvert
				// control returns the flow at that depth as Qt1. The T2 branch mirrors this.
				Qp.Et1 = Qp.T1 * Qp.D;
				Qp.Qt1 = 100000000; // so the sequence will assign q
				Qp.Elev = Qp.Et1 + Qp.InvertElevation;
				Qp.HW = this.Round(Qp.Elev - Qp.InvertElevation);
				Qp.Qflg = 0;
				this.CULVERTCONTROL(IDsx, ref Qp, -1, 0, ref HWup, ref Elup, ref QFLGup, ref UNDfac);
				Qp.Qt1 = Qp.Q;
			}
			if (Qp.T2 <= 0) 
			{
				Qp.Qad = 4;  //Qbase is max flow critical depth
				HWdn = Qp.Qad * Qp.Afull * Math.Pow(Qp.D, 0.5);
				Qp.Qg = HWdn;
				Qp.Qt2 = -100000000; // so the sequence will assign q
				this.COMP_HWDinlet(ref IDsx, ref Qp, ref QB, ref INdn);
				Qp.T2 = Qp.HWD;   // in fortran its HWD2 but this is o.k.
				Qp.Et2 = Qp.T2 * Qp.D;
				Qp.Qt2 = HWdn;
			} 
			else 
			{
				Qp.Et2 = Qp.T2 * Qp.D;
				Qp.Qt2 = -100000000; // so the sequence will assign q
				Qp.Elev = Qp.Et2 + Qp.InvertElevation;
				Qp.HW = this.Round(Qp.Elev - Qp.InvertElevation);
				Qp.Qflg = 0;
				this.CULVERTCONTROL(IDsx, ref Qp, -1, 0, ref HWup, ref Elup, ref QFLGup, ref UNDfac);
				Qp.Qt2 = Qp.Q;
			}
			// Restores the values saved at entry so the outlet keeps its real tailwater and inlet
			// settings.
			Qp.TailwaterIsConstant = TWup;
			Qp.TW = TWdn;
			Qp.cInlet = INup;
		}
	}
}
