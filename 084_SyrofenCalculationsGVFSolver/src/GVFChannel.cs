/*
 * Holds the data that the GVFSolver calculations work on: gutter cross-section geometry, inlet
 * flows, capacities and links, and catchment runoff inputs. Almost all of it is plain get/set
 * pairs with no validation. A GVFInlet refers to an intercept gutter and a downstream gutter, and
 * calculations reach gutter geometry through the inlet. CapacityAtDesignSpreadFunction is the one
 * class with behaviour: for each trial flow a root finder passes in, it writes the flow into an
 * inlet, runs the inherited bypass calculation and scores the resulting spread against a design
 * spread. Copy and Clone make shallow copies, so arrays, lists, sections and gutters stay shared
 * with the original.
 */
using System;
using System.Collections;

namespace Syrofen.Calculations.GVFSolver
{
	#region GVFChannel CLASS
	//------------------------------------------------------------------
	//							GVFChannel CLASS						|
	//------------------------------------------------------------------
	public class GVFGutter
	{
		// --- Private variables
		private string						m_Label							;
		private int							m_HmiID							;
		/// <summary>
		/// Start and stop node IDs are stored as given; nothing in this class checks that they name
		/// existing nodes or that they differ.
		/// </summary>
		private int							m_StartNodeID					;
		private int							m_StopNodeID					;
		//----Private variables for gutter cross section------
		private double						m_GutterLongSlope				;
		private double						m_GutterManning					;
		/// <summary>
		/// Computed depth and spread hold whatever a caller last assigned and are zero on a new
		/// instance; no member of this class calculates them.
		/// </summary>
		private double						m_DepthComputed					;
		private double						m_SpreadComputed				;
		private double						m_CurbCrossSlope				;
		private double						m_LeftSideSlope					;
		private double						m_RightSideSlope				;
		/// <summary>
		/// For every shape except the parabolic gutter, Rise returns this value.
		/// </summary>
		private double						m_MaxConstructedGutterDepth		;
		/// <summary>
		/// Defaults to false on a new gutter, and Copy carries the current value across.
		/// </summary>
		private bool						m_UseUpInletGutterData			;

		//-------

		private GutterShapeTypeEnum		m_GutterShapeType			;
		/// <summary>
		/// Null on a new gutter; after Copy the original and the copy refer to the same section
		/// object.
		/// </summary>
		private Syrofen.Hydraulics.UniformFlowSections.UniformFlowSectionBase		m_ConduitSection			;

		// Trapezoid data  --
		private bool				m_IsGutterDepressed				;
		private double				m_RoadCrossSlope				;
		private double				m_GutterCrossSlope				;
		private double				m_GutterWidth					;
		private double				m_GutterDepressionCalculated	;


		// Parabolic
		private double				m_ParabolicHeight				;
		private double				m_ParabolicWidth				;

		// Irregular
		private double[]			m_IrregularStations				;
		private double[]			m_IrregularDepths				;

		// User defined
		private double				m_DitchBottomWidth				;
		/// <summary>
		/// GutterSpread and GutterDepth are zeroed by CapacityAtDesignSpreadFunction before each
		/// trial, and GutterSpread is read back afterwards as the trial's result.
		/// </summary>
		private double				m_GutterSpread					;
		private double				m_GutterDepth					;


		/// <summary>
		/// Leaves every field at its default: numbers zero, flags false, and label, section and
		/// irregular arrays null.
		/// </summary>
		public GVFGutter()
		{
		}
		public GVFGutter Copy()
		{
			// MemberwiseClone copies numbers and flags by value but copies references for
			// ConduitSection and both irregular arrays. Editing an element of the copy's
			// IrregularDepths therefore also changes the original; assign new arrays to separate
			// them.
			return (GVFGutter)MemberwiseClone();
		}

		#region ------- Propeties Definition -------------
		//-----  Start: Public Properties  -----
		public string Label
		{
			get {return m_Label;}
			set {m_Label = value;}
		}

		public int HmiID
		{
			get {return m_HmiID;}
			set {m_HmiID = value;}
		}

		public int StartNodeID
		{
			get {return m_StartNodeID;}
			set {m_StartNodeID = value;}
		}

		public int StopNodeID
		{
			get {return m_StopNodeID;}
			set {m_StopNodeID = value;}
		}

		//-------
		public GutterShapeTypeEnum GutterShapeType
		{
			get {return m_GutterShapeType;}
			set {m_GutterShapeType = value;}
		}

		public Syrofen.Hydraulics.UniformFlowSections.UniformFlowSectionBase ConduitSection
		{
			get {return m_ConduitSection;}
			set {m_ConduitSection = value;}
		}
		//----------------

		public double Depth_Computed
		{
			get {return m_DepthComputed;}
			set {m_DepthComputed = value;}
		}

		public double Spread_Computed
		{
			get {return m_SpreadComputed;}
			set {m_SpreadComputed = value;}
		}

		//-------
		public double Rise
		{
			get
			{
				// The choice depends only on the shape type. For example, with ParabolicHeight 0.5
				// and MaxConstructedGutterDepth 0.3, a parabolic gutter reports 0.5 and any other
				// shape reports 0.3, even if a parabolic height has been set.
				if (GutterShapeType == GutterShapeTypeEnum.ParabolicGutter)
					return (ParabolicHeight);
				else
					return (MaxConstructedGutterDepth);
			}
		}

		public double ParabolicHeight
		{
			get {return m_ParabolicHeight;}
			set {m_ParabolicHeight = value;}
		}

		public double ParabolicWidth
		{
			get {return m_ParabolicWidth;}
			set {m_ParabolicWidth = value;}
		}

