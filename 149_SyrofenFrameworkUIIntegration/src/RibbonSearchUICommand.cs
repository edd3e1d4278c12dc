using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary> Focuses the search combo box. This command requires a search combo box at construction. </summary>
    internal class RibbonSearchUICommand : HeadlessUICommandBase
    {
        /// <summary> Constructor. </summary>
        internal RibbonSearchUICommand(RadComboBox searchCombo)
        {
            // Not null-checked. A null combo box fails only when F3 runs the command.
            SearchCombo = searchCombo;
        }

        /// <summary> See interface for description. </summary>
        public override void Execute(object parameter)
        {
            SearchCombo.Focus();
        }

        /// <summary> See interface for description. </summary>
        protected override RibbonHotKey NewHotKey()
        {
            // Cached by HeadlessUICommandBase after the first read.
            return RibbonHotKey.F3;
        }

        protected RadComboBox SearchCombo { get; set; }
    }
}
