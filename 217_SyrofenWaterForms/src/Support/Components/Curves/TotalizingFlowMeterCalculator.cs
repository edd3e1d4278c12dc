/*
 * Integrates sampled flow over time into volumes, kept as a forward (positive) total and a reverse
 * (negative) total. Each sample interval adds flow[j] × (time[j+1] − time[j]), so flows in cfs and
 * times in seconds give cubic feet. The overload that takes element ids writes one positive and
 * one negative volume per element into a details manager, adding rows on first use or overwriting
 * them by position, and zeroes the running totals after each element. The shorter overload sums
 * one grand total across all elements, and first drops NaN samples when the active result
 * connection translates time steps. The manager class builds calculators from three-item argument
 * arrays and exposes five display fields bound to calculator properties.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;


namespace Syrofen.Water.Forms.Support.Components.Curves
{
    /// <summary>
    /// Calculate total volume in the time series results.
    /// </summary>
    public class TotalizingFlowMeterCalculator
    {
        #region Private Data
        /// <summary>
        /// Running sum of positive interval volumes. It is reset at the start of each compute call,
        /// and the per-element overload also resets it after each element is written.
        /// </summary>
        private double m_doubleTotalPositiveVolume;
        /// <summary>
        /// Running sum of the magnitudes of negative interval volumes, so it is never negative
        /// except when set to NaN for a reversed range.
        /// </summary>
        private double m_doubleTotalNegativeVolume;
        /// <summary>
        /// One double[] of flow samples per element, indexed in step with m_doubleTimeInSeconds;
        /// the per-element overload pairs entry i with elementIDs[i].
        /// </summary>
        private IList m_listFlowInCfsPerElementId;
        /// <summary>
        /// Sample times shared by every element's flow array; interval j spans times j and j+1.
        /// </summary>
        private double[] m_doubleTimeInSeconds;
        /// <summary>
        /// Start index of the last range actually integrated, or -1 when the last call returned
        /// before integrating.
        /// </summary>
        private int m_intLastStartIndex;
        /// <summary>
        /// Stop index of the last integrated range, recorded after int.MaxValue has been replaced
        /// by the last sample index; -1 otherwise.
        /// </summary>
        private int m_intLastStopIndex;
        /// <summary>
        /// True only after a compute call reaches its end without meeting an out-of-range stop
        /// index.
        /// </summary>
        private bool m_boolHasResults;
        private int m_elementTypeId;
        /// <summary>
        /// Read only by the aggregate overload, to find the active scenario and the main numerical
        /// engine.
        /// </summary>
        private IDomainDataSet m_domainDataSet;
        #endregion

        #region Constructors
        /// <summary>
        /// Stores the inputs without checking them; null arrays are accepted here and make either
        /// compute method return with no results.
        /// </summary>
        public TotalizingFlowMeterCalculator( int elementTypeId, IDomainDataSet domainDataSet
                                             , IList flowInCfsPerElementId, double[] timeInSeconds)
            : base()
        {
            m_elementTypeId = elementTypeId;
            m_domainDataSet = domainDataSet;
            m_listFlowInCfsPerElementId = flowInCfsPerElementId;
            m_doubleTimeInSeconds = timeInSeconds;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// This function computes total volume in an Array of Time for an Array of Element..
        /// </summary>
        /// <param name="startIndex"> Index of start time</param>
        /// <param name="stopIndex"> Index of stop time</param>
        /// <param name="elementDetailsManager"> An Array of Time Based Data for an Array of Elements</param>
        public void ComputeTotalVolume(int startIndex, int stopIndex, IProgressIndicator progressIndicator
                                       , HmIDCollection elementIDs
                                       , TotalizingFlowMeterElementDetailsManager elementDetailsManager)
        {
            /// memorize if this is the first time we've added a report
            bool elementDetailsIsFirstBatchOfAdds = (elementDetailsManager.Count == 0);

            // Results are reset before any check, so an early return leaves zero totals,
            // HasResults false and last indices of -1 rather than values from a previous call.
            m_boolHasResults = false;
            m_doubleTotalPositiveVolume = 0.0;
            m_doubleTotalNegativeVolume = 0.0;
            m_intLastStartIndex = -1;
            m_intLastStopIndex = -1;

            // Flows and ids are paired by position, so missing inputs or differing counts end the
            // call before any manager row is touched.
            if (null == m_listFlowInCfsPerElementId || null == m_doubleTimeInSeconds || null == elementIDs)
            {
                m_boolHasResults = false;
                return;
            }

            else if (m_listFlowInCfsPerElementId.Count != elementIDs.Count)
            {
                m_boolHasResults = false;
                return;
            }

            /// stop before start
            if (stopIndex < startIndex)
            {
                // A reversed range writes NaN volumes for every element, so the values read as
                // undefined rather than zero.
                for (int i = 0; i < m_listFlowInCfsPerElementId.Count; i++)
                {
                    int elementID = elementIDs[i];

                    // If the manager was empty on entry, a row is appended per element in order;
                    // otherwise row i is overwritten, which relies on the manager's rows already
                    // being in the same order as elementIDs.
                    if (elementDetailsIsFirstBatchOfAdds)
                    {
                        elementDetailsManager.Add(new object[] { ElementTypeId, elementID, double.NaN, double.NaN });
                    }
                    else
                    {
                        TotalizingFlowMeterElementDetails element =
                            (TotalizingFlowMeterElementDetails)elementDetailsManager.Elements()[i];
                        element.PosVolume = double.NaN;
                        element.NegVolume = double.NaN;
                    }
                }

                m_doubleTotalNegativeVolume = double.NaN;
                m_doubleTotalPositiveVolume = double.NaN;
                m_boolHasResults = false;

                return;
            }
            /// stop is equal to start
            else if (stopIndex == startIndex)
            {
                // An empty range writes zero volumes for every element, yet HasResults still ends
                // false.
                for (int i = 0; i < m_listFlowInCfsPerElementId.Count; i++)
                {
                    int elementID = elementIDs[i];

                    if (elementDetailsIsFirstBatchOfAdds)
                    {
                        elementDetailsManager.Add(new object[] { ElementTypeId, elementID, 0.0, 0.0 });
                    }
                    else
                    {
                        TotalizingFlowMeterElementDetails element =
                            (TotalizingFlowMeterElementDetails)elementDetailsManager.Elements()[i];
                        element.PosVolume = 0.0;
                        element.NegVolume = 0.0;
                    }
                }

                m_doubleTotalNegativeVolume = 0.0;
                m_doubleTotalPositiveVolume = 0.0;
                m_boolHasResults = false;

                return;
            }

            // int.MaxValue is treated as "through the last sample" and is replaced by the last
            // index before it is recorded in LastStopIndex.
            if (stopIndex == int.MaxValue)
                stopIndex = m_doubleTimeInSeconds.Length - 1;

            m_intLastStartIndex = startIndex;
            m_intLastStopIndex = stopIndex;

            // The progress task has one step per element.
            if (null != progressIndicator)
                progressIndicator.BeginTask(m_listFlowInCfsPerElementId.Count);


            bool invalidIndexFound = false;

            // With no elements the loop is skipped, the totals stay zero and HasResults ends true.
            if (m_listFlowInCfsPerElementId.Count == 0)
            {
                m_doubleTotalPositiveVolume = 0.0;
                m_doubleTotalNegativeVolume = 0.0;
            }

            for (int i = 0; i < m_listFlowInCfsPerElementId.Count; i++)
            {
                double[] flowInCfsPerElementId = (double[])m_listFlowInCfsPerElementId[i];
                int elementID = elementIDs[i];
                //each element has element id, array of times, array of flow. 3 params that go together. 

                if (flowInCfsPerElementId.Length != m_doubleTimeInSeconds.Length)
                {
                    // A flow array whose length differs from the time array ends the call at once:
                    // rows already written for earlier elements stay, later elements get no row,
                    // and HasResults stays false.
                    m_boolHasResults = false;
                    if (null != progressIndicator)
                        progressIndicator.EndTask();
                    return;
                }

                else if (stopIndex > m_doubleTimeInSeconds.Length)
                {
                    // A stop index past the sample count ends the loop without writing this or
                    // later elements, and HasResults becomes false.
                    invalidIndexFound = true;
                    break;
                }

                else if (stopIndex - 1 > startIndex)
                {
                    // Integrates intervals start through stop−1 with the flow at each interval's
                    // left end. E.g. flows [2, −1, 3], times [0, 10, 30], start 0, stop 2: j=0
                    // adds 2×10 = 20 to positive, j=1 adds 1×20 = 20 to negative, and the flow at
                    // index 2 is never used.
                    for (int j = startIndex; j <= stopIndex - 1; j++)
                    {
                        // An interval whose starting flow is NaN is left out of both totals.
                        if (!double.IsNaN(flowInCfsPerElementId[j]))
                        {
                            // When stop equals the sample count, the last j would read time j+1
                            // past the end; the loop stops there instead.
                            if (j >= flowInCfsPerElementId.Length || j + 1 >= m_doubleTimeInSeconds.Length || j >= m_doubleTimeInSeconds.Length)
                            {
                                break;
                            }
                            double doubleVol = flowInCfsPerElementId[j] * (m_doubleTimeInSeconds[j + 1] - m_doubleTimeInSeconds[j]);

                            // A zero volume lands in the positive bucket; negative volumes are
                            // stored as magnitudes.
                            if (doubleVol >= 0) 
                            {
                                m_doubleTotalPositiveVolume += doubleVol;
                            }
                            else
                            {
                                m_doubleTotalNegativeVolume += System.Math.Abs(doubleVol);
                            }
                        }
                    }
                }

                else if (stopIndex - 1 == startIndex && !double.IsNaN(flowInCfsPerElementId[startIndex]))
                {
                    // A one-interval range multiplies the start flow by one time step. If start is
                    // the last index, the else branch measures from start to the last time, an
                    // interval of zero length.
                    double doubleVol = double.NaN;
                    if (startIndex + 1 < m_doubleTimeInSeconds.Length)
                    {
                        doubleVol = flowInCfsPerElementId[startIndex] *
                            (m_doubleTimeInSeconds[startIndex + 1] - m_doubleTimeInSeconds[startIndex]);
                    }
                    else
                    {
                        doubleVol = flowInCfsPerElementId[startIndex] *
                            (m_doubleTimeInSeconds[m_doubleTimeInSeconds.Length - 1] - m_doubleTimeInSeconds[startIndex]);
                    }

                    if (doubleVol >= 0) 
                    {
                        m_doubleTotalPositiveVolume += doubleVol;
                    }
                    else
                    {
                        m_doubleTotalNegativeVolume += System.Math.Abs(doubleVol);
                    }
                }

                if (null != progressIndicator)
                    progressIndicator.IncrementStep();

                // The totals here cover this element alone, because they are zeroed below before
                // the next element.
                if (elementDetailsIsFirstBatchOfAdds)
                {
                    ///// add to running total list
                    elementDetailsManager.Add(new object[] { ElementTypeId, elementID, TotalPositiveVolume, TotalNegativeVolume });
                }
                else
                {
                    TotalizingFlowMeterElementDetails element =
                        (TotalizingFlowMeterElementDetails)elementDetailsManager.Elements()[i];
                    element.PosVolume = TotalPositiveVolume;
                    element.NegVolume = TotalNegativeVolume;
                }

                // Because of this reset, TotalPositiveVolume and TotalNegativeVolume read zero
                // after this overload finishes; the per-element values live only in the manager
                // rows.
                m_doubleTotalNegativeVolume = 0.0;
                m_doubleTotalPositiveVolume = 0.0;
            }

            if (null != progressIndicator)
                progressIndicator.EndTask();
            // HasResults is true when every element was processed without an out-of-range stop
            // index.
            m_boolHasResults = !invalidIndexFound;
        }

        /// <summary>
        /// Sums positive and negative volume over every element for the range into one pair of
        /// totals, with no per-element output; the totals are not reset between elements, so they
        /// add up across the whole flow list.
        /// </summary>
        public void ComputeTotalVolume(int startIndex, int stopIndex, IProgressIndicator progressIndicator)
        {

            m_boolHasResults = false;
            m_doubleTotalPositiveVolume = 0.0;
            m_doubleTotalNegativeVolume = 0.0;
            m_intLastStartIndex = -1;
            m_intLastStopIndex = -1;

            // No id list is used here, so only the two data arrays are checked.
            if (null == m_listFlowInCfsPerElementId || null == m_doubleTimeInSeconds)
            {
                m_boolHasResults = false;
                return;
            }

            /// stop before start
            if (stopIndex < startIndex)
            {
                // As in the other overload, a reversed range gives NaN totals and an empty range
                // zero totals, both with HasResults false.
                m_doubleTotalPositiveVolume = double.NaN;
                m_doubleTotalNegativeVolume = double.NaN;
                m_boolHasResults = false;
                return;
            }
            /// stop is equal to start
            else if (stopIndex == startIndex)
            {
                m_doubleTotalPositiveVolume = 0.0;
                m_doubleTotalNegativeVolume = 0.0;
                m_boolHasResults = false;
                return;
            }

            if (stopIndex == int.MaxValue)
                stopIndex = m_doubleTimeInSeconds.Length - 1;

            m_intLastStartIndex = startIndex;
            m_intLastStopIndex = stopIndex;

            if (null != progressIndicator)
                progressIndicator.BeginTask(m_listFlowInCfsPerElementId.Count);


            bool invalidIndexFound = false;

            if (m_listFlowInCfsPerElementId.Count == 0)
            {
                m_doubleTotalPositiveVolume = 0.0;
                m_doubleTotalNegativeVolume = 0.0;
            }

            for (int i = 0; i < m_listFlowInCfsPerElementId.Count; i++)
            {
                double[] flowInCfsPerElementId = (double[])m_listFlowInCfsPerElementId[i];
                //each element has element id, array of times, array of flow. 3 params that go together. 

                if (flowInCfsPerElementId.Length != m_doubleTimeInSeconds.Length)
                {
                    m_boolHasResults = false;
                    if (null != progressIndicator)
                        progressIndicator.EndTask();
                    return;
                }

                else if (stopIndex > m_doubleTimeInSeconds.Length)
                {
                    invalidIndexFound = true;
                    break;
                }

                else if (stopIndex - 1 > startIndex)
                {
                    // The active scenario and the main engine are looked up again for each
                    // element; they decide which samples are kept.
                    IScenario scenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                    INumericalEngine engine = DomainDataSet.NumericalEngine(DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
                    
                    DoubleCollection timeInSeconds = new DoubleCollection();
                    DoubleCollection flowInCfsPerElementIdToUse = new DoubleCollection();

                    int iStartIndexToUse = startIndex;
                    int iStopIndexToUse = stopIndex;

                    // When a composite engine's active engine reads through a translating
                    // time-step connection, only the non-NaN samples from start to stop are kept,
                    // so a NaN gap is spanned by the interval from the previous valid sample.
                    // Otherwise the full arrays are copied and the original indices are used.
                    if (engine is ICompositeNumericalEngine)
                    {
                        INumericalEngine activeNumericalEngine = ((ICompositeNumericalEngine)engine).GetActiveNumericalEngine(scenario.Id);
                        if (activeNumericalEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection )
                        {
                            // Reads up to index stopIndex inclusively, but never past the last
                            // sample.
                            for (int k = startIndex; k <= stopIndex && k < m_doubleTimeInSeconds.Length; k++)
                            {
                                if (!double.IsNaN(flowInCfsPerElementId[k]))
                                {
                                    timeInSeconds.Add(m_doubleTimeInSeconds[k]);
                                    flowInCfsPerElementIdToUse.Add(flowInCfsPerElementId[k]);
                                }
                            }

                            // After compaction the indices refer to the compacted lists. E.g.
                            // times [0,10,20,30], flows [2,NaN,4,1], range 0–3 keeps times
                            // [0,20,30] and flows [2,4,1], giving 2×20 + 4×10 = 80; the last kept
                            // flow is not used.
                            iStartIndexToUse = 0;
                            iStopIndexToUse = timeInSeconds.Count;
                        }
                        else
                        {
                            timeInSeconds.AddRange(m_doubleTimeInSeconds);
                            flowInCfsPerElementIdToUse.AddRange(flowInCfsPerElementId);
                        }

                    }
                    else
                    {
                        timeInSeconds.AddRange(m_doubleTimeInSeconds);
                        flowInCfsPerElementIdToUse.AddRange(flowInCfsPerElementId);
                    }

                    // Step j uses the flow at j−1 over the interval ending at time j, the same
                    // left-end rule as the other overload, so the loop starts at start+1.
                    for (int j = iStartIndexToUse + 1; j <= iStopIndexToUse; j++)
                    {
                        // With the compacted stop index equal to Count, this check is what ends
                        // the loop at the last kept sample.
                        if(j >= timeInSeconds.Count)
                        {
                            break;
                        }
                        
                        if (!double.IsNaN( flowInCfsPerElementIdToUse[j - 1]))
                        {

                            double doubleVol = flowInCfsPerElementIdToUse[j - 1] * (timeInSeconds[j] - timeInSeconds[j - 1]);

                            // Volumes that MathLibrary.IsPositive does not accept go to the
                            // negative bucket as magnitudes.
                            if (MathLibrary.IsPositive(doubleVol))
                            {
                                m_doubleTotalPositiveVolume += doubleVol;
                            }
                            else
                            {
                                m_doubleTotalNegativeVolume += System.Math.Abs(doubleVol);
                            }
                        }

                    }
                }

                else if (stopIndex - 1 == startIndex && !double.IsNaN(flowInCfsPerElementId[startIndex]))
                {
                    // Same one-interval rule as in the per-element overload, but added to the
                    // running totals shared by all elements.
                    double doubleVol = double.NaN;
                    if (startIndex + 1 < m_doubleTimeInSeconds.Length)
                    {
                        doubleVol = flowInCfsPerElementId[startIndex] *
                            (m_doubleTimeInSeconds[startIndex + 1] - m_doubleTimeInSeconds[startIndex]);
                    }
                    else
                    {
                        doubleVol = flowInCfsPerElementId[startIndex] *
                            (m_doubleTimeInSeconds[m_doubleTimeInSeconds.Length - 1] - m_doubleTimeInSeconds[startIndex]);
                    }

                    if (doubleVol >= 0) 
                    {
                        m_doubleTotalPositiveVolume += doubleVol;
                    }
                    else
                    {
                        m_doubleTotalNegativeVolume += System.Math.Abs(doubleVol);
                    }
                }

                if (null != progressIndicator)
                    progressIndicator.IncrementStep();

            }

            if (null != progressIndicator)
                progressIndicator.EndTask();
            // HasResults is true when the loop finished without an out-of-range stop index.
            m_boolHasResults = !invalidIndexFound;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Element Type Id
        /// </summary>
        public int ElementTypeId
        {
            get
            {
                return m_elementTypeId;
            }

            set
            {
            }
        }

        /// <summary>
        /// Element Type Label
        /// </summary>
        public string ElementTypeLabel
        {
            get
            {
                // The label is looked up again on every read.
                return GetElementTypeLabel();
            }

            set
            {
            }
        }

        public bool HasResults
        {
            get
            {
                return m_boolHasResults;
            }

            set
            {
            }
        }

        /// <summary>
        /// Array of discharge results to be used
        /// in T/F/M calculations.
        /// </summary>
        public IList FlowInCfsPerElementId
        {
            get
            {
                return m_listFlowInCfsPerElementId;
            }

            set
            {
                m_listFlowInCfsPerElementId = value;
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

        public int LastStartIndex
        {
            get
            {
                return m_intLastStartIndex;
            }

            set
            {
            }
        }

        public int LastStopIndex
        {
            get
            {
                return m_intLastStopIndex;
            }

            set
            {
            }
        }

        public double TotalPositiveVolume
        {
            get
            {
                return m_doubleTotalPositiveVolume;
            }

            set
            {
            }
        }

        public double TotalNegativeVolume
        {
            get
            {
                return m_doubleTotalNegativeVolume;
            }

            set
            {
            }
        }

        /// <summary>
        /// Positive volume minus the negative magnitude; e.g. 20 forward and 20 reverse give a net
        /// of 0.
        /// </summary>
        public double NetVolume
        {
            get
            {
                return (TotalPositiveVolume - System.Math.Abs(TotalNegativeVolume));
            }

            set
            {
            }
        }

        /// <summary>
        /// Adds both magnitudes, so 20 forward and 20 reverse give 40.
        /// </summary>
        public double TotalVolume
        {
            get
            {
                return (TotalPositiveVolume + TotalNegativeVolume);
            }

            set
            {
            }
        }
        #endregion

        /// <summary>
        /// Type ids below 1 give an empty label; others are mapped to a standard element type name,
        /// which is then looked up as localized text.
        /// </summary>
        private string GetElementTypeLabel()
        {
            if (ElementTypeId < 1)
                return string.Empty;

            string standardDomainElementTypeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(ElementTypeId);
            return TextManager.Current[standardDomainElementTypeName];
        }

        #region Private Properties 

        private IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }

        #endregion

    }

    /// <summary>
    /// Presents the calculator list manager as a collection-typed field: every id gets the same
    /// manager, bulk reads return null, and writes are ignored.
    /// </summary>
    public class TotalizingFlowMeterCalculatorCollectionField : ICollectionField
    {
        #region Instance Variables
        private ICollectionFieldListManager m_collection;

        #endregion

        #region Constructors

        public TotalizingFlowMeterCalculatorCollectionField(ICollectionFieldListManager collection)
        {
            m_collection = collection;
        }
        #endregion

        #region ICollectionField Members

        /// <summary>
        /// Hands back the manager given to the constructor, not a new empty one, so DefaultValue is
        /// that same manager too.
        /// </summary>
        public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
        {
            return Collection;
        }
        #endregion

        #region IField Members

        public object GetValue(int id)
        {
            return Collection;
        }

        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            return null;
        }

        public System.Collections.IDictionary GetValues()
        {
            return null;
        }

        #endregion

        #region IEditField Members

        public void SetValues(SetValuesOperation operation, object value)
        {
        }

        public void SetValue(int id, object value)
        {
        }

        public object DefaultValue
        {
            get
            {
                return GetEmptyCollectionFieldListManager();
            }
        }

        public int Id
        {
            get
            {
                return 1;
            }
        }

        public string Notes
        {
            get
            {
                return string.Empty;
            }

            set
            {
            }
        }

        public string Name
        {
            get
            {
                return "TotalizingFlowMeterCalculatorCollectionField";
            }
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Collection;
            }
        }

        public string Label
        {
            get
            {
                return TextManager.Current[Name];
            }

            set
            {
            }
        }

        #endregion

        #region IField Members


        public string Category
        {
            get
            {
                return TextManager.Current["TotalizingFlowMeterResults"];
            }

            set
            {
            }
        }
        #endregion

        #region Private Properties

        private ICollectionFieldListManager Collection
        {
            get
            {
                return m_collection;
            }
        }
        #endregion

    }

    /// <summary>
    /// Holds TotalizingFlowMeterCalculator objects and describes the five columns shown for them:
    /// element type label, net, positive, negative and total volume.
    /// </summary>
    public class TotalizingFlowMeterCalculatorManager : SelectableObjectListManagerBase, ICollectionFieldListManager
    {
        #region Private Data
        FieldCollection m_fields;
        IDomainDataSet m_domainDataSet;
        private IDictionary m_fieldDictionary;
        #endregion

        #region Constructors
        public TotalizingFlowMeterCalculatorManager(IDomainDataSet domainDataSet)
        {
            m_domainDataSet = domainDataSet;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Fields are built on the first call and reused afterwards.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if(null == m_fields)
                InitializeFieldCollection();

            return Fields;
        }
        #endregion

        #region Public Properties

        public override Type ElementType
        {
            get { return typeof(TotalizingFlowMeterCalculator); }
        }
        #endregion

        #region Base Class Overrides

        /// <summary>
        /// Expects exactly three arguments: element type id, flow list and time array; the manager
        /// supplies its own domain data set. Arguments of other types fail in the casts below.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            if (aarrayArgs.Length != 3)
            {
                throw new System.InvalidOperationException("Parameters must have 3 items.  int, IList and double[]");
            }

            return new TotalizingFlowMeterCalculator((int)aarrayArgs[0], DomainDataSet, (System.Collections.IList)aarrayArgs[1],(double[])aarrayArgs[2]);
        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }
        #endregion
        #region IObjectListManager Members

        public int Insert(int position)
        {
            return 0;
        }

        public IField Field(string name)
        {
            // The dictionary is built by SupportedFields, so that is called first.
            SupportedFields();
            // Hashtable returns null for an unknown name, so a misspelt field name yields null
            // rather than an exception.
            return (IField)FieldDictionary[name];
        }

        public void Clear()
        {
            Elements().Clear();
        }
        #endregion
        private void InitializeFieldCollection()
        {
            // Capacity five matches the five fields added below. Each field binds a definition to
            // a calculator property by name, so those property names must match the calculator's.
            m_fields = new FieldCollection(5);

            Fields.Add(new ObjectListAttributeModel(NewElementTypeLabelAttributeDefinition(), this, "ElementTypeLabel"));
            Fields.Add(new ObjectListAttributeModel(NewNetVolumeAttributeDefintiion(), this, "NetVolume"));
            Fields.Add(new ObjectListAttributeModel(NewPositiveVolumeAttributeDefinition(), this, "TotalPositiveVolume"));
            Fields.Add(new ObjectListAttributeModel(NewNegativeVolumeAttributeDefinition(), this, "TotalNegativeVolume"));
            Fields.Add(new ObjectListAttributeModel(NewTotalVolumeAttributeDefinition(), this, "TotalVolume"));

            // Field names are the lookup keys for Field; Hashtable.Add throws if two fields share
            // a name.
            m_fieldDictionary = new Hashtable(Fields.Count);
            for (int i = 0; i < Fields.Count; ++i)
            {
                FieldDictionary.Add(Fields[i].Name, Fields[i]);
            }
        }

        private IAttributeDefinition NewElementTypeLabelAttributeDefinition()
        {
            // The label field is a plain string with no unit.
            return new DisconnectedAttributeDefinition("ElementTypeLabel", typeof(string),
                string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                 "TotalizingFlowMeterCalculatorElementTypeLabel",
                 "domainStandardFieldsCategory",
                null, string.Empty);
        }

        //TotalizingFlowMeterCalculatorNetVolume
        private IAttributeDefinition NewNetVolumeAttributeDefintiion()
        {
            // Volume fields are in cubic feet with four significant figures and default 0.0,
            // matching cfs integrated over seconds.
            return new DisconnectedAttributeDefinition("NetVolume", typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SigFigs4),
                Unit.CubicFeet, ChoiceValidaterFactory.Current.None(), "TotalizingFlowMeterCalculatorNetVolume"
                , "domainStandardFieldsCategory", null, 0.0);
        }

        private IAttributeDefinition NewPositiveVolumeAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("PositiveVolume", typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SigFigs4), Unit.CubicFeet
                , ChoiceValidaterFactory.Current.None(),
                "TotalizingFlowMeterCalculatorPositiveVolume", "domainStandardFieldsCategory", null, 0.0);
        }

        private IAttributeDefinition NewNegativeVolumeAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("NegativeVolume", typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SigFigs4), Unit.CubicFeet
                , ChoiceValidaterFactory.Current.None(),
                "TotalizingFlowMeterCalculatorNegativeVolume", "domainStandardFieldsCategory", null, 0.0);
        }

        private IAttributeDefinition NewTotalVolumeAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("TotalVolume", typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SigFigs4), Unit.CubicFeet
                , ChoiceValidaterFactory.Current.None(),
                "TotalizingFlowMeterCalculatorTotalVolume", "domainStandardFieldsCategory", null, 0.0);
        }

        #region Private Properties

        private FieldCollection Fields
        {
            get
            {
                return m_fields;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }

        private System.Collections.IDictionary FieldDictionary
        {
            get
            {
                return m_fieldDictionary;
            }
        }

        #endregion
    }
}
