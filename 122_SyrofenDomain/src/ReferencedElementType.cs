/*
 * None is 0 and the default; the five kinds follow as 1 to 5.
 */
namespace Syrofen.Domain
{
    public enum ReferencedElementType
    {
        None = 0,
        DomainElement,
        SupportElement,
        Scenario,
        Alternative,
        SelectionSet
    }
}
