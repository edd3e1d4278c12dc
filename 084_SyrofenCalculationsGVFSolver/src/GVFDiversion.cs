/*
 * Holds the data for one flow diversion: a label, identifiers and indexes tying it to network
 * nodes and a conduit, a set of flow quantities, per-step arrays and a rating curve. The only
 * behaviour is DivertedFlow, which returns zero for non-positive total flow and otherwise reads
 * the diverted amount off the rating curve through GVFTools.getCurveValue. The constructor gives
 * the rating curve an empty list, so DivertedFlow can be called before any points are added; every
 * other member starts at its type's default. Nothing here derives one flow from another or keeps
 * identifiers, indexes and the Pipe reference in agreement; callers fill and read them.
 */
namespace Syrofen.Calculations.GVFSolver
{
    using System.Collections;


    #region GVFDiversion

    public class GVFDiversion
    {
        #region business methods

        /// <summary>
        /// Zero or negative total flow short-circuits to zero without consulting the curve.
        /// Positive flow goes to the curve lookup, and its result is returned as is and not stored
        /// in any field.
        /// </summary>
        public double DivertedFlow(double totalQ)
        {
            double nQ = 0;

            if (totalQ <= 0)
                return nQ;

            return GVFTools.getCurveValue(m_RatingCurve, totalQ, 1);
        }
        #endregion
        #region Properties
        public string Label
        {
            get
            {
                return m_Label;
            }
            set
            {
                m_Label = value;
            }
        }

        /// <summary>
        /// The identifier and index properties are plain stored integers; none is validated or
        /// resolved here.
        /// </summary>
        public int HmiID
        {
            get
            {
                return m_HmiID;
            }
            set
            {
                m_HmiID = value;
            }
        }

        public int NetOutID
        {
            get
            {
                return m_NetOutID;
            }
            set
            {
                m_NetOutID = value;
            }
        }

        /// <summary>
        /// The ID and Index of each end node are separate fields; setting one does not update the
        /// other.
        /// </summary>
        public int UpstreamNodeID
        {
            get
            {
                return m_UpstreamNodeID;
            }
            set
            {
                m_UpstreamNodeID = value;
            }
        }

        public int DnstreamNodeID
        {
            get
            {
                return m_DnstreamNodeID;
            }
            set
            {
                m_DnstreamNodeID = value;
            }
        }

        public int UpstreamNodeIndex
        {
            get
            {
                return m_UpstreamNodeIndex;
            }
            set
            {
                m_UpstreamNodeIndex = value;
            }
        }

        public int DnstreamNodeIndex
        {
            get
            {
                return m_DnstreamNodeIndex;
            }
            set
            {
                m_DnstreamNodeIndex = value;
            }
        }

        /// <summary>
        /// Stored apart from the Pipe reference; assigning Pipe does not change PipeIndex or
        /// PipeID.
        /// </summary>
        public int PipeIndex
        {
            get
            {
                return m_PipeIndex;
            }
            set
            {
                m_PipeIndex = value;
            }
        }

        public int PipeID
        {
            get
            {
                return m_PipeID;
            }
            set
            {
                m_PipeID = value;
            }
        }

        /// <summary>
        /// The flow properties are stored values only; DivertedFlow neither reads nor writes any of
        /// them.
        /// </summary>
        public double Flow
        {
            get
            {
                return m_Flow;
            }
            set
            {
                m_Flow = value;
            }
        }

        public double HydraulicFlow
        {
            get
            {
                return m_HydraulicFlow;
            }
            set
            {
                m_HydraulicFlow = value;
            }
        }

        public double FixedAdditionalFlow
        {
            get
            {
                return m_FixedAdditionalFlow;
            }
            set
            {
                m_FixedAdditionalFlow = value;
            }
        }

        public double FixedKnownFlow
        {
            get
            {
                return m_FixedKnownFlow;
            }
            set
            {
                m_FixedKnownFlow = value;
            }
        }

        public double RationalFlow
        {
            get
            {
                return m_RationalFlow;
            }
            set
            {
                m_RationalFlow = value;
            }
        }

        public double DiversionCA
        {
            get
            {
                return m_DiversionCA;
            }
            set
            {
                m_DiversionCA = value;
            }
        }

        public double DiversionRat
        {
            get
            {
                return m_DiversionRat;
            }
            set
            {
                m_DiversionRat = value;
            }
        }

        public double DWFlow
        {
            get
            {
                return m_DWFlow;
            }
            set
            {
                m_DWFlow = value;
            }
        }

        public double WWFlow
        {
            get
            {
                return m_WWFlow;
            }
            set
            {
                m_WWFlow = value;
            }
        }

