using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
    /// <summary>
    /// Implements the IUnitizedGraphFieldDefinition for associating a unitized field with a value src.
    /// </summary>
    public class EnergyCostUnitizedGraphFieldDefinition :
        UnitizedGraphFieldDefinitionBase
    {
        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="EnergyCostUnitizedGraphFieldDefinition"/> class.
        /// </summary>
        /// <param name="axisType">Type of the axis.</param>
        /// <param name="graphModel">The graph model.</param>
        /// <param name="field">The field.</param>
        /// <param name="numericFormatter">The numeric formatter.</param>
        public EnergyCostUnitizedGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter numericFormatter)
            : base(axisType, graphModel, field, numericFormatter)
        { }

        /// <summary>
        /// Gets the values implementation.
        /// </summary>
        /// <param name="graphSeriesModel">The graph series model.</param>
        /// <returns></returns>
        protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
        {
            IDictionary dictValues = Field.GetValues();
            // One slot per stored entry, so an empty field yields an empty array. The order
            // follows the integer keys, not the dictionary's enumeration order.
            double[] values = new double[dictValues.Count];
            IDictionaryEnumerator enumerator = dictValues.GetEnumerator();

            int index = 0;
            while (enumerator.MoveNext())
            {
                // The enumerator only counts the steps. Each value is read by key, so keys must
                // run 0 through Count-1. Every value must be a boxed double, because unboxing a
                // boxed int throws InvalidCastException.
                values[index] = (double)dictValues[index];
                index = index + 1;
            }

            return values;
        }
        #endregion
    }
}
