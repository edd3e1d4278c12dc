/*
 * Names a reach's upstream and downstream sections, numbered 0 and 1.
 */
namespace Syrofen.Calculations.Dynamic.OutputReader
{
    //UpstreamDownstreamSections
    public enum UpstreamDownstreamSections
    {
        UpstreamSection,
        DownstreamSection
    }
}