		public bool IsGutterDepressed
		{
			get {return m_IsGutterDepressed;}
			set {m_IsGutterDepressed = value;}
		}
		public double GutterLongSlope
		{
			get {return m_GutterLongSlope;}
			set {m_GutterLongSlope = value;}
		}

		public double RoadCrossSlope
		{
			get {return m_RoadCrossSlope;}
			set {m_RoadCrossSlope = value;}
		}

		public double GutterManning
		{
			get {return m_GutterManning;}
			set {m_GutterManning = value;}
		}

		public double GutterCrossSlope
		{
			get {return m_GutterCrossSlope;}
			set {m_GutterCrossSlope = value;}
		}

		public double GutterWidth
		{
			get {return m_GutterWidth;}
			set {m_GutterWidth = value;}
		}

		/// <summary>
		/// Zeroed by FGivenX before each trial and read back after the bypass calculation, so it
		/// holds the most recent trial's spread.
		/// </summary>
		public double GutterSpread
		{
			get {return m_GutterSpread;}
			set {m_GutterSpread = value;}
		}

		/// <summary>
		/// Zeroed by FGivenX together with GutterSpread at the start of each trial.
		/// </summary>
		public double GutterDepth
		{
			get {return m_GutterDepth;}
			set {m_GutterDepth = value;}
		}

		public double GutterDepressionCalculated
		{
			get {return m_GutterDepressionCalculated;}
			set {m_GutterDepressionCalculated = value;}
		}

		public double CurbCrossSlope
		{
			get {return m_CurbCrossSlope;}
			set {m_CurbCrossSlope = value;}
		}

		public double LeftSideSlope
		{
			get {return m_LeftSideSlope;}
			set {m_LeftSideSlope = value;}
		}

		public double RightSideSlope
		{
			get {return m_RightSideSlope;}
			set {m_RightSideSlope = value;}
		}

		public double MaxConstructedGutterDepth
		{
			get {return m_MaxConstructedGutterDepth;}
			set {m_MaxConstructedGutterDepth = value;}
		}

		public double[] IrregularStations
		{
			get {return m_IrregularStations;}
			set {m_IrregularStations = value;}
		}

		public double[] IrregularDepths
		{
			get {return m_IrregularDepths;}
			set {m_IrregularDepths = value;}
		}

		public double DitchBottomWidth
		{
			get {return m_DitchBottomWidth;}
			set {m_DitchBottomWidth = value;}
		}
		
		public bool UseUpInletGutterData
		{
			get {return m_UseUpInletGutterData;}
			set {m_UseUpInletGutterData = value;}
		}
		//---------- End: Public Properties ----------
		#endregion
	}
	#endregion // End GVFChannel CLASS


	#region GVFInlet CLASS
	//------------------------------------------------------------------
	//							GVFInlet CLASS							|
	//------------------------------------------------------------------
	public class GVFInlet : ICloneable
	{
		#region ------- Declare Private variables -------
		//-----  Start: Private Variables  -----
		private	string m_Label;							//Inlet Community name
		private	int m_HmiID;							//Inlet HMI ID
		private	int m_BranchNo;
		private	int m_NodeID;
		private int	m_NumOfCatchment;
		private double	m_InletTc;						//Inlet area weighted Tc 
		private double	m_InletArea;					//Inlet Local area
		private double	m_InletRationaC;				//Inlet weighted rational C
		private	double m_InletMaxRationaFlow;			//Maximum Rational Flow
		private int m_InletRunoffMethodType;			//UrbanUsbr =  0,  NonUrbanNonUsbr=1 
		private double m_InletIntensity;				//UrbanUsbr=Local intensity, NonUrbanNonUsbr = System.Time of Concentration
		private double m_TotalInletCA;					//Inlet CA value (Inlet Area x Rational C)
		private double m_InletKnownFlow;
		private double	m_FixedCarryoverFlow;			// No Use, Fixed Carryover Flow
		private double	m_CarryoverAdditionalCarryoverFlow;	// Additonal Carryover Flow to be added to this inlet from upstream Inlets
		private double	m_BypassAdditionalCarryoverFlow;	// Additonal Carryover Flow to be added to this inlet from upstream Inlets
		private double	m_LateralAdditionalCarryoverFlow;	// Additonal Carryover Flow to be added to this inlet from upstream Inlets
		private double	m_SystemAdditionalCarryoverFlow;	// Additonal Carryover Flow to be added to this inlet from upstream Inlets
		/// <summary>
		/// The two carryover method flows share one declaration, default to zero, and are exposed
		/// through separate properties.
		/// </summary>
		private double	m_CarryoverMethodFlow,
			m_CarryoverMethodFlow2;
		private double	m_InletAdditionalFlow;			//Other fixed flow entering the system at this inlet 
		private double	m_LocalRationalFlow;			//Local Rational Flow at this inlet 
		private double	m_TotalInletFlow;				//Total Inlet Rational Flow (System Rational Flow + Additional Fixed flow)
		/// <summary>
		/// Intercepted, bypass and carryover flows are stored independently; no member of this
		/// class makes them add up to the total inlet flow.
		/// </summary>
		private double  m_InterceptedFlow;				// Inlet Intercepted Flow
		private double  m_BypassFlow;					// Inlet Bypass Flow
		private double  m_CarryoverFlow;				// Inlet Carryover Flow

		private double	m_BypassCA;						//Inlet Bypass CA
		private double  m_CarryoverCA;					// Inlet Carryover CA
		private double	m_CarryoverCA2;					// Inlet Carryover CA for dual drainage method
		private double  m_CarriedCA;						// CarriedCA = CarriedCA + local CA if method using local CA to carry flow
		private double  m_ExternalCA;					// external system CA for Dual drainage Method

