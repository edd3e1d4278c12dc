using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary> This command is slightly differet than the other because it is largely 
    /// idle. The Left Alt key already activates, in a pleseny way, the ribbon and the 
    /// accelarators/accelators. Rather, this command only asserts the fact that the Left
    /// Alt key is a valid navigation key. Since it is a "Headless UI command" it is not 
    /// attached to any label or control. It exists only to indicate that Left Alt can be 
    /// used as a valid navigation key. </summary>
    internal class RibbonLeftAltNavigationActivationUICommand : RibbonNavigationActivationUICommandBase
    {
        internal RibbonLeftAltNavigationActivationUICommand(RadRibbonView ribbon) 
            : base(ribbon)
        {
        }

        /// <summary> See interface for description. </summary>
        protected override RibbonHotKey NewHotKey()
        {
            // Execute comes from the base class and only focuses the ribbon. This key is cached by
            // HeadlessUICommandBase, so it stays fixed for the instance.
            return RibbonHotKey.LeftAlt;
        }
    }
}
