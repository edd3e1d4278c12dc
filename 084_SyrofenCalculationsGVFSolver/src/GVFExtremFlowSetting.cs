/*
 * Stores the settings for one extreme-flow calculation: identifiers, a label, an adjustment
 * multiplier and constant, a unit load with its area unit, a population equivalent, load-type and
 * method-type selectors, a method table, equation coefficients and a flow-converter delegate. It
 * performs no calculation; every member is a property over a private field, with no validation or
 * checks between fields. The area unit starts as acres and the equation data as an eight-element
 * array of zeros, while the label, table and delegate start null.
 */
namespace Syrofen.Calculations.GVFSolver
{
#region GVFExtremFlowSetting

	public class GVFExtremFlowSetting
	{
      #region Properties
      public int UnitLoadID
      {
         get
         {
            return m_UnitLoadID;
         }
         set
         {
            m_UnitLoadID = value;
         }
      }

      public int PatternID
      {
         get
         {
            return m_PatternID;
         }
         set
         {
            m_PatternID = value;
         }
      }

      public int PopulationUnitIndex
      {
         get
         {
            return m_PopulationUnitIndex;
         }
         set
         {
            m_PopulationUnitIndex = value;
         }
      }

      public string Label
      {
         get
         {
            return m_Label;
         }
         set
         {
            m_Label = value;
         }
      }

      public double AdjustmentMultiplier
      {
         get
         {
            return m_AdjustmentMultiplier;
         }
         set
         {
            m_AdjustmentMultiplier = value;
         }
      }

      public double Constant
      {
         get
         {
            return m_Constant;
         }
         set
         {
            m_Constant = value;
         }
      }

      public double UnitLoad
      {
         get
         {
            return m_UnitLoad;
         }
         set
         {
            m_UnitLoad = value;
         }
      }

      /// <summary>
      /// Holds an enum value from the shared unit conversion manager, not a number.
      /// </summary>
      public Syrofen.Support.Units.UnitConversionManager.UnitIndex UnitLoadAreaUnitType
      {
         get { return m_UnitLoadAreaUnitType; }
         set { m_UnitLoadAreaUnitType = value; }
      }

      public bool ReportAdjustedPopulation
      {
         get
         {
            return m_ReportAdjustedPopulation;
         }
         set
         {
            m_ReportAdjustedPopulation = value;
         }
      }

      public double PopulationEquivalent
      {
         get
         {
            return m_PopulationEquivalent;
         }
         set
         {
            m_PopulationEquivalent = value;
         }
      }

      public SewerUniteLoadType SewerUniteLoadType
      {
         get
         {
            return m_SewerUniteLoadType;
         }
         set
         {
            m_SewerUniteLoadType = value;
         }
      }

      public SewerExtremFlowMethodType SewerExtremFlowMethodType
      {
         get
         {
            return m_SewerExtremFlowMethodType;
         }
         set
         {
            m_SewerExtremFlowMethodType = value;
         }
      }

      /// <summary>
      /// Returns the stored list itself, so changes a caller makes to it are seen by every holder
      /// of this setting.
      /// </summary>
      public System.Collections.ArrayList ExtremFlowMethodTable
      {
         get
         {
            return m_ExtremFlowMethodTable;
         }
         set
         {
            m_ExtremFlowMethodTable = value;
         }
      }

      /// <summary>
      /// Returns the stored array itself, so a caller writing its elements changes this setting;
      /// assigning a new array can change its length from eight.
      /// </summary>
      public double[] ExtremFlowMethodEquationData
      {
         get
         {
            return m_ExtremFlowMethodEquationData;
         }
         set
         {
            m_ExtremFlowMethodEquationData = value;
         }
      }

      /// <summary>
      /// A delegate slot only; this class stores it and never invokes it.
      /// </summary>
      public FlowConverterDelegate FlowConverter
      {
         get { return m_converter; }
         set { m_converter = value; }
      }

      public int ExtremeFlowFactorID
      {
         get { return m_intEFFID; }
         set { m_intEFFID = value; }
      }
      #endregion
      #region data member
      /// <summary>
      /// Fields with no access modifier are private by default, so these are reachable only through
      /// the properties above.
      /// </summary>
      int m_UnitLoadID;
		int m_PatternID;
		int m_PopulationUnitIndex;

		string m_Label;
      double m_AdjustmentMultiplier;
      double m_Constant;
		double m_UnitLoad;
      double m_PopulationEquivalent;

      bool m_ReportAdjustedPopulation;
      Syrofen.Support.Units.UnitConversionManager.UnitIndex m_UnitLoadAreaUnitType = 
         Syrofen.Support.Units.UnitConversionManager.UnitIndex.Acres;
		
      SewerUniteLoadType m_SewerUniteLoadType;
      SewerExtremFlowMethodType m_SewerExtremFlowMethodType;
      
      double[] m_ExtremFlowMethodEquationData = new double[8];
      System.Collections.ArrayList m_ExtremFlowMethodTable;
      FlowConverterDelegate m_converter;
      int m_intEFFID;
      #endregion
   }
#endregion

}
