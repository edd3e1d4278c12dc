/*
 * Holds a treatment expression as text, together with the flow unit it is written in. To rewrite
 * it for another flow unit, it replaces the names DEPTH, FLOW and AREA with "(factor * name)".
 * ConvertToUnitSystem rebuilds the converter array for the target, applies the converters in that
 * order and returns a new Treatment. No factor is applied to the expression as a whole.
 */
using Syrofen.Support.Units;
using System;
using System.Globalization;

namespace Syrofen.Calculations.SWMM5.Support
{
   public class Treatment
   {
      /// <summary>
      /// This array is replaced with a new one on every conversion call that changes the flow unit.
      /// </summary>
      private VariableConverter[] _Converters;
      const string FLOW = "FLOW";
      const string DEPTH = "DEPTH";
      const string HRT = "HRT";
      const string DT = "DT"; //Time Step
      const string AREA = "AREA";

      public Treatment(string sourceString, UnitConversionManager.UnitIndex flowUnit)
      {
         SourceString = sourceString;
         FlowUnit = flowUnit;
      }

      public override string ToString()
      {
         return SourceString;
      }

      private void InitializeConverters(UnitConversionManager.UnitIndex toFlowUnit)
      {
         // FLOW compares the units looked up for the exact flow indices. DEPTH and AREA use units
         // picked only by unit system, so two SI flow units give equal depth and area units and
         // leave those names unchanged.
         _Converters = new VariableConverter[]
         {
            new VariableConverter(DEPTH, DepthUnitFromFlowUnit(FlowUnit), DepthUnitFromFlowUnit(toFlowUnit)),
            new VariableConverter(FLOW, FlowUnitFromIndex(FlowUnit), FlowUnitFromIndex(toFlowUnit)),
            new VariableConverter(AREA, AreaUnitFromFlowUnit(FlowUnit), AreaUnitFromFlowUnit(toFlowUnit))
         };
      }

      private Unit FlowUnitFromIndex(UnitConversionManager.UnitIndex flowUnitIndex)
      {
         return UnitConversionManager.Current.UnitAt(flowUnitIndex);
      }

      private Unit DepthUnitFromFlowUnit(UnitConversionManager.UnitIndex flowUnitIndex)
      {
         return UnitFromFlowUnit(flowUnitIndex, Unit.Meters, Unit.Feet);
      }

      private Unit AreaUnitFromFlowUnit(UnitConversionManager.UnitIndex flowUnitIndex)
      {
         return UnitFromFlowUnit(flowUnitIndex, Unit.SquareMeters, Unit.SquareFeet);
      }

      private Unit UnitFromFlowUnit(UnitConversionManager.UnitIndex flowUnitIndex, Unit siUnit, Unit usUnit)
      {
         // CubicMetersPerSecond, LitersPerSecond and MegaLitersPerDay select the SI unit, and any
         // other index selects the US one.
         switch (flowUnitIndex)
         {
            case UnitConversionManager.UnitIndex.CubicMetersPerSecond:
            case UnitConversionManager.UnitIndex.LitersPerSecond:
            case UnitConversionManager.UnitIndex.MegaLitersPerDay:
               return siUnit;
            default:
               return usUnit;
         }
      }

      public Treatment ConvertToUnitSystem(UnitConversionManager.UnitIndex toFlowUnit)
      {
         // Equal flow units return a copy with unchanged text and build no converters.
         if (FlowUnit == toFlowUnit)
         {
            return new Treatment(SourceString, toFlowUnit);
         }
         InitializeConverters(toFlowUnit);
         var workSpace = SourceString;
         foreach (var converter in _Converters)
         {
            workSpace = converter.UpdateTreatmentString(workSpace);
         }

         return new Treatment(workSpace, toFlowUnit);
      }

      public UnitConversionManager.UnitIndex FlowUnit { get; private set; }
      string SourceString { get; set; }

      private class VariableConverter
      {
         public VariableConverter(string name, Unit fromUnit, Unit toUnit)
         {
            Name = name;
            FromUnit = fromUnit;
            ToUnit = toUnit;
         }

         public string UpdateTreatmentString(string original)
         {
            if (FromUnit == ToUnit)
            {
               return original;
            }
            // The ordinal Replace hits every occurrence, so with a factor of 2.5 the FLOW
            // converter turns "FLOW / AREA" into "(2.500000 * FLOW) / AREA".
            return original.Replace(Name, $"({ConversionFactor.ToString("F6", CultureInfo.InvariantCulture)} * {Name})");
         }

         /// <summary>
         /// The factor comes from ToUnit.ConversionFactor(FromUnit) and is printed to six decimals
         /// in invariant culture.
         /// </summary>
         private double ConversionFactor => ToUnit.ConversionFactor(FromUnit);

         public string Name { get; private set; }
         public Unit FromUnit { get; private set; }
         public Unit ToUnit { get; private set; }
      }
   }
}
