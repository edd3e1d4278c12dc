/*
 * Ranks of a search match: exact is zero, then starts-with, then contains, with the values spaced
 * far apart.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal enum SearchMatchRank
    {
        ExactMatch = 0,
        StartsWith = 100000000,
        Contains = 200000000,
    }
}
