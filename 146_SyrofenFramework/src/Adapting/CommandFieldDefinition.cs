/*
 * Attaches a command object to a field definition and hands out EventHandler delegates that run
 * it. The handler reads Command at the moment the event fires, so replacing Command later changes
 * what already attached handlers execute.
 */
#region Using directives

using System;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;



#endregion

namespace Syrofen.Framework.Adapting
    {
    /// <summary>
    /// Summary description for CommandField.
    /// </summary>
    public class CommandFieldDefinition : FieldDefinition, ICommandFieldDefinition
        {
        #region Constructors

        public CommandFieldDefinition(IAttributeDefinition aiad, object aoCommand)
            : base(aiad)
            {
            m_objectCommand          = aoCommand;
            }

        public CommandFieldDefinition(IElementEditorModel aam, IField aad, string asName, object aoCommand)
            : base(aam, aad, asName)
            {
            m_objectCommand          = aoCommand;
            }

        #endregion Constructors

        #region Data Members
            object m_objectCommand;
        #endregion Data Members

        #region Public IFieldDefinition members

        public object Command
            {
            get { return m_objectCommand; }
            set { m_objectCommand = value; }
            }

        #endregion Public IFieldDefinition members

        #region public Methods

        /// <summary>
        /// Each call returns a new delegate bound to this instance. It can be attached to any
        /// EventHandler event, and the event's sender becomes the argument passed to the command.
        /// </summary>
        public EventHandler NewCommandExecuteEventHandler()
            {
            return new EventHandler(HandleCommandExecute);
            } // end NewCommandExecuteEventHandler

        #endregion public Methods

        #region protected members

        /// <summary>
        /// Command must implement ICommand when the event fires: the cast throws otherwise, and a
        /// null Command fails on the Execute call.
        /// </summary>
        protected void HandleCommandExecute(object aobject, EventArgs aea)
            {
            // Execute the command
            ((ICommand) Command).Execute(aobject);
            } // end HandleCommandExecute
        #endregion protected members
        } // end class CommandField
    } // end namespace Syrofen.Framework.Adapting
