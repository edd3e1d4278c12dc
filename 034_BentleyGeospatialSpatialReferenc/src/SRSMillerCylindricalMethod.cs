/*
 * Describes the Miller cylindrical projection method as an object. Each constructor passes the new
 * instance to the static Construct. Construct sets the authority-independent ID, marks the method
 * reversible and registers three parameter types: standard parallel, then the natural-origin
 * latitude and longitude. These types come from the inherited GetOrCreateCartographicPrjParamType,
 * fed with the given provider and factory. When defaultParameters is true, Construct adds a 0.0
 * default for each type in the same order. CalculateGeographicDomain returns null.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems
	{
	//-------------------
	//  SRSMillerCylindricalMethod
	//-------------------
	public class SRSMillerCylindricalMethod :
                        SRSCartographicProjectionMethod
		{
		
		/// <summary>
		/// Both the provider and the factory go in as null, and the caller chooses whether defaults
		/// are added.
		/// </summary>
		public SRSMillerCylindricalMethod(bool defaultParameters) 
				{
				SRSMillerCylindricalMethod.Construct(this, null, null, defaultParameters);
				}
		public SRSMillerCylindricalMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory,
                            bool defaultParameters) 
				{
				// Passes every argument straight through to Construct.
				SRSMillerCylindricalMethod.Construct(this, paramTypeProvider, objectFactory, defaultParameters);
				}

		//---------------
		public SRSMillerCylindricalMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                    Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory) 
				{
				// False is passed, so no default parameters are created; only the types are
				// registered.
				SRSMillerCylindricalMethod.Construct(this, paramTypeProvider, objectFactory, false);
				}
		//---------------
		public SRSMillerCylindricalMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) 
				{
				// Uses only the provider; the factory is null and no defaults are requested.
				SRSMillerCylindricalMethod.Construct(this, paramTypeProvider, null, false);
				}
		//---------------
		public SRSMillerCylindricalMethod() 
				{
				SRSMillerCylindricalMethod.Construct(this, null, null, false);
				}


        //----------
        public static void Construct(Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod method,
                    ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                        Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            {
			// Construct accepts any IOgcCartographicProjectionMethod, so it can apply the Miller
			// setup to other objects too.
			method.SetAuthorityIndependentID(
		                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.MillerCylindrical);
            method.SetReversible(true);
            //---
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType euro1, euro2;

            //----
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType trueso =
                    GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, 
                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel);
			// The type list is built in this order, and the defaults below reuse these same three
			// objects in the same order.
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

                // Defaults are made only on request. Each wraps one type object, so with
                // defaultParameters true the method holds three types and three 0.0 defaults.
                Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameter falses = CreateCartographicPrjParam(objectFactory, trueso, 
                                                                            0.0);
                method.AddDefaultParameter(falses);
                //---
                trueB = CreateCartographicPrjParam(objectFactory, euro2, 0.0);
                method.AddDefaultParameter(trueB);
                //---
                trueA = CreateCartographicPrjParam(objectFactory, euro1, 0.0);
                // The closing default comes from euro1, the longitude of natural origin.
                method.AddDefaultParameter(trueA);
                }
            }
        //--------
		public static Bentley.Ogc.SpatialReferenceSystems.IOgcGeographicDomain 
            CalculateGeographicDomain(Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjection projection)
			{
			// Returns null whatever projection is passed; the argument is not used.
			return null;
			}
		}
	}
