namespace Bentley.Geospatial.SpatialReferenceSystems
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    using Bentley.Ogc;
    using Bentley.Ogc.SpatialReferenceSystems;

    /// <summary>
    /// Defines the interface for a Spatial Refrence System Dictionnary.
    /// A dictionnary is an object that exposes an access to pre-defined coordinate reference systems, datums,
    /// axis, units, etc...defined by a unique authority (like the EPSG for example) .
    /// This interface manage object whose GetName method and Description method return authority-independent information.
    /// The Key method (defined in <see cref="IOgcDescribedObject"/>) will allow to retrieve what 
    /// in other terms the ID is in the EPSG Database.
    /// </summary>
    public interface ISRSDictionary : IOgcDescribedObject
    {
        /// <summary>
        /// Open the dictionary at the given datasource (e.g.: locally, a connection string).
        /// Note that the dictionary is FULLY opened during this request.
        /// This will load the CRS and its components in an internal cache that will be wiped out only
        /// at the destruction of this object.It is important to limit the number of time this Open
        /// call is executed by the reusing the same dictionnary object as many times as possible.
        /// </summary>
        /// <param name="pi_Dictionary">the dictionary name to open.</param>
        /// <returns>true if the operation succeed, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool Open(String pi_Dictionary);

        /// <summary>
        /// Close the dictionnary if it has been opened before.Note that this cannot be successfull if any
        /// objects coming from this current dictionnary is left undestroyed.Thus usually any OGC SRS object
        /// clients receiving this object must be released in order to not lock the dictionnary.
        /// </summary>
        /// <returns>true if the operation succeed, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool Close();

        /// <summary>
        /// Tells is the current dictionary is opened or not.
        /// </summary>
        /// <returns>true if the dictionary is opened , false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsOpened();
        
        /// <summary>
        /// Returns the primary authority name of this dictionnary.It corresponds to the owner/creator/viewpoint of this dictionnary.
        /// </summary>
        String GetDictionaryName();

        /// <summary>
        /// Retrieve a Coordinate  Reference System defined by its key.The Coordinate Reference System can be
        /// a Geographic or Projected CRS.
        /// </summary>
        /// <param name="pi_Key">CRS to retrieve</param>
        /// <returns>IOgcCoordinateReferenceSystem representing the coordinate reference system</returns>
        IOgcCoordinateReferenceSystem GetCoordinateReferenceSystem(String pi_Key);

        /// <summary>
        /// Retrieve a Projected Coordinate  Reference System defined by its key.
        /// </summary>
        /// <param name="pi_Key">projected CRS to retrieve</param>
        /// <returns>IOgcProjectedCoordinateReferenceSystem representing the coordinate reference system</returns>
        IOgcProjectedCoordinateReferenceSystem GetProjectedCoordinateReferenceSystem(String pi_Key);

        /// <summary>
        /// Retrieve a Geographic  Coordinate  Reference System defined by its key.
        /// </summary>
        /// <param name="pi_Code">Geographic CRS to retrieve</param>
        /// <returns>IOgcGeographicCoordinateReferenceSystem representing the CRS</returns>
        IOgcGeographicCoordinateReferenceSystem GetGeographicCoordinateReferenceSystem(String pi_Code);
        
        /// <summary>
        /// Retrieves a IOgcLocalCoordinateReferenceSystem from this dictionary.
        /// </summary>
        /// <param name="key">the key to retrieve</param>
        /// <returns>A IOgcLocalCRS if found, null otherwise</returns>
        IOgcLocalCoordinateReferenceSystem GetLocalCoordinateReferenceSystem(String key);

        /// <summary>
        /// Retrieves a projection defined by its key.
        /// </summary>
        /// <param name="pi_Code">Projection key to retrieve</param>
        /// <returns>IOgcCartographicProjection representing the Projection</returns>
        IOgcCartographicProjection GetProjection(String pi_Code);

        /// <summary>
        /// Retrieves a Projection Method defined by its key.
        /// </summary>
        /// <param name="pi_Code">Projection method key to retrieve</param>
        IOgcCartographicProjectionMethod GetProjectionMethod(String pi_Code);

        /// <summary>
        /// Retrieves a Projection Parameter Type defined by its key.
        /// </summary>
        /// <param name="pi_Code">Projection Parameter Type key to retrieve</param>
        IOgcCartographicProjectionParameterType GetProjectionParameterType(String pi_Code);

        /// <summary>
        /// Retrieves a Horizontal Datum defined by its key.
        /// </summary>
        /// <param name="pi_Code">Horizontal Datum key to retrieve</param>
        IOgcHorizontalDatum GetHorizontalDatum(String pi_Code);

        /// <summary>
        /// Retrieves a Local Datum defined by its key.
        /// </summary>
        /// <param name="key">Local Datum key to retrieve</param>
        IOgcLocalDatum GetLocalDatum(String key);

        /// <summary>
        /// Retrieves an Ellispoid defined by its key.
        /// </summary>
        /// <param name="pi_Code">Ellipsoid key to retrieve</param>
        IOgcEllipsoid GetEllipsoid(String pi_Code);

        /// <summary>
        /// Retrieves a Prime Meridian defined by its key.
        /// </summary>
        /// <param name="pi_Code">Prime Meridian key to retrieve</param>
        IOgcMeridian GetPrimeMeridian(String pi_Code);

        /// <summary>
        /// Retrieves a Unit defined by its key.
        /// </summary>
        /// <param name="pi_Code">Unit key to retrieve</param>
        IOgcUnit GetUnit(String pi_Code);

        /// <summary>
        /// Retrieves a Cartesion Domain defined by its key.
        /// </summary>
        /// <param name="pi_Code">Cartesion Domain key to retrieve</param>
        IOgcCartesianDomain GetCartesianDomain(String pi_Code);

        /// <summary>
        /// Retrieves a Geographic Domain defined by its key.
        /// </summary>
        /// <param name="pi_Code">Geographic Domain key to retrieve</param>
        IOgcGeographicDomain GetGeographicDomain(String pi_Code);

        /// <summary>
        /// Retrieves a Coordinate System Axis defined by its key.
        /// </summary>
        /// <param name="pi_Code">Coordinate System Axis key to retrieve</param>
        IOgcCoordinateSystemAxis GetCoordinateSystemAxis(String pi_Code);

        /// <summary>
        /// Retrieves a Coordinate System Kind defined by its key.
        /// </summary>
        /// <param name="pi_Code">Coordinate System Kind key to retrieve</param>
        IOgcCoordinateSystemKind GetCoordinateSystemKind(String pi_Code);

        /// <summary>
        /// Retrieves a Horizontal Datum Transformation defined by its key in the dictionnary.
        /// </summary>
        /// <param name="pi_Code">Horizontal Datum Transformation key to retrieve</param>
        IOgcHorizontalDatumTransformation GetHorizontalDatumTransformation(String pi_Code);

        /// <summary>
        /// Retrieves a Horizontal Datum Transformation Method defined by its key in the dictionnary.
        /// </summary>
        /// <param name="pi_Code">Horizontal Datum Transformation Method key to retrieve</param>
        IOgcHorizontalDatumTransformationMethod GetHorizontalDatumTransformationMethod(String pi_Code);

        /// <summary>
        /// Retrieves a Horizontal Datum Transformation Parameter Type defined by its key in the dictionnary.
        /// </summary>
        /// <param name="pi_Code">Horizontal Datum Transformation Parameter Type key to retrieve</param>
        IOgcHorizontalDatumTransformationParameterType GetHorizontalDatumTransformationParameterType(String pi_Code);

        /// <summary>
        /// Retrieves a Projection Parameter Type defined by its the code defined by the Open GIS Consortium.
        /// </summary>
        /// <param name="paramID">Projection Parameter Type OGC ID to retrieve</param>
        IOgcCartographicProjectionParameterType GetProjectionParameterTypeByAuthorityIndependentID(
            IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID paramID);

        /// <summary>
        /// Retrieves a Projection Method defined by its the code defined by the Open GIS Consortium.
        /// </summary>
        /// <param name="methodID">Projection Method OGC ID to retrieve</param>
        IOgcCartographicProjectionMethod GetProjectionMethodByAuthorityIndependentID(
            IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID);


        /// <summary>
        /// Retrieves the list of all equivalent units to the given unit in this dictionary.
        /// For instance, the unit of 1 meter (metre) can have a equivalent of 100 in Centimeters.When a given unit has no equivalents
        /// in the dictionnary,this method will return failure and an empty array of equivalent.
        /// </summary>
        /// <param name="po_pEquivalentUnits">This array is NOT cleared up automatically.It must initially empty or contain other
        /// units in order to receive all equivalent units to the input unit found in this dictionary.
        /// The application must call <see cref="IOgcUnit.Destroy()"/>  on these units when they are of no use jsut like any other
        /// OgcUnits obtained from this interface.
        /// </param>
        /// <param name="unit">Unit to search the equivalents for.</param>
        /// <returns>true when the unit is found, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetEquivalentUnits(
            ArrayList po_pEquivalentUnits,
            IOgcUnit unit);


        /// <summary>
        /// Tests if a Horizontal Datum is known by this dictionnary by datum code defined by authority.
        /// </summary>
        /// <param name="datumCode">Horizontal Datum key to test</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsDatumKnown(String datumCode);

        
        /// <summary>
        /// Retrieves the list of all equivalent ellipsoids to the given ellipsoid in this dictionary.
        /// For instance, the ellipsoid WGS84 is equivalent to the Geodetic Reference System 1980.
        /// When a given ellipsoid has no equivalents in the dictionnary,this method will return failure
        /// and an empty array of equivalent.
        /// </summary>
        /// <param name="po_pEquivalentEllipsoids">This array is NOT cleared up automatically.It must initially
        /// not contain a null pointer but it can be emtpy	 or contain other units in order to receive all
        /// equivalent units to the input unit found in this dictionary.
        /// The application must call <see cref="IOgcEllipsoid.Destroy()"/>   on the ellipsoids received in this array when they
        /// are of no use jsut like any other OgcEllipsoids obtained from this interface.</param>
        /// <param name="ellipsoid">  Ellipsoid to search the equivalents for.</param>
        /// <returns>true when the unit is found, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetEquivalentEllipsoids(
            ArrayList po_pEquivalentEllipsoids,
            IOgcEllipsoid ellipsoid);

        /// <summary>
        /// Returns the name of the primary authority of this dictionnary.
        /// A primary Authority is an entity responsible for creating the definition of dictionnary.
        /// The phrase primary Authority was chosen to differentiate the authority from other EPSG`s Authority
        /// version such as ESRI`s Authority, OracleSpatial`s Authority.The authority is named by a short name,
        /// possibly an acronym.
        /// </summary>
        String PrimaryAuthorityName();

        /// <summary>
        /// Returns number of Projected CRS id the dictionnary
        /// </summary>
        UInt32 GetNumberOfProjected();

        /// <summary>
        /// Returns number of Geographic CRS id the dictionnary
        /// </summary>
        UInt32 GetNumberOfGeographic();

        /// <summary>
        /// Returns number of Local CRS id the dictionnary
        /// </summary>
        UInt32 GetNumberOfLocal();

        /// <summary>
        /// Returns number of Projection Method id the dictionnary
        /// </summary>
        UInt32 GetNumberOfProjectionMethods();

        /// <summary>
        /// Returns number of units id the dictionnary
        /// </summary>
        UInt32 GetNumberOfUnits();

        /// <summary>
        /// Returns number of projection parameter types id the dictionnary
        /// </summary>
        UInt32 GetNumberOfProjectionParameterTypes();

        /// <summary>
        /// Retrieves a Projected Coordinate  Reference System defined by its index in the dictionnary.This index
        /// is in the order defined by the authority (typically the ID of the primary key in the database).
        /// This index is in the range [1 ... GetNumberOfProjected()].
        /// </summary>
        /// <param name="pi_Index">Index of the projected CRS to retrieve</param>
        IOgcProjectedCoordinateReferenceSystem GetProjectedByIndex(UInt32 pi_Index);

        /// <summary>
        /// Retrieves a Geographic  Coordinate  Reference System defined by its index in the dictionnary.
        /// This index is in the range [1 ... GetNumberOfGeographic()].
        /// </summary>
        /// <param name="pi_Index">Index of the Geographic CRS to retrieve</param>
        IOgcGeographicCoordinateReferenceSystem GetGeographicByIndex(UInt32 pi_Index);

        /// <summary>
        /// Retrieves a Local Coordinate  Reference System defined by its index in the dictionnary.
        /// This index is in the range [1 ... GetNumberOfLocal()].
        /// </summary>
        /// <param name="pi_Index">Index of the Local CRS to retrieve</param>
        IOgcLocalCoordinateReferenceSystem GetLocalByIndex(UInt32 pi_Index);

        /// <summary>
        /// Retrieves a Units defined by its index in the dictionnary.
        /// This index is in the range [1 ... GetNumberOfUnits()].
        /// </summary>
        /// <param name="pi_Index">Index of the unit to retrieve</param>
        IOgcUnit GetUnitByIndex(UInt32 pi_Index);

        /// <summary>
        /// Returns number of horizontal datum id the dictionnary
        /// </summary>
        UInt32 GetNumberOfHorizontalDatums();

        /// <summary>
        /// Retrieves a Horizontal Datum defined by its index in the dictionnary.
        /// This index is in the range [1 ... GetNumberOfHorizontalDatums()].
        /// </summary>
        /// <param name="index">Index of the Horizontal Datum to retrieve</param>
        IOgcHorizontalDatum GetHorizontalDatumByIndex(UInt32 index);

        /// <summary>
        /// Returns number of ellipsoids id the dictionnary
        /// </summary>
        UInt32 GetNumberOfEllipsoids();

        /// <summary>
        /// Retrieves an Ellipsoid defined by its index in the dictionnary.
        /// This index is in the range [1 ... GetNumberOfEllipsoids()].
        /// </summary>
        /// <param name="index">Index of the Ellipsoid to retrieve</param>
        IOgcEllipsoid GetEllipsoidByIndex(UInt32 index );
    }
}
