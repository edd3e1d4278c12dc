/*
 * Abstract base that joins the element-list-manager element behaviour to the IElementIdSet
 * contract. Subclasses must supply the ElementIds collection.
 */
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    ///     Implements IElementIdSet interface.
    /// </summary>
    public abstract class ElementIdSetBase : ElementListManagerElementBase, IElementIdSet
    {
        public abstract HmIDCollection ElementIds
        {
            get;
        }

        #region Construction
                
        /// <summary>
        /// Passes the id and owning manager to the base unchanged.
        /// </summary>
        public ElementIdSetBase(int id, IElementListManager manager)
            : base(id, manager)
        { }

        #endregion
    }
}
