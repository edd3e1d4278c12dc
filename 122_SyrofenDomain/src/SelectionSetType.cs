/*
 * Standard is 0x01 and Profile 0x02, so a zero value names neither.
 */
namespace Syrofen.Domain
{
    public enum SelectionSetType
    {
        Standard = 0x01,
        Profile = 0x02
    }
}
