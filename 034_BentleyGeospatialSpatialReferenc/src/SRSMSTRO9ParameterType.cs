namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    /// <summary>
    /// Binds the stereographic north pole scale factor k0 to the generic double parameter type; all
    /// value rules come from the base class.
    /// </summary>
    public class SRSMSTRO9ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO9ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.PT_Stereographic_North_Pole_Scale_Factor_k0, objectFactory)
        {
        }

        /// <summary>
        /// Without a factory the base class is given only the parameter ID.
        /// </summary>
        public SRSMSTRO9ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.PT_Stereographic_North_Pole_Scale_Factor_k0)
        {
        }

        ~SRSMSTRO9ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
