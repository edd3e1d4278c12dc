/*
 * Writes a storage node's functional storage curve into a SWMM input row. It marks the row's
 * geometry as functional and reads the current element's constant, coefficient and exponent from a
 * data chunk. When the function's unit system differs from the input file's, it converts the
 * values between SI and US customary, then maps all three onto the row.
 */
using Syrofen.SwmmInputBuilder;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
   /// <summary>
   /// Abstract, and BuildFunctionalPond is protected, so only derived adapters can use it.
   /// </summary>
   public abstract class StorageNodeSwmmInputAdapter: WaterQualityNodeSwmmInputAdapter2
   {
      public StorageNodeSwmmInputAdapter(IDomainElement el, DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
         : base(el, domainDataSet, file, hhRunner, builder)
      {
      }

      protected void BuildFunctionalPond(SwmmInputRow currentStorageRow, UnitConversionManager.UnitSystemIndex functionUnitSystem, SwmmDataHelper.DataChunk data, string coeffField, string constantField, string expField)
      {
         MapValueToSection("FUNCTIONAL", currentStorageRow, "Geometry");
         double constant = (double)data.GetValue(constantField, CurrentID);
         double coefficient = (double)data.GetValue(coeffField, CurrentID);
         double exponent = (double)data.GetValue(expField, CurrentID);

         // Only the coefficient and constant are passed by ref and can change; the exponent goes
         // by value. When both unit systems match, or either is neither of these two, the values
         // pass through unconverted.
         if(InputFile.EquationCoefficientUnitSystem == UnitConversionManager.UnitSystemIndex.UsCustomary && functionUnitSystem == UnitConversionManager.UnitSystemIndex.Si)
         {
            SwmmInputCalculator.ConvertStorageFunctionUnits(UnitConversionManager.UnitSystemIndex.Si, UnitConversionManager.UnitSystemIndex.UsCustomary, ref coefficient, ref constant, exponent);
         }
         else if(InputFile.EquationCoefficientUnitSystem == UnitConversionManager.UnitSystemIndex.Si && functionUnitSystem == UnitConversionManager.UnitSystemIndex.UsCustomary)
         {
            SwmmInputCalculator.ConvertStorageFunctionUnits(UnitConversionManager.UnitSystemIndex.UsCustomary, UnitConversionManager.UnitSystemIndex.Si, ref coefficient, ref constant, exponent);
         }

         // These are mapped as unitless, so the row gets the numbers left after the conversion
         // step.
         MapUnitizedValueToSection(exponent, currentStorageRow, "Exponent", Unit.UnitlessUnit);
         MapUnitizedValueToSection(constant, currentStorageRow, "Constant", Unit.UnitlessUnit);
         MapUnitizedValueToSection(coefficient, currentStorageRow, "Coefficient", Unit.UnitlessUnit);
      }
   }
}
