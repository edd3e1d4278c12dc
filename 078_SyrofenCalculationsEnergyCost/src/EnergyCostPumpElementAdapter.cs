/*
 * Adapts one pump element and its chosen scenario to the energy cost calculation. It reads the
 * pump's definition, energy pricing, carbon emission and time-series result values from domain
 * element and support element managers, and converts them to plain numbers and arrays. Nearly
 * every value is loaded the first time it is asked for and then kept in a field, using NaN, -1 or
 * null to mean "not loaded yet". Many lookups depend on DefinitionId or EnergyPriceId being
 * resolved first, and several raw fields have their working unit set just before they are read, so
 * their numbers come back in those units.
 */
using System;
using System.Collections;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;

namespace Syrofen.Calculations.EnergyCost
{

	public class EnergyCostPumpElementAdapter : EnergyCostPumpElementAdapterBase
	{
		/// <summary>
		/// Only stores the manager, element id and scenario id; no data is read here, so a bad id
		/// shows up only when a property is first read.
		/// </summary>
		public EnergyCostPumpElementAdapter(IDomainElementManager pumpElementManager, int elementId, int selectedScenarioId)
		{
			m_domainElementManager = pumpElementManager;
			m_ElementId = elementId;
			m_scenarioId = selectedScenarioId;
		}

		/// <summary>
		/// Returns motor and drive efficiency as a fraction (0 to 1) for a relative speed; when the
		/// element has no pump definition the result is 0.
		/// </summary>
		public override double MotorAndDriveEfficiencyAtSpeed(double aspeed)
		{
			if (DefinitionId == -1)
			{
				return 0;
			}

			// A fixed-speed drive ignores aspeed and returns the motor efficiency percent scaled
			// down, e.g. a stored 92 gives 0.92.
			bool isVariableSpeedDrive = (bool)IsVariableSpeedDriveField.GetValue(DefinitionId);
			if (!isVariableSpeedDrive)
			{
				return (double)MotorEfficiencyField.GetValue(DefinitionId) / 100.0;
			}
			else
			{
				// For a variable-speed drive the speed-efficiency curve rows are copied into
				// arrays of SpeedEfficiencyCurveCount entries. The Hashtable maps each speed to
				// its first efficiency, and valuesInOrder keeps every row's speed, duplicates
				// included, so it always has exactly one entry per row.
				IDictionary dictionary = new Hashtable(SpeedEfficiencyCurveCount);
				ArrayList valuesInOrder = new ArrayList(SpeedEfficiencyCurveCount);
				double[] speeds = new double[SpeedEfficiencyCurveCount];
				double[] effs = new double[SpeedEfficiencyCurveCount];

				double speed;
				double eff;
				double result;
				for (int row = 0; row < SpeedEfficiencyCurveCount; row++)
				{
					speed = (double)SpeedEfficiencyCurveSpeedField.GetValue(row);
					eff = (double)SpeedEfficiencyCurveEfficiencyField.GetValue(row);

					// With duplicate speeds the first row's efficiency wins. Example: rows (1.0,
					// 95), (0.5, 80), (1.0, 90) give the map {0.5: 80, 1.0: 95}.
					if (!dictionary.Contains(speed))
					{
						dictionary.Add(speed, eff);
						speeds[row] = speed;
					}

					valuesInOrder.Add(speed);
				}

				// Sorting puts the speeds in ascending order, which neither the Hashtable nor the
				// row order guarantees.
				valuesInOrder.Sort();

				// Rebuilds both arrays in sorted speed order, looking up each efficiency by its
				// speed. For the rows above this gives speeds [0.5, 1.0, 1.0] and effs [80, 95,
				// 95].
				for (int row = 0; row < SpeedEfficiencyCurveCount; row++)
				{
					speed = (double)valuesInOrder[row];
					eff = (double)dictionary[speed];
					speeds[row] = speed;
					effs[row] = eff;
				}

				result = 0;

				// A speed of exactly zero means the pump is not turning, so the efficiency is 0 no
				// matter what the curve says.
				if (aspeed == 0)
				{
					result = 0;
				}
				else if (effs.Length == 0)
				{
					// quick fix which is also described as bug 8351
					result = 100;
				}
				else if (effs.Length == 1)
				{
					// A single-row curve gives a constant efficiency at any speed.
					result = effs[0];
				}
				else
				{
					// result receives the interpolated efficiency percent from the sorted curve at
					// aspeed; result2 is not used afterwards.
					double result2 = 0;
					Interpolator.Linear(speeds, effs, aspeed, ref result, ref result2);
				}

				// convert from percent
				return result / 100.0;
			}
		}

		/// <summary>
		/// Set once by the constructor. Every per-element lookup below uses it as the element key.
		/// </summary>
		private int m_ElementId = -1;
		public override int Id
		{
			get
			{
				return m_ElementId;
			}
		}

