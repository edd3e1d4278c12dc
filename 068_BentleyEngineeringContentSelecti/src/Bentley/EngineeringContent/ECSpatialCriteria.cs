using System;
using System.IO;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.Ogc.Geometry;
using Bentley.EngineeringContent.SelectionCriteria;
using System.Globalization;

namespace Bentley.EngineeringContent
    {
    /// <summary>
    /// Describes a query operation to find instances in which a spatial property
    /// of a specific type matches a criteria
    /// </summary>
    [Serializable]
    public class ECSpatialCriteria :
        ECPropertyValueCriteria,
        IECSpatialCriteria
        {
        /// <summary>
        /// Creates ECSpatialCriteria with the given property name, and property type
        /// </summary>
        /// <param name="propertyName">name of the spatial property</param>
        /// <param name="propertyType">type of the property</param>
        /// <param name="spatialOperator">spatial comparison operator for the query</param>
        public ECSpatialCriteria (string propertyName, IECType propertyType, ECSpatialComparisonOperations spatialOperator)
            : base (propertyName, propertyType)
            {
            // The base constructor has already thrown for these cases, so these checks never fire;
            // note that an empty name would report ArgumentNullException here rather than the
            // base's ArgumentException.
            if (String.IsNullOrEmpty (propertyName))
                {
                throw new ArgumentNullException ("propertyName");
                }
            if (null == propertyType)
                {
                throw new ArgumentNullException ("propertyType");
                }

            m_spatialComparisonOperator = spatialOperator;
            }

        /// <summary>
        /// Retrieves the spatial comparison operator
        /// </summary>
        public virtual ECSpatialComparisonOperations SpatialOperator
            {
            get { return m_spatialComparisonOperator; }
            set { m_spatialComparisonOperator = value; }
            }

        /// <summary>
        /// Retrieve the geometry to use with the spatial operator to find all EC instances
        /// that match
        /// </summary>
        public virtual IOgcGeometry Geometry
            {
            get { return m_geometry; }
            set { m_geometry = value; }
            }

        #region ICloneable Members
        /// <summary>
        /// Produces a sliced version of the object, disguising the object's static
        /// ECType as object instead of IECSpatialCriteria. For object-slicing clarification
        /// see IECCriteria.Clone()
        /// </summary>
        /// <returns>sliced (object typecast) clone of the object
        /// </returns>
        object ICloneable.Clone ()
            {
            // Both explicit interface Clone members forward to the public virtual Clone, so a
            // subclass override is used by every clone path.
            return this.Clone ();
            }
        #endregion

        #region IECCriteria Members

        IECCriteria IECCriteria.Clone ()
            {
            return this.Clone ();
            }

        /// <summary>
        /// Produces a statically sliced version of the object, disguising the object's static
        /// ECType as IECSpatialCriteria instead of ECSpatialCriteria. For object-slicing clarification
        /// see IECCriteria.Clone()
        /// </summary>
        /// <returns>IECSpatialCriteria sliced (object typecast) clone of the object
        /// </returns>
        public virtual IECSpatialCriteria Clone ()
            {
            // The clone shares the same IECType instance; only the geometry and the property
            // context are copied.
            ECSpatialCriteria clonedCriteria = new ECSpatialCriteria (this.PropertyName, this.PropertyType, this.SpatialOperator);
            if (null != m_geometry)
                {
                // The geometry is cast to ICloneable without a check, so a geometry that does not
                // implement ICloneable throws InvalidCastException here; a Clone result that is
                // not an IOgcGeometry leaves the clone's Geometry null.
                clonedCriteria.Geometry = ((ICloneable)m_geometry).Clone () as IOgcGeometry;
                }
            if (null != this.PropertyContext)
                {
                clonedCriteria.PropertyContext = this.PropertyContext.Clone ();
                }
            return clonedCriteria;
            }
        #endregion

        /// <summary>
        /// Prints the criteria state to the output, for debugging purposes
        /// </summary>
        /// <param name="output">output device</param>
        /// <param name="linePrefix">indent prefix to keep children in line</param>
        public override void Dump (System.IO.TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);

            // InvariantCulture keeps the dump text the same whatever the current thread culture.
            String stringBuffer = String.Format (CultureInfo.InvariantCulture, "{0}IECSpatialCriteria.SpatialOperator = <{1}>", linePrefix, this.SpatialOperator);
            output.WriteLine (stringBuffer);

            stringBuffer = String.Format (CultureInfo.InvariantCulture, "{0}IECSpatialCriteria.Geometry:", linePrefix);
            output.WriteLine (stringBuffer);
            if (null != this.Geometry)
                {
                IECDump dumpableGeometry = this.Geometry as IECDump;
                if (null != dumpableGeometry)
                    {
                    // The geometry dumps with the same prefix as this criteria, not an indented
                    // one, unlike the "  " lines written for the other cases.
                    dumpableGeometry.Dump (output, linePrefix);
                    }
                else
                    {
                    // Geometry without IECDump support is reported by its runtime type name
                    // instead of being skipped silently.
                    stringBuffer = String.Format (CultureInfo.InvariantCulture, "{0}  {1} doesn't support dumping", linePrefix, m_geometry.GetType ());
                    output.WriteLine (stringBuffer);
                    }
                }
            else
                {
                stringBuffer = String.Format (CultureInfo.InvariantCulture, "{0}  NOT SET", linePrefix);
                output.WriteLine (stringBuffer);
                }
            }

        // members
        private ECSpatialComparisonOperations m_spatialComparisonOperator;
        private IOgcGeometry m_geometry;
        }
    }
