/*
 * Lists, as abstract members, the lookups that a concrete complex dictionary answers from its own
 * data. Projection parameter types and methods are found by authority-independent id. Units and
 * ellipsoids get equivalence lists, and datums a known-code check. Projected, geographic and local
 * systems, units, horizontal datums and ellipsoids are enumerated as a UInt32 count plus a
 * by-index getter.
 */
using System;
using System.Collections;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    // The dictionary members that the complex dictionary does not answer by asking its dictionaries: each
    // concrete complex dictionary gives its own.
    public abstract partial class SRSComplexDictionary
    {
        public abstract IOgcCartographicProjectionParameterType GetProjectionParameterTypeByAuthorityIndependentID(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID paramID);
        public abstract IOgcCartographicProjectionMethod GetProjectionMethodByAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID);
        /// <summary>
        /// The list to fill comes first and the unit to match second; the same order holds for
        /// GetEquivalentEllipsoids.
        /// </summary>
        public abstract bool GetEquivalentUnits(ArrayList po_pEquivalentUnits, IOgcUnit unit);
        public abstract bool IsDatumKnown(String datumCode);
        public abstract bool GetEquivalentEllipsoids(ArrayList po_pEquivalentEllipsoids, IOgcEllipsoid ellipsoid);
        public abstract String PrimaryAuthorityName();
        public abstract UInt32 GetNumberOfProjected();
        public abstract UInt32 GetNumberOfGeographic();
        public abstract UInt32 GetNumberOfLocal();
        /// <summary>
        /// Projection methods and projection parameter types have counts but are fetched through
        /// the id lookups above, not by index.
        /// </summary>
        public abstract UInt32 GetNumberOfProjectionMethods();
        public abstract UInt32 GetNumberOfUnits();
        public abstract UInt32 GetNumberOfProjectionParameterTypes();
        public abstract IOgcProjectedCoordinateReferenceSystem GetProjectedByIndex(UInt32 pi_Index);
        public abstract IOgcGeographicCoordinateReferenceSystem GetGeographicByIndex(UInt32 pi_Index);
        public abstract IOgcLocalCoordinateReferenceSystem GetLocalByIndex(UInt32 pi_Index);
        public abstract IOgcUnit GetUnitByIndex(UInt32 pi_Index);
        public abstract UInt32 GetNumberOfHorizontalDatums();
        public abstract IOgcHorizontalDatum GetHorizontalDatumByIndex(UInt32 index);
        public abstract UInt32 GetNumberOfEllipsoids();
        public abstract IOgcEllipsoid GetEllipsoidByIndex(UInt32 index);
    }
}
