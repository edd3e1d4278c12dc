/*
 * Holds the state that geographic, projected and local coordinate reference systems share, each
 * value with both a property and virtual get/set methods. The properties read and write the fields
 * directly, so a subclass that overrides GetX or SetX is not seen through the property. Equality
 * is left to subclasses: both convenience overloads forward to the abstract IsEqualTo.
 */
using System.Collections;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// What the geographic, projected and local coordinate reference systems hold alike: the main group,
    /// the dimensions (2 or 3), the coordinate system kind and the scope, and the equality overloads that
    /// come down to each system's own IsEqualTo.
    /// </summary>
    public abstract class SRSCoordinateReferenceSystemBase : CDescribedObject
    {
        private IOgcSpatialReferenceGroupIdentifier m_mainGroup;
        /// <summary>
        /// A new system counts as two-dimensional until it is told otherwise.
        /// </summary>
        private int m_dimensions = 2;
        private IOgcCoordinateSystemKind m_kind;
        private string m_scope;

        /// <summary>
        /// The properties bypass the virtual methods; code that should see overrides has to call
        /// the methods.
        /// </summary>
        public IOgcSpatialReferenceGroupIdentifier MainGroup { get { return m_mainGroup; } set { m_mainGroup = value; } }
        public virtual IOgcSpatialReferenceGroupIdentifier GetMainGroup() { return m_mainGroup; }
        public virtual bool SetMainGroup(IOgcSpatialReferenceGroupIdentifier group) { m_mainGroup = group; return true; }

        public int Dimensions { get { return m_dimensions; } set { m_dimensions = value; } }
        public virtual int GetDimensions() { return m_dimensions; }
        /// <summary>
        /// The value is stored even when it is out of range, and only the result reports it:
        /// SetDimensions(4) keeps 4 and returns false. The Dimensions setter gives no such result.
        /// </summary>
        public virtual bool SetDimensions(int dimensions) { m_dimensions = dimensions; return dimensions == 2 || dimensions == 3; }

        public IOgcCoordinateSystemKind CoordinateSystemKind { get { return m_kind; } set { m_kind = value; } }
        public virtual IOgcCoordinateSystemKind GetCoordinateSystemKind() { return m_kind; }
        public virtual bool SetCoordinateSystemKind(IOgcCoordinateSystemKind kind) { m_kind = kind; return true; }

        public string Scope { get { return m_scope; } set { m_scope = value; } }
        public virtual string GetScope() { return m_scope; }
        public virtual bool SetScope(string scope) { m_scope = scope; return true; }

        public abstract bool IsEqualTo(IOgcCoordinateReferenceSystem other, ArrayList errors);
        public bool IsEqualTo(IOgcCoordinateReferenceSystem other, bool checkDatumTransformations, ArrayList errors) { return IsEqualTo(other, errors); }
        /// <summary>
        /// Passes null for errors, so no reasons are collected.
        /// </summary>
        public bool IsEqualTo(IOgcCoordinateReferenceSystem other) { return IsEqualTo(other, null); }
    }
}
