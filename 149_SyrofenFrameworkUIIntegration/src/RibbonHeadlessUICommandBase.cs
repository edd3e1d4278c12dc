using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary> The base class for all headless UI commands. A headless UI command is not 
    /// associated with a specific UI element such as a button or check box. Consumers who 
    /// need to associate a headless UI command with an UI element can use the appropriate 
    /// RibbonUICommand. </summary>
    internal abstract class RibbonHeadlessUICommandBase : HeadlessUICommandBase
    {
        /// <summary>
        /// The ribbon is stored as given without a null check. The subclasses shown dereference it
        /// in Execute, so a null ribbon fails only when the command runs.
        /// </summary>
        internal RibbonHeadlessUICommandBase(RadRibbonView ribbon)
        {
            Ribbon = ribbon;
        }

        protected RadRibbonView Ribbon { get; set; }
    }
}
