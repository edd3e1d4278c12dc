/*
 * Translates between OGC WKT 1 names and authority-independent ids, using three static tables of
 * projection methods, parameter names and datums, plus fixed rules for units. Method and datum
 * lookups scan their table in order and the first match wins, in either direction. A parameter
 * name is resolved against a projection method built once per id by SRSPredefinedProjectionMethods
 * and cached: the first listed type the method has is chosen. Naming a parameter type runs that
 * resolution for each name in turn. The datum transformation members return only null or
 * UNDEFINED.
 */
using System;
using System.Collections.Generic;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;
using MethodID = Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID;
using ParamTypeID = Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID;
using TransfoMethodID = Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatumTransformationMethod.OgcHorizontalDatumTransformationMethodID;
using TransfoParamTypeID = Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatumTransformationParameterType.OgcHorizontalDatumTransformationParameterTypeID;
using DatumID = Bentley.Ogc.SpatialReferenceSystems.IOgcHorizontalDatum.OgcHorizontalDatumID;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// The OGC WKT 1 names of projection methods, projection parameters, datums and units, and their
    /// authority-independent IDs. A WKT parameter name stands for several parameter types (latitude_of_origin is
    /// the latitude of the natural origin, of the false origin or of the projection centre); the one the
    /// method has is taken. Names compare without regard to case.
    /// </summary>
    public class SRSDefaultWKTNameConverter : ISRSAuthorityIndependentObjectNameConverter
    {
        /// <summary>
        /// Each row is {method id, WKT name}; a lookup is a linear scan, so the row order decides
        /// which match comes first.
        /// </summary>
        private static readonly object[,] s_methods =
        {
            { MethodID.TransverseMercator, "Transverse_Mercator" },
            { MethodID.TransverseMercator_SouthOriented, "Transverse_Mercator_South_Orientated" },
            { MethodID.LambertConformalConic_1SP, "Lambert_Conformal_Conic_1SP" },
            { MethodID.LambertConformalConic_2SP, "Lambert_Conformal_Conic_2SP" },
            { MethodID.LambertConformalConic_2SP_Belgium, "Lambert_Conformal_Conic_2SP_Belgium" },
            { MethodID.Mercator_1SP, "Mercator_1SP" },
            { MethodID.Mercator_2SP, "Mercator_2SP" },
            { MethodID.AlbersEqualArea, "Albers_Conic_Equal_Area" },
            { MethodID.ObliqueStereoGraphic, "Oblique_Stereographic" },
            { MethodID.PolarStereoGraphic, "Polar_Stereographic" },
            { MethodID.StereoGraphic, "Stereographic" },
            { MethodID.ObliqueMercator_Hotine, "Hotine_Oblique_Mercator" },
            { MethodID.CassiniSoldner, "Cassini_Soldner" },
            { MethodID.LambertAzimEqualArea, "Lambert_Azimuthal_Equal_Area" },
            { MethodID.AzimuthalEquidistent, "Azimuthal_Equidistant" },
            { MethodID.EquidistentConic, "Equidistant_Conic" },
            { MethodID.Equirectangular, "Equirectangular" },
            { MethodID.Polyconic, "Polyconic" },
            { MethodID.Robinson, "Robinson" },
            { MethodID.Sinusoidal, "Sinusoidal" },
            { MethodID.Mollweide, "Mollweide" },
            { MethodID.NewZealandMapGrid, "New_Zealand_Map_Grid" },
            { MethodID.Gnomonic, "Gnomonic" },
            { MethodID.OrthoGraphic, "Orthographic" },
            { MethodID.VanDerGrinten, "VanDerGrinten" },
            { MethodID.MillerCylindrical, "Miller_Cylindrical" },
            { MethodID.ObliqueCylindricalSwiss, "Swiss_Oblique_Cylindrical" },
            { MethodID.KrovakObliqueConicConformalAzimuth, "Krovak" },
            { MethodID.PopularVisualizationPseudoMercator, "Popular_Visualisation_Pseudo_Mercator" },
            { MethodID.EqualAreaCylindrical, "Cylindrical_Equal_Area" },
            { MethodID.Bonne, "Bonne" },
        };

        /// <summary>Each WKT parameter name with the parameter types it stands for, the likeliest first.</summary>
        private static readonly object[][] s_parameters =
        {
            new object[] { "latitude_of_origin", ParamTypeID.Latitude_of_natural_origin, ParamTypeID.Latitude_of_false_origin, ParamTypeID.Latitude_of_projection_centre },
            new object[] { "central_meridian", ParamTypeID.Longitude_of_natural_origin, ParamTypeID.Longitude_of_false_origin, ParamTypeID.Longitude_of_projection_centre, ParamTypeID.Longitude_of_origin },
            new object[] { "scale_factor", ParamTypeID.Scale_factor_at_natural_origin, ParamTypeID.Scale_factor_on_initial_line, ParamTypeID.Scale_factor_on_pseudo_standard_parallel },
            new object[] { "false_easting", ParamTypeID.False_easting, ParamTypeID.Easting_at_false_origin, ParamTypeID.Easting_at_projection_centre },
            new object[] { "false_northing", ParamTypeID.False_northing, ParamTypeID.Northing_at_false_origin, ParamTypeID.Northing_at_projection_centre },
            new object[] { "standard_parallel_1", ParamTypeID.Latitude_of_1st_standard_parallel, ParamTypeID.Latitude_of_standard_parallel },
            new object[] { "standard_parallel_2", ParamTypeID.Latitude_of_2nd_standard_parallel },
            new object[] { "latitude_of_center", ParamTypeID.Latitude_of_projection_centre, ParamTypeID.Latitude_of_natural_origin, ParamTypeID.Latitude_of_false_origin },
            new object[] { "longitude_of_center", ParamTypeID.Longitude_of_projection_centre, ParamTypeID.Longitude_of_natural_origin, ParamTypeID.Longitude_of_false_origin },
            new object[] { "azimuth", ParamTypeID.Azimuth_of_initial_line },
            new object[] { "rectified_grid_angle", ParamTypeID.Angle_from_Rectified_to_Skew_Grid },
            new object[] { "pseudo_standard_parallel_1", ParamTypeID.Latitude_of_pseudo_standard_parallel },
        };

        /// <summary>
        /// Each row is {datum id, WKT name}; datums that are not listed map to
        /// OTHER_HORIZONTAL_DATUM, and their names come back null.
        /// </summary>
        private static readonly object[,] s_datums =
        {
            { DatumID.WGS84, "WGS_1984" },
            { DatumID.NAD83, "North_American_Datum_1983" },
            { DatumID.NAD27, "North_American_Datum_1927" },
            { DatumID.GDA94, "Geocentric_Datum_of_Australia_1994" },
            { DatumID.NZGD2000, "New_Zealand_Geodetic_Datum_2000" },
            { DatumID.ETRF89, "European_Terrestrial_Reference_System_1989" },
            { DatumID.EUROP50, "European_Datum_1950" },
        };

        /// <summary>The predefined method of each ID, made once, to tell which parameter types it has.</summary>
        private readonly Dictionary<MethodID, IOgcCartographicProjectionMethod> m_methods = new Dictionary<MethodID, IOgcCartographicProjectionMethod>();

        public virtual unsafe string GetProjectionParameterTypeName(ParamTypeID paramType, MethodID methodID, bool* doNotInsert)
        {
            // The flag is cleared whenever a pointer is given; nothing here ever sets it to true.
            if (doNotInsert != null)
                *doNotInsert = false;
            return GetProjectionParameterTypeName(paramType, methodID);
        }

        public virtual string GetProjectionParameterTypeName(ParamTypeID paramType, MethodID methodID)
        {
            // Returns the first name that resolves to paramType under this method, so an earlier
            // row wins. Example: a method that has Latitude_of_projection_centre but neither
            // natural nor false origin gets "latitude_of_origin", because that row also lists the
            // centre type and comes before "latitude_of_center". For an undefined method, only the
            // first type of each row can match.
            foreach (object[] entry in s_parameters)
            {
                if (GetProjectionParameterTypeID((string)entry[0], methodID) == paramType)
                    return (string)entry[0];
            }
            return null;
        }

        /// <summary>The name that stands for the type under any method; null when no name does.</summary>
        public virtual string GetProjectionParameterTypeName(ParamTypeID paramType)
        {
            foreach (object[] entry in s_parameters)
            {
                // The scan starts at index 1 to skip the name itself; -1 means the type is not in
                // the row. Example: Latitude_of_false_origin is found in the "latitude_of_origin"
                // row.
                if (Array.IndexOf(entry, paramType, 1) > 0)
                    return (string)entry[0];
            }
            return null;
        }

        /// <summary>The first type the name stands for that the method has; UNDEFINED for an unknown name or none the method has.</summary>
        public virtual ParamTypeID GetProjectionParameterTypeID(string parameterName, MethodID methodID)
        {
            // Null when the method id is undefined or has no predefined definition; each row then
            // answers with its first type. Example: "central_meridian" gives
            // Longitude_of_natural_origin.
            IOgcCartographicProjectionMethod method = PredefinedMethod(methodID);
            foreach (object[] entry in s_parameters)
            {
                // The match ignores case, so "Central_Meridian" matches; a null name matches no
                // row.
                if (!string.Equals((string)entry[0], parameterName, StringComparison.OrdinalIgnoreCase))
                    continue;
                if (method == null)
                    return (ParamTypeID)entry[1];
                // The types are tried in the row's order, the likeliest first. If the method has
                // none of them, the scan goes on, but as no name appears twice, the result is
                // UNDEFINED.
                for (int index = 1; index < entry.Length; index++)
                {
                    // A non-null type from the method means the method takes that parameter.
                    if (method.GetParameterType((ParamTypeID)entry[index]) != null)
                        return (ParamTypeID)entry[index];
                }
            }
            return ParamTypeID.UNDEFINED;
        }

        public virtual string GetDatumTransformationParameterTypeName(TransfoParamTypeID paramType)
        {
            return null;
        }

        public virtual TransfoParamTypeID GetDatumTransformationParameterTypeID(string parameterName, TransfoMethodID methodID)
        {
            return TransfoParamTypeID.UNDEFINED;
        }

        public virtual string GetProjectionMethodName(MethodID methodID)
        {
            for (int index = 0; index < s_methods.GetLength(0); index++)
            {
                // Ids not in the table, including UNDEFINED_PROJECTION, give null.
                if ((MethodID)s_methods[index, 0] == methodID)
                    return (string)s_methods[index, 1];
            }
            return null;
        }

        public virtual MethodID GetProjectionMethodID(string methodName)
        {
            for (int index = 0; index < s_methods.GetLength(0); index++)
            {
                // The match ignores case: "transverse_mercator" gives TransverseMercator. An
                // unknown or null name gives UNDEFINED_PROJECTION.
                if (string.Equals((string)s_methods[index, 1], methodName, StringComparison.OrdinalIgnoreCase))
                    return (MethodID)s_methods[index, 0];
            }
            return MethodID.UNDEFINED_PROJECTION;
        }

        public virtual string GetDatumTransformationMethodName(TransfoMethodID methodID)
        {
            return null;
        }

        public virtual TransfoMethodID GetDatumTransformationMethodID(string methodName)
        {
            return TransfoMethodID.UNDEFINED;
        }

        public virtual DatumID GetHorizontalDatumID(string datumName)
        {
            for (int index = 0; index < s_datums.GetLength(0); index++)
            {
                // The match ignores case: "wgs_1984" gives WGS84.
                if (string.Equals((string)s_datums[index, 1], datumName, StringComparison.OrdinalIgnoreCase))
                    return (DatumID)s_datums[index, 0];
            }
            return DatumID.OTHER_HORIZONTAL_DATUM;
        }

        public virtual string GetHorizontalDatumName(DatumID datumID)
        {
            for (int index = 0; index < s_datums.GetLength(0); index++)
            {
                // Only the listed datums have names, so an OTHER_HORIZONTAL_DATUM from an unknown
                // name does not turn back into a name.
                if ((DatumID)s_datums[index, 0] == datumID)
                    return (string)s_datums[index, 1];
            }
            return null;
        }

        public virtual IOgcUnit.OgcUnitID GetUnitID(string unitName)
        {
            // Both spellings map to Linear, but GetUnitName only gives back "metre", so "meter"
            // comes back as "metre".
            if (string.Equals(unitName, "metre", StringComparison.OrdinalIgnoreCase) || string.Equals(unitName, "meter", StringComparison.OrdinalIgnoreCase))
                return IOgcUnit.OgcUnitID.Linear;
            return IOgcUnit.OgcUnitID.UNKNOWN;
        }

        public virtual string GetUnitName(IOgcUnit.OgcUnitID unitID)
        {
            // Every id other than Linear gives null.
            return unitID == IOgcUnit.OgcUnitID.Linear ? "metre" : null;
        }

        public virtual string GetWGS84GeographicCRSName()
        {
            // This name has a space, unlike the datum name "WGS_1984" in the table.
            return "WGS 84";
        }

        private IOgcCartographicProjectionMethod PredefinedMethod(MethodID methodID)
        {
            IOgcCartographicProjectionMethod method;
            // Failures are cached as null too, so each id goes through Construct at most once per
            // converter.
            if (!m_methods.TryGetValue(methodID, out method))
            {
                method = new SRSCartographicProjectionMethod();
                // UNDEFINED_PROJECTION is never passed to Construct; a method that Construct
                // cannot fill is dropped in favour of null.
                if (methodID == MethodID.UNDEFINED_PROJECTION || !SRSPredefinedProjectionMethods.Construct(method, methodID, null, null, false))
                    method = null;
                m_methods[methodID] = method;
            }
            return method;
        }
    }
}
