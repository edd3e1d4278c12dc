/*
 * Holds the two geodetic building blocks of a geographic system. The ellipsoid keeps a semi-major
 * axis plus an inverse flattening, from which the semi-minor axis and the sphere/ellipsoid shape
 * are derived; the horizontal datum points at one ellipsoid. Both follow the pattern of the
 * systems that use them: CompleteWith fills absent pieces from another object, and IsEquivalentTo
 * cascades, so two datums match exactly when their ellipsoids match numerically. Differences are
 * reported as text appended to an optional errors list.
 */
using System;
using System.Collections;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>An ellipsoid given by its semi-major axis and inverse flattening (0 for a sphere).</summary>
    public class SRSEllipsoid : CDescribedObject, IOgcEllipsoid
    {
        /// <summary>
        /// Stored in the axis unit; the class never converts it.
        /// </summary>
        private double m_semiMajor;
        private double m_inverseFlattening;
        private IOgcUnit m_axisUnit;
        private string m_domainOfUse;
        /// <summary>
        /// Derived from the inverse flattening each time that is set, but SetEllipsoidShape can
        /// overwrite it on its own.
        /// </summary>
        private IOgcEllipsoid.EllipsoidShape m_shape;

        /// <summary>
        /// Leaves both axis values at zero; CompleteWith treats a non-positive semi-major axis as
        /// missing and fills it.
        /// </summary>
        public SRSEllipsoid()
        {
        }

        /// <summary>
        /// The inverse flattening goes through its setter, so the shape follows it and 0 gives a
        /// sphere.
        /// </summary>
        public SRSEllipsoid(string name, double semiMajorAxis, double inverseFlattening)
        {
            SetName(name);
            SetSemiMajorAxis(semiMajorAxis);
            SetInverseFlattening(inverseFlattening);
        }

        public double SemiMajorAxis { get { return GetSemiMajorAxis(); } set { SetSemiMajorAxis(value); } }
        public virtual double GetSemiMajorAxis() { return m_semiMajor; }
        /// <summary>
        /// The value is stored even when it is zero or negative; only the return reports whether it
        /// was positive.
        /// </summary>
        public virtual bool SetSemiMajorAxis(double semiMajorAxis) { m_semiMajor = semiMajorAxis; return semiMajorAxis > 0; }

        public IOgcUnit AxisUnit { get { return m_axisUnit; } set { m_axisUnit = value; } }
        public virtual IOgcUnit GetAxisUnit() { return m_axisUnit; }
        public virtual bool SetAxisUnit(IOgcUnit unit) { m_axisUnit = unit; return true; }

        public double InverseFlattening { get { return GetInverseFlattening(); } set { SetInverseFlattening(value); } }
        public virtual double GetInverseFlattening() { return m_inverseFlattening; }

        public virtual bool SetInverseFlattening(double inverseFlattening)
        {
            m_inverseFlattening = inverseFlattening;
            // Exactly 0 marks a sphere; any other value, negative included, gives ELLIPSOID.
            m_shape = inverseFlattening == 0.0 ? IOgcEllipsoid.EllipsoidShape.SPHERE : IOgcEllipsoid.EllipsoidShape.ELLIPSOID;
            return true;
        }

        public double SemiMinorAxis { get { return GetSemiMinorAxis(); } set { SetSemiMinorAxis(value); } }

        public virtual double GetSemiMinorAxis()
        {
            // Computes b = a(1 − 1/rf). Example: a = 6378137 and rf = 298.257223563 give b ≈
            // 6356752.314; with rf = 0 the semi-minor axis equals the semi-major one.
            return m_inverseFlattening == 0.0 ? m_semiMajor : m_semiMajor * (1.0 - 1.0 / m_inverseFlattening);
        }

        /// <summary>Sets the inverse flattening that gives this semi-minor axis with the semi-major one.</summary>
        public virtual bool SetSemiMinorAxis(double semiMinorAxis)
        {
            // Needs a positive semi-major axis already set, so the semi-major axis must be set
            // first. A semi-minor axis that is not positive, or larger than the semi-major one, is
            // refused with nothing changed.
            if (m_semiMajor <= 0.0 || semiMinorAxis <= 0.0 || semiMinorAxis > m_semiMajor)
                return false;
            // Inverts b = a(1 − 1/rf) to rf = a/(a − b). Example: a = 6378137 and b = 6356752.314
            // give a − b = 21384.686 and rf ≈ 298.257; b equal to a stores 0, the sphere.
            return SetInverseFlattening(semiMinorAxis == m_semiMajor ? 0.0 : m_semiMajor / (m_semiMajor - semiMinorAxis));
        }

        public string DomainOfUse { get { return m_domainOfUse; } set { m_domainOfUse = value; } }
        public virtual string GetDomainOfUse() { return m_domainOfUse; }
        public virtual bool SetDomainOfUse(string domainOfUse) { m_domainOfUse = domainOfUse; return true; }

        public virtual IOgcEllipsoid.EllipsoidShape GetEllipsoidShape() { return m_shape; }
        public virtual bool SetEllipsoidShape(IOgcEllipsoid.EllipsoidShape shape) { m_shape = shape; return true; }

        public virtual bool CompleteWith(IOgcEllipsoid other, bool copyOptionals, bool deepComplete, ArrayList errors)
        {
            if (other == null)
                return false;
            // The axis and the flattening are copied as a pair, and only when this ellipsoid has
            // no positive semi-major axis. An ellipsoid with its own semi-major axis therefore
            // keeps its own flattening, even when that is 0.
            if (m_semiMajor <= 0.0)
            {
                SetSemiMajorAxis(other.GetSemiMajorAxis());
                SetInverseFlattening(other.GetInverseFlattening());
            }
            if (m_axisUnit == null)
                m_axisUnit = other.GetAxisUnit();
            // The name is filled only when null or empty; copyOptionals and deepComplete have no
            // effect here, and the result is true for any non-null other.
            if (string.IsNullOrEmpty(GetName()))
                SetName(other.GetName());
            return true;
        }

        public bool CompleteWith(IOgcEllipsoid other, bool copyOptionals, bool deepComplete) { return CompleteWith(other, copyOptionals, deepComplete, null); }
        public bool CompleteWith(IOgcEllipsoid other, bool copyOptionals) { return CompleteWith(other, copyOptionals, false, null); }
        public bool CompleteWith(IOgcEllipsoid other) { return CompleteWith(other, false, false, null); }

        /// <summary>The same axes to a tenth of a millimetre.</summary>
        public virtual bool IsEquivalentTo(IOgcEllipsoid other, ArrayList errors)
        {
            // Compares the semi-major axes and the derived semi-minor axes as raw numbers, with an
            // absolute tolerance of 1e-4; axis units are not consulted and the shape field is
            // ignored.
            bool same = other != null && Math.Abs(other.GetSemiMajorAxis() - m_semiMajor) < 1e-4 && Math.Abs(other.GetSemiMinorAxis() - GetSemiMinorAxis()) < 1e-4;
            // A null other also records a difference message when errors is supplied.
            if (!same && errors != null)
                errors.Add("Ellipsoid " + GetName() + " differs");
            return same;
        }

        public bool IsEquivalentTo(IOgcEllipsoid other) { return IsEquivalentTo(other, null); }
    }

    /// <summary>A horizontal datum on an ellipsoid.</summary>
    public class SRSHorizontalDatum : CDescribedObject, IOgcHorizontalDatum
    {
        private string m_originDescription;
        private string m_epoch;
        private string m_scope;
        private IOgcGeographicDomain m_domain;
        private IOgcEllipsoid m_ellipsoid;
        /// <summary>
        /// Starts true, so a new datum counts as valid until SetValidDatum(false) is called.
        /// </summary>
        private bool m_valid = true;
        private IOgcHorizontalDatum.OgcHorizontalDatumID m_id;

        public string OriginDescription { get { return m_originDescription; } set { m_originDescription = value; } }
        public virtual string GetOriginDescription() { return m_originDescription; }
        public virtual bool SetOriginDescription(string originDescription) { m_originDescription = originDescription; return true; }

        public string Epoch { get { return m_epoch; } set { m_epoch = value; } }
        public virtual string GetEpoch() { return m_epoch; }
        public virtual bool SetEpoch(string epoch) { m_epoch = epoch; return true; }

        public string Scope { get { return m_scope; } set { m_scope = value; } }
        public virtual string GetScope() { return m_scope; }
        public virtual bool SetScope(string scope) { m_scope = scope; return true; }

        public IOgcGeographicDomain DomainOfValidity { get { return m_domain; } set { m_domain = value; } }
        public virtual IOgcGeographicDomain GetDomainOfValidity() { return m_domain; }
        public virtual bool SetDomainOfValidity(IOgcGeographicDomain domainOfValidity) { m_domain = domainOfValidity; return true; }

        public IOgcEllipsoid Ellipsoid { get { return m_ellipsoid; } set { m_ellipsoid = value; } }
        public virtual IOgcEllipsoid GetEllipsoid() { return m_ellipsoid; }
        /// <summary>
        /// Stored even when null; the return reports whether an ellipsoid was given.
        /// </summary>
        public virtual bool SetEllipsoid(IOgcEllipsoid ellipsoid) { m_ellipsoid = ellipsoid; return ellipsoid != null; }

        public bool ValidDatum { get { return m_valid; } set { m_valid = value; } }
        public virtual bool GetValidDatum() { return m_valid; }
        public virtual bool SetValidDatum(bool validDatum) { m_valid = validDatum; return true; }

        public IOgcHorizontalDatum.OgcHorizontalDatumID AuthorityIndependentID { get { return m_id; } set { m_id = value; } }
        public virtual IOgcHorizontalDatum.OgcHorizontalDatumID GetAuthorityIndependentID() { return m_id; }
        public virtual bool SetAuthorityIndependentID(IOgcHorizontalDatum.OgcHorizontalDatumID datumID) { m_id = datumID; return true; }

        public virtual bool CompleteWith(IOgcHorizontalDatum other, bool copyOptionals, bool deepComplete, ArrayList errors)
        {
            if (other == null)
                return false;
            // A missing ellipsoid is shared from the other datum by reference. An existing one is
            // refined in place only under deepComplete, which also changes it for every other
            // datum holding the same object.
            if (m_ellipsoid == null)
                m_ellipsoid = other.GetEllipsoid();
            else if (deepComplete && other.GetEllipsoid() != null)
                m_ellipsoid.CompleteWith(other.GetEllipsoid(), copyOptionals, deepComplete, errors);
            // Only the ellipsoid and the name are completed; origin description, epoch, scope,
            // domain, validity flag and authority-independent ID stay as they are.
            if (string.IsNullOrEmpty(GetName()))
                SetName(other.GetName());
            return true;
        }

        public bool CompleteWith(IOgcHorizontalDatum other, bool copyOptionals, bool deepComplete) { return CompleteWith(other, copyOptionals, deepComplete, null); }
        public bool CompleteWith(IOgcHorizontalDatum other, bool copyOptionals) { return CompleteWith(other, copyOptionals, false, null); }
        public bool CompleteWith(IOgcHorizontalDatum other) { return CompleteWith(other, false, false, null); }

        /// <summary>Datums are equivalent on equivalent ellipsoids.</summary>
        public virtual bool IsEquivalentTo(IOgcHorizontalDatum other, ArrayList errors)
        {
            // Name, epoch and ID play no part here; a datum without an ellipsoid is equivalent to
            // nothing.
            return other != null && m_ellipsoid != null && m_ellipsoid.IsEquivalentTo(other.GetEllipsoid(), errors);
        }

        public bool IsEquivalentTo(IOgcHorizontalDatum other) { return IsEquivalentTo(other, null); }
    }
}
