/*
 * Models a geographic coordinate reference system as a set of replaceable pieces: datum, prime
 * meridian, angular unit, domain, WGS84 flag and an append-only list of datum transformations,
 * each reached through both a property and a Get/Set pair over the same field. CompleteWith fills
 * only the pieces still null from another geographic system, and refines an existing datum when
 * asked. IsEquivalentTo reduces equivalence to datum equivalence. The generic IsEqualTo and
 * CompleteCRSWith first narrow the other system to the geographic interface, answer false for any
 * other kind, and then delegate to these. ConvertTo succeeds only toward itself or toward a
 * projected system whose projection names this exact object as its source.
 */
using System.Collections;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>A geographic coordinate reference system: longitude and latitude on a horizontal datum.</summary>
    public class SRSGeographicCoordinateReferenceSystem : SRSCoordinateReferenceSystemBase, IOgcGeographicCoordinateReferenceSystem
    {
        private IOgcGeographicDomain m_domain;
        private IOgcHorizontalDatum m_datum;
        private IOgcMeridian m_primeMeridian;
        private IOgcUnit m_angularUnit;
        private bool m_wgs84;
        /// <summary>
        /// The list is created once and never replaced, so a memberwise clone keeps the same list
        /// object: a transformation added through the clone also shows up in the original.
        /// </summary>
        private readonly ArrayList m_datumTransformations = new ArrayList();

        /// <summary>A copy of the system sharing its pieces (the WKT converter's preformatting replaces them on the copy).</summary>
        public override object Clone() { return MemberwiseClone(); }

        /// <summary>Converts through the projection that the target system names, when it is one projected from this system.</summary>
        public virtual bool ConvertTo(IOgcSpatialReference toSpatialReference, IOgcCoordinate coordinate)
        {
            // Identity is tested by reference, so converting to this very object reports success
            // without touching the coordinate.
            if (toSpatialReference == this)
                return true;
            // A target that is not projected, or a projected one with no projection, falls through
            // to false.
            IOgcProjectedCoordinateReferenceSystem projected = toSpatialReference as IOgcProjectedCoordinateReferenceSystem;
            IOgcCartographicProjection projection = projected == null ? null : projected.GetProjection();
            // The source check is also by reference, so a projected system built on an equivalent
            // but separate geographic object is refused; when the check passes, the result is
            // whatever the projection's Convert reports.
            return projection != null && projection.GetSource() == this && projection.Convert(coordinate);
        }

        public IOgcCoordinateReferenceSystem.OgcCoordinateReferenceSystemType CoordinateReferenceSystemType { get { return GetCoordinateReferenceSystemType(); } }
        public virtual IOgcCoordinateReferenceSystem.OgcCoordinateReferenceSystemType GetCoordinateReferenceSystemType() { return IOgcCoordinateReferenceSystem.OgcCoordinateReferenceSystemType.GEOGRAPHIC; }

        public override bool IsEqualTo(IOgcCoordinateReferenceSystem other, ArrayList errors)
        {
            IOgcGeographicCoordinateReferenceSystem geographic = other as IOgcGeographicCoordinateReferenceSystem;
            // A system that is not geographic is unequal and adds nothing to errors; a geographic
            // one is judged by IsEquivalentTo with both datum-transformation flags false.
            return geographic != null && IsEquivalentTo(geographic, errors);
        }

        public virtual bool CompleteCRSWith(IOgcCoordinateReferenceSystem other)
        {
            IOgcGeographicCoordinateReferenceSystem geographic = other as IOgcGeographicCoordinateReferenceSystem;
            // Uses the shortest CompleteWith, so optionals are not copied and an existing datum is
            // not completed in depth.
            return geographic != null && CompleteWith(geographic);
        }

        public IOgcGeographicDomain DomainOfValidity { get { return m_domain; } set { m_domain = value; } }
        public virtual IOgcGeographicDomain GetDomainOfValidity() { return m_domain; }
        public virtual bool SetDomainOfValidity(IOgcGeographicDomain domainOfValidity) { m_domain = domainOfValidity; return true; }

        public IOgcHorizontalDatum Datum { get { return m_datum; } set { m_datum = value; } }
        public virtual IOgcHorizontalDatum GetDatum() { return m_datum; }
        /// <summary>
        /// The datum is stored even when null; the return only reports whether one was given.
        /// </summary>
        public virtual bool SetDatum(IOgcHorizontalDatum datum) { m_datum = datum; return datum != null; }

        public IOgcMeridian PrimeMeridian { get { return m_primeMeridian; } set { m_primeMeridian = value; } }
        public virtual IOgcMeridian GetPrimeMeridian() { return m_primeMeridian; }
        public virtual bool SetPrimeMeridian(IOgcMeridian primeMeridian) { m_primeMeridian = primeMeridian; return true; }

        public IOgcUnit AngularUnit { get { return m_angularUnit; } set { m_angularUnit = value; } }
        public virtual IOgcUnit GetAngularUnit() { return m_angularUnit; }
        public virtual bool SetAngularUnit(IOgcUnit unit) { m_angularUnit = unit; return true; }

        public bool WGS84 { get { return m_wgs84; } set { m_wgs84 = value; } }
        public virtual bool IsWGS84() { return m_wgs84; }
        public virtual bool SetWGS84(bool isWGS84) { m_wgs84 = isWGS84; return true; }

        /// <summary>
        /// Read-only indexer with the same out-of-range behaviour as GetDatumTransformation.
        /// </summary>
        public IOgcCoordinateTransformation this[uint index] { get { return GetDatumTransformation(index); } }

        public virtual IOgcCoordinateTransformation GetDatumTransformation(uint index)
        {
            // An index at or past the count yields null rather than throwing, and an unsigned
            // index has no negative case; the int cast runs only after the bound check. Example:
            // with two transformations, index 1 returns the second and index 2 returns null.
            return index < m_datumTransformations.Count ? (IOgcCoordinateTransformation)m_datumTransformations[(int)index] : null;
        }

        public virtual uint CountDatumTransformations() { return (uint)m_datumTransformations.Count; }

        public virtual bool AddDatumTransformation(IOgcCoordinateTransformation datumTransformation)
        {
            // A null transformation is refused and the list is left unchanged; duplicates are not
            // checked, so the same object can be added twice.
            if (datumTransformation == null)
                return false;
            m_datumTransformations.Add(datumTransformation);
            return true;
        }

        public virtual bool CompleteWith(IOgcGeographicCoordinateReferenceSystem other, bool copyOptionals, bool deepComplete, ArrayList errors)
        {
            if (other == null)
                return false;
            // A missing datum is taken from the other system by reference, shared rather than
            // copied. An existing datum is only refined, and only when deepComplete is set and the
            // other system has a datum.
            if (m_datum == null)
                m_datum = other.GetDatum();
            else if (deepComplete && other.GetDatum() != null)
                m_datum.CompleteWith(other.GetDatum(), copyOptionals, deepComplete, errors);
            // The prime meridian and angular unit are likewise shared only when absent here; the
            // domain, WGS84 flag and datum transformations are not copied.
            if (m_primeMeridian == null)
                m_primeMeridian = other.GetPrimeMeridian();
            if (m_angularUnit == null)
                m_angularUnit = other.GetAngularUnit();
            // A null or empty name counts as missing; the method reports true whenever the other
            // system is non-null, whether or not anything was filled.
            if (string.IsNullOrEmpty(GetName()))
                SetName(other.GetName());
            return true;
        }

        public bool CompleteWith(IOgcGeographicCoordinateReferenceSystem other, bool copyOptionals, bool deepComplete) { return CompleteWith(other, copyOptionals, deepComplete, null); }
        public bool CompleteWith(IOgcGeographicCoordinateReferenceSystem other, bool copyOptionals) { return CompleteWith(other, copyOptionals, false, null); }
        public bool CompleteWith(IOgcGeographicCoordinateReferenceSystem other) { return CompleteWith(other, false, false, null); }

        /// <summary>Geographic systems are equivalent on equivalent datums (the datum transformations are not compared).</summary>
        public virtual bool IsEquivalentTo(IOgcGeographicCoordinateReferenceSystem other, bool checkDatumTransformations, bool looseDatumTransfoChecking, ArrayList errors)
        {
            // A system with no datum is equivalent to nothing, not even to itself; otherwise the
            // datum's own IsEquivalentTo decides and adds its own entries to errors.
            return other != null && m_datum != null && m_datum.IsEquivalentTo(other.GetDatum(), errors);
        }

        /// <summary>
        /// Both shorter overloads pass false for the two datum-transformation flags.
        /// </summary>
        public bool IsEquivalentTo(IOgcGeographicCoordinateReferenceSystem other, ArrayList errors) { return IsEquivalentTo(other, false, false, errors); }
        public bool IsEquivalentTo(IOgcGeographicCoordinateReferenceSystem other) { return IsEquivalentTo(other, false, false, null); }
    }
}
