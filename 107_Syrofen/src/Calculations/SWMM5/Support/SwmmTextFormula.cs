/*
 * Rewrites a formula string for a new flow unit by textual substitution. ConvertToUnitSystem lets
 * the subclass register variable converters through AddConverter or AddRegexConverter and applies
 * them in registration order, so each named variable becomes "(factor * name)". It then wraps the
 * whole result with the subclass's equation converter and hands the new string to CreateNew.
 * Depth, area and infiltration units are chosen as SI or US customary from the flow unit alone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5.Support
{
   /// <summary>
   /// Subclasses supply InitializeConverters and CreateNew and may override
   /// GetNewEquationConverter. The default equation converter is unitless to unitless and leaves
   /// the formula unchanged.
   /// </summary>
   public abstract class SwmmTextFormula
   {
      /// <summary>
      /// This list is cleared before every call to InitializeConverters, so a second conversion on
      /// the same instance runs only the converters for that conversion.
      /// </summary>
      private List<VariableConverter> _Converters = new List<VariableConverter>();

      public SwmmTextFormula(string sourceString, UnitConversionManager.UnitIndex flowUnit)
      {
         SourceString = sourceString;
         FlowUnit = flowUnit;
      }


      protected abstract void InitializeConverters(UnitConversionManager.UnitIndex toFlowUnit);
      protected abstract SwmmTextFormula CreateNew(string source, UnitConversionManager.UnitIndex flowUnit);

      protected virtual EquationConverter GetNewEquationConverter(UnitConversionManager.UnitIndex toFlowUnit)
      {
         return new EquationConverter();
      }

      public SwmmTextFormula ConvertToUnitSystem(UnitConversionManager.UnitIndex toFlowUnit)
      {
         // Equal flow units skip every converter and return a new instance with the same text.
         if (FlowUnit == toFlowUnit)
         {
            return CreateNew(SourceString, toFlowUnit);
         }
         _Converters.Clear();
         InitializeConverters(toFlowUnit);
         var workSpace = SourceString;
         foreach (var converter in _Converters)
         {
            workSpace = converter.UpdateFormula(workSpace);
         }
         // The equation converter runs last, so its factor multiplies an expression that already
         // holds the rescaled variables.
         workSpace = GetNewEquationConverter(toFlowUnit).UpdateFormula(workSpace);
         return CreateNew(workSpace, toFlowUnit);
      }

      protected abstract class UnitConverter
      {
         public UnitConverter(Unit fromUnit, Unit toUnit)
         {
            FromUnit = fromUnit;
            ToUnit = toUnit;
         }

         /// <summary>
         /// Six decimals in invariant culture always give a dot separator. A factor of 2.5 prints
         /// as "2.500000", and any factor below 0.0000005 prints as "0.000000".
         /// </summary>
         protected string ConversionString => ConversionFactor.ToString("F6", CultureInfo.InvariantCulture);

         protected virtual double ConversionFactor => ToUnit.ConversionFactor(FromUnit);

         public string UpdateFormula(string original)
         {
            if (FromUnit != ToUnit)
            {
               return GetUpdatedString(original);
            }
            return original;
         }

         protected abstract string GetUpdatedString(string original);

         public Unit FromUnit { get; }
         public Unit ToUnit { get; }
      }

      protected class EquationConverter : UnitConverter
      {
         public EquationConverter() : base(Unit.UnitlessUnit, Unit.UnitlessUnit) {}
         public EquationConverter(Unit fromUnit, Unit toUnit) : base(fromUnit, toUnit) {}

         /// <summary>
         /// UnitlessUnit and None differ, so a converter built from a getter always rewrites the
         /// formula, using the getter's value as its factor.
         /// </summary>
         public EquationConverter(Func<double> conversionGetter) : base(Unit.UnitlessUnit, Unit.None)
         {
            _ConversionGetter = conversionGetter;
         }

         protected override double ConversionFactor => _ConversionGetter != null ? _ConversionGetter() : base.ConversionFactor;

         private readonly Func<double> _ConversionGetter;

         protected override string GetUpdatedString(string original)
         {
            // With a factor of 2.5, "Hgw - Hsw" becomes "2.500000 * (Hgw - Hsw)".
            return ConversionString + " * (" + original + ")";
         }
      }

      private class VariableConverter : UnitConverter
      {
         public VariableConverter(string name, Unit fromUnit, Unit toUnit)
            : base(fromUnit, toUnit)
         {
            Name = name;
         }

         protected override string GetUpdatedString(string original)
         {
            // string.Replace is ordinal and replaces every occurrence, even inside longer
            // identifiers. With a factor of 2.5, "Hgw * Hgw" becomes "(2.500000 * Hgw) * (2.500000
            // * Hgw)".
            return original.Replace(Name, "(" + ConversionString + " * " + Name + ")");
         }

         public string Name { get; }
      }
      private class RegexVariableConverter : VariableConverter
      {
         public RegexVariableConverter(string name, Unit fromUnit, Unit toUnit) : base(name, fromUnit, toUnit)
         {
         }

         protected override string GetUpdatedString(string original)
         {
            // With a factor of 2.5, a name of "K" turns "K + Ks" into "(2.500000 * K) + Ks".
            return Regex.Replace(original, Pattern, "(" + ConversionString + " * " + Name + ")");
         }

         /// <summary>
         /// The pattern matches the whole name only where it stands between word boundaries.
         /// </summary>
         private string Pattern => @"\b" + Regex.Escape(Name) + @"\b";
      }

      /// <summary>
      /// Converters run in the order in which these two methods are called.
      /// </summary>
      protected void AddConverter(string varLabel, Unit fromUnit, Unit toUnit)
      {
         _Converters.Add(new VariableConverter(varLabel, fromUnit, toUnit));
      }
      protected void AddRegexConverter(string varLabel, Unit fromUnit, Unit toUnit)
      {
         _Converters.Add(new RegexVariableConverter(varLabel, fromUnit, toUnit));
      }

      public override string ToString()
      {
         return SourceString;
      }

      protected Unit FlowUnitFromIndex(UnitConversionManager.UnitIndex flowUnitIndex)
      {
         // Reads the flow unit from the shared UnitConversionManager.Current instance.
         return UnitConversionManager.Current.UnitAt(flowUnitIndex);
      }

      protected Unit DepthUnitFromFlowUnit(UnitConversionManager.UnitIndex flowUnitIndex)
      {
         return UnitFromFlowUnit(flowUnitIndex, Unit.Meters, Unit.Feet);
      }

      protected Unit AreaUnitFromFlowUnit(UnitConversionManager.UnitIndex flowUnitIndex)
      {
         return UnitFromFlowUnit(flowUnitIndex, Unit.SquareMeters, Unit.SquareFeet);
      }

      protected Unit InfiltrationUnitFromFlowUnit(UnitConversionManager.UnitIndex flowUnitIndex)
      {
         return UnitFromFlowUnit(flowUnitIndex, Unit.MilliMetersPerHour, Unit.InchesPerHour);
      }

      protected Unit UnitFromFlowUnit(UnitConversionManager.UnitIndex flowUnitIndex, Unit siUnit, Unit usUnit)
      {
         return (UnitSystemFromFlowUnit(flowUnitIndex) == UnitConversionManager.UnitSystemIndex.Si) ? siUnit : usUnit;
      }

      protected UnitConversionManager.UnitSystemIndex UnitSystemFromFlowUnit(UnitConversionManager.UnitIndex flowUnitIndex)
      {
         // Only these three flow units count as SI, and every other index, including None, maps to
         // US customary.
         switch (flowUnitIndex)
         {
            case UnitConversionManager.UnitIndex.CubicMetersPerSecond:
            case UnitConversionManager.UnitIndex.LitersPerSecond:
            case UnitConversionManager.UnitIndex.MegaLitersPerDay:
               return UnitConversionManager.UnitSystemIndex.Si;
            default:
               return UnitConversionManager.UnitSystemIndex.UsCustomary;
         }
      }

      public UnitConversionManager.UnitIndex FlowUnit { get; private set; }
      string SourceString { get; }
   }
}
