/*
 * Describes the cylindrical equal-area projection method as an object. Every constructor routes
 * through the static Construct, which sets the authority-independent ID, marks the method
 * reversible and registers four parameter types. In order, these are the standard parallel, the
 * natural-origin latitude and longitude, and the scale factor at natural origin. The types are
 * fetched through the inherited GetOrCreateCartographicPrjParamType with the given provider and
 * factory. When defaultParameters is true, one default is added per type.
 * CalculateGeographicDomain returns null without using its argument.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems
	{
	//-------------------
	//  SRSEqualAreaCylindricalMethod
	//-------------------
	public class SRSEqualAreaCylindricalMethod :
                        SRSCartographicProjectionMethod
		{
		
		/// <summary>
		/// Passes null for the provider and the factory. The flag decides whether the four defaults
		/// are added.
		/// </summary>
		public SRSEqualAreaCylindricalMethod(bool defaultParameters) 
				{
				SRSEqualAreaCylindricalMethod.Construct(this, null, null, defaultParameters);
				}
		public SRSEqualAreaCylindricalMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory,
                            bool defaultParameters) 
				{
				// Forwards the provider, the factory and the caller's choice about defaults.
				SRSEqualAreaCylindricalMethod.Construct(this, paramTypeProvider, objectFactory, defaultParameters);
				}

		//---------------
		public SRSEqualAreaCylindricalMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                    Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory) 
				{
				// With no bool, false is passed, so the method gets its four parameter types but
				// an empty set of defaults.
				SRSEqualAreaCylindricalMethod.Construct(this, paramTypeProvider, objectFactory, false);
				}
		//---------------
		public SRSEqualAreaCylindricalMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) 
				{
				// The factory is passed as null; only the provider is supplied.
				SRSEqualAreaCylindricalMethod.Construct(this, paramTypeProvider, null, false);
				}
		//---------------
		public SRSEqualAreaCylindricalMethod() 
				{
				SRSEqualAreaCylindricalMethod.Construct(this, null, null, false);
				}


        //----------
        public static void Construct(Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod method,
                    ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                        Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            {
			// Construct works on any IOgcCartographicProjectionMethod, so another object can be
			// configured with the same ID, flag and parameters.
			method.SetAuthorityIndependentID(
		                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.EqualAreaCylindrical);
            method.SetReversible(true);
            //---
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType euro1, euro2, euro3;

            //----
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType trueso =
                    GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, 
                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel);
			// Registration order is standard parallel, origin latitude, origin longitude, then
			// scale factor. The default block depends on this same order and on these same type
			// objects.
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
                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin);
			// The fourth type here is the scale factor at natural origin. It is the parameter
			// whose default, further down, is not zero.
			method.AddParameterType(euro1);
            //----
            if (defaultParameters == true)
                {
                Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameter trueB, trueC, trueA;

                // Defaults follow the registration order, each built from the type object above.
                // The result is four values: 0.0 for the first three and 1.0 for the scale factor type.
                Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameter falses = CreateCartographicPrjParam(objectFactory, trueso, 
                                                                            0.0);
                // The first default is built from trueso, the standard-parallel type registered
                // first above.
                method.AddDefaultParameter(falses);
                //---
                trueC = CreateCartographicPrjParam(objectFactory, euro3, 0.0);
                method.AddDefaultParameter(trueC);
                //---
                trueB = CreateCartographicPrjParam(objectFactory, euro2, 0.0);
                method.AddDefaultParameter(trueB);
                //---
                trueA = CreateCartographicPrjParam(objectFactory, euro1, 1.0);
                // Adding the scale-factor default last keeps the default list in step with the
                // type list.
                method.AddDefaultParameter(trueA);
                }
            }
        //--------
		public static Bentley.Ogc.SpatialReferenceSystems.IOgcGeographicDomain 
            CalculateGeographicDomain(Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjection projection)
			{
			// Returns null for every projection; the parameter is never read.
			return null;
			}
		}
	}
