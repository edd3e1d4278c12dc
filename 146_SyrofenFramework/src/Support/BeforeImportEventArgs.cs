using System;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Carries the kind of import before it runs; a handler sets Cancelled to stop it.
    /// </summary>
    public class BeforeImportEventArgs : EventArgs
    {
        public BeforeImportEventArgs(CommandType commandType)
        {
            m_commandType = commandType;
        }

        public CommandType CommandType
        {
            get { return m_commandType; }
        }

        public bool Cancelled { get; set; }

        private CommandType m_commandType;
    }
}
