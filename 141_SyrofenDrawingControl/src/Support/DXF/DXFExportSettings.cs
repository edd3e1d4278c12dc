/*
 * Holds the settings one DXF export reads: a significant-digit count fixed at construction and a
 * layer list that callers fill in place.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Framework.Support.Export.DXFWriter;

namespace Syrofen.Drawing.Control.Support.DXF
{
   public class DXFExportSettings: IDXFExportSettings
   {
      private int m_intSignificantDigits;
      private IList<IDXFLayerInfo> m_layers;

      public DXFExportSettings(int significantDigits)
      {
         m_intSignificantDigits = significantDigits;
      }

      #region IDXFExportSettings Members

      public int SignificantDigits
      {
         get { return m_intSignificantDigits; }
      }

      public IList<IDXFLayerInfo> DXFLayers
      {
         get 
         {
            // The list is created on first read, so DXFLayers never returns null and callers can
            // add layers to it directly.
            if (m_layers == null)
               m_layers = new List<IDXFLayerInfo>();
            return m_layers; 
         }
      }

      #endregion
   }
}
