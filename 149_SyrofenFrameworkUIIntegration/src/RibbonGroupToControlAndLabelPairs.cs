using System;
using System.Collections.Generic;
using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
  /// <summary>
  /// Maintains enough information about RibbonGroup instances to be easy to trace back controls
  /// such as RadRibbonButton instances and their associated TextBlock labels. Currently, this class
  /// is used to manage the KeyTips.
  /// </summary>
  internal class RibbonGroupToControlAndLabelPairs
  {
    #region "Fields"

    /// <summary>
    /// Only the starting capacity; the list grows as needed.
    /// </summary>
    const Int32 DEFAULT_CONTAINER_SIZE = 32;

    private IList<ControlAndLabelPair> m_tabLevelKeyTips;

    #endregion "Fields"

    #region "Constructors"

    public RibbonGroupToControlAndLabelPairs(RadRibbonGroup ribbonGroup)
    {
      RibbonGroup = ribbonGroup;
    }

    #endregion "Constructors"

    #region "Properties"

    public RadRibbonGroup RibbonGroup { get; private set; }

    /// <summary>
    /// Created on first access, so callers can add pairs without a null check.
    /// </summary>
    public IList<ControlAndLabelPair> ControlAndLabelPairs
    {
      get {
        if (m_tabLevelKeyTips == null) {
          m_tabLevelKeyTips = new List<ControlAndLabelPair>(DEFAULT_CONTAINER_SIZE);
        }

        return m_tabLevelKeyTips;
      }
    }

    #endregion "Properties"
  }
}
