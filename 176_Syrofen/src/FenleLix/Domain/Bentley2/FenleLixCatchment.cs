/*
 * Plain data for a catchment: its area, Tc, Cv, injected inflow, the node it drains to and an
 * optional outline.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixCatchment : FenleLixElement
    {
        #region convenience properties
        public bool IsScaledArea { get; set; }
        public double Area { get; set; }
        public double Tc { get; set; }
        public double Cv { get; set; }
        public double InjectedInflow { get; set; }
        public FenleLixNode OutflowNode { get; set; }
        /// <summary>
        /// An empty list that is not null still counts as having geometry.
        /// </summary>
        public bool HasGeometry { get { return Geometry != null; } }
        public List<GeometryPoint> Geometry { get; set; }


        #endregion
    }
}
