namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    /// <summary>
    /// Binds the Cassini-Soldner false easting to the generic double parameter type; all value
    /// rules come from the base class.
    /// </summary>
    public class SRSMSTRO20ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO20ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.PT_Cassini_Soldner_False_Easting, objectFactory)
        {
        }

        /// <summary>
        /// Without a factory the base class is given only the parameter ID.
        /// </summary>
        public SRSMSTRO20ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.PT_Cassini_Soldner_False_Easting)
        {
        }

        ~SRSMSTRO20ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
