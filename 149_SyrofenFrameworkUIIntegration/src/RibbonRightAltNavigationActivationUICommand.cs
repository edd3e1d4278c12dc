using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary> This command is slightly differet than the other because it is largely 
    /// idle. The Right Alt key already activates, in a pleseny way, the ribbon and the 
    /// accelarators/accelators. Rather, this command only asserts the fact that the Right
    /// Alt key is a valid navigation key. Since it is a "Headless UI command" it is not 
    /// attached to any label or control. It exists only to indicate that Right Alt can be 
    /// used as a valid navigation key. </summary>
    internal class RibbonRightAltNavigationActivationUICommand : RibbonNavigationActivationUICommandBase
    {
        #region Constructor

        /// <summary> Constructor. </summary>
        internal RibbonRightAltNavigationActivationUICommand(RadRibbonView ribbon) 
            : base(ribbon)
        {
        }

        /// <summary> See interface for description. </summary>
        protected override RibbonHotKey NewHotKey()
        {
            // Differs from the Left Alt command only in this key. Execute is inherited and focuses
            // the ribbon, and HeadlessUICommandBase caches the key for the instance.
            return RibbonHotKey.RightAlt;
        }

        #endregion
    }
}
