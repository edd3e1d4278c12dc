/*
 * Adds a Z value to IOgc2DCoordinate, as a property and a GetZ/SetZ pair, plus a Clone that
 * returns object, which callers must cast back.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
{
    [ComVisible(true)]
    [Guid("F4407BC8-41AE-4BE7-8279-6D968099D0DC")]
    public interface IOgcCoordinate : IOgc2DCoordinate
    {
        double Z { get; set; }

        double GetZ();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetZ
        (
            double z
        );

        object Clone();
    }
}
