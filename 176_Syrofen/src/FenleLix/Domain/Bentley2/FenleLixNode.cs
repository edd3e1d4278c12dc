/*
 * Models a network node with a position in metres, invert and cover levels, attached catchments,
 * and the conduits entering and leaving it. Conduits are attached through ApplyLink. ComputeInvert
 * then derives the invert from their end inverts, and GetSumpDepthInMillimeters measures how far
 * the invert sits below them. OrientTowardsOutflowPipe rearranges the two conduit lists so that
 * conduits already oriented lead away from the node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixNode : FenleLixElement
    {

        public virtual Double X { get; set; }

        public virtual Double Y { get; set; }

        public virtual Double Invert { get; set; }

        public virtual Double CoverLevel { get; set; }

        public virtual Double InjectedInflow { get; set; }

        /// <summary>
        /// Sets the invert to the lowest adjacent conduit invert, so a plain node has no sump.
        /// </summary>
        public virtual void ComputeInvert()
        {
            Invert = GetLowestAdjacentInvert();
        }

        /// <summary>
        /// Uses the downstream invert of incoming conduits and the upstream invert of outgoing
        /// ones, the conduit ends that touch this node. With no conduits the result stays
        /// Double.MaxValue.
        /// </summary>
        protected Double GetLowestAdjacentInvert()
        {
            Double lowestInvert = Double.MaxValue;
            foreach (FenleLixConduit conduit in _IncomingConduits)
            {
                lowestInvert = Math.Min(conduit.DownstramInvert, lowestInvert);
            }

            foreach (FenleLixConduit conduit in _OutgoingConduits)
            {
                lowestInvert = Math.Min(conduit.UpstreamInvert, lowestInvert);
            }

            return lowestInvert;
        }

        /// <summary>
        /// X and Y are held in metres, so this converts out of metres and SetGeometryData converts
        /// into them.
        /// </summary>
        public GeometryPoint GetGeometryPointInUnit(Unit toUnint)
        {
            Double x = toUnint.ConvertFrom(X, Unit.Meters);
            Double y = toUnint.ConvertFrom(Y, Unit.Meters);
            return new GeometryPoint(x, y);
        }

        public void SetGeometryData(GeometryPoint point, Unit fromUnit)
        {
            X = Unit.Meters.ConvertFrom(point.X, fromUnit);
            Y = Unit.Meters.ConvertFrom(point.Y, fromUnit);
        }

        /// <summary>
        /// Returns the live list, so callers add catchments to it directly and HasCatchment
        /// reflects that.
        /// </summary>
        public List<FenleLixCatchment> Catchments
        {
            get
            {
                return _FenleLixCatchments;
            }
        }

        public Boolean HasCatchment
        {
            get
            {
                return _FenleLixCatchments.Count > 0;
            }
        }

        public void ApplyLink(FenleLixConduit conduit, Boolean isIncoming)
        {
            if (isIncoming)
                _IncomingConduits.Add(conduit);
            else
                _OutgoingConduits.Add(conduit);
        }

        /// <summary>
        /// Returns 0 as soon as a touching conduit end is flagged to set the invert. Otherwise, for
        /// a lowest end invert of 10.0 m and an invert of 9.85 m, it returns 150.
        /// </summary>
        public Double GetSumpDepthInMillimeters()
        {
            Double lowestInvert = Double.MaxValue;
            foreach (FenleLixConduit incomingLink in _IncomingConduits)
            {
                if (incomingLink.SetInvertToDownstream)
                    return 0;

                lowestInvert = Math.Min(lowestInvert, incomingLink.DownstramInvert);
            }

            foreach (FenleLixConduit outlink in _OutgoingConduits)
            {
                if (outlink.SetInvertToUpstream)
                    return 0;

                lowestInvert = Math.Min(lowestInvert, outlink.UpstreamInvert);
            }
            
            return Unit.Millimeters.ConvertFrom(lowestInvert - Invert, Unit.Meters);
        }

        /// <summary>
        /// Conduits that were already oriented end up outgoing and the rest end up incoming, each
        /// of those told to orient towards this node.
        /// </summary>
        public void OrientTowardsOutflowPipe()
        {
            List<FenleLixConduit> outLinks = new List<FenleLixConduit>();
            
            foreach (FenleLixConduit outConduit in OutgoingConduits)
            {
                if (!outConduit.HasBeenOriented)
                {
                    IncomingConduits.Add(outConduit);
                }
                else
                {
                    outLinks.Add(outConduit);
                }
            }
            // The outgoing list must be replaced before the second loop, which appends oriented
            // incoming conduits to the new list. Each loop only adds to the list it is not
            // enumerating.
            _OutgoingConduits = outLinks;

            List<FenleLixConduit> inLinks = new List<FenleLixConduit>();
            foreach (FenleLixConduit inConduit in IncomingConduits)
            {
                if (inConduit.HasBeenOriented)
                {
                    OutgoingConduits.Add(inConduit);
                }
                else
                {
                    inConduit.OrientTowardsNode(this);
                    inLinks.Add(inConduit);
                }
            }
            _IncomingConduits = inLinks;
            HasBeenOriented = true;
        }

        public IList<FenleLixConduit> IncomingConduits
        {
            get { return _IncomingConduits; }
        }

        public IList<FenleLixConduit> OutgoingConduits
        {
            get { return _OutgoingConduits; }
        }
        private IList<FenleLixConduit> _IncomingConduits = new List<FenleLixConduit>();
        private IList<FenleLixConduit> _OutgoingConduits = new List<FenleLixConduit>();

        private List<FenleLixCatchment> _FenleLixCatchments = new List<FenleLixCatchment>();
    }
}