		/// <summary>
		/// Holds the price schedule start as seconds after midnight. NaN means it has not been read
		/// yet.
		/// </summary>
		double m_StartTimeInSeconds = double.NaN;
		public override double StartTime
		{
			get
			{
				if (double.IsNaN(m_StartTimeInSeconds))
				{
					// Only the hour and minute of the stored DateTime are used; seconds and date
					// are dropped. Example: 06:30 gives (6 + 30/60) * 3600 = 23400 seconds.
					IField startTimeField = EnergyPricingManager.SupportElementField("EnergyPricing_EnergyPricingStartTime");

					System.DateTime startTime = ((System.DateTime)startTimeField.GetValue(EnergyPriceId));
					int hours = startTime.Hour;
					int minutes = startTime.Minute;
					double minutesInHours = minutes/60.0;
					m_StartTimeInSeconds = (hours+minutesInHours) * 60 * 60;
				}

				return m_StartTimeInSeconds;
			}
		}

		double m_StartEnergyPrice = double.NaN;
		public override double StartEnergyPrice
		{
			get
			{
                // Read once through the unitized field's double value for this element's pricing
                // id and cached; a NaN stored value would be re-read on each access.
                if (double.IsNaN(m_StartEnergyPrice))
                {
                    IUnitizedField startPriceField = (IUnitizedField)EnergyPricingManager.SupportElementField("EnergyPricing_StartEnergyPrice");
                    m_StartEnergyPrice = startPriceField.GetDoubleValue(EnergyPriceId);
                }

                return m_StartEnergyPrice;
			}
		}

        /// <summary>
        /// gets carbon emission factor for the given pump element
        /// </summary>
        public override double CarbonEmission
        {
            // Yields NaN when the element's carbon emission id is not an int, or when no unit
            // carbon emission record exists with that id. Otherwise it returns that record's
            // emission factor in the field's current working unit.
            get
            {
                //get the carbon emission id
                if (UnitCarbonEmissionIdField.GetValue(Id) is int)
                {
                    //get the UnitCarbonEmission filed
                    int carbonEmissionId = (int)UnitCarbonEmissionIdField.GetValue(Id);

                    if (UnitCarbonEmissionManager.DomainDataSet.Exists(carbonEmissionId))
                    {
                        IUnitizedField UnitCarbonEmissionFactor = (IUnitizedField)UnitCarbonEmissionManager.SupportElementField("UnitCarbonEmission_CarbonEmissionFactor");
                        return UnitCarbonEmissionFactor.GetDoubleValue(carbonEmissionId);
                    }
                }

                return double.NaN;
            }
        }

        public override bool IncludeInCarbonEmissionsCalc
        {
            get
            {
                // Not cached: the element field is looked up and read on every access.
                IField includeInEnergyCostField = ElementManager.DomainElementField("EnergyCost_IncludeInCarbonEmissionsCalculation", "EnergyCost");
                return (bool)includeInEnergyCostField.GetValue(Id);
                
            }
        }

        /// <summary>
        /// Null until first read. After that it holds the relative speed result for every time step
        /// in this scenario.
        /// </summary>
        double[] m_SpeedsForAllTimeSteps = null;
		public virtual double[] SpeedsForAllTimeSteps
		{
			get
			{
				if (m_SpeedsForAllTimeSteps == null)
				{
					m_SpeedsForAllTimeSteps = GetSpeedsOverTime();
				}

				return m_SpeedsForAllTimeSteps;
			}
		}

		/// <summary>
		/// Returns the speeds over time.
		/// </summary>
		/// <remarks>
		/// This method is used instead of code from the base class so we can pull out the speeds into a unit test.
		/// </remarks>
		protected virtual double[] GetSpeedsOverTime()
		{
			// Reads the relative speed result field for this element and scenario over all time
			// steps.
			return ((double[])RelativeSpeedField.GetValuesOverTime(Id, ScenarioId));
		}

		/// <summary>
		/// Cached flows. They are in cubic feet per second because GetFlowsOverTime sets that unit
		/// before reading.
		/// </summary>
		double[] m_FlowsForAllTimeStepsInCFS = null;
		public override double[] FlowsForAllTimeSteps
		{
			get
			{
				if (m_FlowsForAllTimeStepsInCFS == null)
				{
					m_FlowsForAllTimeStepsInCFS = GetFlowsOverTime();
				}

				return m_FlowsForAllTimeStepsInCFS;
			}
		}

