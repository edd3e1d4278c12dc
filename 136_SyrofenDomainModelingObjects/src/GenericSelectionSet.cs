using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// A collection of ModelingElements that for which an alternate output unit type is stored.  Some (generic) ModelingElements, specifically DomainElements,
    /// order their collections based on the selection set (e.g  rows in a DomainElementProperty editor are ordered by selection  set - alias when
    /// SelectionSet type is alias).
    /// </summary>
    internal class GenericSelectionSet : SelectionSetBase
    {
        #region Constructors

        /// <summary>
        /// Selection set with no type-specific behaviour; membership and storage come from
        /// SelectionSetBase.
        /// </summary>
        public GenericSelectionSet(int id, IModelingElementManager manager, IModelingElementDataBroker modelingElementDataBroker) :
			base(id, manager, modelingElementDataBroker) { }
        #endregion
    }
}
