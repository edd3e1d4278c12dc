/*
 * Holds query metadata types and the event handler that object storage attaches to its insert and
 * update events. Bounds and DimensionInformation only carry values. On insert, the handler fills
 * the root instance's generated properties, then walks its struct and array-of-struct property
 * values. It passes each child with its parent's primary key values to Module1.bnq and recurses
 * with the child's own keys. On update, the same walk runs without touching the root. A cache
 * keyed by class name records sequence lookups, misses included.
 */
namespace Bentley.EngineeringContent.Storage.Oracle {
    
    using System;
    
    
    /// <summary>
    /// Represents a named value range that is greater than or equal to a lower bound and less
    /// than or equal to the upper bound.
    /// </summary>
    public class Bounds {
        
        /// <summary>
        /// The name of the parameter.
        /// </summary>
        public string Name;
        
        /// <summary>
        /// The lower bound of the value range.
        /// </summary>
        public double LowerBound;
        
        /// <summary>
        /// The upper bound of the value range.
        /// </summary>
        public double UpperBound;
        
        /// <summary>
        /// The tolerance of a value.
        /// </summary>
        public double Tolerance;
    }
    
    /// <summary>
    /// Provides metadata for an item to retrieve from the database.
    /// </summary>
    public class DimensionInformation {

        private string m_sql;

        /// <summary>
        /// Stored next to Sql as a separate string, and neither property derives or checks its
        /// value.
        /// </summary>
        private string m_sql2D;
        
        /// <summary>
        /// The query parameters and their lower/upper bounds.
        /// </summary>
        public System.Collections.Generic.IList<Bounds> Parameters;
        
        /// <summary>
        /// The tolerance for all of the query parameters.
        /// </summary>
        public double Tolerance;
        
        /// <summary>
        /// The SRID as the dimension object uses.
        /// </summary>
        public int SRID;
        
        /// <summary>
        /// Indicates whether the SRID is 3D.
        /// </summary>
        public bool SRIDIs3D;

        /// <summary>
        /// The query
        /// </summary>
        public string Sql
        {
            get { return m_sql; }
            set { m_sql = value; }
        }

        /// <summary>
        /// The 2D query
        /// </summary>
        public string Sql2D
        {
            get { return m_sql2D; }
            set { m_sql2D = value; }
        }
    }
    
    public partial class ECOracleRelationalStorageEventHandler {
        
        private Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECQueryDefinition m_sequenceQuery;

        /// <summary>
        /// Cache keyed by class name. StringDictionary compares keys case-insensitively, so names
        /// that differ only in case share one entry.
        /// </summary>
        private System.Collections.Specialized.StringDictionary m_sequenceList;
        
        /// <summary>
        /// Caches FindSequenceInPropertyCollection results and stores an empty string for a miss,
        /// so the search runs once per class name. Example: the first call finds nothing, stores ""
        /// and returns null, and a later call sees "" and returns null without searching.
        /// </summary>
        private string GetSequenceForClass(Bentley.ECObjects.Schema.IECClass key) {
            string sequenceName = m_sequenceList[key.Name];
            if ((null == sequenceName)) {
                string sequence = this.FindSequenceInPropertyCollection(key);
                sequenceName = sequence;

                if ((null == sequence)) {
                    sequence = string.Empty;
                }
                // Reached only when no entry exists, so Add never meets a duplicate key.
                m_sequenceList.Add(key.Name, sequence);
            }
            else if ((string.Empty == sequenceName)) {
                sequenceName = null;
            }
            return sequenceName;
        }
        
