/*
 * A conduit between two FenleLix nodes, with section, roughness, length and invert data plus the
 * catchments that drain to it. Each end's invert either follows the node at that end or uses a
 * stored value. OrientTowardsNode turns the conduit end for end if needed so that its stop node is
 * the given node. It then passes orientation on to the start node.
 */
using System.Collections.Generic;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixConduit : FenleLixElement
    {
        #region convenience methods

        public FenleLixConduitSectionType SectionType
        {
            get
            {
                return _SectionType;
            }
            set
            {
                _SectionType=value;
            }
        }

        public double Diameter { get; set; }
        public double ManningsRoughness { get; set; }
        public double DarcyE { get; set; }//roughness
        public double Length { get; set; }
        public FenleLixNode StartNode { get; set; }
        public FenleLixNode StopNode { get; set; }
        public bool SetInvertToUpstream { get; set; }
        public double UpstreamInvert { get; set; }
        public bool SetInvertToDownstream { get; set; }
        public double DownstramInvert { get; set; }
        public double InjectedFlow { get; set; }
        public int BarrelCount{get;set;}
        public double InletCoefficient { get; set; }

        public FenleLixUserDefinedSection IrregularSection
        {
            get
            {
                return _IrregularSection;
            }
            set
            {
                _IrregularSection = value;
            }
        }

        public FenleLixStandardCatalogSection PreDefinedSection { get; set; }
        

        /// <summary>
        /// When SetInvertToUpstream is set, StartNode's invert is used and UpstreamInvert is
        /// ignored, so StartNode must not be null.
        /// </summary>
        public double GetUpstreamInvert()
        {
            if (SetInvertToUpstream)
            {
                return StartNode.Invert;
            }
            return UpstreamInvert;
        }

        /// <summary>
        /// Mirrors GetUpstreamInvert for the stop end, using StopNode and DownstramInvert.
        /// </summary>
        public double GetDownstreamInvert()
        {
            if (SetInvertToDownstream)
            {
                return StopNode.Invert;
            }
            return DownstramInvert;
        }

        public bool HasCatchment { get { return _Catchments.Count > 0; } }

        /// <summary>
        /// A live list, so callers add catchments to it directly. HasCatchment reads its count.
        /// </summary>
        public List<FenleLixCatchment> Catchments { get { return _Catchments; } }

        #endregion

        #region network orientation

        /// <summary>
        /// Reverses the conduit only when StopNode is not the given node; a conduit A→B oriented
        /// towards A becomes B→A. In either case it is marked as oriented before StartNode is asked
        /// to continue.
        /// </summary>
        public void OrientTowardsNode(FenleLixNode node)
        {
            if (StopNode != node)
            {
                ReversePipe();
            }
            HasBeenOriented = true;
            StartNode.OrientTowardsOutflowPipe();
        }

        /// <summary>
        /// Swaps the invert flags and stored inverts along with the nodes. This keeps
        /// GetUpstreamInvert and GetDownstreamInvert describing the same physical ends after the
        /// swap.
        /// </summary>
        private void ReversePipe()
        {
            FenleLixNode oldStart = StartNode;
            StartNode = StopNode;
            StopNode = oldStart;

            var oldInletSettings = SetInvertToUpstream;
            SetInvertToUpstream = SetInvertToDownstream;
            SetInvertToDownstream = oldInletSettings;

            double oldInverts = UpstreamInvert;
            UpstreamInvert = DownstramInvert;
            DownstramInvert = oldInverts;
        }
#endregion

        #region private data
        private List<FenleLixCatchment> _Catchments=new List<FenleLixCatchment>();
        private FenleLixUserDefinedSection _IrregularSection;
        private FenleLixConduitSectionType _SectionType;
        #endregion
    }
}