		private	double  m_ExternalTc;					// external system Tc for Dual drainage Method
		private double	m_ArealReductionFactor;			// R in FHWA Q = R x C x I x A (A is Area System Flow)
		private double	m_LocalArealReductionFactor;	// R in FHWA Q = R x C x I x A (A is Area system Local Flow)
		
		private double  m_PartialAreaFlow;				// -- For Partial Area -- Modified Rational Use only As Intercepted Flow
		private double	m_CaptureEfficiency;			//Inlet capture efficiency
		private double  m_ExternalFlow;
		private double	m_ExternalIt;
		private double	m_LocalIntensity;

		private double	m_LongSlope;					//Longitudinal slope of Inlet
		private double	m_FlowLocalIn;
		private double	m_FlowTotalLocalInflowCollection;

		//for Gutter  
		private GVFGutter m_DownstreamGutter;				// May be the same object as m_InterceptGutter if inlet can't be modeled as point source 
		private GVFGutter m_InterceptGutter;	// Upstream gutter

		
		private double	m_TotalSystemFlow;				//Total system flow for this inlet;
		private double	m_SystemFlowTime;
		private double	m_SystemIntensity;
		private double	m_SystemCA;
		private double	m_SystemRationalFlow;			//System Rational Flow at this inlet
		private double	m_SystemKnownFlow;
		private double	m_SystemAdditionalFlow;			//Other flow added to downstream system at this inlet 
		private double	m_SystemFlow;

		private double m_TotalDivertedFlowIn;
		private double m_LocalDivertedFlowIn;
		private double m_GlobalDivertedFlowIn;
		private double m_DivertedFlowOut;

		private double m_LocalDivCA;
		private double m_LocalDivFixedFlow;
		private double m_LocalDivKnownFlow;
		
		private double m_SystemDivFixedFlow;
		private double m_SystemDivKnownFlow;
		/// <summary>
		/// The constructor allocates eight of these arrays with length 7, so index 7 or higher
		/// throws IndexOutOfRangeException. m_LateralFlows is not allocated and reads as null until
		/// assigned.
		/// </summary>
		double []	m_System;
		double []	m_Local;
		double []	m_Carryover;
		double []	m_Bypass;
		double []	m_LateralFlows;
		double []	m_Intercepted;
		double []	m_Total;
		double []	m_Lost;
		double []	m_Upstream;

		//---------- for calculating intercept flow in sag-----------
		// refer to page 246 of HEC-12 Hydraulic Engineering Circular No. 12
		// Drainage of Highway Pavements, Sept. 1984
		private double		m_ThroatAngle;								//Inlet throat angle in Sacs / depressed area(pond) in degrees
		private double		m_StructureWidth;								//Structure width, for surface only sag and Block inlet
		private double		m_StructureLength;								//Structure length, for surface only sag and Block inlet
		private double		m_InletWidth;								//Inlet width (Depressed area), Sag Width at the Curb face, ft
		private double		m_InletLength;								//Inlet Length (in slope direction) (Depressed Area), Sag Length in Direction, ft
		private double		m_OpeningHeight;							//Opening height, Curb Opening
		private double		m_OpeningLength;							//Opening Length in slope direction, Curb Opening, ft
		//---------------
		private double		m_CloggingFactor;							//for inlets on grade, Clogging Factor
		private double		m_LocalDepression;							//local depression for inlets on grade
		private double		m_DepressionWidth;							//gutter depression width for inlets on grade
		//-------------------------------------------------------------------------

		private string		m_BypassTarget;

		//indices and IDs ----------
		private int			m_BypassTargetIndex;						//Target object for recipient of any bypass flow
		private int			m_BypassTargetID;							//Target object for recipient of any bypass flow
		/// <summary>
		/// The constructor does not create the lateral link lists, so they read as null until a
		/// caller assigns them.
		/// </summary>
		private ArrayList	m_LateralLinkIDs;							//Target object(s) for recipient of diverted flow, i.e. laterals or inlets
		private ArrayList	m_LateralLinkIndices;						//Target object(s) for recipient of diverted flow, i.e. laterals or inlets

		private double m_MaxCapacity;
		private double m_PercentCapacity;
		
		private double m_TotalUpDrainArea;
		private ArrayList m_DesignLength;
		/// <summary>
		/// ArrayList holds untyped objects, so readers of the capture curve must cast each element
		/// to the type it was stored as.
		/// </summary>
		private ArrayList m_CaptureCurve;

		/// <summary>
		/// The constructor creates both diversion lists empty, so they can be appended to without a
		/// null check.
		/// </summary>
		private ArrayList m_DiversionOutIndex;
		private ArrayList m_DiversionInIndex;


		/// <summary>
		/// The constructor does not create the catchment index list, so CatchmentIndex reads as
		/// null until assigned.
		/// </summary>
		private ArrayList m_CatchmentIndex;
		/// <summary>
		/// Null until a caller assigns an inlet method.
		/// </summary>
		InletMethod m_aInletMethod;
		/// <summary>
		/// Stored as an int rather than the enumeration, so it is compared against the int
		/// constants declared below.
		/// </summary>
		private int m_InletType;
		private InletLoc	m_InletLoc;
		
		private double m_AdditionalFlowAdjust;  // for Gutter Method
		private double m_KnownFlowAdjust; // for Gutter method
		private double	m_PondFixedFlow;				// Pond Fixed Flow Cutoff - Flow will not enter pond once this flow has been reached.

