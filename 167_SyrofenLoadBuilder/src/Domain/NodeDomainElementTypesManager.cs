/*
 * Holds the node element type IDs taken from the context as a plain list whose elements are the
 * integer IDs themselves.
 */
using System;

using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.Domain
{
    [DataElementTypeAttribute(DataElementTypes.NodeDomainElementType)]
    public class NodeDomainElementTypesManager : ObjectListManagerBase
    {
        #region Constructors

        /// <summary>
        /// Adds one element per ID, in the context's order. Each Add passes the ID as the only
        /// argument, and NewElement hands it back unchanged.
        /// </summary>
        public NodeDomainElementTypesManager(InputDataContext context)
        {
            for (int i = 0; i < context.NodeDomainElementTypeIDs.Count; i++)
            {
                Add(new object[] { context.NodeDomainElementTypeIDs[i] });
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// No fields are exposed; each call returns a new, empty collection.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            return new FieldCollection();
        }

        public override Type ElementType
        {
            get { return typeof(int); }
        }

        protected override object NewElement(object[] aarrayArgs)
        {
            return aarrayArgs[0];
        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }

        #endregion Public Methods
    }
}
