using System;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Carries the kind of import after it has run.
    /// </summary>
    public class AfterImportEventArgs : EventArgs
    {
        public AfterImportEventArgs(CommandType commandType)
        {
            m_commandType = commandType;
        }

        public CommandType CommandType
        {
            get { return m_commandType; }
        }

        private CommandType m_commandType;
    }
}
