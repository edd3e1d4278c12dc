/*
 * Pairs a data header with its void space value for a pond volume.
 */
namespace Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes
{
    using Syrofen.Calculations.HHSolver.Domain;

    public struct PondVolumeVoidSpace
    {
        public IDataHeader Header;
        public double VoidSpace;
    }
}
