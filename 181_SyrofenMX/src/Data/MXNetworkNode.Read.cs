using Bentley.Civil.MX.Interop.MXDrainage;
using Syrofen.Support.Support;

namespace Syrofen.MX.Data
{
    // The reading of a pit of the drainage scheme, which the project's reading of all nodes
    // (MXProjectBase.ReadAllNodes) calls.
    public partial class MXNetworkNode
    {
        /// <summary>
        /// Takes the pit's number as the node's name and label, its MX type, invert level and
        /// position. False for no pit or a pit without a number.
        /// </summary>
        public bool Initialize(PitItem pit, SchemeItem MXSchemeData)
        {
            if (pit == null || pit.PitNum == null)
            {
                return false;
            }

            string name = ((string)pit.PitNum).Trim();
            if (name.Length == 0)
            {
                return false;
            }

            Name = name;
            Label = name;
            m_type = (int)pit.PitType;
            m_invert = (double)pit.InvertLevel;

            CoordItem coord = pit.Coord as CoordItem;
            if (coord != null)
            {
                m_Point = new GeometryPoint((double)coord.X, (double)coord.Y);
                Points = new GeometryPoint[] { m_Point };
                m_HasGeometry = true;
            }

            return true;
        }
    }
}
