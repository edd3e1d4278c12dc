/*
 * Converts coordinate system definitions between the GeoCoordinates model, where a
 * BaseGeoCoordinateSystem is driven by an integer projection code, and OGC spatial reference
 * objects built through an IOgcSRSObjectFactory. Keys, units, ellipsoids and datums are looked up
 * in a GCSGenericDictionary that must be supplied with SetDictionary before converting, since the
 * constructor installs only a factory, a name converter and a datum alias map. Going to OGC, a
 * projection code first picks a method template that declares parameter types, then a group helper
 * adds values for those types. Going back, datum resolution tries keys, aliases and
 * authority-independent names, reporting failures into an optional error list.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using Bentley.GeoCoordinates;
using Bentley.Geospatial;
using Bentley.Ogc;
using Bentley.Ogc.Base;
using Bentley.Ogc.SpatialReferenceSystems;
using Bentley.Geospatial.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems.MicroStationGCS
{
    unsafe public partial class GCSSRSConverter
    {
        //
        //----------------------------------------------------------------------+
        // Section - File static variable declarations                          |
        //----------------------------------------------------------------------+
        //

        static unsafe void* m_ProjectionParameterTypeCodeMap = null;
        /// <summary>
        /// Declared static, so like the pointer above it this value is held once for the whole type
        /// and shared by every converter instance rather than per object; it starts as null.
        /// </summary>
        static unsafe void* m_HorizontalDatumTransformationMethodCodeMap = null;

        /// <summary>
        /// Dictionary behind every key, unit, ellipsoid and datum lookup in this class. It starts
        /// null and is assigned only by SetDictionary, so any conversion that reads it needs that
        /// call first. GetDictionary returns this same reference, which is why the
        /// projection-method switch can mix GetDictionary() and m_SourceDictionary and still pass
        /// the same object.
        /// </summary>
        private GCSGenericDictionary m_SourceDictionary;
        /// <summary>
        /// Factory that creates every OGC object built here: methods, projections, parameters and
        /// datums. The constructor installs an SRSObjectFactory, SetFactory replaces it, and
        /// GetFactory returns it unchanged, so all later creations go through whichever factory is
        /// current at the time of the call.
        /// </summary>
        private IOgcSRSObjectFactory m_factory;
        private bool m_predefinedInitialized;
        /// <summary>
        /// Converts in both directions between dictionary keys or authority codes and
        /// authority-independent datum identifiers. CreateDatumFromGCS turns a datum key into an
        /// ID, while GetDatumAndEllipsoidInfoFromDatum turns an ID back into a datum name that it
        /// then looks up in the dictionary.
        /// </summary>
        private GCSSRSAuthorityIndependentObjectNameConverter m_objectNameConverter;
        /// <summary>
        /// Alias map built for the GGS map type. GetDatumAndEllipsoidInfoFromDatum asks it to
        /// decorate a clone of an unresolved datum with extra aliases, and then tries each of those
        /// alias keys against the dictionary before falling back to ellipsoid or ID based
        /// resolution.
        /// </summary>
        private IDatumAliasMap m_datumAliasMap;

        /// <summary>
        /// Message code handed to each OgcError raised during datum resolution, together with the
        /// dictionary name. The next argument is MSG_HORIZONTALDATUM_ID or MSG_ELLIPSOID_ID,
        /// telling which kind of object could not be resolved, and the last is the key that was
        /// tried.
        /// </summary>
        private const Int32 MSG_WARNING_1032 = 1032;
        private const Int32 MSG_HORIZONTALDATUM_ID = 1011;
        private const Int32 MSG_ELLIPSOID_ID = 1020;

        // Projection codes as returned by the coordinate system
        private enum GeoCoordinateProjection
        {
            /// <summary>
            /// Codes compared with BaseGeoCoordinateSystem.ProjectionCode after both are cast to
            /// Int32. The numbering has gaps, so a code with no member reaches the default branch
            /// of each switch below. longlat and userProjection steer
            /// CreateCoordinateReferenceSystemFromGCS to the geographic and local builders; every
            /// other member has a case in CreateProjectionMethodFromMethodCode and sits in exactly
            /// one parameter group of CreateProjectionFromGCS.
            /// </summary>
            longlat = 1,
            TransverseMercator = 3,
            AlbersEqualArea = 4,
            Mercator = 6,
            AzimuthalEquidistant = 7,
            LambertTangential = 8,
            Polyconic = 9,
            ModifiedPolyconic = 10,
            LambertEqualAreaAzimuthal = 11,
            EquidistantConic = 12,
            MillerCylindrical = 13,
            ModifiedStereographic = 15,
            NewZealandMapGrid = 16,
            Sinusoidal = 17,
            Orthographic = 18,
            Gnomonic = 19,
            EquidistantCylindrical = 20,
            VanDerGrinten = 21,
            CassiniSoldner = 22,
            Robinson = 23,
            Bonne = 24,
            Eckert4 = 25,
            Eckert6 = 26,
            Mollweide = 27,
            Homolosine = 28,
            EqualAreaCylindrical = 29,
            TransverseAuthalicCylindrical = 30,
            BipolarConic = 31,
            ObliqueCylindricalSwiss = 32,
            PolarStereoGraphic = 33,
            ObliqueStereographic = 34,
            Stereographic = 35,
            LambertConformalConic1SP = 36,
            LambertConformalConic2SP = 37,
            LambertConformalConic2SPBelgium = 38,
            LambertConformalConicWisconsin = 39,
            TransverseMercatorWisconsin = 40,
            LambertConformalConicMinnesota = 41,
            TransverseMercatorMinnesota = 42,
            TransverseMercatorSouthOriented = 43,
            UniversalTransverseMercator = 44,
            Gauss_Kruger = 46,
            Krovak = 47,
            Mercator1SP = 49,
            KrovakOldConformalConic = 51,
            PolarStereographicStandardLatitude = 53,
            TransverseMercatorAffinePostProcess = 54,
            userProjection = 55,
            ObliqueCylindricalHungary = 56,
            TransverseMercatorDenmarkSys34 = 57,
            TransverseMercatorOstn97 = 58,
            AzimuthalEquidistantElevatedEllipsoid = 59,
            TransverseMercatorOstn02 = 60,
            TransverseMercatorDenmarkSys3499 = 61,
            TransverseMercatorKrugerFormulation = 62,
            WinkelTripel = 63,
            LambertConformalConicAffinePostProcess = 65,
            TransverseMercatorDenmarkSys3401 = 66,
            Equirectangular = 67,
            PlateCarree = 68,
            PopularVisualizationPseudoMercator = 69,
            UniversalTransverseMercatorBF = 490,
            TransverseMercatorComplex = 491,
            ObliqueMercatorMinnesota = 492,
            ObliqueMercatorHotine = 1282,
            ObliqueMercator2 = 1284,
            ObliqueMercatorNew = 1285,
            ObliqueMercatorNew2 = 1286,
            ObliqueMercatorNew3 = 1287
        }

        #region Construction

        /// <summary>
        /// Creates its own factory, object name converter and GGS datum alias map, but leaves the
        /// dictionary null, so SetDictionary must be called before any conversion that resolves
        /// keys, units or ellipsoids.
        /// </summary>
        public GCSSRSConverter()
        {
            m_factory = new SRSObjectFactory();
            m_objectNameConverter = new GCSSRSAuthorityIndependentObjectNameConverter();
            m_datumAliasMap = new SRSDefaultHorizontalDatumAliasMap(Bentley.Geospatial.SpatialReferenceSystems.SRSDefaultHorizontalDatumAliasMap.DatumAliasMapType.GGS);
        }

        /// <summary>
        /// Stores the given reference as is, null included, and always returns true, so the result
        /// never signals a rejected dictionary. Conversions run after the call resolve keys and
        /// units against the new dictionary; objects built earlier keep what they already resolved.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean SetDictionary(GCSGenericDictionary dictionary)
        {
            m_SourceDictionary = dictionary;
            return true;
        }

        public GCSGenericDictionary GetDictionary()
        {
            return m_SourceDictionary;
        }

        /// <summary>
        /// Replaces the factory without any check and always returns true. Objects created before
        /// the call are not touched; every creation afterwards, including those inside the
        /// Construct helpers that receive GetFactory(), uses the new factory.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean SetFactory(IOgcSRSObjectFactory factory)
        {
            m_factory = factory;
            return true;
        }

        public IOgcSRSObjectFactory GetFactory()
        {
            return m_factory;
        }

        #endregion

        #region SRSConversion

        #region Coordinate Referene System Conversion

        /// <summary>
        /// Validates the input with IsComplete, passing along the error list, and returns null
        /// without converting when the check fails. A complete system is dispatched by runtime
        /// interface: geographic is tested first, then local, and anything else goes to the
        /// projected builder. The as-cast on that last branch yields null for an object of any
        /// other kind, and that value is passed on as it is.
        /// </summary>
        virtual public BaseGeoCoordinateSystem CreateGCSFromCoordinateReferenceSystem(IOgcCoordinateReferenceSystem coordinateReferenceSystem, ArrayList pio_pErrors)
        {
            BaseGeoCoordinateSystem cs = null;

            // Only a system that passes this check reaches the type-specific builders below;
            // whatever the check reports is added to pio_pErrors, so the caller can read why a
            // null result was returned.
            if (coordinateReferenceSystem.IsComplete(pio_pErrors))
            {
                IOgcGeographicCoordinateReferenceSystem geographicCRS = coordinateReferenceSystem as IOgcGeographicCoordinateReferenceSystem;
                if (geographicCRS != null)
                {
                    cs = CreateGCSFromGeographicCoordinateReferenceSystem(geographicCRS, pio_pErrors);
                }
                else
                {
                    IOgcLocalCoordinateReferenceSystem localCRS = coordinateReferenceSystem as IOgcLocalCoordinateReferenceSystem;
                    if (localCRS != null)
                    {
                        cs = CreateGCSFromLocalCoordinateReferenceSystem(localCRS, pio_pErrors);
                    }
                    else
                    {
                        IOgcProjectedCoordinateReferenceSystem projectedCRS = coordinateReferenceSystem as IOgcProjectedCoordinateReferenceSystem;
                        cs = CreateGCSFromProjectedCoordinateReferenceSystem(projectedCRS, pio_pErrors);
                    }
                }
            }
            return cs;
        }

        /// <summary>
        /// Overload for callers that do not collect errors. It forwards null as the list, and the
        /// error-adding branches of GetDatumAndEllipsoidInfoFromDatum test the list for null before
        /// adding, so they record nothing in that case.
        /// </summary>
        virtual public BaseGeoCoordinateSystem CreateGCSFromCoordinateReferenceSystem(IOgcCoordinateReferenceSystem coordinateReferenceSystem)
        {
            return CreateGCSFromCoordinateReferenceSystem(coordinateReferenceSystem, null);
        }


        /// <summary>
        /// Chooses the OGC kind from the projection code alone. longlat (1) yields a geographic
        /// system and userProjection (55) a local one; every other value, including numbers with no
        /// enum member, falls out of the switch and goes to CreateProjectedFromGCS. For example
        /// code 44, UniversalTransverseMercator, matches no case here and becomes a projected
        /// system.
        /// </summary>
        public IOgcCoordinateReferenceSystem CreateCoordinateReferenceSystemFromGCS(BaseGeoCoordinateSystem CRS)
        {
            switch ((Int32)CRS.ProjectionCode)
            {
                case (Int32)GeoCoordinateProjection.longlat:
                    return (CreateGeographicFromGCS(CRS));
                case (Int32)GeoCoordinateProjection.userProjection:
                    return (CreateLocalFromGCS(CRS));
            }
            return CreateProjectedFromGCS(CRS);
        }
        #endregion

        #region Unit conversion

        /// <summary>
        /// Ignores its argument and always returns null, so no unit object is ever produced by this
        /// conversion.
        /// </summary>
        public IOgcUnit CreateUnitFromGCS(BaseGeoCoordinateSystem pGcUnit)
        {
            return null;
        }

        #endregion

        #region Horizontal Datum conversion
        /// <summary>
        /// Builds a new, non-deprecated OGC horizontal datum from the datum side of a coordinate
        /// system. The key comes from the dictionary's mapping of the datum code; name, description
        /// and source are copied directly. The ellipsoid is taken from the dictionary by key when
        /// one exists, otherwise built with CreateEllipsoidFromGCS. m_SourceDictionary is
        /// dereferenced unconditionally, so SetDictionary must have been called.
        /// </summary>
        public IOgcHorizontalDatum CreateDatumFromGCS(BaseGeoCoordinateSystem datum)
        {
            IOgcHorizontalDatum pOgcDatum = m_factory.CreateHorizontalDatum();
            pOgcDatum.SetDeprecated(false);

            // Set the key first as authority independence functions might need it.
            GCSGenericDictionary pDict = m_SourceDictionary;
            pOgcDatum.SetKey(pDict.GetDatumKeyFromDatumCode(datum.DatumCode));

            pOgcDatum.SetName(datum.DatumName);
            pOgcDatum.SetDescription(datum.DatumDescription);
            pOgcDatum.SetDataSource(datum.DatumSource);

            // The ellipsoid key is derived from the coordinate system's ellipsoid code. A null or
            // empty key skips the dictionary lookup entirely, leaving the datum without an
            // ellipsoid so that the fallback below builds one.
            String sEllipsoidKey = m_SourceDictionary.GetEllipsoidKeyFromEllipsoidCode(datum.EllipsoidCode);
            if ((sEllipsoidKey != null) && (sEllipsoidKey.Length > 0))
            {
                GCSGenericDictionary pDict1 = m_SourceDictionary;
                pOgcDatum.SetEllipsoid(pDict1.GetEllipsoid(sEllipsoidKey));
            }

            // Reached both when no key was found and when the dictionary lookup produced no
            // ellipsoid. If CreateEllipsoidFromGCS also returns null, SetEllipsoid is skipped and
            // the datum is returned without an ellipsoid.
            if (pOgcDatum.GetEllipsoid() == null)
            {
                // If this is still null then it is time to create the ellipsoid.
                IOgcEllipsoid pEllipsoid = CreateEllipsoidFromGCS(datum);
                if (pEllipsoid != null)
                    pOgcDatum.SetEllipsoid(pEllipsoid);
            }

            // Set the authority independent identifier
            pOgcDatum.SetAuthorityIndependentID(m_objectNameConverter.GetHorizontalDatumID(pOgcDatum.GetKey()));

            // The authority-independent ID set just above was computed from the key obtained
            // through GetDatumKeyFromDatumCode, so a datum code the dictionary cannot map also
            // changes which ID the returned datum carries.
            return (IOgcHorizontalDatum)pOgcDatum;
        }
        #endregion

        #region Projection Method conversion

        /// <summary>
        /// Wraps CreateProjectionMethodFromMethodCode. When a template exists, its key and name are
        /// both overwritten with the coordinate system's Projection string, after the Construct
        /// helper has run, so those two fields always come from the source. Codes without a
        /// template, such as longlat or userProjection, return null and skip the renaming.
        /// </summary>
        public IOgcCartographicProjectionMethod CreateProjectionMethodFromGCS(BaseGeoCoordinateSystem projection)
        {
            IOgcCartographicProjectionMethod pMethod;
            Int32 projectionMethodCode = (Int32)projection.ProjectionCode;

            pMethod = CreateProjectionMethodFromMethodCode(projectionMethodCode);

            if (pMethod != null)
            {
                pMethod.SetKey(projection.Projection);
                pMethod.SetName(projection.Projection);
            }
            return pMethod;
        }

        /// <summary>
        /// Creates a method object and stamps it with the dictionary's primary authority name, an
        /// authority code made by IntegerToString from the numeric code, and the reversible flag.
        /// The switch then fills in parameter types, either through a per-projection Construct
        /// helper with false as its last argument, or inline by setting an authority-independent ID
        /// and declaring types one by one. SetDeprecated(false) runs only after a case matched.
        /// </summary>
        unsafe public IOgcCartographicProjectionMethod CreateProjectionMethodFromMethodCode(Int32 projectionMethodCode)
        {
            IOgcCartographicProjectionMethod pMethod = m_factory.CreateCartographicProjectionMethod();
            GCSGenericDictionary pDict = m_SourceDictionary;
            pMethod.SetAuthorityName(pDict.PrimaryAuthorityName());
            // The authority code is built from the GeoCoordinates integer code, so two codes that
            // share one template, such as LambertTangential (8) and LambertConformalConic1SP (36),
            // still end up with different authority codes.
            pMethod.SetAuthorityCode(IntegerToString(projectionMethodCode));
            pMethod.SetReversible(true);

            // Returns null if the method is not found
            unsafe
            {
                // Each case below either hands the method to a Construct helper or declares its
                // types inline; GetDictionary() and GetFactory() return m_SourceDictionary and
                // m_factory unchanged, so both spellings used in the calls pass the same objects.
                switch (projectionMethodCode)
                {
                    case (Int32)GeoCoordinateProjection.PolarStereoGraphic:
                        SRSPolarStereoGraphicMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;

                    case (Int32)GeoCoordinateProjection.Mercator1SP:
                        SRSMercator1SPMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;
                    case (Int32)GeoCoordinateProjection.Mercator:
                        SRSMercator2SPMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;

                    case (Int32)GeoCoordinateProjection.TransverseMercator:
                        SRSTransverseMercatorMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;
                    case (Int32)GeoCoordinateProjection.TransverseMercatorSouthOriented:
                        SRSTransverseMercatorSouthOrientedMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.TransverseMercatorKrugerFormulation:
                        SRSTransverseMercatorKrugerFormulationMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.TransverseMercatorComplex:
                        SRSTransverseMercatorComplexMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;

                    // LambertTangential is built from the same one-standard-parallel template as
                    // LambertConformalConic1SP, so both codes produce methods with identical
                    // parameter types; the authority code set above is what tells them apart. Both
                    // are in parameter group 1.
                    case (Int32)GeoCoordinateProjection.LambertTangential:
                    case (Int32)GeoCoordinateProjection.LambertConformalConic1SP:
                        SRSLambertConformalConic1SPMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;
                    case (Int32)GeoCoordinateProjection.LambertConformalConic2SP:
                        SRSLambertConformalConic2SPMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;
                    case (Int32)GeoCoordinateProjection.LambertConformalConic2SPBelgium:
                        SRSLambertConformalConic2SPBelgiumMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;

                    case (Int32)GeoCoordinateProjection.AlbersEqualArea:
                        SRSAlbersEqualAreaMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;
                    case (Int32)GeoCoordinateProjection.LambertEqualAreaAzimuthal:
                        SRSLambertAzimuthalEqualAreaMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;

                    case (Int32)GeoCoordinateProjection.EquidistantConic:
                        SRSEquidistentConicMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;
                    case (Int32)GeoCoordinateProjection.AzimuthalEquidistant:
                        SRSAzimuthalEquidistentMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;

                    case (Int32)GeoCoordinateProjection.MillerCylindrical:
                        SRSMillerCylindricalMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;

                    case (Int32)GeoCoordinateProjection.ObliqueMercatorHotine:
                        SRSObliqueMercatorHotineMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;
                    case (Int32)GeoCoordinateProjection.ObliqueMercator2:
                        SRSObliqueMercator2Method.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;

                    case (Int32)GeoCoordinateProjection.NewZealandMapGrid:
                        SRSNewZealandMapGridMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;

                    case (Int32)GeoCoordinateProjection.Sinusoidal:
                        SRSSinusoidalMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;

                    // Equirectangular (67) and EquidistantCylindrical (20) share one template and
                    // both sit in parameter group 2, so the projections built for them differ only
                    // in the authority code, key and name.
                    case (Int32)GeoCoordinateProjection.Equirectangular:
                    case (Int32)GeoCoordinateProjection.EquidistantCylindrical:
                        SRSEquidistantCylindricalMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.Orthographic:
                        SRSOrthoGraphicMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.Gnomonic:
                        SRSGnomonicMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.Stereographic:
                        SRSStereoGraphicMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.ObliqueStereographic:
                        SRSObliqueStereoGraphicMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.VanDerGrinten:
                        SRSVanDerGrintenMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.Polyconic:
                        SRSPolyconicMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.CassiniSoldner:
                        SRSCassiniSoldnerMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.Robinson:
                        SRSRobinsonMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.Bonne:
                        SRSBonneMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.Eckert4:
                        SRSEckert4Method.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.Eckert6:
                        SRSEckert6Method.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.Mollweide:
                        SRSMollweideMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.Homolosine:
                        SRSHomolsineMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.EqualAreaCylindrical:
                        SRSEqualAreaCylindricalMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;
                    case (Int32)GeoCoordinateProjection.BipolarConic:
                        SRSBipolarConicMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.ObliqueCylindricalSwiss:
                        SRSObliqueCylindricalSwissMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.Gauss_Kruger:
                        SRSGaussKrugerMethod.Construct(pMethod, m_SourceDictionary, m_factory, false);
                        break;
                    // Krovak (47) and KrovakOldConformalConic (51) share the same template and the
                    // same parameter group 2 in CreateProjectionFromGCS.
                    case (Int32)GeoCoordinateProjection.Krovak:
                    case (Int32)GeoCoordinateProjection.KrovakOldConformalConic:
                        SRSKrovakObliqueConicConformalConePoleMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.WinkelTripel:
                        SRSWinkelTripelMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.PlateCarree:
                        SRSPlateCarreeMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;
                    case (Int32)GeoCoordinateProjection.PopularVisualizationPseudoMercator:
                        SRSPopularVisualizationPseudoMercatorMethod.Construct(pMethod, GetDictionary(), GetFactory(), false);
                        break;

                    // Inline templates start by giving the method an authority-independent ID,
                    // then declare one parameter type per SRSCreateParameter call through the
                    // factory. CreateProjectionFromGCS_Part3 later fetches each type by its ID
                    // with GetParameterType, so a value it adds needs its type declared here.
                    // ModifiedPolyconic declares six types, and Part3 supplies a value for each of
                    // those six.
                    case (Int32)GeoCoordinateProjection.ModifiedPolyconic:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ModifiedPolyconic);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Eastern_meridian, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        break;
                    // ModifiedStereographic declares its natural origin, scale factor, false
                    // easting and northing, and twenty-five coefficient types. It belongs to
                    // parameter group 1 in CreateProjectionFromGCS, not to the inline value code
                    // in Part3.
                    case (Int32)GeoCoordinateProjection.ModifiedStereographic:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ModifiedStereographic);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_1, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_2, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_3, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_4, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_5, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_6, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_7, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_8, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_9, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_10, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_11, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_12, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_13, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_14, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_15, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_16, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_17, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_18, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_19, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_20, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_21, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_22, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_23, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_24, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Coefficient_25, GetFactory());
                        break;
                    // Declares the five natural-origin, scale and false-offset types; like
                    // ModifiedStereographic this code belongs to parameter group 1 in
                    // CreateProjectionFromGCS.
                    case (Int32)GeoCoordinateProjection.TransverseAuthalicCylindrical:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseAuthalicCylindrical);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        break;
                    // Declares both standard parallels, the natural origin, two height types
                    // (Elevation_above_geoid and Geoid_undulation) and the false offsets, eight in
                    // all. Part3 supplies a value for each of the eight, in a different order from
                    // this declaration.
                    case (Int32)GeoCoordinateProjection.LambertConformalConicWisconsin:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.LambertConformalConicWisconsin);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Elevation_above_geoid, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Geoid_undulation, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        break;
                    // Seven types: natural origin, scale factor, the two height types and the
                    // false offsets. Part3 fills all seven, taking the scale factor from
                    // ScaleReduction.
                    case (Int32)GeoCoordinateProjection.TransverseMercatorWisconsin:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercatorWisconsin);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Elevation_above_geoid, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Geoid_undulation, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        break;
                    // Like the Wisconsin conic but without Geoid_undulation, giving seven types;
                    // Part3 fills all seven, adding the elevation by hand with the system unit
                    // attached.
                    case (Int32)GeoCoordinateProjection.LambertConformalConicMinnesota:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.LambertConformalConicMinnesota);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Elevation_above_geoid, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        break;
                    // Six types: natural origin, scale factor, elevation and the false offsets,
                    // matching the six values Part3 adds for this code.
                    case (Int32)GeoCoordinateProjection.TransverseMercatorMinnesota:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercatorMinnesota);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Elevation_above_geoid, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        break;
                    // UTM declares only Zone and Hemisphere; this code, like
                    // UniversalTransverseMercatorBF below, is in parameter group 2 rather than
                    // Part3.
                    case (Int32)GeoCoordinateProjection.UniversalTransverseMercator:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UniversalTransverseMercator);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Zone, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Hemisphere, GetFactory());
                        break;
                    case (Int32)GeoCoordinateProjection.UniversalTransverseMercatorBF:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UniversalTransverseMercatorBF);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Zone, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Hemisphere, GetFactory());
                        break;
                    // Declares natural origin, one standard parallel and the false offsets; Part3
                    // fills the standard parallel from StandardParallel1.
                    case (Int32)GeoCoordinateProjection.PolarStereographicStandardLatitude:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.PolarStereographicStandardLatitude);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        break;
                    // Adds six affine coefficient types after the five transverse Mercator types,
                    // in the order A1, A2, A0, B1, B2, B0, which is also the order in which Part3
                    // adds its constant values for them.
                    case (Int32)GeoCoordinateProjection.TransverseMercatorAffinePostProcess:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercatorAffinePostProcess);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_A1, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_A2, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_A0, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_B1, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_B2, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_B0, GetFactory());
                        break;
                    // The Normal_parallel type declared here receives the coordinate system's
                    // first standard parallel in Part3.
                    case (Int32)GeoCoordinateProjection.ObliqueCylindricalHungary:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ObliqueCylindricalHungary);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Normal_parallel, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        break;
                    // Zone plus false offsets; the Sys3499 and Sys3401 variants declare the same
                    // three types, and Part3 fills Zone from DanishSys34Region in each case.
                    case (Int32)GeoCoordinateProjection.TransverseMercatorDenmarkSys34:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercatorDenmarkSys34);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Zone, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        break;
                    // Declares only Grid_file. Part3 reads no value for this code, so a projection
                    // built with this method carries the method and no parameter values.
                    case (Int32)GeoCoordinateProjection.TransverseMercatorOstn97:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercatorOstn97);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Grid_file, GetFactory());
                        break;
                    // Six types, including Azimuth_at_projection_centre and Elevation_above_geoid;
                    // Part3 fills all six, taking the azimuth from the coordinate system's
                    // Azimuth.
                    case (Int32)GeoCoordinateProjection.AzimuthalEquidistantElevatedEllipsoid:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.AzimuthalEquidistantElevatedEllipsoid);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_at_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Elevation_above_geoid, GetFactory());
                        break;
                    // Same single Grid_file type as Ostn97, and handled by the same value-less
                    // Part3 case.
                    case (Int32)GeoCoordinateProjection.TransverseMercatorOstn02:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercatorOstn02);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Grid_file, GetFactory());
                        break;
                    case (Int32)GeoCoordinateProjection.TransverseMercatorDenmarkSys3499:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercatorDenmarkSys3499);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Zone, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        break;
                    // Uses the false-origin family of types instead of natural origin and false
                    // easting/northing; Part3 maps OriginLongitude, OriginLatitude, FalseEasting
                    // and FalseNorthing onto these names.
                    case (Int32)GeoCoordinateProjection.LambertConformalConicAffinePostProcess:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.LambertConformalConicAffinePostProcess);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_false_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_false_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_false_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_false_origin, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_A1, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_A2, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_A0, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_B1, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_B2, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_B0, GetFactory());
                        break;
                    case (Int32)GeoCoordinateProjection.TransverseMercatorDenmarkSys3401:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercatorDenmarkSys3401);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Zone, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        break;
                    // Declares projection-centre types, azimuth, elevation and false offsets, but
                    // this code belongs to parameter group 1, so Part3 never fills them.
                    case (Int32)GeoCoordinateProjection.ObliqueMercatorMinnesota:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ObliqueMercatorMinnesota);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_at_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Elevation_above_geoid, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing, GetFactory());
                        break;
                    // ObliqueMercatorNew, New2 and New3 declare the same six types and differ only
                    // in the authority-independent ID (RectifiedSkewOrthomorphic, its Centered
                    // form and its Origin form). Part3 fills all three codes with one shared body.
                    case (Int32)GeoCoordinateProjection.ObliqueMercatorNew:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.RectifiedSkewOrthomorphic);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_at_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_initial_line, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_projection_centre, GetFactory());
                        break;
                    case (Int32)GeoCoordinateProjection.ObliqueMercatorNew2:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.RectifiedSkewOrthomorphicCentered);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_at_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_initial_line, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_projection_centre, GetFactory());
                        break;
                    case (Int32)GeoCoordinateProjection.ObliqueMercatorNew3:
                        pMethod.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.RectifiedSkewOrthomorphicOrigin);
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_at_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_initial_line, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_projection_centre, GetFactory());
                        SRSCreateParameter(pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_projection_centre, GetFactory());
                        break;

                    // Reached for longlat (1), userProjection (55) and any number without an enum
                    // member. The early return skips SetDeprecated and discards the object already
                    // stamped with authority name and code.
                    default:
                        return null;
                }
            }
            // Runs only after a case matched, so every method this returns is explicitly marked as
            // not deprecated.
            pMethod.SetDeprecated(false);
            return pMethod;
        }

        #endregion

        #region Projection Conversion

        /// <summary>
        /// Builds an OGC cartographic projection in two stages: the method template from
        /// CreateProjectionMethodFromGCS, then parameter values from one of three group helpers
        /// chosen by the same code. The method is attached before values are added because the
        /// helpers fetch parameter types from it. The name comes from Description, whereas the
        /// method's key and name came from Projection.
        /// </summary>
        public IOgcCartographicProjection CreateProjectionFromGCS(BaseGeoCoordinateSystem projection)
        {
            IOgcCartographicProjection pOgcProjection;

            Int32 projectionMethodCode = (Int32)projection.ProjectionCode;
            IOgcCartographicProjectionMethod pMethod;

            // Null for codes without a template; that null is still handed to SetProjectionMethod
            // below, and for longlat or userProjection no group matches, so the projection gets no
            // values.
            pMethod = CreateProjectionMethodFromGCS(projection);

            pOgcProjection = m_factory.CreateCartographicProjection();
            pOgcProjection.SetProjectionMethod(pMethod);

            // Each group helper receives the projection and returns the object to keep, which
            // replaces pOgcProjection; the null test after the switch guards the naming step
            // against a helper returning null. Every enum member except longlat and userProjection
            // is listed in exactly one of the three groups.
            switch (projectionMethodCode)
            {
                // These have param set 1
                case (Int32)GeoCoordinateProjection.TransverseMercator:
                case (Int32)GeoCoordinateProjection.AlbersEqualArea:
                case (Int32)GeoCoordinateProjection.AzimuthalEquidistant:
                case (Int32)GeoCoordinateProjection.LambertTangential:
                case (Int32)GeoCoordinateProjection.LambertEqualAreaAzimuthal:
                case (Int32)GeoCoordinateProjection.EquidistantConic:
                case (Int32)GeoCoordinateProjection.ModifiedStereographic:
                case (Int32)GeoCoordinateProjection.CassiniSoldner:
                case (Int32)GeoCoordinateProjection.EqualAreaCylindrical:
                case (Int32)GeoCoordinateProjection.TransverseAuthalicCylindrical:
                case (Int32)GeoCoordinateProjection.PolarStereoGraphic:
                case (Int32)GeoCoordinateProjection.ObliqueStereographic:
                case (Int32)GeoCoordinateProjection.Stereographic:
                case (Int32)GeoCoordinateProjection.LambertConformalConic1SP:
                case (Int32)GeoCoordinateProjection.LambertConformalConic2SP:
                case (Int32)GeoCoordinateProjection.LambertConformalConic2SPBelgium:
                case (Int32)GeoCoordinateProjection.TransverseMercatorComplex:
                case (Int32)GeoCoordinateProjection.ObliqueMercatorMinnesota:
                case (Int32)GeoCoordinateProjection.ObliqueMercatorHotine:
                case (Int32)GeoCoordinateProjection.ObliqueMercator2:
                    pOgcProjection = CreateProjectionFromGCS_Part1(pOgcProjection, projection);
                    break;

                // These have param set 2
                case (Int32)GeoCoordinateProjection.Mercator:
                case (Int32)GeoCoordinateProjection.Polyconic:
                case (Int32)GeoCoordinateProjection.MillerCylindrical:
                case (Int32)GeoCoordinateProjection.NewZealandMapGrid:
                case (Int32)GeoCoordinateProjection.Sinusoidal:
                case (Int32)GeoCoordinateProjection.Orthographic:
                case (Int32)GeoCoordinateProjection.Gnomonic:
                case (Int32)GeoCoordinateProjection.EquidistantCylindrical:
                case (Int32)GeoCoordinateProjection.VanDerGrinten:
                case (Int32)GeoCoordinateProjection.Robinson:
                case (Int32)GeoCoordinateProjection.Bonne:
                case (Int32)GeoCoordinateProjection.Eckert4:
                case (Int32)GeoCoordinateProjection.Eckert6:
                case (Int32)GeoCoordinateProjection.Mollweide:
                case (Int32)GeoCoordinateProjection.ObliqueCylindricalSwiss:
                case (Int32)GeoCoordinateProjection.TransverseMercatorSouthOriented:
                case (Int32)GeoCoordinateProjection.UniversalTransverseMercator:
                case (Int32)GeoCoordinateProjection.Krovak:
                case (Int32)GeoCoordinateProjection.KrovakOldConformalConic:
                case (Int32)GeoCoordinateProjection.Equirectangular:
                case (Int32)GeoCoordinateProjection.PlateCarree:
                case (Int32)GeoCoordinateProjection.UniversalTransverseMercatorBF:
                    pOgcProjection = CreateProjectionFromGCS_Part2(pOgcProjection, projection);
                    break;

                // These have param set 3
                case (Int32)GeoCoordinateProjection.ModifiedPolyconic:
                case (Int32)GeoCoordinateProjection.Homolosine:
                case (Int32)GeoCoordinateProjection.BipolarConic:
                case (Int32)GeoCoordinateProjection.LambertConformalConicWisconsin:
                case (Int32)GeoCoordinateProjection.TransverseMercatorWisconsin:
                case (Int32)GeoCoordinateProjection.LambertConformalConicMinnesota:
                case (Int32)GeoCoordinateProjection.TransverseMercatorMinnesota:
                case (Int32)GeoCoordinateProjection.Gauss_Kruger:
                case (Int32)GeoCoordinateProjection.Mercator1SP:
                case (Int32)GeoCoordinateProjection.PolarStereographicStandardLatitude:
                case (Int32)GeoCoordinateProjection.TransverseMercatorAffinePostProcess:
                case (Int32)GeoCoordinateProjection.ObliqueCylindricalHungary:
                case (Int32)GeoCoordinateProjection.TransverseMercatorDenmarkSys34:
                case (Int32)GeoCoordinateProjection.TransverseMercatorOstn97:
                case (Int32)GeoCoordinateProjection.AzimuthalEquidistantElevatedEllipsoid:
                case (Int32)GeoCoordinateProjection.TransverseMercatorOstn02:
                case (Int32)GeoCoordinateProjection.TransverseMercatorDenmarkSys3499:
                case (Int32)GeoCoordinateProjection.TransverseMercatorKrugerFormulation:
                case (Int32)GeoCoordinateProjection.WinkelTripel:
                case (Int32)GeoCoordinateProjection.LambertConformalConicAffinePostProcess:
                case (Int32)GeoCoordinateProjection.TransverseMercatorDenmarkSys3401:
                case (Int32)GeoCoordinateProjection.PopularVisualizationPseudoMercator:
                case (Int32)GeoCoordinateProjection.ObliqueMercatorNew:
                case (Int32)GeoCoordinateProjection.ObliqueMercatorNew2:
                case (Int32)GeoCoordinateProjection.ObliqueMercatorNew3:
                    pOgcProjection = CreateProjectionFromGCS_Part3(pOgcProjection, projection);
                    break;
            }

            // Deprecation flag and name are set last, after the helpers, so they apply to whatever
            // object the chosen helper returned.
            if (pOgcProjection != null)
            {
                pOgcProjection.SetDeprecated(false);
                pOgcProjection.SetName(projection.Description);
            }

            return pOgcProjection;
        }

        /// <summary>
        /// Translates the GeoCoordinates datum-to-WGS84 method into an OGC transformation method
        /// ID. Several source values collapse onto one ID: SixParameter and FourParameter both
        /// become Affine, eight grid-based methods become GridInterpolation, and six methods named
        /// after datums become NullTransformation. Any value not listed returns Unknown rather than
        /// throwing.
        /// </summary>
        protected IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID GetDatumTransformationMethodIDFromGGID(GeoDatumToWGS84Method method)
        {
            switch (method)
            {
                case GeoDatumToWGS84Method.Molodensky:
                    return IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID.Molodensky;
                case GeoDatumToWGS84Method.MultipleRegression:
                    return IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID.MultipleRegression;
                case GeoDatumToWGS84Method.BursaWolf:
                    return IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID.BursaWolf;
                // NAD27 maps to Nadcon, WGS72 to Wgs72ToWgs84 and ThreeParameter to
                // GeocentricTranslations; the other single cases map onto IDs of the same name.
                case GeoDatumToWGS84Method.NAD27:
                    return IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID.Nadcon;
                case GeoDatumToWGS84Method.WGS72:
                    return IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID.Wgs72ToWgs84;
                case GeoDatumToWGS84Method.SevenParameter:
                    return IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID.SevenParameter;
                case GeoDatumToWGS84Method.ThreeParameter:
                    return IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID.GeocentricTranslations;
                case GeoDatumToWGS84Method.SixParameter:
                case GeoDatumToWGS84Method.FourParameter:
                    return IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID.Affine;
                case GeoDatumToWGS84Method.CSRS:
                    return IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID.CanadianSpatialReferenceSystem;
                case GeoDatumToWGS84Method.AGD66:
                case GeoDatumToWGS84Method.AGD84:
                case GeoDatumToWGS84Method.NZGD49:
                case GeoDatumToWGS84Method.ATS77:
                case GeoDatumToWGS84Method.TOKYO:
                case GeoDatumToWGS84Method.RGF93:
                case GeoDatumToWGS84Method.ED50:
                case GeoDatumToWGS84Method.DHDN:
                    return IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID.GridInterpolation;
                case GeoDatumToWGS84Method.NAD83:
                case GeoDatumToWGS84Method.WGS84:
                case GeoDatumToWGS84Method.HPGN:
                case GeoDatumToWGS84Method.GDA94:
                case GeoDatumToWGS84Method.NZGD2000:
                case GeoDatumToWGS84Method.ETRF89:
                    return IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID.NullTransformation;
                default:
                    return IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID.Unknown;
            }
        }

        protected void ValidateInvariants()
        {
        }

        /// <summary>
        /// Fills parameter values for the group-3 codes. Each case reads the needed properties,
        /// turns UnitCode into a dictionary unit key, and adds one parameter per type the template
        /// declared: angles through SRSCreateParameter with DegreeCode(), linear values with that
        /// unit key, and unitless scale factors, zones and affine coefficients built by hand. The
        /// projection it received is always returned.
        /// </summary>
        private IOgcCartographicProjection CreateProjectionFromGCS_Part3(IOgcCartographicProjection pProjection, BaseGeoCoordinateSystem projection)
        {
            Int32 projectionMethodCode = (Int32)projection.ProjectionCode;
            // The method was attached by CreateProjectionFromGCS, so this helper must run after
            // SetProjectionMethod; every hand-built parameter below gets its type from this
            // object.
            IOgcCartographicProjectionMethod pMethod = pProjection.GetProjectionMethod();

            switch (projectionMethodCode)
            {
                case (Int32)GeoCoordinateProjection.Gauss_Kruger:
                    {
                        Double centralMeridian = projection.CentralMeridian;
                        Double originLatitude = projection.OriginLatitude;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        // The unit key is resolved once per case from the coordinate system's
                        // UnitCode and is used for the false easting and northing, so those values
                        // keep the system's own linear unit instead of being converted.
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                centralMeridian, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin,
                                                originLatitude, DegreeCode(), GetFactory(), GetDictionary());
                        // The scale factor is the constant 1.0, not read from the coordinate
                        // system, and it is added by hand because a scale factor carries no unit.
                        IOgcCartographicProjectionParameter pOgcProjParam1 = GetFactory().CreateCartographicProjectionParameter();
                        pOgcProjParam1.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin));
                        pOgcProjParam1.SetValue(1.0);
                        pProjection.AddParameter(pOgcProjParam1);
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                // ModifiedPolyconic takes its natural origin from OriginLongitude and also passes
                // EasternMeridian and both standard parallels in degrees, matching the six types
                // its template declares.
                case (Int32)GeoCoordinateProjection.ModifiedPolyconic:
                    {
                        Double originLongitude = projection.OriginLongitude;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        Double standardParallel1 = projection.StandardParallel1;
                        Double standardParallel2 = projection.StandardParallel2;
                        Double easternMeridian = projection.EasternMeridian;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                originLongitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Eastern_meridian,
                                                easternMeridian, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel,
                                                standardParallel1, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel,
                                                standardParallel2, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                // Homolosine adds only the origin longitude and the false offsets; no latitude or
                // scale value is passed.
                case (Int32)GeoCoordinateProjection.Homolosine:
                    {
                        Double originLongitude = projection.OriginLongitude;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                originLongitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                case (Int32)GeoCoordinateProjection.LambertConformalConicWisconsin:
                    {
                        Double originLongitude = projection.OriginLongitude;
                        Double originLatitude = projection.OriginLatitude;
                        Double elevationAboveGeoid = projection.ElevationAboveGeoid;
                        Double geoidSeparation = projection.GeoidSeparation;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        Double standardParallel1 = projection.StandardParallel1;
                        Double standardParallel2 = projection.StandardParallel2;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                originLongitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin,
                                                originLatitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel,
                                                standardParallel1, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel,
                                                standardParallel2, DegreeCode(), GetFactory(), GetDictionary());
                        // Geoid undulation is always labelled with the metre unit from
                        // MeterCode(), whatever UnitCode says, while the elevation on the next
                        // call carries the system unit; in a system whose unit is feet, the two
                        // heights therefore end up in different units.
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Geoid_undulation,
                                                geoidSeparation, MeterCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Elevation_above_geoid,
                                                elevationAboveGeoid, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                case (Int32)GeoCoordinateProjection.TransverseMercatorWisconsin:
                    {
                        Double centralMeridian = projection.CentralMeridian;
                        Double originLatitude = projection.OriginLatitude;
                        Double elevationAboveGeoid = projection.ElevationAboveGeoid;
                        Double geoidSeparation = projection.GeoidSeparation;
                        Double scaleReduction = projection.ScaleReduction;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                centralMeridian, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin,
                                                originLatitude, DegreeCode(), GetFactory(), GetDictionary());
                        IOgcCartographicProjectionParameter pOgcProjParam1 = GetFactory().CreateCartographicProjectionParameter();
                        pOgcProjParam1.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin));
                        // ScaleReduction is stored unchanged as Scale_factor_at_natural_origin,
                        // without a unit; the Minnesota, affine, Hungary and Kruger cases below
                        // follow the same pattern.
                        pOgcProjParam1.SetValue(scaleReduction);
                        pProjection.AddParameter(pOgcProjParam1);
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Geoid_undulation,
                                                geoidSeparation, MeterCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Elevation_above_geoid,
                                                elevationAboveGeoid, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                case (Int32)GeoCoordinateProjection.LambertConformalConicMinnesota:
                    {
                        Double originLongitude = projection.OriginLongitude;
                        Double originLatitude = projection.OriginLatitude;
                        Double elevationAboveGeoid = projection.ElevationAboveGeoid;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        Double standardParallel1 = projection.StandardParallel1;
                        Double standardParallel2 = projection.StandardParallel2;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                originLongitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin,
                                                originLatitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel,
                                                standardParallel1, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel,
                                                standardParallel2, DegreeCode(), GetFactory(), GetDictionary());
                        // The elevation is built by hand here, and the unit that GetUnit returns
                        // for the system's unit key is attached to it explicitly.
                        IOgcCartographicProjectionParameter pElevationParam = GetFactory().CreateCartographicProjectionParameter();
                        pElevationParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Elevation_above_geoid));
                        pElevationParam.SetValue(elevationAboveGeoid);
                        pElevationParam.SetUnit(GetDictionary().GetUnit(unitID));
                        pProjection.AddParameter(pElevationParam);
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                case (Int32)GeoCoordinateProjection.TransverseMercatorMinnesota:
                    {
                        Double centralMeridian = projection.CentralMeridian;
                        Double originLatitude = projection.OriginLatitude;
                        Double elevationAboveGeoid = projection.ElevationAboveGeoid;
                        Double scaleReduction = projection.ScaleReduction;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                centralMeridian, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin,
                                                originLatitude, DegreeCode(), GetFactory(), GetDictionary());
                        IOgcCartographicProjectionParameter pOgcProjParam1 = GetFactory().CreateCartographicProjectionParameter();
                        pOgcProjParam1.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin));
                        pOgcProjParam1.SetValue(scaleReduction);
                        pProjection.AddParameter(pOgcProjParam1);
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Elevation_above_geoid,
                                                elevationAboveGeoid, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                case (Int32)GeoCoordinateProjection.Mercator1SP:
                    {
                        Double centralMeridian = projection.CentralMeridian;
                        Double scaleReduction = projection.ScaleReduction;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                centralMeridian, DegreeCode(), GetFactory(), GetDictionary());
                        IOgcCartographicProjectionParameter pOgcProjParam1 = GetFactory().CreateCartographicProjectionParameter();
                        pOgcProjParam1.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin));
                        pOgcProjParam1.SetValue(scaleReduction);
                        pProjection.AddParameter(pOgcProjParam1);
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        // Mercator1SP has no latitude of origin in the source, so
                        // Latitude_of_natural_origin is always 0 degrees; it is added last, after
                        // the false offsets.
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin,
                                                0, DegreeCode(), GetFactory(), GetDictionary());
                        break;
                    }

                case (Int32)GeoCoordinateProjection.PolarStereographicStandardLatitude:
                    {
                        Double originLongitude = projection.OriginLongitude;
                        Double originLatitude = projection.OriginLatitude;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        Double standardParallel1 = projection.StandardParallel1;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                originLongitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin,
                                                originLatitude, DegreeCode(), GetFactory(), GetDictionary());
                        // The single standard parallel comes from StandardParallel1 and is
                        // labelled in degrees like the origin values.
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel,
                                                standardParallel1, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                case (Int32)GeoCoordinateProjection.TransverseMercatorAffinePostProcess:
                    {
                        Double originLongitude = projection.OriginLongitude;
                        Double originLatitude = projection.OriginLatitude;
                        Double scaleReduction = projection.ScaleReduction;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                originLongitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin,
                                                originLatitude, DegreeCode(), GetFactory(), GetDictionary());
                        IOgcCartographicProjectionParameter pOgcProjParam1 = GetFactory().CreateCartographicProjectionParameter();
                        pOgcProjParam1.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin));
                        pOgcProjParam1.SetValue(scaleReduction);
                        pProjection.AddParameter(pOgcProjParam1);
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());

                        // The six affine coefficients are constants, not read from the coordinate
                        // system: A1 and B2 are 1 and the rest 0. Under the usual form x' = A0 +
                        // A1·x + A2·y and y' = B0 + B1·x + B2·y, a point (100, 200) maps to (100,
                        // 200), the identity.
                        IOgcCartographicProjectionParameter pAffineParam = GetFactory().CreateCartographicProjectionParameter();
                        pAffineParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_A1));
                        pAffineParam.SetValue(1.0);
                        pProjection.AddParameter(pAffineParam);
                        pAffineParam = GetFactory().CreateCartographicProjectionParameter();
                        pAffineParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_A2));
                        pAffineParam.SetValue(0.0);
                        pProjection.AddParameter(pAffineParam);
                        pAffineParam = GetFactory().CreateCartographicProjectionParameter();
                        pAffineParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_A0));
                        pAffineParam.SetValue(0.0);
                        pProjection.AddParameter(pAffineParam);
                        pAffineParam = GetFactory().CreateCartographicProjectionParameter();
                        pAffineParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_B1));
                        pAffineParam.SetValue(0.0);
                        pProjection.AddParameter(pAffineParam);
                        pAffineParam = GetFactory().CreateCartographicProjectionParameter();
                        pAffineParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_B2));
                        pAffineParam.SetValue(1.0);
                        pProjection.AddParameter(pAffineParam);
                        pAffineParam = GetFactory().CreateCartographicProjectionParameter();
                        pAffineParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_B0));
                        pAffineParam.SetValue(0.0);
                        pProjection.AddParameter(pAffineParam);
                        break;
                    }

                case (Int32)GeoCoordinateProjection.ObliqueCylindricalHungary:
                    {
                        Double originLongitude = projection.OriginLongitude;
                        Double originLatitude = projection.OriginLatitude;
                        Double scaleReduction = projection.ScaleReduction;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        Double standardParallel1 = projection.StandardParallel1;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                originLongitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin,
                                                originLatitude, DegreeCode(), GetFactory(), GetDictionary());
                        // Hungary's Normal_parallel is filled from StandardParallel1, labelled in
                        // degrees.
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Normal_parallel,
                                                standardParallel1, DegreeCode(), GetFactory(), GetDictionary());
                        IOgcCartographicProjectionParameter pOgcProjParam1 = GetFactory().CreateCartographicProjectionParameter();
                        pOgcProjParam1.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin));
                        pOgcProjParam1.SetValue(scaleReduction);
                        pProjection.AddParameter(pOgcProjParam1);
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                case (Int32)GeoCoordinateProjection.TransverseMercatorDenmarkSys34:
                case (Int32)GeoCoordinateProjection.TransverseMercatorDenmarkSys3401:
                    {
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        Int32 region = projection.DanishSys34Region;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        // The Danish region number is added by hand as a unitless value; the Int32
                        // is cast to Double, so region 2 is stored as 2.0. Sys34 and Sys3401 share
                        // this case.
                        IOgcCartographicProjectionParameter pRegionParam = GetFactory().CreateCartographicProjectionParameter();
                        pRegionParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Zone));
                        pRegionParam.SetValue((Double)region);
                        pProjection.AddParameter(pRegionParam);
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                // Both codes only read the unit key and quadrant and add no parameter, so the
                // Grid_file type their template declares gets no value here.
                case (Int32)GeoCoordinateProjection.TransverseMercatorOstn97:
                case (Int32)GeoCoordinateProjection.TransverseMercatorOstn02:
                    {
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;
                        break;
                    }

                case (Int32)GeoCoordinateProjection.AzimuthalEquidistantElevatedEllipsoid:
                    {
                        Double originLongitude = projection.OriginLongitude;
                        Double originLatitude = projection.OriginLatitude;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        Double azimuth = projection.Azimuth;
                        Double elevationAboveGeoid = projection.ElevationAboveGeoid;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                originLongitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin,
                                                originLatitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_at_projection_centre,
                                                azimuth, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        // The elevation is built by hand and no unit is attached to it, unlike the
                        // Minnesota conic case, where SetUnit is called.
                        IOgcCartographicProjectionParameter pElevationParam = GetFactory().CreateCartographicProjectionParameter();
                        pElevationParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Elevation_above_geoid));
                        pElevationParam.SetValue(elevationAboveGeoid);
                        pProjection.AddParameter(pElevationParam);
                        break;
                    }

                case (Int32)GeoCoordinateProjection.TransverseMercatorDenmarkSys3499:
                    {
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        Int32 region = projection.DanishSys34Region;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        // Unlike the Sys34 case, the zone goes through SRSCreateParameter, with
                        // DegreeCode() as its unit key; the Int32 region converts implicitly to
                        // Double.
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Zone,
                                                region, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                case (Int32)GeoCoordinateProjection.TransverseMercatorKrugerFormulation:
                    {
                        Double centralMeridian = projection.CentralMeridian;
                        Double originLatitude = projection.OriginLatitude;
                        Double scaleReduction = projection.ScaleReduction;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        // Same five values as the Minnesota transverse Mercator case, without an
                        // elevation.
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                centralMeridian, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin,
                                                originLatitude, DegreeCode(), GetFactory(), GetDictionary());
                        IOgcCartographicProjectionParameter pOgcProjParam1 = GetFactory().CreateCartographicProjectionParameter();
                        pOgcProjParam1.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin));
                        pOgcProjParam1.SetValue(scaleReduction);
                        pProjection.AddParameter(pOgcProjParam1);
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                case (Int32)GeoCoordinateProjection.WinkelTripel:
                    {
                        Double originLongitude = projection.OriginLongitude;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        Double standardParallel1 = projection.StandardParallel1;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                originLongitude, DegreeCode(), GetFactory(), GetDictionary());
                        // Winkel Tripel's standard parallel comes from StandardParallel1 and is
                        // written as Latitude_of_standard_parallel.
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel,
                                                standardParallel1, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                case (Int32)GeoCoordinateProjection.LambertConformalConicAffinePostProcess:
                    {
                        Double originLongitude = projection.OriginLongitude;
                        Double originLatitude = projection.OriginLatitude;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        Double standardParallel1 = projection.StandardParallel1;
                        Double standardParallel2 = projection.StandardParallel2;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel,
                                                standardParallel1, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel,
                                                standardParallel2, DegreeCode(), GetFactory(), GetDictionary());
                        // Origin longitude and latitude go into the false-origin types, and below
                        // FalseEasting and FalseNorthing go into Easting_at_false_origin and
                        // Northing_at_false_origin instead of the false-offset types used
                        // elsewhere.
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_false_origin,
                                                originLongitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_false_origin,
                                                originLatitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_false_origin,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_false_origin,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());

                        // Same constant identity coefficients as the transverse Mercator affine
                        // case; the coordinate system's own affine values are never read here.
                        IOgcCartographicProjectionParameter pAffineParam = GetFactory().CreateCartographicProjectionParameter();
                        pAffineParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_A1));
                        pAffineParam.SetValue(1.0);
                        pProjection.AddParameter(pAffineParam);
                        pAffineParam = GetFactory().CreateCartographicProjectionParameter();
                        pAffineParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_A2));
                        pAffineParam.SetValue(0.0);
                        pProjection.AddParameter(pAffineParam);
                        pAffineParam = GetFactory().CreateCartographicProjectionParameter();
                        pAffineParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_A0));
                        pAffineParam.SetValue(0.0);
                        pProjection.AddParameter(pAffineParam);
                        pAffineParam = GetFactory().CreateCartographicProjectionParameter();
                        pAffineParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_B1));
                        pAffineParam.SetValue(0.0);
                        pProjection.AddParameter(pAffineParam);
                        pAffineParam = GetFactory().CreateCartographicProjectionParameter();
                        pAffineParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_B2));
                        pAffineParam.SetValue(1.0);
                        pProjection.AddParameter(pAffineParam);
                        pAffineParam = GetFactory().CreateCartographicProjectionParameter();
                        pAffineParam.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Affine_B0));
                        pAffineParam.SetValue(0.0);
                        pProjection.AddParameter(pAffineParam);
                        break;
                    }

                case (Int32)GeoCoordinateProjection.PopularVisualizationPseudoMercator:
                    {
                        Double CentralMeridian = projection.CentralMeridian;
                        Double FalseEasting = projection.FalseEasting;
                        Double FalseNorthing = projection.FalseNorthing;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 Quadrant = projection.Quadrant;
                        // Only the central meridian and false offsets are written; no latitude or
                        // scale factor is added for this code.
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                                                CentralMeridian, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Easting,
                                                FalseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_Northing,
                                                FalseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                case (Int32)GeoCoordinateProjection.ObliqueMercatorNew:
                case (Int32)GeoCoordinateProjection.ObliqueMercatorNew2:
                case (Int32)GeoCoordinateProjection.ObliqueMercatorNew3:
                    {
                        // The three oblique Mercator variants share this body:
                        // CentralPointLatitude and CentralPointLongitude fill the
                        // projection-centre types, Azimuth fills Azimuth_at_projection_centre, and
                        // the false offsets go into the Easting and Northing at projection centre
                        // types.
                        Double latitude = projection.CentralPointLatitude;
                        Double longitude = projection.CentralPointLongitude;
                        Double alpha = projection.Azimuth;
                        Double scaleReduction = projection.ScaleReduction;
                        Double falseEasting = projection.FalseEasting;
                        Double falseNorthing = projection.FalseNorthing;
                        String unitID = GetDictionary().GetUnitKeyFromUnitCode(projection.UnitCode);
                        Int32 quadrant = projection.Quadrant;

                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre,
                                                longitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre,
                                                latitude, DegreeCode(), GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_at_projection_centre,
                                                alpha, DegreeCode(), GetFactory(), GetDictionary());
                        // ScaleReduction goes into Scale_factor_on_initial_line, the scale type
                        // these three templates declare, and is added unitless.
                        IOgcCartographicProjectionParameter pOgcProjParam1 = GetFactory().CreateCartographicProjectionParameter();
                        pOgcProjParam1.SetParameterType(pMethod.GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_initial_line));
                        pOgcProjParam1.SetValue(scaleReduction);
                        pProjection.AddParameter(pOgcProjParam1);
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_projection_centre,
                                                falseEasting, unitID, GetFactory(), GetDictionary());
                        SRSCreateParameter(pProjection, pMethod, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_projection_centre,
                                                falseNorthing, unitID, GetFactory(), GetDictionary());
                        break;
                    }

                // Group-3 codes with no case of their own, such as BipolarConic, reach this branch
                // and leave the projection holding its method with no parameter values.
                default:
                    break;
            }

            return pProjection;
        }
        #endregion

        #endregion

        /// <summary>
        /// Finds the dictionary unit whose ratio to the master base is closest to that of
        /// sourceUnit, among units of the same type for which IsEqualRatio holds. Only length and
        /// angle units are matched. Returns null for a null source, another unit type or no
        /// acceptable candidate. Scans every unit by index, so the cost grows with the dictionary
        /// size.
        /// </summary>
        private IOgcUnit GetPredefinedUnitEquivalentTo(IOgcUnit sourceUnit)
        {
            IOgcUnit pUnit;

            IOgcUnit pTarget = null;

            // [1] Check if the source unit type is length or angle
            if (sourceUnit != null)
            {
                IOgcUnit.OgcUnitType unitType = sourceUnit.GetUnitType();
                // Any unit type other than length or angle returns null at once, before the
                // dictionary is touched.
                if (IOgcUnit.OgcUnitType.Length != unitType && IOgcUnit.OgcUnitType.Angle != unitType)
                    return null;

                // [2] Get the ratio which needs to be matched
                Double setValue = sourceUnit.GetRatioToMasterBase();

                // dEpsilon1 holds the source ratio being matched, not a tolerance; IsEqualRatio
                // decides which candidates count as equal.
                Double dEpsilon1 = setValue;
                Double dCurRatio;
                Boolean fFoundOne = false;

                // The unit count is cast to Int32 for the loop and each index back to UInt32 for
                // GetUnitByIndex.
                Int32 count = (Int32)m_SourceDictionary.GetNumberOfUnits();

                for (Int32 i = 0; i < count; i++)
                {
                    pUnit = m_SourceDictionary.GetUnitByIndex((UInt32)i);
                    if (pUnit != null)
                    {
                        // Units of a different type are skipped, so a length ratio is never
                        // matched against an angle unit with the same number.
                        if (pUnit.GetUnitType() == unitType)
                        {
                            dCurRatio = pUnit.GetRatioToMasterBase();

                            // [3] Keep the closest matching unit
                            if (IsEqualRatio(dEpsilon1, dCurRatio))
                            {
                                // Among accepted candidates the one with the smallest absolute
                                // ratio difference wins; on a tie the earlier one stays. If the
                                // source ratio is 0.3048 and two accepted units have 0.3048006 and
                                // 0.3048, the second replaces the first because its difference is
                                // 0.
                                if (fFoundOne)
                                {
                                    if (Math.Abs(dEpsilon1 - dCurRatio) < Math.Abs(dEpsilon1 - pTarget.GetRatioToMasterBase()))
                                        pTarget = pUnit;
                                }
                                else
                                {
                                    pTarget = pUnit;
                                    fFoundOne = true;
                                }
                            }
                        }
                    }
                }
            }

            // pTarget is still null when sourceUnit was null or no candidate passed IsEqualRatio.
            return pTarget;
        }

        /// <summary>
        /// Resolves an OGC datum to a dictionary datum code, or to an ellipsoid code for
        /// ellipsoid-only datums. Order: datum key, the datum's aliases, aliases added by
        /// m_datumAliasMap, then either ellipsoid keys or an authority-independent name. Results
        /// come back through datumCode, ellipsoidCode and *ellipsoidBased, which is written only on
        /// the fallback paths, so the caller must initialise it. Failures return false and add an
        /// error when pio_pErrors is non-null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private Boolean GetDatumAndEllipsoidInfoFromDatum(IOgcHorizontalDatum datum, ref String datumCode, ref String ellipsoidCode, Boolean* ellipsoidBased, ArrayList pio_pErrors)
        {
            IOgcHorizontalDatum pStandardDatum;
            IOgcEllipsoid pStandardEllipsoid;

            UInt32 alisCount;

            // Return the key of the datum.
            String sDatumKey = datum.GetKey();
            datumCode = sDatumKey;
            // If the key itself names a dictionary datum, nothing else runs: the method returns
            // true with datumCode equal to the key, and ellipsoidCode and *ellipsoidBased are left
            // as the caller set them.
            pStandardDatum = m_SourceDictionary.GetHorizontalDatum(sDatumKey);

            if (pStandardDatum == null)
            {
                // [1] Get data from aliases
                for (alisCount = 0; alisCount < datum.CountAlias(); alisCount++)
                {
                    // Each alias tried overwrites datumCode, so if none matches, datumCode holds
                    // the last alias tried, or still the key when there are no aliases.
                    String alias = datum.GetAlias(alisCount).GetKey();
                    datumCode = alias;
                    pStandardDatum = m_SourceDictionary.GetHorizontalDatum(alias);

                    if (pStandardDatum != null)
                        break;
                }

                if (pStandardDatum == null)
                {
                    // [2] Get data from the aliases of the alias map
                    IOgcHorizontalDatum pTempDatum = (IOgcHorizontalDatum)datum.Clone();
                    // Aliases are added to the object Clone() returns rather than to datum, and
                    // the loop below reads the clone's alias list, which holds the datum's own
                    // aliases tried above plus those the map added.
                    m_datumAliasMap.DecorateObjectWithAliases(pTempDatum, true);

                    for (alisCount = 0; alisCount < pTempDatum.CountAlias(); alisCount++)
                    {
                        String alias = pTempDatum.GetAlias(alisCount).GetKey();
                        datumCode = alias;
                        pStandardDatum = m_SourceDictionary.GetHorizontalDatum(alias);

                        if (pStandardDatum != null)
                            break;
                    }

                    // [3] Get ellipsoid information
                    if (pStandardDatum == null)
                    {
                        // datumCode is empty only when the last string tried was empty, e.g. an
                        // empty key with no aliases on datum or its clone. That case falls back to
                        // the ellipsoid alone: its key, then its aliases, are looked up.
                        if (datumCode.Length == 0)
                        {
                            //Get the key of ellipsoid
                            String sEllipsoidKey = datum.GetEllipsoid().GetKey();
                            ellipsoidCode = sEllipsoidKey;
                            pStandardEllipsoid = m_SourceDictionary.GetEllipsoid(sEllipsoidKey);

                            if (pStandardEllipsoid == null)
                            {
                                for (alisCount = 0; alisCount < datum.GetEllipsoid().CountAlias(); alisCount++)
                                {
                                    String alias = datum.GetEllipsoid().GetAlias(alisCount).GetKey();
                                    ellipsoidCode = alias;
                                    pStandardEllipsoid = m_SourceDictionary.GetEllipsoid(alias);
                                    if (pStandardEllipsoid != null)
                                        break;
                                }

                                // No ellipsoid name matched. The error reports
                                // MSG_HORIZONTALDATUM_ID together with the still-empty datumCode,
                                // and false is returned with *ellipsoidBased unchanged.
                                if (pStandardEllipsoid == null)
                                {
                                    // The dictionary may not have the ellipsoid in which case we return failure.
                                    if (pio_pErrors != null)
                                    {
                                        GCSGenericDictionary pDict = m_SourceDictionary;
                                        pio_pErrors.Add(new OgcError(OgcError.ErrorType.eClassDefinition, OgcError.Severity.eUndefined,
                                            MSG_WARNING_1032, pDict.GetDictionaryName(), MSG_HORIZONTALDATUM_ID, datumCode));
                                    }
                                    return false;
                                }
                            }
                            *ellipsoidBased = true;
                        }
                        else
                        {
                            *ellipsoidBased = datum.GetValidDatum() ? false : true;
                            // A non-empty code with no dictionary match is treated as
                            // ellipsoid-based when GetValidDatum is false, e.g. a datum defined
                            // only by its ellipsoid; the flag is stored before either branch runs.
                            if (*ellipsoidBased)
                            {
                                //Get the key of ellipsoid
                                String sEllipsoidKey = datum.GetEllipsoid().GetKey();
                                ellipsoidCode = sEllipsoidKey;
                                pStandardEllipsoid = m_SourceDictionary.GetEllipsoid(sEllipsoidKey);
                                // Ellipsoid aliases are tried only when the key fails, each
                                // overwriting ellipsoidCode, so on failure ellipsoidCode names the
                                // last alias tried.
                                if (pStandardEllipsoid == null)
                                {
                                    for (alisCount = 0; alisCount < datum.GetEllipsoid().CountAlias(); alisCount++)
                                    {
                                        String alias = datum.GetEllipsoid().GetAlias(alisCount).GetKey();
                                        ellipsoidCode = alias;
                                        pStandardEllipsoid = m_SourceDictionary.GetEllipsoid(alias);
                                        if (pStandardEllipsoid != null)
                                            break;
                                    }
                                }

                                // The error carries MSG_ELLIPSOID_ID and the last ellipsoid code
                                // tried; false is returned even though *ellipsoidBased was already
                                // set to true.
                                if (pStandardEllipsoid == null)
                                {
                                    GCSGenericDictionary pDict = m_SourceDictionary;

                                    // no luck! standard error path
                                    if (pio_pErrors != null)
                                    {
                                        pio_pErrors.Add(new OgcError(OgcError.ErrorType.eClassDefinition, OgcError.Severity.eUndefined,
                                            MSG_WARNING_1032, pDict.GetDictionaryName(), MSG_ELLIPSOID_ID, ellipsoidCode));
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                                // rather than use key first we get datum ID from the authority independent ID
                                if (datum.GetAuthorityIndependentID() != IOgcHorizontalDatum.OgcHorizontalDatumID.Unknown)
                                {
                                    // A valid datum that carries an authority-independent ID is
                                    // resolved by turning that ID into a datum name and looking
                                    // the name up; on success datumCode becomes the dictionary
                                    // datum's own key, not the name.
                                    String datumName = m_objectNameConverter.GetHorizontalDatumName(datum.GetAuthorityIndependentID());

                                    if (datumName != null)
                                    {
                                        pStandardDatum = m_SourceDictionary.GetHorizontalDatum(datumName);
                                        if (pStandardDatum != null)
                                            datumCode = pStandardDatum.GetKey();
                                    }
                                }
                                else
                                {
                                    // try the key, if invalid try the auth code
                                    IOgcHorizontalDatum.OgcHorizontalDatumID nAuthorityIndependentID = m_objectNameConverter.GetHorizontalDatumID(datum.GetKey());
                                    // Without an ID on the datum, one is derived from its key, and
                                    // if that gives Unknown, from its authority code; the
                                    // resulting ID, possibly still Unknown, is turned into a name
                                    // the same way as above.
                                    if (nAuthorityIndependentID == IOgcHorizontalDatum.OgcHorizontalDatumID.Unknown)
                                        nAuthorityIndependentID = m_objectNameConverter.GetHorizontalDatumID(datum.GetAuthorityCode());

                                    String datumName = m_objectNameConverter.GetHorizontalDatumName(nAuthorityIndependentID);

                                    if (datumName != null)
                                    {
                                        pStandardDatum = m_SourceDictionary.GetHorizontalDatum(datumName);
                                        if (pStandardDatum != null)
                                            datumCode = pStandardDatum.GetKey();
                                    }
                                }

                                // The ID route found nothing; the error reports the horizontal
                                // datum kind and whatever datumCode holds, which is the last alias
                                // or key tried earlier.
                                if (pStandardDatum == null)
                                {
                                    // no luck! standard error path
                                    GCSGenericDictionary pDict = m_SourceDictionary;

                                    if (pio_pErrors != null)
                                    {
                                        pio_pErrors.Add(new OgcError(OgcError.ErrorType.eClassDefinition, OgcError.Severity.eUndefined,
                                            MSG_WARNING_1032, pDict.GetDictionaryName(), MSG_HORIZONTALDATUM_ID, datumCode));
                                    }
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            // Reached after any successful lookup; datumCode holds the key, alias or dictionary
            // key that matched, and ellipsoidCode was written only on the ellipsoid paths.
            return true;
        }
    }
}
