/*
 * Builds the chart for one energy pricing element and picks the plotted series by that element's
 * tariff type. The constructor stores the pricing manager, the element id and the largest time
 * step, and reads the tariff type. Only then does it call InitializeFieldDefinitions, which
 * depends on all four. For a constant tariff, GetGraphMultipliersAndTimes expands the stored price
 * curve into points repeated out to the largest time step. For the two block rate tariffs, the
 * stored curve is padded so its use and price maps have equal length, and values reach the chart
 * as Hashtables keyed by point index.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns;
using Syrofen.Framework.Manager;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components
{
    public class EnergyPricingGraphModel : GraphModelBase
    {
        #region Member Variables

            /// <summary>
            /// Source of the pricing element's fields; every element-level lookup uses
            /// m_currentEnergyPricingId as the element id.
            /// </summary>
            private ISupportElementManager m_energyPricingManager;
            private int m_currentEnergyPricingId;
            /// <summary>
            /// Time up to which a constant tariff's curve is repeated; the last plotted time is
            /// clipped to it.
            /// </summary>
            private double m_largestTimeStep;
            /// <summary>
            /// Read once in the constructor, so a later change of tariff is not picked up by this
            /// instance.
            /// </summary>
            private TariffType m_currentTariffType;

        #endregion

        #region Constructors

            public EnergyPricingGraphModel(NumericPresentationManager numericPresentationManager, ISupportElementManager energyPricingManager, int energyPricingId, double largestTimeStep) : base(numericPresentationManager)
            {
                m_energyPricingManager = energyPricingManager;
                m_currentEnergyPricingId = energyPricingId;
                m_largestTimeStep = largestTimeStep;

                // The stored tariff value is unboxed as int before the cast to TariffType, so the
                // field must hold an int.
                m_currentTariffType =(TariffType) ((int)energyPricingManager.SupportElementField("TariffType").GetValue(energyPricingId));

                InitializeFieldDefinitions();
                
                // A tariff type with no case in InitializeFieldDefinitions leaves no field
                // definitions, and then no series is added; an existing series is never replaced
                // here.
                if (GraphSeriesModels.Count == 0 && FieldDefinitions.Length > 0)
                {
                    GraphSeriesModels.Add(new GraphSeriesModel(1, "", ChartType.Line,FieldDefinitions));
                }
            }
        #endregion

       
        #region Member Functions
             
        protected void InitializeFieldDefinitions()
        {
            List<IGraphFieldDefinition> fieldDefinitions = new List<IGraphFieldDefinition>(2);

            // Each case adds the bottom-axis definition first and the left-axis definition second,
            // so index 0 holds the x values and index 1 the y values.
            switch (m_currentTariffType)
            {
                case TariffType.ConstantType:
                    double[] timesArray;
                    double[] energyPricesArray;

                    // Arguments arrive in price, time order, matching the out parameters of
                    // GetGraphMultipliersAndTimes.
                    GetGraphMultipliersAndTimes(out energyPricesArray, out timesArray);
                    
                    // The time axis wraps the computed times in a pattern curve field with a fixed
                    // seconds and hours unit pair rather than a schema field; the label is then
                    // set again on the definition itself.
                    fieldDefinitions.Add(new EnergyPricingCurveUnitizedGraphFieldDefinition(AxisType.BottomAxis, 
                                                                this, 
                                                                new PatternCurveCollectionGraphField(ArrayToHashtable(timesArray), 
                                                                                                     UnitConversionManager.UnitIndex.Seconds,
                                                                                                     UnitConversionManager.UnitIndex.Hours, 
                                                                                                     TextManager.Current["EnergyPriceCurve_TimeFromStart"], 
                                                                                                     "EnergyPriceCurve_TimeFromStart"), 
                                                                NumericPresentationManager[StandardNumericFormatters.Demand.ToString().ToLowerInvariant()])); 

                    ((FieldDefinitionBase)fieldDefinitions[0]).Label = TextManager.Current["EnergyPriceCurve_TimeFromStart"];

                    // The prices are those of EnergyPriceCurve_EnergyPrice, which the water schema stores in
                    // dollars per kilowatt hour; they are shown in that unit.
                    fieldDefinitions.Add(new EnergyPricingCurveUnitizedGraphFieldDefinition(AxisType.LeftAxis, 
                                                                this,
                                                                new PatternCurveCollectionGraphField(ArrayToHashtable(energyPricesArray), 
                                                                                                     UnitConversionManager.UnitIndex.DollarsPerKiloWattHour, 
                                                                                                     UnitConversionManager.UnitIndex.DollarsPerKiloWattHour, 
                                                                                                     TextManager.Current["EnergyPriceCurve_EnergyPrice"], 
                                                                                                     "EnergyPriceCurve_EnergyPrice"), 
                                                                NumericPresentationManager[StandardNumericFormatters.CurrencyPerEnergyFormatter.ToString().ToLowerInvariant()])); 
                    
                    ((FieldDefinitionBase)fieldDefinitions[1]).Label =  TextManager.Current["EnergyPriceCurve_EnergyPrice"];

                    break;
                case TariffType.BlockRateType:
                    IField blockRateCurveField;
                    // The block rate curve is itself a collection, fetched as the value of the
                    // BlockRateCurve field for this element.
                    ICollectionFieldListManager aicflm = (ICollectionFieldListManager)EnergyPricingManager.SupportElementField("BlockRateCurve").GetValue(m_currentEnergyPricingId);
                    IDictionary energyUseHashtable;
                    IDictionary energyPriceHashtable;
                    // The returned maps are cast to Hashtable below, so a map passed through
                    // unchanged must already be one.
                    GetBlockRateCurveGraphValues(aicflm, out energyUseHashtable, out energyPriceHashtable);

                    blockRateCurveField = aicflm.Field("BlockRateCurve_EnergyUse");
                    // Unlike the constant case, units, label and formatter come from the curve
                    // collection's own fields.
                    fieldDefinitions.Add(new EnergyPricingCurveUnitizedGraphFieldDefinition(AxisType.BottomAxis,
                                                                this,
                                                                new PatternCurveCollectionGraphField((Hashtable)energyUseHashtable,
                                                                                                    ((IUnitizedField)blockRateCurveField).WorkingUnitIndex,
                                                                                                    ((IUnitizedField)blockRateCurveField).StorageUnitIndex,
                                                                                                     blockRateCurveField.Label,
                                                                                                     blockRateCurveField.Name),
                                                                NumericPresentationManager[((IDomainField)blockRateCurveField).FieldType.NumericFormatterName]));

                    blockRateCurveField = aicflm.Field("BlockRateCurve_EnergyPrice");
                    fieldDefinitions.Add(new UnitizedGraphFieldDefinition(AxisType.LeftAxis, 
                                                                          this,
                                                                          new PatternCurveCollectionGraphField((Hashtable)energyPriceHashtable, 
                                                                                     ((IUnitizedField)blockRateCurveField).WorkingUnitIndex,
                                                                                     ((IUnitizedField)blockRateCurveField).StorageUnitIndex,
                                                                                     blockRateCurveField.Label,
                                                                                     blockRateCurveField.Name),
                                                                           NumericPresentationManager[((IDomainField)blockRateCurveField).FieldType.NumericFormatterName]));

                    break;
                case TariffType.BlockRateBasedOnDemandType:
                    // Same shape as the block rate case, using the demand-based curve's collection
                    // and field names.
                    ICollectionFieldListManager cifm = (ICollectionFieldListManager)EnergyPricingManager.SupportElementField("BlockRateBasedOnDemandCurve").GetValue(m_currentEnergyPricingId);
                    IDictionary energyUsePerDemandHashtable;
                    IDictionary energyPriceBasedOnDemandHashtable;
                    GetBlockRateBasedOnDemandCurveGraphValues(cifm, out energyUsePerDemandHashtable, out energyPriceBasedOnDemandHashtable);

                    blockRateCurveField = cifm.Field("BlockRateBasedOnDemandCurve_EnergyUsePerDemand");
                    fieldDefinitions.Add(new EnergyPricingCurveUnitizedGraphFieldDefinition(AxisType.BottomAxis,
                        this, 
                        new PatternCurveCollectionGraphField((Hashtable)energyUsePerDemandHashtable,
                                                            ((IUnitizedField)blockRateCurveField).WorkingUnitIndex,
                                                            ((IUnitizedField)blockRateCurveField).StorageUnitIndex,
                                                            blockRateCurveField.Label,
                                                            blockRateCurveField.Name),
                                                    NumericPresentationManager[((IDomainField)blockRateCurveField).FieldType.NumericFormatterName]));
                   
                    blockRateCurveField = cifm.Field("BlockRateBasedOnDemandCurve_EnergyPrice");
                    fieldDefinitions.Add(new UnitizedGraphFieldDefinition(AxisType.LeftAxis,
                                                this,
                                                new PatternCurveCollectionGraphField((Hashtable)energyPriceBasedOnDemandHashtable, 
                                                             ((IUnitizedField)blockRateCurveField).WorkingUnitIndex,
                                                             ((IUnitizedField)blockRateCurveField).StorageUnitIndex,
                                                             blockRateCurveField.Label,
                                                             blockRateCurveField.Name),
                                            NumericPresentationManager[((IDomainField)blockRateCurveField).FieldType.NumericFormatterName]));

                    break;
            }

            // Runs even when no case matched, leaving an empty definition array.
            SetFieldDefinitions(fieldDefinitions.ToArray());
        }

        /// <summary>
        /// Expands the stored constant-tariff curve into points that start at time 0 with the start
        /// price. When the curve has more than one row, the curve repeats every largestX (the
        /// largest stored time) until the largest time step is reached. Example with times {0, 6,
        /// 12}, prices {a, b, c} and a largest time step of 20: (0, start), (0, a), (6, b), (12,
        /// c), (12, a), (18, b); then (24, c) overshoots and becomes (20, b).
        /// </summary>
        protected void GetGraphMultipliersAndTimes(out double[] pricesArray, out double[] timesArray)
        {
            // This count sets how many curve rows are read, and rows are read by index 0 to
            // count-1 rather than by element id.
            int nCurves = (int)EnergyPricingManager.SupportElementField("EnergyPriceCurveCount").GetValue(m_currentEnergyPricingId);

            pricesArray = new double[1];
            timesArray = new double[1];

            ICollectionFieldListManager aiPricingCurveListManager = (ICollectionFieldListManager)EnergyPricingManager.SupportElementField("EnergyPriceCurve").GetValue(m_currentEnergyPricingId);
            IUnitizedField energyPricingMultiplierField = (IUnitizedField)aiPricingCurveListManager.Field("EnergyPriceCurve_EnergyPrice");
            IField timeFromStart = aiPricingCurveListManager.Field("EnergyPriceCurve_TimeFromStart");
            
            IUnitizedField startEnergyPriceField = (IUnitizedField)EnergyPricingManager.SupportElementField("EnergyPricing_StartEnergyPrice");            
            double startingEnergyPriceValue = startEnergyPriceField.GetDoubleValue(m_currentEnergyPricingId);

            ArrayList energyPricingCurveMultipliersArray = new ArrayList(nCurves);
            ArrayList timeFromStartArray = new ArrayList(nCurves);
            // A separate copy is sorted only to find the largest time, leaving the original list
            // in curve order for the expansion loop.
            ArrayList timeFromStartArrayCopy = new ArrayList(nCurves);

            for (int i = 0; i < nCurves; i++)
            {
                energyPricingCurveMultipliersArray.Add(energyPricingMultiplierField.GetDoubleValue(i));
                timeFromStartArray.Add(timeFromStart.GetValue(i));
                timeFromStartArrayCopy.Add(timeFromStart.GetValue(i));
            }

            ArrayList priceList = new ArrayList();
            ArrayList timeList = new ArrayList();
            double largestX = 0;

            if (timeFromStartArrayCopy.Count > 0)
            {
                timeFromStartArrayCopy.Sort();
                largestX = (double)timeFromStartArrayCopy[timeFromStartArrayCopy.Count - 1];
            }

            // True only when every stored time is zero; such a curve with more than one row adds
            // no points after the starting one.
            bool allTimesZero = true;
            for (int i = 0; i < timeFromStartArray.Count; i++)
            {
                if (allTimesZero)
                {
                    allTimesZero = ((double)timeFromStartArray[i] == 0);
                }
            }

            //load the first element in the curve
            timeList.Add(0.0);
            priceList.Add(startingEnergyPriceValue);

           //if there are any elements calculate the others
            if (timeFromStartArray.Count > 1)
            {
                if (!allTimesZero)
                {
                    int elementIndex = 1;
                    double j = 0;

                    // Seeded positive so the loop runs at least once. It stops once a point's time
                    // reaches or passes m_largestTimeStep, so a time exactly equal to it ends the
                    // series without clipping.
                    double remainTime = 1;
                    while (remainTime > 0)
                    {
                        // Each pass j shifts the whole curve by j times the largest stored time,
                        // so the pattern repeats end to end.
                        timeList.Add((double)timeFromStartArray[elementIndex - 1] + (j * largestX));
                        priceList.Add((double)energyPricingCurveMultipliersArray[elementIndex - 1]);

                        remainTime = m_largestTimeStep - ((double)timeFromStartArray[elementIndex - 1] + (j * largestX));

                        // A point past the largest time step is replaced by one at exactly that
                        // time, carrying the price of the point before it, so the series ends at
                        // that time.
                        if (remainTime < 0)
                        {
                            timeList.RemoveAt(timeList.Count - 1);
                            timeList.Add(m_largestTimeStep);
                            priceList.RemoveAt(priceList.Count - 1);
                            priceList.Add(priceList[priceList.Count-1]);
                        }

                        elementIndex = elementIndex + 1;

                        // After the last stored row, wrap to the first row and move on to the next
                        // repetition.
                        if (elementIndex == energyPricingCurveMultipliersArray.Count + 1)
                        {
                            elementIndex = 1;
                            j = j + 1;
                        }
                    }

                }
            }
            else if (timeFromStartArray.Count == 1)
            {
                // A single row becomes a flat segment from its own time to the largest time step
                // at its own price.
                timeList.Add(timeFromStartArray[0]);
                priceList.Add(energyPricingCurveMultipliersArray[0]);
                timeList.Add(m_largestTimeStep);
                priceList.Add(energyPricingCurveMultipliersArray[0]);
            }
            else if (timeFromStartArray.Count == 0)
            {
                // With no rows, the start price is held from 0 to the largest time step.
                timeList.Add(m_largestTimeStep);
                priceList.Add(startingEnergyPriceValue);
            }

            // Elements are unboxed as double, so every stored time and price must already be a
            // double.
            timesArray = new double[timeList.Count];
            for (int j = 0; j < timeList.Count; j++)
                timesArray[j] = (double)timeList[j];            

            pricesArray = new double[priceList.Count];
            for (int j = 0; j < priceList.Count; j++)
                    pricesArray[j] = (double)priceList[j];            
        }

        /// <summary>
        /// Keys are the int positions 0 to length-1, so a position can be read back with
        /// hashtable[i].
        /// </summary>
        protected Hashtable ArrayToHashtable(double[] array)
        {
            Hashtable hashtable = new Hashtable(array.Length);

            for (int i = 0; i < array.Length; i++)
            {
                hashtable[i] = array[i];
            }

            return hashtable;
        }

        /// <summary>
        /// Inverse of ArrayToHashtable: keys must be int positions 0 to Count-1 and values must be
        /// doubles, or the unboxing or array indexing throws.
        /// </summary>
        protected double[] HashtableToArray(Hashtable table)
        {
            double[] array = new double[table.Count];

            IDictionaryEnumerator iDE = table.GetEnumerator();

            int count = 0;
            while (iDE.MoveNext())
            {
                array[(int)iDE.Key] = (double)iDE.Value;
                count++;
            }

            return array;
        }        

        /// <summary>
        /// Pads the block rate curve so both maps have one more entry than the stored curve: energy
        /// use gains a leading 0 and price repeats its last value. Example: uses {100, 250} and
        /// prices {0.10, 0.20} become uses {0, 100, 250} and prices {0.10, 0.20, 0.20}. That gives
        /// the points (0, 0.10), (100, 0.20) and (250, 0.20).
        /// </summary>
        private void GetBlockRateCurveGraphValues(ICollectionFieldListManager aicflm, out IDictionary energyUseMap, out IDictionary energyPriceMap)
        {
            IField blockRateCurveField = aicflm.Field("BlockRateCurve_EnergyUse");
            energyUseMap = blockRateCurveField.GetValues();
            if (energyUseMap.Count > 0)
            {
                double[] valueToInsertAtBeginning = new double[energyUseMap.Count + 1];
                valueToInsertAtBeginning[0] = 0d;
                for (int i = 0; i < energyUseMap.Count; i++)
                {
                    // Reading energyUseMap[i] requires the stored map's keys to be int positions
                    // starting at 0.
                    valueToInsertAtBeginning[i + 1] = (double)energyUseMap[i];
                }
                energyUseMap = ArrayToHashtable(valueToInsertAtBeginning);
            }

            blockRateCurveField = aicflm.Field("BlockRateCurve_EnergyPrice");
            energyPriceMap = blockRateCurveField.GetValues();
            if (energyPriceMap.Count > 0)
            {
                // Adds at key Count, one past the last index, copying the last price; this changes
                // the map object that GetValues returned.
                energyPriceMap.Add(energyPriceMap.Count, energyPriceMap[energyPriceMap.Count - 1]); 
            }
            
        }

        /// <summary>
        /// Applies the same padding as GetBlockRateCurveGraphValues to the demand-based curve's
        /// energy use per demand and price fields.
        /// </summary>
        private void GetBlockRateBasedOnDemandCurveGraphValues(ICollectionFieldListManager aicflm, out IDictionary energyUsePerDemandMap, out IDictionary energyPriceMap)
        {
            IField blockRateCurveField = aicflm.Field("BlockRateBasedOnDemandCurve_EnergyUsePerDemand");
            energyUsePerDemandMap = blockRateCurveField.GetValues();
            if (energyUsePerDemandMap.Count > 0)
            {
                double[] valueToInsertAtBeginning = new double[energyUsePerDemandMap.Count + 1];
                valueToInsertAtBeginning[0] = 0d;
                for (int i = 0; i < energyUsePerDemandMap.Count; i++)
                {
                    valueToInsertAtBeginning[i + 1] = (double)energyUsePerDemandMap[i];
                }
                energyUsePerDemandMap = ArrayToHashtable(valueToInsertAtBeginning);
            }

            blockRateCurveField = aicflm.Field("BlockRateBasedOnDemandCurve_EnergyPrice");
            energyPriceMap = blockRateCurveField.GetValues();
            if (energyPriceMap.Count > 0)
            {
                energyPriceMap.Add(energyPriceMap.Count, energyPriceMap[energyPriceMap.Count - 1]);
            }

        }

        #endregion

        #region Properties

        private ISupportElementManager EnergyPricingManager
        {
            get{return m_energyPricingManager;}
        }
        #endregion

    }
}
