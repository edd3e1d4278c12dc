using System.Collections;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// The rest of the dictionary-based converter: completing a read geographic system and its units, the checks
    /// of a datum, a projection method and a unit, and the preformatting of the pieces written out.
    /// </summary>
    public partial class SRSWKTDictionaryBasedConverter
    {
        /// Sets all geographic-based components for completeness given already set data.
        public void CompleteGeographic(IOgcGeographicCoordinateReferenceSystem geographicCRS)
        {
            if (geographicCRS.GetDatum() != null)
            {
                CompleteHorizontalDatum(geographicCRS.GetDatum());
            }

            IOgcMeridian meridian = geographicCRS.GetPrimeMeridian();
            if (meridian != null && (meridian.GetKey() == null || meridian.GetKey().Length == 0))
            {
                meridian.SetKey(meridian.GetName());
            }

            if (geographicCRS.GetAngularUnit() != null)
            {
                geographicCRS.SetAngularUnit(CompleteOrReplaceUnit(geographicCRS.GetAngularUnit(), null));
            }

            if (geographicCRS.GetKey() == null || geographicCRS.GetKey().Length == 0)
            {
                geographicCRS.SetKey(geographicCRS.GetName());
            }
        }

        /// The dictionary's unit replaces an equivalent read unit; any other read unit is kept, its key taken
        /// from its name when it has none.
        public IOgcUnit CompleteOrReplaceUnit(IOgcUnit unit, IOgcUnit referenceUnit)
        {
            if (referenceUnit != null && unit.GetUnitType() == referenceUnit.GetUnitType() && unit.IsEquivalentTo(referenceUnit))
            {
                return referenceUnit;
            }

            if (unit.GetKey() == null || unit.GetKey().Length == 0)
            {
                unit.SetKey(unit.GetName());
            }

            return unit;
        }

        /// A datum is valid when it is not known to be invalid and has an ellipsoid.
        public bool ValidateHorizontalDatum(IOgcHorizontalDatum datum, ArrayList errors)
        {
            if (datum == null || !datum.GetValidDatum() || datum.GetEllipsoid() == null)
            {
                if (errors != null)
                    errors.Add("Invalid horizontal datum: " + (datum == null ? "none" : datum.GetName()));
                return false;
            }

            return true;
        }

        /// A projection method is valid when it is one of the known methods (its parameter types are known).
        public bool ValidateProjectionMethod(IOgcCartographicProjectionMethod method, ArrayList errors)
        {
            if (method == null || method.GetAuthorityIndependentID() == IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UNDEFINED_PROJECTION
                || method.CountParameterTypes() == 0)
            {
                if (errors != null)
                    errors.Add("Unknown projection method: " + (method == null ? "none" : method.GetName()));
                return false;
            }

            return true;
        }

        /// A unit is valid when it makes a positive number of base units.
        public bool ValidateUnit(IOgcUnit unit, ArrayList errors)
        {
            if (unit == null || !(unit.GetRatioToMasterBase() > 0))
            {
                if (errors != null)
                    errors.Add("Invalid unit: " + (unit == null ? "none" : unit.GetName()));
                return false;
            }

            return true;
        }

        /// A missing projection is reported; a projection is written as it is.
        public IOgcCartographicProjection PreformatProjection(IOgcCartographicProjection projection, ArrayList errors)
        {
            if (projection == null && errors != null)
                errors.Add("Missing projection");
            return projection;
        }

        /// A missing datum is reported; a datum is written as it is.
        public IOgcHorizontalDatum PreformatHorizontalDatum(IOgcHorizontalDatum datum, ArrayList errors)
        {
            if (datum == null && errors != null)
                errors.Add("Missing horizontal datum");
            return datum;
        }

        /// A missing local datum is reported; a local datum is written as it is.
        public IOgcLocalDatum PreformatLocalDatum(IOgcLocalDatum datum, ArrayList errors)
        {
            if (datum == null && errors != null)
                errors.Add("Missing local datum");
            return datum;
        }

        /// An invalid unit is reported and dropped.
        public IOgcUnit PreformatUnit(IOgcUnit unit, ArrayList errors)
        {
            return ValidateUnit(unit, errors) ? unit : null;
        }
    }
}