		Syrofen.Hydraulics.InletElements.GrateType m_grateType;
		Syrofen.Hydraulics.InletElements.CurbThroatType m_CurbThroatType;

		double m_systemTc; // td at System node

		Syrofen.Calculations.GVFSolver.Design.InletLocalConstraint m_localConstraint; // Local Contraint setting for Design
		int m_catalogInletId;

		private bool m_IsSurfaceOnly;
		private bool m_isPond;
		private bool m_hasPartialAreaFlow;
		private double m_SpreadSagLong;
		private double m_UnhandedBypass;
		private double m_GutterCapacity;
		private double m_InletCapacity;
		private double m_EfficiencyAtCapacity;
		/// <summary>
		/// Both angles are stored exactly as set; no conversion to or from radians happens here.
		/// </summary>
		private Double m_AngleAlpha, m_AngleBeta;
		int m_GratingType;
		/// <summary>
		/// Because it starts as NaN, every ordinary comparison with it is false until it is set;
		/// test for an unset value with double.IsNaN.
		/// </summary>
		double m_GratingMaintenanceFactor = double.NaN; // Calculated value, if separate inlet method is involved

		//-----  End: Private Variables  -----
		#endregion

		#region ----------- Public Functions Declaration --------------

		/// <summary>
		/// InletType codes, those of the InletType enumeration.
		/// </summary>
		public const int COMBO = (int)Syrofen.Calculations.GVFSolver.InletType.Comb;
		/// <summary>
		/// Each constant equals the int value of its InletType member, so comparing the int
		/// InletType property with these constants is the same as comparing against the
		/// enumeration.
		/// </summary>
		public const int CURB = (int)Syrofen.Calculations.GVFSolver.InletType.Curb;
		public const int DITCH = (int)Syrofen.Calculations.GVFSolver.InletType.Ditch;
		public const int GRATE = (int)Syrofen.Calculations.GVFSolver.InletType.Grate;
		public const int SLOT = (int)Syrofen.Calculations.GVFSolver.InletType.Slot;
		/// <summary>
		/// The two curve-based types map to separate enumeration members, one for inlets on grade
		/// and one for inlets in sag, and are compared in the same way.
		/// </summary>
		public const int INFLOW_CAPTURED_CURVE = (int)Syrofen.Calculations.GVFSolver.InletType.FlowVsCapturedCurve_OnGrade;
		public const int DEPTH_CAPTURED_CURVE = (int)Syrofen.Calculations.GVFSolver.InletType.DepthVsCapturedCurve_InSag;
		public const int KERB_UK = (int)Syrofen.Calculations.GVFSolver.InletType.KerbUK;
		public const int GRATING_UK = (int)Syrofen.Calculations.GVFSolver.InletType.GratingUK;

		#region -- Constructor  --
		/// <summary>
		/// Only the diversion, design length and capture curve lists and eight of the flow arrays
		/// are created here. Every other reference field, including both gutters, stays null.
		/// </summary>
		public GVFInlet()
		{
			m_DesignLength = new ArrayList();
			m_CaptureCurve = new ArrayList();
			m_DiversionOutIndex = new ArrayList();
			m_DiversionInIndex = new ArrayList();
			// All eight arrays are freshly allocated with seven zeroed slots; the lengths are
			// fixed here, and a setter can later replace an array with one of another length.
			m_System = new double[7];
			m_Local = new double[7];
			m_Carryover = new double[7];
			m_Bypass = new double[7];
			m_Intercepted = new double[7];
			m_Total = new double[7];
			m_Lost = new double[7];
			m_Upstream = new double[7];
			
		}
    #endregion
		
		#region-- Methods --
		//-----  Start: public methods  -----
		//---------- for ICloneable ----------
		public object Clone()
		{
			// The clone is shallow. It shares both gutters, the component flow arrays and every
			// ArrayList with the original, so changing an element of Total or a gutter's spread on
			// the clone changes the original as well.
			return (MemberwiseClone());
		}
		//---------- End: for ICloneable ----------

		private double InletCA()
		{
			// Multiplies local area by the rational C. For example, an area of 2.0 and a C of 0.8
			// give 1.6. The stored TotalInletCA is neither read nor updated here.
			return (m_InletArea* m_InletRationaC);
		}
		//----- End: public methods ------
		#endregion

		public bool	IsSurfaceOnly
		{
            get
            {
				// Defaults to false; this class stores the flag without acting on it.
				return m_IsSurfaceOnly;
            }
            set
            {
                m_IsSurfaceOnly = value;
            }
		}
		#endregion

        public bool hasPartialAreaFlow
        {
            get
            {
                // Defaults to false; PartialAreaFlow keeps its own value whatever this flag says.
                return m_hasPartialAreaFlow;
            }
            set
            {
                m_hasPartialAreaFlow = value;
            }
        }

        public bool isPond
        {
            get
            {
                // Defaults to false; PondFixedFlow is stored whatever this flag says.
                return m_isPond;
            }
            set
            {
                m_isPond = value;
            }
        }

		#region ------- Propeties Definition -------------
		//-----  Start: Public Properties  -----

		public string Label
		{
			get {return m_Label;}
			set {m_Label = value;}
		}

		public int HmiID
		{
			get {return m_HmiID;}
			set {m_HmiID = value;}
		}

		public int BranchNo
		{
			get {return m_BranchNo;}
			set {m_BranchNo = value;}
		}

		public int NodeID
		{
			get {return m_NodeID;}
			set {m_NodeID = value;}
		}

		public double InletTc
		{
			get {return m_InletTc;}
			set {m_InletTc = value;}
		}

		public double InletArea
		{
			get {return m_InletArea;}
			set {m_InletArea = value;}
		}

