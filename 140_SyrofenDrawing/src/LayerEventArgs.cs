/*
 * Event argument that carries the layer definition an event concerns, fixed at construction and
 * read-only afterwards.
 */
namespace Syrofen.Drawing
{
   using System;

   public class LayerEventArgs : EventArgs
   {
      private ILayerDefinition m_layerDefinition;

      public LayerEventArgs(ILayerDefinition layerDefinition)
      {
         m_layerDefinition = layerDefinition;
      }

      public ILayerDefinition LayerDefinition
      {
         get
         {
            return m_layerDefinition;
         }
      }
   }

}
