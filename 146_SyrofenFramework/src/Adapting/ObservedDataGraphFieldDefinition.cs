using System;

using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

using System.Collections;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Summary description for ObservedDataGraphFieldDefinition.
    /// </summary>
    public class ObservedDataGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
    {

        private ObservedDataElement m_observedDataElement;
        private IField m_pairedValueField;                      //Depth or Velocity field values to determine whether we should plot missing flow values
        
        public ObservedDataGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter numericFormatter, ObservedDataElement observedDataElement)
            : this(axisType, graphModel, field, numericFormatter, observedDataElement, null)
        {           
        }

        public ObservedDataGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter numericFormatter, ObservedDataElement observedDataElement, IUnitizedField pairedValueField)
            :base(axisType, graphModel, field, numericFormatter)
        {
            m_observedDataElement = observedDataElement;
            m_pairedValueField = pairedValueField;
        }

        public override Array GetValues(IGraphSeriesModel graphSeriesModel)
        {

            IDictionary observedValues = Field.GetValues();
            IDictionary pairedValues;
            if (m_pairedValueField == null)
            {
                // An empty table stands in for a missing paired field, so the Contains test fails
                // and no time point is dropped.
                pairedValues = new Hashtable();
            }
            else
            {
                pairedValues = m_pairedValueField.GetValues();
            }

            DoubleCollection retDoubles = new DoubleCollection(observedValues.Count);
            
            IDictionaryEnumerator de = observedValues.GetEnumerator();
            // No conversion is done when the storage unit is None or unitless.
            bool convert = NumericConversionHandler.StorageUnit != Unit.None 
                            && NumericConversionHandler.StorageUnit != Unit.UnitlessUnit;

            // The local is the inverse of the element's PlotMissingValues setting, so when it is
            // true missing measurements are hidden rather than plotted.
            bool plotMissingValues = !m_observedDataElement.PlotMissingValues;

            while (de.MoveNext())
            {
                //Assume Doubles.
                double d = (double)de.Value;
                if (AxisType == AxisType.BottomAxis)
                {
                    //Convert values if this is an observed data time field.
                    if (!plotMissingValues || !pairedValues.Contains(de.Key) || (double)pairedValues[de.Key] != 0)
                    {
                        if (convert)
                        {
                            // Time is shifted by the element's start offset before conversion, so
                            // an offset of 2 with a reading of 3 is converted as 5 storage units.
                            retDoubles.Add(NumericConversionHandler.ViewDoubleFromStorageDouble(m_observedDataElement.TimeFromStart + d));
                        }
                        else
                        {
                            retDoubles.Add(m_observedDataElement.TimeFromStart + d);
                        }
                    }                    
                }
                else
                {
                    // On the value axis a reading of exactly zero counts as missing and is skipped
                    // while hiding is on, so its time must also be dropped to keep the axes the
                    // same length.
                    if (plotMissingValues && d == 0)
                    {
                        continue;
                    }
                    //We never need to convert.
                    retDoubles.Add(d);
                }                
            }

            return retDoubles.ToArray();
        }
    }
}
