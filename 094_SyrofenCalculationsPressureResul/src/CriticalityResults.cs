/*
 * Holds the system-wide values of a criticality run together with an ArrayList of per-case
 * CriticalityStatisticsResult records. The reader fills the scalar values and appends cases one at
 * a time in stream order. The maximum and average shortfall are set by the reader from those cases
 * rather than read from the stream.
 */
using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
    /// <summary>
    /// CriticalityResults
    /// </summary>
    public class CriticalityResults
    {
        public double get_SystemDemanded() {return m_SystemDemanded;}
        public void set_SystemDemanded(double val) {m_SystemDemanded = val;}
        public double get_MaxRequiredShortfallPercent() {return m_MaxRequiredShortfallPercent;}
        public void set_MaxRequiredShortfallPercent(double val) {m_MaxRequiredShortfallPercent = val;}
        public double get_MinRequiredPressure() {return m_MinRequiredPressure;}
        public void set_MinRequiredPressure(double val) {m_MinRequiredPressure = val;}

        public double get_MaxSystemShortfallPercent() { return m_MaxSystemShortfallPercent; }
        public void set_MaxSystemShortfallPercent(double value) { m_MaxSystemShortfallPercent = value; }

        public double get_AvgSystemShortfallPercent() { return m_AvgSystemShortfallPercent; }
        public void set_AvgSystemShortfallPercent(double value) { m_AvgSystemShortfallPercent = value; }

        public bool get_AreSegmentsBasedOnValving() { return m_AreSegmentsBasedOnValving; }
        public void set_AreSegmentsBasedOnValving(bool value) { m_AreSegmentsBasedOnValving = value; }

        public bool get_AreSegmentsBasedOnHydraulics() { return m_AreSegmentsBasedOnHydraulics; }
        public void set_AreSegmentsBasedOnHydraulics(bool value) { m_AreSegmentsBasedOnHydraulics = value; }

        /// <summary>
        /// The index is 0-based, unlike the reader's 1-based ids. An out-of-range index throws
        /// ArgumentOutOfRangeException, and an entry of another type returns null.
        /// </summary>
        public CriticalityStatisticsResult get_StatisticsResult(int i) { return m_StatisticsResult[i] as CriticalityStatisticsResult; }
        public void set_StatisticsResult(int i, CriticalityStatisticsResult value) { m_StatisticsResult[i] = value; }

        public void Add_StatisticsResult(CriticalityStatisticsResult sr)
        {
            m_StatisticsResult.Add(sr);
        }
        /// <summary>
        /// Returns the live list, so callers that add or remove entries change these results.
        /// </summary>
        public ArrayList get_StatisticsResults() {return m_StatisticsResult;}

        /// <summary>
        /// CriticalityResults constructor
        ///
        /// </summary>
        public CriticalityResults()
        {
            // The list always exists, so an empty result reports Count 0 instead of failing.
            m_StatisticsResult = new ArrayList();
        }

        private double m_SystemDemanded;
        private double m_MaxRequiredShortfallPercent;
        private double m_MinRequiredPressure;

        /// <summary>
        /// Both values are derived by the reader while reading cases and are not written back by
        /// it.
        /// </summary>
        private double m_AvgSystemShortfallPercent;
        private double m_MaxSystemShortfallPercent;
        private bool m_AreSegmentsBasedOnValving;
        private bool m_AreSegmentsBasedOnHydraulics;

        private ArrayList m_StatisticsResult;
    }
}
