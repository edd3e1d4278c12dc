using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary> This command is slightly differet than the other because it is largely 
    /// idle. The Left Alt key already activates, in a pleseny way, the ribbon and the 
    /// accelarators/accelators. Rather, this command only asserts the fact that the Left
    /// and Right Alt key is a valid navigation key. Since it is a "Headless UI command" it 
    /// is not attached to any label or control. It exists only to indicate that Left or
    /// Right Alt can be used as a valid navigation key. </summary>
    internal abstract class RibbonNavigationActivationUICommandBase : RibbonHeadlessUICommandBase
    {
        internal RibbonNavigationActivationUICommandBase(RadRibbonView ribbon) 
            : base(ribbon)
        {
        }

        #region HeadlessUICommandBase Implementation

        /// <summary> See interface for description. </summary>
        public override void Execute(object parameter)
        {
            // The only action is focusing the ribbon. No tab or backstage state is changed here,
            // and a null ribbon from construction throws at this point.
            Ribbon.Focus();
        }

        #endregion
    }
}
