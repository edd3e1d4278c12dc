/*
 * Marks whether a map field holds integer or real values.
 */
namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology
{
    public enum SwmmMapFieldType
    {
        Integer,
        Real
    }
}