		/// <summary>
		/// Returns the flows over time.
		/// </summary>
		/// <remarks>
		/// This method is used instead of code from the base class so we can pull out the flows into a unit test.
		/// </remarks>
        protected virtual double[] GetFlowsOverTime()
        {
            ((IUnitizedField)DischargeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            // The working unit set just above stays on the shared DischargeField, so any later
            // read through that field also gets cubic feet per second.
            return (double[])DischargeField.GetValuesOverTime(Id, ScenarioId);
        }

		/// <summary>
		/// Cached settings series. It is filled from SettingsField, which is bound to the relative
		/// speed result.
		/// </summary>
		double [] m_SettingsForAllTimeSteps = null;
		public override double[] SettingsForAllTimeSteps
		{
			get
			{
				if (m_SettingsForAllTimeSteps == null)
				{
					m_SettingsForAllTimeSteps = GetSettingsOverTime();
				}

				return m_SettingsForAllTimeSteps;
			}
		}

		/// <summary>
		/// Returns the settings over time.
		/// </summary>
		/// <remarks>
		/// This method is used instead of code from the base class so we can pull out the settings into a unit test.
		/// </remarks>
		protected virtual double[] GetSettingsOverTime()
		{
			return (double[])SettingsField.GetValuesOverTime(Id, ScenarioId);
		}

		/// <summary>
		/// Cached pump head series in feet, loaded through GetPumpHeadsOverTimes.
		/// </summary>
		double [] m_HeadlossForAllTimeSteps = null;
		public override double[] HeadlossForAllTimeSteps
		{
			get
			{
				if (m_HeadlossForAllTimeSteps == null)
				{
					m_HeadlossForAllTimeSteps = GetPumpHeadsOverTimes();
				}

				return m_HeadlossForAllTimeSteps;
			}
		}

		/// <summary>
		/// Returns the pump headlosses over time.
		/// </summary>
		/// <remarks>
		/// This method is used instead of code from the base class so we can pull out the headlosses into a unit test.
		/// </remarks>
		protected virtual double[] GetPumpHeadsOverTimes()
		{
			((IUnitizedField)HeadlossField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			// The unit is set to feet on the shared HeadlossField before the read, so the returned
			// values are feet.
			return (double[])HeadlossField.GetValuesOverTime(Id, ScenarioId);
		}

		/// <summary>
		/// Cached control status series, loaded through GetStatusForAllTImeSteps.
		/// </summary>
		int[] m_StatusForAllTimeSteps = null;
		public override int[] StatusForAllTimeSteps
		{
			get
			{
				if (m_StatusForAllTimeSteps == null)
				{
					m_StatusForAllTimeSteps = GetStatusForAllTImeSteps();
				}

				return m_StatusForAllTimeSteps;
			}
		}

		/// <summary>
		/// Returns the statuses over time.
		/// </summary>
		/// <remarks>
		/// This method is used instead of code from the base class so we can pull out the statuses into a unit test.
		/// </remarks>
		protected virtual int[] GetStatusForAllTImeSteps()
		{
			// The "as" cast yields null rather than throwing if the result is not an int array. In
			// that case the cache stays null and the field is read again on the next access.
			return (StatusField.GetValuesOverTime(Id, ScenarioId) as int[]);
		}

		/// <summary>
		/// A bool has no spare value to mark "not loaded", so a separate flag records whether the
		/// value has been read.
		/// </summary>
		bool m_IncludePeakDemandCharge = false;
		bool m_IncludePeakDemandChargeAccessedYet = false;
		public override bool IncludePeakDemandCharge
		{
			get
			{
				if (!m_IncludePeakDemandChargeAccessedYet)
				{
					m_IncludePeakDemandChargeAccessedYet = true;
					// Read from the pricing record named by EnergyPriceId, not from the element
					// itself.
					m_IncludePeakDemandCharge = (bool)IncludePeakDemandChargeField.GetValue(EnergyPriceId);
				}

				return m_IncludePeakDemandCharge;
			}
		}

        double m_PeakDemandCharge = double.NaN;
        public override double PeakDemandCharge
        {
            get
            {
                if (double.IsNaN(m_PeakDemandCharge))
                {
                    // The unit is set to dollars per kilowatt before reading, so the cached charge
                    // is in $/kW.
                    PeakDemandChargeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.DollarsPerKiloWatt;
                    m_PeakDemandCharge = (double)PeakDemandChargeField.GetValue(EnergyPriceId);
                }

                return m_PeakDemandCharge;
            }
        }

        double m_BillingPeriod = double.NaN;
        public override double BillingPeriod
        {
            get
            {
                if (double.IsNaN(m_BillingPeriod))
                {
                    // The unit is set to days before reading, so the cached period is a count of
                    // days.
                    BillingPeriodField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Days;
                    m_BillingPeriod = (double)BillingPeriodField.GetValue(EnergyPriceId);
                }

                return m_BillingPeriod;
            }
        }

        bool m_HasEnergyPricing = false;
        public override bool HasEnergyPricing
        {
            get
            {
                // Recomputed on every access; the field only holds the last answer. The "is int"
                // test keeps a missing pricing id from reaching the cast, and Exists then confirms
                // that the pricing record is really present.
                m_HasEnergyPricing = EnergyPricingIdField.GetValue(Id) is int &&
                    EnergyPricingManager.DomainDataSet.Exists((int)EnergyPricingIdField.GetValue(Id));
                return m_HasEnergyPricing;
            }
        }

        bool m_HasPeakDemandPricing = false;
        public override bool HasPeakDemandPricing
        {
            get
            {
                // Returns false without touching the pricing manager when there is no valid
                // pricing. Otherwise it reads the include-peak-demand flag of the element's
                // pricing record.
                if (HasEnergyPricing)
                {
                    int energyPricingId = (int)EnergyPricingIdField.GetValue(Id);
                    m_HasPeakDemandPricing = (bool)EnergyPricingManager.SupportElementField("EnergyPricing_IncludePeakDemandCharge").GetValue(energyPricingId);
                }
                else
                {
                    m_HasPeakDemandPricing = false;
                }

                return m_HasPeakDemandPricing;
            }
        }

        /// <summary>
        /// -1 is outside the tariff values handled below and marks "not loaded".
        /// </summary>
        TariffType m_tariffType = (TariffType)(-1);
        public override TariffType TariffType
        {
            get
            {
                if ((int)m_tariffType == (-1))
                {
                    // Without energy pricing the sentinel is kept, so the lookup is tried again on
                    // the next access.
                    if (HasEnergyPricing)
                    {
                        m_tariffType = (TariffType)EnergyPricingManager.SupportElementField("TariffType").GetValue(EnergyPriceId);
                    }
                    else
                    {
                        m_tariffType = (TariffType)(-1);
                    }
                }

                return m_tariffType;
            }
        }

        int m_EnergyPriceId = -1;
        public override int EnergyPriceId
        {
            get
            {
                // Cached after the first read of the element's pricing id. Unlike
                // HasEnergyPricing, there is no type or existence check before the cast.
                if (m_EnergyPriceId == -1)
                {
                    m_EnergyPriceId = (int)EnergyPricingIdField.GetValue(m_ElementId);;
                }

                return m_EnergyPriceId;
            }
        }

        double[] m_doublePumpCurveEfficiencies = null;
		public override double[] PumpEfficiencyForAllTimeSteps
		{
			get
			{
				// Stays null when there is no pump definition or when the efficiency calculation
				// returns false. Because the check is on null, both cases are retried on every
				// access.
				if (m_doublePumpCurveEfficiencies == null && DefinitionId != -1)
				{
                    // The efficiency calculator is chosen by the definition's efficiency type. The
                    // definition calculator, chosen by the definition type, supplies the maximum
                    // best-efficiency-point flow that is passed to the per-time-step computation.
                    IEfficiencyCurveCalculator efficiencyCalc = EfficiencyCurveCalculatorBase.NewEfficiencyCalculator(GetPumpEfficiencyType(), PumpDefinitionManager);
					IPumpDefinitionCalculator pumpDefCalc = NewPumpDefinitionCalculator(DefinitionId);
                    double maxBEPFlow = pumpDefCalc.ComputeMaximumBEPFlow(DefinitionId);

                    // Speeds and flows (in cfs) come from the cached time series, so this triggers
                    // their loading if it has not happened yet.
                    if (efficiencyCalc.ComputePumpCurveEfficiency(DefinitionId, SpeedsForAllTimeSteps, GetAdjustedFlowsForAllTimeSteps(), 0, maxBEPFlow))
					{
                        m_doublePumpCurveEfficiencies = efficiencyCalc.GetPumpCurveEfficiencyField().GetEfficiency();
					}
				}

				return m_doublePumpCurveEfficiencies;
			}
		}

        /// <summary>
        /// Hook for the flows fed to the efficiency calculation. By default it passes the cached
        /// cfs flows through unchanged.
        /// </summary>
        protected virtual double[] GetAdjustedFlowsForAllTimeSteps()
        {
            return FlowsForAllTimeSteps;
        }

        double[] m_EnergyPricePatternCurvePrices = null;
        double[] m_EnergyPricePatternCurveTimes = null;
        /// <summary>
        /// Both the times and prices getters fill both arrays for the constant and time-of-day
        /// tariffs, so whichever is read first also loads the other.
        /// </summary>
        public override double[] EnergyPricePatternCurveTimes
        {
            get
            {
                if (m_EnergyPricePatternCurveTimes == null)
                {
                    TariffType tariffType = TariffType;
                    // For a constant tariff the pattern is one point: time 0 with the fixed price.
                    switch (tariffType)
                    {
                        case TariffType.UseConstantMoneyCost:
                            {
                                IUnitizedField energyPriceField = (IUnitizedField)EnergyPricingManager.SupportElementField("EnergyPricing_EnergyPrice");
                                double price = energyPriceField.GetDoubleValue(EnergyPriceId);

                                //unit conversion not needed. time in seonds and price in cost/etc.
                                m_EnergyPricePatternCurveTimes = new double[1];
                                // The times array is a single entry whose default value is 0.
                                m_EnergyPricePatternCurvePrices = new double[] { price };
                            }
                            break;
                        case TariffType.UseTimeOfDayCurve:
                            {
                                //get the start price
                                IUnitizedField startPriceField = (IUnitizedField)EnergyPricingManager.SupportElementField("EnergyPricing_StartEnergyPrice");
                                // The start price becomes the first point of the pattern at time
                                // 0.
                                double startingEnergyPrice = startPriceField.GetDoubleValue(EnergyPriceId);

                                //get the times
                                CollectionFieldBase timeField = (CollectionFieldBase)((CollectionFieldListManagerBase)EnergyPriceCurveField.GetValue(EnergyPriceId)).Field("EnergyPriceCurve_TimeFromStart");
                                ((IUnitizedField)timeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                                // The curve's time-from-start values are read in seconds as a
                                // Hashtable.
                                Hashtable aDoubleTimeHashtable = (Hashtable)timeField.GetValues();

                                //get the prices
                                CollectionFieldBase priceField = (CollectionFieldBase)((CollectionFieldListManagerBase)EnergyPriceCurveField.GetValue(EnergyPriceId)).Field("EnergyPriceCurve_EnergyPrice");
                                ((IUnitizedField)priceField).WorkingUnitIndex = UnitConversionManager.UnitIndex.DollarsPerKiloWattHour;
                                // The curve prices are read in dollars per kilowatt-hour as a
                                // Hashtable.
                                Hashtable aDoublePriceHashtable = (Hashtable)priceField.GetValues();

                                // Builds the two arrays with the start price prepended. Example:
                                // start price 0.08 with curve times {3600, 7200} and prices {0.1,
                                // 0.2} gives times {0, 3600, 7200} and prices {0.08, 0.1, 0.2}.
                                ConvertTimesAndPricesToDoubleArraysAndIncludeStartTime(startingEnergyPrice, aDoubleTimeHashtable, out m_EnergyPricePatternCurveTimes, aDoublePriceHashtable, out m_EnergyPricePatternCurvePrices);
                            }
                            break;
                        default:
                            // For any other tariff, including the -1 "no pricing" value, this only
                            // sets times to a single 0; the prices array is left for its own
                            // getter.
                            m_EnergyPricePatternCurveTimes = new double[1];
                            break;
                    }
                }
                return m_EnergyPricePatternCurveTimes;
            }
        }
       

        /// <summary>
        /// Mirrors the times getter. It shares the same two cache fields, so the first of the two
        /// getters to run decides both arrays for the constant and time-of-day tariffs.
        /// </summary>
        public override double[] EnergyPricePatternCurvePrices
        {
            get
            {
                if (m_EnergyPricePatternCurvePrices == null)
                {
                    TariffType tariffType = TariffType;
                    switch (tariffType)
                    {
                        case TariffType.UseConstantMoneyCost:
                            {
                                IUnitizedField energyPriceField = (IUnitizedField)EnergyPricingManager.SupportElementField("EnergyPricing_EnergyPrice");
                                double price = energyPriceField.GetDoubleValue(EnergyPriceId);

                                //unit conversion not needed. time in seonds and price in cost/etc.
                                m_EnergyPricePatternCurveTimes = new double[1];
                                // The times array is filled alongside the price, so a later read
                                // of the times returns {0} without another lookup.
                                m_EnergyPricePatternCurvePrices = new double[] { price };
                            }
                            break;
                        case TariffType.UseTimeOfDayCurve:
                            {
                                //get the start price
                                IUnitizedField startPriceField = (IUnitizedField)EnergyPricingManager.SupportElementField("EnergyPricing_StartEnergyPrice");
                                double startingEnergyPrice = startPriceField.GetDoubleValue(EnergyPriceId);

                                //get the times
                                CollectionFieldBase timeField = (CollectionFieldBase)((CollectionFieldListManagerBase)EnergyPriceCurveField.GetValue(EnergyPriceId)).Field("EnergyPriceCurve_TimeFromStart");
                                ((IUnitizedField)timeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                                Hashtable aDoubleTimeHashtable = (Hashtable)timeField.GetValues();

                                //get the prices
                                CollectionFieldBase priceField = (CollectionFieldBase)((CollectionFieldListManagerBase)EnergyPriceCurveField.GetValue(EnergyPriceId)).Field("EnergyPriceCurve_EnergyPrice");
                                ((IUnitizedField)priceField).WorkingUnitIndex = UnitConversionManager.UnitIndex.DollarsPerKiloWattHour;
                                Hashtable aDoublePriceHashtable = (Hashtable)priceField.GetValues();
                                
                                ConvertTimesAndPricesToDoubleArraysAndIncludeStartTime(startingEnergyPrice, aDoubleTimeHashtable, out m_EnergyPricePatternCurveTimes, aDoublePriceHashtable, out m_EnergyPricePatternCurvePrices);
                            }
                            break;
                        default:
                            // When there is no usable tariff the price pattern is a single NaN,
                            // while the times getter gives a single 0.
                            m_EnergyPricePatternCurvePrices = new double[] { double.NaN };
                            break;
                    }
                }
                return m_EnergyPricePatternCurvePrices;
            }
        }

        

		#region Protected Functions And Properties

        protected IDomainElementManager ElementManager
		{
			get
			{
				return m_domainElementManager;
			}
		}

        protected int ScenarioId
		{
			get
			{
				return m_scenarioId;
			}
		}

        /// <summary>
        /// Builds an array one longer than the table: slot 0 holds the entry under key Count-1,
        /// followed by the entries under keys 0 to Count-1 in order. Example: {0: 0.1, 1: 0.2}
        /// gives {0.2, 0.1, 0.2}. An empty table gives {0}.
        /// </summary>
        private double[] ConvertPricesToDoubleArrayAndIncludeStartPrice(Hashtable ahashtable)
        {
            double[] newarray;
            if (ahashtable.Count > 0)
            {
                newarray = new double[ahashtable.Count + 1];
                newarray[0] = (double)ahashtable[ahashtable.Count - 1];
                for (int i = 0; i < ahashtable.Count; ++i)
                {
                    newarray[i + 1] = (double)ahashtable[i];
                }
            }
            else
            {
                newarray = new double[1];
                newarray[0] = 0;
            }

            return newarray;
        }
        /// <summary>
        /// Entries are read by integer keys 0 to timeDictionary.Count-1. The price table is read
        /// with the same keys, so it must hold at least as many entries as the time table.
        /// </summary>
        void ConvertTimesAndPricesToDoubleArraysAndIncludeStartTime(double startingEnergyPrice, Hashtable timeDictionary, out double[] timeDoubleArray, Hashtable priceDicitionary, out double[] priceDoubleArray)
        {
            timeDoubleArray = null;
            priceDoubleArray = null;
            //do the conversation and include startingEnergyPrice
            //firstly convert timeDictionary to double[]
            timeDoubleArray = new double[timeDictionary.Count + 1];
            // Both arrays get one extra leading slot for the start point: time 0 at the starting
            // price.
            priceDoubleArray = new double[timeDictionary.Count + 1];
            timeDoubleArray[0] = 0;
            priceDoubleArray[0] = startingEnergyPrice;
            for (int i = 0; i < timeDictionary.Count; ++i)
            {
                timeDoubleArray[i + 1] = (double)timeDictionary[i];
                priceDoubleArray[i + 1] = (double)priceDicitionary[i];
            }
        }

		/// <summary>
		/// -1 means "no definition found". The lookup is retried on each access until a definition
		/// id is found.
		/// </summary>
		int m_DefinitionId = -1;
        protected int DefinitionId
		{
			get
			{
				if (m_DefinitionId == -1)
				{
					// The definition id field depends on the element type. Standard pumps use
					// Physical_PumpDefinitionID, variable speed pump batteries use
					// Physical_VspbDefinition, and any other type leaves the id at -1.
					if ((int)DomainElementType.StandardPumpElementManager == ElementManager.DomainDataSet.DomainElementTypeID(Id))
					{
						IField definitionIdField = ElementManager.DomainElementField("Physical_PumpDefinitionID", "Physical");

						object definitionIdValue = definitionIdField.GetValue(Id);
						if (definitionIdValue != null)
						{
							m_DefinitionId = (int)definitionIdValue;
						}
					}
					else if ((int)DomainElementType.VariableSpeedPumpBatteryElementManager == ElementManager.DomainDataSet.DomainElementTypeID(Id))
					{
						IField definitionIdField = ElementManager.DomainElementField("Physical_VspbDefinition", "Physical");

						object definitionIdValue = definitionIdField.GetValue(Id);
						if (definitionIdValue != null)
						{
							m_DefinitionId = (int)definitionIdValue;
						}
					}
				}

				return m_DefinitionId;
			}
		}

		int m_PumpEfficiencyTypeEnum = -1;
        /// <summary>
        /// Cached after the first successful read. Without a definition it returns the enum cast
        /// from -1, and the field lookup is repeated on each call.
        /// </summary>
        protected PumpEfficiencyTypeEnum GetPumpEfficiencyType()
		{
			if (m_PumpEfficiencyTypeEnum == -1)
			{
				IField efficiencyTypeField = PumpDefinitionManager.SupportElementField("PumpEfficiencyType");

				if (DefinitionId != -1)
				{
					m_PumpEfficiencyTypeEnum = (int)efficiencyTypeField.GetValue(DefinitionId);
				}
			}

			return (PumpEfficiencyTypeEnum)m_PumpEfficiencyTypeEnum;
		}

		IDomainElementManager m_domainElementManager = null;
		int m_scenarioId = -1;
        IResultTimeVariantField m_dischargeField = null;
        /// <summary>
        /// Lazily bound to the pump discharge result field. GetFlowsOverTime changes its working
        /// unit.
        /// </summary>
        protected IResultTimeVariantField DischargeField
		{
			get
			{
				if (m_dischargeField == null)
				{
                    m_dischargeField = (IResultTimeVariantField)ElementManager.ResultField("IdahoPumpResults_ResultDischarge", "IdahoPumpResults");
                }

				return m_dischargeField;
			}
		}

		ISupportElementManager m_pumpDefinitionManager = null;
        /// <summary>
        /// Looked up once from the domain data set and then reused for every definition field in
        /// this class.
        /// </summary>
        protected ISupportElementManager PumpDefinitionManager
        {
            get
            {
                if (m_pumpDefinitionManager == null)
                {
                    m_pumpDefinitionManager = ElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
                }

                return m_pumpDefinitionManager;
            }
        }

        /// <summary>
        /// Reads the definition's type from the pump definition manager and hands it to the factory
        /// below.
        /// </summary>
        protected IPumpDefinitionCalculator NewPumpDefinitionCalculator(int id)
        {
            //retrieve the pump definition type
            IField pumpDefinitionTypeField = PumpDefinitionManager.SupportElementField("PumpDefinitionType");
            PumpDefinitionTypeEnum pumpDefinitionType = (PumpDefinitionTypeEnum)pumpDefinitionTypeField.GetValue(id);

            return NewPumpDefCalculatorForPumpDefType(pumpDefinitionType);
        }

        /// <summary>
        /// Created the pump definition calculator for the given pump definition type.
        /// </summary>
        /// <remarks>
        /// This method is virtual so we can pull it out into a test.
        /// </remarks>
        protected virtual IPumpDefinitionCalculator NewPumpDefCalculatorForPumpDefType(PumpDefinitionTypeEnum pumpDefinitionType)
        {
            // DesignPoint and Standard types share one calculator, and the two extended types
            // share another that is told which kind it serves. Any type not listed yields null.
            switch (pumpDefinitionType)
            {
                case PumpDefinitionTypeEnum.ConstantPowerType:
                    {
                        return new Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions.PumpDefinitionConstantPowerCalculator(PumpDefinitionManager);
                    }
                case PumpDefinitionTypeEnum.DesignPointType:
                case PumpDefinitionTypeEnum.StandardType:
                    {
                        return new Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions.PumpDefinitionDesignPointCalculator(PumpDefinitionManager);
                    }
                case PumpDefinitionTypeEnum.CustomExtendedType:
                    {
                        return new Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions.PumpDefinitionDesignPointExtendedCalculator(PumpDefinitionManager, ExtendedPumpDefinitionType.Custom);
                    }
                case PumpDefinitionTypeEnum.StandardExtendedType:
                    {
                        return new Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions.PumpDefinitionDesignPointExtendedCalculator(PumpDefinitionManager, ExtendedPumpDefinitionType.Standard);
                    }
                case PumpDefinitionTypeEnum.MultiplePointType:
                    {
                        return new Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions.PumpDefinitionMultiplePointCalculator(PumpDefinitionManager);
                    }
            }

            return null;
        }

		#endregion

		#region Private Properties And Functions

		/// <summary>
		/// Not cached; the support element manager is fetched from the domain data set on every
		/// access.
		/// </summary>
		ISupportElementManager EnergyPricingManager
		{
			get
			{
				return ElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.EnergyPricingElementManager);
			}
		}

        /// <summary>
        /// (read-only) Gets a support element manager that holds Unit Carbon Emissions
        /// </summary>
        ISupportElementManager UnitCarbonEmissionManager
        {
            get
            {
                // Not cached; looked up on each access.
                return ElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.UnitCarbonEmissions);
            }
        }

        IResultTimeVariantField m_relativeSpeedField = null;
        /// <summary>
        /// Lazily bound to the relative speed result field, which is read by GetSpeedsOverTime.
        /// </summary>
        IResultTimeVariantField RelativeSpeedField
		{
			get
			{
				if (m_relativeSpeedField == null)
				{
					m_relativeSpeedField = (IResultTimeVariantField)ElementManager.ResultField("IdahoPumpResults_ResultRelativeSpeed", "IdahoPumpResults");
				}

				return m_relativeSpeedField;
			}
		}

        IResultTimeVariantField m_settingsField = null;
        /// <summary>
        /// Lazily bound to the same result field name as RelativeSpeedField, but cached separately.
        /// </summary>
        IResultTimeVariantField SettingsField
		{
			get
			{
				if (m_settingsField == null)
				{
					m_settingsField = (IResultTimeVariantField)ElementManager.ResultField("IdahoPumpResults_ResultRelativeSpeed", "IdahoPumpResults");
				}

				return m_settingsField;
			}
		}

        IResultTimeVariantField m_headlossField = null;
        /// <summary>
        /// Lazily bound to the pump head result field. GetPumpHeadsOverTimes sets its unit to feet.
        /// </summary>
        IResultTimeVariantField HeadlossField
		{
			get
			{
				if (m_headlossField == null)
				{
					m_headlossField = (IResultTimeVariantField)ElementManager.ResultField("IdahoPumpResults_ResultPumpHead", "IdahoPumpResults");
				}

				return m_headlossField;
			}
		}

        IResultTimeVariantField m_statusField = null;
        /// <summary>
        /// Lazily bound to the pump control status result field.
        /// </summary>
        IResultTimeVariantField StatusField
		{
			get
			{
				if (m_statusField == null)
				{
					m_statusField = (IResultTimeVariantField)ElementManager.ResultField("PumpResultControlStatus", "IdahoPumpResults");
				}

				return m_statusField;
			}
		}

		IField m_energyPriceCurveField = null;
		/// <summary>
		/// Support field whose value, per pricing record, is a collection manager holding the time
		/// and price columns of the price curve.
		/// </summary>
		IField EnergyPriceCurveField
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

		IField m_includePeakDemandChargeField = null;
		IField IncludePeakDemandChargeField
		{
			get
			{
				if (m_includePeakDemandChargeField == null)
				{
					m_includePeakDemandChargeField = EnergyPricingManager.SupportElementField("EnergyPricing_IncludePeakDemandCharge");
				}

				return m_includePeakDemandChargeField;
			}
		}

        IUnitizedField m_peakDemandChargeField = null;
        IUnitizedField PeakDemandChargeField
        {
            get
            {
                if (m_peakDemandChargeField == null)
                {
                    m_peakDemandChargeField = (IUnitizedField)EnergyPricingManager.SupportElementField("EnergyPricing_PeakDemandCharge");
                }

                return m_peakDemandChargeField;
            }
        }

        IUnitizedField m_billingPeriodField = null;
        IUnitizedField BillingPeriodField
        {
            get
            {
                if (m_billingPeriodField == null)
                {
                    m_billingPeriodField = (IUnitizedField)EnergyPricingManager.SupportElementField("EnergyPricing_BillingPeriod");
                }

                return m_billingPeriodField;
            }
        }

		IField m_energyPricingIdField = null;
		/// <summary>
		/// Element field holding the pricing record id. It is used by HasEnergyPricing,
		/// HasPeakDemandPricing and EnergyPriceId.
		/// </summary>
		IField EnergyPricingIdField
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

		IField m_IsVariableSpeedDriveField = null;
		IField IsVariableSpeedDriveField
		{
			get
			{
				if (m_IsVariableSpeedDriveField == null)
				{
					m_IsVariableSpeedDriveField = PumpDefinitionManager.SupportElementField("IdahoPumpDefinition_IsVariableSpeedDrive");
				}

				return m_IsVariableSpeedDriveField;
			}
		}

		IField m_MotorEfficiencyField = null;
		IField MotorEfficiencyField
		{
			get
			{
				if (m_MotorEfficiencyField == null)
				{
					m_MotorEfficiencyField = PumpDefinitionManager.SupportElementField("IdahoPumpDefinition_MotorEfficiency");
				}

				return m_MotorEfficiencyField;
			}
		}

		int m_SpeedEfficiencyCurveCount = -1;
		/// <summary>
		/// Number of rows in the definition's speed-efficiency curve. It stays -1 when there is no
		/// definition, and once read it is cached.
		/// </summary>
		int SpeedEfficiencyCurveCount
		{
			get
			{
				if (m_SpeedEfficiencyCurveCount == -1 && DefinitionId != -1)
				{
					m_SpeedEfficiencyCurveCount = (int)SpeedEfficiencyCurveCountField.GetValue(DefinitionId);
				}

				return m_SpeedEfficiencyCurveCount;
			}
		}

		IField m_SpeedEfficiencyCurveCountField = null;
		IField SpeedEfficiencyCurveCountField
		{
			get
			{
				if (m_SpeedEfficiencyCurveCountField == null)
				{
					m_SpeedEfficiencyCurveCountField = PumpDefinitionManager.SupportElementField("SpeedEfficiencyCurveCount");
				}

				return m_SpeedEfficiencyCurveCountField;
			}
		}

		IField m_SpeedEfficiencyCurveField = null;
		IField SpeedEfficiencyCurveField
		{
			get
			{
				if (m_SpeedEfficiencyCurveField == null)
				{
					m_SpeedEfficiencyCurveField = PumpDefinitionManager.SupportElementField("SpeedEfficiencyCurve");
				}

				return m_SpeedEfficiencyCurveField;
			}
		}

		ICollectionFieldListManager m_SpeedEfficiencyCurveManager = null;
		/// <summary>
		/// Collection manager of the speed-efficiency curve for the current definition. The speed
		/// and efficiency column fields below are taken from it once and then cached.
		/// </summary>
		ICollectionFieldListManager SpeedEfficiencyCurveManager
		{
			get
			{
				if (m_SpeedEfficiencyCurveManager == null && DefinitionId != -1)
				{
					m_SpeedEfficiencyCurveManager = (ICollectionFieldListManager)SpeedEfficiencyCurveField.GetValue(DefinitionId);
				}

				return m_SpeedEfficiencyCurveManager;
			}
		}

		IField m_SpeedEfficiencyCurveEfficiencyField = null;
		IField SpeedEfficiencyCurveEfficiencyField
		{
			get
			{
				if (m_SpeedEfficiencyCurveEfficiencyField == null)
				{
					// Column field read by row index in MotorAndDriveEfficiencyAtSpeed.
					m_SpeedEfficiencyCurveEfficiencyField = SpeedEfficiencyCurveManager.Field("SpeedEfficiencyCurve_Efficiency");
				}

				return m_SpeedEfficiencyCurveEfficiencyField;
			}
		}

		IField m_SpeedEfficiencyCurveSpeedField = null;
		IField SpeedEfficiencyCurveSpeedField
		{
			get
			{
				if (m_SpeedEfficiencyCurveSpeedField == null)
				{
					// Column field read by row index, paired row for row with the efficiency
					// column.
					m_SpeedEfficiencyCurveSpeedField = SpeedEfficiencyCurveManager.Field("SpeedEfficiencyCurve_Speed");
				}

				return m_SpeedEfficiencyCurveSpeedField;
			}
		}

        IField m_carbonEmissionIdField = null;
        /// <summary>
        /// Element field holding the id of the unit carbon emission record used by CarbonEmission.
        /// </summary>
        IField UnitCarbonEmissionIdField
        {
            get
            {
                if (m_carbonEmissionIdField == null)
                {
                    m_carbonEmissionIdField = ElementManager.DomainElementField("EnergyCost_CarbonEmissionID", "EnergyCost");
                }

                return m_carbonEmissionIdField;
            }
        }

		#endregion

	}
}
