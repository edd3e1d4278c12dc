/*
 * Exposes an array of curve head values as a unitized field. SetValues keeps the array and copies
 * each entry into a lazily created dictionary, under a key one above its index. GetDoubleValue
 * adds one to its id to reach that entry, and both dictionary getters return the whole dictionary.
 * Working and storage units are both feet, so stored values need no conversion between them.
 */
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
   public class GeneralCurveHeadUnitizedField : IUnitizedField
   {
      #region Fields
      
      private double[] m_heads;
      private string m_stringSuffix = string.Empty;
      private IHmIDToDoubleDictionary m_dictionaryHeads;
      #endregion

      #region Constructors
      
      public GeneralCurveHeadUnitizedField(string suffix)
      {
         m_stringSuffix = suffix;
      }
      #endregion

      #region Methods

      #region Set methods

      /// <summary>
      /// Example: heads {150, 120, 80} go under keys 1, 2 and 3, so GetDoubleValue(2) returns 80.
      /// An empty array stores nothing.
      /// </summary>
      public void SetValues(double[] heads)
      {
         m_heads = heads;

         for (int i = 0; i < heads.Length; i++)
         {
            Heads.Add(i + 1, heads[i]);
         }
      }
      #endregion

      #region Get methods

      public double[] GetDoubles()
      {
         return HeadDoubles;
      }

      public object GetValue(int id)
      {
         return GetDoubleValue(id);
      }

      /// <summary>
      /// The ids argument is ignored; every stored value is returned.
      /// </summary>
      public System.Collections.IDictionary GetValues(HmIDCollection ids)
      {
         return Heads;
      }

      public System.Collections.IDictionary GetValues()
      {
         return Heads;
      }

      public double GetDoubleValue(int id)
      {
         return Heads[id + 1];
      }
      #endregion 
      #endregion

      #region IField Members

      public int Id
      {
         get { return 0; }
      }

      public string Notes
      {
         get { return string.Empty; }
         set { }
      }

      /// <summary>
      /// The constructor's suffix makes head fields built with different suffixes distinct by Name,
      /// while Label stays the same for all of them.
      /// </summary>
      public string Name
      {
         get { return "GeneralCurveHeadUnitizedField" + Suffix; }
      }

      public FieldDataType FieldDataType
      {
         get { return FieldDataType.Real; }
      }

      public string Label
      {
         get { return TextManager.Current["GeneralCurveHeadUnitizedField"]; }
         set { }
      }

      public string Category
      {
         get { return string.Empty; }
         set { }
      }
      #endregion

      #region IUnitizedField Members
      
      /// <summary>
      /// The setter ignores its value, so the working unit is always feet.
      /// </summary>
      public UnitConversionManager.UnitIndex WorkingUnitIndex
      {
         get { return UnitConversionManager.UnitIndex.Feet; }
         set { }
      }

      public UnitConversionManager.UnitIndex StorageUnitIndex
      {
         get { return UnitConversionManager.UnitIndex.Feet; }
      } 
      #endregion

      #region Properties
      
      private IHmIDToDoubleDictionary Heads
      {
         get
         {
            if (m_dictionaryHeads == null)
            {
               m_dictionaryHeads = new HmIDToDoubleHashtable(100);
            }
            return m_dictionaryHeads;
         }
      }

      private double[] HeadDoubles
      {
         get{ return m_heads;}
      }

      private string Suffix
      {
         get { return m_stringSuffix; }
      }
      #endregion
   }
}
