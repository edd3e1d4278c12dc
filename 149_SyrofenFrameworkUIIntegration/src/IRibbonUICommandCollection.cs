/*
 * Contract exposing a list of ribbon commands related to the implementer.
 */
using System.Collections.Generic;

namespace Syrofen.Framework.UI.Integration
{
    public interface IRibbonUICommandCollection
    {
        IList<IRibbonUICommand> RelatedCommands { get; }
    }
}   // Syrofen.Framework.UI.Integration
