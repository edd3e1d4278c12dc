/*
 * Holds one search hit, set once in the constructor: RibbonSearchManager creates one for each
 * linked ribbon location of a matching command, and executes AssociatedCommand when that entry is
 * chosen.
 */
#region Using
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Telerik.Windows.Controls;
#endregion

namespace Syrofen.Framework.UI.Integration
{
  internal class RibbonSearchResultItem
  {
    // constructors
    public RibbonSearchResultItem( RibbonLocation ribbonLocation, int commandRank, int ribbonTabIndex, string commandPath, IRibbonUICommand associatedCommand )
    {
      this.RibbonLocation = ribbonLocation;
      this.CommandRank = commandRank;
      this.RibbonTabIndex = ribbonTabIndex;
      this.CommandPath = commandPath;
      this.AssociatedCommand = associatedCommand;
    }

    #region Properties

    public RibbonLocation RibbonLocation { get; private set; }
    /// <summary>
    /// Every location of the same matched command receives that command's relative rank from
    /// matching.
    /// </summary>
    public int CommandRank { get; private set; }
    public int RibbonTabIndex { get; private set; }
    public string CommandPath { get; private set; }
    public IRibbonUICommand AssociatedCommand { get; private set; }

    #endregion
  }
}
