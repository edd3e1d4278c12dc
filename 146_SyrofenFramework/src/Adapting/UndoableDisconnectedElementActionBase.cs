using System;

using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Base for undo actions on disconnected elements; the whole label comes from ActionLabel and
    /// ElementLabel.
    /// </summary>
    public abstract class UndoableDisconnectedElementActionBase : UndoableActionBase
    {

        #region Constructors
        /// <summary>
        /// Empty constructor for <see cref="UndoableDisconnectedElementActionBase"/>
        /// </summary>
        public UndoableDisconnectedElementActionBase()
        {
        }
        #endregion


        #region Public Members
        /// <summary>
        /// A <see cref="T:System.String" /> that will describe the action within the
        /// <see cref="IDocumentChangeManager">document change manager.</see>.
        /// </summary>
        public override string Label
        {
            get
            {
                // The undo label combines the two abstract parts, so each subclass must supply
                // both ActionLabel and ElementLabel.
                return TextManager.Current[ "hfa.UndoableDisconnectedElementActionActionLabelElementLabel", ActionLabel, ElementLabel ];
            }
        }

        #endregion


        #region Detailed Members
        #region Overrides

        #endregion
        #endregion

        #region Protected Members
        #region Instance Variables

        /// <summary>
        /// A <see cref="T:System.String" /> with the action label.
        /// </summary>
        protected abstract string ActionLabel
        {
            get;
        }


        /// <summary>
        /// A <see cref="T:System.String"/> with the element label.
        /// </summary>
        protected abstract string ElementLabel
        {
            get;
        }

        #endregion
        #endregion

    }
}
