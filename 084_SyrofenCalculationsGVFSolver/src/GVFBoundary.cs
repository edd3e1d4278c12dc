/*
 * Holds the state of a boundary node in the solver: elevations, flows, inflow volumes, catchment
 * inputs, upstream index lists and time-series arrays, each exposed through a plain get/set
 * property. The constructor creates the rating curve, the upstream pipe, node and inlet gutter
 * index lists, the diversion list, and the System, Local and Lost arrays. Every other reference
 * field starts null until its setter runs. getDsElevation chooses the downstream elevation from
 * the boundary type, using the invert unless a type-specific value applies.
 * SetOutfallInvertElevation derives the invert from a conduit invert and the node constraint's
 * sump depth.
 */
using System;
using System.Collections;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.GVFSolver
{
    /// <summary>
    /// Stores the data for GVF Boundary; contains parameters specific for when a junction is a boundary condition
    /// </summary>
    public class GVFBoundary : GVFNodeBase
    {
        private bool m_IsRouted;
        private bool m_IsDummyOutfall;
        private bool m_HasDiversionIn;
        private bool m_HasPumpedFlow;
        /// <summary>
        /// Used as the downstream elevation only for UserDefinedTwType boundaries.
        /// </summary>
        private double m_OutfallElevation;
        /// <summary>
        /// Default downstream elevation for every boundary type without its own rule, and the base
        /// for the BoundaryNormalType offset.
        /// </summary>
        private double m_Invert;
        private double m_groundElev;
        /// <summary>
        /// Used by getDsElevation only for Crown boundaries.
        /// </summary>
        private double m_CrownElevation;
        /// <summary>
        /// Also the lookup input for the rating curve of ElevationFlowCurveType boundaries.
        /// </summary>
        private double m_Discharge;
        private double m_LoadingFlow;
        /// <summary>
        /// Read by getDsElevation only for TimeElevationType boundaries.
        /// </summary>
        private double m_HydraulicGradeLine;
        /// <summary>
        /// Starts at negative infinity so the first recorded RENDATIA always replaces it.
        /// </summary>
        private double m_MaxRENDATIA = Double.NegativeInfinity;
        private double m_TimeMaxRENDATIA;
        private double m_InflowVolume;
        private double m_LocalInflowVolume;
        private double m_ArealReductionFactor;

        private double m_catchmentTc;
        private double m_catchmentArea;
        private double m_catchmentRationalC;
        private double m_catchmentFixedFlow;
        /// <summary>
        /// These arrays are not created by the constructor and stay null until their setters assign
        /// them.
        /// </summary>
        private double[] m_EPSRendatia;
        private double[] m_EPSFlow;
        private double m_EPSFixedFlow;
        private double[] m_SystemUnitBaseFlow;
        private double[] m_SystemUnitCount;


        /// <summary>
        /// Created empty by the constructor; getDsElevation passes it with m_Discharge to
        /// GVFTools.getCurveValue.
        /// </summary>
        private ArrayList m_RatingCurve;
        private ArrayList m_UpPipeIndex;
        private ArrayList m_UpNodeIndex;
        private ArrayList m_UpInletGutIndex;
        /// <summary>
        /// Not created by the constructor, so these lists are null until assigned.
        /// </summary>
        private ArrayList m_EPSPumpFlow;
        private ArrayList m_LocalInflow;
        private ArrayList m_DiversionInIndex;
        private BoundaryConditionTypeEnum m_aBoundaryType;
        private double[] m_System;
        private double[] m_Lost;
        private double[] m_Local;
        private NodeLocalConstraint m_nodeConstraint;

        public GVFBoundary()
            : base()
        {
            m_RatingCurve = new ArrayList();
            m_UpPipeIndex = new ArrayList();
            m_UpNodeIndex = new ArrayList();
            m_UpInletGutIndex = new ArrayList();
            m_DiversionInIndex = new ArrayList();

            // Fixed sizes: System gets 8 slots, Local and Lost 7 each; the setters can later swap
            // in arrays of any length.
            m_System = new double[8];
            m_Local = new double[7];
            m_Lost = new double[7];
        }

        /// <summary>
        /// Tests the type with separate ifs rather than else-if; since the field holds one value,
        /// at most one branch applies, and any other type returns m_Invert.
        /// </summary>
        public double getDsElevation()
        {
            double dsElevation = m_Invert;

            if (m_aBoundaryType == BoundaryConditionTypeEnum.UserDefinedTwType)
            {
                dsElevation = m_OutfallElevation;
            }
            if (m_aBoundaryType == BoundaryConditionTypeEnum.BoundaryNormalType)
            {
                // Example: an invert of 100.0 returns 100.0001, so the result sits Epsilon4 above
                // the invert rather than on it.
                dsElevation = m_Invert + GVFEngine.Epsilon4;   //0.0001[ft]
            }
            if (m_aBoundaryType == BoundaryConditionTypeEnum.Crown)
            {
                dsElevation = m_CrownElevation;
            }

            if (m_aBoundaryType == BoundaryConditionTypeEnum.ElevationFlowCurveType)
            {
                // The rating curve is read with the current Discharge, so Discharge must be set
                // before calling for this type.
                dsElevation = GVFTools.getCurveValue(m_RatingCurve, m_Discharge, 0);
            }

            // A time-elevation boundary with a NaN RENDATIA falls back to the invert.
            if (m_aBoundaryType == BoundaryConditionTypeEnum.TimeElevationType && !double.IsNaN(m_HydraulicGradeLine))
            {
                dsElevation = m_HydraulicGradeLine;
            }
            return dsElevation;
        }

        /// <summary>
        /// NodeConstraint must be set first, or the member access throws NullReferenceException.
        /// Example: a minimum conduit invert of 95.0 with a desired sump depth of 1.5 gives an
        /// invert of 93.5.
        /// </summary>
        public void SetOutfallInvertElevation(double minConduitInvert)
        {
            Invert = minConduitInvert - NodeConstraint.DesiredSumpDepth;
        }

        public double OutfallElevation
        {
            get { return m_OutfallElevation; }
            set { m_OutfallElevation = value; }
        }

        public double Invert
        {
            get { return m_Invert; }
            set { m_Invert = value; }
        }

        public double EPSFixedFlow
        {
            get { return m_EPSFixedFlow; }
            set { m_EPSFixedFlow = value; }
        }

        public double CrownElevation
        {
            get { return m_CrownElevation; }
            set { m_CrownElevation = value; }
        }
        public double Discharge
        {
            get { return m_Discharge; }
            set { m_Discharge = value; }
        }
        public double LoadingFlow
        {
            get { return m_LoadingFlow; }
            set { m_LoadingFlow = value; }
        }
        /// <summary>
        /// The setter can also lower the value; no comparison with the stored maximum happens here.
        /// </summary>
        public double MaxRENDATIA
        {
            get { return m_MaxRENDATIA; }
            set { m_MaxRENDATIA = value; }
        }
        public double InflowVolume
        {
            get { return m_InflowVolume; }
            set { m_InflowVolume = value; }
        }
        public double LocalInflowVolume
        {
            get { return m_LocalInflowVolume; }
            set { m_LocalInflowVolume = value; }
        }
        /// <summary>
        /// Starts at 0.0 and changes only through this setter.
        /// </summary>
        public double TimeMaxRENDATIA
        {
            get { return m_TimeMaxRENDATIA; }
            set { m_TimeMaxRENDATIA = value; }
        }
        public double ArealReductionFactor
        {
            get { return m_ArealReductionFactor; }
            set { m_ArealReductionFactor = value; }
        }
        public double CatchmentTc
        {
            get { return m_catchmentTc; }
            set { m_catchmentTc = value; }
        }
        public double CatchmentArea
        {
            get { return m_catchmentArea; }
            set { m_catchmentArea = value; }
        }
        public double CatchmentRationalC
        {
            get { return m_catchmentRationalC; }
            set { m_catchmentRationalC = value; }
        }
        public double CatchmentFixedFlow
        {
            get { return m_catchmentFixedFlow; }
            set { m_catchmentFixedFlow = value; }
        }
        /// <summary>
        /// The setter replaces the constructor's 8-slot array with no length check.
        /// </summary>
        public double[] System
        {
            get { return m_System; }
            set { m_System = value; }
        }
        public double[] Local
        {
            get { return m_Local; }
            set { m_Local = value; }
        }
        public double[] Lost
        {
            get { return m_Lost; }
            set { m_Lost = value; }
        }
        public double HydraulicGradeLine
        {
            get { return m_HydraulicGradeLine; }
            set { m_HydraulicGradeLine = value; }
        }
        /// <summary>
        /// Replacing the list also changes what getDsElevation reads for ElevationFlowCurveType
        /// boundaries.
        /// </summary>
        public ArrayList RatingCurve
        {
            get { return m_RatingCurve; }
            set { m_RatingCurve = value; }
        }
        public ArrayList UpPipeIndex
        {
            get { return m_UpPipeIndex; }
            set { m_UpPipeIndex = value; }
        }
        public ArrayList UpNodeIndex
        {
            get { return m_UpNodeIndex; }
            set { m_UpNodeIndex = value; }
        }
        public ArrayList UpInletGutIndex
        {
            get { return m_UpInletGutIndex; }
            set { m_UpInletGutIndex = value; }
        }

        public ArrayList DiversionInIndex
        {
            get { return m_DiversionInIndex; }
            set { m_DiversionInIndex = value; }
        }
        /// <summary>
        /// Null until assigned, since the constructor does not create it.
        /// </summary>
        public ArrayList EPSPumpFlow
        {
            get { return m_EPSPumpFlow; }
            set { m_EPSPumpFlow = value; }
        }

        public ArrayList LocalInflow
        {
            get { return m_LocalInflow; }
            set { m_LocalInflow = value; }
        }

        /// <summary>
        /// Null until assigned, like EPSFlow and the SystemUnit arrays.
        /// </summary>
        public double[] EPSRendatia
        {
            get { return m_EPSRendatia; }
            set { m_EPSRendatia = value; }
        }
        public double[] EPSFlow
        {
            get { return m_EPSFlow; }
            set { m_EPSFlow = value; }
        }
        public BoundaryConditionTypeEnum aBoundaryType
        {
            get { return m_aBoundaryType; }
            set { m_aBoundaryType = value; }
        }
        /// <summary>
        /// Must be assigned before SetOutfallInvertElevation runs.
        /// </summary>
        public NodeLocalConstraint NodeConstraint
        {
            get { return m_nodeConstraint; }
            set { m_nodeConstraint = value; }
        }

        public double GroundElevation
        {
            get { return m_groundElev; }
            set { m_groundElev = value; }

        }

        public double[] SystemUnitBaseFlow
        {
            get { return m_SystemUnitBaseFlow; }
            set { m_SystemUnitBaseFlow = value; }

        }
        public double[] SystemUnitCount
        {
            get { return m_SystemUnitCount; }
            set { m_SystemUnitCount = value; }

        }
        public bool HasDiversionIn
        {
            get { return m_HasDiversionIn; }
            set { m_HasDiversionIn = value; }
        }
        public bool HasPumpedFlow
        {
            get { return m_HasPumpedFlow; }
            set { m_HasPumpedFlow = value; }
        }
        public bool IsRouted
        {
            get { return m_IsRouted; }
            set { m_IsRouted = value; }
        }
        public bool IsDummyOutfall
        {
            get { return m_IsDummyOutfall; }
            set { m_IsDummyOutfall = value; }
        }

    }

}
