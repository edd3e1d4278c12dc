/*
 * Exposes an array of curve flow values as a unitized field, keyed by each value's zero-based
 * position. SetValues keeps the array and copies each entry into a lazily created dictionary under
 * its own index. GetDoubleValue looks up that same index and returns NaN when nothing is stored
 * there. The working unit is gallons per minute, while the storage unit is cubic feet per second.
 */
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain;
using System.Collections.Generic;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
   public class GeneralCurveFlowUnitizedField : IUnitizedField
   {
      #region Fields
      
      private double[] m_flows;
      private string m_stringSuffix = string.Empty;
      private IDictionary<int, double> m_dictionaryFlows;

      #endregion

      #region Constructors
      
      public GeneralCurveFlowUnitizedField(string suffix)
      {
         m_stringSuffix = suffix;
      }
      #endregion

      #region Methods

      #region Set methods

      /// <summary>
      /// Example: flows {0, 50, 120} are stored under keys 0, 1 and 2. Dictionary.Add throws on a
      /// key that already exists, so calling this twice on one instance with overlapping indices
      /// throws.
      /// </summary>
      public void SetValues(double[] flows)
      {
         m_flows = flows;

         for (int i = 0; i < flows.Length; i++)
         {
            Flows.Add(i, flows[i]);
         }
      }
      #endregion

      #region Get methods

      public double[] GetDoubles()
      {
         return FlowDoubles;
      }

      public object GetValue(int id)
      {
         return GetDoubleValue(id);
      }

      public System.Collections.IDictionary GetValues(HmIDCollection ids)
      {
         // The ids argument is ignored. The cast works because the object behind Flows is a
         // Dictionary, which also implements the non-generic interface.
         return (System.Collections.IDictionary)Flows;
      }

      public System.Collections.IDictionary GetValues()
      {
         return (System.Collections.IDictionary)Flows;
      }

      public double GetDoubleValue(int id)
      {
         if (!Flows.ContainsKey(id))
         {
            return double.NaN;
         }

         return Flows[id];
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
      /// The suffix given to the constructor is appended, so flow fields built with different
      /// suffixes have distinct names while sharing one Label.
      /// </summary>
      public string Name
      {
         get { return "GeneralCurveFlowUnitizedField" + Suffix; }
      }

      public FieldDataType FieldDataType
      {
         get { return FieldDataType.Real; }
      }

      public string Label
      {
         get { return TextManager.Current["GeneralCurveFlowUnitizedField"]; }
         set { }
      }

      public string Category
      {
         get { return string.Empty; }
         set { }
      }
      #endregion

      #region IUnitizedField Members
      
      public UnitConversionManager.UnitIndex WorkingUnitIndex
      {
         get { return UnitConversionManager.UnitIndex.GallonsPerMinute; }
         set { }
      }

      /// <summary>
      /// Differs from the working unit, unlike in the head, pressure and efficiency fields.
      /// </summary>
      public UnitConversionManager.UnitIndex StorageUnitIndex
      {
         get { return UnitConversionManager.UnitIndex.CubicFeetPerSecond; }
      } 
      #endregion

      #region Properties
      
      private IDictionary<int, double> Flows
      {
         get
         {
            if (m_dictionaryFlows == null)
            {
               m_dictionaryFlows = new Dictionary<int, double>(100);
            }
            return m_dictionaryFlows;
         }
      }

      private double[] FlowDoubles
      {
         get{ return m_flows;}
      }

      private string Suffix
      {
         get { return m_stringSuffix; }
      }
      #endregion
   }
}
