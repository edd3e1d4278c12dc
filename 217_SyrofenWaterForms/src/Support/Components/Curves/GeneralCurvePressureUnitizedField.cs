/*
 * Exposes an array of curve pressure values as a unitized field. SetValues keeps the array and
 * copies each entry into a lazily created dictionary, under a key one above its index.
 * GetDoubleValue adds one to its id to reach that entry, and both dictionary getters return the
 * whole dictionary. Working and storage units are both pounds per square inch, so no conversion
 * applies between them.
 */
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
   public class GeneralCurvePressureUnitizedField : IUnitizedField
   {
      #region Fields
      
      private double[] m_pressures;
      private string m_stringSuffix = string.Empty;
      private IHmIDToDoubleDictionary m_dictionaryPressures;
      #endregion

      #region Constructors
      
      public GeneralCurvePressureUnitizedField(string suffix)
      {
         m_stringSuffix = suffix;
      }
      #endregion

      #region Methods

      #region Set methods

      /// <summary>
      /// Example: pressures {60, 45} are stored under keys 1 and 2, so GetDoubleValue(0) returns 60
      /// and GetDoubleValue(1) returns 45. An empty array stores nothing, and GetDoubles hands back
      /// the same array.
      /// </summary>
      public void SetValues(double[] pressures)
      {
         m_pressures = pressures;

         for (int i = 0; i < pressures.Length; i++)
         {
            Pressures.Add(i + 1, pressures[i]);
         }
      }
      #endregion

      #region Get methods

      public double[] GetDoubles()
      {
         return PressureDoubles;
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
         return Pressures;
      }

      public System.Collections.IDictionary GetValues()
      {
         return Pressures;
      }

      public double GetDoubleValue(int id)
      {
         return Pressures[id + 1];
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
      /// The constructor's suffix is appended, so pressure fields built with different suffixes
      /// have distinct names while sharing one Label.
      /// </summary>
      public string Name
      {
         get { return "GeneralCurvePressureUnitizedField" + Suffix; }
      }

      public FieldDataType FieldDataType
      {
         get { return FieldDataType.Real; }
      }

      public string Label
      {
         get { return TextManager.Current["GeneralCurvePressureUnitizedField"]; }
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
      /// The setter ignores its value, so the working unit is always pounds per square inch.
      /// </summary>
      public UnitConversionManager.UnitIndex WorkingUnitIndex
      {
         get { return UnitConversionManager.UnitIndex.PoundsPerSquareInch; }
         set { }
      }

      public UnitConversionManager.UnitIndex StorageUnitIndex
      {
         get { return UnitConversionManager.UnitIndex.PoundsPerSquareInch; }
      } 
      #endregion

      #region Properties
      
      private IHmIDToDoubleDictionary Pressures
      {
         get
         {
            if (m_dictionaryPressures == null)
            {
               m_dictionaryPressures = new HmIDToDoubleHashtable(100);
            }
            return m_dictionaryPressures;
         }
      }

      private double[] PressureDoubles
      {
         get{ return m_pressures;}
      }

      private string Suffix
      {
         get { return m_stringSuffix; }
      }
      #endregion
   }
}
