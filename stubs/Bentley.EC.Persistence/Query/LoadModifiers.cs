// Stand-in for the maker's EC persistence layer: what a load includes beyond the instances.
namespace Bentley.EC.Persistence.Query
{
    [System.Flags]
    public enum LoadModifiers
    {
        None = 0,
        IncludeRelationships = 1
    }
}
