/*
 * Describes the Eckert IV projection method as an object. Each constructor hands the instance to
 * the static Construct, which sets the authority-independent ID, marks the method reversible and
 * registers three parameter types: standard parallel, then the latitude and longitude of the
 * natural origin. The type objects are obtained through the inherited
 * GetOrCreateCartographicPrjParamType from the provider and factory given. When defaultParameters
 * is true, Construct adds three matching defaults, each 0.0. CalculateGeographicDomain returns
 * null whatever projection it gets.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems
	{
	//-------------------
	//  SRSEckert4Method
	//-------------------
	public class SRSEckert4Method :
                        SRSCartographicProjectionMethod
		{
		
		/// <summary>
		/// Supplies null for both the provider and the factory. The flag alone chooses whether
		/// defaults are added.
		/// </summary>
		public SRSEckert4Method(bool defaultParameters) 
				{
				SRSEckert4Method.Construct(this, null, null, defaultParameters);
				}
		public SRSEckert4Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory,
                            bool defaultParameters) 
				{
				// Both the provider and the factory are forwarded, along with the caller's choice
				// about defaults.
				SRSEckert4Method.Construct(this, paramTypeProvider, objectFactory, defaultParameters);
				}

		//---------------
		public SRSEckert4Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                    Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory) 
				{
				// Without the bool, false is passed, so only the parameter types are registered.
				SRSEckert4Method.Construct(this, paramTypeProvider, objectFactory, false);
				}
		//---------------
		public SRSEckert4Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) 
				{
				// The factory is passed as null here; defaults are not requested.
				SRSEckert4Method.Construct(this, paramTypeProvider, null, false);
				}
		//---------------
		public SRSEckert4Method() 
				{
				SRSEckert4Method.Construct(this, null, null, false);
				}


        //----------
        public static void Construct(Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod method,
                    ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                        Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            {
			// Construct is static and works through the interface, so any
			// IOgcCartographicProjectionMethod can be set up as Eckert IV this way.
			method.SetAuthorityIndependentID(
		                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Eckert_4);
            method.SetReversible(true);
            //---
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType euro1, euro2;

            //----
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType trueso =
                    GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, 
                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel);
			// This registration order (standard parallel, origin latitude, origin longitude) is
			// repeated by the default block, which uses the same type objects.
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

                // Each default wraps the type object registered above. With defaultParameters true
                // the result is three types and three defaults, all 0.0.
                Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameter falses = CreateCartographicPrjParam(objectFactory, trueso, 
                                                                            0.0);
                method.AddDefaultParameter(falses);
                //---
                trueB = CreateCartographicPrjParam(objectFactory, euro2, 0.0);
                method.AddDefaultParameter(trueB);
                //---
                trueA = CreateCartographicPrjParam(objectFactory, euro1, 0.0);
                // Final default, built from euro1, the longitude of natural origin.
                method.AddDefaultParameter(trueA);
                }
            }
        //--------
		public static Bentley.Ogc.SpatialReferenceSystems.IOgcGeographicDomain 
            CalculateGeographicDomain(Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjection projection)
			{
			// Does not read the projection and returns null, so callers receive no geographic
			// domain.
			return null;
			}
		}
	}
