/*
 * Mutable value record with fields dTime, Rank, Pi, Pa and RainFract, copied on assignment.
 */
namespace Syrofen.Calculations.StormDerivedEngine.Support.StormEvents
{
    public struct RainBuildType
    {
        public double dTime;
        public int Rank;
        public double Pi;
        public double Pa;
        public double RainFract;
    };
}
