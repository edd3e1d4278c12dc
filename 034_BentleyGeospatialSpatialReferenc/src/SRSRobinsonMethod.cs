/*
 * Describes the Robinson projection method as an object. Each constructor delegates to the static
 * Construct, which sets the authority-independent ID, marks the method reversible and registers
 * three parameter types: standard parallel, then natural-origin latitude and longitude. The types
 * are obtained through the inherited GetOrCreateCartographicPrjParamType using the given provider
 * and factory. When defaultParameters is true, a 0.0 default is added for each type in
 * registration order. CalculateGeographicDomain returns null regardless of input.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems
	{
	//-------------------
	//  SRSRobinsonMethod
	//-------------------
	public class SRSRobinsonMethod :
                        SRSCartographicProjectionMethod
		{
		
		/// <summary>
		/// Passes null for both the provider and the factory. The flag decides whether defaults are
		/// added.
		/// </summary>
		public SRSRobinsonMethod(bool defaultParameters) 
				{
				SRSRobinsonMethod.Construct(this, null, null, defaultParameters);
				}
		public SRSRobinsonMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory,
                            bool defaultParameters) 
				{
				// Forwards the provider, the factory and the flag unchanged.
				SRSRobinsonMethod.Construct(this, paramTypeProvider, objectFactory, defaultParameters);
				}

		//---------------
		public SRSRobinsonMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                    Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory) 
				{
				// With no bool, false is passed: the types are registered and the default list
				// stays empty.
				SRSRobinsonMethod.Construct(this, paramTypeProvider, objectFactory, false);
				}
		//---------------
		public SRSRobinsonMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) 
				{
				// Only the provider is given; the factory is null and no defaults are requested.
				SRSRobinsonMethod.Construct(this, paramTypeProvider, null, false);
				}
		//---------------
		public SRSRobinsonMethod() 
				{
				SRSRobinsonMethod.Construct(this, null, null, false);
				}


        //----------
        public static void Construct(Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod method,
                    ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                        Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            {
			// Construct operates on the interface, so any IOgcCartographicProjectionMethod can be
			// given this Robinson setup.
			method.SetAuthorityIndependentID(
		                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Robinson);
            method.SetReversible(true);
            //---
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType euro1, euro2;

            //----
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType trueso =
                    GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, 
                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel);
			// This order (standard parallel, origin latitude, origin longitude) is also the order
			// the defaults use, built from these same type objects.
			method.AddParameterType(trueso);
            //---
            euro2 = GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, 
                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
			method.AddParameterType(euro2);
            //---
            euro1 = GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, 
                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
			method.AddParameterType(euro1);
            //----
            if (defaultParameters == true)
                {
                Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameter trueA, trueB;

                // Each default wraps one registered type. With defaultParameters true the method
                // ends with three types and three defaults of 0.0.
                Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameter falses = CreateCartographicPrjParam(objectFactory, trueso, 
                                                                            0.0);
                method.AddDefaultParameter(falses);
                //---
                trueB = CreateCartographicPrjParam(objectFactory, euro2, 0.0);
                method.AddDefaultParameter(trueB);
                //---
                trueA = CreateCartographicPrjParam(objectFactory, euro1, 0.0);
                // Last default, built from euro1, the natural-origin longitude.
                method.AddDefaultParameter(trueA);
                }
            }
        //--------
		public static Bentley.Ogc.SpatialReferenceSystems.IOgcGeographicDomain 
            CalculateGeographicDomain(Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjection projection)
			{
			// Returns null for every projection; the argument is ignored.
			return null;
			}
		}
	}
