using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Hydrology.Runoff
{
    /// <summary>
    /// Holds per-time-step rainfall and runoff depth series for one catchment. Every series is
    /// sized from the length given to the constructor and can later be shortened together by Trim.
    /// </summary>
    public class RunoffDepthOutput : HHOutputElementBase,
                                          IRunoffDepthOutput
    {
        double[] m_rainfallDepth;
        double[] m_incrementalRainfallDepth;
        double[] m_accummulativeRainfallDepth;

        double[] m_perviousAccummulativeRunoffDepth;
        double[] m_perviousIncrementalRunoffDepth;
        double[] m_connectedImperviousAccummulativeRunoffDepth;
        double[] m_connectedImperviousIncrementalRunoffDepth;

        double[] m_weightedIncrementalRunoffdepth;  

        double m_doubleRainfallStartTime;
        double m_doubleRainfallIncrement;
        double m_doubleRainfallEndTime;

        int m_intLength;

        /// <summary>
        /// Duration is stored as RainfallEndTime. Length fixes the size of each series when it is
        /// first read, so it must be the number of time steps expected.
        /// </summary>
        public RunoffDepthOutput(double start, double increment, double duration, int length)
            : base(DataType.fNoData, String.Empty, (int)ModelingElementType.RunoffCatchment, 
                                                   (int)OutputElementType.RunoffDepth, 0, 0)
        {
            RainfallStartTime = start;
            RainfallIncrement = increment;
            RainfallEndTime = duration;
            Length = length;
        }

        /// <summary>
        /// Shortens every series to npts entries so that they stay the same length. When npts is
        /// not below Length nothing changes, so this can only shrink.
        /// </summary>
        public void Trim(int npts)
        {
            // Length itself is not updated here. A series first read after a trim is still created
            // with the original Length, so it ends up longer than the trimmed ones.
            if (npts < Length)
            {
                // Array.Resize on a series that was never read creates a new array of npts zeros,
                // so after a trim every series exists. A caller still holding the old array keeps
                // the untrimmed copy.
                Array.Resize(ref m_rainfallDepth, npts);
                Array.Resize(ref m_incrementalRainfallDepth, npts);
                Array.Resize(ref m_accummulativeRainfallDepth, npts);

                Array.Resize(ref m_perviousAccummulativeRunoffDepth, npts);
                Array.Resize(ref m_perviousIncrementalRunoffDepth, npts);
                Array.Resize(ref m_connectedImperviousAccummulativeRunoffDepth, npts);
                Array.Resize(ref m_connectedImperviousIncrementalRunoffDepth, npts);
                Array.Resize(ref m_weightedIncrementalRunoffdepth, npts);
             }
        }

        /// <summary>
        /// Return category type for organizing output below the Scenario Summary node.
        /// </summary>
        public override OutputSectionType SectionType
        {
            get
            {
                return OutputSectionType.Hydrology;
            }
        }

        #region Public Properties

        #region Input Values

        public double RainfallStartTime { get { return m_doubleRainfallStartTime; }
            private set { m_doubleRainfallStartTime = value; }
        }
        public double RainfallIncrement { get { return m_doubleRainfallIncrement; }
            private set { m_doubleRainfallIncrement = value;  }
        }
        public double RainfallEndTime { get { return m_doubleRainfallEndTime; }
            private set { m_doubleRainfallEndTime = value; }
        }

        #endregion Input Values

        #region Output Hyetograph Values

        /// <summary>
        /// Rainfall Depth or Precipitation Depth
        /// </summary>
        public double[] RainfallDepth 
        { 
            // Each series is created on first read as an array of zeros of size Length, so callers
            // fill it in place by index rather than assigning a new array.
            get 
            {
                if (m_rainfallDepth == null)
                {
                    m_rainfallDepth = new double[Length];
                }
                return m_rainfallDepth; 
            } 
        }
        
        /// <summary>
        /// Rainfall Depth Incremental
        /// </summary>
        public double[] RainfallDepthIncremental 
        { 
            get 
            {
                if (m_incrementalRainfallDepth == null)
                {
                    m_incrementalRainfallDepth = new double[Length];
                }
                return m_incrementalRainfallDepth; 
            } 
        }

        /// <summary>
        /// Rainfall Depth Accumulative
        /// </summary>
        public double[] RainfallDepthAccumulative 
        { 
            get 
            {
                if (m_accummulativeRainfallDepth == null)
                {
                    m_accummulativeRainfallDepth = new double[Length];
                }
                return m_accummulativeRainfallDepth; 
            } 
        }

        #endregion Output Hyetograph Values

        #region Runoff Summary Values

        /// <summary>
        /// Pervious Accumulative Runoff Depth
        /// </summary>
        public double[] PerviousAccumulativeRunoffDepth
        {
            get
            {
                if (m_perviousAccummulativeRunoffDepth == null)
                {
                    m_perviousAccummulativeRunoffDepth = new double[Length];
                }
                return m_perviousAccummulativeRunoffDepth;
            }
        }

        /// <summary>
        /// Pervious Incremental Runoff Depth
        /// </summary>
        public double[] PerviousIncrementalRunoffDepth
        {
            get
            {
                if (m_perviousIncrementalRunoffDepth == null)
                {
                    m_perviousIncrementalRunoffDepth = new double[Length];
                }
                return m_perviousIncrementalRunoffDepth;
            }
        }

        /// <summary>
        /// Impervious Connected Accumulative Runoff Depth
        /// </summary>
        public double[] ImperviousConnectedAccumulativeRunoffDepth
        {
            get
            {
                if (m_connectedImperviousAccummulativeRunoffDepth == null)
                {
                    m_connectedImperviousAccummulativeRunoffDepth = new double[Length];
                }
                return m_connectedImperviousAccummulativeRunoffDepth;
            }
        }

        /// <summary>
        /// Impervious Connected Incremental Runoff Depth
        /// </summary>
        public double[] ImperviousConnectedIncrementalRunoffDepth
        {
            get
            {
                if (m_connectedImperviousIncrementalRunoffDepth == null)
                {
                    m_connectedImperviousIncrementalRunoffDepth = new double[Length];
                }
                return m_connectedImperviousIncrementalRunoffDepth;
            }
        }

        /// <summary>
        /// Weighted Incremental Runoff Depth
        /// </summary>
        public double[] WeightedIncrementalRunoffDepth
        {
            get
            {
                // The combined incremental runoff depth has the same lazy creation and trim rules
                // as the other series.
                if (m_weightedIncrementalRunoffdepth == null)
                {
                    m_weightedIncrementalRunoffdepth = new double[Length];
                }
                return m_weightedIncrementalRunoffdepth;
            }
        }

        #endregion Runoff Summary Values
        
        /// <summary>
        /// Length
        /// </summary>
        private int Length { get { return m_intLength; } set { m_intLength = value; } }

        #endregion Public Properties 
    }
}
