/*
 * Supplies graph values for a unitized field whose stored numbers are converted to display units
 * before the graph sees them. GetValues takes the array built by GetValuesImpl and overwrites each
 * element in place with its view-unit value, so the array must not be shared storage. Overrides of
 * GetValuesImpl may return either a double array or an object array of boxed doubles. GetValueAt
 * formats one element as a view string instead.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework;
using Syrofen.Domain;

namespace Syrofen.Framework.Adapting
{
    public abstract class HydrographGraphFieldDefinitionBase : UnitizedGraphFieldDefinitionBase
    {
        public HydrographGraphFieldDefinitionBase(AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter numericFormatter) :
            base(axisType, graphModel, field, numericFormatter)
        {
        }

        /// <summary>
        /// Get a Array containing all of the field's values converted unit to the system's current display units.
        /// </summary>
        /// <returns>Values as an Array</returns>
        public override Array GetValues(IGraphSeriesModel graphSeriesModel)
        {
            // Here GetValuesImpl builds a new array, so converting in place leaves the field's own
            // data untouched.
            Array values = GetValuesImpl(graphSeriesModel);

            if (values is double[])
            {
                double[] dblValues = (double[])values;
                for (int i = 0; i < dblValues.Length; ++i)
                {
                    dblValues[i] = NumericConversionHandler.ViewDoubleFromStorageDouble(dblValues[i]);
                }
            }
            else
            {
                // Any array that is not a double array is treated as an object array whose
                // elements are all boxed doubles.
                object[] objValues = (object[])values;
                for (int i = 0; i < objValues.Length; ++i)
                {
                    objValues[i] = NumericConversionHandler.ViewDoubleFromStorageDouble((double)objValues[i]);
                }
            }

            return values;
        }

        /// <summary>
        /// Gets value at the given index.
        /// </summary>
        /// <param name="position">Index</param>
        /// <returns>A value</returns>
        public override object GetValueAt(int position, IGraphSeriesModel graphSeriesModel)
        {
            object result = GetValueAtImpl(position, graphSeriesModel);

            if (result is double)
            {
                return NumericConversionHandler.ViewStringFromStorageDouble((double)result);
            }
            else
            {
                // A non-double result, including null, is shown as the localized short "not
                // available" text instead of a number.
                return TextManager.Current["notAvailable_short", new string[0]];
            }
        }

        /// <summary>
        /// Exposes the same field as the inherited Field property, typed only as IField.
        /// </summary>
        public IField CollectionField
        {
            get
            {
                return Field;
            }
        }

        protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
        {
            // Values are copied in the dictionary enumerator's order, and each entry's value must
            // be a boxed double.
            System.Collections.IDictionary values = Field.GetValues();
            System.Collections.IDictionaryEnumerator enumerator = values.GetEnumerator();
            double[] array = new double[values.Count];
            int i = 0;
            while (enumerator.MoveNext())
            {
                array[i++] = (double)enumerator.Value;
            }
            return array;
        }
    }
}
