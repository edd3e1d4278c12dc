/*
 * Gives projection parameter types an authority-independent id on top of the quantity-type data
 * inherited from CQuantityType. The id constructor fills the type from
 * SRSPredefinedProjectionParameterTypes and falls back to the id alone, the same way
 * SRSCartographicProjectionParameter.GetParameterType does. The CompleteWith overloads all end in
 * CompleteWithQuantityType. IsEquivalentTo requires matching ids before comparing the
 * quantity-type part.
 */
using System.Collections;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Base of the projection parameter types: a quantity type that carries its authority-independent id.
    /// </summary>
    public class SRSCartographicProjectionParameterType : CQuantityType, IOgcCartographicProjectionParameterType
    {
        private IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID m_id;

        public SRSCartographicProjectionParameterType()
        {
        }

        /// <summary>A type whose id, value type and unit type come from the predefined table.</summary>
        public SRSCartographicProjectionParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id, IOgcSRSObjectFactory objectFactory)
        {
            // Construct returns false when the table has no entry for this id; the type then gets
            // the id alone, and from it a default name.
            if (!SRSPredefinedProjectionParameterTypes.Construct(this, id, objectFactory))
                SetAuthorityIndependentID(id);
        }

        public IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID AuthorityIndependentID
        {
            get { return GetAuthorityIndependentID(); }
            set { SetAuthorityIndependentID(value); }
        }

        public virtual IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID GetAuthorityIndependentID()
        {
            return m_id;
        }

        /// <summary>
        /// The name is set only while it is empty. For example, setting False_easting on an unnamed
        /// type names it "False_easting", but a later change to False_northing keeps that name. The
        /// result is always true.
        /// </summary>
        public virtual bool SetAuthorityIndependentID(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID authorityIndependentID)
        {
            m_id = authorityIndependentID;
            if (string.IsNullOrEmpty(GetName()))
                SetName(authorityIndependentID.ToString());
            return true;
        }

        public bool CompleteWith(IOgcCartographicProjectionParameterType other, bool copyOptionals, bool deepComplete, ArrayList errors)
        {
            // Completion acts on the quantity-type part only; the id is never copied from other.
            return CompleteWithQuantityType(other, copyOptionals, errors);
        }

        public bool CompleteWith(IOgcCartographicProjectionParameterType other, bool copyOptionals, bool deepComplete)
        {
            return CompleteWith(other, copyOptionals, deepComplete, null);
        }

        public bool CompleteWith(IOgcCartographicProjectionParameterType other, bool copyOptionals)
        {
            return CompleteWith(other, copyOptionals, false, null);
        }

        /// <summary>
        /// The shorter overloads default copyOptionals and deepComplete to false and errors to
        /// null.
        /// </summary>
        public bool CompleteWith(IOgcCartographicProjectionParameterType other)
        {
            return CompleteWith(other, false, false, null);
        }

        public bool IsEquivalentTo(IOgcCartographicProjectionParameterType other, ArrayList errors)
        {
            // A null other or a different id fails at once without adding anything to errors; only
            // IsEquivalentToQuantityType can report reasons.
            return other != null && other.GetAuthorityIndependentID() == GetAuthorityIndependentID()
                && IsEquivalentToQuantityType(other, errors);
        }

        public bool IsEquivalentTo(IOgcCartographicProjectionParameterType other)
        {
            return IsEquivalentTo(other, null);
        }

        public static IOgcCartographicProjectionParameterType GetParameterType(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id)
        {
            // Same provider, factory and predefined-table order as the helper it calls.
            return SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, id);
        }

        protected virtual void CleanUp()
        {
        }
    }
}
