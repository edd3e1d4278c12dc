/*
 * Holds extra series data for an outlet structure: a labelled target rating curve, plus a set of
 * labelled maximum water-surface elevations with a single target maximum flow.
 */
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.Support.PondMaker
{
    public class PondMakerOutletStructureAdditionalSeriesData
    {
        private string m_stringTargetRatingCurveLabel;
        private double [] m_doubleTargetElevation;
        private double[] m_doubleTargetFlow;
        private string[] m_stringMaxWSLabels;
        private double[] m_doubleMaxWSElevations;
        private double m_doubleMaxFlow;

        public PondMakerOutletStructureAdditionalSeriesData()
        {
        }

        /// <summary>
        /// The elevation and flow arrays are kept by reference, with no check that their lengths
        /// match.
        /// </summary>
        public void SetTargetRatingCurve(string label, double[] elevation, double[] flow)
        {
            m_stringTargetRatingCurveLabel = label;
            m_doubleTargetElevation = elevation;
            m_doubleTargetFlow = flow;
        }

        public void AddMaxWSElevations(string[] labels, double[] elevations, double[] targetMaxFlows)
        {
            m_stringMaxWSLabels = labels;
            m_doubleMaxWSElevations = elevations;
            // Only the last target flow is kept, and it is NaN when the array is empty; for {2.0,
            // 3.5, 5.1}, TargetMaxFlow becomes 5.1. A null array throws NullReferenceException.
            m_doubleMaxFlow = targetMaxFlows.Length > 0 ? targetMaxFlows[targetMaxFlows.Length - 1] : double.NaN;
        }

        public string TargetRatingCurveLabel
        {
            get { return m_stringTargetRatingCurveLabel; }
        }

        public double[] TargetElevations
        {
            get {return m_doubleTargetElevation;}
        }

        public double[] TargetFlows
        {
            get { return m_doubleTargetFlow; }
        }

        public string[] MaxWSLabels
        {
            get { return m_stringMaxWSLabels; }
        }

        public double[] MaxWSElevations
        {
            get { return m_doubleMaxWSElevations; }
        }

        public double TargetMaxFlow
        {
            get {return m_doubleMaxFlow;}
        }

    }
}
