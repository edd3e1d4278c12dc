using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Support
{
	/// <summary>
	/// Orders outlets from the highest InvertElevation down, so the first outlet in a sorted list
	/// is the one that starts passing flow last as the water rises. Because CalcOutletType is a
	/// struct, neither argument can be null.
	/// </summary>
	public class CalcOutletTypeSorter : IComparer<CalcOutletType>
	{
		#region IComparer<CalcOutletType> Members

		public int Compare(CalcOutletType x, CalcOutletType y)
		{
			// The arguments are swapped to give descending order. For inverts of 101.5 and 100.0,
			// Compare returns -1, so the 101.5 outlet sorts first. double.CompareTo treats NaN as
			// smaller than every number, so an outlet with a NaN invert sorts last.
			return y.InvertElevation.CompareTo(x.InvertElevation);
		}

		#endregion
	}

	/// <summary>
	/// This is a mutable struct. Assigning it or passing it by value copies the numeric fields, but
	/// the copy shares the same mSpotElev array and IDataHeader objects as the original. Use Clone
	/// when the copy needs its own rating tables.
	/// </summary>
	public struct CalcOutletType : ICloneable<CalcOutletType>
	{
		public double Afull;
		public double ANGD;
		public double Area;
		public double bHi;
		public double bLow;
		public double bMiddle;
		public double BotElev;
		public double BotLength;
		public double BotWidth;
		public double Capacity;
		public double cf;
		public string ChkTW;
		public int cInlet;
		public double ClvtC;
		public double ClvtCud;
		public double ClvtK;
		public double ClvtKud;
		public double ClvtM;
		public double ClvtMud;
		public int ClvtType;
		public double ClvtY;
		public double ClvtYud;
		public int contribute;
		public double CrD1;
		public double CritD;
		public RectangularWeirType RectWeirType;
		public double CSlp;
		public int CulvertQ;
		public double Cxy;
		public double D;
		public double DatumElevation;
		public double Dg;
		public double Diam;
		public int done;
		public double DrownZone;
		public string dsID;
		public double dsIE;
		public int dsNmbr;
		public string dsType;
		public int E;
		public double E1;
		public double E2;
		public int E2total;
		public double Eincr;
		public int Elast;
		public double Elev;
		public double Emax;
		public double Emin;
		public double EpsQchan;
		public double Et1;
		public double Et2;
		public int ExtraMSG;
		public OutletDirectionType FlowDir;
		public IDataHeader FormChan;
		public IDataHeader FormWeirCtbl;
		public IDataHeader FormWeirStbl;
		public double Hc;
		public double Hcross;
		public double Holes;
		public double HT;
		public double Head;
		public double HW;
		public double HWD;
		public double HWelev;
		public int HWepsiter;
		public double HWepsMax;
		public double HWepsMin;
		public int HWerr;
		public double HWminEps;
		public double HWminQ;
		public double HWminVal;
		public string ID;
		public string IDOut;
		public string IDTW;
		public int IDTWn;
		public int IDwsn;
		public double InvertElevation;
		public int InletOff; //<--  0=on, -1=off - used in ICM Modules
		public double Ke;
		public double Kr;
		public double Ko;
		public double Lbarrel;
		public double CulvertLength;
		public double Lplan;
		public double Lw;
		public double mcElev;
		/// <summary>
		/// Kept private behind the Mesg property.
		/// </summary>
		string m_mesg; // don't want this dumped each time the structure is altered
		public double[] mSpotElev;

		public double mTblIncr;
		public double mTblMax;
		public double mTblMin;
		public double mVchnl;
		public double mXdistance;
		public double mYelev;
		public double nBarrels;
		public double nclvt;
		public int nCurves;
		public int NoConverge;
		public int nTWcurves;
		public int NX;
		public double OC;
		public int Off;
		public double OffsetLeft, OffsetTop;
		public int On_Renamed;
		public OrificeOrientationType OrificeOrientation;
		public double orTop;
		public double OutletIE;
		public int Kdefault;
		public double Pfull;
		public double PondIE;
		public double Q;
		public double Q1;
		public double Q2;
		public double Qad;
		public double qEpsMax;
		public double qEpsMin;
		public int Qflg;
		public double Qg;
		public double QgOk;
		public double Qmisc;
		public double Qprev;
		public int Qreverse;
		public double Qt1;
		public double Qt2;
		public double Radius;
		public double Rfull;
		public int S;
		public double strHWelev;
		public double strHWelevMin;
		public double strHWelevPrev;
		public double strHWelevMaxRec; //recorded in HydSpreadSubmerged Functions
		public double strHWelevMinRec; //recorded in HydSpreadSubmerged Functions

		public string sType;
		public DataType fType;
		public double T1;
		public double T2;
		public int T1T2def;
		public int Tapered;
		public double TW;
		public int TWbackwater;
		public bool TailwaterIsConstant;
		public double TWeps;
		public double TWepsincr;
		public int TWepsiter;
		public double TWepsMax;
		public double TWepsMin;
		public int TWerr;
		public int TWi;
		public double TWprev;
		public double TransitionHeight;
		public double TransitionElevation;
		public int TZE0; // 0=inside, 1=above or equal to, -1 below
		public bool WeirControlsAtFirstTransition;
		public double VC;
		public double VheadC;
		public double VheadE;
		public double W;
		public double WC;
		public double WCi;
		public bool WeirTableC;
		public bool WeirTableS;
		public double Wki;
		public double Ymin;
		public int Yminx;
		public int UsrDefSecs;  // flag for list of XSecs was useri-defined:  1=yes, 0=no	#
		public int DefnXsecs; // flag for list of XSecs was defined:  1=yes, 0=no		#
		public double HWclvtEps;	//relative error between latest Hk (weir crest) and previous estimate of Hk
		public int ClvtForm;	// Culvert referenced header pointer */
		public int ClvtFormUD; // Underdrain referenced header pointer
		public IDataHeader FormEQTW; // TW referenced header pointer
		public int TWoutfallType; // type flag to control solution for computed outfall TW*/
		public double TwTblIncr; // tailwater buffer control
		public double TwTblMax; // "
		public double TwTblMin; // "
		public IDataHeader FormCurrent; // TW referenced header pointer for current in channels/ipes, see tblforms.cpp ~ line 8955
		public double CritVel; // Velocity for Critical Channel Depth
		public double CritArea; // Area for Critical Channel Depth
		public double CritQ; // Q for critical channel depth
		public IDataHeader FormOutlet; // put here because we need to be able to connecto to a rating curve "OUTLET" 
		public int OutletCurveType; // TW Outlet Curve type, 0 = TW, 1=? 2=?
		public IDataHeader FormEQTWseries;
		public double Kb; // inside riser orifice loss coefficient
		public double RiserEntraceVelocityLossCoefficient; // riser entraceVelocityLossCoefficient, default = 0.95
		public bool RiserUseSubmergedWeirEquation; // riser use submerged weir equation, default  = false
		public bool RiserUseOrificeDepthToCrest; // riser use depth to crest in orifice calc,

		public double RiserEntranceHeadLoss; // riserEntraceHeadLoss, calced in HydSpreadSub function
		public double RiserEntranceVelocity; // riserEntraceVelocity, calced in HydSpreadSub function
		public double ConnectedRiserArea; // hold array of area for calculating weir and orifice properties
		public int ConnectedRiserID; // ID link of riserElement, prep for having multiple weirs
		public double ConnectedRiserCrest; // hold riser crest elevation
		public double KeepedElevation;

		// This variable is used when we have a fixed weir, a rectangular weir with the "lock invert"
		// weir type selected, and are using the weir table correction method. In this instance, the invert
		// elevation will no longer be the defined invert elevation.  Instead it will be the elevation
		// at the end of the fixed weir segment.

		public double ReverseFlowHigh;
		public double ReverseFlowLow;

		// Constant elevation, connected to element crest, REC, RSL, RZE, for constant calculation in final results
		public double ConstantElevation;

		public bool IsPrecedenceDownStream;
		public bool IsPrecedenceUpStream;
		public bool IsPipeArch;
		public double FullArea;
		public double BottomDistance;
		public double BottomRadius;
		public double CornerRadius;
		public double TopRadius;

		/// <summary>
		/// Use this instead of default(CalcOutletType) or new CalcOutletType(). Those leave every
		/// string and array field null, and code that reads ID or mSpotElev would then throw.
		/// </summary>
		public static CalcOutletType New()
		{
			// Starts from all zeros, false values, nulls and enum value 0. Initialize then fills
			// in only the reference fields it knows about.
			CalcOutletType x = default(CalcOutletType);
			x.Initialize();
			return x;
		}

		/// <summary>
		/// Initialize this structure.  This is not done automatically by the compiler!!
		/// </summary>
		public void Initialize()
		{
			// A new array has 12 elements, all zero. An array that already exists is kept whatever
			// its length, so code that indexes mSpotElev cannot assume 12 elements unless this
			// method created the array.
			if (mSpotElev == null)
			{
				mSpotElev = new double[12];
			}
			// Null and empty are both turned into string.Empty. After this, string members such as
			// Length or Equals can be called on the field without a null check.
			if (string.IsNullOrEmpty(ChkTW))
			{
				ChkTW = string.Empty;
			}

			if (string.IsNullOrEmpty(dsID))
			{
				dsID = string.Empty;
			}

			if (string.IsNullOrEmpty(dsType))
			{
				dsType = string.Empty;
			}

			if (string.IsNullOrEmpty(ID))
			{
				ID = string.Empty;
			}

			if (string.IsNullOrEmpty(IDOut))
			{
				IDOut = string.Empty;
			}

			if (string.IsNullOrEmpty(IDTW))
			{
				IDTW = string.Empty;
			}

			// This goes through the property rather than m_mesg, so any logic later added to the
			// Mesg setter also runs here.
			if (string.IsNullOrEmpty(Mesg))
			{
				Mesg = string.Empty;
			}

			if (string.IsNullOrEmpty(sType))
			{
				sType = string.Empty;
			}
		}

		/// <summary>
		/// Builds a deep copy of this structure and its contents.
		/// </summary>
		/// <returns></returns>
		public CalcOutletType Clone()
		{
			// New already runs Initialize, so this copy starts with a fresh 12-element mSpotElev
			// and empty strings. Each of these is then overwritten by the assignments below.
			CalcOutletType outlet = CalcOutletType.New();

			// Initialize to make sure all null values are set to stable values
			outlet.Initialize();

			// Every field is copied explicitly, one by one. A field added to the struct will not
			// appear in clones unless a matching line is added here.
			outlet.Afull = Afull;
			outlet.ANGD = ANGD;
			outlet.Area = Area;
			outlet.bHi = bHi;
			outlet.bLow = bLow;
			outlet.bMiddle = bMiddle;
			outlet.BotElev = BotElev;
			outlet.BotLength = BotLength;
			outlet.BotWidth = BotWidth;
			outlet.Capacity = Capacity;

			outlet.cf = cf;
			outlet.ChkTW = ChkTW;
			outlet.cInlet = cInlet;
			outlet.ClvtC = ClvtC;
			outlet.ClvtCud = ClvtCud;
			outlet.ClvtForm = ClvtForm;
			outlet.ClvtFormUD = ClvtFormUD;
			outlet.ClvtK = ClvtK;
			outlet.ClvtKud = ClvtKud;
			outlet.ClvtM = ClvtM;
			outlet.ClvtMud = ClvtMud;
			outlet.ClvtType = ClvtType;
			outlet.ClvtY = ClvtY;
			outlet.ClvtYud = ClvtYud;
			outlet.ConnectedRiserArea = ConnectedRiserArea;
			outlet.ConnectedRiserCrest = ConnectedRiserCrest;
			outlet.ConnectedRiserID = ConnectedRiserID;
			outlet.ConstantElevation = ConstantElevation;
			outlet.contribute = contribute;
			outlet.CrD1 = CrD1;
			outlet.CritArea = CritArea;
			outlet.CritD = CritD;
			outlet.CritQ = CritQ;
			outlet.CritVel = CritVel;
			outlet.RectWeirType = RectWeirType;
			outlet.CSlp = CSlp;
			outlet.CulvertQ = CulvertQ;
			outlet.Cxy = Cxy;
			outlet.D = D;
			outlet.DatumElevation = DatumElevation;
			outlet.DefnXsecs = DefnXsecs;
			outlet.Dg = Dg;
			outlet.Diam = Diam;
			outlet.done = done;
			outlet.DrownZone = DrownZone;
			outlet.dsID = dsID;
			outlet.dsIE = dsIE;
			outlet.dsNmbr = dsNmbr;
			outlet.dsType = dsType;
			outlet.E = E;
			outlet.E1 = E1;
			outlet.E2 = E2;
			outlet.E2total = E2total;
			outlet.Eincr = Eincr;
			outlet.Elast = Elast;
			outlet.Elev = Elev;
			outlet.Emax = Emax;
			outlet.Emin = Emin;
			outlet.EpsQchan = EpsQchan;
			outlet.Et1 = Et1;
			outlet.Et2 = Et2;
			outlet.ExtraMSG = ExtraMSG;
			outlet.FlowDir = FlowDir;
			// Each rating table header gets its own copy through header.Clone(), so changing a
			// clone's tables does not change this outlet's tables. A null header stays null in the
			// clone.
			outlet.FormChan = Clone(FormChan);
			outlet.FormCurrent = Clone(FormCurrent);
			outlet.FormEQTW = Clone(FormEQTW);
			outlet.FormEQTWseries = Clone(FormEQTWseries);
			outlet.FormOutlet = Clone(FormOutlet);
			outlet.FormWeirCtbl = Clone(FormWeirCtbl);
			outlet.FormWeirStbl = Clone(FormWeirStbl);
			outlet.fType = fType;
			outlet.Hc = Hc;
			outlet.Hcross = Hcross;
			outlet.Holes = Holes;
			outlet.HT = HT;
			outlet.Head = Head;
			outlet.HW = HW;
			outlet.HWclvtEps = HWclvtEps;
			outlet.HWD = HWD;
			outlet.HWelev = HWelev;
			outlet.HWepsiter = HWepsiter;
			outlet.HWepsMax = HWepsMax;
			outlet.HWepsMin = HWepsMin;
			outlet.HWerr = HWerr;
			outlet.HWminEps = HWminEps;
			outlet.HWminQ = HWminQ;
			outlet.HWminVal = HWminVal;
			outlet.ID = ID;
			outlet.IDOut = IDOut;
			outlet.IDTW = IDTW;
			outlet.IDTWn = IDTWn;
			outlet.IDwsn = IDwsn;
			outlet.InvertElevation = InvertElevation;
			outlet.InletOff = InletOff;
			outlet.IsPrecedenceDownStream = IsPrecedenceDownStream;
			outlet.IsPrecedenceUpStream = IsPrecedenceUpStream;
			outlet.Kb = Kb;
			outlet.Kdefault = Kdefault;
			outlet.Ke = Ke;
			outlet.KeepedElevation = KeepedElevation;
			outlet.Ko = Ko;
			outlet.Kr = Kr;
			outlet.Lbarrel = Lbarrel;
			outlet.CulvertLength = CulvertLength;
			outlet.Lplan = Lplan;
			outlet.Lw = Lw;
			outlet.mcElev = mcElev;
			// Strings are immutable, so sharing the reference with the original is enough.
			outlet.Mesg = Mesg;
			// The elevation array is copied, so the clone and this outlet each hold their own
			// elements and a change made through one is not visible through the other.
			outlet.mSpotElev = mSpotElev == null ? null : (double[])mSpotElev.Clone();
			outlet.mTblIncr = mTblIncr;
			outlet.mTblMax = mTblMax;
			outlet.mTblMin = mTblMin;
			outlet.mVchnl = mVchnl;
			outlet.mXdistance = mXdistance;
			outlet.mYelev = mYelev;
			outlet.nBarrels = nBarrels;
			outlet.nclvt = nclvt;
			outlet.nCurves = nCurves;
			outlet.NoConverge = NoConverge;
			outlet.nTWcurves = nTWcurves;
			outlet.NX = NX;
			outlet.OC = OC;
			outlet.Off = Off;
			outlet.OffsetLeft = OffsetLeft;
			outlet.OffsetTop = OffsetTop;
			outlet.On_Renamed = On_Renamed;
			outlet.OrificeOrientation = OrificeOrientation;
			outlet.orTop = orTop;
			outlet.OutletCurveType = OutletCurveType;
			outlet.OutletIE = OutletIE;
			outlet.Pfull = Pfull;
			outlet.PondIE = PondIE;
			outlet.Q = Q;
			outlet.Q1 = Q1;
			outlet.Q2 = Q2;
			outlet.Qad = Qad;
			outlet.qEpsMax = qEpsMax;
			outlet.qEpsMin = qEpsMin;
			outlet.Qflg = Qflg;
			outlet.Qg = Qg;
			outlet.QgOk = QgOk;
			outlet.Qmisc = Qmisc;
			outlet.Qprev = Qprev;
			outlet.Qreverse = Qreverse;
			outlet.Qt1 = Qt1;
			outlet.Qt2 = Qt2;
			outlet.Radius = Radius;
			outlet.ReverseFlowHigh = ReverseFlowHigh;
			outlet.ReverseFlowLow = ReverseFlowLow;
			outlet.Rfull = Rfull;
			outlet.RiserEntraceVelocityLossCoefficient = RiserEntraceVelocityLossCoefficient;
			outlet.RiserEntranceHeadLoss = RiserEntranceHeadLoss;
			outlet.RiserEntranceVelocity = RiserEntranceVelocity;
			outlet.RiserUseOrificeDepthToCrest = RiserUseOrificeDepthToCrest;
			outlet.RiserUseSubmergedWeirEquation = RiserUseSubmergedWeirEquation;
			outlet.S = S;
			outlet.strHWelev = strHWelev;
			outlet.strHWelevMaxRec = strHWelevMaxRec;
			outlet.strHWelevMin = strHWelevMin;
			outlet.strHWelevMinRec = strHWelevMinRec;
			outlet.strHWelevPrev = strHWelevPrev;
			outlet.sType = sType;
			outlet.T1 = T1;
			outlet.T1T2def = T1T2def;
			outlet.T2 = T2;
			outlet.Tapered = Tapered;
			outlet.TW = TW;
			outlet.TWbackwater = TWbackwater;
			outlet.TailwaterIsConstant = TailwaterIsConstant;
			outlet.TWeps = TWeps;
			outlet.TWepsincr = TWepsincr;
			outlet.TWepsiter = TWepsiter;
			outlet.TWepsMax = TWepsMax;
			outlet.TWepsMin = TWepsMin;
			outlet.TWerr = TWerr;
			outlet.TWi = TWi;
			outlet.TWoutfallType = TWoutfallType;
			outlet.TWprev = TWprev;
			outlet.TwTblIncr = TwTblIncr;
			outlet.TwTblMax = TwTblMax;
			outlet.TwTblMin = TwTblMin;
			outlet.TransitionHeight = TransitionHeight;
			outlet.TransitionElevation = TransitionElevation;
			outlet.TZE0 = TZE0;
			outlet.WeirControlsAtFirstTransition = WeirControlsAtFirstTransition;
			outlet.UsrDefSecs = UsrDefSecs;
			outlet.VC = VC;
			outlet.VheadC = VheadC;
			outlet.VheadE = VheadE;
			outlet.W = W;
			outlet.WC = WC;
			outlet.WCi = WCi;
			outlet.WeirTableC = WeirTableC;
			outlet.WeirTableS = WeirTableS;
			outlet.Wki = Wki;
			outlet.Ymin = Ymin;
			outlet.Yminx = Yminx;
			outlet.IsPipeArch = IsPipeArch;
			outlet.FullArea = FullArea;
			outlet.BottomDistance = BottomDistance;
			outlet.BottomRadius = BottomRadius;
			outlet.CornerRadius = CornerRadius;
			outlet.TopRadius = TopRadius;
			return outlet;
		}

		/// <summary>
		/// Allows for rating tables that were never assigned. Without the null check, calling Clone
		/// on a null header would throw.
		/// </summary>
		private IDataHeader Clone(IDataHeader header)
		{
			if (header == null)
			{
				return null;
			}

			return header.Clone();
		}

		// don't want this dumped each time the structure is altered
		public string Mesg
		{
			get
			{
				return m_mesg;
            }
            set
            {
                m_mesg = value;
            }
        }

		/// <summary>
		/// Only the exact flag value -1 counts as reverse flow. A Qreverse of 0, 1 or any other
		/// value reports false.
		/// </summary>
		public bool HasReverseFlow
		{
			get { return Qreverse == -1; }
		}
    }
}
