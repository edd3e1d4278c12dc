using System;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Generic class of cartographic projection parameter type EASTING.
    /// </summary>
    public class SRSGenericEastingParameterType : SRSCartographicProjectionParameterType
    {
        #region Constructors

        /// <summary>
        /// Creates a Generic easting parameter type using the given object factory.
        /// </summary>
        public SRSGenericEastingParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcSRSObjectFactory objectFactory )
        {
            try
            {
                // Construct is static and receives this as the parameter type, so derived classes
                // can reuse the same setup; it sets the id, a double value type and a length unit.
                Construct ( id, this, objectFactory );
            }
            catch ( Exception )
            {
                // CleanUp runs before rethrowing so a partly built object releases what it already
                // holds, since the caller never gets a reference to dispose it.
                CleanUp ();
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }

        /// <summary>
        /// Creates a default Generic easting parameter type.
        /// </summary>
        /// <param name="id"> Authority independent cartographic projection parameter type id. </param>
        public SRSGenericEastingParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id )
        {
            try
            {
                // Passing null makes the factory argument unused here, because easting creates no
                // factory objects.
                Construct ( id, this, null );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }
        #endregion

        #region Construction

        /// <summary>
        /// This function constructs all the default values for this parameter type.
        /// </summary>
        public static void Construct ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory )
        {
            // Set authority independent id
            parameterType.SetAuthorityIndependentID ( id );

            // Set valuetype to double.
            parameterType.SetValueType ( IOgcPropertyType.PropertyValueType.VT_DOUBLE );

            // Set unit type
            parameterType.SetUnitType ( IOgcUnit.OgcUnitType.Linear );
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            // Finalization is suppressed before CleanUp, so the finalizer never runs CleanUp a
            // second time for this object.
            GC.SuppressFinalize ( this );
            // CleanUp releases the held resources; the object is not to be used after this call.
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Generic class of cartographic projection parameter type NORTHING.
    /// </summary>
    public class SRSGenericNorthingParameterType : SRSCartographicProjectionParameterType
    {
        #region Constructors

        /// <summary>
        /// Creates a Generic northing parameter type using the given object factory.
        /// </summary>
        public SRSGenericNorthingParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcSRSObjectFactory objectFactory )
        {
            try
            {
                // Construct sets the id, a double value type and a length unit, the same as
                // easting.
                Construct ( id, this, objectFactory );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }

        /// <summary>
        /// Creates a default Generic northing parameter type.
        /// </summary>
        /// <param name="id"> Authority independent cartographic projection parameter type id. </param>
        public SRSGenericNorthingParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id )
        {
            try
            {
                // Passing null makes the factory argument unused here, because northing creates no
                // factory objects.
                Construct ( id, this, null );
            } 
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }
        #endregion
        #region Construction

        /// <summary>
        /// This function constructs all the default values for this parameter type.
        /// </summary>
        public static void Construct ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory )
        {
            // Set authority independent id
            parameterType.SetAuthorityIndependentID ( id );

            // Set valuetype to double.
            parameterType.SetValueType ( IOgcPropertyType.PropertyValueType.VT_DOUBLE );

            // Set unit type
            parameterType.SetUnitType ( IOgcUnit.OgcUnitType.Linear );
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }
    
    /// <summary>
    /// Generic class of cartographic projection parameter type SCALE.
    /// </summary>
    public class SRSGenericScaleParameterType : SRSCartographicProjectionParameterType
    {
        #region Constructors

        /// <summary>
        /// Creates a Generic scale parameter type using the given object factory.
        /// </summary>
        public SRSGenericScaleParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcSRSObjectFactory objectFactory )
        {
            try
            {
                // The Construct called here is this class's own static method, which sets a scale
                // unit and may attach a scale tolerance limitation.
                Construct ( id, this, objectFactory );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }

        /// <summary>
        /// Creates a default Generic scale parameter type.
        /// </summary>
        /// <param name="id"> Authority independent cartographic projection parameter type id. </param>
        public SRSGenericScaleParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id )
        {
            try
            {
                // With no factory, the scale tolerance limitation is always a
                // CScaleValueLimitation.
                Construct ( id, this, null );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }
        #endregion
        #region Construction

        /// <summary>
        /// This function constructs all the default values for this parameter type.
        /// </summary>
        public static new void Construct ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory )
        {
            // Set authority independent id
            parameterType.SetAuthorityIndependentID ( id );

            // Set valuetype to double.
            parameterType.SetValueType ( IOgcPropertyType.PropertyValueType.VT_DOUBLE );

            // Set unit type
            parameterType.SetUnitType ( IOgcUnit.OgcUnitType.Scalar );

            // Set a limitation, created by the object factory when one is given
            IOgcScaleValueLimitation e;
            // The factory is used when one is given so the limitation object comes from the same
            // factory as the rest of the object graph; the constructors that take no factory pass
            // null, so they always get a CScaleValueLimitation.
            if ( objectFactory != null )
                e = objectFactory.CreateScaleValueLimitation ();
            else
                e = new CScaleValueLimitation ();

            // A factory may return null from CreateScaleValueLimitation; the parameter type is
            // then left with no value limitation instead of failing construction.
            if ( e != null )
            {
                // The tolerance is 10 to the power -4, that is 0.0001; for example, a scale factor
                // of 0.9996 carries a tolerance of 0.0001 on that value.
                e.SetScaleTolerance ( Math.Pow ( 10, -4 ) );
                // The tolerance is set before the limitation is attached, so the parameter type
                // never holds a limitation without its tolerance.
                parameterType.SetValueLimitation ( e );
            }
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }
    /// <summary>
    /// Generic class of cartographic projection parameter type LATITUDE.
    /// </summary>
    public class SRSGenericLatitudeParameterType : SRSCartographicProjectionParameterType
    {
        #region Constructors

        /// <summary>
        /// Creates a Generic latitude parameter type using the given object factory.
        /// </summary>
        public SRSGenericLatitudeParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcSRSObjectFactory objectFactory )
        {
            try
            {
                // The Construct called here is this class's own static method, which sets an angle
                // unit and a range limitation from -PI/2 to PI/2 radians (about -1.5708 to 1.5708,
                // that is -90 to 90 degrees).
                Construct ( id, this, objectFactory );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }

        /// <summary>
        /// Creates a default Generic latitude parameter type.
        /// </summary>
        /// <param name="id"> Authority independent cartographic projection parameter type id. </param>
        public SRSGenericLatitudeParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id )
        {
            try
            {
                // A null factory is passed on to
                // SRSGlobalFunctions.CreateAngleRangeValueLimitation, so the same -PI/2 to PI/2
                // range applies whichever constructor is used.
                Construct ( id, this, null );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }
        #endregion
        #region Construction

        /// <summary>
        /// This function constructs all the default values for this parameter type.
        /// </summary>
        public static new void Construct ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory )
        {
            // Set authority independent id
            parameterType.SetAuthorityIndependentID ( id );

            // Set valuetype to double.
            parameterType.SetValueType ( IOgcPropertyType.PropertyValueType.VT_DOUBLE );

            // Set unit type
            parameterType.SetUnitType ( IOgcUnit.OgcUnitType.Angular );

            // Set a limitation
            parameterType.SetValueLimitation (SRSGlobalFunctions.CreateAngleRangeValueLimitation ( objectFactory, -Math.PI / 2, Math.PI / 2 ));
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Generic class of cartographic projection parameter type LONGITUDE.
    /// </summary>
    public class SRSGenericLongitudeParameterType : SRSCartographicProjectionParameterType
    {
        #region Constructors

        /// <summary>
        /// Creates a Generic longitude parameter type using the given object factory.
        /// </summary>
        public SRSGenericLongitudeParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcSRSObjectFactory objectFactory )
        {
            try
            {
                // The Construct called here sets an angle unit and a range limitation from -PI to
                // PI radians (about -3.1416 to 3.1416, that is -180 to 180 degrees).
                Construct ( id, this, objectFactory );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }

        /// <summary>
        /// Creates a default Generic longitude parameter type.
        /// </summary>
        /// <param name="id"> Authority independent cartographic projection parameter type id. </param>
        public SRSGenericLongitudeParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id )
        {
            try
            {
                // A null factory is passed on to
                // SRSGlobalFunctions.CreateAngleRangeValueLimitation, so the same -PI to PI range
                // applies whichever constructor is used.
                Construct ( id, this, null );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }
        #endregion
        #region Construction

        /// <summary>
        /// This function constructs all the default values for this parameter type.
        /// </summary>
        public static new void Construct ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory )
        {
            // Set authority independent id
            parameterType.SetAuthorityIndependentID ( id );

            // Set valuetype to double.
            parameterType.SetValueType ( IOgcPropertyType.PropertyValueType.VT_DOUBLE );

            // Set unit type
            parameterType.SetUnitType ( IOgcUnit.OgcUnitType.Angular );

            // Set a limitation
            parameterType.SetValueLimitation ( SRSGlobalFunctions.CreateAngleRangeValueLimitation ( objectFactory, -Math.PI, Math.PI ) );
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose () 
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Generic class of cartographic projection parameter type ANGLE.
    /// </summary>
    public class SRSGenericAngleParameterType : SRSCartographicProjectionParameterType
    {
        #region Constructors

        /// <summary>
        /// Creates a Generic angle parameter type using the given object factory.
        /// </summary>
        public SRSGenericAngleParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcSRSObjectFactory objectFactory )
        {
            try
            {
                // Unlike latitude and longitude, this Construct sets no value limitation, so
                // azimuths and skew angles are not range-checked here.
                Construct ( id, this, objectFactory );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }

        /// <summary>
        /// Creates a default Generic Angle parameter type.
        /// </summary>
        /// <param name="id"> Authority independent cartographic projection parameter type id. </param>
        public SRSGenericAngleParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id )
        {
            try
            {
                Construct ( id, this, null );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }
        #endregion
        #region Construction

        /// <summary>
        /// This function constructs all the default values for this parameter type.
        /// </summary>
        public static new void Construct ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory )
        {
            // Set authority independent id
            parameterType.SetAuthorityIndependentID ( id );

            // Set valuetype to double.
            parameterType.SetValueType ( IOgcPropertyType.PropertyValueType.VT_DOUBLE );

            // Set unit type
            parameterType.SetUnitType ( IOgcUnit.OgcUnitType.Angular );
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Generic class of cartographic projection parameter type DOUBLE.
    /// </summary>
    public class SRSGenericDoubleParameterType : SRSCartographicProjectionParameterType
    {
        #region Constructors

        /// <summary>
        /// Creates a Generic double parameter type using the given object factory.
        /// </summary>
        public SRSGenericDoubleParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcSRSObjectFactory objectFactory )
        {
            try
            {
                // This Construct sets UNIT_TYPE_NONE and no limitation, so the value is a plain
                // number with no unit conversion.
                Construct ( id, this, objectFactory );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }

        /// <summary>
        /// Creates a default Generic double parameter type.
        /// </summary>
        /// <param name="id"> Authority independent cartographic projection parameter type id. </param>
        public SRSGenericDoubleParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id )
        {
            try
            {
                Construct ( id, this, null );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }
        #endregion
        #region Construction

        /// <summary>
        /// This function constructs all the default values for this parameter type.
        /// </summary>
        public static new void Construct ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory )
        {
            // Set authority independent id
            parameterType.SetAuthorityIndependentID ( id );

            // Set valuetype to double.
            parameterType.SetValueType ( IOgcPropertyType.PropertyValueType.VT_DOUBLE );

            // Set unit type
            parameterType.SetUnitType ( IOgcUnit.OgcUnitType.NotAType ); 
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Generic class of cartographic projection parameter type HEIGHT.
    /// </summary>
    public class SRSGenericHeightParameterType : SRSCartographicProjectionParameterType
    {
        #region Constructors

        /// <summary>
        /// Creates a Generic height parameter type using the given object factory.
        /// </summary>
        public SRSGenericHeightParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcSRSObjectFactory objectFactory )
        {
            try
            {
                // Construct sets a length unit with no range limitation, the same as easting and
                // northing.
                Construct ( id, this, objectFactory );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }

        /// <summary>
        /// Creates a default Generic height parameter type.
        /// </summary>
        /// <param name="id"> Authority independent cartographic projection parameter type id. </param>
        public SRSGenericHeightParameterType ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id )
        {
            try
            {
                Construct ( id, this, null );
            }
            catch ( Exception )
            {
                CleanUp ();
                throw;
            }
        }
        #endregion
        #region Construction

        /// <summary>
        /// This function constructs all the default values for this parameter type.
        /// </summary>
        public static new void Construct ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory )
        {
            // Set authority independent id
            parameterType.SetAuthorityIndependentID ( id );

            // Set valuetype to double.
            parameterType.SetValueType ( IOgcPropertyType.PropertyValueType.VT_DOUBLE );

            // Set unit type
            parameterType.SetUnitType ( IOgcUnit.OgcUnitType.Linear );
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Latitude of Natural Origin cartographic projection parameter type.
    /// </summary>
    public class SRSLatitudeOfNaturalOriginParameterType : SRSGenericLatitudeParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLatitudeOfNaturalOriginParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLatitudeOfNaturalOriginParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            // Same order as in the base class: suppress finalization, then clean up.
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Longitude of Natural Origin cartographic projection parameter type.
    /// </summary>
    public class SRSLongitudeOfNaturalOriginParameterType : SRSGenericLongitudeParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLongitudeOfNaturalOriginParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLongitudeOfNaturalOriginParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Scale factor at natural origin cartographic projection parameter type.
    /// </summary>
    public class SRSScaleFactorAtNaturalOriginParameterType : SRSGenericScaleParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSScaleFactorAtNaturalOriginParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSScaleFactorAtNaturalOriginParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// False easting cartographic projection parameter type.
    /// </summary>
    public class SRSFalseEastingParameterType : SRSGenericEastingParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSFalseEastingParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSFalseEastingParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// False northing cartographic projection parameter type.
    /// </summary>
    public class SRSFalseNorthingParameterType : SRSGenericNorthingParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSFalseNorthingParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSFalseNorthingParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Latitude of projection centre cartographic projection parameter type.
    /// </summary>
    public class SRSLatitudeOfProjectionCentreParameterType : SRSGenericLatitudeParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLatitudeOfProjectionCentreParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLatitudeOfProjectionCentreParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Longitude of projection centre cartographic projection parameter type.
    /// </summary>
    public class SRSLongitudeOfProjectionCentreParameterType : SRSGenericLongitudeParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLongitudeOfProjectionCentreParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLongitudeOfProjectionCentreParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Azimuth of Initial Line cartographic projection parameter type.
    /// </summary>
    public class SRSAzimuthOfInitialLineParameterType : SRSGenericAngleParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSAzimuthOfInitialLineParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_of_initial_line, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSAzimuthOfInitialLineParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_of_initial_line )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Angle from rectified to skew grid cartographic projection parameter type.
    /// </summary>
    public class SRSAngleFromRectifiedToSkewGridParameterType : SRSGenericAngleParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSAngleFromRectifiedToSkewGridParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Angle_from_Rectified_to_Skew_Grid, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSAngleFromRectifiedToSkewGridParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Angle_from_Rectified_to_Skew_Grid )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Scale factor on initial line cartographic projection parameter type.
    /// </summary>
    public class SRSScaleFactorOnInitialLineParameterType : SRSGenericScaleParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSScaleFactorOnInitialLineParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_initial_line, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSScaleFactorOnInitialLineParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_initial_line )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Easting at projection centre cartographic projection parameter type.
    /// </summary>
    public class SRSEastingAtProjectionCentreParameterType : SRSGenericEastingParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSEastingAtProjectionCentreParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_projection_centre, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSEastingAtProjectionCentreParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_projection_centre )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Northing at projection centre cartographic projection parameter type.
    /// </summary>
    public class SRSNorthingAtProjectionCentreParameterType : SRSGenericNorthingParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSNorthingAtProjectionCentreParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_projection_centre, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSNorthingAtProjectionCentreParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_projection_centre )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Latitude of pseudo standard parallel cartographic projection parameter type.
    /// </summary>
    public class SRSLatitudeOfPseudoStandardParallelParameterType : SRSGenericLatitudeParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLatitudeOfPseudoStandardParallelParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_pseudo_standard_parallel, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLatitudeOfPseudoStandardParallelParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_pseudo_standard_parallel )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Scale factor on pseudo standard parallel cartographic projection parameter type.
    /// </summary>
    public class SRSScaleFactorOnPseudoStandardParallelParameterType : SRSGenericScaleParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSScaleFactorOnPseudoStandardParallelParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_pseudo_standard_parallel, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSScaleFactorOnPseudoStandardParallelParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_pseudo_standard_parallel )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Latitude of false origin cartographic projection parameter type.
    /// </summary>
    public class SRSLatitudeOfFalseOriginParameterType : SRSGenericLatitudeParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLatitudeOfFalseOriginParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_false_origin, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLatitudeOfFalseOriginParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_false_origin )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Longitude of false origin cartographic projection parameter type.
    /// </summary>
    public class SRSLongitudeOfFalseOriginParameterType : SRSGenericLongitudeParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLongitudeOfFalseOriginParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_false_origin, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLongitudeOfFalseOriginParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_false_origin )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Latitude of 1st standard parallel cartographic projection parameter type.
    /// </summary>
    public class SRSLatitudeOf1stStandardParallelParameterType : SRSGenericLatitudeParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLatitudeOf1stStandardParallelParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLatitudeOf1stStandardParallelParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Latitude of 2nd standard parallel cartographic projection parameter type.
    /// </summary>
    public class SRSLatitudeOf2ndStandardParallelParameterType : SRSGenericLatitudeParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLatitudeOf2ndStandardParallelParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSLatitudeOf2ndStandardParallelParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Easting at false origin cartographic projection parameter type.
    /// </summary>
    public class SRSEastingAtFalseOriginParameterType : SRSGenericEastingParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSEastingAtFalseOriginParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_false_origin, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSEastingAtFalseOriginParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_false_origin )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Northing at false origin cartographic projection parameter type.
    /// </summary>
    public class SRSNorthingAtFalseOriginParameterType : SRSGenericNorthingParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSNorthingAtFalseOriginParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_false_origin, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSNorthingAtFalseOriginParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_false_origin )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Spherical latitude of origin cartographic projection parameter type.
    /// </summary>
    public class SRSSphericalLatitudeOfOriginParameterType : SRSGenericLatitudeParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSSphericalLatitudeOfOriginParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Spherical_latitude_of_origin, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSSphericalLatitudeOfOriginParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Spherical_latitude_of_origin )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }

    /// <summary>
    /// Spherical longitude of origin cartographic projection parameter type.
    /// </summary>
    public class SRSSphericalLongitudeOfOriginParameterType : SRSGenericLongitudeParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSSphericalLongitudeOfOriginParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Spherical_longitude_of_origin, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSSphericalLongitudeOfOriginParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Spherical_longitude_of_origin )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }
    /// <summary>
    /// Initial longitude parameter type.
    /// </summary>
    public class SRSInitialLongitudeParameterType : SRSGenericLongitudeParameterType
    {
        #region Constructor

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSInitialLongitudeParameterType ( IOgcSRSObjectFactory objectFactory )
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Initial_longitude, objectFactory )
        {
        }

        /// <summary>
        /// Default constructors.
        /// </summary>
        public SRSInitialLongitudeParameterType ()
            : base ( IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Initial_longitude )
        {
        }
        #endregion

        #region Methods inherited from SRSObject

        /// <summary>
        /// This function disposes all unmanaged resources like pointers etc.
        /// </summary>
        public void Dispose ()
        {
            GC.SuppressFinalize ( this );
            CleanUp ();
        }
        #endregion
    }
}
