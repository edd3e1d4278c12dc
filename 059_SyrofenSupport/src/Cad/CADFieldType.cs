/*
 * Lists the value kinds a CAD field can report, each member pinned to an explicit, non-contiguous
 * number.
 */
using System;

namespace Syrofen.Support.Cad
{
    public enum CADFieldType
    {
        None = 0,
        Long = 3,
        Double = 5,
        Date = 7,
        String = 8,
        Boolean = 11,
        Point = 21,
        Line = 22,
        Polygon = 23,
        Points = 24
    }

}
