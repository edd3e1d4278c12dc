// Stand-in for the maker's civil geospatial library Bentley.Civil.Geospatial (not rebuilt): the USGS
// DEM reader, its header and projection, and the coordinate system picker. No DEM file is read and no
// coordinate system is picked; each call that would need the library says so.
using System;
using Bentley.GeoCoordinates;

namespace Bentley.Civil.Geospatial
{
    public class DEMHeader
    {
        public int VerticalDatum { get; set; }
        public int ElevationUnits { get; set; }
        public int HorizontalDatum { get; set; }
        public int GroundReferenceSystemUnits { get; set; }
        public int GroundReferenceSystemCode { get; set; }
        public int GroundReferenceSystemZone { get; set; }
    }

    public class DEMRead
    {
        public DEMHeader GetHeader(string fileName)
        {
            throw new NotSupportedException("The geospatial library that reads DEM files is not installed: " + fileName + " was not read.");
        }

        public int Load(string fileName)
        {
            throw new NotSupportedException("The geospatial library that reads DEM files is not installed: " + fileName + " was not read.");
        }

        public Bentley.Civil.DTM.DTM Build(string spatialReferenceNameCode, int filterLevel)
        {
            throw new NotSupportedException("The geospatial library that reads DEM files is not installed.");
        }
    }

    public class DEMProjection
    {
        public string SpatialReferenceName { get; private set; }
        public string SpatialReferenceDesc { get; private set; }

        public void SetDemVerticalDatum(int datum) { }
        public void SetDemVerticalUnits(int units) { }
        public void SetDemHorizontalDatum(int datum) { }
        public void SetDemGroundRefSysUnits(int units) { }
        public void SetDemProjection(int code, int zone) { }
    }

    /// <summary>
    /// The coordinate system picker: with no coordinate system library, nothing can be picked.
    /// </summary>
    public class CoordinateSystem
    {
        public BaseGeoCoordinateSystem Target { get; private set; }

        public void SetTarget(string name)
        {
        }

        public bool SelectTarget(string prompt)
        {
            return false;
        }
    }
}
