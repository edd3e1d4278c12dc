/*
 * Event data for a selection change, carrying the HmIDCollection of selected indices given to the
 * constructor.
 */
using System;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Support
{
  public class SelectionChangeEventArgs : EventArgs
  {
    public SelectionChangeEventArgs(HmIDCollection indices)
    {
      m_indices = indices;
    }
    
    public HmIDCollection SelectedIndices
    {
      get { return m_indices; }
    }

    private HmIDCollection m_indices;
  }
}
