#region Namespaces

using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;

#endregion

namespace Syrofen.Framework.Adapting
{
    public class UndoableDisconnectedElementModifyAction : UndoableDisconnectedElementActionBase
    {
        #region Constructors

        /// <summary>
        /// The constructor for the <see cref="UndoableDisconnectedElementModifyAction"/>.
        /// </summary>
        /// <param name="aobject">The object that will be modified on each redo and undo.</param>
        /// <param name="apmBefore">The state of the object before the modify action.</param>
        /// <param name="apmAfter">The state of the object after the modify action.</param>
        public UndoableDisconnectedElementModifyAction(object aobject, PropertyMap apmBefore, PropertyMap apmAfter )
		{
            // The object is held by reference, and every undo and redo writes the property maps
            // back onto this same instance.
            m_object = aobject;
			m_propertymapAfter = apmAfter;
			m_propertymapBefore = apmBefore;
		}

		#endregion

		#region Public Members

		#endregion

		#region Detailed Members
		#region Overrides

        #endregion
		#endregion

		#region Protected Members
		#region Instance Variables

		/// <summary>
		/// A <see cref="T:System.String"/> with the action label.
		/// </summary>
		protected override string ActionLabel
		{
			get
			{
				return TextManager.Current[ "hfa.UndoableDisconnectedElementModifyActionLabel" ];
			}
		}

        /// <summary>
        /// The object that will be modified on each redo and undo.
        /// </summary>
        protected object Element
        {
            get
            {
                return m_object;
            }
        }

		#endregion  // Instance Variables


		#region Details
		/// <summary>
		/// Handles behavior specific to each type of UndoableDisconnectedElementActionBase.
		/// </summary>
		protected override void DoActionBasic()
        {
            throw new InvalidOperationException();
		}

		/// <summary>
		/// A <see cref="T:System.String"/> with the element label.
		/// </summary>
		protected override string ElementLabel
		{
			get
			{
                if ( Element is ILabeled )
                {
                    return ( ( ILabeled ) Element ).Label;
                }

                // Objects without ILabeled fall back to ToString for the undo label.
                return Element.ToString();
			}
		}

        /// <summary>
        /// Redo the action for undoable disconnected element modify.
        /// </summary>
        protected override void RedoActionBasic()
        {
            // Redo reapplies the after-state map, and undo applies the before-state map. The two
            // maps must describe the same properties, or undo leaves some after-values in place.
            m_propertymapAfter.RestoreTo( m_object );
        }

        /// <summary>
        /// Undo the action for undoable disconnected element modify.
        /// </summary>
        protected override void UndoActionBasic()
        {
            m_propertymapBefore.RestoreTo( m_object );
        }

		object m_object;
		PropertyMap m_propertymapAfter;
		PropertyMap m_propertymapBefore;

		#endregion  // Details
		#endregion

	}
}
