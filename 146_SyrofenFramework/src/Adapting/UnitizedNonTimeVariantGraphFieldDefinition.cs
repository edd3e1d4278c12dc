/*
 * Presents one value that does not vary over time as a graph series. GetValuesImpl fetches the
 * value, per scenario for result fields, turns it into a double, and repeats it once for each
 * point of the series' "Time" field definition, so it lines up with time-based data as a flat
 * line. With no Time field, or an empty one, the array holds the value just once. GetValueAtImpl
 * returns the raw value whatever the position.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework;
using Syrofen.Domain;

namespace Syrofen.Framework.Adapting
{
    public class UnitizedNonTimeVariantGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
	{
        /// <summary>
        /// Stays null when the four-argument constructor is used, so DefaultLabel then returns
        /// null.
        /// </summary>
        string m_DisplayString;

        #region Constructors

        public UnitizedNonTimeVariantGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter numericFormatter)
            : base(axisType, graphModel, field, numericFormatter) {}

        public UnitizedNonTimeVariantGraphFieldDefinition( AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter numericFormatter,
            string displayString)
            : base(axisType, graphModel, field, numericFormatter)
        {
            m_DisplayString = displayString;
        }

        #endregion

        protected override string DefaultLabel
        {
            get { return m_DisplayString; }
        }

        protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
        {
            // Stays 0.0 if the value cannot be converted, because the catch below swallows the
            // conversion error.
            double value = 0.0;
            object val = GetValueForScenario(graphSeriesModel);
            if (val is double)
            {
                value = (double)val;
            }
            else
            {
                try
                {
                    value = Convert.ToDouble(val);
                }
                catch { }
            }
            // For example, a Time field with 24 values yields 24 copies of the value.
            int len = GetTimeFieldLength(graphSeriesModel);
            double[] array;
            if (len > 0)
            {
                array = new double[len];
                for (int i = 0; i < len; ++i)
                {
                    array[i] = value;
                }
            }
            else
                array = new double[] { value };

            return array;
        }

        protected override object GetValueAtImpl(int position, IGraphSeriesModel graphSeriesModel)
        {
            // Position is ignored because the series holds the same value at every point.
            return GetValueForScenario(graphSeriesModel);
        }

        /// <summary>
        /// The series element's value: a result field gives it for the series' scenario, any
        /// other field its current value.
        /// </summary>
        object GetValueForScenario(IGraphSeriesModel graphSeriesModel)
        {
            // Result fields hold one value per scenario, so the series' scenario ID picks which
            // one is returned.
            if (Field is IResultNonTimeVariantField)
            {
                return ((IResultNonTimeVariantField)Field).GetValue(graphSeriesModel.Id, GetScenarioID(graphSeriesModel));
            }
            return Field.GetValue(graphSeriesModel.Id);
        }

        int GetTimeFieldLength(IGraphSeriesModel graphSeriesModel)
        {
            int len = 0;
            IGraphFieldDefinition[] gfd = graphSeriesModel.FieldDefinitions;
            IGraphFieldDefinition timeField = null;
            for (int i = 0; i < gfd.Length; ++i)
            {
                // The first definition named exactly "Time" is used.
                if (gfd[i].Name == "Time")
                {
                    timeField = gfd[i];
                    break;
                }
            }
            if (timeField != null)
            {
                // Only the length of the Time values is needed, not their contents.
                len = (timeField.GetValues(graphSeriesModel)).Length;
            }
            return len;
        }
	}
}
