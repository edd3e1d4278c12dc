/*
 * Three conduit section kinds, numbered 0, 1 and 2 by declaration order.
 */
namespace Syrofen.FenleLix.Domain.Bentley2
{
    public enum FenleLixConduitSectionType : int
    {
        CircularSection,
        UserDefinedSection,
        DefaultSection
    }
}
