// Stand-in for the maker's write modifiers of repository updates.
namespace Bentley.ECSystem.Persistence
{
    public enum WriteModifiers
    {
        None = 0
    }
}
