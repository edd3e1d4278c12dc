/*
 * Holds a projected coordinate reference system as five replaceable references: two domains, the
 * geographic system, the projection and the linear unit. Each sits behind a property and a
 * getter/setter pair that read and write the same field. Conversion runs a coordinate back through
 * the projection's inverse to the geographic system. For a projected target it then goes on
 * through that geographic system's own conversion. Completion fills missing pieces from another
 * projected system and recurses into existing pieces only when deep completion is asked for.
 * Equivalence compares the geographic system, then the projection, then the unit ratios, stopping
 * at the first mismatch.
 */
using System.Collections;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// A projected coordinate reference system: a geographic system, a cartographic projection from it and a
    /// linear unit. Coordinates are easting and northing.
    /// </summary>
    public class SRSProjectedCoordinateReferenceSystem : SRSCoordinateReferenceSystemBase, IOgcProjectedCoordinateReferenceSystem
    {
        private IOgcCartesianDomain m_cartesianDomain;
        private IOgcGeographicDomain m_geographicDomain;
        private IOgcGeographicCoordinateReferenceSystem m_geographic;
        private IOgcCartographicProjection m_projection;
        private IOgcUnit m_unit;

        /// <summary>A copy of the system sharing its pieces (the WKT converter's preformatting replaces them on the copy).</summary>
        public override object Clone() { return MemberwiseClone(); }

        /// <summary>
        /// Converts back to this system's geographic system through the inverse of its projection, and on to a
        /// system projected from the same geographic system through that one's projection.
        /// </summary>
        public virtual bool ConvertTo(IOgcSpatialReference toSpatialReference, IOgcCoordinate coordinate)
        {
            // Converting to itself leaves the coordinate untouched and succeeds, even when the
            // projection or geographic system is missing.
            if (toSpatialReference == this)
                return true;
            if (m_projection == null || m_geographic == null)
                return false;
            IOgcProjectedCoordinateReferenceSystem projected = toSpatialReference as IOgcProjectedCoordinateReferenceSystem;
            // A projected target is reached through its own geographic system; any other target
            // must itself be this system's geographic system.
            IOgcSpatialReference geographic = projected == null ? toSpatialReference : projected.GetGeographicCoordinateReferenceSystem();
            // The comparison is by reference, so an equivalent but distinct geographic object is
            // refused. The inverse projection changes the coordinate in place, and it stays in
            // geographic values if the last step returns false.
            if (geographic != m_geographic || !m_projection.ConvertInverse(coordinate))
                return false;
            // A non-projected target is finished after the inverse. A projected one gets its
            // forward step from m_geographic, and that result is returned as is.
            return projected == null || m_geographic.ConvertTo(projected, coordinate);
        }

        public IOgcCoordinateReferenceSystem.OgcCoordinateReferenceSystemType CoordinateReferenceSystemType { get { return GetCoordinateReferenceSystemType(); } }
        public virtual IOgcCoordinateReferenceSystem.OgcCoordinateReferenceSystemType GetCoordinateReferenceSystemType() { return IOgcCoordinateReferenceSystem.OgcCoordinateReferenceSystemType.PROJECTED; }

        public override bool IsEqualTo(IOgcCoordinateReferenceSystem other, ArrayList errors)
        {
            IOgcProjectedCoordinateReferenceSystem projected = other as IOgcProjectedCoordinateReferenceSystem;
            // Any system that is not projected is unequal; projected ones are compared without
            // datum-transformation checks.
            return projected != null && IsEquivalentTo(projected, errors);
        }

        public virtual bool CompleteCRSWith(IOgcCoordinateReferenceSystem other)
        {
            IOgcProjectedCoordinateReferenceSystem projected = other as IOgcProjectedCoordinateReferenceSystem;
            // Completes with optional copying and deep completion both off, so only a missing
            // geographic system, projection, unit or name is taken from other.
            return projected != null && CompleteWith(projected);
        }

        public IOgcCartesianDomain CartesianDomainOfValidity { get { return m_cartesianDomain; } set { m_cartesianDomain = value; } }
        public virtual IOgcCartesianDomain GetCartesianDomainOfValidity() { return m_cartesianDomain; }
        public virtual bool SetCartesianDomainOfValidity(IOgcCartesianDomain domainOfValidity) { m_cartesianDomain = domainOfValidity; return true; }

        public IOgcGeographicDomain GeographicDomainOfValidity { get { return m_geographicDomain; } set { m_geographicDomain = value; } }
        public virtual IOgcGeographicDomain GetGeographicDomainOfValidity() { return m_geographicDomain; }
        public virtual bool SetGeographicDomainOfValidity(IOgcGeographicDomain domainOfValidity) { m_geographicDomain = domainOfValidity; return true; }

        public IOgcGeographicCoordinateReferenceSystem GeographicCoordinateReferenceSystem { get { return m_geographic; } set { m_geographic = value; } }
        public virtual IOgcGeographicCoordinateReferenceSystem GetGeographicCoordinateReferenceSystem() { return m_geographic; }
        /// <summary>
        /// The value is stored even when null; the result only reports whether it was non-null,
        /// whereas the two domain setters above always return true.
        /// </summary>
        public virtual bool SetGeographicCoordinateReferenceSystem(IOgcGeographicCoordinateReferenceSystem geographic) { m_geographic = geographic; return geographic != null; }

        public IOgcCartographicProjection Projection { get { return m_projection; } set { m_projection = value; } }
        public virtual IOgcCartographicProjection GetProjection() { return m_projection; }
        public virtual bool SetProjection(IOgcCartographicProjection projection) { m_projection = projection; return projection != null; }

        public IOgcUnit Unit { get { return m_unit; } set { m_unit = value; } }
        public virtual IOgcUnit GetUnit() { return m_unit; }
        public virtual bool SetUnit(IOgcUnit unit) { m_unit = unit; return unit != null; }

        public virtual bool CompleteWith(IOgcProjectedCoordinateReferenceSystem other, bool copyOptionals, bool deepComplete, ArrayList errors)
        {
            if (other == null)
                return false;
            // A missing piece is filled with whatever other's getter returns. An existing piece is
            // completed from other's only when deepComplete is set and other has one.
            if (m_geographic == null)
                m_geographic = other.GetGeographicCoordinateReferenceSystem();
            else if (deepComplete && other.GetGeographicCoordinateReferenceSystem() != null)
                m_geographic.CompleteWith(other.GetGeographicCoordinateReferenceSystem(), copyOptionals, deepComplete, errors);
            if (m_projection == null)
                m_projection = other.GetProjection();
            else if (deepComplete && other.GetProjection() != null)
                m_projection.CompleteWith(other.GetProjection(), copyOptionals, deepComplete, errors);
            // The unit is filled only when missing; unlike the two pieces above, it is never
            // deep-completed.
            if (m_unit == null)
                m_unit = other.GetUnit();
            // A null or empty name is replaced by other's name. copyOptionals and errors are only
            // passed down to the nested completions, and the result is true once other is
            // non-null.
            if (string.IsNullOrEmpty(GetName()))
                SetName(other.GetName());
            return true;
        }

        public bool CompleteWith(IOgcProjectedCoordinateReferenceSystem other, bool copyOptionals, bool deepComplete) { return CompleteWith(other, copyOptionals, deepComplete, null); }
        public bool CompleteWith(IOgcProjectedCoordinateReferenceSystem other, bool copyOptionals) { return CompleteWith(other, copyOptionals, false, null); }
        public bool CompleteWith(IOgcProjectedCoordinateReferenceSystem other) { return CompleteWith(other, false, false, null); }

        /// <summary>Equivalent on equivalent geographic systems and projections, in units of the same length.</summary>
        public virtual bool IsEquivalentTo(IOgcProjectedCoordinateReferenceSystem other, bool checkDatumTransformations, bool looseDatumTransfoChecking, ArrayList errors)
        {
            // A system missing its geographic system or projection is never equivalent to
            // anything, not even to one missing the same pieces.
            if (other == null || m_geographic == null || m_projection == null)
                return false;
            if (!m_geographic.IsEquivalentTo(other.GetGeographicCoordinateReferenceSystem(), checkDatumTransformations, looseDatumTransfoChecking, errors))
                return false;
            if (!m_projection.IsEquivalentTo(other.GetProjection(), errors))
                return false;
            // A missing unit counts as ratio 1.0 on either side, so two systems without units pass
            // this step.
            double mine = m_unit == null ? 1.0 : m_unit.GetRatioToMasterBase();
            double theirs = other.GetUnit() == null ? 1.0 : other.GetUnit().GetRatioToMasterBase();
            // For example, ratios 1.0 and 2.0 fail, while two null units give 1.0 and 1.0 and
            // pass; NumericUtilities applies the 1e-12 tolerance.
            return NumericUtilities.AreEqualWithinTolerance(mine, theirs, 1e-12);
        }

        public bool IsEquivalentTo(IOgcProjectedCoordinateReferenceSystem other, ArrayList errors) { return IsEquivalentTo(other, false, false, errors); }
        public bool IsEquivalentTo(IOgcProjectedCoordinateReferenceSystem other) { return IsEquivalentTo(other, false, false, null); }
    }
}
