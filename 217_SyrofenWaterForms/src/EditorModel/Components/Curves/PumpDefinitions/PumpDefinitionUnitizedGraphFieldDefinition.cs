/*
 * Supplies the values a pump definition graph shows on one axis, converted from storage units to
 * display units. GetValues converts the whole series and GetValueAt formats one point as text,
 * while GetValuesImpl picks the data source by the field's name.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	public class PumpDefinitionUnitizedGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
	{
		public PumpDefinitionUnitizedGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField unitizedField, NumericFormatter formatter)
            : base(axisType, graphModel, unitizedField, formatter)
		{ }

        /// <summary>
        /// Each raw element is cast to double, so GetValuesImpl must return doubles. Each one is
        /// converted from storage to view units and keeps its position.
        /// </summary>
        public override Array GetValues(IGraphSeriesModel graphSeriesModel)
        {
            Array rawValues = GetValuesImpl(graphSeriesModel);
            double[] convertedValues = new double[rawValues.Length];

            for (int i = 0; i < convertedValues.Length; i++)
            {
                convertedValues[i] = NumericConversionHandler.ViewDoubleFromStorageDouble((double)rawValues.GetValue(i));
            }
            return convertedValues;
        }

		public override object GetValueAt(int position, IGraphSeriesModel graphSeriesModel)
		{
			object rawValue = GetValueAtImpl(position, graphSeriesModel);
            // A NaN or a non-double value shows the short "not available" text instead of a
            // number.
            if (rawValue is double && !Double.IsNaN((double)rawValue))
				return NumericConversionHandler.ViewStringFromStorageDouble((double)rawValue);
			return TextManager.Current[ "notAvailable_short"];
		}

        protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
        {
            double[] myValues = null;

            // Flow and head fields are read through their own typed getters. Any other field is
            // read as an ID-to-double dictionary.
            switch (Field.Name)
            {
            case "PumpDefinitionFlowGraphField":
                myValues = ((PumpDefinitionFlowGraphField)Field).GetFlow();
                break;
            case "PumpDefinitionHeadGraphField":
                myValues = ((PumpDefinitionHeadGraphField)Field).GetHead();
                break;
            default:
                var dic = (IHmIDToDoubleDictionary)Field.GetValues();
                // The array is sized to the dictionary's count and filled in enumeration order,
                // one slot per entry.
                myValues = new double[dic.Count];
                IHmIDToDoubleDictionaryEnumerator enumerator = dic.GetEnumerator();
                int i = 0;
                while (enumerator.MoveNext())
                {
                    myValues[i] = enumerator.DoubleValue;
                    i++;
                }
                break;
            }

            return myValues;
        }

	}
}