		public double InletRationaC
		{
			get {return m_InletRationaC;}
			set {m_InletRationaC = value;}
		}

		public double InletMaxRationaFlow
		{
			get {return m_InletMaxRationaFlow;}
			set {m_InletMaxRationaFlow = value;}
		}

		public int InletRunoffMethodType
		{
			get {return m_InletRunoffMethodType;}
			set {m_InletRunoffMethodType = value;}
		}

		public double InletIntensity
		{
			get {return m_InletIntensity;}
			set {m_InletIntensity = value;}
		}

		public double TotalInletCA
		{
			get {return m_TotalInletCA;}
			set {m_TotalInletCA = value;}
		}

		public double InletKnownFlow
		{
			get {return m_InletKnownFlow;}
			set {m_InletKnownFlow = value;}
		}
		
		public double InletAdditionalFlow
		{
			get {return m_InletAdditionalFlow;}
			set {m_InletAdditionalFlow = value;}
		}

		public double LocalRationalFlow
		{
			get {return m_LocalRationalFlow;}
			set {m_LocalRationalFlow = value;}
		}

		public double	TotalInletFlow 
		{
			// Stored as assigned; it is not recomputed from system, local or additional flows when
			// those change.
			get {return m_TotalInletFlow ;}
			set {m_TotalInletFlow = value;}
		}

		public double	InterceptedFlow
		{
			// InterceptedFlow and BypassFlow are separate settable values, so the class itself
			// does not ensure their sum equals the incoming flow.
			get {return m_InterceptedFlow;}
			set {m_InterceptedFlow = value;}
		}
		
		public double	BypassFlow
		{
			get {return m_BypassFlow;}
			set {m_BypassFlow = value;}
		}
		
		public double	CarryoverFlow
		{
			get {return m_CarryoverFlow;}
			set {m_CarryoverFlow = value;}
		}
		
		public double CarryoverMethodFlow
		{
			// CarryoverMethodFlow and CarryoverMethodFlow2 are independent of CarryoverFlow;
			// setting one leaves the others unchanged.
			get {return m_CarryoverMethodFlow;}
			set {m_CarryoverMethodFlow = value;}

		}

		public double CarryoverMethodFlow2
		{	get {return m_CarryoverMethodFlow2;}
			set {m_CarryoverMethodFlow2 = value;}

		}

		public double	TotalSystemFlow
		{
			get {return m_TotalSystemFlow;}
			set {m_TotalSystemFlow = value;}
		}

		public double	SystemFlowTime
		{
			get {return m_SystemFlowTime;}
			set {m_SystemFlowTime = value;}
		}

		public double	SystemIntensity
		{
			get {return m_SystemIntensity;}
			set {m_SystemIntensity = value;}
		}

		public double	SystemCA
		{
			get {return m_SystemCA;}
			set {m_SystemCA = value;}
		}
		
		public double	CarryoverCA
		{
			get {return m_CarryoverCA;}
			set {m_CarryoverCA = value;}
		}
		
		public double	CarryoverCA2
		{
			get {return m_CarryoverCA2;}
			set {m_CarryoverCA2 = value;}
		}
		
		public double	CarriedCA
		{
			get {return m_CarriedCA;}
			set {m_CarriedCA = value;}
		}
		
		public double	BypassCA
		{
			get {return m_BypassCA;}
			set {m_BypassCA = value;}
		}
		
		public double	SystemRationalFlow
		{
			get {return m_SystemRationalFlow;}
			set {m_SystemRationalFlow = value;}
		}

		public double SystemKnownFlow
		{
			get {return m_SystemKnownFlow;}
			set {m_SystemKnownFlow = value;}
		}

		public double SystemAdditionalFlow
		{
			get {return m_SystemAdditionalFlow;}
			set {m_SystemAdditionalFlow = value;}
		}

		public double MaxCapacity
		{
			// MaxCapacity and PercentCapacity are both plain stored values; PercentCapacity is not
			// derived from MaxCapacity or from any flow here.
			get{ return m_MaxCapacity; }
			set { m_MaxCapacity = value;}
		}
		
		public double PercentCapacity
		{
			get{ return m_PercentCapacity; }
			set { m_PercentCapacity = value;}
		}
		
		public double PartialAreaFlow
		{
			get {return m_PartialAreaFlow;}
			set {m_PartialAreaFlow = value;}
		}

		//---------- for Depressed Area shape ----------
		public double StructureWidth
		{
			get {return m_StructureWidth;}
			set {m_StructureWidth = value;}
		}
		public double StructureLength
		{
			get {return m_StructureLength;}
			set {m_StructureLength = value;}
		}
		public double ThroatAngle
		{
			get {return m_ThroatAngle;}
			set {m_ThroatAngle = value;}
		}
		public double InletWidth
		{
			get {return m_InletWidth;}
			set {m_InletWidth = value;}
		}
		public double InletLength
		{
			get {return m_InletLength;}
			set {m_InletLength = value;}
		}
		//---------- End: for Depressed Area shape ----------

		public double LongSlope
		{
			get {return m_LongSlope;}
			set {m_LongSlope = value;}
		}

		public double OpeningHeight
		{
			get {return m_OpeningHeight;}
			set {m_OpeningHeight = value;}
		}
		public double OpeningLength
		{
			get {return m_OpeningLength;}
			set {m_OpeningLength = value;}
		}

		public double CloggingFactor
		{
			get {return m_CloggingFactor;}
			set {m_CloggingFactor = value;}
		}
		public double LocalDepression
		{
			get {return m_LocalDepression;}
			set {m_LocalDepression = value;}
		}
		public double DepressionWidth
		{
			get {return m_DepressionWidth;}
			set {m_DepressionWidth = value;}
		}

