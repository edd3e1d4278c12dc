/*
 * Supplies one turbine's per-time-step results and its energy pricing and carbon emission settings
 * to the energy cost calculation. Discharge and headloss come from the turbine result fields for
 * the selected scenario. Settings, speeds and statuses are derived from the discharge array, and
 * efficiency repeats a single stored percentage across every step. Pricing values come from the
 * energy pricing support element whose id is stored on the turbine. Most properties are computed
 * on first access and cached in a field, using null, NaN, -1, Unknown or an accessed flag to mark
 * a value not yet loaded.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.EnergyCost
{
    public class EnergyCostTurbineElementAdapter  : IEnergyCostTurbineElementAdapter
    {
        private IDomainElementManager m_domainElementManager;

        private int m_ElementId = -1;

        private int m_scenarioId = -1;

        /// <summary>
        /// -1 marks the pricing id as not yet read, so EnergyPriceId reads it again for as long as
        /// the stored id is -1.
        /// </summary>
        private int m_EnergyPriceId = -1;

        private double[] m_speedsForAllTimeSteps;

        private double[] m_flowsForAllTimeSteps;

        private double[] m_settingsForAllTimeSteps;

        private double[] m_HeadlossForAllTimeSteps;

        private int[] m_statusForAllTimeSteps;

        private bool m_includePeakDemandCharge;

        /// <summary>
        /// A separate flag is needed because a bool has no spare value to mark
        /// m_includePeakDemandCharge as unread.
        /// </summary>
        private bool m_includePeakDemandChargeAccessedYet;

        /// <summary>
        /// Unknown doubles as the unloaded marker, so for a turbine without energy pricing every
        /// TariffType access checks HasEnergyPricing again.
        /// </summary>
        private TariffType m_tariffType = TariffType.Unknown;

        private bool m_HasEnergyPricing = false;

        private bool m_HasPeakDemandPricing = false;

        /// <summary>
        /// NaN marks the numeric caches as unloaded; a stored value that is itself NaN is read
        /// again on each access.
        /// </summary>
        private double m_startTimeInSeconds = double.NaN;

        private double[] m_doubleTurbineCurveEfficiencies;

        private double m_startEnergyPrice = double.NaN;

        private double[] m_EnergyPricePatternCurvePrices;

        private double[] m_EnergyPricePatternCurveTimes;

        private double m_PeakDemandCharge = double.NaN;

        private double m_BillingPeriod = double.NaN;

        private IResultTimeVariantField m_dischargeField;

        private IResultTimeVariantField m_headlossField;

        private IField m_energyPriceCurveField;

        private IField m_includePeakDemandChargeField;

        private IUnitizedField m_peakDemandChargeField;

        private IUnitizedField m_billingPeriodField;
        
        private IField m_energyPricingIdField;

        private IField m_carbonEmissionIdField;

        /// <summary>
        /// Built by EnergyPriceAtTime from the two pattern arrays. Its keys are boxed doubles, so a
        /// lookup finds only an exact time match.
        /// </summary>
        private Hashtable m_timesToPricesMap;

        public EnergyCostTurbineElementAdapter(IDomainElementManager turbineElementManager, int elementId, int selectedScenarioId)
        {
            this.m_domainElementManager = turbineElementManager;

            m_ElementId = elementId;
            m_scenarioId = selectedScenarioId;
        }

        #region IEnergyCostTurbineElementAdapter Members

       /// <summary>
       /// aspeed is not used.
       /// </summary>
       public double MotorAndDriveEfficiencyAtSpeed(double aspeed)
       {
           return .9;
       }

       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       public double EnergyPriceAtTime(double atime)
       {
           // The map is filled from the price pattern on first use. Throws if atime is not an
           // exact key of the map, because unboxing a null from the Hashtable to double fails.
           if (m_timesToPricesMap == null)
           {
               m_timesToPricesMap = new Hashtable(EnergyPricePatternCurveTimes.Length);
               for (int k = 0; k < EnergyPricePatternCurveTimes.Length; k++)
                   m_timesToPricesMap.Add(EnergyPricePatternCurveTimes[k], EnergyPricePatternCurvePrices[k]);
           }
           return (double) m_timesToPricesMap[atime];     
       }

       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       public int Id
       {
           get { return m_ElementId; }
       }

       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       /// <summary>
       /// Converts the time-of-day part of the pricing start time into seconds after midnight,
       /// dropping the date and seconds. For 06:30 this gives 6*3600 + (30/60)*3600 = 23400. The
       /// result is cached, and the read goes through EnergyPriceId, so the turbine needs a pricing
       /// id.
       /// </summary>
       public double StartTime
       {
           get
           {
               if (double.IsNaN(m_startTimeInSeconds))
               {
                   IField startTime = EnergyPricingManager.SupportElementField("EnergyPricing_EnergyPricingStartTime");
                   DateTime timeOnly = (DateTime) startTime.GetValue(EnergyPriceId);
                   int startHourOfDay = timeOnly.Hour;
                   int startMinutesOfDay = timeOnly.Minute;
                   double startMinutesFloatHours = startMinutesOfDay / (double) 60;
                   m_startTimeInSeconds = (double) startHourOfDay* 3600  + (double) startMinutesFloatHours * 3600;                   
               }
               return m_startTimeInSeconds;
           }
       }

       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       /// <summary>
       /// Not part of the turbine interface. The time-of-day branch of the pattern getters reads
       /// the same field directly rather than using this cache.
       /// </summary>
       public double StartEnergyPrice
       {
           get
           {
               if (double.IsNaN(m_startEnergyPrice))
               {
                   IUnitizedField startEnergyPrice =
                       (IUnitizedField) EnergyPricingManager.SupportElementField("EnergyPricing_StartEnergyPrice");
                   m_startEnergyPrice = startEnergyPrice.GetDoubleValue(EnergyPriceId);
               }
               return m_startEnergyPrice;
           }
       }

       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       /// <summary>
       /// Looks up the carbon emission element whose id is stored on the turbine and returns its
       /// emission factor. Returns NaN when the stored value is not an int or the data set has no
       /// element with that id. The result is not cached, so every access repeats the lookups.
       /// </summary>
       public double CarbonEmission
       {
           get 
           {
               if (UnitCarbonEmissionIdField.GetValue(Id) is int)
               {
                   int carbonEmissionId = (int)UnitCarbonEmissionIdField.GetValue(Id);
                   if (UnitCarbonEmissionManager.DomainDataSet.Exists(carbonEmissionId))
                   {
                       IUnitizedField carbonEmissionValueField = (IUnitizedField)
                                                                 UnitCarbonEmissionManager.SupportElementField(
                                                                     "UnitCarbonEmission_CarbonEmissionFactor");
                       return carbonEmissionValueField.GetDoubleValue(carbonEmissionId);
                   }
               }

               return double.NaN;

           }
       }


       #endregion


       #region IEnergyCostTurbineElementAdapter Members

       /// <summary>
       /// Read on every access, and the cast requires the field to hold a bool for this turbine.
       /// </summary>
       public bool IncludeInCarbonEmissionsCalc
       {
           get 
           {

               IField includeInCarbonEmissionCalcField = ElementManager.DomainElementField(
                   "EnergyCost_IncludeInCarbonEmissionsCalculation", "EnergyCost");
               return (bool)includeInCarbonEmissionCalcField.GetValue(Id);
            }
       }

       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       /// <summary>
       /// Not part of the turbine interface. A step gets speed 1 when its flow exceeds 0.001 (in
       /// the MGD of FlowsForAllTimeSteps) and 0 otherwise, so flows [0, 2.5] give [0, 1]. This is
       /// the same rule as SettingsForAllTimeSteps.
       /// </summary>
       public double[] SpeedsForAllTimeSteps
       {
           get
           {
               if (m_speedsForAllTimeSteps == null)
               {
                   m_speedsForAllTimeSteps = new double[FlowsForAllTimeSteps.Length];

                   for (int x = 0; x < FlowsForAllTimeSteps.Length; x++)
                   {
                       if (FlowsForAllTimeSteps[x] > .001)
                       {
                           m_speedsForAllTimeSteps[x] = 1;
                       }
                       else
                           m_speedsForAllTimeSteps[x] = 0;
                   }
               }
               return m_speedsForAllTimeSteps;
           }
       }


       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       public double[] FlowsForAllTimeSteps
       {
          get
          {
              // On first access the shared discharge field is switched to MGD before the read, so
              // the cached values and the 0.001 flow threshold used by the derived arrays are in
              // those units.
              if (m_flowsForAllTimeSteps == null)
              {
                  ((IUnitizedField)DischargeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.MGD;
                  m_flowsForAllTimeSteps = (double[])DischargeField.GetValuesOverTime(Id, ScenarioId);
              }
              return m_flowsForAllTimeSteps;
          }
       }

       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       /// <summary>
       /// Settings are 1 where flow exceeds 0.001 and 0 elsewhere, one per flow entry, so the
       /// length always matches FlowsForAllTimeSteps.
       /// </summary>
       public double[] SettingsForAllTimeSteps
       {
           get
           {
               if (m_settingsForAllTimeSteps == null)
               {
                   m_settingsForAllTimeSteps = new double[FlowsForAllTimeSteps.Length];

                   for (int x = 0; x < FlowsForAllTimeSteps.Length; x++)
                   {
                       if (FlowsForAllTimeSteps[x] > .001)
                       {
                           m_settingsForAllTimeSteps[x] = 1;
                       }
                       else
                           m_settingsForAllTimeSteps[x] = 0;
                   }
               }
               return m_settingsForAllTimeSteps;
           }
       }

       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       public double[] HeadlossForAllTimeSteps
       {
           get 
           {
                // The field's working unit is set to meters before the first read; later calls
                // return the cached array.
                if (m_HeadlossForAllTimeSteps == null)
                 {
                     ((IUnitizedField)HeadlossField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                     m_HeadlossForAllTimeSteps = (double[]) HeadlossField.GetValuesOverTime(Id, ScenarioId);
                 }
                return m_HeadlossForAllTimeSteps;
           }
       }

       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       /// <summary>
       /// Status is the reverse of the settings: 0 where flow exceeds 0.001 and 1 elsewhere, so
       /// flows [0, 2.5] give [1, 0].
       /// </summary>
       public int[] StatusForAllTimeSteps
       {
           get
           {
               if (m_statusForAllTimeSteps == null)
               {
                   m_statusForAllTimeSteps = new int[FlowsForAllTimeSteps.Length];

                   for (int x = 0; x < FlowsForAllTimeSteps.Length; x++)
                   {
                       if (FlowsForAllTimeSteps[x] > .001)
                       {
                           m_statusForAllTimeSteps[x] = 0;
                       }
                       else
                           m_statusForAllTimeSteps[x] = 1;
                   }
               }
               return m_statusForAllTimeSteps;
           }
       }

       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       public double[] TurbineEfficiencyForAllTimeSteps
       {
           get
           {
               if (m_doubleTurbineCurveEfficiencies == null)
               {
                   // The stored efficiency is a single percentage for the turbine, and the cast
                   // requires a boxed double.
                   IField turbineEfficiencies = ElementManager.DomainElementField("Hammer_TurbineEfficiency", "Hammer");
                   double turbineEfficiency = (double) turbineEfficiencies.GetValue(Id);

                   // Converts the percentage to a fraction, so 85 becomes 0.85, and that value
                   // then fills one entry per flow step.
                   double turbineEfficiencyDouble = turbineEfficiency/100.00;

                   m_doubleTurbineCurveEfficiencies = new double[FlowsForAllTimeSteps.Length];

                   for (int i = 0; i < FlowsForAllTimeSteps.Length; i++)
                   {
                       m_doubleTurbineCurveEfficiencies[i] = turbineEfficiencyDouble;
                   }
               }
               return m_doubleTurbineCurveEfficiencies;
           }
       }

       #endregion


       #region IEnergyCostTurbineElementAdapter Members

       public double[] EnergyPricePatternCurveTimes
       {
           get 
           {
               if (m_EnergyPricePatternCurveTimes == null)
               {
                   // Each tariff branch fills both the times cache and the prices cache, so
                   // whichever of the two getters runs first also loads the other.
                   switch (TariffType)
                   {
                       // A constant price becomes a one-step pattern at time 0.
                       case TariffType.UseConstantMoneyCost:

                           IUnitizedField singleStepPriceField = (IUnitizedField)EnergyPricingManager.SupportElementField("EnergyPricing_EnergyPrice");
                           double singleStepPrice = singleStepPriceField.GetDoubleValue(EnergyPriceId);
                           m_EnergyPricePatternCurveTimes = new double[] { 0 };
                           m_EnergyPricePatternCurvePrices = new double[] { singleStepPrice };

                           break;
                       // Time-of-day tariffs put the start price at time 0 ahead of the curve
                       // rows. Curve times are read in hours and prices in dollars.
                       case TariffType.UseTimeOfDayCurve:

                           IUnitizedField startPriceField = (IUnitizedField)EnergyPricingManager.SupportElementField("EnergyPricing_StartEnergyPrice");
                           double startPriceDouble = startPriceField.GetDoubleValue(EnergyPriceId);


                           CollectionFieldBase timeFromStartField = (CollectionFieldBase) ((CollectionFieldListManagerBase) EnergyPriceCurveField.GetValue(EnergyPriceId)).Field("EnergyPriceCurve_TimeFromStart");
                           ((IUnitizedField)timeFromStartField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                           Hashtable timesFromStartHashtable = (Hashtable)timeFromStartField.GetValues();

                            CollectionFieldBase costField = (CollectionFieldBase) ((CollectionFieldListManagerBase) EnergyPriceCurveField.GetValue(EnergyPriceId)).Field("EnergyPriceCurve_EnergyPrice");
                           ((IUnitizedField)costField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Dollars;
                           Hashtable priceHashtable = (Hashtable) costField.GetValues();

                           ConvertTimesAndPricesToDoubleArraysAndIncludeStartTime(startPriceDouble, timesFromStartHashtable, out m_EnergyPricePatternCurveTimes, priceHashtable, out m_EnergyPricePatternCurvePrices);

                           break;
                       // Any other tariff, including Unknown for a turbine without pricing, leaves
                       // a single time of 0; the prices getter then supplies NaN.
                       default:
                           m_EnergyPricePatternCurveTimes = new double[] { 0 };
                           break;
                   }

               }
               return m_EnergyPricePatternCurveTimes;
           }
       }

       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       public double[] EnergyPricePatternCurvePrices
       {
           get
           {
                   // Mirrors EnergyPricePatternCurveTimes branch for branch. The default branch
                   // gives a single NaN price, matching the single time 0 from the times getter.
                   if (m_EnergyPricePatternCurvePrices == null)
                   {
                       switch (TariffType)
                       {
                           case TariffType.UseConstantMoneyCost:

                               IUnitizedField singleStepPriceField =
                                   (IUnitizedField) EnergyPricingManager.SupportElementField("EnergyPricing_EnergyPrice");
                               double singleStepPrice = singleStepPriceField.GetDoubleValue(EnergyPriceId);
                               m_EnergyPricePatternCurveTimes = new double[] {0};
                               m_EnergyPricePatternCurvePrices = new double[] {singleStepPrice};

                               break;
                           case TariffType.UseTimeOfDayCurve:

                               IUnitizedField startPriceField =
                                   (IUnitizedField) EnergyPricingManager.SupportElementField("EnergyPricing_StartEnergyPrice");
                               double startPriceDouble = startPriceField.GetDoubleValue(EnergyPriceId);


                               CollectionFieldBase timeFromStartField = (CollectionFieldBase) ((CollectionFieldListManagerBase) EnergyPriceCurveField.GetValue(EnergyPriceId)).Field("EnergyPriceCurve_TimeFromStart");
                               ((IUnitizedField)timeFromStartField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                               Hashtable timesFromStartHashtable = (Hashtable)timeFromStartField.GetValues();

                               CollectionFieldBase costField =(CollectionFieldBase) ((CollectionFieldListManagerBase) EnergyPriceCurveField.GetValue(EnergyPriceId)).Field("EnergyPriceCurve_EnergyPrice");
                               ((IUnitizedField)costField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Dollars;
                               Hashtable priceHashtable = (Hashtable) costField.GetValues();

                               ConvertTimesAndPricesToDoubleArraysAndIncludeStartTime(startPriceDouble, timesFromStartHashtable, out m_EnergyPricePatternCurveTimes, priceHashtable, out m_EnergyPricePatternCurvePrices);

                               break;
                           default:
                               m_EnergyPricePatternCurvePrices = new double[] {double.NaN};
                               break;
                       }

                   }
               return m_EnergyPricePatternCurvePrices;
           }
       }

       #endregion


       private double[] ConvertPricesToDoubleArrayAndIncludeStartPrice(Hashtable ahashtable)
        {
            double[] anArray;

            if (ahashtable.Count > 0)
            {
                anArray = new double[ahashtable.Count +1];

                anArray[0] = (double) ahashtable[ahashtable.Count - 1];
             
                for (int i = 0; i < ahashtable.Count; i++)
                {
                    anArray[i + 1] = (double) ahashtable[i];
                }
            }
            else
            {
                anArray = new double[1];
                anArray[0] = 0;
            }

            return anArray;
        }

        /// <summary>
        /// Builds parallel arrays one entry longer than the curve. Index 0 holds time 0 with
        /// startingEnergyPrice, and row i of each hashtable goes to index i+1. Both hashtables must
        /// be keyed by the ints 0 to Count-1 of timeDictionary, or unboxing a null throws. For
        /// example, start 0.10, times {0:6, 1:18} and prices {0:0.2, 1:0.1} give times [0, 6, 18]
        /// and prices [0.10, 0.2, 0.1].
        /// </summary>
        private void ConvertTimesAndPricesToDoubleArraysAndIncludeStartTime(double startingEnergyPrice, Hashtable timeDictionary, out double[] timeDoubleArray, Hashtable priceDicitionary, out double[] priceDoubleArray)
        {
            timeDoubleArray = null;
            priceDoubleArray = null;

            timeDoubleArray = new double[timeDictionary.Count +1];
            priceDoubleArray = new double[timeDictionary.Count + 1];

            timeDoubleArray[0] = 0;
            priceDoubleArray[0] = startingEnergyPrice;
         
            
            for (int i = 0; i < timeDictionary.Count; i++)
            {
                timeDoubleArray[i+1] = (double) timeDictionary[i];
                priceDoubleArray[i+1] = (double)priceDicitionary[i];


            }

        }

       #region IEnergyCostTurbineElementAdapter Members

       public bool IncludePeakDemandCharge
       {
           get 
           {
               
               // After the first read from the pricing element, the flag keeps the cached value in
               // use, including a false value.
               if (!this.m_includePeakDemandChargeAccessedYet)
               {
                   m_includePeakDemandChargeAccessedYet = true;
                   
                   m_includePeakDemandCharge = (bool) IncludePeakDemandChargeField.GetValue(EnergyPriceId);
                 
               }
               return m_includePeakDemandCharge;

           }
       }

       #endregion


       #region IEnergyCostTurbineElementAdapter Members

       public double PeakDemandCharge
       {
           get
           {
               // Read in dollars per kilowatt from the pricing element and then cached; the cast
               // requires a boxed double.
               if (double.IsNaN(m_PeakDemandCharge))
               {
                   this.PeakDemandChargeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.DollarsPerKiloWatt;

                   m_PeakDemandCharge = (double) PeakDemandChargeField.GetValue(EnergyPriceId);

               }
               return m_PeakDemandCharge;
           }
       }
       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       public double BillingPeriod
       {

           get
           {
               if (double.IsNaN(m_BillingPeriod))
               {
                   // The billing period is read in days.
                   this.BillingPeriodField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Days;

                   m_BillingPeriod = (double)BillingPeriodField.GetValue(EnergyPriceId);
               }
               return m_BillingPeriod;
           }
       }


       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       /// <summary>
       /// Recomputed on every access. It is true only when the turbine's pricing id field holds an
       /// int that names an existing element in the data set.
       /// </summary>
       public bool HasEnergyPricing
       {
           get
           {

               m_HasEnergyPricing = EnergyPricingIdField.GetValue(Id) is int && EnergyPricingManager.DomainDataSet.Exists((int)EnergyPricingIdField.GetValue(Id));

               return m_HasEnergyPricing;
           }
       }


       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       /// <summary>
       /// Reads the same pricing-element flag as IncludePeakDemandChargeField, but without caching.
       /// Returns false when HasEnergyPricing is false.
       /// </summary>
       public bool HasPeakDemandPricing
       {
           get
           {
               if (HasEnergyPricing)
               {
                   int energyPricingId = (int) EnergyPricingIdField.GetValue(Id);
                   m_HasPeakDemandPricing = (bool)EnergyPricingManager.SupportElementField("EnergyPricing_IncludePeakDemandCharge").GetValue(energyPricingId);
               }
               else
                   m_HasPeakDemandPricing = false;

               return m_HasPeakDemandPricing;
           }
       }


       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       public TariffType TariffType
       {
           get 
           {
               // Cached once a real tariff is read. Without energy pricing it stays Unknown, which
               // sends both pattern getters to their default branches.
               if (m_tariffType == TariffType.Unknown)
               {
                   if (HasEnergyPricing)
                   {
                       m_tariffType = (TariffType)EnergyPricingManager.SupportElementField("TariffType").GetValue(EnergyPriceId);
                   }
                   else
                       m_tariffType = TariffType.Unknown;
               }
               return m_tariffType;
           }
       }

       #endregion

       #region IEnergyCostTurbineElementAdapter Members

       /// <summary>
       /// The cast throws when the turbine's pricing id field does not hold an int, so the pricing
       /// getters that read values from the pricing element need HasEnergyPricing to be true.
       /// </summary>
       public int EnergyPriceId
       {
           get 
           {
               if (m_EnergyPriceId == -1)
               {
                   m_EnergyPriceId = (int)EnergyPricingIdField.GetValue(m_ElementId);
               }
               return m_EnergyPriceId;
           }
       }
       #endregion

       protected IDomainElementManager ElementManager
       {
           get
           {
               return m_domainElementManager;

           }
       }

       protected int ScenarioId
       {
           get { return m_scenarioId; }
       }

       protected IResultTimeVariantField DischargeField
       {
           get
           {
               // Discharge and headloss are both taken from the IdahoTurbineResults result group,
               // and each field is looked up only once.
               if (m_dischargeField == null)
               {
                   m_dischargeField = (IResultTimeVariantField) ElementManager.ResultField("IdahoTurbineResults_Discharge", "IdahoTurbineResults");
               }
               return m_dischargeField;
           }
       }

       private IResultTimeVariantField HeadlossField
       {
           get
           {
               if (m_headlossField == null)
               {
                   m_headlossField = (IResultTimeVariantField)ElementManager.ResultField("IdahoTurbineResults_Headloss", "IdahoTurbineResults");
               }
               return m_headlossField;
           }
       }

       private IField EnergyPriceCurveField
       {
           get
           {
               if (m_energyPriceCurveField == null)
               {
                   m_energyPriceCurveField = EnergyPricingManager.SupportElementField("EnergyPriceCurve");
               }
               return m_energyPriceCurveField;
           }
       }

       private IField IncludePeakDemandChargeField
       {
           get
           {
               if (m_includePeakDemandChargeField == null)
               {
                   m_includePeakDemandChargeField = EnergyPricingManager.SupportElementField(
                       "EnergyPricing_IncludePeakDemandCharge");
               }
               return m_includePeakDemandChargeField;
           }
       }

       private IUnitizedField PeakDemandChargeField
       {
           get
           {
               if (m_peakDemandChargeField == null)
               {
                   m_peakDemandChargeField = (IUnitizedField) EnergyPricingManager.SupportElementField(
                       "EnergyPricing_PeakDemandCharge");
               }
               return m_peakDemandChargeField;
           }
       }

       private IUnitizedField BillingPeriodField
       {
           get
           {
               if (m_billingPeriodField == null)
               {
                   m_billingPeriodField = (IUnitizedField) EnergyPricingManager.SupportElementField(
                       "EnergyPricing_BillingPeriod");
               }
               return m_billingPeriodField;
           }
       }

       private IField EnergyPricingIdField
       {
           get
           {
               if (m_energyPricingIdField == null)
               {
                   m_energyPricingIdField = ElementManager.DomainElementField("EnergyCost_EnergyPricingID", "EnergyCost");
               }
               return m_energyPricingIdField;
           }
       }

       private IField UnitCarbonEmissionIdField
       {
           get
           {
               if (m_carbonEmissionIdField == null)
               {
                   m_carbonEmissionIdField = ElementManager.DomainElementField("EnergyCost_CarbonEmissionID",
                                                                               "EnergyCost");
               }
               return m_carbonEmissionIdField;
           }
       }

       /// <summary>
       /// Looked up through the element manager's data set on every access, not cached.
       /// </summary>
       private ISupportElementManager EnergyPricingManager
       {
           get
           {
               return ElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.EnergyPricingElementManager);
           }
       }


       private ISupportElementManager UnitCarbonEmissionManager
       {
           get
           {
               return ElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.UnitCarbonEmissions);
           }
       }
    }
}
