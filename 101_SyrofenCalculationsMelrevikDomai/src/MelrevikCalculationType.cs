/*
 * Enumerates the two calculation kinds, GVFAnalysis and Design.
 */
namespace Syrofen.Calculations.Melrevik.Domain
{
    public enum MelrevikCalculationType
    {
        GVFAnalysis,
        Design
    }
}
