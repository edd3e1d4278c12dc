/*
 * Contract mapping a Telerik RadRibbonTab to its integer index.
 */
using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
    internal interface IQueryRibbonTabIndex
    {
        int GetIndexForTab(RadRibbonTab ribbonTab);
    }
}
