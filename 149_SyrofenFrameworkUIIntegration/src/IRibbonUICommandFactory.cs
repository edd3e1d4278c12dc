/*
 * Resolves a command name, with optional context arguments, to a ribbon command.
 */
namespace Syrofen.Framework.UI.Integration
{
    public interface IRibbonUICommandFactory
    {
        IRibbonUICommand GetUICommand(string commandName, params object[] context);
    }
}
