/*
 * Defines a coordinate system axis as a described object with an orientation from the nested enum,
 * an abbreviation string and a unit. Each is exposed as a property and as a Get/Set pair whose
 * setter returns a one-byte bool. No member here is hidden from COM, including the CompleteWith
 * and IsEquivalentTo overloads.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
{
    [ComVisible(true)]
    [Guid("AB02400C-756F-4AD3-ADAF-88C63DC0107B")]
    public interface IOgcCoordinateSystemAxis : IOgcDescribedObject
    {
        /// <summary>
        /// The property names the enum by its full nested path, while GetOrientation and
        /// SetOrientation use the short name; both refer to the same type.
        /// </summary>
        IOgcCoordinateSystemAxis.OgcCoordinateSystemAxisOrientation Orientation
        {
            get;
            set;
        }

        OgcCoordinateSystemAxisOrientation GetOrientation();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetOrientation(OgcCoordinateSystemAxisOrientation pi_pOrientation);

        string Abbreviation
        {
             get;
             set;
        }

        string GetAbbreviation();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetAbbreviation(string pi_pAbbreviation);

        IOgcUnit Unit
        {
            get;
            set;
        }

        IOgcUnit GetUnit();

        [return:MarshalAs(UnmanagedType.U1)]
        bool SetUnit (IOgcUnit pi_rpUnit);

        /// <summary>
        /// Values run by position: NORTH is 0, SOUTH 1, EAST 2, WEST 3, UP 4, DOWN 5, OTHER 6 and
        /// UNDEFINED_ORIENTATION 7. A default-initialised orientation is therefore NORTH, not
        /// UNDEFINED_ORIENTATION.
        /// </summary>
        enum OgcCoordinateSystemAxisOrientation
        {
             NORTH = 0,
             SOUTH,
             EAST,
             WEST,
             UP,
             DOWN,
             OTHER,
             UNDEFINED_ORIENTATION
        }

        /// <summary>
        /// The four overloads drop one trailing argument at a time: first the ArrayList, then the
        /// deep-complete flag, then the copy-optionals flag.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CompleteWith
        (
            IOgcCoordinateSystemAxis pi_rpCoordSysAxis,
            [MarshalAs(UnmanagedType.U1)]bool pi_CopyOptionals,
            [MarshalAs(UnmanagedType.U1)]bool pi_DeepComplete,
            ArrayList pio_pErrors
         );

        [return: MarshalAs(UnmanagedType.U1)]
        bool CompleteWith
        (
            IOgcCoordinateSystemAxis pi_rpCoordSysAxis,
            [MarshalAs(UnmanagedType.U1)]bool pi_CopyOptionals,
            [MarshalAs(UnmanagedType.U1)]bool pi_DeepComplete
         );

        [return: MarshalAs(UnmanagedType.U1)]
        bool CompleteWith
        (
            IOgcCoordinateSystemAxis pi_rpCoordSysAxis,
            [MarshalAs(UnmanagedType.U1)]bool pi_CopyOptionals
         );

        [return: MarshalAs(UnmanagedType.U1)]
        bool CompleteWith
        (
            IOgcCoordinateSystemAxis pi_rpCoordSysAxis
         );

        /// <summary>
        /// One overload also takes an ArrayList, and the other compares the axis alone.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsEquivalentTo
        (
            IOgcCoordinateSystemAxis pi_rpCoordSysAxis,
            ArrayList pio_pErrors
         );

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsEquivalentTo(IOgcCoordinateSystemAxis pi_rpCoordSysAxis);
    }
}
