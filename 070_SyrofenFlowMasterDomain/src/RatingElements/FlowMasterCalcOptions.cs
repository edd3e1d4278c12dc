/*
 * Bundles the grate flow option, kinematic viscosity and a CALTRANS side-flow flag as one value
 * type.
 */
namespace Syrofen.FlowMaster.Domain.RatingElements
{
    public struct FlowMasterCalcOptions
    {
        public Hydraulics.InletElements.GrateFlowOption GrateFlowOption { get; set; }
        public double KinematicViscosity { get; set; }
        public bool CALTRANS_NeglectGutterCrossSlopeForSideFlow { get; set; }
    }
}
