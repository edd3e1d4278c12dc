/*
 * Shared hydraulic constants in US customary units, such as gravity in ft/s², water kinematic
 * viscosity in ft²/s and water specific weight in lb/ft³.
 */
namespace Syrofen.Hydraulics
{
    [Syrofen.Support.Support.ExcludeFromCodeCoverage()]
    public class Constants
    {
        public const double GRAVITY_US = 32.174;
        public const double KINEMATIC_VISCOSITY_WATER = 1.0804e-5;
        public const double MANNING_COEFFICIENT = 1.485919;
        public const double SMALLEST_CRITICAL = -2.31584178E+77;
        public const double FROUDE_CRITICAL = 1.0;
        public const double SPECIFIC_WEIGHT_US = 62.4;

    }
}
