/*
 * Supplies read-only table cells for a graph table editor column whose values come from a unitized
 * flow field instead of a graph field definition. A cell position is mapped through the editor
 * model to a time, and that time is looked up in the shared time-to-row map. The flow value at
 * that row is formatted with the cubic-feet-per-second unit, and times absent from the map show
 * the short not-available text.
 */
#region Namespaces

using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Framework.Adapting
{
    #region ColumnDefinition

    public class GraphTableEditorCollectionFieldDefinition : GraphTableEditorFieldDefinition
    {
        #region Fields (2) 

        private IUnitizedField flowField;
        private NumericFormatter numericFormatter;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Passes null as the graph field definition to the base, so this class takes its data type
        /// and cell values from flowField instead.
        /// </summary>
        public GraphTableEditorCollectionFieldDefinition(IUnitizedField flowField, IGraphSeriesModel graphSeriesModel, IEditorModel amodel, IDictionary timeValuesMap, IList timeValues, NumericFormatter numericFormatter, int scenarioID, int seriesID)
            : base(null, graphSeriesModel, amodel, timeValuesMap, timeValues, scenarioID, seriesID)
        {
            this.flowField = flowField;
            this.numericFormatter = numericFormatter;
        }

        #endregion Constructors 

        #region Properties (3) 

        public override FieldDataType FieldDataType
        {
            get { return FlowField.FieldDataType; }
        }

        private IUnitizedField FlowField
        {
            get { return this.flowField; }
        }

        private NumericFormatter NumericFormatter
        {
            get { return this.numericFormatter; }
        }

        #endregion Properties 

        #region Methods (1) 

        // Public Methods (1) 

        public override object GetValueAt(int aposition)
        {
            // The display position goes through MappedPositionAt before it indexes TimeValues,
            // and the row found in the map is used as is.
            int mappedPosition = ((Framework.EditorModel.GraphTableEditorModelBase)EditorModel).MappedPositionAt(aposition);
            object time = TimeValues[mappedPosition];
            string result;

            if (TimeValuesMap.Contains(time) == true)
            {
                int rowIndex = (int)TimeValuesMap[time];
                object value = FlowField.GetValue(rowIndex);

                // The unboxing cast needs the flow field to return a boxed double for every mapped
                // row. The number is always handed to the formatter with Unit.CubicFeetPerSecond,
                // whatever unit the field itself uses.
                result = NumericFormatter.StringFromDoubleUnit((double)value, Unit.CubicFeetPerSecond);
            }
            else
            {
                result = TextManager.Current["notAvailable_short"];
            }

            return result;
        }

        #endregion Methods 
    }

    #endregion

}
