/*
 * Event data carrying one background tree node model. It is fixed by the constructor and read-only
 * afterwards.
 */
using System;

namespace Syrofen.Drawing.Control.Adapting
{
    public class BackgroundNodeEventArgs : EventArgs
    {
      //---[ Node Property ]--------------------------------------------------
      public BackgroundLayerTreeNodeModel Node
      {
        get { return m_node; }
      }

      //---[ Constructor ]----------------------------------------------------
      public BackgroundNodeEventArgs(BackgroundLayerTreeNodeModel node)
      {
        m_node = node;
      }

      private readonly BackgroundLayerTreeNodeModel m_node;
    }
}
