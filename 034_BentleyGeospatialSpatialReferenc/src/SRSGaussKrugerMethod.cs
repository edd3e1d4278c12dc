using Bentley.Ogc.SpatialReferenceSystems;
using System;

namespace Bentley.Geospatial.SpatialReferenceSystems;


public partial class SRSGaussKrugerMethod : SRSCartographicProjectionMethod {
    /// <summary>Constructor</summary>
    /// <param name="defaultParameters">Indicates if the method must be created with the default parameters.</param>
    /// <exception cref="">
    /// The constructor throws a <a href="@OgcBaseSrs.chm::/OgcSrs.chm/CPlusPlus/classIOgcExceptionBase.html"> IOgcException </a> if a problem occurs.
    /// </exception>
    public SRSGaussKrugerMethod(bool defaultParameters) {
        // Tracks whether Construct finished, so the finally block can tell success from an
        // exception without catching and rethrowing it.
        bool bCompleted = false;
        // Any exception from Construct still propagates to the caller; the finally block only adds
        // cleanup.
        try {
            /* inherited construction */
            SRSGaussKrugerMethod.Construct(this, null, null, defaultParameters);
            bCompleted = true;
        } finally {
            // Releases the partly built object when Construct threw, so a half-initialised method
            // is not left holding resources.
            if (!bCompleted) {
                /* problem in construction */
                __ComDispose();
            }
        }
    }
    /// <summary>Constructor</summary>
    /// <param name="paramTypeProvider">Known CartographicParameters providers.</param>
    /// <param name="objectFactory">Object factory for CartographicParameters.</param>
    /// <param name="defaultParameters">Indicates if the method must be created with the default parameters.</param>
    /// <exception cref="">
    /// The constructor throws a <a href="@OgcBaseSrs.chm::/OgcSrs.chm/CPlusPlus/classIOgcException.html"> IOgcException </a> or a
    /// <a href="@OgcBaseSrs.chm::/OgcSrs.chm/CPlusPlus/classIOgcInvalidArgumentException.html"> IOgcInvalidArgumentException </a> if a problem occurs.
    /// </exception>
    public SRSGaussKrugerMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters) {
        // Same guard as the other constructors: dispose when construction does not complete.
        bool bCompleted = false;
        try {
            /* inherited construction */
            SRSGaussKrugerMethod.Construct(this, paramTypeProvider, objectFactory, defaultParameters);
            bCompleted = true;
        } finally {
            if (!bCompleted) {
                /* problem in construction */
                __ComDispose();
            }
        }
    }
    /// <summary>Constructor</summary>
    /// <param name="paramTypeProvider">Known CartographicParameters providers.</param>
    /// <param name="objectFactory">Object factory for CartographicParameters.</param>
    /// <exception cref="">
    /// The constructor throws a <a href="@OgcBaseSrs.chm::/OgcSrs.chm/CPlusPlus/classIOgcException.html"> IOgcException </a> or a
    /// <a href="@OgcBaseSrs.chm::/OgcSrs.chm/CPlusPlus/classIOgcInvalidArgumentException.html"> IOgcInvalidArgumentException </a> if a problem occurs.
    /// </exception>
    public SRSGaussKrugerMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory) {
        bool bCompleted = false;
        try {
            /* inherited construction */
            SRSGaussKrugerMethod.Construct(this, paramTypeProvider, objectFactory, false);
            bCompleted = true;
        } finally {
            if (!bCompleted) {
                /* problem in construction */
                __ComDispose();
            }
        }
    }
    /// <summary>Constructor</summary>
    /// <param name="paramTypeProvider">Provides the predefined projection method parameter types.</param>
    /// <exception cref="">
    /// The constructor throws a <a href="@OgcBaseSrs.chm::/OgcSrs.chm/CPlusPlus/classIOgcInvalidArgumentException.html"> IOgcInvalidArgumentException </a> if a problem occurs.
    /// </exception>
    public SRSGaussKrugerMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) {
        bool bCompleted = false;
        try {
            /* inherited construction */
            SRSGaussKrugerMethod.Construct(this, paramTypeProvider, null, false);
            bCompleted = true;
        } finally {
            if (!bCompleted) {
                /* problem in construction */
                __ComDispose();
            }
        }
    }
    /// <summary>Constructor</summary>
    /// <exception cref="">
    /// The constructor throws a <a href="@OgcBaseSrs.chm::/OgcSrs.chm/CPlusPlus/classIOgcExceptionBase.html"> IOgcException </a> if a problem occurs.
    /// </exception>
    public SRSGaussKrugerMethod() {
        bool bCompleted = false;
        try {
            /* inherited construction */
            SRSGaussKrugerMethod.Construct(this, null, null, false);
            bCompleted = true;
        } finally {
            if (!bCompleted) {
                /* problem in construction */
                __ComDispose();
            }
        }
    }

    /// <summary>
    /// Static so that both the constructors and SRSPredefinedProjectionMethods.Construct can fill
    /// any method object. Sets the Gauss-Kruger ID, marks the transformation as reversible, and
    /// registers false easting, false northing, central meridian and latitude of origin. When
    /// defaultParameters is true it also adds default values for those four and for the scale
    /// factor.
    /// </summary>
    public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters) {
        // This ID is what CompareProjections tests to route Gauss-Kruger against Transverse
        // Mercator comparisons.
        method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.GaussKruger);
        ((IOgcTransformationMethod)method).SetReversible(true);

        IOgcCartographicProjectionParameterType falseEastingType, falseNorthingType, centralMeridianType, latitudeOfOriginType, scaleFactorType;
        IOgcCartographicProjectionParameter parameter;

        // false_easting
        falseEastingType = SRSPredefinedParameterTypes.GetFalseEasting(paramTypeProvider, objectFactory);
        // Parameter types are registered in a fixed order: easting, northing, central meridian,
        // latitude of origin.
        method.AddParameterType(falseEastingType);
        // false_northing
        falseNorthingType = SRSPredefinedParameterTypes.GetFalseNorthing(paramTypeProvider, objectFactory);
        method.AddParameterType(falseNorthingType);
        // central_meridian
        centralMeridianType = SRSPredefinedParameterTypes.GetCentralMeridian(paramTypeProvider, objectFactory);
        method.AddParameterType(centralMeridianType);
        // latitude_of_origin
        latitudeOfOriginType = SRSPredefinedParameterTypes.GetLatitudeOfOrigin(paramTypeProvider, objectFactory);
        method.AddParameterType(latitudeOfOriginType);
        // scale_factor
        scaleFactorType = SRSPredefinedParameterTypes.GetScaleFactor(paramTypeProvider, objectFactory);
        // Defaults are added only on request, so a method built without them carries parameter
        // types but no values.
        if (defaultParameters) {
            // false_easting  default 0
            parameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseEastingType, 0.0);
            method.AddDefaultParameter(parameter);
            // false_northing   default 0
            parameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, falseNorthingType, 0.0);
            method.AddDefaultParameter(parameter);
            // central_meridian  default 0
            parameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, centralMeridianType, 0.0);
            method.AddDefaultParameter(parameter);
            // latitude_of_origin  default 0.0
            parameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, latitudeOfOriginType, 0.0);
            method.AddDefaultParameter(parameter);
            // scale_factor   default 1.0
            parameter = SRSCartographicProjectionParameter.CreateParameter(objectFactory, scaleFactorType, 1.0);
            method.AddDefaultParameter(parameter);
        }
    }
    /// <summary>
    /// Always returns null for this method, whatever projection is passed.
    /// </summary>
    public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection) {
        return null;
    }
}
