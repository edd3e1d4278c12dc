using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary> Shows the backstage. This command requires a ribbon at construction. </summary>
    internal class RibbonShowBackstageUICommand : RibbonHeadlessUICommandBase
    {
        internal RibbonShowBackstageUICommand(RadRibbonView ribbon)
            : base(ribbon)
        {
        }

        /// <summary> See interface for description. </summary>
        public override void Execute(object parameter)
        {
            // Only opens the backstage. If it is already open, the command leaves it open rather
            // than toggling it closed.
            if(Ribbon.IsBackstageOpen == false)
                Ribbon.IsBackstageOpen = true;
        }

        /// <summary> See interface for description. </summary>
        protected override RibbonHotKey NewHotKey()
        {
            return RibbonHotKey.AltF;
        }
    }
}
