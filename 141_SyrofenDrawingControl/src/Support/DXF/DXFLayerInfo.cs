/*
 * Describes one DXF export layer as a plain property bag: the element type it covers, a prefix and
 * suffix, whether sizes are included, a map from element IDs to sizes, and a preview string. Every
 * property reads and writes its backing field with no checks. The constructor sets only the type
 * ID, prefix and suffix; the rest keep their defaults until assigned.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support.Export.DXFWriter;

namespace Syrofen.Drawing.Control.Support.DXF
{
   public class DXFLayerInfo: IDXFLayerInfo
   {
      #region Private Memebers

      private int m_intElementTypeID;
      private string m_stringPrefix = string.Empty;
      private string m_stringSuffix = string.Empty;
      private bool m_boolIncludeSize;
      /// <summary>
      /// Stays null until ElementIDToSizeMap is assigned, even when IncludeSize is true.
      /// </summary>
      private IHmIDToDoubleDictionary m_elementMap;
      private string m_stringPreview;
      #endregion
      #region Constructor

      /// <summary>
      /// Passing null for prefix or suffix replaces the empty-string defaults, so Prefix and Suffix
      /// then return null.
      /// </summary>
      public DXFLayerInfo(int elementTypeID, string prefix, string suffix)
      {
         m_intElementTypeID = elementTypeID;
         m_stringPrefix = prefix;
         m_stringSuffix = suffix;
      }

      #endregion
      #region IDXFLayerInfo Members

      public int ElementTypeID
      {
         get
         {
            return m_intElementTypeID;
         }
         set
         {
            m_intElementTypeID = value;
         }
      }

      public string Prefix
      {
         get
         {
            return m_stringPrefix;
         }
         set
         {
            m_stringPrefix = value;  
         }
      }

      public string Suffix
      {
         get
         {
            return m_stringSuffix;
         }
         set
         {
            m_stringSuffix = value; 
         }
      }

      public bool IncludeSize
      {
         get
         {
            return m_boolIncludeSize;
         }
         set
         {
            m_boolIncludeSize = value;
         }
      }

      public IHmIDToDoubleDictionary ElementIDToSizeMap
      {
         get
         {
            return m_elementMap;
         }
         set
         {
            m_elementMap = value;
         }
      }

      #endregion

      #region IDXFLayerInfo Members


      /// <summary>
      /// Not set by the constructor, so it reads null until assigned.
      /// </summary>
      public string Preview
      {
         get
         {
            return m_stringPreview;
         }
         set
         {
            m_stringPreview = value;
         }
      }

      #endregion
   }
}
