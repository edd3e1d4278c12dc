/*
 * Holds the settings for a gradually varied flow calculation run as fields behind plain get/set
 * properties, none of which validates or derives anything when set. Both constructors call
 * HardCodedData to fill in default numbers, method choices and coefficient tables. The int
 * constructor first stores its argument in m_InputPara, so that HardCodedData can choose the
 * average velocity method and the calculation type from it. After construction any value can be
 * overwritten through its property, and changing InputPara later does not rerun the defaults.
 */
using System;
using System.Collections;
using Syrofen.Support.NumericalMethods;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;

namespace Syrofen.Calculations.GVFSolver
{   
    /// <summary>
    /// Fields that HardCodedData does not assign keep the C# defaults: zero numbers, false flags,
    /// null arrays and lists, and the zero member of each enum.
    /// </summary>
    public class GVFCalOptions
    {	
        private double m_DischargeConvergence;
        /// <summary>
        /// Selector read once by HardCodedData; it stays 0 when the parameterless constructor is
        /// used, and 0 matches none of its branches, so UniformFlow is kept.
        /// </summary>
        private int m_InputPara;
        private int m_ProfileSteps;
        /// <summary>
        /// HardCodedData starts this at 5, then sets it to 0 whenever the chosen average velocity
        /// method is UniformFlow or FullDepth.
        /// </summary>
        private int m_MaxNetworkTraversals;

        private int m_gutterComplex;        
        private double m_CalDurationTime;
        
        /// <summary>
        /// None of these counts or start indices is set in this class, so each reads 0 until a
        /// caller assigns it.
        /// </summary>
        private int m_NumUnitLoad;
        private int m_NumPattern;
        private int m_EPSHydraulicCount;
        private int m_EPSHydrologyCount;
        private int m_NumHydrographPoints;
        private int m_StartTimeHydrographIndex;
        private int m_StartTimeHydraulicIndex;

        /// <summary>
        /// Both time steps and the EPS run time start at 0 unless set through their properties.
        /// </summary>
        private double m_HydraulicTimeStep;
        private double m_HydrologyTimeStep;
        private double m_EPSRunTime;
        
        /// <summary>
        /// Defaults to BackwaterAnalysis; only a selector value of 40 switches it to
        /// CapacityAnalysis.
        /// </summary>
        private CalculationType m_CalculatonType;
        private double m_ConvexPeakFlowRatio;
        private double m_MinimumHeadLoss;
        /// <summary>
        /// HardCodedData gives this 5, while the minimum head loss beside it gets 0.
        /// </summary>
        private double m_MinimumTc;
        private bool m_IncludeFlowTravelTimeInDesign;
        
        /// <summary>
        /// Set to 0 by HardCodedData; the tractive stress, specific gravity, starting time and
        /// minimum values below it are left at 0.
        /// </summary>
        private double m_HConvergence;
        private double m_TractiveStress;
        private double m_SpecificGravity;
        private double m_CurrentStartingTime;
        private double m_minConvexC;
        private double m_TractiveStressDesignMin;
        
        /// <summary>
        /// All flags in this group start false except m_neglectGutterCrossSlopeForSideFlow, which
        /// HardCodedData sets to true.
        /// </summary>
        private bool m_UseExplicitEquations;
        private bool m_UsePumpedLoads;
        private bool m_neglectGutterCrossSlopeForSideFlow;

        private bool m_HasDetailHeadLossEPSReport;
        private bool m_UseHydrologyTimeStepForHydrograph;
        private bool m_UseVariableReportingTimes;
        private bool m_IncludeTractiveStressDesign;
        /// <summary>
        /// Stays null until a caller assigns an array through HydrographWriting.
        /// </summary>
        private int[] m_HydrographWriting;
        private int m_CurrentDay;
        /// <summary>
        /// Holds the default DateTime until StartDateTime is set.
        /// </summary>
        private System.DateTime m_startDateTime;
        private int m_CurrentMonth;
        private bool m_IsCachingCarrierPipeTravelTime;
        