		public ArrayList LateralLinkIndices
		{
			// Returns the list object itself, so callers that add to it change the inlet's own
			// list; it is null unless assigned.
			get {return m_LateralLinkIndices; }
			set { m_LateralLinkIndices = value; }
		}

		public int BypassTargetIndex
		{
			get {return m_BypassTargetIndex;}
			set {m_BypassTargetIndex = value;}
		}

		public int BypassTargetID
		{
			get {return m_BypassTargetID;}
			set {m_BypassTargetID = value;}
		}

		public ArrayList LateralLinksIncomingIDs
		{
			// Reads and writes m_LateralLinkIDs, the field behind the lateral link IDs, even
			// though the property name says incoming.
			get {return m_LateralLinkIDs; }
			set { m_LateralLinkIDs = value; }
		}

		public string BypassTarget
		{
			get {return m_BypassTarget;}
			set {m_BypassTarget = value;}
		}

		public double CaptureEfficiency
		{
			get {return m_CaptureEfficiency;}
			set {m_CaptureEfficiency = value;}
		}
		
		//for Gutter
		public GVFGutter InterceptGutter
		{
			// FGivenX dereferences this gutter, so it must be non-null before an inlet is passed
			// to CapacityAtDesignSpreadFunction; otherwise a NullReferenceException is thrown.
			get	{return m_InterceptGutter;}
			set {m_InterceptGutter = value;}
		}

		public GVFGutter DownstreamGutter
		{
			get	{return m_DownstreamGutter;}
			set {m_DownstreamGutter = value;}
		}


		public double ExternalCA
		{
			get {return m_ExternalCA;}
			set {m_ExternalCA = value;}
		}
		
		public double ExternalTc
		{
			get {return m_ExternalTc;}
			set {m_ExternalTc = value;}
		}

		public double TotalDivertedFlowIn
		{
			get {return m_TotalDivertedFlowIn;}
			set {m_TotalDivertedFlowIn = value;}
		}

		public double LocalDivertedFlowIn
		{
			get {return m_LocalDivertedFlowIn;}
			set {m_LocalDivertedFlowIn = value;}
		}

		public double GlobalDivertedFlowIn
		{
			get {return m_GlobalDivertedFlowIn;}
			set {m_GlobalDivertedFlowIn = value;}
		}

		public double DivertedFlowOut
		{
			get {return m_DivertedFlowOut;}
			set {m_DivertedFlowOut = value;}
		}
		
		public double FixedCarryoverFlow
		{
			get {return m_FixedCarryoverFlow;}
			set {m_FixedCarryoverFlow = value;}
		}

		public double ArealReductionFactor
		{
			get {return m_ArealReductionFactor;}
			set {m_ArealReductionFactor = value;}
		}

		public double LocalArealReductionFactor
		{
			get {return m_LocalArealReductionFactor;}
			set {m_LocalArealReductionFactor = value;}
		}




		/// <summary>
		/// The getter returns the stored array itself, so callers can change its elements in place;
		/// the setter replaces the reference, and an inlet cloned earlier keeps the old array.
		/// </summary>
		public double[] System
		{
			get	{return m_System;}
			set {m_System = value;}
		}

		public double[] Local
		{
			get	{return m_Local;}
			set {m_Local = value;}
		}

		public double[] Carryover
		{
			get	{return m_Carryover;}
			set {m_Carryover = value;}
		}

		public double[] Bypass
		{
			get	{return m_Bypass;}
			set {m_Bypass = value;}
		}

		public double[] LateralFlows
		{
			// Unlike the other component arrays, this one is null on a new inlet and must be
			// assigned before its elements are read or written.
			get	{return m_LateralFlows;}
			set {m_LateralFlows = value;}
		}
		
		public double[] Intercepted
		{
			get	{return m_Intercepted;}
			set {m_Intercepted = value;}
		}

		public double[] Total
		{
			get	{return m_Total;}
			set {m_Total = value;}
		}
		
		public double[] Upstream
		{
			get	{return m_Upstream;}
			set {m_Upstream = value;}
		}
		
		public double[] Lost
		{
			get	{return m_Lost;}
			set {m_Lost = value;}
		}



		
		public InletMethod aInletMethod
		{
			get {return m_aInletMethod;}
			set {m_aInletMethod = value;}
		}




		
		public double LocalDivCA
		{
			get {return m_LocalDivCA;}
			set {m_LocalDivCA = value;}
		}

		public double SystemDivFixedFlow
		{
			get {return m_SystemDivFixedFlow;}
			set {m_SystemDivFixedFlow = value;}
		}

		public double SystemDivKnownFlow
		{
			get {return m_SystemDivKnownFlow;}
			set {m_SystemDivKnownFlow = value;}
		}

		public double LocalDivFixedFlow
		{
			get {return m_LocalDivFixedFlow;}
			set {m_LocalDivFixedFlow = value;}
		}

		public double LocalDivKnownFlow
		{
			get {return m_LocalDivKnownFlow;}
			set {m_LocalDivKnownFlow = value;}
		}


		
		public double SystemFlow
		{
			get {return m_SystemFlow;}
			set {m_SystemFlow = value;}
		}

		public double SystemAdditionalCarryoverFlow
		{
			get {return m_SystemAdditionalCarryoverFlow;}
			set {m_SystemAdditionalCarryoverFlow = value;}
		}

		public double CarryoverAdditionalCarryoverFlow
		{
			get {return m_CarryoverAdditionalCarryoverFlow;}
			set {m_CarryoverAdditionalCarryoverFlow = value;}
		}

