/*
 * Ribbon UI command for an element table. It has no hot key and an optional large graphic. Its
 * tooltip description is built by formatting the "Report_ElementFlexTableExtTooltip" text with a
 * title looked up from the description key.
 */
using System.Windows.Input;
using Syrofen.Support.Support;
using Syrofen.Framework.UI.Integration;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Reports
{
    public class ElementTableRibbonUICommand : RibbonUICommand
    {
        #region Constructor

        /// <summary>
        /// The large graphic key defaults to an empty string.
        /// </summary>
        public ElementTableRibbonUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey,
            string toolTipDescriptionKey, string graphicResourceKey, string largeGraphicResourceKey = "")
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey,
                largeGraphicResourceKey, RibbonHotKey.None) { }

        #endregion

        #region Overrides

        protected override string GetToolTipDescription(string toolTipDescriptionKey) 
        { 
          // The description key goes to GetToolTipTitle, so the key's title text is placed into
          // the shared tooltip format.
          return TextManager.Current["Report_ElementFlexTableExtTooltip", GetToolTipTitle(toolTipDescriptionKey)];
        }
        #endregion
    }
}
