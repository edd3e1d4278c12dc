/*
 * Defines a coordinate reference system as an IOgcSpatialReference with a dimension count, a
 * read-only category, a coordinate system kind and a scope string. Equality comes in three
 * IsEqualTo overloads, and CompleteCRSWith takes another system of the same interface. Every bool
 * result is marshaled as one byte.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
{
    [ComVisible(true)]
    [Guid("66BC7DED-6F54-4C2A-8950-DF5440A849D6")]
    public interface IOgcCoordinateReferenceSystem : IOgcSpatialReference
    {
        int Dimensions
        {
            get;
            set;
        }

        int GetDimensions();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetDimensions(int dimensions);

        /// <summary>
        /// PROJECTED is set to 1, so GEOGRAPHIC is 2 and LOCAL is 3. UNDEFINED is listed last but
        /// pinned to 0, which makes it the value of an uninitialised field. PROJECTED here (1)
        /// differs from PROJECTED in OgcCoordinateSystemKindType (8), so a cast between the two
        /// enums gives the wrong member.
        /// </summary>
        enum OgcCoordinateReferenceSystemType
        {
            PROJECTED = 1,
            GEOGRAPHIC,
            LOCAL,
            UNDEFINED = 0
        }

        /// <summary>
        /// Only a getter is declared, so the category cannot be set through this interface.
        /// </summary>
        OgcCoordinateReferenceSystemType CoordinateReferenceSystemType
        {
            get;
        }

        OgcCoordinateReferenceSystemType GetCoordinateReferenceSystemType();

        IOgcCoordinateSystemKind CoordinateSystemKind
        {
            get;
            set;
        }

        IOgcCoordinateSystemKind GetCoordinateSystemKind();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetCoordinateSystemKind(IOgcCoordinateSystemKind pi_rpCoordSysKind);

        string Scope
        {
            get;
            set;
        }

        string GetScope();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetScope
        (
            string pi_rScope
        );

        /// <summary>
        /// The overloads narrow step by step: this one adds a datum-transformation flag and an
        /// ArrayList, the next keeps only the list, and the last compares the system alone.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsEqualTo (IOgcCoordinateReferenceSystem pi_rpCoordSys,
                        [MarshalAs(UnmanagedType.U1)]bool checkDatumTransformations,
                        ArrayList pio_pErrors);

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsEqualTo (IOgcCoordinateReferenceSystem pi_rpCoordSys, ArrayList pio_pErrors);

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsEqualTo (IOgcCoordinateReferenceSystem pi_rpCoordSys);

        [return:MarshalAs(UnmanagedType.U1)]
        bool CompleteCRSWith (IOgcCoordinateReferenceSystem pi_rpCoordSys);
    }
}
