/*
 * Models a transition node between conduits that reports itself as a zero-length "Manhole"
 * element. It keeps its own upstream and downstream links, two flags and a rim elevation.
 * InitializeData first runs the inherited dependent-data step, then sets the rim to the highest
 * crown among the connected conduits: the downstream crown of each incoming conduit and the
 * upstream crown of each outgoing one.
 */
using System;

namespace Syrofen.StormSewer.Support.InRoads.Data
{
    public class InRoadsCrossSection : InRoadsTransition
    {
        public override int DomainElementType()
        {
            return 9; //cSSCrossSection;
        }

        public override string GetElementType()
        {
            // The element type is "Manhole" whatever TreatAsManhole or IsCrossSection hold.
            return "Manhole";
        }
        public override double GetElementLength()
        {
            // A node has no length of its own, so this is always 0.0.
            return 0.0;
        }

        public override void SetValuesToRecordSet(Syrofen.Domain.DaoInterop.DaoRecordset pRecord)
        {
            base.SetValuesToRecordSet(pRecord);
        }

        public override bool IsTransition()
        { return true; }

        #region UpstreamLink
        public InRoadsLink UpstreamLink
        {
            get { return m_upstreamLink; }
            set { m_upstreamLink = value; }
        }
        private InRoadsLink m_upstreamLink;
        #endregion
        
        #region DownstreamLink
        public InRoadsLink DownstreamLink
        {
            get { return m_downstreamLink; }
            set { m_downstreamLink = value; }
        }
        private InRoadsLink m_downstreamLink;
        #endregion

        #region TreatAsManhole
        public bool TreatAsManhole
        {
            get { return m_TreatAsManhole; }
            set { m_TreatAsManhole = value; }
        }
        private bool m_TreatAsManhole;
        #endregion

        #region RimElevation

        public double RimElevation
        {
            get { return m_RimElevation; }
            set { m_RimElevation = value; }
        }
        private double m_RimElevation;
        #endregion

        #region IsCrossSection

        public bool IsCrossSection { get { return m_isCrossSection; } set { m_isCrossSection = value; } }
        private bool m_isCrossSection; 

        #endregion

        /// <summary>
        /// Called by the cross-section importer: as a transition's, the
        /// inverts of the conduits and the highest crown as the rim, kept in this class's own rim.
        /// </summary>
        public new void InitializeData()
        {
            // The method is declared new rather than override, so it runs only when the caller
            // holds an InRoadsCrossSection-typed reference.
            InitializeDependentData();
            m_RimElevation = GetMaximumCrownElevation();
        }

        /// <summary>
        /// The result starts from double.MinValue so that any real crown replaces it, and with no
        /// conduits at all it stays double.MinValue. Example: incoming downstream crowns of 101.5
        /// and 100.8 and an outgoing upstream crown of 102.0 give a rim of 102.0.
        /// </summary>
        private double GetMaximumCrownElevation()
        {
            double max = double.MinValue;

            for (int inc = 0; inc < IncomingConduits.Count; inc++)
            {
                max = Math.Max(max, IncomingConduits[inc].GetDownstreamCrownElevation());
            }

            for (int outc = 0; outc < OutgoingConduits.Count; outc++)
            {
                max = Math.Max(max, OutgoingConduits[outc].GetUpstreamCrownElevation());
            }

            return max;
        }
    }
}
