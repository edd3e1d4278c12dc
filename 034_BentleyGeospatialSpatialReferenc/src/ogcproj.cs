/*
 * Sets up seven cartographic projection methods, each as a class whose constructors all hand off
 * to its own static Construct. Construct gives the method an authority-independent ID, marks it
 * reversible and registers three parameter types in a fixed order: false easting, false northing,
 * then one type specific to the method. When asked, it also adds zero-valued default parameters.
 * Parameter types come from SRSCartographicProjectionParameter.GetParameterType using the given
 * provider and factory. Defaults come from CreateParameter with the same factory and the same type
 * objects just registered. The constructor overloads differ only in which of provider, factory and
 * defaults flag they pass on, and CalculateGeographicDomain returns null in every class.
 */
using System.Resources;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    #region SRSPlateCarreeMethod

    /// <summary>
    /// Plate Carrée method that configures itself when constructed; its third, method-specific
    /// parameter type is the latitude of the first standard parallel.
    /// </summary>
    public class SRSPlateCarreeMethod : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// Besides the three-argument overload, this is the only constructor that can turn the zero
        /// defaults on.
        /// </summary>
        public SRSPlateCarreeMethod(bool defaultParameters)
            : base()
        {
            // Passing null for both the provider and the factory leaves it to
            // SRSCartographicProjectionParameter.GetParameterType and
            // SRSCartographicProjectionParameter.CreateParameter to choose how types and
            // parameters are made.
            Construct(this, null, null, defaultParameters);
        }

        /// <summary>
        /// The one overload that forwards every argument; each other overload is shorthand for it
        /// with a null provider, a null factory or defaults off.
        /// </summary>
        public SRSPlateCarreeMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        /// <summary>
        /// Defaults are off here, so after construction the method holds its three parameter types
        /// but no default parameters.
        /// </summary>
        public SRSPlateCarreeMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        /// <summary>
        /// The factory goes in as null and defaults stay off, so only the parameter types are
        /// built, through GetParameterType with this provider alone.
        /// </summary>
        public SRSPlateCarreeMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
            : base()
        {
            Construct(this, paramTypeProvider, null, false);
        }


		/// <summary>
		/// Same result as passing false to the bool-only overload: no provider, no factory and no
		/// defaults.
		/// </summary>
		public SRSPlateCarreeMethod()
            : base()
        {
            Construct(this, null, null, false);
        }

        /// <summary>
        /// Static and typed on the interface, so it can configure any
        /// IOgcCartographicProjectionMethod passed to it; every constructor here calls it with this
        /// after base() has run. Steps run in order: ID, reversibility, three parameter types, then
        /// the optional defaults, each built on a type registered just before.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.PlateCarree);

            // All seven methods in these classes are marked reversible.
            method.SetReversible(true);

            // Declared without a value; it receives the third, method-specific type below and is
            // reused when that type's default is created.
            IOgcCartographicProjectionParameterType paramType;
            // False easting and false northing are kept in their own locals so the defaults below
            // are built on the same type objects that were registered, not on new lookups.
            IOgcCartographicProjectionParameterType paramFalseEasting = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType(paramFalseEasting);
            IOgcCartographicProjectionParameterType paramFalseNorthing = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType(paramFalseNorthing);

            // With the two above, the method ends with three parameter types in the order false
            // easting, false northing, latitude of first standard parallel.
            paramType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel);
            method.AddParameterType(paramType);
            
            // Defaults are added only on request; with false the method has no default parameters
            // at all.
            if (defaultParameters)
            {
                // Each default is 0.0 and goes in the same order as the types, so with defaults on
                // the method holds false easting 0.0, false northing 0.0 and latitude of first
                // standard parallel 0.0.
                IOgcCartographicProjectionParameter param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseEasting, 0.0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseNorthing, 0.0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramType, 0.0);
                method.AddDefaultParameter(param);
            }
        }

        /// <summary>
        /// The projection argument is not read and the result is null for any input, so a caller
        /// has to handle a null domain.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }
      
    }

    #endregion

    #region SRSFullerMethod

    /// <summary>
    /// Fuller method whose third parameter type is Diameter; unlike the other classes here, it gets
    /// a default for that parameter whether or not defaults are requested.
    /// </summary>
    public class SRSFullerMethod : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// Even with false, the method ends with one default parameter, the zero Diameter added at
        /// the end of Construct.
        /// </summary>
        public SRSFullerMethod(bool defaultParameters)
            : base()
        {
            Construct(this, null, null, defaultParameters);
        }

        public SRSFullerMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        /// <summary>
        /// The flag is false, yet Construct still adds the Diameter default, so the method holds
        /// exactly one default parameter.
        /// </summary>
        public SRSFullerMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        public SRSFullerMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
            : base()
        {
            Construct(this, paramTypeProvider, null, false);
        }

        public SRSFullerMethod()
            : base()
        {
            Construct(this, null, null, false);
        }


        /// <summary>
        /// Follows the same steps as the other Construct methods, except that the Diameter default
        /// sits outside the flag check. With defaultParameters true the defaults are false easting
        /// 0.0, false northing 0.0, Diameter 0.0; with false, only Diameter 0.0.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Fuller);

            method.SetReversible(true);

            IOgcCartographicProjectionParameterType paramType;
            IOgcCartographicProjectionParameterType paramFalseEasting = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType(paramFalseEasting);
            IOgcCartographicProjectionParameterType paramFalseNorthing = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType(paramFalseNorthing);

            // paramType keeps the Diameter type so the unconditional default below can be built on
            // it.
            paramType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Diameter);
            method.AddParameterType(paramType);


            // Only the false easting and false northing defaults depend on the flag.
            if (defaultParameters)
            {
                IOgcCartographicProjectionParameter param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseEasting, 0.0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseNorthing, 0.0);
                method.AddDefaultParameter(param);
            }

            // Reached on every call; objectFactory is null when the bool-only, provider-only or
            // parameterless constructors are used, and CreateParameter then decides how the
            // parameter is made.
            IOgcCartographicProjectionParameter p = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramType, 0.0);
            method.AddDefaultParameter(p);
            
        }

        /// <summary>
        /// As in the other classes, the projection is ignored and null is returned.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }

    }

    #endregion

    #region SRSEckert1Method

    public class SRSEckert1Method : SRSCartographicProjectionMethod
    {
        /// <summary>
        /// Passing true gives the method three zero defaults; the parameterless overload gives
        /// none.
        /// </summary>
        public SRSEckert1Method(bool defaultParameters)
            : base()
        {
            Construct(this, null, null, defaultParameters);
        }

        public SRSEckert1Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSEckert1Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        public SRSEckert1Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
            : base()
        {
            Construct(this, paramTypeProvider, null, false);
        }

        public SRSEckert1Method()
            : base()
        {
            Construct(this, null, null, false);
        }


        /// <summary>
        /// Registers false easting, false northing and longitude of natural origin, in that order,
        /// and with the flag set adds a 0.0 default for each, in the same order.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Eckert_1);


            method.SetReversible(true);

            IOgcCartographicProjectionParameterType paramType;
            IOgcCartographicProjectionParameterType paramFalseEasting = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType(paramFalseEasting);
            IOgcCartographicProjectionParameterType paramFalseNorthing = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType(paramFalseNorthing);

            // The third type is the longitude of natural origin, so its 0.0 default puts the
            // natural origin at longitude zero.
            paramType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            method.AddParameterType(paramType);
            

            
            // Without the flag, none of the three defaults is added; the types are registered
            // either way.
            if (defaultParameters)
            {
                IOgcCartographicProjectionParameter param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseEasting, 0.0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseNorthing, 0.0);
                method.AddDefaultParameter(param);
                
                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramType, 0.0);
                method.AddDefaultParameter(param);
    
            }
        }

        /// <summary>
        /// Returns null for any projection without reading it.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }

    }

    #endregion

    #region SRSEckert2Method

    public class SRSEckert2Method : SRSCartographicProjectionMethod
    {
        public SRSEckert2Method(bool defaultParameters)
            : base()
        {
            Construct(this, null, null, defaultParameters);
        }

        public SRSEckert2Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSEckert2Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        public SRSEckert2Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
            : base()
        {
            Construct(this, paramTypeProvider, null, false);
        }

        public SRSEckert2Method()
            : base()
        {
            Construct(this, null, null, false);
        }


        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Eckert_2);


            method.SetReversible(true);

            IOgcCartographicProjectionParameterType paramType;
            IOgcCartographicProjectionParameterType paramFalseEasting = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType(paramFalseEasting);
            IOgcCartographicProjectionParameterType paramFalseNorthing = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType(paramFalseNorthing);

            paramType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            method.AddParameterType(paramType);
            
            // For example, new SRSEckert2Method(true) ends with three types and three defaults of
            // 0.0, while new SRSEckert2Method() ends with the same three types and no defaults.
            if (defaultParameters)
            {
                IOgcCartographicProjectionParameter param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseEasting, 0.0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseNorthing, 0.0);
                method.AddDefaultParameter(param);
                
                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramType, 0.0);
                method.AddDefaultParameter(param);
    
            }
        }

        /// <summary>
        /// Returns null for any projection without reading it.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }

    }

    #endregion

     #region SRSEckert3Method

    public class SRSEckert3Method : SRSCartographicProjectionMethod
    {
        public SRSEckert3Method(bool defaultParameters)
            : base()
        {
            Construct(this, null, null, defaultParameters);
        }

        public SRSEckert3Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSEckert3Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        public SRSEckert3Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
            : base()
        {
            Construct(this, paramTypeProvider, null, false);
        }

        public SRSEckert3Method()
            : base()
        {
            Construct(this, null, null, false);
        }


        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Eckert_3);


            method.SetReversible(true);

            IOgcCartographicProjectionParameterType paramType;
            IOgcCartographicProjectionParameterType paramFalseEasting = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType(paramFalseEasting);
            IOgcCartographicProjectionParameterType paramFalseNorthing = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType(paramFalseNorthing);

            paramType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            method.AddParameterType(paramType);
            
            // With the flag set, the defaults are false easting, false northing and longitude of
            // natural origin, each 0.0.
            if (defaultParameters)
            {
                IOgcCartographicProjectionParameter param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseEasting, 0.0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseNorthing, 0.0);
                method.AddDefaultParameter(param);
                
                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramType, 0.0);
                method.AddDefaultParameter(param);
    
            }
        }

        /// <summary>
        /// Returns null for any projection without reading it.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }

    }

    #endregion

    #region SRSEckert5Method

    public class SRSEckert5Method : SRSCartographicProjectionMethod
    {
        public SRSEckert5Method(bool defaultParameters)
            : base()
        {
            Construct(this, null, null, defaultParameters);
        }

        public SRSEckert5Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSEckert5Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        public SRSEckert5Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
            : base()
        {
            // Only the provider is given, so GetParameterType receives a null factory; defaults
            // stay off, so CreateParameter is never reached.
            Construct(this, paramTypeProvider, null, false);
        }

        public SRSEckert5Method()
            : base()
        {
            Construct(this, null, null, false);
        }


        /// <summary>
        /// Uses Eckert_5 as the ID and otherwise does the same steps as the Eckert I Construct.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Eckert_5);


            method.SetReversible(true);

            IOgcCartographicProjectionParameterType paramType;
            IOgcCartographicProjectionParameterType paramFalseEasting = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType(paramFalseEasting);
            IOgcCartographicProjectionParameterType paramFalseNorthing = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType(paramFalseNorthing);

            paramType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            method.AddParameterType(paramType);
            
            // Default values are created only here, each 0.0 and built on the type registered
            // above.
            if (defaultParameters)
            {
                IOgcCartographicProjectionParameter param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseEasting, 0.0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseNorthing, 0.0);
                method.AddDefaultParameter(param);
                
                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramType, 0.0);
                method.AddDefaultParameter(param);
    
            }
        }

        /// <summary>
        /// Returns null for any projection without reading it.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }

    }

    #endregion

    #region SRSFlatPolarQuarticMethod

    public class SRSFlatPolarQuarticMethod : SRSCartographicProjectionMethod
    {
        public SRSFlatPolarQuarticMethod(bool defaultParameters)
            : base()
        {
            Construct(this, null, null, defaultParameters);
        }

        public SRSFlatPolarQuarticMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, defaultParameters);
        }

        public SRSFlatPolarQuarticMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
            : base()
        {
            Construct(this, paramTypeProvider, objectFactory, false);
        }

        public SRSFlatPolarQuarticMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider)
            : base()
        {
            Construct(this, paramTypeProvider, null, false);
        }

        public SRSFlatPolarQuarticMethod()
            : base()
        {
            Construct(this, null, null, false);
        }


        /// <summary>
        /// Uses FlatPolarQuartic as the ID, then registers false easting, false northing and
        /// longitude of natural origin, with optional 0.0 defaults for all three.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.FlatPolarQuartic);

            method.SetReversible(true);

            IOgcCartographicProjectionParameterType paramType;
            IOgcCartographicProjectionParameterType paramFalseEasting = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
            method.AddParameterType(paramFalseEasting);
            IOgcCartographicProjectionParameterType paramFalseNorthing = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
            method.AddParameterType(paramFalseNorthing);

            // Like the Eckert classes, this one takes a longitude rather than the latitude used by
            // the Plate Carrée method or the Diameter used by the Fuller method.
            paramType = SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
            method.AddParameterType(paramType);
            
            // The three defaults are added together or not at all; there is no case with only some
            // of them.
            if (defaultParameters)
            {
                IOgcCartographicProjectionParameter param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseEasting, 0.0);
                method.AddDefaultParameter(param);

                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramFalseNorthing, 0.0);
                method.AddDefaultParameter(param);
                
                param = SRSCartographicProjectionParameter.CreateParameter(objectFactory, paramType, 0.0);
                method.AddDefaultParameter(param);
    
            }
        }

        /// <summary>
        /// Returns null for any projection without reading it.
        /// </summary>
        public static IOgcGeographicDomain CalculateGeographicDomain(IOgcCartographicProjection projection)
        {
            return null;
        }

    }

    #endregion
}
