/*
 * Flow direction choices: forward only, reverse only, or both.
 */
namespace Syrofen.StormSewer
{
    public enum LandaVioionEnum
    {
        ForwardFlowOnlyType = 0,
        ReverseFlowOnlyType = 1,
        ForwardAndReverseFlowType = 2,
    }
}
