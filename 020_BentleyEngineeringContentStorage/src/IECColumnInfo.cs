namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using System.Collections;
    using Bentley.EngineeringContent.Schema;
    using Bentley.EngineeringContent.Geometry;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects;
    using Bentley.Ogc.SpatialReferenceSystems;
    using Bentley.ECObjects.Schema;

    /// <summary>
    /// An extension of the IECColumnDefinition interface that is used to introspect the database.
    /// </summary>
    /// <seealso cref="Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECTableInfo">IECTableInfo</seealso>
    public interface IECColumnInfo : IECColumnDefinition
    {
        /// <summary>
        /// Gets or sets the default value for the column.
        /// </summary>
        string DefaultValue { get; set; }

        /// <summary>
        /// Sets whether the Column is editable or not.
        /// </summary>
        /// <returns>true if the column is editable, false otherwise.</returns>
        bool Editable { get; set; }

        /// <summary>
        /// Sets whether the Column is nullable or not.
        /// </summary>
        /// <returns>true if the column is nullable, false otherwise.</returns>
        bool Nullable { get; set; }

        /// <summary>
        /// Gets or sets whether the Column is a member of the table key
        /// </summary>
        /// <returns>true if the column is part of the primary key, false otherwise.</returns>
        bool IsPartOfPrimaryKey { get; set; }

        /// <summary>
        /// Gets or sets whether the Column is spatially indexed
        /// </summary>
        /// <returns>true if the column is spatially indexed, false otherwise.</returns>
        bool IsSpatiallyIndexed { get; set; }

        /// <summary>
        /// Gets or sets whether the Column is hidden.
        /// </summary>
        /// <returns>true if the column is hidden, false otherwise.</returns>
        bool IsHidden { get; set; }

        /// <summary>
        /// Sets the length of the Column.
        /// </summary>
        int Length { get; set; }

        /// <summary>
        /// Gets or sets the Spatial Reference ID for the column
        /// </summary>
        /// <returns>The Spatial Reference ID of the Column, <see cref="Bentley.Ogc.SpatialReferenceSystems.IOgcSpatialReference"/>.</returns>
        int SRID { get; set; }

        /// <summary>
        /// Gets or sets the coordinate reference system defined for the column.
        /// </summary>
        /// <returns>The Coordindate Reference of the Column, <see cref="Bentley.Ogc.SpatialReferenceSystems.IOgcCoordinateReferenceSystem"/>.</returns>
        IOgcCoordinateReferenceSystem CoordinateReference { get; set; }

        /// <summary>
        /// Gets or sets the precision of the Column.
        /// </summary>
        int Precision { get; set; }

        /// <summary>
        /// Gets or sets the scale of the Column.
        /// </summary>
        int Scale { get; set; }

        /// <summary>
        /// Gets or sets the tolerance of the Column.
        /// </summary>
        double Tolerance { get; set; }

        /// <summary>
        /// Gets or sets the type for the column in the ECSchema
        /// </summary>
        IECType TypeForColumn { get; set; }

        /// <summary>
        /// Gets or sets the sampled type for the column.
        /// </summary>
        IECType SampledTypeForColumn { get; set; }

        /// <summary>
        /// An integer value representing the number of spatial dimensions of each geometry in the column.
        /// </summary>
        int NumberOfSpatialDimensions { get; set; }

        /// <summary>
        /// Gets the ConstraintInfo list
        /// </summary>
        /// <returns>The constraint information</returns>
        IList ConstraintInfo { get; }
    }
}