        /// <summary>
        /// HardCodedData sets DirectStep whatever the selector value is.
        /// </summary>
        private BackwaterCalculationType m_BackwaterCalculationType;
        private bool m_IsNoRationalFlowReduction;	
		private bool m_UseArealReductionFactor;
        /// <summary>
        /// Four-element table filled by HardCodedData; callers read it by index, or replace it,
        /// through AASHTOCalOpt.
        /// </summary>
        private double[] m_AASHTOCalOpt;
        private bool m_runH2S;
		/// <summary>
		/// Filled by HardCodedData with seven points; m_RationalFrequencyFactors below it is never
		/// created here and stays null.
		/// </summary>
		private ArrayList m_AASHTOBendData;
        private ArrayList m_RationalFrequencyFactors;
        private bool m_UseRestrictRunoffCoefficientToOne;
        private bool m_UseRationalFrequencyFactor;
        
        /// <summary>
        /// Twenty-three-element table filled by HardCodedData; the grating values and routing
        /// coefficient below start at 0.
        /// </summary>
        private double[] m_HEC22CalOpt;
        private double m_GratingTypePValue;
        private double m_GratingTypeQValue;
        private double m_GratingTypeRValue;
        private double m_GratingTypeSValue;
        private double m_GratingTypeTValue;
        private double m_Cr_RunoffRoutingCoefficient;
        
        /// <summary>
        /// None of these mode enums is assigned here except m_StructureLossMode, so the others hold
        /// their enum's zero member on a fresh instance.
        /// </summary>
        private RunMode m_RunMode;
        private SewerRunMode m_SewerRunMode;
        private StructureLossMode m_StructureLossMode;
        
        private AverageVelocityMethod m_AverageVelocityMethod;
        private ConsecutiveSuperMethod m_ConsecutiveSuperMethod;
        private FrontwaterCalculationType	m_FrontwaterCalculationType;
					

        private DesignConduitDischargeCalculationMethod m_conduitDischargeCalculationMethod;
        private CarryoverMethod m_CarryoverMathod;
        
        /// <summary>
        /// All six lists start null; no member of this class creates them, so code reading them
        /// must allow for null.
        /// </summary>
        private ArrayList m_UnitLoad;
        private ArrayList m_Pattern;
        private ArrayList m_HydrologyReportingTimes;
        private ArrayList m_HydraulicReportingTimes;
        private ArrayList m_HydraulicReportingTimeSteps;
        private ArrayList m_VariableReportingTimes;
        private Syrofen.Hydraulics.InletElements.GrateFlowOption m_GrateFlowOption;
        /// <summary>
        /// HardCodedData sets MaximumQV as the default.
        /// </summary>
        private Syrofen.Hydraulics.HeadLossMethods.UpstreamVelocityHeadMethod m_GenericLossMethod;
        private Syrofen.Hydraulics.InletElements.CombinationCalculationOption m_CombInletGradeOption;
        /// <summary>
        /// Never assigned in HardCodedData, unlike the grade option above, which gets UseBoth.
        /// </summary>
        private Syrofen.Hydraulics.InletElements.CombinationCalculationOption m_CombInletSagOption;
        private int m_CurrentOutfallID;

        #region Constructors

        /// <summary>
        /// calOpt must be stored before HardCodedData runs, since HardCodedData reads m_InputPara;
        /// with the order reversed, every instance would get the UniformFlow defaults.
        /// </summary>
        public GVFCalOptions(int calOpt)
        {
    		m_InputPara = calOpt;
            HardCodedData();            
        }
        
        /// <summary>
        /// Leaves m_InputPara at 0, so the result matches GVFCalOptions(1): UniformFlow, 0
        /// traversals and BackwaterAnalysis.
        /// </summary>
        public GVFCalOptions()
        {
            HardCodedData();            
        }

