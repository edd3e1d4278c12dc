/*
 * Declares a single member, TotalFlow, whose underlying value is 0.
 */
namespace Syrofen.Calculations.GVFResultReader
{
    public enum LateralLinkResults
    {
        TotalFlow,
    }    
}
