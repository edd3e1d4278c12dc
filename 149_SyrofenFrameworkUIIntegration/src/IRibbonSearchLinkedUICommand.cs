/*
 * Linked command that can be hidden from search and that reports, for its linked elements, their
 * ribbon locations, tabs and path strings.
 */
using System.Collections.Generic;
using System.Windows;

namespace Syrofen.Framework.UI.Integration
{
    public interface IRibbonSearchLinkedUICommand : IRibbonLinkedUICommand
    {
        bool HiddenFromSearch { get; set; }

        void GetLinkedElementSearchData(
            RibbonUICommandLinkedElementTypes linkedElementTypes, 
            out IList<RibbonLocation> elementLocations, 
            out IList<FrameworkElement> elementRibbonTabs,
            out IList<string> elementPaths);
    }
}   // Syrofen.Framework.UI.Integration
