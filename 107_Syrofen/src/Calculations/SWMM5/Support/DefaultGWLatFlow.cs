/*
 * Keeps five coefficients of a groundwater lateral-flow expression, together with the unit system
 * they are written in, and rescales them between SI and US customary units. ConvertToUnitSystem
 * gets area and elevation factors from the units that AreaUnit and ElevUnit pick for the source
 * and target systems. It scales each multiplier according to its paired exponent and leaves B1 and
 * B2 as they are.
 */
using System;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5.Support
{
   public class DefaultGWLatFlow
   {
      /// <summary>
      /// Subclasses may reassign these four units, and AreaUnit and ElevUnit read them again at
      /// every conversion.
      /// </summary>
      protected Unit AreaSIUnit = Unit.Hectares;
      protected Unit AreaUSUnit = Unit.Acres;
      protected Unit ElevationSIUnit = Unit.Meters;
      protected Unit ElevationUSUnit = Unit.Feet;

      public DefaultGWLatFlow()
      {

      }
      public DefaultGWLatFlow(double a1, double b1, double a2, double b2, double a3, UnitConversionManager.UnitSystemIndex unitSystem)
      {
         A1 = a1;
         B1 = b1;
         A2 = a2;
         B2 = b2;
         A3 = a3;
         UnitSystem = unitSystem;
      }

      public DefaultGWLatFlow ConvertToUnitSystem(UnitConversionManager.UnitSystemIndex toUnitSystem)
      {
         // When the system is the same, the method returns a fresh copy with identical
         // coefficients rather than this instance.
         if (UnitSystem == toUnitSystem)
         {
            return new DefaultGWLatFlow(A1, B1, A2, B2, A3, toUnitSystem);
         }

         double areaConversion = AreaUnit(UnitSystem).ConversionFactor(AreaUnit(toUnitSystem));
         double elevConversion = ElevUnit(UnitSystem).ConversionFactor(ElevUnit(toUnitSystem));

         // Returns coeff * elevConversion^(3 - exp) / areaConversion. With elevConversion 2,
         // areaConversion 4, coeff 10 and exp 1, that is 10 * 4 / 4 = 10. A3 always uses exp 2.
         double ConvertCoeff(double coeff, double exp)
         {
            return coeff * Math.Pow(elevConversion, 3 - exp) / areaConversion;
         }
         return new DefaultGWLatFlow
         {
            UnitSystem = toUnitSystem,
            A1 = ConvertCoeff(A1, B1),
            B1 = B1,
            A2 = ConvertCoeff(A2, B2),
            B2 = B2,
            A3 = ConvertCoeff(A3, 2),
         };
      }

      public UnitConversionManager.UnitSystemIndex UnitSystem { get; set; }

      public double A1 { get; set; }
      public double B1 { get; set; }
      public double A2 { get; set; }
      public double B2 { get; set; }
      public double A3 { get; set; }

      private Unit AreaUnit(UnitConversionManager.UnitSystemIndex unitSystem)
      {
         return unitSystem == UnitConversionManager.UnitSystemIndex.Si ? AreaSIUnit : AreaUSUnit;
      }
      private Unit ElevUnit(UnitConversionManager.UnitSystemIndex unitSystem)
      {
         return unitSystem == UnitConversionManager.UnitSystemIndex.Si ? ElevationSIUnit : ElevationUSUnit;
      }
   }
}
