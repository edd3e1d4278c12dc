/*
 * Wraps a native geographic coordinate system object, reached through the m_baseGCSPeer pointer,
 * and exposes its definition (name, projection, datum, ellipsoid, origin, extents, affine and zone
 * parameters) as managed properties and methods. Nearly every member is a one-line forward to a
 * Module1 function that takes the peer as its first argument. The managed object therefore caches
 * nothing, and every read shows the native state at that moment. Text crosses the boundary in two
 * ways: getters copy native null-terminated text into a new managed string, and setters build a
 * ScopedString whose temporary ANSI buffer lasts only for the call. The nested enums match native
 * codes by number and are converted with plain casts, and explicit Dispose is routed to
 * InternalDispose.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Bentley.Geometry;

using Bentley.Interop;

namespace Bentley.GeoCoordinates
    {
    public partial class BaseGeoCoordinateSystem : IDisposable
        {
        /// <summary>
        /// Native peer shared by every member. Each accessor passes it straight to Module1 without
        /// a null check, so it must point to a live native object whenever any member is used.
        /// </summary>
        private unsafe BaseGCS* m_baseGCSPeer;

        /// <summary>
        /// Each value must equal the native projection code number for number, because
        /// ProjectionCode converts in both directions by numeric cast. Declaration order does not
        /// matter: pcvLambertEquidistantAzimuthal = 7 is listed after 8, and pcvTransverseMercator
        /// = 3 after 7; only the explicit numbers are used.
        /// </summary>
        public enum ProjectionCodeValue
            {
            pcvInvalid                                     = 0,
            pcvUnity                                       = 1,
            pcvAlbersEqualArea                             = 4,
            pcvHotineObliqueMercator                       = 5,
            pcvMercator                                    = 6,
            pcvLambertTangential                           = 8,
            pcvLambertEquidistantAzimuthal                 = 7,
            pcvTransverseMercator                          = 3,
            pcvModifiedPolyconic                           = 10,
            pcvAmericanPolyconic                           = 9,
            pcvLambertEqualAreaAzimuthal                   = 11,
            pcvEquidistantConic                            = 12,
            pcvMillerCylindrical                           = 13,
            pcvModifiedStereographic                       = 15,
            pcvNewZealandNationalGrid                      = 16,
            pcvSinusoidal                                  = 17,
            pcvOrthographic                                = 18,
            pcvGnomonic                                    = 19,
            pcvEquidistantCylindrical                      = 20,
            pcvVanderGrinten                               = 21,
            pcvCassini                                     = 22,
            pcvRobinsonCylindrical                         = 23,
            pcvBonne                                       = 24,
            pcvEckertIV                                    = 25,
            pcvEckertVI                                    = 26,
            pcvMollweide                                   = 27,
            pcvGoodeHomolosine                             = 28,
            pcvEqualAreaAuthalicNormal                     = 29,
            pcvEqualAreaAuthalicTransverse                 = 30,
            pcvBipolarObliqueConformalConic                = 31,
            pcvObliqueCylindricalSwiss                     = 32,
            pcvPolarStereographic                          = 33,
            pcvObliqueStereographic                        = 34,
            pcvSnyderObliqueStereographic                  = 35,
            pcvLambertConformalConicOneParallel            = 36,
            pcvLambertConformalConicTwoParallel            = 37,
            pcvLambertConformalConicBelgian                = 38,
            pcvLambertConformalConicWisconsin              = 39,
            pcvTransverseMercatorWisconsin                 = 40,
            pcvLambertConformalConicMinnesota              = 41,
            pcvTransverseMercatorMinnesota                 = 42,
            pcvSouthOrientedTransverseMercator             = 43,
            pcvUniversalTransverseMercator                 = 44,
            pcvSnyderTransverseMercator                    = 45,
            pcvGaussKrugerTranverseMercator                = 46,
            pcvCzechKrovak                                 = 47,
            pcvCzechKrovakObsolete                         = 48,
            pcvMercatorScaleReduction                      = 49,
            pcvObliqueConformalConic                       = 50,
            pcvCzechKrovak95                               = 51,
            pcvCzechKrovak95Obsolete                       = 52,
            pcvPolarStereographicStandardLatitude          = 53,
            pcvTransverseMercatorAffinePostProcess         = 54,
            pcvNonEarth                                    = 55,
            pcvObliqueCylindricalHungary                   = 56,
            pcvTransverseMercatorDenmarkSys34              = 57,
            pcvTransverseMercatorOstn97                    = 58,
            pcvAzimuthalEquidistantElevatedEllipsoid       = 59,
            pcvTransverseMercatorOstn02                    = 60,
            pcvTransverseMercatorDenmarkSys3499            = 61,
            pcvTransverseMercatorKruger                    = 62,
            pcvWinkelTripel                                = 63,
            pcvNonEarthScaleRotation                       = 64,
            pcvLambertConformalConicAffinePostProcess      = 65,
            /// <summary>
            /// The numbering is not contiguous: after 65 come 1281 to 1287, then 490 and 491, then
            /// 66 to 69. Code that looks for the largest or the next code cannot rely on
            /// declaration position.
            /// </summary>
            pcvHotineObliqueMercator1UV                    = 1281,
            pcvHotineObliqueMercator1XY                    = 1282,
            pcvHotineObliqueMercator2UV                    = 1283,
            pcvHotineObliqueMercator2XY                    = 1284,
            pcvRectifiedSkewOrthomorphic                   = 1285,
            pcvRectifiedSkewOrthomorphicCentered           = 1286,
            pcvRectifiedSkewOrthomorphicOrigin             = 1287,

            pcvTotalUniversalTransverseMercator           = 490,
            pcvTotalTransverseMercatorBF                  = 491,
            pcvTransverseMercatorDenmarkSys3401           = 66,
            pcvEquidistantCylindricalEllipsoid            = 67,
            pcvPlateCarree                                = 68,
            pcvPopularVisualizationPseudoMercator         = 69
            }
        /// <summary>
        /// No member has the value 0, so default(WellKnownTextFlavor), and an unassigned field of
        /// this type, hold a value that matches no declared name.
        /// </summary>
        public enum WellKnownTextFlavor
            {
            wktFlavorOGC                                  = 1,
            wktFlavorGeoTiff                              = 2,
            wktFlavorESRI                                 = 3,
            wktFlavorOracle                               = 4,
            wktFlavorGeoTools                             = 5,
            wktFlavorEPSG                                 = 6,
            wktFlavorUnknown                              = 7,
            wktFlavorAppAlt                               = 8,
            wktFlavorLclAlt                               = 9
            }
        /// <summary>
        /// RangeTestOk is 0, so the default value of this enum reads as a passing result.
        /// </summary>
        public enum RangeTestResult
            {
            RangeTestOk                                   = 0,
            RangeTestOutsideRange                         = 1,
            RangeTestOutsideMathDomain                    = 2
            }
        /// <summary>
        /// The VerticalDatum setter converts these to the native VertDatumCode by number, so 0, 1
        /// and 2 must stay aligned with that native enum.
        /// </summary>
        public enum VerticalDatumCode
            {
            vdcFromDatum                                  = 0,
            vdcNGVD29                                     = 1,
            vdcNAVD88                                     = 2
            }

        public unsafe IntPtr Peer
            {
            get
                {
                // Exposes the peer's address as an IntPtr without copying the native object. The
                // returned value is usable only while the native object it points at is alive.
                IntPtr returnValue = new IntPtr ((void*)m_baseGCSPeer);
                return returnValue;
                }
            }
        public unsafe int DefinitionComplete()
            {
            // Returns the native int result as is; the managed side adds no interpretation or
            // exception.
            return Module1.cs_GCRidefinitionComplete(m_baseGCSPeer);
            }
        /// <remarks>Wrapped by Equals method.</remarks>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsEquivalent(BaseGeoCoordinateSystem compareTo)
            {
            // Reads compareTo's peer field directly, so a null compareTo throws
            // NullReferenceException before any native call. The comparison itself is done
            // entirely on the native side, and the bool comes back as a single byte (U1).
            return Module1.cs_GCRIisEquivalent(m_baseGCSPeer, compareTo.m_baseGCSPeer);
            }
        /// <remarks>Wrapped by Equals method.</remarks>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool HasEquivalentDatum(BaseGeoCoordinateSystem compareTo)
            {
            // Same null rule as IsEquivalent: compareTo must not be null, because its peer is read
            // before the call.
            return Module1.cs_GCRidatumsEquivalent(m_baseGCSPeer, compareTo.m_baseGCSPeer);
            }
        /// <remarks>Wrapped by GeoCoordinateSystem.GetKnownCoordinateSystemCode.</remarks>
        public unsafe int GetEPSGCode([MarshalAs(UnmanagedType.U1)] bool dontSearch)
            {
            // dontSearch is marshaled as a one-byte bool and passed through untouched. The int
            // returned is whatever code the native lookup produces, with no managed mapping.
            return Module1.cs_GCRIgetEPSGCode(m_baseGCSPeer, dontSearch);
            }
        /// <remarks>Wrapped by GeoCoordinateSystem.GetKnownDatumCode.</remarks>
        public unsafe int GetEPSGDatumCode([MarshalAs(UnmanagedType.U1)] bool dontSearch)
            {
            // Datum counterpart of GetEPSGCode, with the same one-byte marshaling of dontSearch
            // and an unmodified int result.
            return Module1.cs_GCRIgetEPSGDatumCode(m_baseGCSPeer, dontSearch);
            }
        /// <remarks>Wrapped by GeoCoordinateSystem.CanProject.</remarks>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CanSaveToGeoTiffKeys()
            {
            // The native answer is marshaled back as a one-byte bool.
            return Module1.cs_GCRIcanSaveToGeoTiffKeys(m_baseGCSPeer);
            }
        /// <remarks>Wrapped by GeoCoordinateSystem.AffineParameters.</remarks>
        public unsafe int SetAffineParameters(double A0, double A1, double A2,
                                                double B0, double B1, double B2)
            {
            // Sets all six coefficients in one native call, in the order A0, A1, A2, B0, B1, B2,
            // and returns its int status. The AffineA0 to AffineB2 properties instead write one
            // coefficient at a time and return nothing.
            return Module1.cs_GCRSetAffineParameters(m_baseGCSPeer, A0, A1, A2, B0, B1, B2);
            }
        /// <summary>
        /// Name of coordinate system
        /// </summary>
        /// <remarks>Backing property for GeoCoordinateSystem.Name.</remarks>
        public unsafe string Name
            {
            get
                {
                // Copies the native null-terminated text into a new managed string on every read.
                // A null native pointer gives an empty string, never null.
                return new string (Module1.cs_GCRIgetName(m_baseGCSPeer));
                }
            set
                {
                // A null value becomes a null native pointer. Otherwise the ANSI buffer is
                // allocated here and freed when the using block ends, so the pointer handed to
                // native code is valid only during the call.
                using (ScopedString ssName = new ScopedString (value))
                    {
                    Module1.cs_GCRIsetName (m_baseGCSPeer, ssName.Ansi ());
                    }
                }
            }
        /// <summary>
        /// Description of coordinate system
        /// </summary>
        /// <remarks>Backing property for GeoCoordinateSystem.Description.</remarks>
        public unsafe string Description
            {
            get
                {
                // Same copy-on-read as Name: each access builds a fresh string from the native
                // text.
                return new string (Module1.cs_GCRIgetDescription(m_baseGCSPeer));
                }
            set
                {
                using (ScopedString ssDescription = new ScopedString(value))
                    {
                    // Same ScopedString pattern as the Name setter: the ANSI text exists only for
                    // the duration of the native call.
                    Module1.cs_GCRIsetDescription(m_baseGCSPeer, ssDescription.Ansi());
                    }
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.Projection.</remarks>
        public unsafe string Projection
            {
            get
                {
                // Read-only text; the projection is changed through ProjectionCode, whose setter
                // takes the numeric code.
                return new string (Module1.cs_GCRIgetProjection(m_baseGCSPeer));
                }
            }
        /// <summary>
        /// Code for the underlying coordinate projection of this coordinate system
        /// </summary>
        /// <remarks>Backing property for GeoCoordinateSystem.ProjectionCode.</remarks>
        public unsafe ProjectionCodeValue ProjectionCode
            {
            get
                {
                // The native int is cast without validation. A code not declared in
                // ProjectionCodeValue yields an unnamed enum value, not an exception.
                return (ProjectionCodeValue)(Module1.cs_GCRIgetProjectionCode(m_baseGCSPeer));
                }
            set
                {
                // Converted to the native BaseGCS.ProjectionCodeValue by numeric value; for
                // example, pcvMercator arrives as native code 6.
                Module1.cs_GCRIsetProjectionCode(m_baseGCSPeer, (BaseGCS.ProjectionCodeValue) value);
                }
            }
      /// <summary>
        /// Unit code for the Coordinate System
        /// </summary>
        /// <remarks>Backing property for GeoCoordinateSystem.UnitCode.</remarks>
        public unsafe int UnitCode
            {
            get
                {
                // Unit codes pass through as raw ints in both directions. No mapping to the Units
                // text happens on the managed side.
                return Module1.cs_GCRIgetUnitCode(m_baseGCSPeer);
                }
            set
                {
                Module1.cs_GCRIsetUnitCode(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.Group.</remarks>
        public unsafe string Group
            {
            get
                {
                return new string (Module1.cs_GCRIgetGroup(m_baseGCSPeer));
                }
            set
                {
                using (ScopedString ssValue = new ScopedString(value))
                    {
                    // A null group name reaches the native setter as a null pointer, because
                    // ScopedString.Ansi returns null for a null string.
                    Module1.cs_GCRIsetGroup(m_baseGCSPeer, ssValue.Ansi());
                    }
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.Location.</remarks>
        public unsafe string Location
            {
            get
                {
                // Read-only here; Location has no setter.
                return new string (Module1.cs_GCRIgetLocation(m_baseGCSPeer));
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.Source.</remarks>
        public unsafe string Source
            {
            get
                {
                return new string(Module1.cs_GCRIgetSource(m_baseGCSPeer));
                }
            set
                {
                using (ScopedString ssValue = new ScopedString(value))
                    {
                    // Same temporary-buffer rule as the other string setters: the native side sees
                    // the pointer only during this call.
                    Module1.cs_GCRIsetSource(m_baseGCSPeer, ssValue.Ansi());
                    }
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.Units.</remarks>
        public unsafe string Units
            {
            get
                {
                string localizedString;
                // Fetches the raw unit name first, then asks GeoCoordinateLocalization for a
                // translation without substitution.
                string unlocalizedString = new string (Module1.cs_GCRIgetUnits (m_baseGCSPeer));
                localizedString = GeoCoordinateLocalization.GetLocalizedStringNoSubst (unlocalizedString);
                // A null lookup result means no translation was found, so the native text is
                // returned unchanged. For example, a unit name with no resource entry comes back
                // exactly as the native side spelled it.
                if (null != localizedString)
                    {
                    return localizedString;
                    }
                else
                    {
                    return unlocalizedString;
                    }
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.DatumName.</remarks>
        public unsafe string DatumName
            {
            get
                {
                // Datum name, description, scale and convert method are read-only here; DatumCode
                // is the only settable datum member.
                return new string(Module1.cs_GCRIgetDatumName(m_baseGCSPeer));
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.DatumConvertMethod.</remarks>
        public unsafe GeoDatumToWGS84Method DatumConvertMethod
            {
            get
                {
                // Cast from the native int to GeoDatumToWGS84Method by numeric value, with no
                // check that the value is declared.
                return (GeoDatumToWGS84Method)Module1.cs_GCRIgetDatumConvertMethod (m_baseGCSPeer);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.DatumCode.</remarks>
        public unsafe int DatumCode
            {
            get
                {
                return Module1.cs_GCRIgetDatumCode(m_baseGCSPeer);
                }
            set
                {
                // The new code goes straight to the native object. The datum getters read the
                // native object on each access, so they report whatever datum it holds afterwards.
                Module1.cs_GCRIsetDatumCode(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.DatumDescription.</remarks>
        public unsafe string DatumDescription
            {
            get
                {
                return new string(Module1.cs_GCRIgetDatumDescription(m_baseGCSPeer));
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.DatumScale.</remarks>
        public unsafe double DatumScale
            {
            get
                {
                // Returned exactly as the native value, with no scaling or unit conversion on the
                // managed side.
                return Module1.cs_GCRIgetDatumScale(m_baseGCSPeer);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.VerticalDatumName.</remarks>
        public unsafe string VerticalDatumName
            {
            get
                {
                return new string(Module1.cs_GCRIgetVerticalDatumName(m_baseGCSPeer));
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.VertialDatum.</remarks>
        public unsafe VerticalDatumCode VerticalDatum
            {
            get
                {
                // Cast by number from the native code; an undeclared value passes through
                // unchecked.
                return (VerticalDatumCode) Module1.cs_GCRIgetVerticalDatumCode(m_baseGCSPeer);
                }
            set
                {
                // Converted to the native VertDatumCode by number, so VerticalDatumCode values
                // must match that enum.
                Module1.cs_GCRIsetVerticalDatumCode(m_baseGCSPeer, (VertDatumCode)value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.EllipsoidName.</remarks>
        public unsafe string EllipsoidName
            {
            get
                {
                return new string(Module1.cs_GCRIgetEllipsoidName(m_baseGCSPeer));
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.EllipsoidCode.</remarks>
        public unsafe int EllipsoidCode
            {
            get
                {
                return Module1.cs_GCRIgetEllipsoidCode(m_baseGCSPeer);
                }
            set
                {
                // EllipsoidCode is the only settable ellipsoid member. EllipsoidName,
                // EllipsoidDescription, the radii and the eccentricity have getters only.
                Module1.cs_GCRIsetEllipsoidCode(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.EllipsoidDescription.</remarks>
        public unsafe string EllipsoidDescription
            {
            get
                {
                return new string(Module1.cs_GCRIgetEllipsoidDescription(m_baseGCSPeer));
                }
            }
        /// <summary>
        /// Coordinate system origin in degrees
        /// </summary>
        /// <remarks>Backing property for GeoCoordinateSystem.OriginLatitude.</remarks>
        public unsafe double OriginLatitude
            {
            get
                {
                return Module1.cs_GCRIgetOriginLatitude(m_baseGCSPeer);
                }
            set
                {
                // Origin, false origin and scale reduction values pass through unchanged in both
                // directions. No validation or unit conversion happens on the managed side.
                Module1.cs_GCRIsetOriginLatitude(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.OriginLongitude.</remarks>
        public unsafe double OriginLongitude
            {
            get
                {
                return Module1.cs_GCRIgetOriginLongitude(m_baseGCSPeer);
                }
            set
                {
                Module1.cs_GCRIsetOriginLongitude(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.FalseEasting.</remarks>
        public unsafe double FalseEasting
            {
            get
                {
                return Module1.cs_GCRIgetFalseEasting(m_baseGCSPeer);
                }
            set
                {
                // Forwarded as is; the managed side applies no offset or rounding.
                Module1.cs_GCRIsetFalseEasting(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.FalseNorthing.</remarks>
        public unsafe double FalseNorthing
            {
            get
                {
                return Module1.cs_GCRIgetFalseNorthing(m_baseGCSPeer);
                }
            set
                {
                // Forwarded as is, like FalseEasting.
                Module1.cs_GCRIsetFalseNorthing(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.ScaleReduction.</remarks>
        public unsafe double ScaleReduction
            {
            get
                {
                return Module1.cs_GCRIgetScaleReduction(m_baseGCSPeer);
                }
            set
                {
                // Forwarded unchanged; the managed side does not check sign or range.
                Module1.cs_GCRIsetScaleReduction(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.EllipsoidPolarRadius.</remarks>
        public unsafe double EllipsoidPolarRadius
            {
            get
                {
                // The radii and eccentricity have no setters here and are read from the native
                // object on every access.
                return Module1.cs_GCRIgetEllipsoidPolarRadius(m_baseGCSPeer);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.EllipsoidEquatorialRadius.</remarks>
        public unsafe double EllipsoidEquatorialRadius
            {
            get
                {
                return Module1.cs_GCRIgetEllipsoidEquatorialRadius(m_baseGCSPeer);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.EllipsoidEccentricity.</remarks>
        public unsafe double EllipsoidEccentricity
            {
            get
                {
                return Module1.cs_GCRIgetEllipsoidEccentricity(m_baseGCSPeer);
                }
            }
        /// <summary>
        ///  Minimum longitude for which this coordinate system is valid (in degrees)
        /// </summary>
        /// <remarks>Backing property for GeoCoordinateSystem.MinimumLongitude.</remarks>
        public unsafe double MinimumLongitude
            {
            get
                {
                return Module1.cs_GCRIgetMinimumLongitude(m_baseGCSPeer);
                }
            set
                {
                // The four Minimum and Maximum extents are settable independently. Each is
                // forwarded alone, with no managed check that a minimum stays below its maximum.
                Module1.cs_GCRIsetMinimumLongitude(m_baseGCSPeer, value);
                }
            }
        /// <summary>
        /// Maximum longitude for which this coordinate system is valid (in degrees)
        /// </summary>
        /// <remarks>Backing property for GeoCoordinateSystem.MaximumLongitude.</remarks>
        public unsafe double MaximumLongitude
            {
            get
                {
                return Module1.cs_GCRIgetMaximumLongitude(m_baseGCSPeer);
                }
            set
                {
                // Forwarded unchanged, like the other extent setters.
                Module1.cs_GCRIsetMaximumLongitude(m_baseGCSPeer, value);            
                }
            }
        /// <summary>
        /// Minimum latitude for which this coordinate system is valid (in degrees)
        /// </summary>
        /// <remarks>Backing property for GeoCoordinateSystem.MinimumLatitude.</remarks>
        public unsafe double MinimumLatitude
            {
            get
                {
                return Module1.cs_GCRIgetMinimumLatitude(m_baseGCSPeer);
                }
            set
                {
                // Forwarded unchanged; the managed side does not clamp latitude to any range.
                Module1.cs_GCRIsetMinimumLatitude(m_baseGCSPeer, value);
                }
            }
        /// <summary>
        /// Maximum latitude for which this coordinate system is valid (in degrees)
        /// </summary>
        /// <remarks>Backing property for GeoCoordinateSystem.MaximumLatitude.</remarks>
        public unsafe double MaximumLatitude
            {
            get
                {
                return Module1.cs_GCRIgetMaximumLatitude(m_baseGCSPeer);
                }
            set
                {
                // Forwarded unchanged, like MinimumLatitude.
                Module1.cs_GCRIsetMaximumLatitude(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.MinimumUsefulLongitude.</remarks>
        public unsafe double MinimumUsefulLongitude
            {
            get
                {
                // The Useful extents are read-only here, unlike the Minimum and Maximum extents
                // above, which also have setters.
                return Module1.cs_GCRIgetMinimumUsefulLongitude(m_baseGCSPeer);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.MaximumUsefulLongitude.</remarks>
        public unsafe double MaximumUsefulLongitude
            {
            get
                {
                return Module1.cs_GCRIgetMaximumUsefulLongitude(m_baseGCSPeer);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.MinimumUsefulLatitude.</remarks>
        public unsafe double MinimumUsefulLatitude
            {
            get
                {
                return Module1.cs_GCRIgetMinimumUsefulLatitude(m_baseGCSPeer);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.MaximumUsefulLatitude.</remarks>
        public unsafe double MaximumUsefulLatitude
            {
            get
                {
                return Module1.cs_GCRIgetMaximumUsefulLatitude(m_baseGCSPeer);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.StandardParallel1.</remarks>
        public unsafe double StandardParallel1
            {
            get
                {
                return Module1.cs_GCRIgetStandardParallel1(m_baseGCSPeer);
                }
            set
                {
                // This and the projection parameters below are forwarded whatever the current
                // ProjectionCode; the wrapper never filters them by projection.
                Module1.cs_GCRIsetStandardParallel1(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.StandardParallel2.</remarks>
        public unsafe double StandardParallel2
            {
            get
                {
                return Module1.cs_GCRIgetStandardParallel2(m_baseGCSPeer);
                }
            set
                {
                // Set independently of StandardParallel1; the managed side does not check how the
                // two relate.
                Module1.cs_GCRIsetStandardParallel2(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.CentralMeridian.</remarks>
        public unsafe double CentralMeridian
            {
            get
                {
                return Module1.cs_GCRIgetCentralMeridian(m_baseGCSPeer);
                }
            set
                {
                // Forwarded unchanged in both directions.
                Module1.cs_GCRIsetCentralMeridian(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.EasternMeridian.</remarks>
        public unsafe double EasternMeridian
            {
            get
                {
                return Module1.cs_GCRIgetEasternMeridian(m_baseGCSPeer);
                }
            set
                {
                // Forwarded unchanged in both directions.
                Module1.cs_GCRIsetEasternMeridian(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.CentralPointLongitude.</remarks>
        public unsafe double CentralPointLongitude
            {
            get
                {
                return Module1.cs_GCRIgetCentralPointLongitude(m_baseGCSPeer);
                }
            set
                {
                // The central point longitude and latitude are separate native values, each set on
                // its own.
                Module1.cs_GCRIsetCentralPointLongitude(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.CentralPointLatitude.</remarks>
        public unsafe double CentralPointLatitude
            {
            get
                {
                return Module1.cs_GCRIgetCentralPointLatitude(m_baseGCSPeer);
                }
            set
                {
                Module1.cs_GCRIsetCentralPointLatitude(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.Azimuth.</remarks>
        public unsafe double Azimuth
            {
            get
                {
                return Module1.cs_GCRIgetAzimuth(m_baseGCSPeer);
                }
            set
                {
                // Forwarded unchanged; no managed normalization of the angle.
                Module1.cs_GCRIsetAzimuth(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.GeoidSeparation.</remarks>
        public unsafe double GeoidSeparation
            {
            get
                {
                return Module1.cs_GCRIgetGeoidSeparation(m_baseGCSPeer);
                }
            set
                {
                // Forwarded unchanged in both directions.
                Module1.cs_GCRIsetGeoidSeparation(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.ElevationAboveGeoid.</remarks>
        public unsafe double ElevationAboveGeoid
            {
            get
                {
                return Module1.cs_GCRIgetElevationAboveGeoid(m_baseGCSPeer);
                }
            set
                {
                // Forwarded unchanged in both directions.
                Module1.cs_GCRIsetElevationAboveGeoid(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.UTMZone.</remarks>
        public unsafe int UTMZone
            {
            get
                {
                return Module1.cs_GCRIgetUTMZone(m_baseGCSPeer);
                }
            set
                {
                // Zone and hemisphere are plain ints passed through; no managed check limits their
                // range.
                Module1.cs_GCRIsetUTMZone(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.Hemisphere.</remarks>
        public unsafe int Hemisphere
            {
            get
                {
                return Module1.cs_GCRIgetHemisphere(m_baseGCSPeer);
                }
            set
                {
                Module1.cs_GCRIsetHemisphere(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.Quadrant.</remarks>
        public unsafe int Quadrant
            {
            get
                {
                // Read as an int, although the setter narrows the value to short.
                return Module1.cs_GCRIgetQuadrant(m_baseGCSPeer);
                }
            set
                {
                // The native setter takes a 16-bit value, so the int is narrowed with a cast. In
                // the default unchecked context, values from -32768 to 32767 pass unchanged, and
                // larger ones keep only their low 16 bits; for example, 65537 becomes 1.
                Module1.cs_GCRIsetQuadrant(m_baseGCSPeer, (short)value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.DanishSys34Region.</remarks>
        public unsafe int DanishSys34Region
            {
            get
                {
                return Module1.cs_GCRIgetDanishSys34Region(m_baseGCSPeer);
                }
            set
                {
                // Region number is forwarded as a raw int, with no managed validation.
                Module1.cs_GCRIsetDanishSys34Region(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.Point1Longitude.</remarks>
        public unsafe double Point1Longitude
            {
            get
                {
                return Module1.cs_GCRIgetPoint1Longitude(m_baseGCSPeer);
                }
            set
                {
                // Each point coordinate is a separate native value; setting a longitude leaves the
                // matching latitude as it was.
                Module1.cs_GCRIsetPoint1Longitude(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.Point1Latitude.</remarks>
        public unsafe double Point1Latitude
            {
            get
                {
                return Module1.cs_GCRIgetPoint1Latitude(m_baseGCSPeer);
                }
            set
                {
                Module1.cs_GCRIsetPoint1Latitude(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.Point2Longitude.</remarks>
        public unsafe double Point2Longitude
            {
            get
                {
                return Module1.cs_GCRIgetPoint2Longitude(m_baseGCSPeer);
                }
            set
                {
                Module1.cs_GCRIsetPoint2Longitude(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.Point2Latitude.</remarks>
        public unsafe double Point2Latitude
            {
            get
                {
                return Module1.cs_GCRIgetPoint2Latitude(m_baseGCSPeer);
                }
            set
                {
                Module1.cs_GCRIsetPoint2Latitude(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.AffineA0.</remarks>
        public unsafe double AffineA0
            {
            get
                {
                return Module1.cs_GCRIgetAffineA0(m_baseGCSPeer);
                }
            set
                {
                // Each affine coefficient is read and written on its own. SetAffineParameters sets
                // all six at once and returns a status that these setters do not.
                Module1.cs_GCRIsetAffineA0(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.AffineA1.</remarks>
        public unsafe double AffineA1
            {
            get
                {
                return Module1.cs_GCRIgetAffineA1(m_baseGCSPeer);
                }
            set
                {
                Module1.cs_GCRIsetAffineA1(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.AffineA2.</remarks>
        public unsafe double AffineA2
            {
            get
                {
                return Module1.cs_GCRIgetAffineA2 (m_baseGCSPeer);
                }
            set
                {
                Module1.cs_GCRIsetAffineA2(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.AffineB0.</remarks>
        public unsafe double AffineB0
            {
            get
                {
                return Module1.cs_GCRIgetAffineB0(m_baseGCSPeer);
                }
            set
                {
                Module1.cs_GCRIsetAffineB0(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.AffineB1.</remarks>
        public unsafe double AffineB1
            {
            get
                {
                return Module1.cs_GCRIgetAffineB1(m_baseGCSPeer);
                }
            set
                {
                Module1.cs_GCRIsetAffineB1(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.AffineB2.</remarks>
        public unsafe double AffineB2
            {
            get
                {
                return Module1.cs_GCRIgetAffineB2(m_baseGCSPeer);
                }
            set
                {
                Module1.cs_GCRIsetAffineB2(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.ReprojectElevation.</remarks>
        public unsafe bool ReprojectElevation
            {
            // The U1 attributes make the flag cross the boundary as a single byte in both
            // directions.
            [return:MarshalAs(UnmanagedType.U1)]
            get
                {
                return Module1.cs_GCRIgetReprojectElevation(m_baseGCSPeer);
                }
            [param:MarshalAs(UnmanagedType.U1)]
            set
                {
                Module1.cs_GCRIsetReprojectElevation(m_baseGCSPeer, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.CanEdit.</remarks>
        public unsafe bool CanEdit
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get
                {
                // Stored on the native object, unlike GeoEllipsoid.CanEdit, which keeps its flag
                // in a managed field.
                return Module1.cs_GCRIgetCanEdit(m_baseGCSPeer);
                }
            [param:MarshalAs(UnmanagedType.U1)]
            set
                {
                Module1.cs_GCRIsetCanEdit(m_baseGCSPeer, value);
                }
            }
        /// <summary>
        /// Returns TRUE if this coordinate system is based on the NAD27 datum
        /// </summary>
        /// <remarks>Backing property for GeoCoordinateSystem.IsNAD27.</remarks>
        public unsafe bool IsNAD27
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get
                {
                // Read-only; the one-byte native result is returned directly.
                return Module1.cs_GCRIgetIsNAD27(m_baseGCSPeer);
                }
            }
        /// <summary>
        /// Returns TRUE if this coordinate system is based on the NAD83 datum
        /// </summary>
        /// <remarks>Backing property for GeoCoordinateSystem.IsNAD83.</remarks>
        public unsafe bool IsNAD83
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get
                {
                // Read-only, like IsNAD27.
                return Module1.cs_GCRIgetIsNAD83(m_baseGCSPeer);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.SourceLibrary.</remarks>
        public unsafe Library* SourceLibrary
            {
            get
                {
                // Returns the raw native Library pointer, the pointer type the GCSMemberEnumerator
                // and GCSNameEnumerator constructors accept.
                return Module1.cs_GCRIgetSourceLibrary (m_baseGCSPeer);
                }
            }
        /// <remarks>
        ///   Note -- this is a write only property !!!  
        /// Set this property to NULL in order to remove a Local Transform If you set this to one of the well known LocalTransformTypeValues
        ///   This method is intended to allow the UI software to remove a local transform
        ///   and is also used internally by the formatting code when removing a coordinate
        ///   system.
        ///   We do not expose the ability to SET the local transform directly.
        /// Backing property for GeoCoordinateSystem.LocalTransformType.</remarks>
        public unsafe int LocalTransformType
            {
            // Only 0 and 1 have an effect; any other value is ignored without an error.
            set
                {
                if (0 == value)
                    {
                    // 0 detaches any local transformer by passing null to the native peer.
                    Module1.cs_GCRIsetLocalTransformer(m_baseGCSPeer, null);
                    }
                else if (1 == value)
                    {
                    // 1 creates a new native translation transformer with the fixed arguments
                    // shown and attaches it to the peer. The managed side keeps no reference to
                    // it.
                    LocalTransformer* nativeTransform = (LocalTransformer*)Module1.cs_translationTransformer (1.0, 0.0, 0.0, 0.0, 0.0);
                    Module1.cs_GCRIsetLocalTransformer (m_baseGCSPeer, nativeTransform);
                    }
                }
            }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // Only explicit disposal reaches InternalDispose; a call with disposing false does
            // nothing here.
            if (disposing)
                {
                InternalDispose();
                }
            }
        public void Dispose()
            {
            // Goes through the virtual overload, so cleanup added by an override of Dispose(bool)
            // also runs.
            Dispose(true);
            // Tells the runtime to skip finalization for this object because disposal has already
            // run.
            GC.SuppressFinalize(this);
            }   
         }
    }
