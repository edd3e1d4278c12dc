/*
 * Describes the Eckert VI projection method as an object. All constructors call the static
 * Construct with the new instance. Construct assigns the authority-independent ID, flags the
 * method reversible and registers three parameter types in turn: standard parallel, natural-origin
 * latitude, natural-origin longitude. The types come from the inherited
 * GetOrCreateCartographicPrjParamType, which is given the provider and factory. When
 * defaultParameters is true, a default of 0.0 is added for each type in the same order.
 * CalculateGeographicDomain always yields null.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems
	{
	//-------------------
	//  SRSEckert6Method
	//-------------------
	public class SRSEckert6Method :
                        SRSCartographicProjectionMethod
		{
		
		/// <summary>
		/// Provider and factory are both null here. Only the flag is taken from the caller.
		/// </summary>
		public SRSEckert6Method(bool defaultParameters) 
				{
				SRSEckert6Method.Construct(this, null, null, defaultParameters);
				}
		public SRSEckert6Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory,
                            bool defaultParameters) 
				{
				// Forwards all three arguments unchanged to Construct.
				SRSEckert6Method.Construct(this, paramTypeProvider, objectFactory, defaultParameters);
				}

		//---------------
		public SRSEckert6Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                    Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory) 
				{
				// Passing false means the method gets its parameter types but no default
				// parameters.
				SRSEckert6Method.Construct(this, paramTypeProvider, objectFactory, false);
				}
		//---------------
		public SRSEckert6Method(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) 
				{
				// Uses the provider but passes a null factory, and adds no defaults.
				SRSEckert6Method.Construct(this, paramTypeProvider, null, false);
				}
		//---------------
		public SRSEckert6Method() 
				{
				SRSEckert6Method.Construct(this, null, null, false);
				}


        //----------
        public static void Construct(Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod method,
                    ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                        Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            {
			// Because Construct works on the interface rather than on this class, it can configure
			// any IOgcCartographicProjectionMethod as Eckert VI.
			method.SetAuthorityIndependentID(
		                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Eckert_6);
            method.SetReversible(true);
            //---
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType euro1, euro2;

            //----
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType trueso =
                    GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, 
                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel);
			// The standard parallel is registered first; the default block relies on the same
			// order and the same type objects.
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

                // Defaults are created only when requested, one per registered type. With
                // defaultParameters true the method holds three types and three 0.0 defaults.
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
			// Returns null for any projection; the argument is unused.
			return null;
			}
		}
	}