        private void ProcessPropertyValueCollectionAssignSubFeatureIds(Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECRelationalStorageSession session, Bentley.ECObjects.Instance.IECNamedValueContainer parent, System.Collections.Generic.IList<string> pkValues) {
            // A null or empty key list ends the walk here, which is also how recursion stops for
            // children with no key values.
            if ((null != pkValues)
                        && (0 != pkValues.Count)) {
                foreach (Bentley.ECObjects.Instance.IECPropertyValue PropVal in parent) {
                    Bentley.ECObjects.Instance.IECStructValue structInstance = (PropVal as Bentley.ECObjects.Instance.IECStructValue);
                    Bentley.Ogc.Geometry.IOgcGeometry geom = (PropVal as Bentley.Ogc.Geometry.IOgcGeometry);
                    // Geometry values are excluded even when they also implement the struct or
                    // array interface.
                    if (((null != structInstance)
                                && (null == geom))) {
                        global::Module1.bnq(structInstance, parent, pkValues);
                        System.Collections.Generic.IList<string> childSubFeatureIds = OracleMethods.GetPrimaryKeyValues(structInstance);
                        this.ProcessPropertyValueCollectionAssignSubFeatureIds(session, structInstance, childSubFeatureIds);
                    }
                    else {
                        Bentley.ECObjects.Instance.IECArrayValue arrayParent = (PropVal as Bentley.ECObjects.Instance.IECArrayValue);
                        if (((null != arrayParent)
                                    && (null == geom))) {
                            foreach (Bentley.ECObjects.Instance.IECPropertyValue EnumItem in arrayParent) {
                                structInstance = (EnumItem as Bentley.ECObjects.Instance.IECStructValue);
                                if ((null == structInstance)) {
                                    // Stops at the first item that is not a struct, so arrays of
                                    // primitives are skipped, and items after a non-struct are
                                    // never visited.
                                    break;
                                }
                                global::Module1.bnq(structInstance, parent, pkValues);
                                // Array items get their generated properties filled before their
                                // own key values are read, while direct struct members above skip
                                // this call.
                                this.UpdateGeneratedProperties(session, structInstance);
                                System.Collections.Generic.IList<string> childSubFeatureIds = OracleMethods.GetPrimaryKeyValues(structInstance);
                                this.ProcessPropertyValueCollectionAssignSubFeatureIds(session, structInstance, childSubFeatureIds);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// m_sequenceList must exist before any GetSequenceForClass call, because that method
        /// indexes it without a null check.
        /// </summary>
        public ECOracleRelationalStorageEventHandler() {
            m_sequenceQuery = null;
            m_sequenceList = new System.Collections.Specialized.StringDictionary();
        }

        public void InsertingObjectGenerateNumericIdEventHandler(Bentley.EngineeringContent.Storage.IECInsertableStorage eventGenerator, Bentley.EngineeringContent.Storage.ECInsertingObjectEventArgs args) {
            Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECObjectToRelationalStorage objectToRelationalStorage = (eventGenerator as Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECObjectToRelationalStorage);
            // Events raised by other storage types, or with no session, are ignored without error.
            if ((null != objectToRelationalStorage)) {
                Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECRelationalStorageSession session = objectToRelationalStorage.RelationalStorageSession;
                if ((null != session)) {
                    Bentley.ECObjects.Instance.IECInstance instance = args.Instance;
                    // Runs before the key values are read on the next line, so the walk sees
                    // whatever this call assigns to the root.
                    this.UpdateGeneratedProperties(session, instance);
                    this.ProcessPropertyValueCollectionAssignSubFeatureIds(session, instance, OracleMethods.GetPrimaryKeyValues(instance));
                }
            }
        }
        
        public void UpdatingObjectGenerateIdEventHandler(Bentley.EngineeringContent.Storage.IECUpdateableStorage eventGenerator, Bentley.EngineeringContent.Storage.ECUpdatingObjectEventArgs args) {
            Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECObjectToRelationalStorage objectToRelationalStorage = (eventGenerator as Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECObjectToRelationalStorage);
            if ((null != objectToRelationalStorage)) {
                Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECRelationalStorageSession session = objectToRelationalStorage.RelationalStorageSession;
                if ((null != session)) {
                    Bentley.ECObjects.Instance.IECInstance instance = args.Instance;
                    System.Collections.Generic.IList<string> pkValues = OracleMethods.GetPrimaryKeyValues(instance);
                    // Unlike the insert handler, this leaves the root's generated properties as
                    // they are, and only nested array items receive UpdateGeneratedProperties.
                    this.ProcessPropertyValueCollectionAssignSubFeatureIds(session, instance, pkValues);
                }
            }
        }
    }
}
