/*
 * Describes the Cassini-Soldner cartographic projection method as an object. Every constructor
 * passes the new instance to the static Construct, which sets the method's authority-independent
 * ID, marks it reversible and registers four parameter types in a fixed order. The parameter types
 * come from the inherited GetOrCreateCartographicPrjParamType, using the given provider and object
 * factory. When defaultParameters is true, Construct also adds one default parameter per type,
 * each set to 0.0. Construct takes any IOgcCartographicProjectionMethod, so it can set up another
 * object the same way. CalculateGeographicDomain does not read its argument and returns null.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems
	{
	//-------------------
	//  SRSCassiniSoldnerMethod
	//-------------------
	public class SRSCassiniSoldnerMethod :
                        SRSCartographicProjectionMethod
		{
		
		/// <summary>
		/// Passes null for both the provider and the factory, so their handling is left to the
		/// inherited helpers. The flag alone decides whether the 0.0 defaults are added.
		/// </summary>
		public SRSCassiniSoldnerMethod(bool defaultParameters) 
				{
				SRSCassiniSoldnerMethod.Construct(this, null, null, defaultParameters);
				}
		public SRSCassiniSoldnerMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory,
                            bool defaultParameters) 
				{
				// Gives the caller full control: the provider and factory supply the parameter
				// objects, and the flag chooses whether defaults are added.
				SRSCassiniSoldnerMethod.Construct(this, paramTypeProvider, objectFactory, defaultParameters);
				}

		//---------------
		public SRSCassiniSoldnerMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                    Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory) 
				{
				// Constructors without a bool pass false, so they register the parameter types but
				// add no default parameters.
				SRSCassiniSoldnerMethod.Construct(this, paramTypeProvider, objectFactory, false);
				}
		//---------------
		public SRSCassiniSoldnerMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) 
				{
				// Only the provider is given. The factory is passed as null, and no defaults are
				// requested.
				SRSCassiniSoldnerMethod.Construct(this, paramTypeProvider, null, false);
				}
		//---------------
		public SRSCassiniSoldnerMethod() 
				{
				SRSCassiniSoldnerMethod.Construct(this, null, null, false);
				}


        //----------
        public static void Construct(Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod method,
                    ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                        Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            {
			// The identity and the reversible flag are set before any parameter type is
			// registered.
			method.SetAuthorityIndependentID(
		                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.CassiniSoldner);
            method.SetReversible(true);
            //---
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType euro1, euro2, euro3;

            //----
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType trueso =
                    GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, 
                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel);
			// Types are added in this order: standard parallel, natural-origin latitude,
			// natural-origin longitude, then azimuth of the initial line. The default block below
			// follows the same order, so a change to one list must be matched in the other.
			method.AddParameterType(trueso);
            //---
            euro3 = GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, 
                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
			method.AddParameterType(euro3);
            //---
            euro2 = GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, 
                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
			method.AddParameterType(euro2);
            //---
            euro1 = GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, 
                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_of_initial_line);
			method.AddParameterType(euro1);
            //----
            if (defaultParameters == true)
                {
                Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameter trueB, trueC, trueA;

                // Each default is built from the same type object registered above, which pairs
                // them one to one. With defaultParameters true the method ends up with four types
                // and four defaults, all 0.0. For example, the azimuth default is 0.0 rather than
                // being left unset.
                Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameter falses = CreateCartographicPrjParam(objectFactory, trueso, 
                                                                            0.0);
                method.AddDefaultParameter(falses);
                //---
                trueC = CreateCartographicPrjParam(objectFactory, euro3, 0.0);
                method.AddDefaultParameter(trueC);
                //---
                trueB = CreateCartographicPrjParam(objectFactory, euro2, 0.0);
                method.AddDefaultParameter(trueB);
                //---
                trueA = CreateCartographicPrjParam(objectFactory, euro1, 0.0);
                // Last of the four defaults, built from euro1, the azimuth type.
                method.AddDefaultParameter(trueA);
                }
            }
        //--------
		public static Bentley.Ogc.SpatialReferenceSystems.IOgcGeographicDomain 
            CalculateGeographicDomain(Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjection projection)
			{
			// Returns null for every projection and never reads the argument, so callers get no
			// geographic domain from here.
			return null;
			}
		}
	}
