/*
 * Adds a measure value M to IOgcCoordinate, as a property and a GetM/SetM pair whose setter
 * returns a one-byte bool.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
{
    [ComVisible(true)]
    [Guid("E7814ED1-3F33-423F-9764-29112E2FB5A6")]
    public interface IOgcCoordinateWithM : IOgcCoordinate
    {
        double M
        {
            get;
            set;
        }

        double GetM();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetM(double m);
    }
}
