/*
 * Exposes one coordinate of a polyline point collection as a real-valued field that can be read
 * and written one point index at a time. The base holds the point collection, a storage unit fixed
 * at construction, and a working unit that callers may reassign. Subclasses use both unit indices
 * to convert between the stored coordinates and the values they hand out. GetValues and SetValues
 * throw, so only per-id access works. Notes and Category discard assignments.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Base class for PolylinePoint Fields.
    /// </summary>


    public abstract class PolylinePointFieldBase: IField, IEditField, Syrofen.Domain.IUnitizedField
    {

        /// <summary>
        /// Assigned once by the constructor and used by subclasses through PointCollection. Writes
        /// through SetValue change points in this collection, and every field built on the same
        /// collection sees them.
        /// </summary>
        private GeometryPolylinePointCollection m_collectionGeometryPoints;


#region IField Members

        public abstract object GetValue(int aintId);
        
        public string Notes
        {
            get { return string.Empty; }
            set {  }
        }

        public abstract double GetDoubleValue(int aintId);

        public abstract int Id { get; }

        public System.Collections.IDictionary GetValues()
        {
            // Both GetValues overloads throw InvalidOperationException. Values can only be
            // obtained per id through GetValue or GetDoubleValue.
            throw new System.InvalidOperationException("GetValues not supported.");
        }

        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            throw new System.InvalidOperationException("GetValues not supported.");
        }

        public abstract string Label { get; set; }

        public virtual string Name
        {
            get { return "PolylinePointFieldBase"; }
        }

#endregion

#region IEditField Members

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        public string Category
        {
            get { return "Geometry"; }
            set {  }
        }

        public abstract void SetValue(int aintId, object avalue);

        public void SetValues(SetValuesOperation operation, object value)
        {
            // Bulk edits are refused. Single values are edited through SetValue in a subclass.
            throw new System.InvalidOperationException("SetValues not supported.");
        }

        public object DefaultValue
        {
            get
            {
                // A boxed double, matching FieldDataType.Real, so callers that cast the
                // default to double do not fail.
                return 0.0;
            }
        }

#endregion

#region IUnitizedField Members

        /// <summary>
        /// None until a caller sets WorkingUnitIndex. Subclasses look it up with UnitAt on every
        /// call, so a new value applies immediately.
        /// </summary>
        private UnitConversionManager.UnitIndex m_unitindexWorking = UnitConversionManager.UnitIndex.None;
        /// <summary>
        /// Written only in the constructor. StorageUnitIndex exposes it read-only, so the storage
        /// unit stays fixed for the life of the field.
        /// </summary>
        private UnitConversionManager.UnitIndex m_unitindexStorage = UnitConversionManager.UnitIndex.None;

        /// <see cref="Syrofen.Domain.IUnitizedField.WorkingUnitIndex"/>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return m_unitindexWorking;
            }
            set
            {
                m_unitindexWorking = value;
            }
        }

        /// <see cref="Syrofen.Domain.IUnitizedField.StorageUnitIndex"/>
        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return m_unitindexStorage; }
        }
        #endregion

        /// <summary>
        /// Construct
        /// </summary>
        /// <param name="apointcollection">Point collection containing the scalar field.</param>
        /// <param name="aunitindexStorage">Storage unit index of the scalar data</param>
        public PolylinePointFieldBase(GeometryPolylinePointCollection apointcollection,  
                                       UnitConversionManager.UnitIndex aunitindexStorage)
        {
            m_collectionGeometryPoints = apointcollection;
            m_unitindexStorage = aunitindexStorage;
        }

        /// <summary>
        /// The only way subclasses reach the points. The collection is never replaced after
        /// construction.
        /// </summary>
        protected GeometryPolylinePointCollection PointCollection
        {
            get
            {
                return m_collectionGeometryPoints;
            }
        }

    }
}
