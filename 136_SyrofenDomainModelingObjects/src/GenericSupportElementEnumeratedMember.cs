using System;

using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// Enumerated member of a support element field; its member fields resolve by name and element
    /// type id.
    /// </summary>
    public sealed class GenericSupportElementEnumeratedMember : EnumeratedMemberBase
    {
        private IFieldManager attributeManager;

        public GenericSupportElementEnumeratedMember(IEnumeratedTypeMember  enumeratedTypeMember, Syrofen.Support.Support.IField parentAttribute, int elementTypeId,
            IFieldManager attributeManager )  : base (enumeratedTypeMember, parentAttribute, elementTypeId)
        {
            this.attributeManager = attributeManager;
        }


        /// <summary>
        /// Constructs new instance of an attribute.  This enables this class and all base classes within an assembly to construct
        /// objects of the appropriate return type.
        /// </summary>
        /// <param name="attributeTypeName">The name of the member attribute type.</param>
        /// <returns>The newly created Attribute object.</returns>
        protected override Syrofen.Support.Support.IField NewField(string attributeTypeName)
        {
            // The element type id limits the lookup, so the same name under a different support
            // element type is not matched.
            return FieldManager.SupportElementField(attributeTypeName, ElementTypeID);
        }

        /// <summary>
        /// Gets the attribute manager for this element.
        /// </summary>
        private IFieldManager FieldManager
        {
            get { return attributeManager; }
        }

    }
}
