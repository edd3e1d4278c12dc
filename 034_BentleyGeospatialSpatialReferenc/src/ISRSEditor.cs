namespace Bentley.Geospatial.SpatialReferenceSystems
{
    using System.Runtime.InteropServices;
    using Bentley.Ogc;
    using Bentley.Ogc.SpatialReferenceSystems;

    /// <summary>
    /// This interface defines methods that are used to edit a SRS client object, e.g.:
    /// a projection, a coordinate system, a horizontal datum, etc.
    /// By split theme of the Spatial Reference System, a client can be allowed to  carry ona few edit operations.Typically,
    /// we could allow actual existing clients (based on the EPSG, for instance) to edit the units theme, but
    /// not the ellipsoids theme because it would be too complex a process and not specialized enough.
    /// </summary>
    public interface ISRSEditor
    {
        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the CoordinateReferenceSystem Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditProjectedCoordinateReferenceSystem();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the CoordinateReferenceSystems Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditGeographicCoordinateReferenceSystem();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the CoordinateReferenceSystems Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditLocalCoordinateReferenceSystem();


        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Datums Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditHorizontalDatum();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Datums Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditLocalDatum();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Ellipsoid Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditEllipsoid();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Prime Meridian Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditPrimeMeridian();


        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Projection Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditProjection();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Projection Method Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditProjectionMethod();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Projection Parameter Type Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditProjectionParameterType();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Linear Units Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditLinearUnit();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Angle Units Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditAngleUnit();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Cartesian Domain Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditDomain();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Coordinate System Axis Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditCoordinateSystemAxis();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Coordinate System Kind Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditCoordinateSystemKind();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Horizontal Datum Transformation Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditHorizontalDatumTransformation();

        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Horizontal Datum Transformation Method Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditHorizontalDatumTransformationMethod();
        
        /// <summary>
        /// Indicates what kind of edition operations this editor can perform on the Horizontal Datum Transformation Parameter Type Theme.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanEditHorizontalDatumTransformationParameterType();

        
        /// <summary>
        /// Edit persistence for the given projected CRS in the current dictionnary.
        /// </summary>
        /// <param name="projectedCoordinateReferenceSystem">The CRS to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditProjectedCoordinateReferenceSystem(
            IOgcProjectedCoordinateReferenceSystem projectedCoordinateReferenceSystem);

        /// <summary>
        /// Edit persistence for the given geographic CRS in the current dictionnary.
        /// </summary>
        /// <param name="geographicCoordinateReferenceSystem">The CRS to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditGeographicCoordinateReferenceSystem(
            IOgcGeographicCoordinateReferenceSystem geographicCoordinateReferenceSystem);

        /// <summary>
        /// Edit persistence for the given local CRS in the current dictionnary.
        /// </summary>
        /// <param name="localCoordinateReferenceSystem">The CRS to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditLocalCoordinateReferenceSystem(
            IOgcLocalCoordinateReferenceSystem localCoordinateReferenceSystem);

        /// <summary>
        /// Edit persistence for the given horizontal datum in the current dictionnary.
        /// </summary>
        /// <param name="horizontalDatum">The horizontal datum to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditHorizontalDatum(
            IOgcHorizontalDatum horizontalDatum);

        /// <summary>
        /// Edit persistence for the given local datum in the current dictionnary.
        /// </summary>
        /// <param name="localDatum">The local datum to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditLocalDatum(
            IOgcLocalDatum localDatum);

        /// <summary>
        /// Edit persistence for the given ellipsoid in the current dictionnary.
        /// </summary>
        /// <param name="ellipsoid">The ellipsoid to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditEllipsoid(
            IOgcEllipsoid ellipsoid);

        /// <summary>
        /// Edit persistence for the given prime meridian in the current dictionnary.
        /// </summary>
        /// <param name="meridian">The prime meridian to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditPrimeMeridian(
            IOgcMeridian meridian);


        /// <summary>
        /// Edit persistence for the given projection in the current dictionnary.
        /// </summary>
        /// <param name="projection">The projection to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditProjection(
            IOgcCartographicProjection projection);

        /// <summary>
        /// Edit persistence for the given projection method in the current dictionnary.
        /// </summary>
        /// <param name="projectionMethod">The projectionMethod to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditProjectionMethod(
            IOgcCartographicProjectionMethod projectionMethod);

        /// <summary>
        /// Edit persistence for the given projection parameter type in the current dictionnary.
        /// </summary>
        /// <param name="projectionParameterType">The projection parameter type to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditProjectionParameterType(
            IOgcCartographicProjectionParameterType projectionParameterType);

        /// <summary>
        /// Edit persistence for the given linear unit theme in the current dictionnary.
        /// </summary>
        /// <param name="linearUnit">The linear unit to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditLinearUnit(
            IOgcUnit linearUnit);

        /// <summary>
        /// Edit persistence for the given angle unit theme in the current dictionnary.
        /// </summary>
        /// <param name="angleUnit">The angle unit to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditAngleUnit(
            IOgcUnit angleUnit);

        /// <summary>
        /// Edit persistence for the given domain theme in the current dictionnary.
        /// </summary>
        /// <param name="domain">The Cartesian Domain to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditDomain(
            IOgcDomain domain);

        /// <summary>
        /// Edit persistence for the given coordinate system axis in the current dictionnary.
        /// </summary>
        /// <param name="coordinateSystemAxis">The coordinate system axis to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditCoordinateSystemAxis(
            IOgcCoordinateSystemAxis coordinateSystemAxis);

        /// <summary>
        /// Edit persistence for the given coordinate system kind in the current dictionnary.
        /// </summary>
        /// <param name="coordinateSystemKind">The coordinate system kind to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditCoordinateSystemKind(
            IOgcCoordinateSystemKind coordinateSystemKind);


        /// <summary>
        /// Edit persistence for the given horizontal datum transformation in the current dictionnary.
        /// </summary>
        /// <param name="horizontalDatumTransformation">The horizontal datum transformation to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditHorizontalDatumTransformation(
            IOgcHorizontalDatumTransformation horizontalDatumTransformation);

        /// <summary>
        /// Edit persistence for the given horizontal datum transformation method in the current dictionnary.
        /// </summary>
        /// <param name="horizontalDatumTransformationMethod">The horizontal datum transformation method to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditHorizontalDatumTransformationMethod(
            IOgcHorizontalDatumTransformationMethod horizontalDatumTransformationMethod);

        /// <summary>
        /// Edit persistence for the given horizontal datum transformation parameter type in the current dictionnary.
        /// </summary>
        /// <param name="horizontalDatumTransformationParameterType">The horizontal datum transformation parameter type to persist.</param>
        /// <returns>true if the operation succeeded, fase otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool EditHorizontalDatumTransformationParameterType(
            IOgcHorizontalDatumTransformationParameterType horizontalDatumTransformationParameterType);
    }
}
