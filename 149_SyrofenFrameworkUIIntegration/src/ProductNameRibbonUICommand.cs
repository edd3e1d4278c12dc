using System.Windows.Input;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary> A ribbon UI command whose label key can be replaced after construction. 
    /// The workflow is to create the desired ProductNameRibbonUICommand as you normally 
    /// would and then set the label key. </summary>
    public class ProductNameRibbonUICommand : RibbonUICommand
    {
        /// <summary>
        /// Passes an empty large graphic key and then RibbonHotKey.None, so commands built with the
        /// shorter overloads have no hot key.
        /// </summary>
        public ProductNameRibbonUICommand(ICommand command, string name, string labelKey, 
            string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey) 
            : this(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, string.Empty)
        {
        }

        public ProductNameRibbonUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, 
            string largeGraphicResourceKey)
            : this (command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey, RibbonHotKey.None)
        {
        }

        public ProductNameRibbonUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, 
            string largeGraphicResourceKey, RibbonHotKey hotKey)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey, hotKey)
        {
        }

        /// <summary> Replaces the label key of this command. </summary>
        public void SetLabelKey(string labelKey)
        {
            // Only the stored label key is replaced. The name, tooltip keys, graphics and hot key
            // set at construction stay as they were.
            LabelKey = labelKey;
        }

    }
}
