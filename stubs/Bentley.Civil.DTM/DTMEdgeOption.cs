// Stand-in for Bentley.Civil.DTM.DTMEdgeOption (the maker's terrain engine, not rebuilt): how the
// triangulation treats the outer edge of a terrain.
namespace Bentley.Civil.DTM
{
    public enum DTMEdgeOption
    {
        Forward
    }
}
