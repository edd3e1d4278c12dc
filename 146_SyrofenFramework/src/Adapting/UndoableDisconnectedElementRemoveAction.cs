#region Namespaces

using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.Framework.Adapting
{
    public class UndoableDisconnectedElementRemoveAction : UndoableDisconnectedElementActionBase
    {
        #region Constructors
        public UndoableDisconnectedElementRemoveAction()
        {
            // Constructing this action always throws, so no instance can exist; every member below
            // throws as well.
            throw new InvalidOperationException();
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
                return TextManager.Current[ "hfa.UndoableDisconnectedElementRemoveActionLabel" ];
            }
        }

        /// <summary>
        /// A <see cref="T:System.String"/> with the element label.
        /// </summary>
        protected override string ElementLabel
        {
            get
            {
                // Gives an empty element label, so the undo label holds only the action text.
                return string.Empty;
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
        /// Redo the action for undoable disconnected element remove.
        /// </summary>
        protected override void RedoActionBasic()
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Undo the action for undoable disconnected element remove.
        /// </summary>
        protected override void UndoActionBasic()
        {
            throw new InvalidOperationException();
        }

        #endregion  // Details
        #endregion

    }
}
