/*
 * Groups one pond's invert elevation, its maximum depth and the three terms of its depth power
 * function.
 */
namespace Syrofen.Calculations.Support
{
    internal struct PondVolumeFunctionData
    {
        public double invertElevation;
        public double maxDepth;
        public double coefficient;//coefficient * pow(depth,exponent) + constant
        public double exponent;
        public double constant;
    }
}
