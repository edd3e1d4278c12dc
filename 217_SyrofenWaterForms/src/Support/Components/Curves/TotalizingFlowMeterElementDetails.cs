/*
 * Works out how much flow passed one element over a span of time steps, from a flow series sampled
 * at matching times in seconds. The result is split into a positive volume and a negative volume
 * held as a magnitude. An instance is built either with ready volumes or with the two series.
 * Compute then integrates the series between a start and a stop index and reports to an optional
 * progress indicator. For degenerate ranges it sets the volumes to NaN or zero instead. Net and
 * total volumes are derived from the two stored totals, and the element and type labels are read
 * from the domain data set.
 */
using System;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
	public class TotalizingFlowMeterElementDetails
	{
        private Syrofen.Domain.IDomainDataSet           m_domainDataSet                 = null;
        private int                                     m_intElementTypeID              = -1;
        private int                                     m_intElementID                  = -1;
        
        private double                                  m_doublePosVolume               = 0.0;
        private double                                  m_doubleNegVolume               = 0.0;

        private IField                                  m_fieldLabel                    = null;
        private double[]                                m_doubleFlowsOverTime           = null;
        private double[]                                m_doubleTimeInSeconds           = null;

        private bool                                    m_boolHasResults                = false;

        /// <summary>
        /// The task count and the begin and end flags come from Compute's optional arguments and
        /// decide which progress calls that run makes.
        /// </summary>
        private int                                     m_intTaskCount                  = -1;
        private bool                                    m_boolEndTask                   = false;
        private int                                     m_intLastStartIndex             = -1;
        private int                                     m_intLastStopIndex              = -1;
        private bool                                    m_boolBeginTask                 = false;


        #region Constructors

        /// <summary>
        /// Stores ready volumes with no series, so a later Compute finds FlowsOverTime null and
        /// resets both volumes to zero. The element type is looked up at once, so the data set must
        /// already be usable.
        /// </summary>
        public TotalizingFlowMeterElementDetails( IDomainDataSet domainDataSet,  int elementID,
                                                  double posVolume, double negVolume)
        {
            m_domainDataSet   = domainDataSet;
            m_intElementID    = elementID;
            m_doublePosVolume = posVolume;
            m_doubleNegVolume = negVolume;
            m_intElementTypeID = DomainDataSet.DomainElementTypeID(ElementID);
        }

        /// <summary>
        /// Keeps references to both arrays; Compute needs them to be equal in length, with each
        /// time paired to the flow at the same index.
        /// </summary>
        public TotalizingFlowMeterElementDetails( IDomainDataSet domainDataSet, int elementID,
                                                  double[] flowsOverTime, double[] timeInSeconds)
        {
            m_domainDataSet = domainDataSet;
            m_intElementID  = elementID;

            m_doublePosVolume = 0.0;
            m_doubleNegVolume = 0.0;
            m_intElementTypeID = DomainDataSet.DomainElementTypeID(ElementID);
            m_doubleFlowsOverTime = flowsOverTime;
            m_doubleTimeInSeconds = timeInSeconds;
        }
        #endregion

        /// <summary>
        /// Expects args as a task count, an end-task flag and a begin-task flag, the form the
        /// details manager passes when computing several elements under one task. Any other count
        /// runs as a stand-alone task that both begins and ends progress.
        /// </summary>
        public void Compute( int startIndex, int stopIndex, IProgressIndicator progressIndicator, params object[] args)
        {
            if (args.Length == 3)
            {
                m_intTaskCount  = (int)  args[0];
                m_boolEndTask   = (bool) args[1];
                m_boolBeginTask = (bool) args[2];
            }
            else
            {
                m_intTaskCount  = 1;
                m_boolEndTask   = true;
                m_boolBeginTask = true;
            }


            m_boolHasResults  = false;
            m_intLastStartIndex = -1;
            m_intLastStopIndex  = -1;

            // Without a flow series both volumes become zero. This return and the next two come
            // before any progress call.
            if (FlowsOverTime == null)
            {
                m_boolHasResults = false;
                PosVolume = 0.0;
                NegVolume = 0.0;
                return;
            }

            // A reversed range marks every volume NaN. Net and Tot have empty setters, so they
            // turn NaN only through Pos and Neg.
            if( stopIndex < startIndex )
            {
                NegVolume = double.NaN;
                NetVolume = double.NaN;
                PosVolume = double.NaN;
                TotVolume = double.NaN;
                m_boolHasResults = false;
                return;
            }

            // Equal indexes span no interval between samples, so all volumes are zero.
            if (stopIndex == startIndex)
            {
                NegVolume = 0.0;
                NetVolume = 0.0;
                PosVolume = 0.0;
                TotVolume = 0.0;
                m_boolHasResults = false;
                return;
            }

            // int.MaxValue, or the array length, means "to the last time step".
            if (stopIndex == int.MaxValue || stopIndex == TimeInSeconds.Length)
            {
                stopIndex = TimeInSeconds.Length - 1;
            }

            m_intLastStartIndex = startIndex;
            m_intLastStopIndex  = stopIndex;

            // Only the first element of a batch begins the task. The task is sized to TaskCount,
            // so each element's single IncrementStep below advances it by one.
            if (progressIndicator != null && BeginTask)
            {
                progressIndicator.BeginTask(TaskCount);
            }

            bool boolIsCommsFailed = false;
            PosVolume = 0.0;
            NegVolume = 0.0;

            double[] arrayFlows = FlowsOverTime;

            // Series of different lengths cannot be paired step by step, so no volumes are
            // computed and both stay at the zero just set.
            if (arrayFlows.Length != TimeInSeconds.Length)
            {
                m_boolHasResults = false;
                if (progressIndicator != null && EndTask)
                {
                    progressIndicator.EndTask();
                }
                return;
            }

            // A stop index equal to the array length was taken above as the last time step. A
            // larger one is out of range, and the progress task is still ended here.
            if (stopIndex > TimeInSeconds.Length)
            {
                m_boolHasResults = false;
                if (progressIndicator != null && EndTask)
                {
                    progressIndicator.EndTask();
                }
                return;
            }

            // Two or more intervals are summed interval by interval below; a range of exactly one
            // interval takes the shorter branch further down.
            if (stopIndex - 1 > startIndex)
            {
                IScenario activeScenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;

                INumericalEngine numericalEngine = DomainDataSet.NumericalEngine(DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());

                DoubleCollection doublecollectionTime = new DoubleCollection();
                DoubleCollection doublecollectionFlow = new DoubleCollection();

                // For a composite engine only the non-NaN samples of the range are kept, packed
                // together, and the indexes are reset to cover the packed list. For example, times
                // 0, 60, 120, 180 with flows 2, NaN, 3, 1 over 0..3 pack to times 0, 120, 180 and
                // flows 2, 3, 1, with stopIndex 3.
                if (numericalEngine is ICompositeNumericalEngine)
                {
                    for (int i = startIndex; i <= stopIndex; i++)
                    {
                        if (!double.IsNaN(arrayFlows[i]))
                        {
                            doublecollectionTime.Add(TimeInSeconds[i]);
                            doublecollectionFlow.Add(arrayFlows[i]);
                        }
                    }

                    startIndex = 0;
                    stopIndex = doublecollectionTime.Count;
                }
                else
                {
                    // Otherwise the whole series is copied, so the original indexes apply
                    // unchanged.
                    doublecollectionTime.AddRange(TimeInSeconds);
                    doublecollectionFlow.AddRange(arrayFlows);
                }

                // Each interval's volume is the flow at its earlier sample times its length, so
                // the flow at the last sample is never used. Times 0, 60, 120 with flows 2, -1, 5
                // over 0..2 put 2 × 60 = 120 into PosVolume and 60 into NegVolume. The Count check
                // ends the loop at the packed list's end, where stopIndex equals its count.
                for (int i = startIndex + 1; i <= stopIndex; i++)
                {
                    if (i >= doublecollectionTime.Count)
                        break;

                    double doubleVolume = doublecollectionFlow[i - 1] * (doublecollectionTime[i] - doublecollectionTime[i - 1]);
                    // Any volume that MathLibrary.IsPositive rejects is added by its magnitude to
                    // NegVolume.
                    if (MathLibrary.IsPositive(doubleVolume))
                    {
                        PosVolume += doubleVolume;
                    }
                    else
                    {
                        NegVolume += Math.Abs(doubleVolume);
                    }

                }

            }
            else if (stopIndex - 1 == startIndex && !double.IsNaN(arrayFlows[startIndex]))
            {
                // Here stopIndex is startIndex + 1, so both branches below use the same later
                // sample. If the start flow is NaN, neither volume changes, yet the run still ends
                // with results set.
                double doubleVolume = double.NaN;

                if (startIndex + 1 < TimeInSeconds.Length)
                {
                    doubleVolume = arrayFlows[startIndex] * (TimeInSeconds[startIndex + 1] - TimeInSeconds[startIndex]);
                }
                else
                {
                    doubleVolume = arrayFlows[startIndex] * (TimeInSeconds[stopIndex] - TimeInSeconds[startIndex]);
                }

                // The test here is >= 0, so a zero volume goes to PosVolume.
                if (doubleVolume >= 0)
                {
                    PosVolume += doubleVolume;
                }
                else
                {
                    NegVolume += Math.Abs(doubleVolume);
                }
            }

            // Each run advances progress by one step; the task is ended only when EndTask was
            // passed as true or defaulted to it.
            if (progressIndicator != null)
            {
                progressIndicator.IncrementStep();
                if (EndTask)
                {
                    progressIndicator.EndTask();
                }
            }

            // boolIsCommsFailed is never set to true above, so reaching this point marks the
            // results present.
            m_boolHasResults = !boolIsCommsFailed;
        }

        #region Properties
        public int ElementTypeID
        {
            get
            {
                return m_intElementTypeID;
            }
        }

        public string ElementTypeLabel 
        {
            get
            {
                // Maps the type id to its standard type name and looks that name up in the current
                // text resources; the setter discards values.
                return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName( ElementTypeID )];
            }

            set
            {}
        }

        public int ElementID
        {
            get
            {
                return m_intElementID;
            }
        }

        public string ElementLabel
        {
            get
            {
                // Ids of zero or below have no label and give an empty string.
                if (ElementID > 0)
                {
                    return (string) LabelField.GetValue( ElementID );
                }

                return string.Empty;
            }
        }

        public double[] FlowsOverTime
        {
            get
            {
                return m_doubleFlowsOverTime;
            }
            set
            {
                m_doubleFlowsOverTime = value;
            }
        }

        public double[] TimeInSeconds
        {
            get
            {
                return m_doubleTimeInSeconds;
            }
            set
            {
                m_doubleTimeInSeconds = value;
            }
        }
        #endregion

        #region "Testing"
        /// <summary>
        /// Compute stores NegVolume as a magnitude, so net is Pos minus Neg and total is their sum:
        /// 120 and 60 give a net of 60 and a total of 180. Both setters discard values.
        /// </summary>
        public double NetVolume
        {
            get{ return PosVolume - Math.Abs(NegVolume);}
            set{}
        }

        public double NegVolume
        {
            get{ return m_doubleNegVolume;}
            set{ m_doubleNegVolume = value;}
        }

        public double PosVolume
        {
            get{  return m_doublePosVolume;}
            set{  m_doublePosVolume = value;}
        }

        public double TotVolume
        {
            get { return PosVolume + NegVolume; }
            set { }
        }
        #endregion

        private IDomainDataSet  DomainDataSet
        {
            get{ return m_domainDataSet;}
        }

        private IField LabelField
        {
            get
            {
                if (m_fieldLabel == null)
                {
                    // Built on first use and then reused. It covers all modeling element types, so
                    // one field serves the label of any element.
                    m_fieldLabel = DomainDataSet.FieldManager.ModelingElementField("Label", 
                                                                                   ModelingElementType.All, 
                                                                                   0);
                }

                return m_fieldLabel;
            }
        }

        private int TaskCount
        {
            get
            {
                return m_intTaskCount;
            }
        }

        private bool BeginTask
        {
            get
            {
                return m_boolBeginTask;
            }
        }

        private bool EndTask
        {
            get
            {
                return m_boolEndTask;
            }
        }
	}
}
