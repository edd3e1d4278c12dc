/*
 * Describes the Mollweide projection method as an object. All constructors call the static
 * Construct on the new instance. Construct assigns the authority-independent ID, marks the method
 * reversible and registers three parameter types, in order: standard parallel, natural-origin
 * latitude, natural-origin longitude. The types come from the inherited
 * GetOrCreateCartographicPrjParamType with the provider and factory supplied. If defaultParameters
 * is true, each type gets a default of 0.0, added in that same order. CalculateGeographicDomain
 * returns null.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems
	{
	//-------------------
	//  SRSMollweideMethod
	//-------------------
	public class SRSMollweideMethod :
                        SRSCartographicProjectionMethod
		{
		
		/// <summary>
		/// Passes null for the provider and the factory; only the defaults flag comes from the
		/// caller.
		/// </summary>
		public SRSMollweideMethod(bool defaultParameters) 
				{
				SRSMollweideMethod.Construct(this, null, null, defaultParameters);
				}
		public SRSMollweideMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory,
                            bool defaultParameters) 
				{
				// All three arguments are forwarded unchanged.
				SRSMollweideMethod.Construct(this, paramTypeProvider, objectFactory, defaultParameters);
				}

		//---------------
		public SRSMollweideMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                    Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory) 
				{
				// Passing false registers the parameter types without any defaults.
				SRSMollweideMethod.Construct(this, paramTypeProvider, objectFactory, false);
				}
		//---------------
		public SRSMollweideMethod(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider) 
				{
				// The provider is used but the factory is passed as null, and no defaults are
				// requested.
				SRSMollweideMethod.Construct(this, paramTypeProvider, null, false);
				}
		//---------------
		public SRSMollweideMethod() 
				{
				SRSMollweideMethod.Construct(this, null, null, false);
				}


        //----------
        public static void Construct(Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod method,
                    ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, 
                        Bentley.Ogc.SpatialReferenceSystems.IOgcSRSObjectFactory objectFactory, bool defaultParameters)
            {
			// Because the work happens on the interface, Construct can turn any
			// IOgcCartographicProjectionMethod into a Mollweide method.
			method.SetAuthorityIndependentID(
		                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Mollweide);
            method.SetReversible(true);
            //---
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType euro1, euro2;

            //----
            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType trueso =
                    GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, 
                            Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel);
			// Standard parallel first, then the origin latitude and longitude. The default block
			// repeats this order with the same type objects.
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

                // Defaults pair one to one with the registered types. With defaultParameters true,
                // three 0.0 defaults are added.
                Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameter falses = CreateCartographicPrjParam(objectFactory, trueso, 
                                                                            0.0);
                method.AddDefaultParameter(falses);
                //---
                trueB = CreateCartographicPrjParam(objectFactory, euro2, 0.0);
                method.AddDefaultParameter(trueB);
                //---
                trueA = CreateCartographicPrjParam(objectFactory, euro1, 0.0);
                // Final default, built from euro1, the natural-origin longitude.
                method.AddDefaultParameter(trueA);
                }
            }
        //--------
		public static Bentley.Ogc.SpatialReferenceSystems.IOgcGeographicDomain 
            CalculateGeographicDomain(Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjection projection)
			{
			// Returns null for any projection without reading it.
			return null;
			}
		}
	}
