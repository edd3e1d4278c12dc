using System;

using Syrofen.Support.Support;

using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// Represents a generic support element, which has only base functionality.  Such an element does not specialize its type
    /// made up of support element types.  Such an element does not specialize its functionality based on Type.
    /// </summary>
    internal sealed class GenericSupportElement : SupportElementBase
    {
        #region Constructors

        /// <summary>
        /// Support element with only base behaviour; all data access goes through the given manager
        /// and broker.
        /// </summary>
        public GenericSupportElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker supportElementManagerDataBroker) :
            base(id, manager, supportElementManagerDataBroker) { }
        #endregion
    }
}
