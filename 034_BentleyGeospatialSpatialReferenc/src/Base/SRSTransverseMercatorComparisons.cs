using System;
using System.Collections;
using Bentley.Ogc.SpatialReferenceSystems;
using ParamTypeID = Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    public partial class SRSTransverseMercatorMethod
    {
        private static readonly ParamTypeID[] s_parameters = {
            ParamTypeID.Latitude_of_natural_origin, ParamTypeID.Longitude_of_natural_origin, ParamTypeID.Scale_factor_at_natural_origin,
            ParamTypeID.False_easting, ParamTypeID.False_northing };

        /// <summary>
        /// A transverse Mercator projection and a Gauss-Kruger one are the same when their origin, scale and
        /// false origin agree; each difference is added to errors.
        /// </summary>
        public static bool CompareProjections(IOgcCartographicProjection transverseMercator, IOgcCartographicProjection other, ArrayList errors)
        {
            bool same = true;
            foreach (ParamTypeID id in s_parameters)
                same &= CompareValue(id, transverseMercator.GetNumericValueOf(id, SRSCartographicProjection.MasterBase), other.GetNumericValueOf(id, SRSCartographicProjection.MasterBase), errors);
            return same;
        }

        internal static bool CompareValue(ParamTypeID id, double first, double second, ArrayList errors)
        {
            if (NumericUtilities.AreEqualWithinTolerance(first, second, 1e-9))
                return true;
            if (errors != null)
                errors.Add("Parameter " + id + " differs: " + first + " and " + second);
            return false;
        }
    }

    /// <summary>
    /// UTM: a transverse Mercator projection whose zone (1 to 60) and hemisphere (1 north, -1 south) give its central
    /// meridian (6 * zone - 183 degrees, kept in radians), scale 0.9996, false easting 500000 m and false northing (0, or 10000000 m
    /// in the south).
    /// </summary>
    public partial class SRSUTMZonedSystemMethod
    {
        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UTMZonedSystem);
            method.SetReversible(true);
            IOgcCartographicProjectionParameterType zone = GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, ParamTypeID.ZoneNumber);
            method.AddParameterType(zone);
            IOgcCartographicProjectionParameterType hemisphere = GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, ParamTypeID.Hemisphere);
            method.AddParameterType(hemisphere);
            if (defaultParameters)
            {
                method.AddDefaultParameter(CreateCartographicPrjParam(objectFactory, zone, 0));
                method.AddDefaultParameter(CreateCartographicPrjParam(objectFactory, hemisphere, 1));
            }
        }

        /// <summary>A UTM projection and a transverse Mercator one are the same when the latter has the zone's values.</summary>
        public static bool CompareProjections(IOgcCartographicProjection utm, IOgcCartographicProjection transverseMercator, ArrayList errors)
        {
            double zone = utm.GetNumericValueOf(ParamTypeID.ZoneNumber);
            bool south = utm.GetNumericValueOf(ParamTypeID.Hemisphere) < 0;
            double[] expected = { 0.0, (zone * 6.0 - 183.0) * Math.PI / 180.0, 0.9996, 500000.0, south ? 10000000.0 : 0.0 };
            ParamTypeID[] ids = { ParamTypeID.Latitude_of_natural_origin, ParamTypeID.Longitude_of_natural_origin, ParamTypeID.Scale_factor_at_natural_origin,
                ParamTypeID.False_easting, ParamTypeID.False_northing };
            bool same = true;
            for (int i = 0; i < ids.Length; i++)
                same &= SRSTransverseMercatorMethod.CompareValue(ids[i], expected[i], transverseMercator.GetNumericValueOf(ids[i], SRSCartographicProjection.MasterBase), errors);
            return same;
        }
    }
}
