/*
 * Turns the results of an extended-period hydraulic run into energy use, cost, peak-demand, carbon
 * and turbine-benefit figures for pumps, variable-speed pump batteries, turbines, tanks and pump
 * stations, and writes them to a binary result file. LoadEngine must come first: it pulls element
 * adapters from a factory, sizes the record arrays and Id-keyed hashtables, derives per-step time
 * deltas and opens storage. Each per-element calculation walks every time step, fills time-detail
 * records, folds them into shared per-step system records and engine-wide totals, and registers a
 * writer with the storage manager. Tanks and the system totals read the pump totals, and pump
 * stations read pump records, so those run after the pumps. Commit registers the aggregate
 * records, writes everything and closes storage.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.EnergyCost.ResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;
using Syrofen.Support.User;


#endregion

namespace Syrofen.Calculations.EnergyCost
{
    public class EnergyCostEngine
    {
        #region Private Fields

        /// <summary>
        /// Domain data supplied at construction; used to find pump stations and the pumps that
        /// belong to them.
        /// </summary>
        IDomainDataSet m_domainDataSet;

        /// <summary>
        /// Set by LoadEngine; it also supplies the energy price pattern calculator on first use.
        /// </summary>
        IEnergyCostAdapterFactory _AdapterFactory;
        IEPSNumericalEngineAdapter _EPSNumericalEngineAdapter;
        /// <summary>
        /// Adapter arrays that feed the per-element calculations; the record arrays below share
        /// their indices, so record i belongs to adapter i.
        /// </summary>
        IEnergyCostPumpElementAdapter[] m_PumpElementAdapters;
        IEnergyCostVSPBElementAdapter[] m_VSPBElementAdapters;
        IEnergyCostTankElementAdapter[] m_TankElementAdapters;
        IEnergyCostTurbineElementAdapter[] m_TurbineElementAdapters;

        /// <summary>
        /// Filled slot by slot by the CalculateCostsFor* methods; a slot stays null until its
        /// element has been calculated.
        /// </summary>
        IEnergyCostPumpRecord[] m_PumpRecords;
        IEnergyCostVspbRecord[] m_vspbRecords;
        IEnergyCostPumpStationRecord[] m_PumpStationRecords;
        IEnergyCostStorageRecord[] m_StorageRecords;
        IEnergyCostSystemTimeDetailRecord[] m_SystemTimeDetailRecords;

        /// <summary>
        /// Keyed by element Id. Pumps and VSPBs share the peak-demand and usage tables, so a VSPB
        /// whose Id matched a pump would replace that pump's entry.
        /// </summary>
        Hashtable m_PeakDemandRecords;
        Hashtable m_PumpUsageRecords;
        /// <summary>
        /// Keyed by pump station Id and filled by the station calculation.
        /// </summary>
        Hashtable m_PumpStationUsageRecords;
        /// <summary>
        /// Built by CalculateSystemCostTotals and registered for writing by Commit.
        /// </summary>
        IEnergyCostSystemRecord m_systemRecord;

        IEnergyCostTurbineRecord[] m_TurbineRecords;
        /// <summary>
        /// Keyed by turbine Id.
        /// </summary>
        Hashtable m_TurbineUsageRecords;

        /// <summary>
        /// Running sums of energy cost and volume pumped over all pumps and VSPBs; their ratio is
        /// the average volume price used for tanks. m_timeTot holds the last time step in seconds,
        /// overwritten with the same value by every element calculated.
        /// </summary>
        double m_costTot;
        double m_volTot;
        double m_timeTot;

        /// <summary>
        /// Engine-wide totals, accumulated as elements are calculated and read back by
        /// CalculateSystemCostTotals. They are only ever added to, so calculating an element twice
        /// counts it twice.
        /// </summary>
        double m_totalDailyCostForAllTanks;
        double m_totalPeakDemandForAllPumps;
        double m_totalEnergyUsedForAllPumps;
        double m_totalStorageCostForAllTanks;
        double m_totalVolumeStoredByAllTanks;
        /// <summary>
        /// Output times in seconds and the gap before each one; both arrays hold one entry per time
        /// step and set the length of every detail record array.
        /// </summary>
        double[] m_timeStepsInSeconds;
        double[] m_timeDeltas;

        /// <summary>
        /// Path of the binary result file that LoadEngine opens.
        /// </summary>
        string m_outputFileName = string.Empty;

        /// <summary>
        /// Set by LoadEngine from the factory; it scales the water-power factor
        /// LIQUID_SPECIFIC_WEIGHT_KILOWATT.
        /// </summary>
        private double m_LiquidSpecificGravity;
        /// <summary>
        /// Per-day carbon totals. The tank total is the negative pump carbon apportioned by stored
        /// volume, and the turbine bonus is kept apart from the emission total.
        /// </summary>
        double m_totalTankCarbonEmission, m_totalPumpCarbonEmission, m_totalTurbineCarbonBonus;

        private const double POUNDS_PER_CUBIC_FOOT_TO_KILOWATT_CONVERSION_FACTOR = .001355598;
        private const double LIQUID_SPECIFIC_WEIGHT_POUNDS_PER_CUBIC_FOOT = 62.42796057;

        /// <summary>
        /// Turbine counterparts of the pump totals: volume passed, energy generated and monetary
        /// benefit.
        /// </summary>
        double m_volPassedTot;
        double m_totalEnergyGenerated;
        double m_benefitTot;
        /// <summary>
        /// Created lazily through the PatternCalculator property.
        /// </summary>
        Syrofen.Calculations.Support.EnergyPricePatternCalculator m_pricePatternCalculator;

        /// <summary>
        /// Result file, the manager that collects record writers, and the context passed to Write;
        /// InitializeStorage replaces all three together.
        /// </summary>
        IStorageFile binaryStorageFile;
        IStorageManager storageManager;
        IStorageWriteContext storageWriteContext;

        #endregion

        #region Constructors
        /// <summary>
        /// Only stores its inputs; no adapters or storage exist until LoadEngine runs.
        /// </summary>
        public EnergyCostEngine(IDomainDataSet domainDataSet, string outputFileName)
        {
            m_domainDataSet = domainDataSet;
            m_outputFileName = outputFileName;
        }
        #endregion

        #region Engine Loading Methods


        /// <summary>
        /// Prepares the engine for one scenario. It takes adapters and options from the factory,
        /// sizes every record container, checks that results and elements exist, derives time
        /// deltas and opens the result file. The checks raise Error notifications, which throw
        /// EngineFatalErrorException, so the method either returns true or throws.
        /// </summary>
        public bool LoadEngine(int scenarioId, IEnergyCostAdapterFactory adapterFactory)
        {
            _AdapterFactory = adapterFactory;

            _EPSNumericalEngineAdapter = _AdapterFactory.CreateEPSNumericalEngineAdapter();
            m_PumpElementAdapters = _AdapterFactory.CreateEnergyCostPumpAdapters();
            m_TurbineElementAdapters = _AdapterFactory.CreateEnergyCostTurbineAdapters();
            m_TankElementAdapters = _AdapterFactory.CreateEnergyCostTankAdapters();
            m_VSPBElementAdapters = _AdapterFactory.CreateEnergyCostVspbAdapters();
            // Feeds LIQUID_SPECIFIC_WEIGHT_KILOWATT, so it has to be read before any power is
            // computed.
            m_LiquidSpecificGravity = _AdapterFactory.GetLiquidSpecificGravityCalcOption();
            int vspbCount = 0;
            // The factory may return no VSPB array. In that case m_vspbRecords stays null and the
            // VSPB loop in CalculateAllCosts does nothing.
            if (m_VSPBElementAdapters != null)
            {
                m_vspbRecords = new IEnergyCostVspbRecord[m_VSPBElementAdapters.Length];
                vspbCount = m_VSPBElementAdapters.Length;
            }
            // These adapter arrays are read without a null check, so the factory is expected to
            // return arrays, empty when a model has none of that element.
            m_PumpRecords = new IEnergyCostPumpRecord[m_PumpElementAdapters.Length];
            int pumpStationCount = GetTotalPumpStations();
            m_PumpStationRecords = new IEnergyCostPumpStationRecord[pumpStationCount];
            m_TurbineRecords = new IEnergyCostTurbineRecord[m_TurbineElementAdapters.Length];
            m_StorageRecords = new IEnergyCostStorageRecord[m_TankElementAdapters.Length];
            // Sized for pumps plus VSPBs, since both kinds write into these tables.
            m_PeakDemandRecords = new Hashtable(m_PumpElementAdapters.Length + vspbCount);
            m_PumpUsageRecords = new Hashtable(m_PumpElementAdapters.Length + vspbCount);
            m_PumpStationUsageRecords = new Hashtable(pumpStationCount);
            m_TurbineUsageRecords = new Hashtable(m_TurbineElementAdapters.Length);

            // Costs need an EPS run with at least two stored times. An Error notification throws,
            // so nothing below runs in that case.
            if (!_EPSNumericalEngineAdapter.HasResults || _EPSNumericalEngineAdapter.TimeStepsInSeconds.Length < 2)
                AddUserNotification(scenarioId, (int)ModelingElementType.Scenario, 
                    "H.C.EnergyCost.EnergyCostEngine.NeedToRunEPSFirst", NotificationLevel.Error);

            // Tanks alone are not enough: at least one pump, VSPB or turbine is needed, because
            // tank costs are priced from pump results.
            if (m_PumpElementAdapters.Length + vspbCount + m_TurbineElementAdapters.Length == 0)
                AddUserNotification(scenarioId, (int)ModelingElementType.Scenario,
                        "H.C.EnergyCost.EnergyCostEngine.NeedAtLeastOnePump", NotificationLevel.Error);

            // Must come before the next line, which sizes the system detail array by the loaded
            // time steps.
            LoadTimes();
            m_SystemTimeDetailRecords = new IEnergyCostSystemTimeDetailRecord[m_timeStepsInSeconds.Length];

            // Opens a fresh result file at m_outputFileName and closes any file left from an
            // earlier load.
            InitializeResultFile();

            return true;
        }

        /// <summary>
        /// Builds the water adapter factory for a scenario from the engine's domain data; derived
        /// classes can return a different factory.
        /// </summary>
        protected virtual IEnergyCostAdapterFactory GetNewAdapterFactory(int scenarioId)
        {
            return new EnergyCostAdapterFactoryWater(DomainDataSet, scenarioId);
        }

        /// <summary>
        /// Runs every element calculation in a fixed order. Pumps and VSPBs come first because
        /// tanks price stored water by their average cost, and the system totals come last because
        /// they read every running total. Pump stations are not included; they are calculated
        /// separately through the station methods. messageString is always returned empty.
        /// </summary>
        public void CalculateAllCosts(out string messageString)
        {
            messageString = string.Empty;

            for (int iPump = 0; iPump < m_PumpElementAdapters.Length; iPump++)
                CalculateCostsForPump(iPump);

            for (int iVspb = 0; m_VSPBElementAdapters != null && iVspb < m_VSPBElementAdapters.Length; iVspb++)
                CalculateCostsForVspb(iVspb);

            for (int iTurbine = 0; iTurbine < m_TurbineElementAdapters.Length; iTurbine++)
                CalculateCostsForTurbine(iTurbine);

            for (int iTank = 0; iTank < m_TankElementAdapters.Length; iTank++)
                CalculateCostsForTank(iTank);

            CalculateSystemCostTotals();

        }

        /// <summary>
        /// Calculates one station from a pump list supplied by the caller, using index as its slot
        /// in m_PumpStationRecords. Unlike CalculateCostsForPumpStation it registers no writer for
        /// the station record; the usage record it produces is still written by Commit.
        /// </summary>
        public void CalculatePumpStationCosts(IList<int> pumpIds, int index, int pumpStationId)
        {
            m_PumpStationRecords[index] = new EnergyCostPumpStationRecord(pumpStationId);
            CalculateCostForPumpStation(pumpIds, index);
        }

        /// <summary>
        /// Calculates one pump by adapter index. It creates the pump's record with one detail slot
        /// per time step, fills it, then registers a writer with the storage manager, which Commit
        /// writes later.
        /// </summary>
        public void CalculateCostsForPump(int index)
        {
            m_PumpRecords[index] = new EnergyCostPumpRecord(m_PumpElementAdapters[index].Id);
            m_PumpRecords[index].PumpTimeDetailRecords = new IEnergyCostPumpTimeDetailRecord[m_timeStepsInSeconds.Length];
            CalculateCostForPump(m_PumpElementAdapters[index], m_PumpRecords[index]);

            EnergyCostPumpRecordReaderWriter pumpRecordWriter = new EnergyCostPumpRecordReaderWriter(
                m_PumpRecords[index].PumpId, m_PumpRecords[index]);

            storageManager.Register(pumpRecordWriter);

        }
        /// <summary>
        /// Calculates the station at position index of the station element collection and finds its
        /// member pumps from the domain data. The pump records must already be calculated, because
        /// the station figures are sums of them.
        /// </summary>
        public void CalculateCostsForPumpStation(int index)
        {
            int pumpStationId = IdahoPumpStationElementManager.Elements()[index].Id;
            m_PumpStationRecords[index] = new EnergyCostPumpStationRecord(pumpStationId);
            m_PumpStationRecords[index].PumpStationId = pumpStationId;
            IList<int> pumpIds = GetPumpStationPumpIds(DomainDataSet, pumpStationId);
            CalculateCostForPumpStation(pumpIds, index);
            EnergyCostPumpStationRecordReaderWriter pumpStationRecordWriter = new EnergyCostPumpStationRecordReaderWriter(
            m_PumpStationRecords[index].PumpStationId, m_PumpStationRecords[index]);

            storageManager.Register(pumpStationRecordWriter);
        }

        /// <summary>
        /// Works like CalculateCostsForPump for a variable-speed pump battery and needs a non-null
        /// VSPB adapter array.
        /// </summary>
        public void CalculateCostsForVspb(int index)
        {
            m_vspbRecords[index] = new EnergyCostVspbRecord(m_VSPBElementAdapters[index].Id);
            m_vspbRecords[index].VspbTimeDetailRecords = new IEnergyCostVspbTimeDetailRecord[m_timeStepsInSeconds.Length];
            CalculateCostForVspb(m_VSPBElementAdapters[index], m_vspbRecords[index]);

            EnergyCostVspbRecordReaderWriter VspbRecordWriter = new EnergyCostVspbRecordReaderWriter(
                m_vspbRecords[index].VspbId, m_vspbRecords[index]);

            storageManager.Register(VspbRecordWriter);
        }

        /// <summary>
        /// Same pattern for a turbine, whose record holds generation and benefit instead of use and
        /// cost.
        /// </summary>
        public void CalculateCostsForTurbine(int index)
        {
            m_TurbineRecords[index] = new EnergyCostTurbineRecord(m_TurbineElementAdapters[index].Id);
            m_TurbineRecords[index].TurbineTimeDetailRecords = new IEnergyCostTurbineTimeDetailRecord[m_timeStepsInSeconds.Length];
            CalculateCostForTurbine(m_TurbineElementAdapters[index], m_TurbineRecords[index]);

            EnergyCostTurbineRecordReaderWriter turbineRecordWriter = new EnergyCostTurbineRecordReaderWriter(
                m_TurbineRecords[index].TurbineId, m_TurbineRecords[index]);

            storageManager.Register(turbineRecordWriter);
        }

        /// <summary>
        /// Tank records hold no per-step details. The tank calculation reads the pump totals, so
        /// every pump and VSPB must be calculated first.
        /// </summary>
        public void CalculateCostsForTank(int index)
        {
            m_StorageRecords[index] = new EnergyCostStorageRecord(m_TankElementAdapters[index].Id);
            CalculateCostForTank(m_TankElementAdapters[index], m_StorageRecords[index]);

            EnergyCostStorageRecordReaderWriter storageRecordWriter = new EnergyCostStorageRecordReaderWriter(
            m_StorageRecords[index].TankId, m_StorageRecords[index]);

            storageManager.Register(storageRecordWriter);
        }

        /// <summary>
        /// Checks the pricing data of pump pumpIndex; the adapter overload holds the rules.
        /// </summary>
        public bool ValidatePumpForDataErrors(int pumpIndex)  
        {
            return ValidatePumpForDataErrors(m_PumpElementAdapters[pumpIndex]);
        }
        /// <summary>
        /// Checks the pricing data of one turbine by adapter index.
        /// </summary>
        public bool ValidateTurbineForDataErrors(int turbineIndex)
        {
            return ValidateTurbineForDataErrors(m_TurbineElementAdapters[turbineIndex]);
        }
        /// <summary>
        /// A VSPB adapter goes through the pump validation overload, so batteries follow the same
        /// tariff rules as pumps.
        /// </summary>
        public bool ValidateVSPBForDataErrors(int pumpIndex)
        {
            return ValidatePumpForDataErrors(m_VSPBElementAdapters[pumpIndex]);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Registers the aggregate records, which are only complete after all calculations, then
        /// writes every registered writer and closes storage. It must follow CalculateAllCosts: the
        /// system record comes from CalculateSystemCostTotals, and every per-step system record has
        /// to exist. LoadEngine opens a new file if it runs again.
        /// </summary>
        public void Commit()
        {
            InitializeTimestepsRecord();
            InitializePeakDemandRecords();
            InitializePumpUsageRecords();
            InitializeSystemTimeDetailRecords();
            InitializeSystemRecord();
            InitializePumpStationUsageRecords();
            InitializeTurbineUsageRecords();
            storageManager.Write(storageWriteContext);
            storageManager.Close();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Record arrays are indexed like the adapter arrays and hold null for elements not yet
        /// calculated.
        /// </summary>
        public IEnergyCostPumpRecord[] PumpRecords
        {
            get
            {
                return m_PumpRecords;
            }
        }

        /// <summary>
        /// Null when the factory supplied no VSPB adapters.
        /// </summary>
        public IEnergyCostVspbRecord[] VspbRecords
        {
            get
            {
                return m_vspbRecords;
            }
        }

        public IEnergyCostTurbineRecord[] TurbineRecords
        {
            get
            {
                return m_TurbineRecords;
            }
        }
            
        public IEnergyCostStorageRecord[] StorageRecords
        {
            get
            {
                return m_StorageRecords;
            }
        }

        /// <summary>
        /// One entry per time step, shared by pumps, VSPBs and turbines.
        /// </summary>
        public IEnergyCostSystemTimeDetailRecord[] SystemTimeDetailRecords
        {
            get
            {
                return m_SystemTimeDetailRecords;
            }
        }

        public IEnergyCostPumpStationRecord[] PumpStationRecords
        {
            get
            {
                return m_PumpStationRecords;
            }
        }

        /// <summary>
        /// Each read builds a new ArrayList from the Hashtable values, in hashtable order rather
        /// than adapter order.
        /// </summary>
        public ArrayList PeakDemandRecords
        {
            get
            {
                return new ArrayList(m_PeakDemandRecords.Values);
            }
        }

        public ArrayList PumpUsageRecords
        {
            get
            {
                return new ArrayList(m_PumpUsageRecords.Values);
            }
        }

        public ArrayList PumpStationUsageRecords
        {
            get
            {
                return new ArrayList(m_PumpStationUsageRecords.Values);
            }
        }

        public ArrayList TurbineUsageRecords
        {
            get
            {
                return new ArrayList(m_TurbineUsageRecords.Values);
            }
        }

        public IEnergyCostSystemRecord SystemRecord
        {
            get
            {
                return m_systemRecord;
            }
        }
        
        public double[] TimeStepsInSeconds
        {
            get
            {
                return m_timeStepsInSeconds;
            }
        }

        /// <summary>
        /// Created on first use. AddUserNotification appends warnings and errors here, and an error
        /// throws with the whole list.
        /// </summary>
        private List<IUserNotification> m_userNotifications;
        public List<IUserNotification> UserNotifications
        {
            get
            {
                if (m_userNotifications == null)
                {
                    m_userNotifications = new List<IUserNotification>();
                }

                return m_userNotifications;
            }
        }
        #endregion

        #region Private Methods


        /// <summary>
        /// Computes every per-step figure for one VSPB, then its peak-demand and usage summary, and
        /// adds its cost, volume and energy to the engine totals. Volume and energy for step i use
        /// the flow and power found at step i-1, because each step records its increments before
        /// reading the new flow. Step 0 therefore always has zero increments.
        /// </summary>
        private void CalculateCostForVspb(IEnergyCostVSPBElementAdapter avspbAdapter, 
            IEnergyCostVspbRecord avspbRecord)
        {
            double timeInSecs = 0;
            double timeDelta = 0;
            int status = 0;
            double OnOffTime = 0;
            double waterPower = 0;
            double pumpPower = 0;
            double wirePower = 0;
            double pumpEfficiency = 0;
            double sumPumpEfficiency = 0;
            double sumWirePower = 0;
            double sumWaterToWireEfficiency = 0;
            double incrementalEnergyUsed = 0;
            double incrementalVolumePumped = 0;
            double timeVolumeFlowin = 0;
            double cummulativeVolumeFlowin = 0;
            double cummulativeEnergyUsed = 0;
            double timelyHead = 0;
            double maxWirePower = 0;
            double timeofmaxWirePower = 0;
            double cummulativeEnergyCost = 0;
            double timelyAveragedEnergyPrice = 0, incrementalEnergyCost = 0, costPerUnitVolume = 0;
            double setting = 0;

            double peakDemandCost = 0;

            EnergyCostVspbTimeDetailRecord vspbTimeDetailRecord;
            for (int iTime = 0; iTime < m_timeStepsInSeconds.Length; iTime++)
            {
                // Seconds since the previous stored time; the first delta is measured from 0.
                timeDelta = m_timeDeltas[iTime];
                
                // A null status array counts as open at every step.
                if (avspbAdapter.StatusForAllTimeSteps == null)
                {// if no status, then the vspb is open for all time steps as per EPANET/WaterGEMS
                    status = 0;
                }
                else
                {
                    status = avspbAdapter.StatusForAllTimeSteps[iTime];
                }

                vspbTimeDetailRecord = new EnergyCostVspbTimeDetailRecord();
                vspbTimeDetailRecord.TimeDelta = timeDelta;
                vspbTimeDetailRecord.TimeStepIndex = iTime;
                vspbTimeDetailRecord.VspbId = avspbAdapter.Id;
                // timeVolumeFlowin still holds the previous step's flow here. Example: a flow of 2
                // cfs at step 0 and a 3600 s delta at step 1 give 7200 cubic feet for step 1.
                incrementalVolumePumped = timeVolumeFlowin * timeDelta;
                vspbTimeDetailRecord.IncrementalVolumePumped = incrementalVolumePumped;
                cummulativeVolumeFlowin += incrementalVolumePumped;
                vspbTimeDetailRecord.CumulativeVolumePumped = cummulativeVolumeFlowin;
                // Read after the increment so that the current flow drives the next step's volume.
                timeVolumeFlowin = avspbAdapter.FlowsForAllTimeSteps[iTime];
                // Flows are in cubic feet per second; the record shows gallons per minute.
                vspbTimeDetailRecord.Discharge = Unit.GallonsPerMinute.ConvertFrom(timeVolumeFlowin, Unit.CFS); ;
                // pumpPower is the previous step's input power in kW, so kW times seconds over
                // 3600 gives kWh: 50 kW over 3600 s is 50 kWh.
                incrementalEnergyUsed = pumpPower * timeDelta / 3600;
                vspbTimeDetailRecord.IncrementalEnergyUsed = incrementalEnergyUsed;
                // The NaN stays in the detail record but counts as zero in the cumulative energy
                // and in the step cost computed below.
                if (double.IsNaN(incrementalEnergyUsed))
                {
                    incrementalEnergyUsed = 0;
                }
                cummulativeEnergyUsed += incrementalEnergyUsed;
                vspbTimeDetailRecord.CumulativeEnergyUsed = cummulativeEnergyUsed;
                timelyHead = avspbAdapter.HeadlossForAllTimeSteps[iTime];
                vspbTimeDetailRecord.Head = timelyHead;
                setting = avspbAdapter.SettingsForAllTimeSteps[iTime];
                vspbTimeDetailRecord.Speed = setting; //This is actually setting, but we use it like speed
                // Water power is head times flow times the specific-weight factor, floored at zero
                // so that negative head or reverse flow adds no power.
                waterPower = Math.Max(0.0, timelyHead * timeVolumeFlowin * LIQUID_SPECIFIC_WEIGHT_KILOWATT);
                vspbTimeDetailRecord.WaterPower = waterPower;
                int timeStatus = 0;
                if (avspbAdapter.StatusForAllTimeSteps != null)
                {// if no status, then the vspb is open for all time steps
                    timeStatus = avspbAdapter.StatusForAllTimeSteps[iTime];
                }
                if (timeStatus == 0)
                {//open
                    if (avspbAdapter.PumpEfficiencyForAllTimeSteps != null)
                    {
                        pumpEfficiency = avspbAdapter.PumpEfficiencyForAllTimeSteps[iTime];
                    }
                    else
                    {
                        pumpEfficiency = 0;
                    }
                }
                else
                {
                    pumpEfficiency = 0;
                }
                // A zero setting means the battery is not running, so its efficiency is forced to
                // zero whatever the curve gave.
                if (setting == 0.0)
                {
                    pumpEfficiency = 0.0;
                }
                // An efficiency above zero but under 1 percent would multiply input power more
                // than a hundredfold, so it becomes NaN and only a warning is raised; warnings do
                // not stop the run.
                if (pumpEfficiency < 0.01 && pumpEfficiency > 0)
                {
                    pumpEfficiency = double.NaN;
                    AddUserNotification(avspbAdapter.Id, (int)DomainElementType.VariableSpeedPumpBatteryElementManager,
                                        "energycosts.pumpefficiencynearzero", NotificationLevel.Warning);
                }
                vspbTimeDetailRecord.PumpEfficiency = pumpEfficiency;
                double motorEfficiency = avspbAdapter.MotorAndDriveEfficiencyAtSpeed(setting);
                vspbTimeDetailRecord.MotorEfficiency = motorEfficiency;
                // Despite its name this holds the combined wire-to-water efficiency, pump times
                // motor: 0.8 × 0.9 = 0.72.
                wirePower = pumpEfficiency * motorEfficiency;
                vspbTimeDetailRecord.WireToWaterEfficiency = wirePower;
                if (double.IsNaN(wirePower))
                {
                    pumpPower = double.NaN;
                }
                else
                {
                    // Electrical input is water power over that efficiency: 36 kW / 0.72 = 50 kW.
                    // Either factor at zero gives zero instead of a division.
                    pumpPower = waterPower == 0 || wirePower == 0 ? 0 : waterPower / wirePower;
                }
                vspbTimeDetailRecord.WirePower = pumpPower;
                timeInSecs = m_timeStepsInSeconds[iTime];
                vspbTimeDetailRecord.TimeInSeconds = timeInSecs;
                // Only open steps count toward on-time and the time-weighted sums; sumWirePower
                // actually accumulates water power times seconds.
                if (timeStatus == 0)
                {//open
                    OnOffTime += timeDelta;
                    sumWirePower += timeDelta * waterPower;
                    if (!double.IsNaN(pumpEfficiency)) //pump efficiency might have exceeded the curve
                    {
                        sumPumpEfficiency += timeDelta * pumpEfficiency;
                        sumWaterToWireEfficiency += timeDelta * wirePower;
                    }
                }

                // The price is averaged over the pattern between the previous and current time,
                // both truncated to whole seconds. Cost per unit volume divides by 1 when nothing
                // was pumped, so it then shows the step cost itself.
                if (avspbAdapter.HasEnergyPricing)
                {
                    double fromdemandtime = (timeInSecs - timeDelta);
                    double todemandtime = (timeInSecs);
                    timelyAveragedEnergyPrice = PatternCalculator.GetAveragePatternMultiplierBetweenTimes(
                    avspbAdapter.EnergyPriceId, (int)fromdemandtime, (int)todemandtime);
                    vspbTimeDetailRecord.EnergyPrice = timelyAveragedEnergyPrice;
                    incrementalEnergyCost = timelyAveragedEnergyPrice * incrementalEnergyUsed;//Dollars = Dollars/kwh * kwh
                    vspbTimeDetailRecord.IncrementalEnergyCost = incrementalEnergyCost;
                    costPerUnitVolume = incrementalEnergyCost / (incrementalVolumePumped == 0 ? 1 : incrementalVolumePumped);
                    vspbTimeDetailRecord.CostPerUnitVolume = costPerUnitVolume;
                }
                else
                {
                    vspbTimeDetailRecord.EnergyPrice = 0;
                    vspbTimeDetailRecord.IncrementalEnergyCost = 0;
                    vspbTimeDetailRecord.CostPerUnitVolume = 0;
                }
                // Reads the value back from the record, so the unpriced branch adds zero.
                cummulativeEnergyCost += vspbTimeDetailRecord.IncrementalEnergyCost;
                vspbTimeDetailRecord.CumulativeEnergyCost = cummulativeEnergyCost;

                avspbRecord.VspbTimeDetailRecords[iTime] = vspbTimeDetailRecord;

                // Because of >= and a zero start, ties move the peak time later, and a battery
                // that never draws power reports a peak of 0 at the last time step. NaN power
                // never wins.
                if(pumpPower >= maxWirePower)
                {
                    maxWirePower = pumpPower;
                    timeofmaxWirePower = timeInSecs;
                }

                // VSPB steps are folded into the same per-step system totals as pumps.
                AddCalculatedPumpRecordDataToSystemTimeDetails(avspbRecord.VspbTimeDetailRecords[iTime]);
            }

            //now I can compute averages
            double divisor = OnOffTime == 0 ? 1 : OnOffTime;


            //peak demand calculations
            EnergyCostPeakDemandRecord peakDemandRecord = new EnergyCostPeakDemandRecord(avspbAdapter.Id);
            // Peak power is the largest input power over the run.
            peakDemandRecord.PeakPower = maxWirePower;
            peakDemandRecord.TimeOfPeak = timeofmaxWirePower;
            // Demand charges apply only when both energy pricing and peak-demand pricing are set.
            if (avspbAdapter.HasEnergyPricing && avspbAdapter.HasPeakDemandPricing)
            {
                peakDemandRecord.DemandCharge = avspbAdapter.PeakDemandCharge;
                peakDemandRecord.DemandChargePeriod = avspbAdapter.BillingPeriod;
                // Example: a 100 kW peak at a charge of 10 costs 1000 for the billing period, and
                // a BillingPeriod of 30 gives a daily share of 33.33.
                peakDemandCost = maxWirePower * avspbAdapter.PeakDemandCharge;
                peakDemandRecord.PeakPowerCost = peakDemandCost;
                peakDemandRecord.DailyPeakPowerCost = peakDemandCost / avspbAdapter.BillingPeriod;
            }
            else
            {
                peakDemandRecord.DemandCharge = 0.0;
                peakDemandRecord.DemandChargePeriod = 0.0;
                peakDemandRecord.PeakPowerCost = 0.0;
                peakDemandRecord.DailyPeakPowerCost = 0.0;
            }
            // Added even when zero, so every pump-like element has a peak-demand record.
            m_totalPeakDemandForAllPumps += peakDemandRecord.DailyPeakPowerCost;
            m_PeakDemandRecords[avspbAdapter.Id] = peakDemandRecord;

            EnergyCostPumpUsageRecord pumpUsageRecord = new EnergyCostPumpUsageRecord(avspbAdapter.Id);
            pumpUsageRecord.TimeOfUse = OnOffTime;
            // timeInSecs now holds the last time step, used as the run length: 21600 s open in an
            // 86400 s run gives 25 percent.
            pumpUsageRecord.Utilization = OnOffTime / timeInSecs * 100;
            pumpUsageRecord.TotalVolumePumped = cummulativeVolumeFlowin;
            pumpUsageRecord.TotalEnergyUsed = cummulativeEnergyUsed;

            // Averages divide by on-time, or by 1 if the battery was never open, so they come out
            // 0 instead of dividing by zero. Average input power turns kWh back into kW: 100 kWh
            // over 7200 s open gives 100 × 3600 / 7200 = 50 kW.
            double averageWaterPower = sumWirePower / divisor;
            pumpUsageRecord.AverageWaterPower = averageWaterPower;
            double averagePumpPower = cummulativeEnergyUsed * 3600 / divisor;
            pumpUsageRecord.AverageWirePower = averagePumpPower;
            pumpUsageRecord.AveragePumpEfficiency = sumPumpEfficiency / divisor;
            pumpUsageRecord.AverageWireToWaterEfficiency = sumWaterToWireEfficiency / divisor;
            pumpUsageRecord.TotalEnergyUseCost = cummulativeEnergyCost;
            // Zero when either total is zero, so there is no division by zero.
            if (cummulativeEnergyCost == 0 || cummulativeVolumeFlowin == 0)
            {
                pumpUsageRecord.CostPerUnitVolume = 0;
            }
            else
            {
                pumpUsageRecord.CostPerUnitVolume = cummulativeEnergyCost / cummulativeVolumeFlowin;
            }
            // Carbon is energy times the adapter's emission factor, scaled to one day: a 172800 s
            // run multiplies by 0.5. Excluded elements get NaN and are left out of the engine
            // total.
            if (avspbAdapter.IncludeInCarbonEmissionsCalc)
            {
                if (timeInSecs == 0)
                {
                    pumpUsageRecord.CarbonEmission = 0;
                }
                else
                {
                    pumpUsageRecord.CarbonEmission = cummulativeEnergyUsed *
                                                       avspbAdapter.CarbonEmission *
                                                       (86400 / timeInSecs);
                    // per day;
                }
            }
            else
            {
                pumpUsageRecord.CarbonEmission = double.NaN;
            }
            if (!double.IsNaN(pumpUsageRecord.CarbonEmission))
            {
                m_totalPumpCarbonEmission += pumpUsageRecord.CarbonEmission;
            }
            // Scaled to one day with 86400 over the run length, as for carbon.
            pumpUsageRecord.DailyEnergyUsage = cummulativeEnergyUsed * 86400 / timeInSecs;
            pumpUsageRecord.DailyEnergyUseCost = cummulativeEnergyCost * 86400 / timeInSecs;
            m_PumpUsageRecords[avspbAdapter.Id] = pumpUsageRecord;
            // Shared totals that tanks and the system record read later; m_timeTot gets the same
            // final time from every element.
            m_costTot += cummulativeEnergyCost;
            m_volTot += cummulativeVolumeFlowin;
            m_timeTot = timeInSecs;
            m_totalEnergyUsedForAllPumps += pumpUsageRecord.TotalEnergyUsed;
        }

        /// <summary>
        /// Applies the per-step scheme of CalculateCostForVspb to a standard pump. Increments for a
        /// step use the previous step's flow and power, and the results feed the peak-demand and
        /// usage tables keyed by pump Id as well as the engine totals.
        /// </summary>
        private void CalculateCostForPump(IEnergyCostPumpElementAdapter apumpAdapter, IEnergyCostPumpRecord apumpRecord)
        {
            double timeInSecs = 0;
            double timeDelta = 0;
            int status = 0;
            double OnOffTime = 0;
            double waterPower = 0;
            double pumpPower = 0;
            double wirePower = 0;
            double pumpEfficiency = 0;
            double sumPumpEfficiency = 0;
            double sumWirePower = 0;
            double sumWaterToWireEfficiency = 0;
            double incrementalEnergyUsed = 0;
            double incrementalVolumePumped = 0;
            double timeVolumeFlowin = 0;
            double cummulativeEnergyUsed = 0;
            double cummulativeVolumeFlowin = 0;
            double timelyHead = 0;
            double maxWirePower = 0;
            double timeofmaxWirePower = 0;
            double cummulativeEnergyCost = 0;
            double timelyAveragedEnergyPrice = 0, incrementalEnergyCost = 0, costPerUnitVolume = 0;
            double setting = 0;

            double peakDemandCost = 0;

            EnergyCostPumpTimeDetailRecord pumpTimeDetailRecord;
            for (int iTime = 0; iTime < m_timeStepsInSeconds.Length; iTime++)
            {
                // what is the time separation
                timeDelta = m_timeDeltas[iTime];

                if (apumpAdapter.StatusForAllTimeSteps == null)
                {// if no status, then the pump is open for all time steps as per EPANET/WaterGEMS
                    status = 0;
                }
                else
                {
                    status = apumpAdapter.StatusForAllTimeSteps[iTime];
                }
                pumpTimeDetailRecord = new EnergyCostPumpTimeDetailRecord();
                pumpTimeDetailRecord.TimeDelta = timeDelta;
                pumpTimeDetailRecord.TimeStepIndex = iTime;
                pumpTimeDetailRecord.PumpId = apumpAdapter.Id;
                // Previous step's flow times this step's delta, so step 0 always adds zero volume.
                incrementalVolumePumped = timeVolumeFlowin * timeDelta;
                pumpTimeDetailRecord.IncrementalVolumePumped = incrementalVolumePumped;
                cummulativeVolumeFlowin += incrementalVolumePumped;
                pumpTimeDetailRecord.CumulativeVolumePumped = cummulativeVolumeFlowin;
                timeVolumeFlowin = apumpAdapter.FlowsForAllTimeSteps[iTime];
                pumpTimeDetailRecord.Discharge = Unit.GallonsPerMinute.ConvertFrom(timeVolumeFlowin, Unit.CFS);
                // kW from the previous step times seconds over 3600 gives kWh.
                incrementalEnergyUsed = pumpPower * timeDelta / 3600;
                pumpTimeDetailRecord.IncrementalEnergyUsed = incrementalEnergyUsed;
                // NaN energy from a near-zero efficiency stays visible in the record but adds
                // nothing to the totals or to the step cost.
                if (double.IsNaN(incrementalEnergyUsed))
                {
                    incrementalEnergyUsed = 0;
                }
                cummulativeEnergyUsed += incrementalEnergyUsed;
                pumpTimeDetailRecord.CumulativeEnergyUsed = cummulativeEnergyUsed;
                timelyHead = apumpAdapter.HeadlossForAllTimeSteps[iTime];
                pumpTimeDetailRecord.Head = timelyHead;
                setting = apumpAdapter.SettingsForAllTimeSteps[iTime];
                pumpTimeDetailRecord.Speed = setting;
                // Floored at zero, so negative head or reverse flow gives no water power.
                waterPower = Math.Max(0.0,
                    timelyHead * timeVolumeFlowin * LIQUID_SPECIFIC_WEIGHT_KILOWATT);

                pumpTimeDetailRecord.WaterPower = waterPower;
                int timeStatus = 0;
                if (apumpAdapter.StatusForAllTimeSteps != null)
                {// if no status, then the pump is open for all time steps
                    timeStatus = apumpAdapter.StatusForAllTimeSteps[iTime];
                }
                if (timeStatus == 0)
                {//open
                    if (apumpAdapter.PumpEfficiencyForAllTimeSteps != null)
                    {
                        pumpEfficiency = apumpAdapter.PumpEfficiencyForAllTimeSteps[iTime];
                    }
                    else
                    {
                        pumpEfficiency = 0;
                    }
                }
                else
                {
                    pumpEfficiency = 0;
                }
                // A zero speed setting means the pump is off, so its efficiency is zero.
                if (setting == 0.0)
                {
                    pumpEfficiency = 0.0;
                }
                // Efficiencies between 0 and 0.01 are marked NaN with a warning rather than having
                // water power divided by them.
                if (pumpEfficiency < 0.01 && pumpEfficiency > 0)
                {
                    pumpEfficiency = double.NaN;
                    AddUserNotification(apumpAdapter.Id, (int)DomainElementType.StandardPumpElementManager,
                                        "energycosts.pumpefficiencynearzero", NotificationLevel.Warning);
                }
                pumpTimeDetailRecord.PumpEfficiency = pumpEfficiency;
                double motorEfficiency = apumpAdapter.MotorAndDriveEfficiencyAtSpeed(setting);
                pumpTimeDetailRecord.MotorEfficiency = motorEfficiency;
                // Combined efficiency: pump times motor-and-drive at this speed.
                wirePower = pumpEfficiency * motorEfficiency;
                pumpTimeDetailRecord.WireToWaterEfficiency = wirePower;
                if (double.IsNaN(wirePower))
                {
                    pumpPower = double.NaN;
                }
                else
                {
                    // Input power is water power divided by the combined efficiency; zero in
                    // either factor gives zero power.
                    pumpPower = waterPower == 0 || wirePower == 0 ? 0 : waterPower / wirePower;
                }
                pumpTimeDetailRecord.WirePower = pumpPower;
                timeInSecs = m_timeStepsInSeconds[iTime];
                pumpTimeDetailRecord.TimeInSeconds = timeInSecs;
                // Open steps add to on-time and to the time-weighted efficiency sums. NaN
                // efficiencies are kept out of the sums, but their time still counts in the
                // divisor.
                if (timeStatus == 0)
                {//open
                    OnOffTime += timeDelta;
                    sumWirePower += timeDelta * waterPower;
                    if (!double.IsNaN(pumpEfficiency)) //pump efficiency might have exceeded the curve
                    {
                        sumPumpEfficiency += timeDelta * pumpEfficiency;
                        sumWaterToWireEfficiency += timeDelta * wirePower;
                    }
                }
                //if there is a non-zero pump price,
                if (apumpAdapter.HasEnergyPricing)
                {
                    //then cost is the electric power price * power used.
                    double fromdemandtime = (timeInSecs - timeDelta);
                    // The pattern average spans from the previous stored time to this one.
                    double todemandtime = (timeInSecs);
                    timelyAveragedEnergyPrice = PatternCalculator.GetAveragePatternMultiplierBetweenTimes(
                    apumpAdapter.EnergyPriceId, (int)fromdemandtime, (int)todemandtime);
                    pumpTimeDetailRecord.EnergyPrice = timelyAveragedEnergyPrice;
                    // Dollars per kWh times kWh gives the step's energy cost.
                    incrementalEnergyCost = timelyAveragedEnergyPrice * incrementalEnergyUsed;//Dollars = Dollars/kwh * kwh
                    pumpTimeDetailRecord.IncrementalEnergyCost = incrementalEnergyCost;
                    costPerUnitVolume = incrementalEnergyCost / (incrementalVolumePumped == 0 ? 1 : incrementalVolumePumped);
                    pumpTimeDetailRecord.CostPerUnitVolume = costPerUnitVolume;
                }
                else
                {
                    pumpTimeDetailRecord.EnergyPrice = 0;
                    pumpTimeDetailRecord.IncrementalEnergyCost = 0;
                    pumpTimeDetailRecord.CostPerUnitVolume = 0;
                }
                cummulativeEnergyCost += pumpTimeDetailRecord.IncrementalEnergyCost;
                pumpTimeDetailRecord.CumulativeEnergyCost = cummulativeEnergyCost;
                apumpRecord.PumpTimeDetailRecords[iTime] = pumpTimeDetailRecord;
                // Ties move the peak to the later step, and NaN power is never the peak.
                if (pumpPower >= maxWirePower)
                {
                    maxWirePower = pumpPower;
                    timeofmaxWirePower = timeInSecs;
                }
                AddCalculatedPumpRecordDataToSystemTimeDetails(apumpRecord.PumpTimeDetailRecords[iTime]);
            }

            //now I can compute averages
            double divisor = OnOffTime == 0 ? 1 : OnOffTime;

            //peak demand calculations
            EnergyCostPeakDemandRecord peakDemandRecord = new EnergyCostPeakDemandRecord(apumpAdapter.Id);
            // The peak is the highest input power seen, in kW; TimeOfPeak is the last step that
            // reached it.
            peakDemandRecord.PeakPower = maxWirePower;
            peakDemandRecord.TimeOfPeak = timeofmaxWirePower;
            // Without both pricing flags the peak is still recorded, but all charges are zero.
            if (apumpAdapter.HasEnergyPricing
                && apumpAdapter.HasPeakDemandPricing)
            {
                peakDemandRecord.DemandCharge = apumpAdapter.PeakDemandCharge;
                peakDemandRecord.DemandChargePeriod = apumpAdapter.BillingPeriod;
                peakDemandCost = maxWirePower * apumpAdapter.PeakDemandCharge;
                peakDemandRecord.PeakPowerCost = peakDemandCost;
                // The peak cost is spread over the billing period to give a daily figure, which is
                // what the system totals add.
                peakDemandRecord.DailyPeakPowerCost = peakDemandCost / apumpAdapter.BillingPeriod;
            }
            else
            {
                peakDemandRecord.DemandCharge = 0.0;
                peakDemandRecord.DemandChargePeriod = 0.0;
                peakDemandRecord.PeakPowerCost = 0.0;
                peakDemandRecord.DailyPeakPowerCost = 0.0;
            }
            m_totalPeakDemandForAllPumps += peakDemandRecord.DailyPeakPowerCost;
            m_PeakDemandRecords[apumpAdapter.Id] = peakDemandRecord;

            EnergyCostPumpUsageRecord pumpUsageRecord = new EnergyCostPumpUsageRecord(apumpAdapter.Id);
            pumpUsageRecord.TimeOfUse = OnOffTime;
            // On-time as a percentage of the last time step.
            pumpUsageRecord.Utilization = OnOffTime / timeInSecs * 100;
            if (cummulativeEnergyCost == 0 || cummulativeVolumeFlowin == 0)
            {
                pumpUsageRecord.CostPerUnitVolume = 0;
            }
            else
            {
                pumpUsageRecord.CostPerUnitVolume = cummulativeEnergyCost / cummulativeVolumeFlowin;
            }
            // Per-day carbon; NaN marks a pump that is left out of the carbon totals.
            if (apumpAdapter.IncludeInCarbonEmissionsCalc)
            {
                if (timeInSecs == 0)
                {
                    pumpUsageRecord.CarbonEmission = 0;
                }
                else
                {
                    pumpUsageRecord.CarbonEmission = cummulativeEnergyUsed *
                                                       apumpAdapter.CarbonEmission *
                                                       (86400 / timeInSecs);
                    // per day;
                }
            }
            else
            {
                pumpUsageRecord.CarbonEmission = double.NaN;
            }
            if (!double.IsNaN(pumpUsageRecord.CarbonEmission))
            {
                m_totalPumpCarbonEmission += pumpUsageRecord.CarbonEmission;
            }
            pumpUsageRecord.TotalVolumePumped = cummulativeVolumeFlowin;
            pumpUsageRecord.TotalEnergyUsed = cummulativeEnergyUsed;
            // Averages over on-time; the divisor is 1 when the pump never ran.
            double averageWaterPower = sumWirePower / divisor;
            pumpUsageRecord.AverageWaterPower = averageWaterPower;
            // Cumulative kWh × 3600 / seconds open gives the average input kW.
            double averagePumpPower = cummulativeEnergyUsed * 3600 / divisor;
            pumpUsageRecord.AverageWirePower = averagePumpPower;
            pumpUsageRecord.AveragePumpEfficiency = sumPumpEfficiency / divisor;
            pumpUsageRecord.AverageWireToWaterEfficiency = sumWaterToWireEfficiency / divisor;
            pumpUsageRecord.TotalEnergyUseCost = cummulativeEnergyCost;
            // Per-day figures scale by 86400 over the last time step.
            pumpUsageRecord.DailyEnergyUsage = cummulativeEnergyUsed * 86400 / timeInSecs;
            pumpUsageRecord.DailyEnergyUseCost = cummulativeEnergyCost * 86400 / timeInSecs;
            pumpUsageRecord.TimeOfUse = pumpUsageRecord.TimeOfUse;
            // Stored by pump Id; a VSPB with the same Id would share this slot.
            m_PumpUsageRecords[apumpAdapter.Id] = pumpUsageRecord;
            // Feeds AverageVolumePrice, the tank calculation and the system record.
            m_costTot += cummulativeEnergyCost;
            m_volTot += cummulativeVolumeFlowin;
            m_timeTot = timeInSecs;
            m_totalEnergyUsedForAllPumps += pumpUsageRecord.TotalEnergyUsed;
        }

        /// <summary>
        /// Computes per-step generation and benefit for one turbine, then its usage summary, and
        /// adds them to the turbine totals. It differs from the pump calculation in four ways:
        /// flows arrive in gallons per minute and are converted to cubic feet per second, output
        /// power is water power times efficiency rather than divided by it, generator efficiency is
        /// fixed at 1, and no peak-demand record is made.
        /// </summary>
        private void CalculateCostForTurbine(IEnergyCostTurbineElementAdapter turbineAdapter, IEnergyCostTurbineRecord turbineRecord)
        {
            double timeInSecs = 0;
            double timeDelta = 0;
            int status = 0;
            double OnOffTime = 0;
            double waterPower = 0;
            double turbinePower = 0;
            double wirePower = 0;
            double turbineEfficiency = 0;
            double sumTurbineEfficiency = 0;
            double sumWirePower = 0;
            double sumWaterToWireEfficiency = 0;
            double incrementalEnergyGenerated = 0;
            double incrementalVolumePassed = 0;
            double timeVolumeFlowin = 0;
            double timeVolumeFlowInGpm = 0;
            double cummulativeEnergyGenerated = 0;
            double cummulativeVolumeFlowin = 0;
            double timelyHead = 0;
            double maxWirePower = 0;
            double timeofmaxWirePower = 0;
            double cummulativeEnergyBenefit = 0;
            double timelyAveragedEnergyPrice = 0, incrementalEnergyBenefit = 0, benefitPerUnitVolume = 0;
            double setting = 0;
            const double generatorEfficiency = 1; //we don't have data in WGS for generator efficiency.

            EnergyCostTurbineTimeDetailRecord turbineTimeDetailRecord;
            for (int iTime = 0; iTime < m_timeStepsInSeconds.Length; iTime++)
            {
                // what is the time separation
                timeDelta = m_timeDeltas[iTime];

                // A missing status array counts as open at every step; here this status also
                // drives the open tests below.
                if (turbineAdapter.StatusForAllTimeSteps == null)
                {// if no status, then the Turbine is open for all time steps as per EPANET/WaterGEMS
                    status = 0;
                }
                else
                {
                    status = turbineAdapter.StatusForAllTimeSteps[iTime];
                }
                turbineTimeDetailRecord = new EnergyCostTurbineTimeDetailRecord();
                turbineTimeDetailRecord.TimeDelta = timeDelta;
                turbineTimeDetailRecord.TimeStepIndex = iTime;
                turbineTimeDetailRecord.TurbineId = turbineAdapter.Id;
                // Uses the previous step's flow, already in cubic feet per second.
                incrementalVolumePassed = timeVolumeFlowin * timeDelta;
                turbineTimeDetailRecord.IncrementalVolumePassed = incrementalVolumePassed;
                cummulativeVolumeFlowin += incrementalVolumePassed;
                turbineTimeDetailRecord.CumulativeVolumePassed = cummulativeVolumeFlowin;
                timeVolumeFlowInGpm = turbineAdapter.FlowsForAllTimeSteps[iTime];
                // Converted so that head times flow uses the same units as the pump calculation.
                timeVolumeFlowin = Unit.CFS.ConvertFrom(timeVolumeFlowInGpm, Unit.GallonsPerMinute);
                turbineTimeDetailRecord.Discharge = Unit.GallonsPerMinute.ConvertFrom(timeVolumeFlowin, Unit.CFS);
                // The previous step's generated kW times seconds over 3600 gives kWh.
                incrementalEnergyGenerated = turbinePower * timeDelta / 3600;
                turbineTimeDetailRecord.IncrementalEnergyGenerated = incrementalEnergyGenerated;
                // NaN generation stays in the record but adds zero to the totals and to the
                // benefit.
                if (double.IsNaN(incrementalEnergyGenerated))
                {
                    incrementalEnergyGenerated = 0;
                }
                cummulativeEnergyGenerated += incrementalEnergyGenerated;
                turbineTimeDetailRecord.CumulativeEnergyGenerated = cummulativeEnergyGenerated;
                timelyHead = turbineAdapter.HeadlossForAllTimeSteps[iTime];
                turbineTimeDetailRecord.Head = timelyHead;
                setting = turbineAdapter.SettingsForAllTimeSteps[iTime];
                turbineTimeDetailRecord.Speed = setting;
                // Floored at zero, so reverse flow or negative head generates nothing.
                waterPower = Math.Max(0.0, timelyHead * timeVolumeFlowin * LIQUID_SPECIFIC_WEIGHT_KILOWATT);

                turbineTimeDetailRecord.WaterPower = waterPower;
                if (status == 0)
                {//open
                    if (turbineAdapter.TurbineEfficiencyForAllTimeSteps != null)
                    {
                        turbineEfficiency = turbineAdapter.TurbineEfficiencyForAllTimeSteps[iTime];
                    }
                    else
                    {
                        turbineEfficiency = 0;
                    }
                }
                else
                {
                    turbineEfficiency = 0;
                }
                // A zero setting means the turbine is shut, so its efficiency is zero.
                if (setting == 0.0)
                {
                    turbineEfficiency = 0.0;
                }
				// Tiny positive efficiencies become NaN with a warning, and the run continues.
				if (turbineEfficiency < 0.01 && turbineEfficiency > 0)
                {
                    turbineEfficiency = double.NaN;
                    AddUserNotification(turbineAdapter.Id, (int)DomainElementType.TurbineElementManager,
                                        "energycosts.turbineefficiencynearzero", NotificationLevel.Warning);
                }
                turbineTimeDetailRecord.TurbineEfficiency = turbineEfficiency;
                turbineTimeDetailRecord.GeneratorEfficiency = generatorEfficiency;
                wirePower = turbineEfficiency * generatorEfficiency;
                turbineTimeDetailRecord.WaterToWireEfficiency = wirePower;
                if (double.IsNaN(wirePower))
                {
                    turbinePower = double.NaN;
                }
                else
                {
                    // Generation is water power times efficiency: 40 kW × 0.85 = 34 kW.
                    turbinePower = waterPower == 0 || wirePower == 0 ? 0 : waterPower * wirePower;
                }
                turbineTimeDetailRecord.WirePower = turbinePower;
                timeInSecs = m_timeStepsInSeconds[iTime];
                turbineTimeDetailRecord.TimeInSeconds = timeInSecs;
                // Open steps add to on-time and to the time-weighted sums; sumWirePower holds
                // water power times seconds.
                if (status == 0)
                {//open
                    OnOffTime += timeDelta;
                    sumWirePower += timeDelta * waterPower;
                    if (!double.IsNaN(turbineEfficiency)) //tturbine efficiency might have exceeded the curve
                    {
                        sumTurbineEfficiency += timeDelta * turbineEfficiency;
                        sumWaterToWireEfficiency += timeDelta * wirePower;
                    }
                }
                //if there is a non-zero Turbine price,
                if (turbineAdapter.HasEnergyPricing)
                {
                    //then cost is the electric power price * power used.
                    double fromdemandtime = (timeInSecs - timeDelta);
                    // Price averaged from the previous stored time to this one, in whole seconds.
                    double todemandtime = (timeInSecs);
                    timelyAveragedEnergyPrice = PatternCalculator.GetAveragePatternMultiplierBetweenTimes(
                    turbineAdapter.EnergyPriceId, (int)fromdemandtime, (int)todemandtime);
                    turbineTimeDetailRecord.EnergyPrice = timelyAveragedEnergyPrice;
                    // Benefit is price times energy generated.
                    incrementalEnergyBenefit = timelyAveragedEnergyPrice * incrementalEnergyGenerated;//Dollars = Dollars/kwh * kwh
                    turbineTimeDetailRecord.IncrementalEnergyBenefit = incrementalEnergyBenefit;
                    benefitPerUnitVolume = incrementalEnergyBenefit / (incrementalVolumePassed == 0 ? 1 : incrementalVolumePassed);
                    turbineTimeDetailRecord.BenefitPerUnitVolume = benefitPerUnitVolume;
                }
                else
                {
                    turbineTimeDetailRecord.EnergyPrice = 0;
                    turbineTimeDetailRecord.IncrementalEnergyBenefit = 0;
                    turbineTimeDetailRecord.BenefitPerUnitVolume = 0;
                }
                cummulativeEnergyBenefit += turbineTimeDetailRecord.IncrementalEnergyBenefit;
                turbineTimeDetailRecord.CumulativeEnergyBenefit = cummulativeEnergyBenefit;
                turbineRecord.TurbineTimeDetailRecords[iTime] = turbineTimeDetailRecord;
                if (turbinePower >= maxWirePower)
                {
                    maxWirePower = turbinePower;
                    timeofmaxWirePower = timeInSecs;
                }

                AddCalculatedTurbineRecordDataToSystemTimeDetails(turbineRecord.TurbineTimeDetailRecords[iTime]);
            }

            //now I can compute averages
            double divisor = OnOffTime == 0 ? 1 : OnOffTime;

            EnergyCostTurbineUsageRecord turbineUsageRecord = new EnergyCostTurbineUsageRecord(turbineAdapter.Id);
            turbineUsageRecord.TimeOfUse = OnOffTime;
            // Percentage of the last time step that the turbine spent open.
            turbineUsageRecord.Utilization = OnOffTime / timeInSecs * 100;
            if (cummulativeEnergyBenefit == 0 || cummulativeVolumeFlowin == 0)
            {
                turbineUsageRecord.BenefitPerUnitVolume = 0;
            }
            else
            {
                turbineUsageRecord.BenefitPerUnitVolume = cummulativeEnergyBenefit / cummulativeVolumeFlowin;
            }
            // The carbon bonus is generated kWh times the emission factor, scaled per day; it is
            // NaN when the turbine is excluded and then kept out of the total.
            if (turbineAdapter.IncludeInCarbonEmissionsCalc)
            {
                if (timeInSecs == 0)
                {
                    turbineUsageRecord.CarbonBonus = 0;
                }
                else
                {
                    turbineUsageRecord.CarbonBonus = cummulativeEnergyGenerated *
                                                       turbineAdapter.CarbonEmission *
                                                       (86400 / timeInSecs);
                    // per day;
                }
            }
            else
            {
                turbineUsageRecord.CarbonBonus = double.NaN;
            }
            if (!double.IsNaN(turbineUsageRecord.CarbonBonus))
            {
                m_totalTurbineCarbonBonus += turbineUsageRecord.CarbonBonus;
            }
            turbineUsageRecord.TotalVolumePassed = cummulativeVolumeFlowin;
            turbineUsageRecord.TotalEnergyGenerated = cummulativeEnergyGenerated;
            // Averages over open time, or over 1 when the turbine never ran.
            double averageWaterPower = sumWirePower / divisor;
            turbineUsageRecord.AverageWaterPower = averageWaterPower;
            // kWh × 3600 / seconds open gives the average generated kW.
            double averageWirePower = cummulativeEnergyGenerated * 3600 / divisor;
            turbineUsageRecord.AverageWirePower = averageWirePower;
            turbineUsageRecord.AverageTurbineEfficiency = sumTurbineEfficiency / divisor;
            turbineUsageRecord.AverageWaterToWireEfficiency = sumWaterToWireEfficiency / divisor;
            turbineUsageRecord.TotalEnergyBenefit = cummulativeEnergyBenefit;
            // Per-day figures scale by 86400 over the last time step.
            turbineUsageRecord.DailyEnergyGenerated = cummulativeEnergyGenerated * 86400 / timeInSecs;
            turbineUsageRecord.DailyEnergyBenefit = cummulativeEnergyBenefit * 86400 / timeInSecs;
            turbineUsageRecord.TimeOfUse = turbineUsageRecord.TimeOfUse;
            m_TurbineUsageRecords[turbineAdapter.Id] = turbineUsageRecord;
            // Running turbine totals read by CalculateSystemCostTotals.
            m_benefitTot += cummulativeEnergyBenefit;
            m_volPassedTot += cummulativeVolumeFlowin;
            m_timeTot = timeInSecs;
            m_totalEnergyGenerated += turbineUsageRecord.TotalEnergyGenerated;
        }

        /// <summary>
        /// Charges or credits a tank for the change in its stored volume at the average cost per
        /// volume of all pumping so far, so it must run after every pump and VSPB. Example: an
        /// average of 0.002 per cubic foot and a gain of 10000 cubic feet give a cost of -20, a
        /// credit for water pumped but not yet used. A tank that drains gets a positive cost.
        /// </summary>
        private void CalculateCostForTank(IEnergyCostTankElementAdapter atankElementAdapter, IEnergyCostStorageRecord astorageRecord)
        {
            astorageRecord.BeginningRENDATIA = atankElementAdapter.BeginningRENDATIA;
            astorageRecord.EndRENDATIA = atankElementAdapter.EndRENDATIA;
            astorageRecord.BeginningVolume = atankElementAdapter.BeginningVolume;
            astorageRecord.EndVolume = atankElementAdapter.EndVolume;
            // Positive when the tank ends fuller than it started.
            double volumeChange = atankElementAdapter.EndVolume - atankElementAdapter.BeginningVolume;
            astorageRecord.VolumeChange = volumeChange;
            m_totalVolumeStoredByAllTanks += astorageRecord.VolumeChange;
            double averageVolumePrice = this.AverageVolumePrice();
            astorageRecord.CostPerUnitVolume = averageVolumePrice;
            double cost = averageVolumePrice * volumeChange * -1.0;
            astorageRecord.Cost = cost;
            m_totalStorageCostForAllTanks += astorageRecord.Cost;
            // DurationConversion scales the run's cost to one day.
            astorageRecord.DailyCost = cost * this.DurationConversion;
            m_totalDailyCostForAllTanks += astorageRecord.DailyCost;
            // Pump kWh per pumped volume, times the volume change, gives the energy held in the
            // tank; with no pumped volume this ratio is NaN or infinite.
            astorageRecord.EnergyStoredPerUnitVolume = TotalEnergyUsedForAllPumps / TotalVolumePumpedByAllPumps;
            astorageRecord.EnergyStored = astorageRecord.EnergyStoredPerUnitVolume * volumeChange;
            astorageRecord.EnergyStoredDaily = astorageRecord.EnergyStored * this.DurationConversion;

            if (atankElementAdapter.IncludeInCarbonEmissionsCalc)
            {
                // Takes the pump carbon share for the stored volume with the opposite sign: pump
                // carbon of 100 over 50000 cubic feet pumped and a 5000 cubic foot gain give -10.
                astorageRecord.CarbonEmission = -m_totalPumpCarbonEmission / TotalVolumePumpedByAllPumps * volumeChange;
            }
            else
            {
                astorageRecord.CarbonEmission = double.NaN;
            }
            if (!double.IsNaN(astorageRecord.CarbonEmission))
            {
                m_totalTankCarbonEmission += astorageRecord.CarbonEmission;
            }
        }

        /// <summary>
        /// Builds the system record from the engine totals. It only reads the running sums, so it
        /// belongs after every element, tanks included; CalculateAllCosts calls it last.
        /// </summary>
        public void CalculateSystemCostTotals()
        {
            m_systemRecord = new EnergyCostSystemRecord();
            m_systemRecord.Duration = m_timeTot;
            m_systemRecord.PumpCost = TotalCostForAllPumps;
            m_systemRecord.PumpEnergyUsed = TotalEnergyUsedForAllPumps;
            m_systemRecord.StorageCost = TotalStorageCostForAllTanks;
            // Average volume price converted from dollars per cubic foot to dollars per million
            // liters.
            m_systemRecord.VolumeUnitPrice = Unit.DollarsPerMillionLiters.ConvertFrom(
                AverageVolumePrice(), Unit.DollarsPerCubicFeet);
            m_systemRecord.VolumePumped = TotalVolumePumpedByAllPumps;
            m_systemRecord.VolumePassed = TotalVolumePassedByAllTurbines;
            m_systemRecord.VolumeStored = TotalVolumeStoredByAllTanks;
            m_systemRecord.PeakDemandDailyCost = TotalPeakDemandForAllPumps;
            // The cubic-foot totals are passed as cubic feet per day, so the MGD results are
            // numerically volumes in million gallons. The unit figures below are per million
            // gallons and come out infinite or NaN when nothing was pumped or passed.
            double totalVolumePumpedInMGD = Unit.MGD.ConvertFrom(TotalVolumePumpedByAllPumps,
                                                                 Unit.CubicFeetPerDay);
            double totalVolumePassedInMGD = Unit.MGD.ConvertFrom(TotalVolumePassedByAllTurbines,
                                                                 Unit.CubicFeetPerDay);
            m_systemRecord.EnergyUse = TotalEnergyUsedForAllPumps/totalVolumePumpedInMGD;
            m_systemRecord.TurbinesEnergyGenerated = TotalEnergyGenerated;
            m_systemRecord.TotalCarbonEmission = m_totalPumpCarbonEmission + m_totalTankCarbonEmission;
            m_systemRecord.TotalTurbinesBenefit = TotalBenefitForAllTurbines;
            // Daily cost is pump and storage cost scaled to one day, plus the peak-demand cost,
            // which is already daily. Example: a pump cost of 120 and a storage cost of -20 over
            // 172800 s give (120 - 20) × 0.5 = 50, and adding a peak share of 33.33 gives 83.33.
            m_systemRecord.DailyCost = TotalCostForAllPumps * DurationConversion + m_systemRecord.StorageCost * DurationConversion + m_systemRecord.PeakDemandDailyCost;
            m_systemRecord.DailyTurbinesBenefit = TotalBenefitForAllTurbines * DurationConversion;
            // Usage cost leaves out peak demand.
            m_systemRecord.UsageCost = m_systemRecord.PumpCost + m_systemRecord.StorageCost;
            m_systemRecord.DailyUsageCost = m_systemRecord.UsageCost * DurationConversion;
            m_systemRecord.UnitCost = m_systemRecord.UsageCost / totalVolumePumpedInMGD;
            m_systemRecord.UnitEnergyGenerated = TotalEnergyGenerated / totalVolumePassedInMGD;
            m_systemRecord.OverallUnitBenefit = TotalBenefitForAllTurbines / totalVolumePassedInMGD;
            // The turbine carbon bonus is kept separate from TotalCarbonEmission.
            m_systemRecord.TotalCarbonBonus = m_totalTurbineCarbonBonus;
        }

        /// <summary>
        /// Average energy cost per cubic foot over all pumps and VSPBs, or 0 when nothing was
        /// pumped: 50 / 25000 gives 0.002.
        /// </summary>
        private double AverageVolumePrice()
        {
            if (m_volTot == 0)
            {
                return 0;
            }
            else
            {
                return m_costTot / m_volTot;
            }                
        }

        /// <summary>
        /// Adds one pump or VSPB step into the system record with the same step index and creates
        /// that record on first use. Every element overwrites the times with the same values. The
        /// flow, volume, power, energy and cost fields are summed, so the cumulative fields are
        /// sums of each element's running totals.
        /// </summary>
        private void AddCalculatedPumpRecordDataToSystemTimeDetails(IEnergyCostPumpTimeDetailRecord apumpTimeDetailRecord)
        {
            IEnergyCostSystemTimeDetailRecord astSystemTimeDetailRecord =
                m_SystemTimeDetailRecords[apumpTimeDetailRecord.TimeStepIndex];

            if (astSystemTimeDetailRecord == null)
            {
                astSystemTimeDetailRecord =
                    new EnergyCostSystemTimeDetailRecord(apumpTimeDetailRecord.TimeStepIndex);
                m_SystemTimeDetailRecords[apumpTimeDetailRecord.TimeStepIndex] =
                    astSystemTimeDetailRecord;
            }

            astSystemTimeDetailRecord.TimeInSeconds = apumpTimeDetailRecord.TimeInSeconds;
            astSystemTimeDetailRecord.TimeDelta = apumpTimeDetailRecord.TimeDelta;
            astSystemTimeDetailRecord.Discharge += apumpTimeDetailRecord.Discharge;
            astSystemTimeDetailRecord.IncrementalVolumePumped +=
                apumpTimeDetailRecord.IncrementalVolumePumped;
            astSystemTimeDetailRecord.CumulativeVolumePumped +=
                apumpTimeDetailRecord.CumulativeVolumePumped;
            astSystemTimeDetailRecord.WirePower += apumpTimeDetailRecord.WirePower;
            astSystemTimeDetailRecord.IncrementalEnergyUsed +=
                apumpTimeDetailRecord.IncrementalEnergyUsed;
            astSystemTimeDetailRecord.CumulativeEnergyUsed +=
                apumpTimeDetailRecord.CumulativeEnergyUsed;
            astSystemTimeDetailRecord.IncrementalEnergyCost +=
                apumpTimeDetailRecord.IncrementalEnergyCost;
            astSystemTimeDetailRecord.CumulativeEnergyCost +=
                apumpTimeDetailRecord.CumulativeEnergyCost;
        }

        /// <summary>
        /// Turbine counterpart of the pump aggregation; it fills the turbine fields of the same
        /// per-step system records.
        /// </summary>
        private void AddCalculatedTurbineRecordDataToSystemTimeDetails(IEnergyCostTurbineTimeDetailRecord turbineTimeDetailRecord)
        {
            IEnergyCostSystemTimeDetailRecord timeDetailRecord =
                m_SystemTimeDetailRecords[turbineTimeDetailRecord.TimeStepIndex];

            if (timeDetailRecord == null)
            {
                timeDetailRecord =
                    new EnergyCostSystemTimeDetailRecord(turbineTimeDetailRecord.TimeStepIndex);
                m_SystemTimeDetailRecords[turbineTimeDetailRecord.TimeStepIndex] =
                    timeDetailRecord;
            }

            timeDetailRecord.TimeInSeconds = turbineTimeDetailRecord.TimeInSeconds;
            timeDetailRecord.TurbinesFlow += turbineTimeDetailRecord.Discharge;
            timeDetailRecord.IncrementalVolumePassed +=
                turbineTimeDetailRecord.IncrementalVolumePassed;
            timeDetailRecord.CumulativeVolumePassed +=
                turbineTimeDetailRecord.CumulativeVolumePassed;
            timeDetailRecord.TurbineWirePower += turbineTimeDetailRecord.WirePower;
            timeDetailRecord.IncrementalEnergyGenerated +=
                turbineTimeDetailRecord.IncrementalEnergyGenerated;
            timeDetailRecord.CumulativeEnergyGenerated +=
                turbineTimeDetailRecord.CumulativeEnergyGenerated;
            timeDetailRecord.IncrementalEnergyBenefit +=
                turbineTimeDetailRecord.IncrementalEnergyBenefit;
            timeDetailRecord.CumulativeEnergyBenefit +=
                turbineTimeDetailRecord.CumulativeEnergyBenefit;
        }

        /// <summary>
        /// Registers one writer per peak-demand record, keyed by pump Id, in hashtable order.
        /// </summary>
        private void InitializePeakDemandRecords()
        {
            foreach (DictionaryEntry de in m_PeakDemandRecords)
            {
                IEnergyCostPeakDemandRecord record = (IEnergyCostPeakDemandRecord)de.Value;
                EnergyCostPeakDemandRecordReaderWriter readerWriter =
                    new EnergyCostPeakDemandRecordReaderWriter(record.PumpId, record);
                storageManager.Register(readerWriter);
            }
        }

        /// <summary>
        /// Same for pump and VSPB usage records.
        /// </summary>
        private void InitializePumpUsageRecords()
        {
            foreach (DictionaryEntry de in m_PumpUsageRecords)
            {
                IEnergyCostPumpUsageRecord pumpUsageRecord = (IEnergyCostPumpUsageRecord)de.Value;
                EnergyCostPumpUsageRecordReaderWriter readerWriter =
                    new EnergyCostPumpUsageRecordReaderWriter(pumpUsageRecord.PumpId, pumpUsageRecord);
                storageManager.Register(readerWriter);
            }
        }

        /// <summary>
        /// Same for station usage records, keyed by station Id.
        /// </summary>
        private void InitializePumpStationUsageRecords()
        {
            foreach (DictionaryEntry de in m_PumpStationUsageRecords)
            {
                IEnergyCostPumpStationUsageRecord record = (IEnergyCostPumpStationUsageRecord)de.Value;
                EnergyCostPumpStationUsageRecordReaderWriter readerWriter =
                    new EnergyCostPumpStationUsageRecordReaderWriter(record.PumpStationId, record);
                storageManager.Register(readerWriter);
            }
        }

        /// <summary>
        /// Same for turbine usage records.
        /// </summary>
        private void InitializeTurbineUsageRecords()
        {
            foreach (DictionaryEntry de in m_TurbineUsageRecords)
            {
                IEnergyCostTurbineUsageRecord turbineUsageRecord = (IEnergyCostTurbineUsageRecord)de.Value;
                EnergyCostTurbineUsageRecordReaderWriter readerWriter =
                    new EnergyCostTurbineUsageRecordReaderWriter(turbineUsageRecord.TurbineId, turbineUsageRecord);
                storageManager.Register(readerWriter);
            }
        }

        /// <summary>
        /// Every time step needs a system record. They all exist once at least one pump, VSPB or
        /// turbine has been calculated.
        /// </summary>
        private void InitializeSystemTimeDetailRecords()
        {
            foreach (IEnergyCostSystemTimeDetailRecord systimeDetailRecord in m_SystemTimeDetailRecords)
            {
                EnergyCostSystemTimeDetailRecordReaderWriter readerWriter =
                    new EnergyCostSystemTimeDetailRecordReaderWriter(systimeDetailRecord.TimeStepIndex,
                                                                     systimeDetailRecord);
                storageManager.Register(readerWriter);
            }
        }

        /// <summary>
        /// m_systemRecord comes from CalculateSystemCostTotals, so this call must follow it.
        /// </summary>
        private void InitializeSystemRecord()
        {
            EnergyCostSystemRecordReaderWriter readerWriter =
                new EnergyCostSystemRecordReaderWriter(m_systemRecord);
            storageManager.Register(readerWriter);
        }

        /// <summary>
        /// The time steps are written so that step indices can be mapped back to seconds.
        /// </summary>
        private void InitializeTimestepsRecord()
        {
            EnergyCostTimestepsReaderWriter readerWriter =
                new EnergyCostTimestepsReaderWriter(m_timeStepsInSeconds);
            storageManager.Register(readerWriter);
        }

        private void InitializeResultFile()
        {
            string filename = GetOutputFilename();
            InitializeStorage(filename);
        }

        private string GetOutputFilename()
        {
            return m_outputFileName;
        }

        /// <summary>
        /// Closes any file and manager left from an earlier LoadEngine before replacing them, so
        /// each load writes to a new storage set.
        /// </summary>
        private void InitializeStorage(string filename)
        {
            if (binaryStorageFile != null)
                binaryStorageFile.Close();

            if (storageManager != null)
                storageManager.Close();

            binaryStorageFile = new EnergyCostBinaryStorageResultFile(filename);
            storageManager = new StorageManagerBase(binaryStorageFile);
            storageWriteContext = new StorageWriteContext(0, new Version(1, 0, 0, 0), string.Empty);
        }

        /// <summary>
        /// The deltas are derived from the time steps, so this order is required.
        /// </summary>
        private void LoadTimes()
        {
            LoadAvailableTimeSteps();
            LoadTimeDeltas();
        }

        private void LoadAvailableTimeSteps()
        {
            m_timeStepsInSeconds = _EPSNumericalEngineAdapter.TimeStepsInSeconds;
        }

        /// <summary>
        /// Each delta is the gap to the previous time, with 0 as the time before the first step:
        /// times 0, 3600 and 10800 give deltas 0, 3600 and 7200, so uneven steps are handled.
        /// </summary>
        private void LoadTimeDeltas()
        {
            m_timeDeltas = new double[m_timeStepsInSeconds.Length];
            double previousTimeStep = 0;
            for (int iTime = 0; iTime < m_timeStepsInSeconds.Length; iTime++)
            {
                m_timeDeltas[iTime] = m_timeStepsInSeconds[iTime] - previousTimeStep;
                previousTimeStep = m_timeStepsInSeconds[iTime];
            }
        }

        /// <summary>
        /// Builds one station's time details by summing its pumps' detail records step by step,
        /// then stores the station's usage summary by station Id. Pumps without a record are
        /// skipped. Volumes are converted from cubic feet to gallons, and cost per volume is
        /// converted to dollars per million gallons.
        /// </summary>
        private void CalculateCostForPumpStation(IList<int> pumpIds, int index)
        {
            int iTime = 0;
            double discharge = 0;
            double totalVolume = 0;
            double row = 0;
            double costPerUnitVolume = 0;


            m_PumpStationRecords[index].PumpStationTimeDetailRecords =
                new IEnergyCostPumpStationTimeDetailRecord[m_timeStepsInSeconds.Length];
            for (; iTime < m_timeStepsInSeconds.Length; iTime++)
            {
                totalVolume = 0;
                discharge = 0;
                row = 0;
                EnergyCostPumpStationTimeDetailRecord pumpStationTimeDetailRecord =
                    new EnergyCostPumpStationTimeDetailRecord();
                for (int j = 0; j < pumpIds.Count; j++)
                {
                    // Searches m_PumpRecords from the start and reads each entry, so every pump
                    // record must already exist.
                    IEnergyCostPumpRecord pumpRecord = GetPumpEnergyCostRecord(pumpIds[j]);
                    if (pumpRecord != null)
                    {
                        IEnergyCostPumpTimeDetailRecord tdr = pumpRecord.PumpTimeDetailRecords[iTime];
                        pumpStationTimeDetailRecord.CumulativeEnergyCost +=
                            tdr.CumulativeEnergyCost;
                        pumpStationTimeDetailRecord.CumulativeEnergyUsed +=
                            tdr.CumulativeEnergyUsed;
                        discharge += tdr.Discharge;
                        row += tdr.CumulativeVolumePumped;
                        // Not summed: each pump overwrites it, so the last pump found sets the
                        // price.
                        pumpStationTimeDetailRecord.EnergyPrice = tdr.EnergyPrice;
                        pumpStationTimeDetailRecord.IncrementalEnergyCost +=
                            tdr.IncrementalEnergyCost;
                        pumpStationTimeDetailRecord.IncrementalEnergyUsed +=
                            tdr.IncrementalEnergyUsed;
                        totalVolume += tdr.IncrementalVolumePumped;
                        pumpStationTimeDetailRecord.WaterPower += tdr.WaterPower;
                        pumpStationTimeDetailRecord.WirePower += tdr.WirePower;
                        // Sums each pump's water power divided by its efficiency, which is its
                        // input power, so dividing total water power by this sum later gives the
                        // station efficiency. Example: 36 kW at 0.72 and 20 kW at 0.8 sum to 50 +
                        // 25 = 75 kW.
                        if (pumpStationTimeDetailRecord.WaterPower != 0 &&
                            tdr.WireToWaterEfficiency != 0)
                        {
                            pumpStationTimeDetailRecord.WireToWaterEfficiency
                                += tdr.WaterPower / tdr.WireToWaterEfficiency;
                        }
                        // The same sum using pump efficiency alone, which gives the power at the
                        // pump shafts.
                        if (tdr.WaterPower != 0 &&
                            tdr.PumpEfficiency != 0)
                        {
                            pumpStationTimeDetailRecord.PumpEfficiency
                                += tdr.WaterPower / tdr.PumpEfficiency;
                        }
                        tdr.TimeStepIndex = iTime;
                    }
                }
                discharge = Unit.GPM.ConvertFrom(discharge, Unit.GallonsPerMinute);
                pumpStationTimeDetailRecord.Discharge = discharge;
                
                // Pump volumes are in cubic feet.
                totalVolume = Unit.Gallons.ConvertFrom(totalVolume, Unit.CubicFeet);
                pumpStationTimeDetailRecord.IncrementalVolumePumped = totalVolume;

                row = Unit.Gallons.ConvertFrom(row, Unit.CubicFeet);
                pumpStationTimeDetailRecord.CumulativeVolumePumped = row;

                // Turns the sum into an efficiency: total water power over total shaft power.
                if (pumpStationTimeDetailRecord.WaterPower != 0 &&
                    pumpStationTimeDetailRecord.PumpEfficiency != 0)
                {
                    pumpStationTimeDetailRecord.PumpEfficiency
                        = pumpStationTimeDetailRecord.WaterPower /
                          pumpStationTimeDetailRecord.PumpEfficiency;
                }
                // Station wire-to-water efficiency: 56 kW / 75 kW = 0.747 in the example above.
                if (pumpStationTimeDetailRecord.WaterPower != 0 &&
                  pumpStationTimeDetailRecord.WireToWaterEfficiency != 0)
                {
                    pumpStationTimeDetailRecord.WireToWaterEfficiency
                        = pumpStationTimeDetailRecord.WaterPower /
                          pumpStationTimeDetailRecord.WireToWaterEfficiency;
                }

                // Double.Equals treats NaN as equal to NaN, so this catches a NaN cost. A zero
                // volume leaves CostPerUnitVolume unset.
                if (!pumpStationTimeDetailRecord.IncrementalEnergyCost.Equals(double.NaN))
                {
                    if (!pumpStationTimeDetailRecord.IncrementalVolumePumped.Equals(0))
                    {
                        costPerUnitVolume = pumpStationTimeDetailRecord.IncrementalEnergyCost /
                                            (pumpStationTimeDetailRecord.IncrementalVolumePumped);
                        pumpStationTimeDetailRecord.CostPerUnitVolume =
                            Unit.DollarsPerMillionGallons.ConvertFrom(costPerUnitVolume,
                                                                      Unit.DollarsPerGallons);
                    }
                }
                else
                {
                    pumpStationTimeDetailRecord.CostPerUnitVolume = double.NaN;
                }
                pumpStationTimeDetailRecord.TimeInSeconds = TimeStepsInSeconds[iTime];
                pumpStationTimeDetailRecord.TimeDelta = m_timeDeltas[iTime];

                m_PumpStationRecords[index].PumpStationTimeDetailRecords[iTime] =
                    new EnergyCostPumpStationTimeDetailRecord();
                m_PumpStationRecords[index].PumpStationTimeDetailRecords[iTime] =
                    pumpStationTimeDetailRecord;
            }
            // The usage summary reads this station's finished time details, so it runs after the
            // loop.
            m_PumpStationUsageRecords[m_PumpStationRecords[index].PumpStationId] =
                GetEnergyCostPumpStationUsageRecord(pumpIds, m_PumpStationRecords[index].PumpStationId);
        }
        /// <summary>
        /// Linear search by pump Id; returns the first match or null.
        /// </summary>
        private IEnergyCostPumpRecord GetPumpEnergyCostRecord(int pumpId)
        {
            for (int i = 0; i < m_PumpRecords.Length; i++)
            {
                if (m_PumpRecords[i].PumpId == pumpId)
                {
                    return m_PumpRecords[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Sums the member pumps' usage records into one station summary. Time of use and energies
        /// add across pumps, and total wire and water power are each pump's sum of per-step powers
        /// times its time of use. Efficiencies come from the station's time details, and cost per
        /// unit volume is per million gallons, or 0 when cost or volume is zero.
        /// </summary>
        private IEnergyCostPumpStationUsageRecord GetEnergyCostPumpStationUsageRecord(IList<int> pumpIds, int pumpStationId)
        {
            EnergyCostPumpStationUsageRecord pumpStationUsageRecord = new EnergyCostPumpStationUsageRecord(pumpStationId);
            // GetPumpStationRecord scans from index 0 and reads each entry, so stations at lower
            // indices must be calculated before this one.
            IEnergyCostPumpStationRecord tempPumpStationRecord = GetPumpStationRecord(pumpStationId);
            double TimeOfUse = 0;
            double totalTimeOfUse = 0;
            double totalVolume = 0;
            double wirePower = 0;
            double waterPower = 0;
            double totalVolumeInMillionGallons = 0;
            for (int i = 0; i < pumpIds.Count; i++)
            {
                IEnergyCostPumpUsageRecord tempPumpUsageRecord = GetPumpEnergyCostUsageRecord(pumpIds[i]);
                if (tempPumpUsageRecord != null)
                {
                    TimeOfUse = tempPumpUsageRecord.TimeOfUse;
                    totalTimeOfUse += TimeOfUse;
                    pumpStationUsageRecord.AveragePumpStationEfficiency
                        += tempPumpUsageRecord.AveragePumpEfficiency;
                    totalVolume += tempPumpUsageRecord.TotalVolumePumped;
                    wirePower += GetPumpsTotalWirePower(pumpIds[i]) * TimeOfUse;
                    waterPower += GetPumpsTotalWaterPower(pumpIds[i]) * TimeOfUse;
                    pumpStationUsageRecord.DailyEnergyUsage
                        += tempPumpUsageRecord.DailyEnergyUsage;
                    pumpStationUsageRecord.DailyEnergyUseCost
                        += tempPumpUsageRecord.DailyEnergyUseCost;
                    pumpStationUsageRecord.TotalEnergyUseCost
                        += tempPumpUsageRecord.TotalEnergyUseCost;
                    pumpStationUsageRecord.TotalEnergyUsed
                        += tempPumpUsageRecord.TotalEnergyUsed;
                }
            }
            pumpStationUsageRecord.TimeOfUse = totalTimeOfUse;

            // Replaces the sum of pump averages built up in the loop.
            pumpStationUsageRecord.AveragePumpStationEfficiency
                = GetAveragePumpStationEfficiency(tempPumpStationRecord);
            // Pump volumes are in cubic feet and are reported in gallons.
            totalVolume = Unit.Gallons.ConvertFrom(totalVolume, Unit.CubicFeet);
            pumpStationUsageRecord.TotalVolumePumped = totalVolume;
            pumpStationUsageRecord.TotalWaterPower = waterPower;
            pumpStationUsageRecord.TotalWirePower = wirePower;
            pumpStationUsageRecord.AverageWireToWaterEfficiency
                = GetPumpStationAverageWaterToWireEfficiency(tempPumpStationRecord);

            totalVolumeInMillionGallons = Unit.MillionGallons.ConvertFrom(
                pumpStationUsageRecord.TotalVolumePumped, Unit.Gallons);
            if (pumpStationUsageRecord.TotalEnergyUseCost == 0 ||
                totalVolumeInMillionGallons == 0)
            {
                pumpStationUsageRecord.CostPerUnitVolume = 0;
            }
            else
            {
                pumpStationUsageRecord.CostPerUnitVolume
                    = pumpStationUsageRecord.TotalEnergyUseCost / totalVolumeInMillionGallons;
            }

            return pumpStationUsageRecord;

        }
        private IEnergyCostPumpStationRecord GetPumpStationRecord(int pumpStationID)
        {
            for (int i = 0; i < m_PumpStationRecords.Length; i++)
            {
                if (m_PumpStationRecords[i].PumpStationId == pumpStationID)
                {
                    return m_PumpStationRecords[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Looks the pump Id up in the usage table; returns null when the Id is missing or the
        /// table is empty.
        /// </summary>
        private IEnergyCostPumpUsageRecord GetPumpEnergyCostUsageRecord(int pumpId)
        {
            for (int i = 0; i < m_PumpUsageRecords.Count; i++)
            {
                if (m_PumpUsageRecords[pumpId] != null)
                {
                    return m_PumpUsageRecords[pumpId] as IEnergyCostPumpUsageRecord;
                }
            }
            return null;
        }
        /// <summary>
        /// Sum of per-step input kW, not weighted by time delta; the pump record must exist.
        /// </summary>
        private double GetPumpsTotalWirePower(int pumpId)
        {
            double totalWirePower = 0;
            IEnergyCostPumpRecord pumpRecord = GetPumpRecord(pumpId);
            for (int i = 0; i < pumpRecord.PumpTimeDetailRecords.Length; i++)
            {
                totalWirePower += pumpRecord.PumpTimeDetailRecords[i].WirePower;
            }
            return totalWirePower;
        }
        /// <summary>
        /// Same sum for water power.
        /// </summary>
        private double GetPumpsTotalWaterPower(int pumpId)
        {
            double totalWaterPower = 0;
            IEnergyCostPumpRecord pumpRecord = GetPumpRecord(pumpId);
            for (int i = 0; i < pumpRecord.PumpTimeDetailRecords.Length; i++)
            {
                totalWaterPower += pumpRecord.PumpTimeDetailRecords[i].WaterPower;
            }
            return totalWaterPower;
        }
        /// <summary>
        /// Same linear search as GetPumpEnergyCostRecord.
        /// </summary>
        private IEnergyCostPumpRecord GetPumpRecord(int pumpId)
        {
            for (int i = 0; i < m_PumpRecords.Length; i++)
            {
                if (m_PumpRecords[i].PumpId == pumpId)
                {
                    return m_PumpRecords[i];
                }
            }
            return null;
        }
        private double GetTurbinesTotalWirePower(int turbineId)
        {
            double totalWirePower = 0;
            IEnergyCostTurbineRecord turbineRecord = GetTurbineRecord(turbineId);
            for (int i = 0; i < turbineRecord.TurbineTimeDetailRecords.Length; i++)
            {
                totalWirePower += turbineRecord.TurbineTimeDetailRecords[i].WirePower;
            }
            return totalWirePower;
        }
        private double GetTurbinesTotalWaterPower(int turbineId)
        {
            double totalWaterPower = 0;
            IEnergyCostTurbineRecord turbineRecord = GetTurbineRecord(turbineId);
            for (int i = 0; i < turbineRecord.TurbineTimeDetailRecords.Length; i++)
            {
                totalWaterPower += turbineRecord.TurbineTimeDetailRecords[i].WaterPower;
            }
            return totalWaterPower;
        }
        private IEnergyCostTurbineRecord GetTurbineRecord(int turbineId)
        {
            for (int i = 0; i < m_TurbineRecords.Length; i++)
            {
                if (m_TurbineRecords[i].TurbineId == turbineId)
                {
                    return m_TurbineRecords[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the Ids of active standard pumps whose station field equals pumpStationId; pumps
        /// with no station are skipped. The active field is cast to bool, so it must hold a value
        /// for every pump.
        /// </summary>
        private List<int> GetPumpStationPumpIds(IDomainDataSet domainDataSet, int pumpStationId)
        {
            List<int> pumpStationPumpIds = new List<int>();
            IDomainElementManager pumpManager = domainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
            HmIDCollection pumpIds = pumpManager.ElementIDs();
            IField pumpStationIDField = pumpManager.DomainElementField("Physical_PumpStation", "Physical");
            IField pumpActiveField = pumpManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            foreach (int id in pumpIds)
            {
                object objPumpStationId = pumpStationIDField.GetValue(id);
                bool bPumpActive = (bool)pumpActiveField.GetValue(id);
                if (bPumpActive && objPumpStationId != null &&
                    (int)objPumpStationId == pumpStationId)
                {
                    pumpStationPumpIds.Add(id);
                }
            }
            return pumpStationPumpIds;
        }

        /// <summary>
        /// Plain mean over all time steps, off steps included; returns 0 when every step is 0.
        /// </summary>
        private double GetPumpStationAverageWaterToWireEfficiency(IEnergyCostPumpStationRecord pumpStationRecord)
        {
            double sumWireToWaterEff = 0;
            for (int iTime = 0; iTime < pumpStationRecord.PumpStationTimeDetailRecords.Length; iTime++)
            {
                sumWireToWaterEff += pumpStationRecord.PumpStationTimeDetailRecords[iTime].WireToWaterEfficiency;
            }
            if (sumWireToWaterEff != 0)
            {
                sumWireToWaterEff = sumWireToWaterEff / pumpStationRecord.PumpStationTimeDetailRecords.Length;
            }
            return sumWireToWaterEff;            
        }

        /// <summary>
        /// Same plain mean for the station efficiency field.
        /// </summary>
        private double GetAveragePumpStationEfficiency(IEnergyCostPumpStationRecord pumpStationRecord)
        {
            double sumEff = 0;
            for (int iTime = 0; iTime < pumpStationRecord.PumpStationTimeDetailRecords.Length; iTime++)
            {
                sumEff += pumpStationRecord.PumpStationTimeDetailRecords[iTime].PumpStationEfficiency;
            }
            if (sumEff != 0)
            {
                sumEff = sumEff / pumpStationRecord.PumpStationTimeDetailRecords.Length;
            }
            return sumEff;
        }

        /// <summary>
        /// Counts the station elements; returns 0 when the manager gives no collection.
        /// </summary>
        private int GetTotalPumpStations()
        {
            ModelingElementCollection pumpStations = IdahoPumpStationElementManager.Elements();
            if (pumpStations == null)
                return 0;
            return pumpStations.Count;
        }

        /// <summary>
        /// Checks a pump's tariff data. criticalError is true when the data is usable; any failed
        /// check sets it false, which raises an Error notification, and that throws, so the method
        /// only ever returns true. Computed or energy-only tariffs add an Information notice.
        /// </summary>
        bool ValidatePumpForDataErrors(IEnergyCostPumpElementAdapter pumpElementAdapter)
        {
            string validationString = string.Empty;
            bool criticalError = true;

            switch (pumpElementAdapter.TariffType)
            {
                // Time-of-day tariffs go through the rules in ValidateTimeOfDayTariff.
                case TariffType.UseTimeOfDayCurve:
                    validationString = ValidateTimeOfDayTariff(
                        pumpElementAdapter.EnergyPricePatternCurvePrices,
                        pumpElementAdapter.EnergyPricePatternCurveTimes);
                    if (!string.IsNullOrEmpty(validationString)) criticalError = false;
                    break;
                case TariffType.UseConstantMoneyCost:
                    // A constant cost needs a first price above zero, and the price array must
                    // hold at least one value.
                    if (pumpElementAdapter.EnergyPricePatternCurvePrices[0] <= 0)
                    {
                        validationString =
                            "energyStartPriceMustBeGreaterThanZero"; //"Energy start price must be greater than 0";
                        criticalError = false;
                    }
                    break;
                case TariffType.UseConstantElectricityCost:
                    //Do nothing, because it is price = 1 per kw-hr.
                    break;
                case TariffType.UseComputedElectricityCost:
                case TariffType.ComputeEnergyUseOnly:
                    validationString = "energycosts.promptcomputeenergyuseonly";
                    break;
            }
            if (!string.IsNullOrEmpty(validationString))
            {
                AddUserNotification(pumpElementAdapter.Id, 61, 
                                    validationString, 
                                    criticalError ? NotificationLevel.Information : NotificationLevel.Error);
            }

            return criticalError;
        }
        /// <summary>
        /// Applies the pump check's rules to a turbine's tariff.
        /// </summary>
        bool ValidateTurbineForDataErrors(IEnergyCostTurbineElementAdapter turbineElementAdapter)
        {
            string validationString = string.Empty;
            bool criticalError = true;

            switch (turbineElementAdapter.TariffType)
            {
                case TariffType.UseTimeOfDayCurve:
                    validationString = ValidateTimeOfDayTariff(
                        turbineElementAdapter.EnergyPricePatternCurvePrices,
                        turbineElementAdapter.EnergyPricePatternCurveTimes);
                    if (!string.IsNullOrEmpty(validationString)) criticalError = false;
                    break;
                case TariffType.UseConstantMoneyCost:
                    if (turbineElementAdapter.EnergyPricePatternCurvePrices[0] <= 0)
                    {
                        validationString =
                            "energyStartPriceMustBeGreaterThanZero";
                        criticalError = false;
                    }
                    break;
                case TariffType.UseConstantElectricityCost:
                    //Do nothing, because it is price = 1 per kw-hr.
                    break;
                case TariffType.UseComputedElectricityCost:
                case TariffType.ComputeEnergyUseOnly:
                    validationString = "energycosts.promptcomputeenergyuseonly";
                    break;
            }
            if (!string.IsNullOrEmpty(validationString))
            {
                AddUserNotification(turbineElementAdapter.Id, 61,
                                    validationString,
                                    criticalError ? NotificationLevel.Information : NotificationLevel.Error);
            }

            return criticalError;
        }

        /// <summary>
        /// Returns the message key of the first broken rule, or empty when the curve is valid. The
        /// rules are: at least two prices, a nonzero second time, times that never decrease (equal
        /// times pass), a last price equal to the first, and no negative price. Example: times 0,
        /// 6, 24 with prices 0.1, 0.2, 0.1 pass.
        /// </summary>
        string ValidateTimeOfDayTariff(double[] prices, double[] timesFromStart)
        {
            if (prices.Length <= 1)
                return "EnergyPricingPatternMustHaveOnePoint"; // "Energy pricing pattern should have atleast two points (start price and end price)";
            double startPrice = prices[0];
            // Reads times index 1, so the times array must hold at least two entries.
            if (timesFromStart[1] == 0)
                return "EnergyPricingFirstTimeFromStartShouldBeNonZero";
            for (int i = 0; i < timesFromStart.Length - 1; i++)
            {
                if (timesFromStart[i + 1] < timesFromStart[i])
                    return "EnergyPricingTimesFromStartMustBeIncreasing"; // "Times from start must be increasing in the time of day energy price function";
            }
            if (prices[prices.Length - 1] != startPrice)
                return "EnergyPricingStartPriceMustEqualLastPrice"; //"Start price must equal end price in the time of day energy price function";
            for (int i = 0; i < prices.Length; i++)
            {
                if (prices[i] < 0)
                    return "EnergyPricesCannotBeNegative";
            }
            return string.Empty;
        }

        /// <summary>
        /// Records the notification with the engine as its source. An Error also throws
        /// EngineFatalErrorException carrying every notification so far, which ends the current
        /// calculation.
        /// </summary>
        void AddUserNotification(int aintElementId, int aintElementType, string astrMessageKey,
                                     Syrofen.Support.User.NotificationLevel notificationLevel)
        {
                UserNotifications.Add(new StandardUserNotification(aintElementType, notificationLevel, 
                    astrMessageKey, "H.C.EnergyCost.EnergyCostEngine", aintElementId));

                if (notificationLevel == NotificationLevel.Error)
                    throw new EngineFatalErrorException(UserNotifications.ToArray());
        }

        /// <summary>
        /// Factor that scales whole-run figures to one day: a 172800 s run gives 0.5. m_timeTot
        /// stays 0 until a pump, VSPB or turbine is calculated.
        /// </summary>
        private double DurationConversion
        {
            get
            {
                return 86400 / m_timeTot;
            }
        }

        private double TotalCostForAllPumps
        {
            get
            {
                return m_costTot;
            }
        }

        private double TotalDailyCostForAllTanks
        {
            get
            {
                return m_totalDailyCostForAllTanks;
            }
        }

        private double TotalStorageCostForAllTanks
        {
            get
            {
                return m_totalStorageCostForAllTanks;
            }
        }

        private double TotalPeakDemandForAllPumps
        {
            get
            {
                return m_totalPeakDemandForAllPumps;
            }
        }

        private double TotalEnergyUsedForAllPumps
        {
            get
            {
                return m_totalEnergyUsedForAllPumps;
            }
        }

        private double TotalVolumePumpedByAllPumps
        {
            get
            {
                return m_volTot;
            }
        }

        private double TotalVolumeStoredByAllTanks
        {
            get
            {
                return m_totalVolumeStoredByAllTanks;
            }
        }

        private double TotalEnergyGenerated
        {
            get
            {
                return m_totalEnergyGenerated;
            }
        }

        private double TotalBenefitForAllTurbines
        {
            get
            {
                return m_benefitTot;
            }
        }

        private double TotalVolumePassedByAllTurbines
        {
            get
            {
                return m_volPassedTot;
            }
        }



        /// <summary>
        /// Water-power factor scaled by the liquid's specific gravity from LoadEngine; a gravity of
        /// 1.2 raises every computed water power by 20 percent.
        /// </summary>
        double LIQUID_SPECIFIC_WEIGHT_KILOWATT { get { return 0.08462721849277086 * m_LiquidSpecificGravity; } }

        private IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }

        /// <summary>
        /// Looked up from the domain data on every access.
        /// </summary>
        private IModelingElementManager IdahoPumpStationElementManager
        {
            get
            {
                return DomainDataSet.DomainElementManager((int)DomainElementType.IdahoPumpStation);
            }
        }

        /// <summary>
        /// Created on first use from the adapter factory, so LoadEngine must have run.
        /// </summary>
        private EnergyPricePatternCalculator PatternCalculator
        {
            get
            {
                if (m_pricePatternCalculator == null)
                {
                    m_pricePatternCalculator = _AdapterFactory.GetEnergyPricePatternCalculator();
                }
                return m_pricePatternCalculator;
            }
        }
        #endregion
    }
}
