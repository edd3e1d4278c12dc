/*
 * Open or closed irregular section; closed sections also carry cover points.
 */
namespace Syrofen.FenleLix.Domain.Bentley2
{
    public enum FenleLixIrregularSectionType : int
    {
        Open,
        Closed
    }
}