		public double BypassAdditionalCarryoverFlow
		{
			get {return m_BypassAdditionalCarryoverFlow;}
			set {m_BypassAdditionalCarryoverFlow = value;}
		}

		public double LateralAdditionalCarryoverFlow
		{
			get {return m_LateralAdditionalCarryoverFlow;}
			set {m_LateralAdditionalCarryoverFlow = value;}
		}

		public double TotalUpDrainArea
		{
			get {return m_TotalUpDrainArea;}
			set {m_TotalUpDrainArea = value;}
		}
		public double PondFixedFlow
		{
			get {return m_PondFixedFlow;}
			set {m_PondFixedFlow = value;}
		}
	
		public double AdditionalFlowAdjust
		{
			get 
			{
				return m_AdditionalFlowAdjust;
			}
			set 
			{
				m_AdditionalFlowAdjust = value;
			}
		}
		
		public double KnownFlowAdjust
		{
			get 
			{
				return m_KnownFlowAdjust;
			}
			set  
			{
				m_KnownFlowAdjust = value;
			}
		}

		public ArrayList CaptureCurve
		{
			// Created empty by the constructor; a setter can replace it with null or with another
			// list.
			get {return m_CaptureCurve;}
			set {m_CaptureCurve = value;}
		}

		public ArrayList DiversionOutIndex
		{
			get {return m_DiversionOutIndex;}
			set {m_DiversionOutIndex = value;}
		}

		public ArrayList DiversionInIndex
		{
			get {return m_DiversionInIndex;}
			set {m_DiversionInIndex = value;}
		}	
		
		public int InletType
		{
			// Holds one of the int constants declared above; no setter check limits it to those
			// values.
			get {return m_InletType;}
			set {m_InletType = value;}
		}		

		
		

		public InletLoc InletLoc
		{
			get {return m_InletLoc;}
			set {m_InletLoc = value;}
		}
		
		public Syrofen.Hydraulics.InletElements.GrateType grateType
		{
			get { return m_grateType; }
			set { m_grateType = value; }
		}


		public Syrofen.Hydraulics.InletElements.CurbThroatType CurbThroatType
		{
			get { return m_CurbThroatType; }
			set { m_CurbThroatType = value; }
		}


		public double SystemTc
		{
			get { return m_systemTc; }
			set { m_systemTc = value; }
		}		

		public Design.InletLocalConstraint LocalConstraint
		{
			get { return m_localConstraint; }
			set { m_localConstraint = value; }
		}			

		public int CatalogInletId
		{
			get { return m_catalogInletId; }
			set { m_catalogInletId = value; }

		}
		public int NumOfCatchment
		{
			get {return m_NumOfCatchment;}
			set {m_NumOfCatchment = value;}
		}

		public ArrayList CatchmentIndex
		{
			get {return m_CatchmentIndex;}
			set {m_CatchmentIndex = value;}
		}

		// HEC22QaQc Coverage
        public double SpreadSagLong
        {
            get { return m_SpreadSagLong; }
            set { m_SpreadSagLong = value; }
        }

		public double UnhandedBypass
		{
			get { return m_UnhandedBypass;}
			set { m_UnhandedBypass = value;}
		}

		public double GutterCapacity
		{
			get  { return m_GutterCapacity; }
			set { m_GutterCapacity = value;}
		}

		public double InletCapacity
		{
			get { return m_InletCapacity;}
			set { m_InletCapacity = value;}
		}

		public double EfficiencyAtCapacity
		{
			get { return m_EfficiencyAtCapacity; }
			set { m_EfficiencyAtCapacity = value; }
		}
		public double ExternalFlow
		{
			get {return m_ExternalFlow;}
			set {m_ExternalFlow = value;}
		}
			
		public double ExternalIt
		{
			get {return m_ExternalIt;}
			set {m_ExternalIt = value;}
		}

		public double LocalIntensity
		{
			get {return m_LocalIntensity;}
			set {m_LocalIntensity = value;}
		}
		public double FlowLocalIn
		{
			get {return m_FlowLocalIn;}
			set {m_FlowLocalIn = value;}
		}
		public double FlowTotalLocalInflowCollection
		{
			get {return m_FlowTotalLocalInflowCollection;}
			set {m_FlowTotalLocalInflowCollection = value;}
		}
		
		public double GratingMaintenanceFactor
		{
			// Reading this before it is set returns NaN, not zero, so sums that include it become
			// NaN.
			get { return m_GratingMaintenanceFactor; }
			set { m_GratingMaintenanceFactor = value; }
		}

		public Double AngleAlphaInDegrees
		{
			// The name says degrees, and the value is returned exactly as stored.
			get { return m_AngleAlpha; }
			set { m_AngleAlpha = value;	}
		}

		public Double AngleBetaInDegrees
		{
			get { return m_AngleBeta; }
			set { m_AngleBeta = value; }
		}

