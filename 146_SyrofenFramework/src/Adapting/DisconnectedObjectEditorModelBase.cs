/*
 * Reads elements by index from an object list manager and inserts new elements at the current
 * position through the manager's ordered-list interface.
 */
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Adapting
{
	public abstract class DisconnectedObjectEditorModelBase : DisconnectedElementEditorModelBase
	{
        #region Public Methods

        #region Construction and Finalization

        public DisconnectedObjectEditorModelBase(string astringName, IObjectListManager amanager, NumericPresentationManager anpm) :
            base(astringName, amanager, anpm)
        {}
        #endregion
        #endregion

        #region Internal Members

        
        protected override object ElementAt(int aiIndex)
        {
            return ((IObjectListManager)ElementManager).Elements()[aiIndex];
        }
        
        protected override object InsertNewElement(object[] args)
        {
            // Requires the manager to also implement IOrderedListManager; the insert targets the
            // current position, which InsertNewCore then keeps.
            return ((IOrderedListManager)ElementManager).Insert(Position, args);
        }
        #endregion
    }
}
