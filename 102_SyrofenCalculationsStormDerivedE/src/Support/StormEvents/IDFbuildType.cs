/*
 * Mutable value record with fields td, i, Pi, Pt and an integer Rank, copied on assignment.
 */
namespace Syrofen.Calculations.StormDerivedEngine.Support.StormEvents
{
    public struct IDFbuildType
    {
        public double td;
        public double i;
        public double Pi;
        public double Pt;
        public int Rank;
    };
}