        /// <summary>
        /// Assigns defaults in a fixed order: base values first, then the velocity method from the
        /// selector, then traversals adjusted for that method, then the calculation type and
        /// coefficient tables. Selector values 1 to 4 pick a velocity method and 40 picks capacity
        /// analysis; any other value keeps UniformFlow with BackwaterAnalysis.
        /// </summary>
        private void HardCodedData()
        {
            // For example, cal = 3 gives SimpleAverage and keeps 5 traversals, while cal = 2 gives
            // FullDepth and cuts traversals to 0. cal = 40 leaves UniformFlow in place, so
            // traversals become 0 and the type becomes CapacityAnalysis.
            int cal = m_InputPara;
            
            //Hydraulic module
            m_ProfileSteps = 5;
            // Set here and possibly reduced to 0 below, so it must be assigned before the velocity
            // method checks run.
            m_MaxNetworkTraversals = 5;
            m_CalDurationTime = 0;
            m_DischargeConvergence = 0.001;
            
            // Baseline for selector values outside 1 to 4, including 0 and 40.
            m_AverageVelocityMethod = AverageVelocityMethod.UniformFlow;
            m_StructureLossMode = StructureLossMode.RENDATIABased;
            if (cal==1)
            {
                m_AverageVelocityMethod = AverageVelocityMethod.UniformFlow;
            }
            if (cal == 2)
            {
                m_AverageVelocityMethod = AverageVelocityMethod.FullDepth;
            }
            if (cal == 3)
            {
                m_AverageVelocityMethod = AverageVelocityMethod.SimpleAverage;
            }
            if (cal == 4)
            {
                m_AverageVelocityMethod = AverageVelocityMethod.WeightedAverage;
            }

            // Placed after the selector branches so it sees the final velocity method; UniformFlow
            // and FullDepth both lead to 0 network traversals.
            if (m_AverageVelocityMethod == AverageVelocityMethod.UniformFlow)
            {
                m_MaxNetworkTraversals = 0;
            }
            
            if(m_AverageVelocityMethod==AverageVelocityMethod.FullDepth)
            {
                m_MaxNetworkTraversals=0;
            }
            
            
            //==Grate Flow Option
            m_GrateFlowOption = Syrofen.Hydraulics.InletElements.GrateFlowOption.ExcludeNone;
            //==Calculation Type
            m_CalculatonType = CalculationType.BackwaterAnalysis;
            m_BackwaterCalculationType = BackwaterCalculationType.DirectStep;
            
            m_GenericLossMethod = Syrofen.Hydraulics.HeadLossMethods.UpstreamVelocityHeadMethod.MaximumQV;
            
            m_CombInletGradeOption = Syrofen.Hydraulics.InletElements.CombinationCalculationOption.UseBoth;
            
            // The value 40 lies outside 1 to 4, so capacity analysis from this selector always
            // comes with UniformFlow and 0 traversals.
            if(cal==40)
            {
                m_CalculatonType = CalculationType.CapacityAnalysis;
            }
            
            m_MinimumHeadLoss = 0;
            m_MinimumTc = 5;
            m_HConvergence = 0;
            m_neglectGutterCrossSlopeForSideFlow = true;
            
            // Code that reads AASHTOCalOpt by index relies on these four slots unless a caller
            // replaces the array.
            m_AASHTOCalOpt = new double[4];
            m_AASHTOCalOpt[0] = 0.35;
            m_AASHTOCalOpt[1] = 0.25;
            m_AASHTOCalOpt[2] = 0.5;
            m_AASHTOCalOpt[3] = 1.3;
            m_AASHTOBendData = new ArrayList();
            // One Point variable p is reused, with X and Y set before each Add. X runs from 0 to
            // 90 in steps of 15 while Y rises with it, giving seven entries in ascending X order.
            Point p = new Point();
            p.X=0;
            p.Y=0;
            m_AASHTOBendData.Add(p);
            p.X = 15;
            p.Y = 0.19;
            m_AASHTOBendData.Add(p);
            p.X = 30;
            p.Y = 0.35;
            m_AASHTOBendData.Add(p);
            p.X = 45;
            p.Y = 0.47;
            m_AASHTOBendData.Add(p);
            p.X = 60;
            p.Y = 0.56;
            m_AASHTOBendData.Add(p);
            p.X = 75;
            p.Y = 0.64;
            m_AASHTOBendData.Add(p);
            p.X = 90;
            p.Y = 0.7;
            m_AASHTOBendData.Add(p);
            
            
            // Index 1 and indices 12 to 22 are 0, and indices 0 and 2 to 11 get nonzero values.
            m_HEC22CalOpt = new double[23];
            m_HEC22CalOpt[0] = 0.5;
            m_HEC22CalOpt[1] = 0;
            m_HEC22CalOpt[2] = 1;
            m_HEC22CalOpt[3] = 1;
            m_HEC22CalOpt[4] = 1;
            m_HEC22CalOpt[5] = 1;
            m_HEC22CalOpt[6] = 0.95;
            m_HEC22CalOpt[7] = 0.15;
            m_HEC22CalOpt[8] = 0.75;
            m_HEC22CalOpt[9] = 0.07;
            m_HEC22CalOpt[10] = 0.375;
            m_HEC22CalOpt[11] = 0.035;
            m_HEC22CalOpt[12] = 0;
            m_HEC22CalOpt[13] = 0;
            m_HEC22CalOpt[14] = 0;
            m_HEC22CalOpt[15] = 0;
            m_HEC22CalOpt[16] = 0;
            m_HEC22CalOpt[17] = 0;
            m_HEC22CalOpt[18] = 0;
            m_HEC22CalOpt[19] = 0;
            m_HEC22CalOpt[20] = 0;
            m_HEC22CalOpt[21] = 0;
            m_HEC22CalOpt[22] = 0;
            
        }
        #endregion Constructors
        //=============================================== All the public methods
        #region Property methods
        public int ProfileSteps
        {
            get{return m_ProfileSteps;}
            set{m_ProfileSteps = value;}
        }
        
