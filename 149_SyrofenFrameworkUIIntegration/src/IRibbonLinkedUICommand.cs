/*
 * Contract for a command that keeps track of the Telerik ribbon controls bound to it. Each
 * AddLinked method registers one control of a given kind, RemoveLinkedControl drops one, and
 * GetLinkedElements returns those of the kinds asked for.
 */
using System.Collections.Generic;
using System.Windows;

using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
    public interface IRibbonLinkedUICommand
    {
        /// <summary>
        /// The argument's named members are distinct powers of two, so several kinds can be
        /// requested at once by combining them with bitwise OR.
        /// </summary>
        IList<FrameworkElement> GetLinkedElements(
            RibbonUICommandLinkedElementTypes linkedElementTypes);
        
        void AddLinkedRegularButton(RadRibbonButton button);
        void AddLinkedToggleButton(RadRibbonToggleButtonEx button);
        void AddLinkedDropDownOnlyButton(RadRibbonDropDownButton button);
        void AddLinkedDropDownButton(RadRibbonSplitButton button);
        void AddLinkedDropDownToggleButton(RadRibbonToggleSplitButton button);
        void AddLinkedMenu(RadMenuItem menuItem);
        void AddLinkedCheckedMenu(RadMenuItem menuItem);
        void AddLinkedToggleMenu(RadToggleMenuItem menuItem);
        void AddLinkedRibbonGroup(RadRibbonGroup ribbonGroup);
        void AddLinkedBackstageItem(RadRibbonBackstageItem backstageItem);

        void RemoveLinkedControl(FrameworkElement control);
    }
}   // Syrofen.Framework.UI.Integration
