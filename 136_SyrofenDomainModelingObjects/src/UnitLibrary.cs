using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// Library that holds functions to convert field values according to their defined storage units.
    /// </summary>
    public sealed class UnitLibrary
    {
        /// <summary>
        /// Returns the given value in the currently selected working unit
        /// </summary>
        /// <param name="source">value to convert</param>
        /// <param name="field">field managing conversion</param>
        /// <returns>converted value</returns>
        public static double GetValueInWorkingUnit(object source, IUnitizedField field )
        {
            // Anything that is not a double, null included, is reported as NaN instead of
            // throwing.
            if (!(source is double))
                return double.NaN;
            return GetValueInWorkingUnit((double)source, field);
        }

        public static double GetValueInWorkingUnit(double source, IUnitizedField field)
        {
            if (field.StorageUnitIndex == field.WorkingUnitIndex)
                return source;

            // ConvertFrom is called on the target unit with the source unit as the argument;
            // swapping them would apply the inverse conversion.
            return UnitConversionManager.Current.UnitAt(field.WorkingUnitIndex).ConvertFrom
                (source, UnitConversionManager.Current.UnitAt(field.StorageUnitIndex));
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public UnitLibrary()
        {
        }

        /// <summary>
        /// Returns the given value in the currently selected storage unit
        /// </summary>
        /// <param name="source">value to convert</param>
        /// <param name="field">field managing conversion</param>
        /// <returns>converted value</returns>
        public static object GetValueInStorageUnit(object source,IUnitizedField field )
        {
            // Unlike the working unit version, values that are not doubles are returned unchanged
            // rather than as NaN.
            if (field.StorageUnitIndex == field.WorkingUnitIndex)
                return source;

            // check for non double types
            if (!(source is double))
                return source;

            return UnitConversionManager.Current.UnitAt(field.StorageUnitIndex).ConvertFrom
                ((double)source, UnitConversionManager.Current.UnitAt(field.WorkingUnitIndex));
        }

        /// <summary>
        /// Returns the given dictionary of values in the currently selected working unit
        /// </summary>
        /// <param name="values">values to convert</param>
        /// <param name="field">field managing conversion</param>
        /// <returns>converted dictionary</returns>
        public static IHmIDToDoubleDictionary GetValuesInWorkingUnit(IHmIDToDoubleDictionary values, IUnitizedField field)
        {
            // When the units already match, the same dictionary instance is returned; otherwise a
            // new dictionary is built and the input is left unchanged.
            IHmIDToDoubleDictionary workingUnitValues = values;
            // only if storage unit is different than the working unit do we do anything...
            if (field.StorageUnitIndex != field.WorkingUnitIndex)
            {
                IHmIDToDoubleDictionaryEnumerator enumerator = values.GetEnumerator();
                workingUnitValues = DictionaryLibrary.NewHmIDToDoubleDictionary(values.Count);

                Unit workingUnit = UnitConversionManager.Current.UnitAt(field.WorkingUnitIndex);
                Unit storageUnit = UnitConversionManager.Current.UnitAt(field.StorageUnitIndex);

                while (enumerator.MoveNext())
                {
                    workingUnitValues[enumerator.Int32Key] = workingUnit.ConvertFrom(enumerator.DoubleValue, storageUnit);
                }
            }

            return workingUnitValues;
        }

        /// <summary>
        /// Returns the given array of values in the currently selected working unit
        /// </summary>
        /// <param name="values">values to convert</param>
        /// <param name="field">field managing conversion</param>
        /// <returns>converted values</returns>
        public static double[] GetValuesInWorkingUnit(double[] values, IUnitizedField field)
        {
            // only if storage unit is different than the working unit do we do anything...
            if (field.StorageUnitIndex != field.WorkingUnitIndex)
            {
                Unit workingUnit = UnitConversionManager.Current.UnitAt(field.WorkingUnitIndex);
                Unit storageUnit = UnitConversionManager.Current.UnitAt(field.StorageUnitIndex);

                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = workingUnit.ConvertFrom(values[i], storageUnit);
                }
            }

            return values;
        }
    }
}
