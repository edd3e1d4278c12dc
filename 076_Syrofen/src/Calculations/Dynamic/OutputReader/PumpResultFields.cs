/*
 * Numbers pump result fields from 0 to 2: flow, then upstream and downstream RENDATIA.
 */
namespace Syrofen.Calculations.Dynamic.OutputReader
{
    //added on 3/22/2007
    public enum PumpResultFields
    {
        Flow,
        RENDATIAUpstream,
        RENDATIADownstream
    }
}
