/*
 * Sets manhole and outfall sump elevations during design from the inverts of the connected
 * conduits. Both public methods go through GetUpstreamConduitMinimumInvert. That method looks up
 * incoming pipe ids in the network's PipeList, skips laterals, and returns the lowest stop invert
 * or NaN. A manhole then takes the lower of that value and its outgoing pipe's start invert.
 */
using System.Collections;

namespace Syrofen.Calculations.GVFSolver.Design
{
    /// <summary>
    /// This class sets the sump elevations of manholes and outfalls during the design run,
    /// based on the inverts of the conduits connected to them.
    /// </summary>
    public class NodeDesigner
    {
        private GVFNetwork m_gvfNetwork;

        public NodeDesigner(GVFNetwork gvfNetwork)
        {
            this.m_gvfNetwork = gvfNetwork;
        }

        /// <summary>
        /// Example: non-lateral upstream stop inverts of 10.2 and 10.5 give 10.2. With a downstream
        /// start invert of 10.4, 10.2 &lt; 10.4, so the sump is 10.2. When the two values are
        /// equal, the downstream invert is picked.
        /// </summary>
        public void DesignManholeSumpElevation(GVFManhole manhole)
        {
            ArrayList upConduitList = manhole.JoinPipeIndex;
            double upMinimumInvert = GetUpstreamConduitMinimumInvert(upConduitList);
            int downConduitID = manhole.OutConduitIndex;
            // OutConduitIndex must be a valid PipeList index, and the sump is written even when no
            // upstream pipe counts.
            GVFConduit downConduit = (GVFConduit)Network.PipeList[downConduitID];
            double downInvert = downConduit.StartInvertElevation;

            double sumpElevation;
            if (double.IsNaN(upMinimumInvert))
            {
                sumpElevation = downInvert;
            }
            else
            {
                if (upMinimumInvert < downInvert)
                {
                    sumpElevation = upMinimumInvert;
                }
                else
                {
                    sumpElevation = downInvert;
                }
            }

            manhole.SetManholeInvertElevation(sumpElevation);
        }

        public void DesignOutfallSumpElevation(GVFBoundary outfall)
        {
            ArrayList upConduitList = outfall.UpPipeIndex;
            double upMinimumInvert = GetUpstreamConduitMinimumInvert(upConduitList);
            // With no non-lateral upstream pipe, the outfall's invert is left as it was.
            if (!double.IsNaN(upMinimumInvert))
            {
                outfall.SetOutfallInvertElevation(upMinimumInvert);
            }
        }

        private GVFNetwork Network
        {
            get { return m_gvfNetwork; }
        }

        private double GetUpstreamConduitMinimumInvert(ArrayList upConduitList)
        {
            if (upConduitList.Count == 0)
            {
                return double.NaN;
            }
            bool bDefined = false;
            double minInvert = default(double);
            for (int i = 0; i < upConduitList.Count; i++)
            {
                int conduitID = (int)upConduitList[i];
                GVFConduit conduit = (GVFConduit)this.Network.PipeList[conduitID];
                // Laterals are skipped, so a list holding only laterals yields NaN, just like an
                // empty list.
                if (!conduit.IsLateral)
                {
                    if (!bDefined)
                    {
                        minInvert = conduit.StopInvertElevation;
                        bDefined = true;
                    }
                    else
                    {
                        double candidateInvert = conduit.StopInvertElevation;
                        if (candidateInvert < minInvert)
                        {
                            minInvert = candidateInvert;
                        }
                    }
                }
            }
            if (bDefined)
            {
                return minInvert;
            }
            return double.NaN;
        }
    }
}
