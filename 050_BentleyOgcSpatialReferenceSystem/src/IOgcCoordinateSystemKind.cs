/*
 * Defines the kind of a coordinate system: a kind type from the nested enum plus a list of axes.
 * Axes are read by uint index through an indexer or GetAxis, counted by CountAxis and added by
 * AddAxis. Like the axis interface, it offers CompleteWith and IsEquivalentTo ladders, all
 * COM-visible and all returning one-byte bools.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
{
    [ComVisible(true)]
    [Guid("C417FC3B-7CF3-41DD-B074-FC02B308501D")]
    public interface IOgcCoordinateSystemKind : IOgcDescribedObject
    {
        IOgcCoordinateSystemKind.OgcCoordinateSystemKindType KindType 
        {
            get;
            set;
        }

        OgcCoordinateSystemKindType GetKindType();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetKindType(OgcCoordinateSystemKindType pi_Type);

        /// <summary>
        /// IndexerName makes the indexer appear to other .NET languages and to COM as Axis rather
        /// than Item.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Axis")]
        IOgcCoordinateSystemAxis this[uint index]
        {
            get;
        }

        IOgcCoordinateSystemAxis GetAxis(uint index);

        uint CountAxis();

        [return: MarshalAs(UnmanagedType.U1)]
        bool AddAxis(IOgcCoordinateSystemAxis axis);

        /// <summary>
        /// UNDEFINED is pinned to 0 and CARTESIAN to 1, and the rest follow by position:
        /// ELLIPSOIDAL is 3, PROJECTED is 8 and OTHER is 10. These numbers differ from
        /// OgcCoordinateReferenceSystemType, where PROJECTED is 1, so map between the two enums by
        /// name, not by cast.
        /// </summary>
        enum OgcCoordinateSystemKindType
        {
            UNDEFINED = 0,
            CARTESIAN = 1,
            OBLIQUE_CARTESIAN,
            ELLIPSOIDAL,
            SPHERICAL,
            GRAVITY_RELATED,
            POLAR,
            CYLINDRICAL,
            PROJECTED,
            MULTI_LINEAR,
            OTHER
        }

        /// <summary>
        /// The overloads drop, in turn, the ArrayList, the deep-complete flag and the
        /// copy-optionals flag.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CompleteWith  (IOgcCoordinateSystemKind pi_rpCoordSysKind, 
                            [MarshalAs(UnmanagedType.U1)]bool pi_CopyOptionals,
                            [MarshalAs(UnmanagedType.U1)]bool pi_DeepComplete,
                            ArrayList pio_pErrors);

        [return: MarshalAs(UnmanagedType.U1)]
        bool CompleteWith  (IOgcCoordinateSystemKind pi_rpCoordSysKind,
                            [MarshalAs(UnmanagedType.U1)]bool pi_CopyOptionals,
                            [MarshalAs(UnmanagedType.U1)]bool pi_DeepComplete);

        [return: MarshalAs(UnmanagedType.U1)]
        bool CompleteWith  (IOgcCoordinateSystemKind pi_rpCoordSysKind,
                            [MarshalAs(UnmanagedType.U1)]bool pi_CopyOptionals);

        [return: MarshalAs(UnmanagedType.U1)]
        bool CompleteWith  (IOgcCoordinateSystemKind pi_rpCoordSysKind);

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsEquivalentTo (IOgcCoordinateSystemKind pi_rpCoordSysKind, ArrayList pio_pErrors);

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsEquivalentTo (IOgcCoordinateSystemKind pi_rpCoordSysKind);
    }
}