        /// <summary>
        /// Setting this after construction only stores the value. HardCodedData does not run again,
        /// so AverageVelocityMethod, MaxNetworkTraversals and CalculatonType keep the values chosen
        /// at construction.
        /// </summary>
        public int InputPara
        {
            get{return m_InputPara;}
            set{m_InputPara = value;}
        }
        
        public int EPSHydraulicCount
        {
            get{return m_EPSHydraulicCount;}
            set{m_EPSHydraulicCount = value;}
        }
        
        
        public int NumHydrographPoints
        {
            get { return m_NumHydrographPoints; }
            set { m_NumHydrographPoints = value; }
        }
        
        public int gutterComplex
        {
            get { return m_gutterComplex; }
            set { m_gutterComplex = value; }
        }
        
        /// <summary>
        /// Reads 0 after construction when the selector chose UniformFlow or FullDepth, and 5 for
        /// SimpleAverage or WeightedAverage.
        /// </summary>
        public int MaxNetworkTraversals
        { 
            get { return m_MaxNetworkTraversals; }
            set { m_MaxNetworkTraversals = value; }
        }
        
        /// <summary>
        /// Independent of the UnitLoad list; nothing here keeps this count equal to that list's
        /// Count.
        /// </summary>
        public int NumUnitLoad
        {
            get{return m_NumUnitLoad;}
            set { m_NumUnitLoad = value; }
        }
        
        public int NumPattern
        {
            get { return m_NumPattern; }
            set { m_NumPattern = value; }
        }
        
        public int CurrentOutfallID
        {
            get { return m_CurrentOutfallID; }
            set { m_CurrentOutfallID = value; }
        }
        
        public int CurrentDay
        {
            get { return m_CurrentDay; }
            set { m_CurrentDay = value; }
        }
                
        public DateTime StartDateTime
        {
            get { return m_startDateTime; }
            set { m_startDateTime = value; }
        }
        
        public int CurrentMonth
        {
            get { return m_CurrentMonth; }
            set { m_CurrentMonth = value; }
        }     
          
        public int StartTimeHydrographIndex
        {
            get { return m_StartTimeHydrographIndex; }
            set { m_StartTimeHydrographIndex = value; }
        }
          
        public int StartTimeHydraulicIndex
        {
            get { return m_StartTimeHydraulicIndex; }
            set { m_StartTimeHydraulicIndex = value; }
        }
        
        /// <summary>
        /// Defaults to 0.001 from HardCodedData.
        /// </summary>
        public double DischargeConvergence
        {
            get { return m_DischargeConvergence; }
            set { m_DischargeConvergence = value; }
        }
        
        public double CalDurationTime
        {
            get { return m_CalDurationTime; }
            set { m_CalDurationTime = value; }
        }
        
