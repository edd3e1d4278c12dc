/*
 * Bottom-axis field definition for daily or monthly multiplier graphs. It reads its points and
 * labels from a DailyMonthlyLabelGraphField. The isDailyPattern flag given at construction is
 * handed to the field whenever the graph asks for values.
 */
using System;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class DailyMonthlyMultiplierGraphFieldDefinition : GraphFieldDefinitionBase
    {
        public DailyMonthlyMultiplierGraphFieldDefinition(AxisType axisType,
                                                          IGraphModel graphModel,
                                                          IField field,
                                                          bool isDailyPattern)
            : base(axisType, graphModel, field)
        {
            m_boolIsDailyPattern = isDailyPattern;
        }

        public override Array GetValues(IGraphSeriesModel graphSeriesModel)
        {
            return DailyMonthlyLabelGraphField.GetGraphValues(IsDailyPattern);
        }

        public string[] GetLabels()
        {
            // The label count comes from the field's value dictionary. Each label is then fetched
            // by index, from 0 to Count-1, so an empty dictionary yields an empty array.
            IHmIDToObjectDictionary labels
                = (IHmIDToObjectDictionary)DailyMonthlyLabelGraphField.GetValues();

            string[] stringLabels = new string[labels.Count];

            for (int i = 0; i < stringLabels.Length; i++)
            {
                stringLabels[i] = (string)DailyMonthlyLabelGraphField.GetValue(i);
            }

            return stringLabels;
        }

        /// <summary>
        /// Field must be a DailyMonthlyLabelGraphField, otherwise this cast throws.
        /// </summary>
        private DailyMonthlyLabelGraphField
            DailyMonthlyLabelGraphField => (DailyMonthlyLabelGraphField)Field;

        private bool IsDailyPattern => m_boolIsDailyPattern;

        private bool m_boolIsDailyPattern;
    }
}
