/*
 * Nineteen section kinds numbered 0 to 18 by declaration order; PipeConduit is 0 and Swale145 is
 * 18.
 */
namespace Syrofen.FenleLix.Domain.MDX
{
    public enum SectionTypesEnum : int
    {
        PipeConduit,
        DoublePipe,
        TriplePipe,
        Ditch,
        Ditch11,
        Ditch115,
        Ditch12,
        Swale13,
        Swale14,
        V15,
        Culvert600,
        Culvert800,
        Culvert1000,
        Culvert1200,
        Culvert1500,
        Culvert1800,
        Culvert2100,
        SwaleV,
        Swale145
    }
}
