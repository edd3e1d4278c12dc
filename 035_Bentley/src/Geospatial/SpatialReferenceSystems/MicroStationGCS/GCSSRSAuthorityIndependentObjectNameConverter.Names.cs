// The GCS name converter's datum, unit and parameter-type names: datum names of the coordinate-system
// library are the authority-independent datum identifiers' own names (WGS84, NAD27, NAD83, ...); units and
// parameter types have no independent names here (like the lookups beside them), and the library's WGS84
// geographic system is LL84.
using System;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems.MicroStationGCS
    {
    public partial class GCSSRSAuthorityIndependentObjectNameConverter
        {
        public virtual string GetProjectionParameterTypeName (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID paramType, IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID)
            {
            return null;
            }

        public virtual IOgcHorizontalDatum.OgcHorizontalDatumID GetHorizontalDatumID (string datumName)
            {
            IOgcHorizontalDatum.OgcHorizontalDatumID datumID;
            if (null != datumName && Enum.TryParse (datumName.Trim (), true, out datumID) && Enum.IsDefined (typeof (IOgcHorizontalDatum.OgcHorizontalDatumID), datumID))
                return datumID;
            return IOgcHorizontalDatum.OgcHorizontalDatumID.OTHER_HORIZONTAL_DATUM;
            }

        public virtual string GetHorizontalDatumName (IOgcHorizontalDatum.OgcHorizontalDatumID datumID)
            {
            return IOgcHorizontalDatum.OgcHorizontalDatumID.OTHER_HORIZONTAL_DATUM == datumID ? null : datumID.ToString ();
            }

        public virtual IOgcUnit.OgcUnitID GetUnitID (string unitName)
            {
            return IOgcUnit.OgcUnitID.UNKNOWN;
            }

        public virtual string GetUnitName (IOgcUnit.OgcUnitID unitID)
            {
            return null;
            }

        public virtual string GetWGS84GeographicCRSName ()
            {
            return "LL84";
            }
        }
    }
