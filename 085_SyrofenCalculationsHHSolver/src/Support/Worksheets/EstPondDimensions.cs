/*
 * Worksheet record for estimating pond size. It holds pipe diameter and length with its increment
 * and barrel count, pond area, depth, freeboard and side slope, the estimated storage, and areas
 * at the bottom, top and freeboard. It also holds elevations for the bottom, top and freeboard,
 * the volume between freeboard and top, a maximum slope, and integer slope and calculation type
 * codes.
 */
namespace Syrofen.Calculations.HHSolver.Support.Worksheets
{
    public struct EstPondDimensions
    {
        public double PipeDiameter;
        public double PipeLength;
        public double PondArea;
        public double PondDepth;
        public double Freeboard;
        public double DiamIncr;
        public double SideSlope;
        public int nBarrels;
        public double StorageEst;
        public double BottomArea;
        public double TopSurfaceArea;
        public double FreeboardArea;
        public int SlopeType;
        public double TopOfPond;
        public double FreeboardElevation;
        public double BottomElevation;
        public double Freeboard_Top_Volume;
        public double MaxSlope;
        public int CalcType;
    }
}
