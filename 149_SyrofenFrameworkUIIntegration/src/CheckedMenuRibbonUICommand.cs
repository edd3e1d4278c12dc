/*
 * A ribbon command whose linked checked-menu items behave as one toggle. After the command runs,
 * the check state of the first linked menu item is read and its inverse is written to every linked
 * menu item, so all of them stay in the same state. SetIsChecked can also be called directly to
 * force a state without executing the command.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{   
    public class CheckedMenuRibbonUICommand : RibbonUICommand
    {
        public CheckedMenuRibbonUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, string.Empty)
        {
        }

        public CheckedMenuRibbonUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, string largeGraphicResourceKey)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey, RibbonHotKey.None)
        {
        }

        public CheckedMenuRibbonUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, string largeGraphicResourceKey, RibbonHotKey hotKey)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey, hotKey)
        {
        }

        public void SetIsChecked(bool isChecked)
        {
            // Each linked element is cast to RadMenuItem by the foreach, so any other element type
            // in the CheckedMenus list would throw an InvalidCastException here.
            foreach (RadMenuItem element in GetLinkedElements(RibbonUICommandLinkedElementTypes.CheckedMenus))
            {
                element.IsChecked = isChecked;
            }
        }

        protected override void AfterExecute()
        {
            IList<FrameworkElement> menus = GetLinkedElements(RibbonUICommandLinkedElementTypes.CheckedMenus);
            // With no linked menus there is nothing to toggle, so execution leaves no check state
            // changed.
            if (menus.Count > 0)
            {
                // The first item is the reference state: if it is checked, all linked items become
                // unchecked, and the other way round.
                RadMenuItem menuItem = (RadMenuItem)menus[0];
                SetIsChecked(!menuItem.IsChecked);
            }
        }
    }
}
