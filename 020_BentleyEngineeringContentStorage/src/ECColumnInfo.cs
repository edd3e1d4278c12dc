namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using System.Collections;

    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects;
    using Bentley.Ogc.SpatialReferenceSystems;

    /// <summary>
    /// This class is an implementation of the ECColumnInfo interface (for RDBMS persistence)
    /// </summary>
    public class ECColumnInfo : ECColumnDefinition, IECColumnInfo
    {
        /// <summary>
        /// Held as text and passed through unchanged; this class does not parse it.
        /// </summary>
        private string       m_defaultValue;       // this can be anything: a real value, or special embedded values
        private bool         m_partOfPrimaryKey;   // if true, then this column is part of a primary key constraint
        private bool         m_editable;           // if true, then the user can change column values.  Otherwise, the DBA or stored procedure 
        // is responsible for providing field values, possibly via triggers.  
        private bool         m_nullable;           // if true, then the column accepts null values
        /// <summary>
        /// Zero means no length, which is the default for non-string columns.
        /// </summary>
        private int m_length;               // the length of the field - applies to string types.  (0 for non-string types)
        private int m_precision;            // total number of digits to the left and right of the decimal point.  Applies to Float, Double, Decimal
        private int m_scale;                // total number of digits to the right of the decimal point.            Applies to Float, Double, Decimal
        private int m_numberOfSpatialDimensions; // the number of dimensions of the geometry that will be stored in this column (if SpatialType != Unknown)
        private bool m_hasSpatialIndex;
        /// <summary>
        /// No value is assigned in the constructors, so the tolerance starts at 0.0 until it is
        /// set.
        /// </summary>
        private double m_tolerance; 				// The distance value below which two points on a planar surface will be considered to be the same.

        // Actual type for this column (e.g. double, int64, geometry, surface, curve, etc)
        private IECType m_typeForColumn;
        // the type we derive for the column based on the ECProperty we are given.  This attribute can be 
        // useful, but should be set on a per connector basis as part of the mapping from Brep types to 
        // specific database types.
        private IECType m_sampledTypeForColumn;

        private IOgcCoordinateReferenceSystem m_coordinateRef;
        /// <summary>
        /// Zero is the default and means no spatial reference ID has been assigned.
        /// </summary>
        private int m_srid;

        private IList m_constraintInfo;       // other constraint information for this column

        private bool m_isHidden;

        private ECDbPropertyWithInstructions m_associatedProperty;
        /// <summary>
        /// Guards AssociatedDbProperty. When this is false the spatial flags report false even if a
        /// property is attached.
        /// </summary>
        private bool m_isAssociatedPropertyValid;

        internal bool IsAssociatedDbPropertyValid
        {
            get 
            { 
                return m_isAssociatedPropertyValid; 
            }
           
            set 
            {  
                m_isAssociatedPropertyValid = value;
            }
        }

        internal ECDbPropertyWithInstructions AssociatedDbProperty 
        {
            get
            {
                return m_associatedProperty;
            }

            set
            {
                m_associatedProperty = value;
            }
        }

        /// <summary>
        /// True only when the associated property is valid and is a primitive property; any other
        /// associated property gives false.
        /// </summary>
        public bool IsHorizontal
        {
            get
            {
                if (this.IsAssociatedDbPropertyValid)
                {
                    ECDbPrimitivePropertyWithInstructions dbPrim = m_associatedProperty as ECDbPrimitivePropertyWithInstructions;
                    if (dbPrim != null)
                    {
                        return dbPrim.IsHorizontal;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Uses the same rule as IsHorizontal: false unless a valid primitive property is
        /// associated.
        /// </summary>
        public bool AllowNonPlanar
        {
            get
            {
                if(this.IsAssociatedDbPropertyValid)
                {
                    ECDbPrimitivePropertyWithInstructions dbPrim = m_associatedProperty as ECDbPrimitivePropertyWithInstructions;
                    if (dbPrim != null)
                    {
                        return dbPrim.AllowNonPlanar;
                    }
                }
                return false;
            }
        }

        public bool IsHidden
        {
            get { return m_isHidden; }
            set { m_isHidden = value; }
        }

        public string DefaultValue
        {
            get 
            { 
                return m_defaultValue; 
            }

            set 
            { 
                m_defaultValue = value; 
            }
        }

        public bool Editable
        {
            get 
            { 
                return m_editable; 
            }

            set
            { 
                m_editable = value; 
            }
        }

        public bool Nullable
        {
            get 
            { 
                return m_nullable; 
            }

            set 
            { 
                m_nullable = value; 
            }
        }

        public int Length
        {
            get 
            { 
                return m_length; 
            }

            set 
            { 
                m_length = value; 
            }
        }
        public int Precision
        {
            get 
            { 
                return m_precision; 
            }
            
            set 
            { 
                m_precision = value; 
            }
        }
        public int Scale
        {
            get 
            { 
                return m_scale; 
            }
            
            set 
            { 
                m_scale = value; 
            }
        }

        public IECType TypeForColumn
        {
            get 
            { 
                return m_typeForColumn; 
            }
            
            set 
            { 
                m_typeForColumn = value; 
            }
        }
        public IECType SampledTypeForColumn
        {
            get 
            { 
                return m_sampledTypeForColumn; 
            }
            
            set 
            { 
                m_sampledTypeForColumn = value; 
            }
        }

        public int NumberOfSpatialDimensions
        {
            get 
            { 
                return m_numberOfSpatialDimensions; 
            }
            
            set 
            { 
                m_numberOfSpatialDimensions = value; 
            }
        }

        public bool IsPartOfPrimaryKey
        {
            get 
            { 
                return m_partOfPrimaryKey; 
            }
        
            set 
            { 
                m_partOfPrimaryKey = value; 
            }
        }

        public bool IsSpatiallyIndexed
        {
            get 
            { 
                return m_hasSpatialIndex; 
            }

            set
            { 
                m_hasSpatialIndex = value; 
            }
        }

        public IOgcCoordinateReferenceSystem CoordinateReference
        {
            get
            {
                return m_coordinateRef;
            }

            set
            {
                m_coordinateRef = value;
            }
        }

        public int SRID
        {
            get
            {
                return m_srid;
            }

            set
            {
                m_srid = value;
            }
        }

        public double Tolerance
        {
            get
            {
                return m_tolerance;
            }
            set
            {
                m_tolerance = value;
            }
        }

        /// <summary>
        /// Both constructors set the same defaults: editable and nullable are true, numeric sizes
        /// are 0, and the constraint list starts empty. Any change to the defaults must be made in
        /// both.
        /// </summary>
        public ECColumnInfo(string tableName, string columnName, ECRelationalDataTypes relationalDataType,  ECRelationalDataTypes elementType, string columnType)
            :
            base(tableName, columnName, relationalDataType, elementType, columnType)
        {
            m_defaultValue         = null;
            m_editable             = true;
            m_nullable             = true;
            m_length               = 0;
            m_precision            = 0;
            m_scale                = 0;
            m_typeForColumn        = null;
            m_sampledTypeForColumn = null;
            m_numberOfSpatialDimensions = 0;
            m_coordinateRef = null;
            m_srid = 0;
            m_partOfPrimaryKey     = false;
            m_hasSpatialIndex = false;
            m_isHidden = false;
            m_constraintInfo       = new ArrayList();
            m_isAssociatedPropertyValid = false;
            m_associatedProperty = null;
        }

        public ECColumnInfo(string tableName, string columnName, ECRelationalDataTypes relationalDataType)
            :
            base(tableName, columnName, relationalDataType)
        {
            m_defaultValue         = null;
            m_editable             = true;
            m_nullable             = true;
            m_length               = 0;
            m_precision            = 0;
            m_scale                = 0;
            m_typeForColumn        = null;
            m_sampledTypeForColumn = null;
            m_numberOfSpatialDimensions = 0;
            m_coordinateRef = null;
            m_srid = 0;
            m_partOfPrimaryKey     = false;
            m_hasSpatialIndex = false;
            m_isHidden = false;
            m_constraintInfo       = new ArrayList();
            m_isAssociatedPropertyValid = false;
            m_associatedProperty = null;
        }

        #region implementation of IECColumnInfo
        /// <summary>
        /// The live list is returned, so callers add constraints to it directly.
        /// </summary>
        public System.Collections.IList ConstraintInfo
        {
            get 
            { 
                return m_constraintInfo; 
            }
        }

        public override IECColumnDefinition Clone()
        {
            ECColumnInfo newClone = new ECColumnInfo(this.TableName, 
                                                         this.ColumnName, 
                                                         this.DataType, 
                                                         this.ElementType,
                                                         this.ColumnType
                                                    );

            // The constraint list is shared rather than copied, so adding a constraint to the
            // clone also changes the original. The associated property and reference types are
            // shared the same way.
            newClone.m_constraintInfo         = m_constraintInfo;
            newClone.m_coordinateRef = m_coordinateRef;
            newClone.m_srid = m_srid;
            newClone.m_defaultValue           = m_defaultValue;
            newClone.m_editable               = m_editable;
            newClone.m_hasSpatialIndex = m_hasSpatialIndex;
            newClone.m_length                 = m_length;
            newClone.m_nullable               = m_nullable;
            newClone.m_partOfPrimaryKey       = m_partOfPrimaryKey;
            newClone.m_precision              = m_precision;
            newClone.m_scale                  = m_scale;
            newClone.m_tolerance              = m_tolerance;
            newClone.m_typeForColumn          = m_typeForColumn;
            newClone.m_sampledTypeForColumn   = m_sampledTypeForColumn;
            newClone.m_numberOfSpatialDimensions = m_numberOfSpatialDimensions;
            newClone.m_isHidden               = m_isHidden;
            newClone.m_associatedProperty     = m_associatedProperty;
            newClone.m_isAssociatedPropertyValid = m_isAssociatedPropertyValid;
            return newClone;
        }

        #endregion
    }
}
