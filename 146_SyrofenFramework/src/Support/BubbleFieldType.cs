/*
 * Quantities a bubble can show, numbered from 1, so the default value 0 names no member.
 */
namespace Syrofen.Framework.Support
{
    public enum BubbleFieldType
    {
        Flow = 1,
        Velocity = 2,
        Diameter = 3,
        Concentration = 4,
        Age = 5
    }
}
