/*
 * What a pipe is checked against for self-cleansing: shear stress, velocity, or both.
 */
namespace Syrofen.Framework.Manager
{
    public enum SelfCleansingPipesCriterion
    {
        ShearStress,
        Velocity,
        ShearAndVelocity
    }
}
