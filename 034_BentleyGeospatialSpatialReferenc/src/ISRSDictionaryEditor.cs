namespace Bentley.Geospatial.SpatialReferenceSystems
{
    using System.Collections;
    using System.Runtime.InteropServices;
    using Bentley.Ogc;
    using Bentley.Ogc.SpatialReferenceSystems;

    /// <summary>
    /// This interface defines methods that are used to edit modifications a dictionnary. 
    /// This allow administrators to maintain a dictionary and add new key definition
    /// as upgrade or modifications to the dictionnary are made available.
    /// A system administator should use client interfaces if they need to perform a simple 
    /// edition operation on one theme of the dictionnary (i.e: add a single projection) , but 
    /// this interface should be preferred when a bulk of transactional edit operations are to be 
    /// performed on the same dictionnary object.
    /// </summary>
    public interface ISRSDictionaryEditor
    {
        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the CoordinateReferenceSystems Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditProjectedCoordinateReferenceSystem(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the CoordinateReferenceSystems Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditGeographicCoordinateReferenceSystem(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the CoordinateReferenceSystems Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditLocalCoordinateReferenceSystem(EditType editType);


        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Datums Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditHorizontalDatum(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Datums Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditLocalDatum(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Ellipsoid Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditEllipsoid(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Prime Meridian Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditPrimeMeridian(EditType editType);


        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Projection Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditProjection(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Projection Method Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditProjectionMethod(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Projection Parameter Type Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditProjectionParameterType(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Linear Units Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditLinearUnit(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Angle Units Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditAngleUnit(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Cartesian Domain Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditDomain(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Coordinate System Axis Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditCoordinateSystemAxis(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Coordinate System Kind Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditCoordinateSystemKind(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Horizontal Datum Transformation Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditHorizontalDatumTransformation(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Horizontal Datum Transformation Method Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditHorizontalDatumTransformationMethod(EditType editType);

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Horizontal Datum Transformation Parameter Type Theme.
        /// </summary>
        /// <param name="editType">Type of the edition operation</param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditHorizontalDatumTransformationParameterType(EditType editType);



        /// <summary>
        /// Deletes a previously persisted projected coordinate reference system, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteProjectedCoordinateReferenceSystem(string key);

        /// <summary>
        /// Deletes a previously persisted geographic coordinate reference system, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteGeographicCoordinateReferenceSystem(string key);

        /// <summary>
        /// Deletes a previously persisted local coordinate reference system, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteLocalCoordinateReferenceSystem(string key);

        /// <summary>
        /// Deletes a previously persisted horizontal datum, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteHorizontalDatum(string key);

        /// <summary>
        /// Deletes a previously persisted local datum, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteLocalDatum(string key);

        /// <summary>
        /// Deletes a previously persisted ellipsoid, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteEllipsoid(string key);

        /// <summary>
        /// Deletes a previously persisted prime meridian, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeletePrimeMeridian(string key);

        /// <summary>
        /// Deletes a previously persisted projection, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteProjection(string key);

        /// <summary>
        /// Deletes a previously persisted projection method, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteProjectionMethod(string key);

        /// <summary>
        /// Deletes a previously persisted projection parameter type, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteProjectionParameterType(string key);

        /// <summary>
        /// Deletes a previously persisted linear unit, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteLinearUnit(string key);

        /// <summary>
        /// Deletes a previously persisted angle, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteAngleUnit(string key);

        /// <summary>
        /// Deletes a previously persisted cartesian domain, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteDomain(string key);

        /// <summary>
        /// Deletes a previously persisted coordinate system axis, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteCoordinateSystemAxis(string key);

        /// <summary>
        /// Deletes a previously persisted coordinate system kind, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteCoordinateSystemKind(string key);

        /// <summary>
        /// Deletes a previously persisted horizontal datum transformation, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteHorizontalDatumTransformation(string key);

        /// <summary>
        /// Deletes a previously persisted horizontal datum transformation method, specified by a key.This does not alter in anyway the object
        /// pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteHorizontalDatumTransformationMethod(string key);

        /// <summary>
        /// Deletes a previously persisted horizontal datum transformation parameter type, specified by a key.
        /// This does not alter in anyway the object pointed by the key.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <returns>true if the deletion succeed, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool DeleteHorizontalDatumTransformationParameterType(string key);



        /// <summary>
        /// Add a new projected CS entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="projectedCRS">The CRS to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddProjectedCoordinateReferenceSystem(
            IOgcProjectedCoordinateReferenceSystem projectedCRS,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new projected CS entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="projectedCRS">The CRS to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddProjectedCoordinateReferenceSystem(
            IOgcProjectedCoordinateReferenceSystem projectedCRS);



        /// <summary>
        /// Add a new geographic CS entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="geographicCRS">The CRS to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddGeographicCoordinateReferenceSystem(
            IOgcGeographicCoordinateReferenceSystem geographicCRS,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new geographic CS entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="geographicCRS">The CRS to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddGeographicCoordinateReferenceSystem(
            IOgcGeographicCoordinateReferenceSystem geographicCRS);



        /// <summary>
        /// Add a new local CS entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="localCRS">The CRS to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddLocalCoordinateReferenceSystem(
            IOgcLocalCoordinateReferenceSystem localCRS,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new local CS entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="localCRS">The CRS to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddLocalCoordinateReferenceSystem(
            IOgcLocalCoordinateReferenceSystem localCRS);


        /// <summary>
        /// Add a new horizontal datum entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="datum">The datum to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddHorizontalDatum(
            IOgcHorizontalDatum datum,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new horizontal datum entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="datum">The datum to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddHorizontalDatum(
            IOgcHorizontalDatum datum);


        /// <summary>
        /// Add a new local datum entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="datum">The datum to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddLocalDatum(
            IOgcLocalDatum datum,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new local datum entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="datum">The datum to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddLocalDatum(
            IOgcLocalDatum datum);




        /// <summary>
        /// Add a new ellipsoid entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="ellipsoid">The ellipsoid to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddEllipsoid(
            IOgcEllipsoid ellipsoid,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new ellipsoid entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="ellipsoid">The ellipsoid to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddEllipsoid(
            IOgcEllipsoid ellipsoid);


        /// <summary>
        /// Add a new prime meridian entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="primeMeridian">The prime meridian to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddPrimeMeridian(
            IOgcMeridian primeMeridian,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new prime meridian entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="primeMeridian">The prime meridian to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddPrimeMeridian(
            IOgcMeridian primeMeridian);


        /// <summary>
        /// Add a new projection entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="projection">The projection to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddProjection(
            IOgcCartographicProjection projection,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new projection entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="projection">The projection to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddProjection(
            IOgcCartographicProjection projection);


        /// <summary>
        /// Add a new projection method entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="projectionMethod">The projection method to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddProjectionMethod(
            IOgcCartographicProjectionMethod projectionMethod,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new projection method entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="projectionMethod">The projection method to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddProjectionMethod(
            IOgcCartographicProjectionMethod projectionMethod);


        /// <summary>
        /// Add a new projection parameter type entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="projectionParameterType">The projection parameter type to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddProjectionParameterType(
            IOgcCartographicProjectionParameterType projectionParameterType,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new projection parameter type entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="projectionParameterType">The projection parameter type to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddProjectionParameterType(
            IOgcCartographicProjectionParameterType projectionParameterType);



        /// <summary>
        /// Add a new linear unit entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="linearUnit">The linear unit to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddLinearUnit(
            IOgcUnit linearUnit,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new linear unit entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="linearUnit">The linear unit to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddLinearUnit(
            IOgcUnit linearUnit);

        /// <summary>
        /// Add a new angle unit entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="angleUnit">The angle unit to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddAngleUnit(
            IOgcUnit angleUnit,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new angle unit entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="angleUnit">The angle unit to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddAngleUnit(
            IOgcUnit angleUnit);

        /// <summary>
        /// Add a new cartesian domain entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="domain">The cartesian domain to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddDomain(
            IOgcDomain domain,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new cartesian domain entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="domain">The cartesian domain to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddDomain(
            IOgcDomain domain);

        /// <summary>
        /// Add a new coordinate system axis entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="axis">The axis to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddCoordinateSystemAxis(
            IOgcCoordinateSystemAxis axis,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new coordinate system axis entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="axis">The axis to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddCoordinateSystemAxis(
            IOgcCoordinateSystemAxis axis);

        /// <summary>
        /// Add a new coordinate system kind entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="coordinateSystemKind">The coordinate system kind to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddCoordinateSystemKind(
            IOgcCoordinateSystemKind coordinateSystemKind,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new coordinate system kind entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="coordinateSystemKind">The coordinate system kind to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddCoordinateSystemKind(
            IOgcCoordinateSystemKind coordinateSystemKind);

        /// <summary>
        /// Add a new horizontal datum transformation entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="datumTransfo">The datum transformation to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddHorizontalDatumTransformation(
            IOgcHorizontalDatumTransformation datumTransfo,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new horizontal datum transformation entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="datumTransfo">The datum transformation to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddHorizontalDatumTransformation(
            IOgcHorizontalDatumTransformation datumTransfo);

        /// <summary>
        /// Add a new horizontal datum transformation method entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="datumTransfoMethod">The datum transformation method to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddHorizontalDatumTransformationMethod(
            IOgcHorizontalDatumTransformationMethod datumTransfoMethod,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new horizontal datum transformation method entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="datumTransfoMethod">The datum transformation method to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddHorizontalDatumTransformationMethod(
            IOgcHorizontalDatumTransformationMethod datumTransfoMethod);

        /// <summary>
        /// Add a new horizontal datum transformation parameter type entry in this dictionnary.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="datumTransfoParamType">The datum transformation parameter type to add to the dictionnary</param>
        /// <param name="pio_pErrors">This array takes errors occuring during the add operation.The array is only filled in case of failure</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddHorizontalDatumTransformationParameterType(
            IOgcHorizontalDatumTransformationParameterType datumTransfoParamType,
            ArrayList pio_pErrors);

        /// <summary>
        /// Add a new horizontal datum transformation parameter type entry in this dictionnary with NO error detection.Some alterations to the parameters of this object may happen during the transaction
        /// process (ex: cleanup of certain string with undesired values, etc..).
        /// </summary>
        /// <param name="datumTransfoParamType">The datum transformation parameter type to add to the dictionnary</param>
        /// <returns>true if the add and save operation succeeded, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddHorizontalDatumTransformationParameterType(
            IOgcHorizontalDatumTransformationParameterType datumTransfoParamType);


        /// <summary>
        /// Edition operation type.
        /// </summary>
        public enum EditType
        {
            /// <summary>
            /// Asked through the CanEdit methods of this interface before calling the matching Add
            /// method. A true result means the editor accepts adding entries to that theme. A false
            /// result means the Add call for that theme should not be expected to succeed. This
            /// member has no explicit value, so by C# rules it is 0. That makes it the value of a
            /// default-initialized EditType field or variable. Moving it below DELETE_EDITTYPE, or
            /// inserting a member above it, changes its number. Any caller that stores or passes
            /// the numeric value rather than the name would then ask about the wrong operation.
            /// Changes to entries already in the dictionary are not covered by this enum.
            /// ISRSEditor answers that question through its parameterless CanEdit methods.
            /// </summary>
            ADD_EDITTYPE,
            /// <summary>
            /// Asked through the CanEdit methods before calling the matching Delete method, which
            /// removes an entry by key. This member has no explicit value, so by C# rules it is 1.
            /// New operation kinds should be appended after it so that both existing numbers stay
            /// the same. A single theme can allow one operation and refuse the other, so each
            /// operation is queried on its own rather than inferred from the other.
            /// </summary>
            DELETE_EDITTYPE
        };
    }
}
