using System;
using Syrofen.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Identifies an annotation contained by a model.  An example of an
    /// annotation element would be a label.  
    /// </summary>
    public struct AnnotationElementID
    {
        /// <summary>
        /// The AnnotationID for this AnnotationElementID.
        /// </summary>
        private Int32 m_annotationId;
        
        /// <summary>
        /// The ElementID for this AnnotationElementID.  This member may be zero if not
        /// needed.
        /// </summary>
        private Int32 m_elementId;

        public AnnotationElementID(Int32 annotationId, Int32 elementId)
        {
            m_annotationId = annotationId;
            m_elementId = elementId;
        }

        public static AnnotationElementID Empty
        {
            // This matches default(AnnotationElementID), so zero-initialized fields compare equal
            // to Empty.
            get { return new AnnotationElementID(0, 0); }
        }

        /// <summary>
        /// Do not change either ID while this value is stored as a dictionary key, because its hash
        /// would change and the entry could no longer be found.
        /// </summary>
        public Int32 AnnotationID
        {
            get { return m_annotationId; }
            set { m_annotationId = value; }
        }
 
        public Int32 ElementID
        {
            get { return m_elementId; }
            set { m_elementId = value; }
        }
 
        public override bool Equals(Object obj)
        {
            if (!(obj is AnnotationElementID))
                return false;

            return this == (AnnotationElementID)obj;
        }

        public override int GetHashCode()
        {
            // Both fields feed the hash, so equal IDs hash equally. For example, annotation 5 with
            // element 1 gives 2148. Annotation 2148 with element 0 collides with it, so lookups
            // rely on equality to tell them apart.
            return 2143 * ElementID + AnnotationID;
        }

        public static bool operator ==(AnnotationElementID lhs, AnnotationElementID rhs)
        {
            if ((object)lhs == null || (object)rhs == null)
            {
                if ((object)lhs == null && (object)rhs == null)
                {
                    return true;
                }
                return false;
            }

            bool bResult = lhs.AnnotationID == rhs.AnnotationID;
            bResult &= lhs.ElementID == rhs.ElementID;
            return bResult;
        }

        public static bool operator !=(AnnotationElementID lhs, AnnotationElementID rhs)
        {
            return !(lhs == rhs);
        }
    }
}
