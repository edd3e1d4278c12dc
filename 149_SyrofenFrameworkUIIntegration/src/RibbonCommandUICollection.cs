using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary> A collection of ribbon commands that are considered related by some 
    /// measure. </summary>
    public class RibbonCommandUICollection : IRibbonUICommandCollection
    {
        #region Fields

        private IList<IRibbonUICommand> m_relatedCommands;
        /// <summary>
        /// Initial capacity only. The list grows past 16 as commands are added.
        /// </summary>
        private const int DEFAULT_LIST_SIZE = 16;

        #endregion

        #region Constructor

        /// <summary> Constructs a new collection. </summary>
        public RibbonCommandUICollection()
        {
        }

        #endregion

        #region Public Methods

        /// <summary> See Interface for description. </summary>
        public virtual void AddCommand(IRibbonUICommand ribbonUICommand)
        {
            // Nulls and duplicates are not filtered, so a command added twice appears twice.
            RelatedCommands.Add(ribbonUICommand);
        }

        #endregion

        #region Public Properties

        /// <summary> See Interface for description. </summary>
        public IList<IRibbonUICommand> RelatedCommands
        {
            get
            {
                if(m_relatedCommands == null)
                {
                    // Created on first access. The returned list is the live storage, so callers
                    // that change it change this collection.
                    m_relatedCommands = new List<IRibbonUICommand>(DEFAULT_LIST_SIZE);
                }

                return m_relatedCommands;
            }
        }
        #endregion
    }
}
