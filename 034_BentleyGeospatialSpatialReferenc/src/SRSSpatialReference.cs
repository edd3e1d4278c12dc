namespace Bentley.Geospatial.SpatialReferenceSystems
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;

    /// <summary>
    /// The base of the spatial references: a described object (name, description, authority)
    /// in a main group of spatial references.
    /// </summary>
    [Serializable]
    public class SRSSpatialReference : CDescribedObject, IOgcSpatialReference
    {
        private IOgcSpatialReferenceGroupIdentifier m_mainGroup;

        public IOgcSpatialReferenceGroupIdentifier MainGroup
        {
            get { return m_mainGroup; }
            set { m_mainGroup = value; }
        }

        public IOgcSpatialReferenceGroupIdentifier GetMainGroup()
        {
            return m_mainGroup;
        }

        public bool SetMainGroup(IOgcSpatialReferenceGroupIdentifier group)
        {
            m_mainGroup = group;
            return true;
        }

        /// <summary>
        /// A spatial reference of its own kind knows no definition to convert through: a coordinate
        /// converts only to this same reference, where it stays as it is.
        /// </summary>
        public virtual bool ConvertTo(IOgcSpatialReference toSpatialReference, IOgcCoordinate coordinate)
        {
            return ReferenceEquals(toSpatialReference, this);
        }
    }
}
