using System.Collections;
using Bentley.Civil.MX.Interop.MXDrainage;
using Syrofen.Support.Support;

namespace Syrofen.MX.Data
{
    // The reading of a leg of the drainage scheme, which the project's reading of all pipes
    // (MXProjectBase.ReadAllPipes) calls.
    public partial class MXNetworkPipe
    {
        /// <summary>
        /// Takes the leg's pipe number as the link's name and label, its end pits (looked up by
        /// number in the node map) and its end points. False for no leg, a leg without a pipe
        /// number, or an end pit that is not in the node map.
        /// </summary>
        public bool Initialize(LegItem leg, Hashtable nodeMap, Hashtable coordsMap, SchemeItem MXSchemeData)
        {
            if (leg == null || leg.PipeNum == null)
            {
                return false;
            }

            string name = ((string)leg.PipeNum).Trim();
            if (name.Length == 0)
            {
                return false;
            }

            Name = name;
            Label = name;

            PitItem upstreamPit = leg.USPit as PitItem;
            PitItem downstreamPit = leg.DSPit as PitItem;
            m_UpstreamName = upstreamPit == null || upstreamPit.PitNum == null ? string.Empty : ((string)upstreamPit.PitNum).Trim();
            m_DownstreamName = downstreamPit == null || downstreamPit.PitNum == null ? string.Empty : ((string)downstreamPit.PitNum).Trim();

            m_UpstreamNode = nodeMap[m_UpstreamName] as MXNetworkNode;
            m_DownstreamNode = nodeMap[m_DownstreamName] as MXNetworkNode;
            if (m_UpstreamNode == null || m_DownstreamNode == null)
            {
                return false;
            }

            m_USPoint = new GeometryPoint((double)leg.UpStreamX, (double)leg.UpStreamY);
            m_DSPoint = new GeometryPoint((double)leg.DownStreamX, (double)leg.DownStreamY);
            Points = new GeometryPoint[] { m_USPoint, m_DSPoint };
            m_HasGeometry = true;
            this.HasRealGeometry = true;

            return true;
        }
    }
}
