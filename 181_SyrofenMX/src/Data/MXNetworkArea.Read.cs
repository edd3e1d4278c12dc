using System.Collections;
using Bentley.Civil.MX.Interop.MXDrainage;
using Syrofen.Support.Support;

namespace Syrofen.MX.Data
{
    // The reading of a region (catchment area) of the drainage scheme, which the project's reading
    // of all areas (MXProjectBase.ReadAllAreas) calls.
    public partial class MXNetworkArea
    {
        /// <summary>
        /// Takes the region's name and its boundary points. False for no region or a region
        /// without a name.
        /// </summary>
        public bool Initialize(RegionItem region, SchemeItem MXSchemeData)
        {
            if (region == null || region.Name == null)
            {
                return false;
            }

            string name = ((string)region.Name).Trim();
            if (name.Length == 0)
            {
                return false;
            }

            Name = name;
            Label = name;

            ArrayList points = new ArrayList();
            if (region.Coords != null)
            {
                foreach (CoordItem coord in region.Coords)
                {
                    if (coord != null)
                    {
                        points.Add(new GeometryPoint((double)coord.X, (double)coord.Y));
                    }
                }
            }

            Points = (GeometryPoint[])points.ToArray(typeof(GeometryPoint));
            m_HasGeometry = Points.Length > 0;

            return true;
        }
    }
}
