/*
 * Holds a projection method, a list of parameters keyed by parameter type id, and source and
 * target references, and projects points by building a ProjNET transformation each time one is
 * needed. Parameter values are read through GetParameterOrDefault, which falls back to the
 * method's default parameters, and GetNumericValueOf, which rescales between units by their ratios
 * to the master base. CreateTransform maps the method and its parameter types to ProjNET names,
 * turns angles into degrees and builds an ellipsoid from the source geographic system. Convert and
 * ConvertInverse then run that transformation on a point's X and Y. The method should be set
 * before parameters are added, because AddParameter then rejects types the method lacks. The
 * source must be a geographic system with a datum and ellipsoid before any conversion can succeed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using ParamTypeID = Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID;
using MethodID = Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// A cartographic projection: a projection method with its parameters. As a coordinate transformation it
    /// takes longitude and latitude (degrees) on the ellipsoid of its source geographic system to easting and
    /// northing; the projection math is handed on to ProjNET. Its angle parameters are in radians.
    /// </summary>
    public class SRSCartographicProjection : CDescribedObject, IOgcCartographicProjection
    {
        private IOgcCartesianDomain m_domain;
        private string m_scope;
        private IOgcCartographicProjectionMethod m_method;
        /// <summary>
        /// Parameters in insertion order; AddParameter keeps at most one per authority-independent
        /// type id, so a lookup by id finds that one.
        /// </summary>
        private readonly ArrayList m_parameters = new ArrayList();
        /// <summary>
        /// Must be a geographic reference system with a datum and an ellipsoid for CreateTransform
        /// to build anything.
        /// </summary>
        private IOgcSpatialReference m_source;
        /// <summary>
        /// Only stored and returned; the conversion code never reads it.
        /// </summary>
        private IOgcSpatialReference m_target;

        public IOgcCartesianDomain ProjectedDomainOfValidity { get { return m_domain; } set { m_domain = value; } }
        public virtual IOgcCartesianDomain GetProjectedDomainOfValidity() { return m_domain; }
        public virtual bool SetProjectedDomainOfValidity(IOgcCartesianDomain domainOfValidity) { m_domain = domainOfValidity; return true; }

        public string Scope { get { return m_scope; } set { m_scope = value; } }
        public virtual string GetScope() { return m_scope; }
        public virtual bool SetScope(string scope) { m_scope = scope; return true; }

        public IOgcCartographicProjectionMethod ProjectionMethod { get { return GetProjectionMethod(); } set { SetProjectionMethod(value); } }
        public virtual IOgcCartographicProjectionMethod GetProjectionMethod() { return m_method; }
        public virtual bool SetProjectionMethod(IOgcCartographicProjectionMethod method) { m_method = method; return true; }

        public IOgcCartographicProjectionParameter this[uint index]
        {
            // An out-of-range index gives null rather than throwing; the cast holds because
            // AddParameter is the only code that fills the list.
            get { return index < m_parameters.Count ? (IOgcCartographicProjectionParameter)m_parameters[(int)index] : null; }
        }

        /// <summary>
        /// Returns a copy, so callers can enumerate or change it without touching this projection's
        /// own list.
        /// </summary>
        public virtual ArrayList GetParameters() { return new ArrayList(m_parameters); }

        public virtual IOgcCartographicProjectionParameter GetParameterOfType(ParamTypeID authorityIndependentID)
        {
            // Linear scan by id; parameters that have no type are skipped, and since AddParameter
            // keeps ids unique the first match is the only one.
            foreach (IOgcCartographicProjectionParameter parameter in m_parameters)
                if (parameter.GetParameterType() != null && parameter.GetParameterType().GetAuthorityIndependentID() == authorityIndependentID)
                    return parameter;
            return null;
        }

        public virtual IOgcCartographicProjectionParameter GetParameterOfType(IOgcCartographicProjectionParameterType parameterType)
        {
            // Matching is by id only, so a different type object carrying the same id still finds
            // the stored parameter.
            return parameterType == null ? null : GetParameterOfType(parameterType.GetAuthorityIndependentID());
        }

        public virtual bool HasParameterOfType(IOgcCartographicProjectionParameterType parameterType) { return GetParameterOfType(parameterType) != null; }

        public virtual bool HasParameterOfType(ParamTypeID authorityIndependentID) { return GetParameterOfType(authorityIndependentID) != null; }

        /// <summary>A parameter replaces the one of its type; the method, when set, must have the type.</summary>
        public virtual bool AddParameter(IOgcCartographicProjectionParameter parameter)
        {
            // A parameter with no type cannot be keyed by id, so it is refused.
            if (parameter == null || parameter.GetParameterType() == null)
                return false;
            // With no method yet, any typed parameter is accepted; once a method is set, a type
            // missing from its list makes this return false.
            if (m_method != null && !m_method.HasParameterType(parameter.GetParameterType().GetAuthorityIndependentID()))
                return false;
            // The old parameter with the same id is removed and the new one goes to the end of the
            // list, so its index can change.
            IOgcCartographicProjectionParameter old = GetParameterOfType(parameter.GetParameterType());
            if (old != null)
                m_parameters.Remove(old);
            m_parameters.Add(parameter);
            return true;
        }

        public virtual uint CountParameters() { return (uint)m_parameters.Count; }

        /// <summary>The parameter's value, else the method's default; in resultUnit when both units are known.</summary>
        public virtual double GetNumericValueOf(ParamTypeID typeID, IOgcUnit resultUnit)
        {
            IOgcCartographicProjectionParameter parameter = GetParameterOrDefault(typeID);
            // With no own parameter and no default this returns 0.0, which a caller cannot tell
            // from a stored zero.
            if (parameter == null)
                return 0.0;
            double value = parameter.GetValue();
            IOgcUnit unit = parameter.GetUnit();
            // Rescaling happens only when both units are known and the result unit's ratio is
            // non-zero; otherwise the value stays in the parameter's own unit. Example: 9 in a
            // unit of ratio 0.0174533, read into a unit of ratio 1, gives 9 × 0.0174533 / 1 ≈
            // 0.157.
            if (resultUnit != null && unit != null && resultUnit.GetRatioToMasterBase() != 0.0)
                value = value * unit.GetRatioToMasterBase() / resultUnit.GetRatioToMasterBase();
            return value;
        }

        public virtual double GetNumericValueOf(ParamTypeID typeID) { return GetNumericValueOf(typeID, null); }

        /// <summary>The master base unit (radian, metre): comparisons read values in it, whatever unit a parameter carries.</summary>
        internal static readonly IOgcUnit MasterBase = new CUnit();

        public virtual string GetStringValueOf(ParamTypeID typeID)
        {
            IOgcCartographicProjectionParameter parameter = GetParameterOrDefault(typeID);
            // Null when neither an own parameter nor a method default exists for the id.
            return parameter == null ? null : parameter.GetStringValue();
        }

        private IOgcCartographicProjectionParameter GetParameterOrDefault(ParamTypeID typeID)
        {
            IOgcCartographicProjectionParameter parameter = GetParameterOfType(typeID);
            // When the method does not declare the id, GetParameterType gives null;
            // SRSCartographicProjectionMethod then returns null for the default as well.
            if (parameter == null && m_method != null)
                parameter = m_method.GetDefaultParameterOfType(m_method.GetParameterType(typeID));
            return parameter;
        }

        /// <summary>Takes the other projection's method and the parameters that this one lacks.</summary>
        public virtual bool CompleteWith(IOgcCartographicProjection other, bool copyOptionals, bool deepComplete, ArrayList errors)
        {
            if (other == null)
                return false;
            // Without a method, the other projection's method object itself is taken, so both then
            // share it. With a method and deepComplete, the other's method is merged in, and a
            // failed merge, such as differing method ids, returns before any parameter is copied.
            if (m_method == null)
                m_method = other.GetProjectionMethod();
            else if (deepComplete && other.GetProjectionMethod() != null && !m_method.CompleteWith(other.GetProjectionMethod(), copyOptionals, deepComplete, errors))
                return false;
            // Own parameters are never overwritten, and copying goes through AddParameter, so
            // parameters whose types the current method lacks are skipped without an error.
            foreach (IOgcCartographicProjectionParameter parameter in other.GetParameters())
                if (!HasParameterOfType(parameter.GetParameterType()))
                    AddParameter(parameter);
            // The name only fills a gap; the result is true even when some parameters were
            // skipped.
            if (string.IsNullOrEmpty(GetName()))
                SetName(other.GetName());
            return true;
        }

        public bool CompleteWith(IOgcCartographicProjection other, bool copyOptionals, bool deepComplete) { return CompleteWith(other, copyOptionals, deepComplete, null); }
        public bool CompleteWith(IOgcCartographicProjection other, bool copyOptionals) { return CompleteWith(other, copyOptionals, false, null); }
        public bool CompleteWith(IOgcCartographicProjection other) { return CompleteWith(other, false, false, null); }

        public virtual bool IsEquivalentTo(IOgcCartographicProjection other, ArrayList errors)
        {
            return other != null && SRSPredefinedProjectionMethods.CompareProjections(this, other, errors);
        }

        public bool IsEquivalentTo(IOgcCartographicProjection other) { return IsEquivalentTo(other, null); }

        /// <summary>
        /// True when every parameter type of the method has the same value (own or default) in both projections;
        /// each difference is added to errors.
        /// </summary>
        public virtual bool IsCompatibleWith(IOgcCartographicProjection other, ArrayList errors)
        {
            // Without a method there is no list of types to walk, so the result is false.
            if (other == null || m_method == null)
                return false;
            bool compatible = true;
            // Only this method's types are checked, so extra types on the other side are ignored.
            // A type missing on both sides reads 0.0 on both and counts as equal.
            foreach (IOgcCartographicProjectionParameterType type in m_method.GetParameterTypes())
            {
                ParamTypeID id = type.GetAuthorityIndependentID();
                // Both values are read in the master base, so an angle stored in degrees on one
                // side and in radians on the other compares equal when both mean the same angle.
                double mine = GetNumericValueOf(id, MasterBase);
                double theirs = other.GetNumericValueOf(id, MasterBase);
                // Checking goes on after a mismatch, so errors collects every differing parameter,
                // not just the first.
                if (!NumericUtilities.AreEqualWithinTolerance(mine, theirs, 1e-12))
                {
                    compatible = false;
                    if (errors != null)
                        errors.Add("Parameter " + id + " differs: " + mine + " and " + theirs);
                }
            }
            return compatible;
        }

        public IOgcSpatialReference Target { get { return m_target; } set { m_target = value; } }
        public virtual IOgcSpatialReference GetTarget() { return m_target; }
        public virtual bool SetTarget(IOgcSpatialReference target) { m_target = target; return true; }

        public IOgcSpatialReference Source { get { return m_source; } set { m_source = value; } }
        public virtual IOgcSpatialReference GetSource() { return m_source; }
        public virtual bool SetSource(IOgcSpatialReference source) { m_source = source; return true; }

        /// <summary>
        /// A full ProjNET transformation is built just to test that one can be, so this costs as
        /// much as setting up a conversion.
        /// </summary>
        public virtual bool CanConvert() { return CreateTransform() != null; }

        /// <summary>
        /// The inverse also needs the method to be flagged reversible.
        /// </summary>
        public virtual bool CanConvertInverse() { return m_method != null && m_method.IsReversible() && CreateTransform() != null; }

        /// <summary>Longitude (X) and latitude (Y) in degrees become easting and northing.</summary>
        public virtual bool Convert(IOgcCoordinate point)
        {
            // When no transform can be built, the point is left unchanged and false is returned.
            return Apply(point, false);
        }

        public virtual bool ConvertInverse(IOgcCoordinate point)
        {
            return CanConvertInverse() && Apply(point, true);
        }

        public virtual unsafe bool ConvertDirection(double* direction, IOgcCoordinate point)
        {
            return false;
        }

        public virtual bool IsCoordinateTransformationEquivalentTo(IOgcCoordinateTransformation transformation)
        {
            IOgcCartographicProjection projection = transformation as IOgcCartographicProjection;
            // Only another cartographic projection can be equivalent; any other kind of
            // transformation gives false.
            return projection != null && IsEquivalentTo(projection);
        }

        private bool Apply(IOgcCoordinate point, bool inverse)
        {
            // A new transformation is built on every call, and nothing is kept between points.
            ICoordinateTransformation transform = CreateTransform();
            if (transform == null || point == null)
                return false;
            MathTransform math = transform.MathTransform;
            // The inverse maps easting and northing back to longitude and latitude in degrees.
            if (inverse)
                math = math.Inverse();
            double x = point.GetX(), y = point.GetY();
            // Only X and Y pass through the transformation; the point's other values are left as
            // they are.
            math.Transform(ref x, ref y);
            // Results that are not finite leave the point as it was, because X and Y are written
            // only after this check.
            if (double.IsNaN(x) || double.IsNaN(y) || double.IsInfinity(x) || double.IsInfinity(y))
                return false;
            point.SetX(x);
            point.SetY(y);
            return true;
        }

        // ProjNET's names of the projection methods that it computes.
        private static readonly Dictionary<MethodID, string> s_projNetMethods = new Dictionary<MethodID, string>
        {
            { MethodID.TransverseMercator, "transverse_mercator" },
            { MethodID.GaussKruger, "transverse_mercator" },
            { MethodID.UTMZonedSystem, "transverse_mercator" },
            { MethodID.Mercator_1SP, "mercator_1sp" },
            { MethodID.Mercator_2SP, "mercator_2sp" },
            { MethodID.LambertConformalConic_2SP, "lambert_conformal_conic_2sp" },
            { MethodID.AlbersEqualArea, "albers" },
            { MethodID.CassiniSoldner, "cassini_soldner" },
            { MethodID.PolarStereoGraphic, "polar_stereographic" },
            { MethodID.ObliqueStereoGraphic, "oblique_stereographic" },
            { MethodID.ObliqueMercator_Hotine, "hotine_oblique_mercator" },
            { MethodID.PopularVisualizationPseudoMercator, "popular_visualisation_pseudo_mercator" },
        };

        // ProjNET's names of the parameters, by the parameter types that mean them.
        private static readonly Dictionary<ParamTypeID, string> s_projNetParameters = new Dictionary<ParamTypeID, string>
        {
            { ParamTypeID.Latitude_of_natural_origin, "latitude_of_origin" },
            { ParamTypeID.Latitude_of_false_origin, "latitude_of_origin" },
            { ParamTypeID.Latitude_of_projection_centre, "latitude_of_center" },
            { ParamTypeID.Longitude_of_natural_origin, "central_meridian" },
            { ParamTypeID.Longitude_of_false_origin, "central_meridian" },
            { ParamTypeID.Longitude_of_origin, "central_meridian" },
            { ParamTypeID.Longitude_of_projection_centre, "longitude_of_center" },
            { ParamTypeID.Scale_factor_at_natural_origin, "scale_factor" },
            { ParamTypeID.Scale_factor_on_initial_line, "scale_factor" },
            { ParamTypeID.False_easting, "false_easting" },
            { ParamTypeID.Easting_at_false_origin, "false_easting" },
            { ParamTypeID.False_northing, "false_northing" },
            { ParamTypeID.Northing_at_false_origin, "false_northing" },
            { ParamTypeID.Latitude_of_1st_standard_parallel, "standard_parallel_1" },
            { ParamTypeID.Latitude_of_2nd_standard_parallel, "standard_parallel_2" },
            { ParamTypeID.Latitude_of_standard_parallel, "standard_parallel_1" },
            { ParamTypeID.Azimuth_of_initial_line, "azimuth" },
            { ParamTypeID.Angle_from_Rectified_to_Skew_Grid, "rectified_grid_angle" },
        };

        /// <summary>
        /// ProjNET's transformation from the source geographic system (its datum's ellipsoid, in degrees) to
        /// this projection; null when the method is not one that ProjNET computes or the ellipsoid is unknown.
        /// A UTM projection takes its central meridian, scale and false origin from its zone and hemisphere.
        /// </summary>
        private ICoordinateTransformation CreateTransform()
        {
            string className;
            // Only the twelve ids in the table can be converted; GaussKruger and UTMZonedSystem
            // both use ProjNET's transverse_mercator.
            if (m_method == null || !s_projNetMethods.TryGetValue(m_method.GetAuthorityIndependentID(), out className))
                return null;
            IOgcGeographicCoordinateReferenceSystem geographic = m_source as IOgcGeographicCoordinateReferenceSystem;
            // Any missing link among source, datum and ellipsoid gives a null ellipsoid, and so
            // does a non-geographic source.
            IOgcEllipsoid ellipsoid = geographic == null || geographic.GetDatum() == null ? null : geographic.GetDatum().GetEllipsoid();
            if (ellipsoid == null || ellipsoid.GetSemiMajorAxis() <= 0.0)
                return null;

            List<ProjectionParameter> parameters = new List<ProjectionParameter>();
            // For UTM, stored origin parameters are ignored, and all five ProjNET parameters are
            // derived from the zone and hemisphere.
            if (m_method.GetAuthorityIndependentID() == MethodID.UTMZonedSystem)
            {
                double zone = GetNumericValueOf(ParamTypeID.ZoneNumber);
                // Only a negative Hemisphere value means south; zero, or a parameter with no value
                // or default, counts as north.
                bool south = GetNumericValueOf(ParamTypeID.Hemisphere) < 0.0;
                parameters.Add(new ProjectionParameter("latitude_of_origin", 0.0));
                // Zone z has its central meridian at 6z − 183 degrees: zone 1 gives −177, zone 32
                // gives 9, and zone 60 gives 177.
                parameters.Add(new ProjectionParameter("central_meridian", zone * 6.0 - 183.0));
                parameters.Add(new ProjectionParameter("scale_factor", 0.9996));
                parameters.Add(new ProjectionParameter("false_easting", 500000.0));
                // Southern zones get a 10,000,000 m false northing, so northings stay positive
                // south of the equator.
                parameters.Add(new ProjectionParameter("false_northing", south ? 10000000.0 : 0.0));
            }
            else
            {
                foreach (IOgcCartographicProjectionParameterType type in m_method.GetParameterTypes())
                {
                    string name;
                    // Types with no ProjNET name are dropped. When two types share a name, only
                    // the first in the method's order is used, for example
                    // Latitude_of_natural_origin ahead of Latitude_of_false_origin if both are
                    // declared.
                    if (!s_projNetParameters.TryGetValue(type.GetAuthorityIndependentID(), out name) || parameters.Exists(p => p.Name == name))
                        continue;
                    // Read with no result unit, so the value is in the unit of the parameter or
                    // its default, not yet rescaled.
                    double value = GetNumericValueOf(type.GetAuthorityIndependentID());
                    // Angles are kept in radians (the master base of the angle parameter types' limits), or in the unit
                    // a parameter carries (read from WKT: the geographic system's degrees); ProjNET takes degrees.
                    IOgcCartographicProjectionParameter parameter = GetParameterOrDefault(type.GetAuthorityIndependentID());
                    IOgcUnit unit = parameter == null ? null : parameter.GetUnit();
                    if (type.GetUnitType() == IOgcUnit.OgcUnitType.Angular)
                        value = value * (unit == null || unit.GetRatioToMasterBase() == 0.0 ? 1.0 : unit.GetRatioToMasterBase()) * 180.0 / Math.PI;
                    parameters.Add(new ProjectionParameter(name, value));
                }
            }

            CoordinateSystemFactory factory = new CoordinateSystemFactory();
            // An infinite inverse flattening, which marks a sphere, is handed to ProjNET as 0.
            double inverseFlattening = ellipsoid.GetInverseFlattening();
            Ellipsoid projNetEllipsoid = factory.CreateFlattenedSphere(string.IsNullOrEmpty(ellipsoid.GetName()) ? "ellipsoid" : ellipsoid.GetName(), ellipsoid.GetSemiMajorAxis(),
                double.IsInfinity(inverseFlattening) ? 0.0 : inverseFlattening, LinearUnit.Metre);
            // No datum shift parameters are given, so the geographic side carries only the
            // ellipsoid.
            HorizontalDatum datum = factory.CreateHorizontalDatum("datum", DatumType.HD_Geocentric, projNetEllipsoid, null);
            // Longitude comes first, in degrees from Greenwich, matching the X = longitude, Y =
            // latitude order that Apply passes in.
            GeographicCoordinateSystem gcs = factory.CreateGeographicCoordinateSystem("geographic", AngularUnit.Degrees, datum, PrimeMeridian.Greenwich,
                new AxisInfo("Lon", AxisOrientationEnum.East), new AxisInfo("Lat", AxisOrientationEnum.North));
            // The projection takes this object's name when it has one, else ProjNET's class name.
            IProjection projection = factory.CreateProjection(string.IsNullOrEmpty(GetName()) ? className : GetName(), className, parameters);
            ProjectedCoordinateSystem pcs = factory.CreateProjectedCoordinateSystem("projected", gcs, projection, LinearUnit.Metre,
                new AxisInfo("East", AxisOrientationEnum.East), new AxisInfo("North", AxisOrientationEnum.North));
            // Exceptions of these two kinds from ProjNET become null, so CanConvert and Convert
            // report false instead of throwing.
            try
            {
                return new CoordinateTransformationFactory().CreateFromCoordinateSystems(gcs, pcs);
            }
            catch (NotSupportedException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
