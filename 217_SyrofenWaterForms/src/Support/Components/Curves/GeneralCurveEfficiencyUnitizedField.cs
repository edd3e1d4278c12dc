/*
 * Exposes an array of curve efficiency values through IUnitizedField. SetValues keeps the array
 * and copies each entry into a lazily created dictionary, under a key one above its index.
 * GetDoubleValue adds one to its id to find the same entry, and both dictionary getters return the
 * whole dictionary. Working and storage units are both percent, so no conversion applies between
 * them.
 */
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
   public class GeneralCurveEfficiencyUnitizedField : IUnitizedField
   {
      #region Fields
      
      private double[] m_efficiencies;
      private IHmIDToDoubleDictionary m_dictionaryEfficiencies;
      #endregion

      #region Constructors
      
      public GeneralCurveEfficiencyUnitizedField()
      {

      }
      #endregion

      #region Methods

      #region Set methods

      /// <summary>
      /// Example: efficiencies {70, 85} are stored under keys 1 and 2, so GetDoubleValue(0) returns
      /// 70. An empty array stores nothing, and GetDoubles returns the same array that was passed
      /// in.
      /// </summary>
      public void SetValues(double[] efficiencies)
      {
         m_efficiencies = efficiencies;

         for (int i = 0; i < efficiencies.Length; i++)
         {
            Efficiencies.Add(i + 1, efficiencies[i]);
         }
      }
      #endregion

      #region Get methods

      public double[] GetDoubles()
      {
         return EfficiencyDoubles;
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
         return Efficiencies;
      }

      public System.Collections.IDictionary GetValues()
      {
         return Efficiencies;
      }

      public double GetDoubleValue(int id)
      {
         return Efficiencies[id + 1];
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

      public string Name
      {
         get { return "GeneralCurveEfficiencyUnitizedField"; }
      }

      public FieldDataType FieldDataType
      {
         get { return FieldDataType.Real; }
      }

      public string Label
      {
         get { return TextManager.Current[Name]; }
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
      /// The setter ignores its value, so the working unit is always percent.
      /// </summary>
      public UnitConversionManager.UnitIndex WorkingUnitIndex
      {
         get { return UnitConversionManager.UnitIndex.PercentPercent; }
         set { }
      }

      public UnitConversionManager.UnitIndex StorageUnitIndex
      {
         get { return UnitConversionManager.UnitIndex.PercentPercent; }
      } 
      #endregion

      #region Properties
      
      /// <summary>
      /// Created on first use with an initial size of 100.
      /// </summary>
      private IHmIDToDoubleDictionary Efficiencies
      {
         get
         {
            if (m_dictionaryEfficiencies == null)
            {
               m_dictionaryEfficiencies = new HmIDToDoubleHashtable(100);
            }
            return m_dictionaryEfficiencies;
         }
      }

      private double[] EfficiencyDoubles
      {
         get{ return m_efficiencies;}
      }
      #endregion
   }
}