        public double HydraulicTimeStep
        {
            get { return m_HydraulicTimeStep; }
            set { m_HydraulicTimeStep = value; }
        }
        
        public double HydrologyTimeStep
        {
            get { return m_HydrologyTimeStep; }
            set { m_HydrologyTimeStep = value; }
        }
        
        public double ConvexPeakFlowRatio
        {
            get { return m_ConvexPeakFlowRatio; }
            set { m_ConvexPeakFlowRatio = value; }
        }
        
        public double EPSRunTime
        {
            get { return m_EPSRunTime; }
            set { m_EPSRunTime = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is first using pipe full flow vel for travel time. for force main, the first iteration to compute the carrier time, 
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is first using pipe full flow vel for travel time; otherwise, <c>false</c>.
        /// </value>
        public bool IsFirstUsingPipeFullFlowVelForTravelTime
        { get; set; }       
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is system time at least tc. For Kinematic Wave, when the system time reachs the Tc or after, all the input should stay the same
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is system time at least tc; otherwise, <c>false</c>.
        /// </value>
        public bool IsSystemTimeAtLeastTc
        { get; set; }

        public double MinimumHeadLoss
        {
            get { return m_MinimumHeadLoss; }
            set { m_MinimumHeadLoss = value; }
        }
        
        /// <summary>
        /// Defaults to 5 from HardCodedData; the setter accepts any value, including zero or
        /// negative.
        /// </summary>
        public double MinimumTc
        {
            get { return m_MinimumTc; }
            set { m_MinimumTc = value; }
        }
        
        public bool IncludeConduitFlowTravelTimeInDesign
        {
            get { return m_IncludeFlowTravelTimeInDesign; }
            set { m_IncludeFlowTravelTimeInDesign = value; }
        }
        
        public double HConvergence
        {
            get { return m_HConvergence; }
            set { m_HConvergence = value; }
        }
        
        public double TractiveStress
        {
            get { return m_TractiveStress; }
            set { m_TractiveStress = value; }
        }
        
        public double CurrentStartingTime
        {
            get { return m_CurrentStartingTime; }
            set { m_CurrentStartingTime = value; }
        }
        
        /// <summary>
        /// A plain pass-through despite the expanded accessor bodies; it starts at 0 and no range
        /// is enforced.
        /// </summary>
        public double SpecificGravity
        {
            get 
            {
                return m_SpecificGravity;
            }
            set 
            {
                m_SpecificGravity = value;
            }
        }
        
        public double minConvexC
        {
            get { return m_minConvexC; }
            set { m_minConvexC = value; }
        }
        
        public bool UsePumpedLoads
        {
            get { return m_UsePumpedLoads; }
            set { m_UsePumpedLoads = value; }
        }
        
        public bool UseExplicitEquations
        {
            get { return m_UseExplicitEquations; }
            set { m_UseExplicitEquations = value; }
        }
        
        /// <summary>
        /// Defaults to true, the only boolean option HardCodedData turns on.
        /// </summary>
        public bool NeglectGutterCrossSlopeForSideFlow
        {
            get { return m_neglectGutterCrossSlopeForSideFlow; }
            set { m_neglectGutterCrossSlopeForSideFlow = value; }
        }
        
        public bool HasDetailHeadLossEPSReport
        {
            get { return m_HasDetailHeadLossEPSReport; }
            set { m_HasDetailHeadLossEPSReport = value; }
        }
        
        public bool UseHydrologyTimeStepForHydrograph
        {
            get { return m_UseHydrologyTimeStepForHydrograph; }
            set { m_UseHydrologyTimeStepForHydrograph = value; }
        }
        
        public bool UseVariableReportingTimes
        {
            get { return m_UseVariableReportingTimes; }
            set { m_UseVariableReportingTimes = value; }
        }
        
        public bool IncludeTractiveStressDesign
        {
            get { return m_IncludeTractiveStressDesign; }
            set { m_IncludeTractiveStressDesign = value; }
        }
        
        public bool IsCachingCarrierPipeTravelTime
        {
            get { return m_IsCachingCarrierPipeTravelTime; }
            set { m_IsCachingCarrierPipeTravelTime = value; }
        }
        
        public bool IsNoRationalFlowReduction
        {
            get { return m_IsNoRationalFlowReduction; }
            set { m_IsNoRationalFlowReduction = value; }
        }

        public bool UseArealReductionFactor
        {
            get { return m_UseArealReductionFactor; }
            set { m_UseArealReductionFactor = value; }
        }

        /// <summary>
        /// Returns the stored array itself, so writes to its elements change these options; the
        /// setter takes any length or null without checks.
        /// </summary>
        public double[] AASHTOCalOpt
        {
            get { return m_AASHTOCalOpt; }
            set { m_AASHTOCalOpt = value; }
        }
        
        /// <summary>
        /// Holds the seven points from HardCodedData until replaced; ArrayList stores them as
        /// object, so readers cast each element back to Point.
        /// </summary>
        public ArrayList AASHTOBendData
        {
            get { return m_AASHTOBendData; }
            set { m_AASHTOBendData = value; }
        }
        
        /// <summary>
        /// Null on a fresh instance until assigned.
        /// </summary>
        public ArrayList UnitLoad
        {
            get { return m_UnitLoad; }
            set { m_UnitLoad = value; }
        }
        
        /// <summary>
        /// Null until assigned, and not tied to NumPattern, which is set separately.
        /// </summary>
        public ArrayList Pattern
        {
            get { return m_Pattern; }
            set { m_Pattern = value; }
        }
        
        /// <summary>
        /// Null on a fresh instance; no member here creates any of the reporting time lists.
        /// </summary>
        public ArrayList HydrologyReportingTimes
        {
            get { return m_HydrologyReportingTimes; }
            set { m_HydrologyReportingTimes = value; }
        }
        
        public ArrayList HydraulicReportingTimeSteps
		{
            get { return m_HydraulicReportingTimeSteps; }
            set { m_HydraulicReportingTimeSteps = value; }
        }
        
        public ArrayList VariableReportingTimes
        {
            get { return m_VariableReportingTimes; }
            set { m_VariableReportingTimes = value; }
        }
        
        public ArrayList HydraulicReportingTimes
        {
            get { return m_HydraulicReportingTimes; }
            set { m_HydraulicReportingTimes = value; }
        }
        
        /// <summary>
        /// Returns the live 23-element array from HardCodedData, so element writes through this
        /// getter change the stored options.
        /// </summary>
        public double[] HEC22CalOpt
        {
            get { return m_HEC22CalOpt; }
            set { m_HEC22CalOpt = value; }
        }
        
        /// <summary>
        /// BackwaterAnalysis unless the constructor selector was 40.
        /// </summary>
        public CalculationType CalculatonType
        {
            get { return m_CalculatonType; }
            set { m_CalculatonType = value; }
        }
        
        /// <summary>
        /// DirectStep by default from HardCodedData.
        /// </summary>
        public BackwaterCalculationType BackwaterCalculationType
        {
            get { return m_BackwaterCalculationType; }
            set { m_BackwaterCalculationType = value; }
        }

        public RunMode RunMode
        {
            get { return m_RunMode; }
            set { m_RunMode = value; }
        }
        
        public SewerRunMode SewerRunMode
        {
            get { return m_SewerRunMode; }
            set { m_SewerRunMode = value; }
        }

        /// <summary>
        /// The default is RENDATIABased.
        /// </summary>
        public StructureLossMode StructureLossMode
        {
            get { return m_StructureLossMode; }
            set { m_StructureLossMode = value; }
        }
        
        /// <summary>
        /// Setting this does not update MaxNetworkTraversals, which HardCodedData derived only from
        /// the construction-time method.
        /// </summary>
        public AverageVelocityMethod AverageVelocityMethod
        {
            get { return m_AverageVelocityMethod; }
            set { m_AverageVelocityMethod = value; }
        }
        
        public ConsecutiveSuperMethod ConsecutiveSuperMethod
        {
            get { return m_ConsecutiveSuperMethod; }
            set { m_ConsecutiveSuperMethod = value; }
        }
        
        public FrontwaterCalculationType	FrontwaterCalcType
        {
            get { return m_FrontwaterCalculationType; }
            set { m_FrontwaterCalculationType = value; }
        }        
        
        /// <summary>
        /// Null until assigned; nothing in this class fills it, even when
        /// UseRationalFrequencyFactor is true.
        /// </summary>
        public ArrayList RationalFrequencyFactors
        {
            get { return m_RationalFrequencyFactors; }
            set { m_RationalFrequencyFactors = value; }
        }
        
        /// <summary>
        /// Both rational method flags start false.
        /// </summary>
        public bool UseRestrictRunoffCoefficientToOne{	get { return m_UseRestrictRunoffCoefficientToOne; } set { m_UseRestrictRunoffCoefficientToOne = value; }}
        public bool UseRationalFrequencyFactor{	get { return m_UseRationalFrequencyFactor; } set { m_UseRationalFrequencyFactor = value; }}	
        public DesignConduitDischargeCalculationMethod DesignConduitDischargeCalculationMethod
        {
            get { return m_conduitDischargeCalculationMethod; }
            set { m_conduitDischargeCalculationMethod = value; }
        }
        
        
        /// <summary>
        /// MaximumQV by default from HardCodedData.
        /// </summary>
        public Syrofen.Hydraulics.HeadLossMethods.UpstreamVelocityHeadMethod GenericLossMethod
        {
            get { return m_GenericLossMethod; }
            set { m_GenericLossMethod = value; }
        }
        
        /// <summary>
        /// The default is GrateFlowOption.ExcludeNone.
        /// </summary>
        public Syrofen.Hydraulics.InletElements.GrateFlowOption GrateFlowOption
        {
            get { return m_GrateFlowOption; }
            set { m_GrateFlowOption = value; }
        }
        
        public Syrofen.Hydraulics.InletElements.CombinationCalculationOption CombInletGradeOption
        {
            get { return m_CombInletGradeOption; }
            set { m_CombInletGradeOption = value; }
        }
        
        /// <summary>
        /// Returns the enum's zero member until set, since HardCodedData never assigns the sag
        /// option.
        /// </summary>
        public Syrofen.Hydraulics.InletElements.CombinationCalculationOption CombInletSagOption
        {
            get { return m_CombInletSagOption; }
            set { m_CombInletSagOption = value; }
        }
        
        /// <summary>
        /// Null on a fresh instance; callers must assign an array before indexing it.
        /// </summary>
        public int[] HydrographWriting
        {
            get { return m_HydrographWriting; }
            set { m_HydrographWriting = value; }
        }
        
        public CarryoverMethod CarryoverMathod
        {
            get { return m_CarryoverMathod; }
            set { m_CarryoverMathod = value; }
        }
        
        /// <summary>
        /// False until set.
        /// </summary>
        public bool RunH2S{ get{ return m_runH2S; } set{ m_runH2S = value; } }
        
        public int EPSHydrologyCount{ get{ return m_EPSHydrologyCount; } set{ m_EPSHydrologyCount = value; } }
        
        
        /// <summary>
        /// All five grating type values start at 0 and are stored without range checks.
        /// </summary>
        public double GratingTypePValue{ get { return m_GratingTypePValue; } set{ m_GratingTypePValue = value; } }
        public double GratingTypeQValue{ get { return m_GratingTypeQValue; } set{ m_GratingTypeQValue = value; } }
        public double GratingTypeRValue{ get { return m_GratingTypeRValue; } set{ m_GratingTypeRValue = value; } }
        public double GratingTypeSValue{ get { return m_GratingTypeSValue; } set{ m_GratingTypeSValue = value; } }
        public double GratingTypeTValue{ get { return m_GratingTypeTValue; } set{ m_GratingTypeTValue = value; } }
        
        /// <summary>
        /// Starts at 0; HardCodedData gives it no default.
        /// </summary>
        public double Cr_RunoffRoutingCoefficient{ get { return m_Cr_RunoffRoutingCoefficient; } set{ m_Cr_RunoffRoutingCoefficient = value; } }
        
        /// <summary>
        /// Starts at 0, like TractiveStress; neither value is checked against the other.
        /// </summary>
        public double TractiveStressDesignMin { get { return m_TractiveStressDesignMin; } set { m_TractiveStressDesignMin = value; } }
        
        #endregion Property methods

    }
}
