/*
 * Numeric bounds for validating Hazen-Williams C, roughness and slope, plus a smallest value.
 * Whether each bound is inclusive is decided where it is compared.
 */
namespace Syrofen.Calculations.StormSewer.Validation
{
    public static class ValidationConstants
    {
        public const double HAZEN_WILLIAMS_C_MINIMUM = 0.0001;
        /// <summary>
        /// The Hazen-Williams maximum sits just below 250, and the roughness maximum just below 1.
        /// </summary>
        public const double HAZEN_WILLIAMS_C_MAXIMUM = 249.9999;

        public const double ROUGHNESS_MINIMUM = 0.0000001;
        public const double ROUGHNESS_MAXIMUM = .9999;

        public const double SLOPE_MINIMUM = 0.0001;
        public const double SLOPE_MAXIMUM = 1.0;

        public const double SMALLEST_VALUE = 0.0001;
    }
}
