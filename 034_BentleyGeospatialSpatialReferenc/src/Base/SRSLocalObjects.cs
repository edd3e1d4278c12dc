/*
 * Supplies the prime meridian and the local (engineering) side of the model. The meridian holds a
 * longitude with its unit and a set-or-not flag, the local datum is known by an integer type code,
 * and the local system combines that datum with a linear unit and an X/Y offset. Each class keeps
 * the CompleteWith/IsEquivalentTo pair used across the library: it fills only missing pieces from
 * another object, and compares numerically after bringing units onto a common base through
 * GetRatioToMasterBase, where a null unit counts as a ratio of 1. A local system never converts to
 * another system, and its generic IsEqualTo and CompleteCRSWith accept only other local systems.
 */
using System.Collections;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>A prime meridian: a longitude from Greenwich in its own angular unit.</summary>
    public class SRSMeridian : CDescribedObject, IOgcMeridian
    {
        private double m_longitude;
        /// <summary>
        /// Separates a longitude explicitly set to 0 from one never set, since both leave
        /// m_longitude at 0; CompleteWith relies on this.
        /// </summary>
        private bool m_longitudeSet;
        private IOgcUnit m_unit;

        public double Longitude { get { return GetLongitude(); } set { SetLongitude(value); } }
        public virtual double GetLongitude() { return m_longitude; }
        /// <summary>
        /// Both the property setter and CompleteWith go through here, so any assignment, 0
        /// included, marks the longitude as set.
        /// </summary>
        public virtual bool SetLongitude(double longitude) { m_longitude = longitude; m_longitudeSet = true; return true; }
        public virtual bool IsLongitudeSet() { return m_longitudeSet; }

        public IOgcUnit LongitudeUnit { get { return m_unit; } set { m_unit = value; } }
        public virtual IOgcUnit GetLongitudeUnit() { return m_unit; }
        public virtual bool SetLongitudeUnit(IOgcUnit unit) { m_unit = unit; return true; }

        public virtual bool CompleteWith(IOgcMeridian other, bool copyOptionals, bool deepComplete, ArrayList errors)
        {
            if (other == null)
                return false;
            // Copies the longitude only when this one was never set and the other's was, so an
            // explicit 0 here survives.
            if (!m_longitudeSet && other.IsLongitudeSet())
                SetLongitude(other.GetLongitude());
            // The unit is filled on its own, even when the longitude was kept, so a kept longitude
            // can end up read in a unit taken from the other meridian.
            if (m_unit == null)
                m_unit = other.GetLongitudeUnit();
            // Returns true for any non-null other; copyOptionals and deepComplete do not change
            // what is copied.
            if (string.IsNullOrEmpty(GetName()))
                SetName(other.GetName());
            return true;
        }

        public bool CompleteWith(IOgcMeridian other, bool copyOptionals, bool deepComplete) { return CompleteWith(other, copyOptionals, deepComplete, null); }
        public bool CompleteWith(IOgcMeridian other, bool copyOptionals) { return CompleteWith(other, copyOptionals, false, null); }
        public bool CompleteWith(IOgcMeridian other) { return CompleteWith(other, false, false, null); }

        /// <summary>Equivalent when both longitudes, taken to the master angular unit, are the same.</summary>
        public virtual bool IsEquivalentTo(IOgcMeridian other, ArrayList errors)
        {
            if (other == null)
                return false;
            // Each longitude is scaled by its unit's ratio to the master base. Example: if one
            // unit's ratio is 60 times the other's, a longitude of 1 in the first and 60 in the
            // second scale to the same value and compare equal.
            double mine = m_longitude * (m_unit == null ? 1.0 : m_unit.GetRatioToMasterBase());
            double theirs = other.GetLongitude() * (other.GetLongitudeUnit() == null ? 1.0 : other.GetLongitudeUnit().GetRatioToMasterBase());
            // The set flag is not checked, so an unset meridian compares as longitude 0.
            bool equal = NumericUtilities.AreEqualWithinTolerance(mine, theirs, 1e-12);
            if (!equal && errors != null)
                errors.Add("Prime meridian differs: " + GetName() + " and " + other.GetName());
            return equal;
        }

        public bool IsEquivalentTo(IOgcMeridian other) { return IsEquivalentTo(other, null); }
    }

    /// <summary>The datum of a local (engineering) system, identified by its datum type code.</summary>
    public class SRSLocalDatum : CDescribedObject, IOgcLocalDatum
    {
        /// <summary>
        /// An integer code that is compared exactly; this class gives its values no meaning.
        /// </summary>
        private int m_datumType;
        private string m_originDescription;
        private string m_epoch;
        private string m_scope;

        public int DatumType { get { return m_datumType; } set { m_datumType = value; } }
        public virtual int GetDatumType() { return m_datumType; }
        public virtual bool SetDatumType(int datumType) { m_datumType = datumType; return true; }

        public string OriginDescription { get { return m_originDescription; } set { m_originDescription = value; } }
        public virtual string GetOriginDescription() { return m_originDescription; }
        public virtual bool SetOriginDescription(string originDescription) { m_originDescription = originDescription; return true; }

        public string Epoch { get { return m_epoch; } set { m_epoch = value; } }
        public virtual string GetEpoch() { return m_epoch; }
        public virtual bool SetEpoch(string epoch) { m_epoch = epoch; return true; }

        public string Scope { get { return m_scope; } set { m_scope = value; } }
        public virtual string GetScope() { return m_scope; }
        public virtual bool SetScope(string scope) { m_scope = scope; return true; }

        public virtual bool CompleteWith(IOgcLocalDatum other, bool copyOptionals, bool deepComplete, ArrayList errors)
        {
            if (other == null)
                return false;
            if (string.IsNullOrEmpty(GetName()))
                SetName(other.GetName());
            // The origin description is copied only with copyOptionals, and only when null here
            // (an empty string counts as present). Epoch and scope are never copied, and the datum
            // type is kept as it is, even at 0.
            if (copyOptionals && m_originDescription == null)
                m_originDescription = other.GetOriginDescription();
            return true;
        }

        public bool CompleteWith(IOgcLocalDatum other, bool copyOptionals, bool deepComplete) { return CompleteWith(other, copyOptionals, deepComplete, null); }
        public bool CompleteWith(IOgcLocalDatum other, bool copyOptionals) { return CompleteWith(other, copyOptionals, false, null); }
        public bool CompleteWith(IOgcLocalDatum other) { return CompleteWith(other, false, false, null); }

        public virtual bool IsEquivalentTo(IOgcLocalDatum other, ArrayList errors)
        {
            // Only the type code decides; names, origin, epoch and scope are ignored, so two
            // differently named datums with the same code match.
            bool equal = other != null && other.GetDatumType() == m_datumType;
            if (!equal && errors != null)
                errors.Add("Local datum differs: " + GetName());
            return equal;
        }

        public bool IsEquivalentTo(IOgcLocalDatum other) { return IsEquivalentTo(other, null); }
    }

    /// <summary>A local (engineering) coordinate reference system: a local datum, a linear unit and an X/Y offset.</summary>
    public class SRSLocalCoordinateReferenceSystem : SRSCoordinateReferenceSystemBase, IOgcLocalCoordinateReferenceSystem
    {
        private IOgcCartesianDomain m_domain;
        private IOgcLocalDatum m_datum;
        private IOgcUnit m_unit;
        /// <summary>
        /// The offsets are plain numbers with no unit of their own, and equivalence compares them
        /// as stored.
        /// </summary>
        private double m_xOffset;
        private double m_yOffset;

        /// <summary>A copy of the system sharing its pieces (the WKT converter's preformatting replaces them on the copy).</summary>
        public override object Clone() { return MemberwiseClone(); }

        /// <summary>A local system converts only to itself.</summary>
        public virtual bool ConvertTo(IOgcSpatialReference toSpatialReference, IOgcCoordinate coordinate)
        {
            // Reference identity only: the coordinate is never changed, and an equivalent but
            // separate local system is refused.
            return toSpatialReference == this;
        }

        public IOgcCoordinateReferenceSystem.OgcCoordinateReferenceSystemType CoordinateReferenceSystemType { get { return GetCoordinateReferenceSystemType(); } }
        public virtual IOgcCoordinateReferenceSystem.OgcCoordinateReferenceSystemType GetCoordinateReferenceSystemType() { return IOgcCoordinateReferenceSystem.OgcCoordinateReferenceSystemType.LOCAL; }

        public override bool IsEqualTo(IOgcCoordinateReferenceSystem other, ArrayList errors)
        {
            IOgcLocalCoordinateReferenceSystem local = other as IOgcLocalCoordinateReferenceSystem;
            // Any system that is not local is unequal, and nothing is added to errors.
            return local != null && IsEquivalentTo(local, errors);
        }

        public virtual bool CompleteCRSWith(IOgcCoordinateReferenceSystem other)
        {
            IOgcLocalCoordinateReferenceSystem local = other as IOgcLocalCoordinateReferenceSystem;
            // Uses CompleteWith without optionals or depth, so an existing local datum is not
            // refined.
            return local != null && CompleteWith(local);
        }

        public IOgcCartesianDomain DomainOfValidity { get { return m_domain; } set { m_domain = value; } }
        public virtual IOgcCartesianDomain GetDomainOfValidity() { return m_domain; }
        public virtual bool SetDomainOfValidity(IOgcCartesianDomain domainOfValidity) { m_domain = domainOfValidity; return true; }

        public IOgcLocalDatum LocalDatum { get { return m_datum; } set { m_datum = value; } }
        public virtual IOgcLocalDatum GetLocalDatum() { return m_datum; }
        /// <summary>
        /// Stored even when null; the return reports whether a datum was given, and SetUnit below
        /// behaves the same way.
        /// </summary>
        public virtual bool SetLocalDatum(IOgcLocalDatum datum) { m_datum = datum; return datum != null; }

        public IOgcUnit Unit { get { return m_unit; } set { m_unit = value; } }
        public virtual IOgcUnit GetUnit() { return m_unit; }
        public virtual bool SetUnit(IOgcUnit unit) { m_unit = unit; return unit != null; }

        public double XOffset { get { return m_xOffset; } set { m_xOffset = value; } }
        public virtual double GetXOffset() { return m_xOffset; }
        public virtual bool SetXOffset(double xOffset) { m_xOffset = xOffset; return true; }

        public double YOffset { get { return m_yOffset; } set { m_yOffset = value; } }
        public virtual double GetYOffset() { return m_yOffset; }
        public virtual bool SetYOffset(double yOffset) { m_yOffset = yOffset; return true; }

        public virtual bool CompleteWith(IOgcLocalCoordinateReferenceSystem other, bool copyOptionals, bool deepComplete, ArrayList errors)
        {
            if (other == null)
                return false;
            // A missing local datum is shared by reference from the other system; an existing one
            // is completed in place only when deepComplete is set and the other system has a
            // datum.
            if (m_datum == null)
                m_datum = other.GetLocalDatum();
            else if (deepComplete && other.GetLocalDatum() != null)
                m_datum.CompleteWith(other.GetLocalDatum(), copyOptionals, deepComplete, errors);
            // The unit and name are filled when absent, but the offsets and domain are never
            // copied, so a completed system keeps its own offsets (0 when never set).
            if (m_unit == null)
                m_unit = other.GetUnit();
            if (string.IsNullOrEmpty(GetName()))
                SetName(other.GetName());
            return true;
        }

        public bool CompleteWith(IOgcLocalCoordinateReferenceSystem other, bool copyOptionals, bool deepComplete) { return CompleteWith(other, copyOptionals, deepComplete, null); }
        public bool CompleteWith(IOgcLocalCoordinateReferenceSystem other, bool copyOptionals) { return CompleteWith(other, copyOptionals, false, null); }
        public bool CompleteWith(IOgcLocalCoordinateReferenceSystem other) { return CompleteWith(other, false, false, null); }

        /// <summary>Equivalent on equivalent local datums, units of the same length and the same offsets.</summary>
        public virtual bool IsEquivalentTo(IOgcLocalCoordinateReferenceSystem other, ArrayList errors)
        {
            // The datum test comes first: no datum here, or a datum mismatch, returns false before
            // units or offsets are looked at, and only the datum adds error messages.
            if (other == null || m_datum == null || !m_datum.IsEquivalentTo(other.GetLocalDatum(), errors))
                return false;
            // A null unit counts as ratio 1, so a system without a unit matches one whose unit
            // ratio to the master base is 1.
            double mine = m_unit == null ? 1.0 : m_unit.GetRatioToMasterBase();
            double theirs = other.GetUnit() == null ? 1.0 : other.GetUnit().GetRatioToMasterBase();
            // Unit ratios must agree within 1e-12 and each offset within 1e-9, as NumericUtilities
            // judges it; the offsets are not scaled by either unit.
            return NumericUtilities.AreEqualWithinTolerance(mine, theirs, 1e-12)
                && NumericUtilities.AreEqualWithinTolerance(m_xOffset, other.GetXOffset(), 1e-9)
                && NumericUtilities.AreEqualWithinTolerance(m_yOffset, other.GetYOffset(), 1e-9);
        }

        public bool IsEquivalentTo(IOgcLocalCoordinateReferenceSystem other) { return IsEquivalentTo(other, null); }
    }
}