        public double PumpFlow
        {
            get
            {
                return m_PumpFlow;
            }
            set
            {
                m_PumpFlow = value;
            }
        }

        public double Population
        {
            get
            {
                return m_Population;
            }
            set
            {
                m_Population = value;
            }
        }

        public double Infiltration
        {
            get
            {
                return m_Infiltration;
            }
            set
            {
                m_Infiltration = value;
            }
        }

        public double PartialAreaFlow
        {
            get
            {
                return m_PartialAreaFlow;
            }
            set
            {
                m_PartialAreaFlow = value;
            }
        }

        public double DiversionFlowTime
        {
            get
            {
                return m_DiversionFlowTime;
            }
            set
            {
                m_DiversionFlowTime = value;
            }
        }

        public double DiversionIntensityUp
        {
            get
            {
                return m_DiversionIntensityUp;
            }
            set
            {
                m_DiversionIntensityUp = value;
            }
        }

        public double NoneUnitFlow
        {
            get
            {
                return m_NoneUnitFlow;
            }
            set
            {
                m_NoneUnitFlow = value;
            }
        }

        /// <summary>
        /// Returns the stored array itself, so a caller writing its elements changes this
        /// diversion's data; null until assigned.
        /// </summary>
        public double[] EPSFlow
        {
            get
            {
                return m_EPSFlow;
            }
            set
            {
                m_EPSFlow = value;
            }
        }

        /// <summary>
        /// Same sharing as EPSFlow: the caller gets the stored array, which is null until assigned.
        /// </summary>
        public double[] EPSFixedFlow
        {
            get
            {
                return m_EPSFixedFlow;
            }
            set
            {
                m_EPSFixedFlow = value;
            }
        }

        /// <summary>
        /// Null until assigned; element writes through the returned array change this diversion's
        /// data.
        /// </summary>
        public double[] UnitBaseFlow
        {
            get
            {
                return m_UnitBaseFlow;
            }
            set
            {
                m_UnitBaseFlow = value;
            }
        }

        /// <summary>
        /// Null until assigned, and shared with the caller like the other arrays.
        /// </summary>
        public double[] UnitCount
        {
            get
            {
                return m_UnitCount;
            }
            set
            {
                m_UnitCount = value;
            }
        }

        /// <summary>
        /// Returns the live list that DivertedFlow reads, so points added through it affect the
        /// next lookup; assigning null leaves DivertedFlow passing null to the lookup for positive
        /// flows.
        /// </summary>
        public ArrayList RatingCurve
        {
            get
            {
                return m_RatingCurve;
            }
            set
            {
                m_RatingCurve = value;
            }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public bool InSameNetwork
        {
            get
            {
                return m_InSameNetwork;
            }
            set
            {
                m_InSameNetwork = value;
            }
        }
        /// <summary>
        /// Conduit reference, null until assigned.
        /// </summary>
        public GVFConduit Pipe
        {
            get
            {
                return m_Pipe;
            }
            set
            {
                m_Pipe = value;
            }
        }

        /// <summary>
        /// Starts false through its field initializer; nothing in this class sets it.
        /// </summary>
        public bool HasDiversionDataError
        {
            get
            {
                return m_hasDiversionDataError;
            }
            set
            {
                m_hasDiversionDataError = value;
            }
        }
        #endregion
        #region data members
        private string m_Label;
        private bool m_InSameNetwork;
        private int m_HmiID;
        private int m_NetOutID;
        private int m_UpstreamNodeID;
        private int m_DnstreamNodeID;

        private int m_UpstreamNodeIndex;
        private int m_DnstreamNodeIndex;
        private int m_PipeIndex;
        private int m_PipeID;
        private double m_Flow;
        private double m_HydraulicFlow;
        private double m_FixedAdditionalFlow;
        private double m_FixedKnownFlow;
        private double m_RationalFlow;
        private double m_DiversionCA;
        private double m_DiversionRat;
        private double m_DiversionFlowTime;
        private double m_DiversionIntensityUp;
        private double m_NoneUnitFlow;
        private double m_DWFlow;
        private double m_WWFlow;
        private double m_Population;
        private double m_PumpFlow;
        private double m_Infiltration;
        private double m_PartialAreaFlow;
        private double[] m_EPSFlow;
        private double[] m_EPSFixedFlow;
        private double[] m_UnitBaseFlow;
        private double[] m_UnitCount;
        private ArrayList m_RatingCurve;
        private GVFConduit m_Pipe;
        private bool m_hasDiversionDataError = false;
        #endregion
        #region constructors
        /// <summary>
        /// Only the rating curve gets an instance here; Label, Pipe and the arrays stay null.
        /// </summary>
        public GVFDiversion()
        {
            m_RatingCurve = new ArrayList();
        }
        #endregion
    }
    #endregion
}