		public int GratingType
		{
			get { return m_GratingType; }
			set { m_GratingType = value; }
		}
		//---------- End: Public Properties ----------
		#endregion
	}
	#endregion // End of GVFInlet CLASS




/// <summary>
/// Holds the runoff inputs and results of one catchment as independent stored values. Only the user
/// C and the local areal reduction factor start as NaN; every other number starts at zero.
/// </summary>
public class GVFCatchment
	{
        //-----  Start: Public Variables  -----
		private	string m_Label;
		private	int m_HmiID;
		/// <summary>
		/// The node ID and the node index are separate values; setting one does not update the
		/// other.
		/// </summary>
		private int m_DischargingNodeID;
		private int m_DischargingNodeIndex;
		private	double m_Tc;
		private	double m_Area;
		private	double m_RationalC;
		/// <summary>
		/// Starts as NaN, so code must use double.IsNaN to tell whether a value has been supplied.
		/// </summary>
		private	double m_ModRationalUKC = double.NaN; // User Knowledge C
		/// <summary>
		/// Starts as NaN, unlike the same-named inlet field, which starts at zero.
		/// </summary>
		private	double m_LocalArealReductionFactor = double.NaN;
		private	double m_Intensity;
		/// <summary>
		/// RationalFlow is stored, not computed from Area, RationalC and Intensity; changing those
		/// inputs leaves it as it was.
		/// </summary>
		private	double m_RationalFlow;
		private double m_FlowLocalIn;
        private double m_FlowTotalLocalInflowCollection;
		/// <summary>
		/// FlowTotalIn and FlowTotalout are independent values; nothing here balances them against
		/// each other or against local inflow.
		/// </summary>
		private double m_FlowTotalIn;
		private double m_FlowTotalout;
		//-----  End: Public Variables  -----


        #region -------- Declare Public Functions ---------
        //-----  Start: Public functions -----



        #region ------- Propeties Definition -------------
        //-----  Start: Public Properties  -----
 
        public string Label
		{
			get {return m_Label;}
			set {m_Label = value;}
		}

		public int HmiID
		{
			get {return m_HmiID;}
			set {m_HmiID = value;}
		}

		public int DischargingNodeID
		{
			get {return m_DischargingNodeID;}
			set { m_DischargingNodeID = value;} 
		}

		public int DischargingNodeIndex
		{
			get {return m_DischargingNodeIndex;}
			set {m_DischargingNodeIndex = value;} 
		}

		public double Tc
		{
			get {return m_Tc;}
			set {m_Tc = value;}
		}

		public double Area
		{
			get {return m_Area;}
			set {m_Area = value;}
		}

		public double RationalC
		{
			get {return m_RationalC;}
			set {m_RationalC = value;}
		}

		public double ModRationalUKC
		{
			get {return m_ModRationalUKC;}
			set {m_ModRationalUKC = value;}
		}

		public double LocalArealReductionFactor
		{
			get {return m_LocalArealReductionFactor;}
			set {m_LocalArealReductionFactor = value;}
		}

		public double RationalFlow
		{
			get {return m_RationalFlow;}
			set {m_RationalFlow = value;}
		}

		public double FlowLocalIn
		{
			get {return m_FlowLocalIn;}
			set {m_FlowLocalIn = value;}
		}

		public double FlowTotalLocalInflowCollection
		{
			get {return m_FlowTotalLocalInflowCollection;}
			set {m_FlowTotalLocalInflowCollection = value;}
		}

		public double FlowTotalIn
		{
			get {return m_FlowTotalIn;}
			set {m_FlowTotalIn = value;}
		}

		public double FlowTotalout
		{
			get {return m_FlowTotalout;}
			set {m_FlowTotalout = value;}
		}

		public double Intensity
		{
			get {return m_Intensity;}
			set {m_Intensity = value;}
		}
		//-----  End: Public Properties -----
        #endregion

    }
	#endregion

    /// <summary>
    /// Implements IOneDimensionalFunction, so a root finder can vary the incoming surface flow
    /// until the computed gutter spread equals the design spread. The flow found is the inlet's
    /// capacity at that spread.
    /// </summary>
    public class CapacityAtDesignSpreadFunction : GVFInletCal, Syrofen.Support.NumericalMethods.RootFinding.IOneDimensionalFunction
    {

        /// <summary>
        /// Holds the caller's inlet by reference, not a copy, so every trial overwrites that
        /// inlet's LocalRationalFlow and intercept-gutter depth and spread.
        /// </summary>
        private GVFInlet m_GVFInlet;
        /// <summary>
        /// Compared directly with GutterSpread, so it must be given in the same unit as the spread
        /// the bypass calculation writes.
        /// </summary>
        private double m_DesignSpreadFt;
        /// <summary>
        /// calOptions goes to the GVFInletCal base, whose CalculateBypassWithTrialCapacityFlow does
        /// the hydraulic work for each trial.
        /// </summary>
        public CapacityAtDesignSpreadFunction( double designSpreadFt, GVFInlet gvfInlet, GVFCalOptions calOptions) : base (calOptions)
        {
            m_GVFInlet = gvfInlet;
            m_DesignSpreadFt = designSpreadFt;
        }

        /// <summary>
        /// Returns a signed spread error: zero means the trial flow spreads exactly to the design
        /// width, positive means too wide and negative means too narrow. A root finder moves the
        /// flow towards the zero crossing.
        /// </summary>
        public virtual double FGivenX(double incomingSurfaceFlow_CFS)
        {
            // Resetting depth and spread first means the value read back below comes from this
            // trial's calculation, not from an earlier one.
            m_GVFInlet.InterceptGutter.GutterDepth = 0;
            m_GVFInlet.InterceptGutter.GutterSpread = 0;
            // The trial flow replaces the inlet's local rational flow, so after the solve the
            // inlet keeps the last flow the root finder tried.
            m_GVFInlet.LocalRationalFlow = incomingSurfaceFlow_CFS;

            // Uses the inherited calculation on the same inlet object whose intercept gutter is
            // read on the next line.
            CalculateBypassWithTrialCapacityFlow(m_GVFInlet);
            // For example, with a design spread of 8 ft, a trial whose spread comes out at 10 ft
            // returns 2, and one at 6.5 ft returns -1.5.
            return (m_GVFInlet.InterceptGutter.GutterSpread - m_DesignSpreadFt);
        }
    }
}
