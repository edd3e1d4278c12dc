#region Namespaces

using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;

#endregion

namespace Syrofen.Framework.Adapting
{
    public class UndoableDisconnectedElementAddAction : UndoableDisconnectedElementActionBase
    {
        #region Constructors

        /// <summary>
        /// Normal constructor for <see cref="UndoableDisconnectedElementAddAction"/>
        /// </summary>
        public UndoableDisconnectedElementAddAction(IDisconnectedElementManager amanager, int aiPosition, object[] aarrayArgs)
        {
            m_idisconnectedelementmanager = amanager;
            m_intElementPosition = aiPosition;
            m_arrayArgs = aarrayArgs;
            // The label is taken at construction, so an element must already exist at aiPosition
            // when this is built. Later renames do not change the undo label.
            m_elementLabel = ((IElementListManager)m_idisconnectedelementmanager).ElementAt(m_intElementPosition).Label;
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
                return TextManager.Current[ "hfa.UndoableDisconnectedElementAddActionLabel" ];
            }
        }

        /// <summary>
        /// Collection of parameters.
        /// </summary>
        protected object[] Arguments
        {
            get
            {
                return m_arrayArgs;
            }
        }

        /// <summary>
        /// A <see cref="T:System.String"/> with the element label.
        /// </summary>
        protected override string ElementLabel
        {
            get
            {
                return m_elementLabel;
            }
        }

        /// <summary>
        /// Position where the element was added.
        /// </summary>
        protected int ElementPosition
        {
            get
            {
                return m_intElementPosition;
            }
        }

        /// <summary>
        /// Class that allows management of the disconnected elements.
        /// </summary>
        protected IDisconnectedElementManager DisconnectedElementManager
        {
            get
            {
                return m_idisconnectedelementmanager;
            }
        }

        #endregion  // Instance Variables


        #region Details

        /// <summary>
        /// Handles behavior specific to each type of UndoableDisconnectedElementActionBase.
        /// </summary>
        protected override void DoActionBasic()
        {
            // This action supports only undo and redo; doing it directly always throws.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Redo the action for undoable disconnected element add.
        /// </summary>
        protected override void RedoActionBasic()
        {
            // Redo re-adds the element from the stored arguments. A later undo deletes by the
            // stored position, so the element must land back at that same position.
            DisconnectedElementManager.Add(Arguments);
        }

        /// <summary>
        /// Undo the action for undoable disconnected element add.
        /// </summary>
        protected override void UndoActionBasic()
        {
            // Undo removes whatever sits at the stored position at that moment.
            DisconnectedElementManager.Delete(ElementPosition);
        }

        IDisconnectedElementManager m_idisconnectedelementmanager;
        /// <summary>
        /// -1 until the constructor sets the position.
        /// </summary>
        int m_intElementPosition = -1;
        object[] m_arrayArgs;
        string m_elementLabel;

        #endregion  // Details
        #endregion

    }
}
