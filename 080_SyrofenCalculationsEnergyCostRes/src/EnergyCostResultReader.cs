/*
 * Reads a binary energy cost result file and answers per-element and system-wide queries from it,
 * either as single doubles or as per-timestep DoubleCollection series. Open creates the result
 * file, opens it for reading, wraps it in a StorageManagerBase and registers one reader-writer per
 * record kind with that manager. Every public getter then goes through a private lookup, which
 * asks the matching reader-writer for a record by element id, by timestep index, or for the single
 * system record. Each lookup holds only the last record it fetched and reuses it while the
 * requested key still matches, so repeated queries on one element are served from memory. Open
 * must run before any getter, and Close hands shutdown to the storage manager.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    /// <summary>
    /// Read-side facade over one energy cost result file, holding the storage objects created by
    /// Open plus one cached record per record kind. Pump, variable-speed (Vspb), pump station and
    /// turbine time-detail getters return NaN when the element has no record. Peak demand, pump
    /// usage, turbine usage, system time detail and system getters read their record directly,
    /// without that guard.
    /// </summary>
    public class EnergyCostResultReader
    {
        /// <summary>
        /// Path of the result file; set by the filename constructor and overwritten by every Open
        /// call, which always opens the path it is given.
        /// </summary>
        private string m_filename;
        /// <summary>
        /// Storage manager built in Open around the opened result file; every reader-writer is
        /// constructed with it and registered on it, and Close goes through it.
        /// </summary>
        private IStorageManager m_storageManager;
        /// <summary>
        /// Binary result file opened for reading in Open; after construction it is reached only
        /// through the storage manager.
        /// </summary>
        private IStorageFile m_energyCostResultFile;
        /// <summary>
        /// Supplies the timestep array; the system ForAllTimesteps getters use its length as their
        /// loop count.
        /// </summary>
        private EnergyCostTimestepsReaderWriter m_timestepsReaderWriter;
        /// <summary>
        /// Record reader-writers, one per record kind, each built with the shared storage manager
        /// in Open and registered on it; the private lookups below call their ById methods to load
        /// records.
        /// </summary>
        private EnergyCostPumpRecordReaderWriter m_pumpRecordReaderWriter;
        private EnergyCostVspbRecordReaderWriter m_vspbRecordReaderWriter;
        private EnergyCostPeakDemandRecordReaderWriter m_peakDemandRecordReaderWriter;
        private EnergyCostPumpUsageRecordReaderWriter m_pumpUsageRecordReaderWriter;
        private EnergyCostSystemTimeDetailRecordReaderWriter m_systemTimeDetailRecordReaderWriter;
        private EnergyCostPumpStationUsageRecordReaderWriter m_pumpStationUsageRecordReaderWriter;
        private EnergyCostStorageRecordReaderWriter m_storageRecordReaderWriter;
        private EnergyCostSystemRecordReaderWriter m_systemRecordReaderWriter;
        private EnergyCostPumpStationRecordReaderWriter m_pumpStationRecordReaderWriter;

        // turbines
        private EnergyCostTurbineRecordReaderWriter m_turbineRecordReaderWriter;
        /// <summary>
        /// Reader-writer for turbine usage summary records, read by GetTurbineUsageRecord and keyed
        /// on TurbineId.
        /// </summary>
        private EnergyCostTurbineUsageRecordReaderWriter m_turbineUsageRecordReaderWriter;

        //format based on id, not index for energy cost
        private IEnergyCostPumpRecord m_energyCostPumpRecord;
        /// <summary>
        /// Last Vspb record loaded by GetVspbRecord, kept with VspbId set to the id that was asked
        /// for, so later calls for that id skip the reader-writer.
        /// </summary>
        private IEnergyCostVspbRecord m_energyCostVspbRecord;
        /// <summary>
        /// Last turbine record loaded by GetTurbineRecord; holds the whole TurbineTimeDetailRecords
        /// array that both the per-timestep and the all-timestep turbine getters index into.
        /// </summary>
        private IEnergyCostTurbineRecord m_energyCostTurbineRecord;
        /// <summary>
        /// Last peak demand record; matched against the requested id through its PumpId, and
        /// GetPeakDemandRecord does not set that field itself.
        /// </summary>
        private IEnergyCostPeakDemandRecord m_energyCostPeakDemandRecord;
        /// <summary>
        /// Last pump usage record; the cache check compares PumpId as the record came from the
        /// reader-writer.
        /// </summary>
        private IEnergyCostPumpUsageRecord m_energyCostPumpUsageRecord;
        /// <summary>
        /// Last pump station usage record, matched on PumpStationId; stays null after a lookup that
        /// found nothing, so the next call reads again.
        /// </summary>
        private IEnergyCostPumpStationUsageRecord m_energyCostPumpStationUsageRecord;
        /// <summary>
        /// Last turbine usage record, matched on TurbineId.
        /// </summary>
        private IEnergyCostTurbineUsageRecord m_energyCostTurbineUsageRecord;
        /// <summary>
        /// Last system time detail record, keyed by timestep index rather than element id; a loop
        /// over several indices replaces it on each step.
        /// </summary>
        private IEnergyCostSystemTimeDetailRecord m_energyCostSystemTimeDetailRecord;
        /// <summary>
        /// Last storage record, matched on TankId.
        /// </summary>
        private IEnergyCostStorageRecord m_energyCostStorageRecord;
        /// <summary>
        /// The system record has no key: once loaded it is returned for every later system query.
        /// </summary>
        private IEnergyCostSystemRecord m_energyCostSystemRecord;
        /// <summary>
        /// Last pump station record; its PumpStationTimeDetailRecords array backs every pump
        /// station time-detail getter.
        /// </summary>
        private IEnergyCostPumpStationRecord m_energyCostPumpStationRecord;


        /// <summary>
        /// Leaves every field null; Open must run before any getter, since all lookups go through
        /// reader-writers that only Open creates.
        /// </summary>
        public EnergyCostResultReader()
        {
        }

        /// <summary>
        /// Only records the path; no file is opened here, so Open is still required, and Open
        /// replaces this value with its own argument.
        /// </summary>
        public EnergyCostResultReader(string filename)
        {
            // Kept for reference only; Open takes its own filename argument.
            m_filename = filename;
        }

        /// <summary>
        /// Builds the whole read pipeline for one file: result file, storage manager,
        /// reader-writers, then registration. Each call creates fresh objects and replaces the
        /// references held by the fields.
        /// </summary>
        public void Open(string filename)
        {
            // Stored before use so the file object below is created from the path given to this
            // call.
            m_filename = filename;

            // The concrete result file type fixes the binary format; the manager below only sees
            // it through IStorageFile.
            m_energyCostResultFile = new EnergyCostBinaryStorageResultFile(m_filename);
            // The file is opened for reading before the storage manager is created around it, so
            // the manager starts with an already opened file.
            m_energyCostResultFile.OpenRead();
            // The manager is created before any reader-writer, because each reader-writer
            // constructor takes it as an argument.
            m_storageManager = new StorageManagerBase(m_energyCostResultFile);

            // Each reader-writer gets the same manager instance, so all record kinds are read from
            // the single file opened above.
            m_timestepsReaderWriter = new EnergyCostTimestepsReaderWriter(m_storageManager);
            m_pumpRecordReaderWriter = new EnergyCostPumpRecordReaderWriter(m_storageManager);
            m_vspbRecordReaderWriter = new EnergyCostVspbRecordReaderWriter(m_storageManager);
            m_peakDemandRecordReaderWriter = new EnergyCostPeakDemandRecordReaderWriter(m_storageManager);
            m_pumpUsageRecordReaderWriter = new EnergyCostPumpUsageRecordReaderWriter(m_storageManager);
            m_systemTimeDetailRecordReaderWriter = new EnergyCostSystemTimeDetailRecordReaderWriter(m_storageManager);
            m_storageRecordReaderWriter = new EnergyCostStorageRecordReaderWriter(m_storageManager);
            m_systemRecordReaderWriter = new EnergyCostSystemRecordReaderWriter(m_storageManager);
            m_pumpStationRecordReaderWriter = new EnergyCostPumpStationRecordReaderWriter(m_storageManager);
            // Pump station usage records back the NaN-guarded pump station usage getters.
            m_pumpStationUsageRecordReaderWriter = new EnergyCostPumpStationUsageRecordReaderWriter(m_storageManager);

            // turbines
            m_turbineRecordReaderWriter = new EnergyCostTurbineRecordReaderWriter(m_storageManager);
            // Turbine reader-writers are built like the pump ones and are registered at the end of
            // the list below.
            m_turbineUsageRecordReaderWriter = new EnergyCostTurbineUsageRecordReaderWriter(m_storageManager);

            // Registration comes after all twelve reader-writers are constructed; the register
            // calls below cover the same twelve objects that were constructed above.
            m_storageManager.Register(m_timestepsReaderWriter);
            m_storageManager.Register(m_pumpRecordReaderWriter);
            m_storageManager.Register(m_vspbRecordReaderWriter);
            m_storageManager.Register(m_peakDemandRecordReaderWriter);
            m_storageManager.Register(m_pumpUsageRecordReaderWriter);
            m_storageManager.Register(m_systemTimeDetailRecordReaderWriter);
            m_storageManager.Register(m_storageRecordReaderWriter);
            m_storageManager.Register(m_systemRecordReaderWriter);
            m_storageManager.Register(m_pumpStationRecordReaderWriter);
            m_storageManager.Register(m_pumpStationUsageRecordReaderWriter);
            // The two turbine reader-writers are registered last, after the pump station usage
            // one.
            m_storageManager.Register(m_turbineRecordReaderWriter);
            m_storageManager.Register(m_turbineUsageRecordReaderWriter);
        }

        /// <summary>
        /// Closes through the storage manager only; the cached record fields keep their objects,
        /// and a new Open is needed before further reads from the file.
        /// </summary>
        public void Close()
        {
            // Throws NullReferenceException if Open was never called, since the manager is only
            // assigned there.
            m_storageManager.Close();
        }

        #region Timestep methods

        /// <summary>
        /// Returns the timestep values from the timesteps reader-writer; the system ForAllTimesteps
        /// getters use only the length of this array.
        /// </summary>
        public double[] GetTimesteps()
        {
            // Each call goes to the reader-writer; the array is not cached in this class.
            return m_timestepsReaderWriter.GetTimesteps();
        }

        #endregion

        #region Energy Cost/Time Detail Pump Element Methods

        /// <summary>
        /// Every single-value time-detail getter follows this shape: resolve the element record
        /// through the id cache, pick the entry at timeStepIndex, return NaN if the element id has
        /// no record, otherwise read one property.
        /// </summary>
        public double GetPumpTimeDetailIncrementalVolumePumped(int elementId, int timeStepIndex)
        {
            // The record is looked up twice, once for the null test and once for the value; the
            // second lookup hits the id cache, because the first one left that element's record in
            // the cached field.
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                // NaN marks an element id that has no record in the file; an index past the end of
                // the detail array does not land here, it yields a freshly constructed detail
                // record instead.
                return double.NaN;
            }
            // Example: pump 12 with 24 detail entries and timeStepIndex 5 returns entry 5's
            // IncrementalVolumePumped; timeStepIndex 24 returns the value from a new
            // EnergyCostPumpTimeDetailRecord instead.
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).IncrementalVolumePumped;
        }

        /// <summary>
        /// Same pattern for variable-speed elements, resolved through GetVspbRecord and its
        /// VspbId-keyed cache.
        /// </summary>
        public double GetVspbTimeDetailIncrementalVolumePumped(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            // Reads from the entry at timeStepIndex in VspbTimeDetailRecords, or from a new
            // EnergyCostVspbTimeDetailRecord when the index is past the end.
            return GetVspbTimeDetailRecord(elementId, timeStepIndex).IncrementalVolumePumped;
        }

        /// <summary>
        /// Pump station variant; the lookup goes through the PumpStationId-keyed cache and indexes
        /// PumpStationTimeDetailRecords.
        /// </summary>
        public double GetPumpStationTimeDetailIncrementalVolumePumped(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).IncrementalVolumePumped;
        }

        /// <summary>
        /// Energy used during the single timestep; the cumulative counterpart further down reads
        /// CumulativeEnergyUsed from the same record.
        /// </summary>
        public double GetPumpTimeDetailIncrementalEnergyUsed(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).IncrementalEnergyUsed;
        }

        /// <summary>
        /// Same lookup path as the Vspb volume getter; only the property read differs.
        /// </summary>
        public double GetVspbTimeDetailIncrementalEnergyUsed(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).IncrementalEnergyUsed;
        }

        /// <summary>
        /// Pump station energy use per timestep, NaN for an unknown station id.
        /// </summary>
        public double GetPumpStationTimeDetailIncrementalEnergyUsed(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).IncrementalEnergyUsed;
        }

        /// <summary>
        /// Returns the TimeInSeconds stored on the pump detail record; it is read from the pump
        /// record, not from the timesteps array.
        /// </summary>
        public double GetPumpTimeDetailTimeInSeconds(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).TimeInSeconds;
        }

        /// <summary>
        /// Vspb counterpart of the pump time getter; alternating calls between two Vspb ids reload
        /// the record from the reader-writer on every switch, because only one record is cached.
        /// </summary>
        public double GetVspbTimeDetailTimeInSeconds(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).TimeInSeconds;
        }

        /// <summary>
        /// Pump station counterpart; NaN when the station id is unknown.
        /// </summary>
        public double GetPumpStationTimeDetailTimeInSeconds(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).TimeInSeconds;
        }

        /// <summary>
        /// TimeDelta is read as stored on the detail record; nothing here computes it from
        /// neighbouring timesteps.
        /// </summary>
        public double GetPumpTimeDetailTimeDelta(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).TimeDelta;
        }

        /// <summary>
        /// Vspb time delta through the same guarded lookup.
        /// </summary>
        public double GetVspbTimeDetailTimeDelta(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).TimeDelta;
        }

        /// <summary>
        /// Pump station time delta through the same guarded lookup.
        /// </summary>
        public double GetPumpStationTimeDetailTimeDelta(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).TimeDelta;
        }

        /// <summary>
        /// Discharge for one pump at one timestep; NaN only when the pump id has no record.
        /// </summary>
        public double GetPumpTimeDetailDischarge(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).Discharge;
        }

        /// <summary>
        /// Vspb discharge through the same guarded lookup.
        /// </summary>
        public double GetVspbTimeDetailDischarge(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).Discharge;
        }

        /// <summary>
        /// Pump station discharge through the same guarded lookup.
        /// </summary>
        public double GetPumpStationTimeDetailDischarge(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).Discharge;
        }

        /// <summary>
        /// Head exists only for pumps and Vspb elements; there is no pump station head getter in
        /// this class.
        /// </summary>
        public double GetPumpTimeDetailHead(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).Head;
        }

        /// <summary>
        /// Vspb head; same NaN and past-the-end behaviour as the pump getter.
        /// </summary>
        public double GetVspbTimeDetailHead(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).Head;
        }

        /// <summary>
        /// Status is returned as a double like every other field, and NaN here means an unknown
        /// pump id, not a particular status value.
        /// </summary>
        public double GetPumpTimeDetailStatus(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).Status;
        }

        /// <summary>
        /// Vspb status through the same guarded lookup.
        /// </summary>
        public double GetVspbTimeDetailStatus(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).Status;
        }

        /// <summary>
        /// Pump station status through the same guarded lookup.
        /// </summary>
        public double GetPumpStationTimeDetailStatus(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).Status;
        }

        /// <summary>
        /// Speed is offered for pumps and Vspb elements only.
        /// </summary>
        public double GetPumpTimeDetailSpeed(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).Speed;
        }

        /// <summary>
        /// Vspb speed through the same guarded lookup.
        /// </summary>
        public double GetVspbTimeDetailSpeed(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).Speed;
        }

        /// <summary>
        /// Running total as stored on the record at that index; it is not summed here from the
        /// incremental values.
        /// </summary>
        public double GetPumpTimeDetailCumulativeEnergyUsed(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).CumulativeEnergyUsed;
        }

        /// <summary>
        /// Vspb cumulative energy, read directly from the record at the index.
        /// </summary>
        public double GetVspbTimeDetailCumulativeEnergyUsed(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).CumulativeEnergyUsed;
        }

        /// <summary>
        /// Pump station cumulative energy, read directly from the record at the index.
        /// </summary>
        public double GetPumpStationTimeDetailCumulativeEnergyUsed(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).CumulativeEnergyUsed;
        }

        /// <summary>
        /// Cumulative volume as stored; example: asking for timestep 0 and then timestep 3 of the
        /// same pump returns two stored values and loads the pump record once.
        /// </summary>
        public double GetPumpTimeDetailCumulativeVolumePumped(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).CumulativeVolumePumped;
        }

        /// <summary>
        /// Vspb cumulative volume through the same guarded lookup.
        /// </summary>
        public double GetVspbTimeDetailCumulativeVolumePumped(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).CumulativeVolumePumped;
        }

        /// <summary>
        /// Pump station cumulative volume through the same guarded lookup.
        /// </summary>
        public double GetPumpStationTimeDetailCumulativeVolumePumped(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).CumulativeVolumePumped;
        }

        /// <summary>
        /// Water power for one pump and timestep, read as stored.
        /// </summary>
        public double GetPumpTimeDetailWaterPower(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).WaterPower;
        }

        /// <summary>
        /// Vspb water power through the same guarded lookup.
        /// </summary>
        public double GetVspbTimeDetailWaterPower(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).WaterPower;
        }

        /// <summary>
        /// Pump station water power through the same guarded lookup.
        /// </summary>
        public double GetPumpStationTimeDetailWaterPower(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).WaterPower;
        }

        /// <summary>
        /// Pump efficiency for one pump and timestep, read as stored.
        /// </summary>
        public double GetPumpTimeDetailPumpEfficiency(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).PumpEfficiency;
        }

        /// <summary>
        /// Vspb pump efficiency through the same guarded lookup.
        /// </summary>
        public double GetVspbTimeDetailPumpEfficiency(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).PumpEfficiency;
        }

        /// <summary>
        /// Although named like the pump getters, this one returns the station-level efficiency
        /// field.
        /// </summary>
        public double GetPumpStationTimeDetailPumpEfficiency(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            // Pump station records expose PumpStationEfficiency rather than PumpEfficiency, so
            // that property is read here.
            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).PumpStationEfficiency;
        }

        /// <summary>
        /// Wire-to-water efficiency as stored on the pump detail record.
        /// </summary>
        public double GetPumpTimeDetailWireToWaterEfficiency(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).WireToWaterEfficiency;
        }

        /// <summary>
        /// Vspb wire-to-water efficiency through the same guarded lookup.
        /// </summary>
        public double GetVspbTimeDetailWireToWaterEfficiency(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).WireToWaterEfficiency;
        }

        /// <summary>
        /// Pump station wire-to-water efficiency through the same guarded lookup.
        /// </summary>
        public double GetPumpStationTimeDetailWireToWaterEfficiency(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).WireToWaterEfficiency;
        }

        /// <summary>
        /// Wire power for one pump and timestep.
        /// </summary>
        public double GetPumpTimeDetailWirePower(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).WirePower;
        }

        /// <summary>
        /// Vspb wire power through the same guarded lookup.
        /// </summary>
        public double GetVspbTimeDetailWirePower(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).WirePower;
        }

        /// <summary>
        /// Pump station wire power through the same guarded lookup.
        /// </summary>
        public double GetPumpStationTimeDetailWirePower(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).WirePower;
        }

        /// <summary>
        /// Energy price stored on the pump detail record for that timestep.
        /// </summary>
        public double GetPumpTimeDetailEnergyPrice(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).EnergyPrice;
        }

        /// <summary>
        /// Vspb energy price through the same guarded lookup.
        /// </summary>
        public double GetVspbTimeDetailEnergyPrice(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).EnergyPrice;
        }

        /// <summary>
        /// Pump station energy price through the same guarded lookup.
        /// </summary>
        public double GetPumpStationTimeDetailEnergyPrice(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).EnergyPrice;
        }

        /// <summary>
        /// Cost for the single timestep; CumulativeEnergyCost below holds the running value.
        /// </summary>
        public double GetPumpTimeDetailIncrementalEnergyCost(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).IncrementalEnergyCost;
        }

        /// <summary>
        /// Vspb incremental cost through the same guarded lookup.
        /// </summary>
        public double GetVspbTimeDetailIncrementalEnergyCost(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).IncrementalEnergyCost;
        }

        /// <summary>
        /// Pump station incremental cost through the same guarded lookup.
        /// </summary>
        public double GetPumpStationTimeDetailIncrementalEnergyCost(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).IncrementalEnergyCost;
        }

        /// <summary>
        /// Cumulative cost as stored at the given index.
        /// </summary>
        public double GetPumpTimeDetailCumulativeEnergyCost(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).CumulativeEnergyCost;
        }

        /// <summary>
        /// Vspb cumulative cost through the same guarded lookup.
        /// </summary>
        public double GetVspbTimeDetailCumulativeEnergyCost(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).CumulativeEnergyCost;
        }

        /// <summary>
        /// Pump station cumulative cost through the same guarded lookup.
        /// </summary>
        public double GetPumpStationTimeDetailCumulativeEnergyCost(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).CumulativeEnergyCost;
        }

        /// <summary>
        /// Cost per unit volume at one timestep; the usage-level GetCostPerUnitVolume reads a
        /// different record kind.
        /// </summary>
        public double GetPumpTimeDetailCostPerUnitVolume(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).CostPerUnitVolume;
        }

        /// <summary>
        /// Vspb cost per unit volume through the same guarded lookup.
        /// </summary>
        public double GetVspbTimeDetailCostPerUnitVolume(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).CostPerUnitVolume;
        }

        /// <summary>
        /// Pump station cost per unit volume through the same guarded lookup.
        /// </summary>
        public double GetPumpStationTimeDetailCostPerUnitVolume(int elementId, int timeStepIndex)
        {
            if (GetPumpStationTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetPumpStationTimeDetailRecord(elementId, timeStepIndex).CostPerUnitVolume;
        }

        /// <summary>
        /// Motor efficiency is offered for pumps and Vspb elements only, not for pump stations.
        /// </summary>
        public double GetPumpTimeDetailMotorEfficiency(int elementId, int timeStepIndex)
        {
            if (GetPumpTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetPumpTimeDetailRecord(elementId, timeStepIndex).MotorEfficiency;
        }

        /// <summary>
        /// Vspb motor efficiency; last of the single-timestep pump-side getters.
        /// </summary>
        public double GetVspbTimeDetailMotorEfficiency(int elementId, int timeStepIndex)
        {
            if (GetVspbTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }

            return GetVspbTimeDetailRecord(elementId, timeStepIndex).MotorEfficiency;
        }

        /// <summary>
        /// Every ForAllTimesteps element getter follows this shape: fetch the element's whole
        /// detail array and copy one property from each entry, in array order, into a new
        /// collection.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailIncrementalVolumePumpedForAllTimesteps(int elementId)
        {
            // Null means the pump id has no record; the array itself is the one held by the cached
            // pump record.
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            // Default result, so an unknown id yields an empty collection rather than null or NaN.
            DoubleCollection values = new DoubleCollection();

            // Only a present record replaces the empty default; an empty array gives an empty
            // collection as well.
            if (energyCostPumpTimeDetailRecords != null)
            {
                // A new collection is created with the record count before the values are added.
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                // The loop runs over the element's own detail array, so the series length follows
                // the stored record count, not the length of GetTimesteps. Example: 3 entries give
                // values for indices 0, 1 and 2.
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    // Values go in array order, so position i of the result matches timeStepIndex
                    // i of the single-value getter.
                    values.Add(energyCostPumpTimeDetailRecords[i].IncrementalVolumePumped);
                }
            }
            // Returns the empty default or the filled collection, never null.
            return values;
        }

        /// <summary>
        /// Vspb series; an unknown id gives an empty collection.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailIncrementalVolumePumpedForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].IncrementalVolumePumped);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station series built from PumpStationTimeDetailRecords with the same
        /// empty-on-missing rule.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailIncrementalVolumePumpedForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].IncrementalVolumePumped);
                }
            }
            return values;
        }

        /// <summary>
        /// Per-timestep energy use for every entry of the pump's detail array.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailIncrementalEnergyUsedForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].IncrementalEnergyUsed);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb per-timestep energy use with the same empty-on-missing rule.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailIncrementalEnergyUsedForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].IncrementalEnergyUsed);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station per-timestep energy use.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailIncrementalEnergyUsedForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].IncrementalEnergyUsed);
                }
            }
            return values;

        }

        /// <summary>
        /// Series of stored TimeInSeconds values; suitable as the x-axis for the other pump series
        /// of the same id, since both walk the same array.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailTimeInSecondsForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].TimeInSeconds);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb time series with the same empty-on-missing rule.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailTimeInSecondsForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].TimeInSeconds);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station time series with the same empty-on-missing rule.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailTimeInSecondsForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].TimeInSeconds);
                }
            }
            return values;
        }

        /// <summary>
        /// TimeDelta per entry, copied as stored.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailTimeDeltaForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].TimeDelta);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb time delta series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailTimeDeltaForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].TimeDelta);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station time delta series.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailTimeDeltaForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].TimeDelta);
                }
            }
            return values;
        }

        /// <summary>
        /// Discharge for every entry of the pump's detail array.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailDischargeForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].Discharge);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb discharge series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailDischargeForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].Discharge);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station discharge series.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailDischargeForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].Discharge);
                }
            }
            return values;
        }

        /// <summary>
        /// Head series exists for pumps and Vspb elements only, matching the single-value getters.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailHeadForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].Head);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb head series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailHeadForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].Head);
                }
            }
            return values;
        }

        /// <summary>
        /// Status values copied as doubles in array order.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailStatusForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].Status);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb status series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailStatusForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].Status);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station status series.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailStatusForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].Status);
                }
            }
            return values;
        }

        /// <summary>
        /// Speed series, pumps and Vspb elements only.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailSpeedForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].Speed);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb speed series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailSpeedForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].Speed);
                }
            }
            return values;
        }

        /// <summary>
        /// Cumulative energy as stored per entry; no summing happens here.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailCumulativeEnergyUsedForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].CumulativeEnergyUsed);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb cumulative energy series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailCumulativeEnergyUsedForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].CumulativeEnergyUsed);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station cumulative energy series.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailCumulativeEnergyUsedForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].CumulativeEnergyUsed);
                }
            }
            return values;
        }

        /// <summary>
        /// Cumulative volume as stored per entry.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailCumulativeVolumePumpedForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].CumulativeVolumePumped);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb cumulative volume series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailCumulativeVolumePumpedForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].CumulativeVolumePumped);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station cumulative volume series.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailCumulativeVolumePumpedForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].CumulativeVolumePumped);
                }
            }
            return values;
        }

        /// <summary>
        /// Water power per entry of the pump's detail array.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailWaterPowerForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].WaterPower);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb water power series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailWaterPowerForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].WaterPower);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station water power series.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailWaterPowerForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].WaterPower);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump efficiency per entry.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailPumpEfficiencyForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].PumpEfficiency);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb pump efficiency series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailPumpEfficiencyForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].PumpEfficiency);
                }
            }
            return values;
        }

        /// <summary>
        /// Station-level efficiency series; like the single-value getter it reads
        /// PumpStationEfficiency.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailPumpEfficiencyForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    // PumpStationEfficiency is the property on station detail records that this
                    // getter copies.
                    values.Add(energyCostPumpStationTimeDetailRecords[i].PumpStationEfficiency);
                }
            }
            return values;
        }

        /// <summary>
        /// Wire-to-water efficiency per entry.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailWireToWaterEfficiencyForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].WireToWaterEfficiency);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb wire-to-water efficiency series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailWireToWaterEfficiencyForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].WireToWaterEfficiency);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station wire-to-water efficiency series.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailWireToWaterEfficiencyForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].WireToWaterEfficiency);
                }
            }
            return values;
        }

        /// <summary>
        /// Wire power per entry.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailWirePowerForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].WirePower);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb wire power series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailWirePowerForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].WirePower);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station wire power series.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailWirePowerForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].WirePower);
                }
            }
            return values;
        }

        /// <summary>
        /// Energy price per entry as stored on each detail record.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailEnergyPriceForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].EnergyPrice);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb energy price series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailEnergyPriceForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].EnergyPrice);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station energy price series.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailEnergyPriceForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].EnergyPrice);
                }
            }
            return values;
        }

        /// <summary>
        /// Incremental cost per entry.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailIncrementalEnergyCostForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].IncrementalEnergyCost);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb incremental cost series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailIncrementalEnergyCostForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].IncrementalEnergyCost);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station incremental cost series.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailIncrementalEnergyCostForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].IncrementalEnergyCost);
                }
            }
            return values;

        }

        /// <summary>
        /// Cumulative cost per entry as stored.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailCumulativeEnergyCostForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].CumulativeEnergyCost);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb cumulative cost series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailCumulativeEnergyCostForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].CumulativeEnergyCost);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station cumulative cost series.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailCumulativeEnergyCostForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].CumulativeEnergyCost);
                }
            }
            return values;
        }

        /// <summary>
        /// Cost per unit volume per entry.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailCostPerUnitVolumeForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].CostPerUnitVolume);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb cost per unit volume series.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailCostPerUnitVolumeForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].CostPerUnitVolume);
                }
            }
            return values;
        }

        /// <summary>
        /// Pump station cost per unit volume series.
        /// </summary>
        public DoubleCollection GetPumpStationTimeDetailCostPerUnitVolumeForAllTimesteps(int elementId)
        {
            IEnergyCostPumpStationTimeDetailRecord[] energyCostPumpStationTimeDetailRecords = GetPumpStationTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpStationTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpStationTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpStationTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpStationTimeDetailRecords[i].CostPerUnitVolume);
                }
            }
            return values;
        }

        /// <summary>
        /// Motor efficiency series, pumps and Vspb elements only.
        /// </summary>
        public DoubleCollection GetPumpTimeDetailMotorEfficiencyForAllTimesteps(int elementId)
        {
            IEnergyCostPumpTimeDetailRecord[] energyCostPumpTimeDetailRecords = GetPumpTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostPumpTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostPumpTimeDetailRecords.Length);
                for (int i = 0; i < energyCostPumpTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostPumpTimeDetailRecords[i].MotorEfficiency);
                }
            }
            return values;
        }

        /// <summary>
        /// Vspb motor efficiency series; last of the pump-side series getters.
        /// </summary>
        public DoubleCollection GetVspbTimeDetailMotorEfficiencyForAllTimesteps(int elementId)
        {
            IEnergyCostVspbTimeDetailRecord[] energyCostVspbTimeDetailRecords = GetVspbTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostVspbTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostVspbTimeDetailRecords.Length);
                for (int i = 0; i < energyCostVspbTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostVspbTimeDetailRecords[i].MotorEfficiency);
                }
            }
            return values;
        }

        #endregion

        #region Energy Cost/Time Detail Turbine Element Methods

        /// <summary>
        /// Turbine time-detail getters mirror the pump ones: the TurbineId-keyed cache supplies the
        /// record, NaN marks an unknown turbine id, and an index past the end yields a new
        /// EnergyCostTurbineTimeDetailRecord.
        /// </summary>
        public double GetTurbineTimeDetailIncrementalVolumePassed(int elementId, int timeStepIndex)
        {
            // As with pumps, the second lookup below is served from the turbine cache filled by
            // this one.
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            // Turbine records use volume passed and energy generated where pump records use volume
            // pumped and energy used.
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).IncrementalVolumePassed;
        }

        /// <summary>
        /// Energy generated during the single timestep.
        /// </summary>
        public double GetTurbineTimeDetailIncrementalEnergyGenerated(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).IncrementalEnergyGenerated;
        }

        /// <summary>
        /// Stored TimeInSeconds of the turbine detail entry.
        /// </summary>
        public double GetTurbineTimeDetailTimeInSeconds(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).TimeInSeconds;
        }

        /// <summary>
        /// Stored TimeDelta of the turbine detail entry.
        /// </summary>
        public double GetTurbineTimeDetailTimeDelta(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).TimeDelta;
        }

        /// <summary>
        /// Turbine discharge at one timestep.
        /// </summary>
        public double GetTurbineTimeDetailDischarge(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).Discharge;
        }


        /// <summary>
        /// Turbine head at one timestep.
        /// </summary>
        public double GetTurbineTimeDetailHead(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).Head;
        }

        /// <summary>
        /// Turbine status returned as a double; NaN only for an unknown turbine id.
        /// </summary>
        public double GetTurbineTimeDetailStatus(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).Status;
        }

        /// <summary>
        /// Turbine speed at one timestep.
        /// </summary>
        public double GetTurbineTimeDetailSpeed(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).Speed;
        }

        /// <summary>
        /// Running energy generated as stored on the entry.
        /// </summary>
        public double GetTurbineTimeDetailCumulativeEnergyGenerated(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).CumulativeEnergyGenerated;
        }

        /// <summary>
        /// Running volume passed as stored on the entry.
        /// </summary>
        public double GetTurbineTimeDetailCumulativeVolumePassed(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).CumulativeVolumePassed;
        }

        /// <summary>
        /// Turbine water power at one timestep.
        /// </summary>
        public double GetTurbineTimeDetailWaterPower(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).WaterPower;
        }

        /// <summary>
        /// Turbine efficiency, the turbine counterpart of pump efficiency.
        /// </summary>
        public double GetTurbineTimeDetailTurbineEfficiency(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).TurbineEfficiency;
        }

        /// <summary>
        /// Water-to-wire efficiency; turbine records name it the opposite way round from the pump
        /// wire-to-water field.
        /// </summary>
        public double GetTurbineTimeDetailWaterToWireEfficiency(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).WaterToWireEfficiency;
        }

        /// <summary>
        /// Turbine wire power at one timestep.
        /// </summary>
        public double GetTurbineTimeDetailWirePower(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).WirePower;
        }

        /// <summary>
        /// Energy price stored on the turbine detail entry.
        /// </summary>
        public double GetTurbineTimeDetailEnergyPrice(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).EnergyPrice;
        }

        /// <summary>
        /// Turbine records carry a benefit where pump records carry a cost.
        /// </summary>
        public double GetTurbineTimeDetailIncrementalEnergyBenefit(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).IncrementalEnergyBenefit;
        }

        /// <summary>
        /// Running benefit as stored on the entry.
        /// </summary>
        public double GetTurbineTimeDetailCumulativeEnergyBenefit(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).CumulativeEnergyBenefit;
        }

        /// <summary>
        /// Benefit per unit volume at one timestep.
        /// </summary>
        public double GetTurbineTimeDetailBenefitPerUnitVolume(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).BenefitPerUnitVolume;
        }

        /// <summary>
        /// Generator efficiency, the turbine counterpart of pump motor efficiency.
        /// </summary>
        public double GetTurbineTimeDetailGeneratorEfficiency(int elementId, int timeStepIndex)
        {
            if (GetTurbineTimeDetailRecord(elementId, timeStepIndex) == null)
            {
                return double.NaN;
            }
            return GetTurbineTimeDetailRecord(elementId, timeStepIndex).GeneratorEfficiency;
        }

        /// <summary>
        /// Turbine series follow the pump series shape: empty collection for an unknown turbine id,
        /// otherwise one value per entry of TurbineTimeDetailRecords in array order.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailIncrementalVolumePassedForAllTimesteps(int elementId)
        {
            // Null here means GetTurbineRecord found no turbine with this id.
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            // Replaces the empty default only when the turbine exists.
            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].IncrementalVolumePassed);
                }
            }
            return values;
        }

        /// <summary>
        /// Energy generated per entry.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailIncrementalEnergyGeneratedForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].IncrementalEnergyGenerated);
                }
            }
            return values;
        }

        /// <summary>
        /// Stored time per entry, aligned index by index with the other turbine series for the same
        /// id.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailTimeInSecondsForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].TimeInSeconds);
                }
            }
            return values;
        }

        /// <summary>
        /// Time delta per entry.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailTimeDeltaForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].TimeDelta);
                }
            }
            return values;
        }

        /// <summary>
        /// Discharge per entry.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailDischargeForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].Discharge);
                }
            }
            return values;
        }

        /// <summary>
        /// Head per entry.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailHeadForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].Head);
                }
            }
            return values;
        }

        /// <summary>
        /// Status per entry, as doubles.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailStatusForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].Status);
                }
            }
            return values;
        }

        /// <summary>
        /// Speed per entry.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailSpeedForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].Speed);
                }
            }
            return values;
        }

        /// <summary>
        /// Cumulative energy generated per entry, copied as stored.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailCumulativeEnergyGeneratedForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].CumulativeEnergyGenerated);
                }
            }
            return values;
        }

        /// <summary>
        /// Cumulative volume passed per entry, copied as stored.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailCumulativeVolumePassedForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].CumulativeVolumePassed);
                }
            }
            return values;
        }

        /// <summary>
        /// Water power per entry.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailWaterPowerForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].WaterPower);
                }
            }
            return values;
        }

        /// <summary>
        /// Turbine efficiency per entry.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailTurbineEfficiencyForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].TurbineEfficiency);
                }
            }
            return values;
        }

        /// <summary>
        /// Water-to-wire efficiency per entry.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailWaterToWireEfficiencyForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].WaterToWireEfficiency);
                }
            }
            return values;
        }

        /// <summary>
        /// Wire power per entry.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailWirePowerForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].WirePower);
                }
            }
            return values;
        }

        /// <summary>
        /// Energy price per entry.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailEnergyPriceForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].EnergyPrice);
                }
            }
            return values;
        }

        /// <summary>
        /// Incremental benefit per entry.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailIncrementalEnergyBenefitForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].IncrementalEnergyBenefit);
                }
            }
            return values;
        }

        /// <summary>
        /// Cumulative benefit per entry.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailCumulativeEnergyBenefitForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].CumulativeEnergyBenefit);
                }
            }
            return values;
        }

        /// <summary>
        /// Benefit per unit volume per entry.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailBenefitPerUnitVolumeForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].BenefitPerUnitVolume);
                }
            }
            return values;
        }

        /// <summary>
        /// Generator efficiency per entry; last of the turbine series getters.
        /// </summary>
        public DoubleCollection GetTurbineTimeDetailGeneratorEfficiencyForAllTimesteps(int elementId)
        {
            IEnergyCostTurbineTimeDetailRecord[] energyCostTurbineTimeDetailRecords = GetTurbineTimeDetailRecords(elementId);

            DoubleCollection values = new DoubleCollection();

            if (energyCostTurbineTimeDetailRecords != null)
            {
                values = new DoubleCollection(energyCostTurbineTimeDetailRecords.Length);
                for (int i = 0; i < energyCostTurbineTimeDetailRecords.Length; i++)
                {
                    values.Add(energyCostTurbineTimeDetailRecords[i].GeneratorEfficiency);
                }
            }
            return values;
        }


        #endregion

        #region Peak Demand

        /// <summary>
        /// Peak demand getters read straight from GetPeakDemandRecord with no NaN guard, so the id
        /// must name a pump that has a peak demand record.
        /// </summary>
        public double GetPeakDemandDailyPeakPowerCost(int elementId)
        {
            // Repeated calls for the same id reuse the cached record only when its PumpId equals
            // that id.
            return GetPeakDemandRecord(elementId).DailyPeakPowerCost;
        }

        /// <summary>
        /// Demand charge from the same cached record.
        /// </summary>
        public double GetPeakDemandDemandCharge(int elementId)
        {
            return GetPeakDemandRecord(elementId).DemandCharge;
        }

        /// <summary>
        /// Charge period is returned as a double like the other fields.
        /// </summary>
        public double GetPeakDemandDemandChargePeriod(int elementId)
        {
            return GetPeakDemandRecord(elementId).DemandChargePeriod;
        }

        /// <summary>
        /// Peak power from the same cached record.
        /// </summary>
        public double GetPeakDemandPeakPower(int elementId)
        {
            return GetPeakDemandRecord(elementId).PeakPower;
        }

        /// <summary>
        /// Cost of the peak power; the daily figure comes from DailyPeakPowerCost.
        /// </summary>
        public double GetPeakDemandPeakPowerCost(int elementId)
        {
            return GetPeakDemandRecord(elementId).PeakPowerCost;
        }

        /// <summary>
        /// Time of the peak as stored, returned as a double.
        /// </summary>
        public double GetPeakDemandTimeOfPeak(int elementId)
        {
            return GetPeakDemandRecord(elementId).TimeOfPeak;
        }
        #endregion

        #region Pump Usage Element Methods

        /// <summary>
        /// Pump usage getters read the summary record from GetPumpUsageRecord directly, without the
        /// NaN guard used by the time-detail and pump station usage getters.
        /// </summary>
        public double GetPumpUsageTimeOfUse(int elementId)
        {
            // Consecutive calls for one pump id share the cached usage record, keyed by PumpId.
            return GetPumpUsageRecord(elementId).TimeOfUse;
        }

        /// <summary>
        /// Utilization from the pump usage record.
        /// </summary>
        public double GetPumpUsageUtilization(int elementId)
        {
            return GetPumpUsageRecord(elementId).Utilization;
        }

        /// <summary>
        /// Named without a Pump prefix, but it reads the pump usage record, not a time-detail
        /// entry.
        /// </summary>
        public double GetCostPerUnitVolume(int elementId)
        {
            return GetPumpUsageRecord(elementId).CostPerUnitVolume;
        }

        /// <summary>
        /// Total volume pumped over the run, as stored.
        /// </summary>
        public double GetPumpUsageTotalVolumePumped(int elementId)
        {
            return GetPumpUsageRecord(elementId).TotalVolumePumped;
        }

        /// <summary>
        /// Average water power from the usage summary.
        /// </summary>
        public double GetPumpUsageAverageWaterPower(int elementId)
        {
            return GetPumpUsageRecord(elementId).AverageWaterPower;
        }

        /// <summary>
        /// Average pump efficiency from the usage summary.
        /// </summary>
        public double GetPumpUsageAveragePumpEfficiency(int elementId)
        {
            return GetPumpUsageRecord(elementId).AveragePumpEfficiency;
        }

        /// <summary>
        /// Average wire-to-water efficiency from the usage summary.
        /// </summary>
        public double GetPumpUsageAverageWireToWaterEfficiency(int elementId)
        {
            return GetPumpUsageRecord(elementId).AverageWireToWaterEfficiency;
        }

        /// <summary>
        /// Average wire power from the usage summary.
        /// </summary>
        public double GetPumpUsageAverageWirePower(int elementId)
        {
            return GetPumpUsageRecord(elementId).AverageWirePower;
        }

        /// <summary>
        /// Total energy used over the run, as stored.
        /// </summary>
        public double GetPumpUsageTotalEnergyUsed(int elementId)
        {
            return GetPumpUsageRecord(elementId).TotalEnergyUsed;
        }

        /// <summary>
        /// Total energy cost over the run, as stored.
        /// </summary>
        public double GetPumpUsageTotalEnergyUseCost(int elementId)
        {
            return GetPumpUsageRecord(elementId).TotalEnergyUseCost;
        }

        /// <summary>
        /// Daily energy usage as stored on the record; nothing is scaled here.
        /// </summary>
        public double GetPumpUsageDailyEnergyUsage(int elementId)
        {
            return GetPumpUsageRecord(elementId).DailyEnergyUsage;
        }

        /// <summary>
        /// Daily energy cost as stored on the record.
        /// </summary>
        public double GetPumpUsageDailyEnergyUseCost(int elementId)
        {
            return GetPumpUsageRecord(elementId).DailyEnergyUseCost;
        }

        /// <summary>
        /// Carbon emission from the same pump usage record; the parameter spelling differs from the
        /// others but it is used as the same element id.
        /// </summary>
        public double GetPumpCarbonEmission(int elementID)
        {
            return GetPumpUsageRecord(elementID).CarbonEmission;
        }

        #endregion

        #region Pump Station Usage Element Methods

        /// <summary>
        /// Pump station usage getters add a NaN guard, so an unknown station id gives NaN.
        /// </summary>
        public double GetPumpStationUsageTimeOfUse(int elementId)
        {
            // A missing record leaves the cache field null, so the value lookup below would read
            // again; returning here avoids that second read.
            if (GetPumpStationUsageRecord(elementId) == null)
            {
                return double.NaN;
            }
            // The second lookup is a cache hit, since the record loaded above has a matching
            // PumpStationId.
            return GetPumpStationUsageRecord(elementId).TimeOfUse;
        }

        /// <summary>
        /// Station cost per unit volume; NaN for an unknown station.
        /// </summary>
        public double GetPumpStationCostPerUnitVolume(int elementId)
        {
            if (GetPumpStationUsageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetPumpStationUsageRecord(elementId).CostPerUnitVolume;
        }

        /// <summary>
        /// Total volume pumped by the station.
        /// </summary>
        public double GetPumpStationUsageTotalVolumePumped(int elementId)
        {
            if (GetPumpStationUsageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetPumpStationUsageRecord(elementId).TotalVolumePumped;
        }

        /// <summary>
        /// Stations report total water power where pump usage reports an average.
        /// </summary>
        public double GetPumpStationUsageTotalWaterPower(int elementId)
        {
            if (GetPumpStationUsageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetPumpStationUsageRecord(elementId).TotalWaterPower;
        }

        /// <summary>
        /// Average station efficiency from the station usage record.
        /// </summary>
        public double GetPumpStationUsageAveragePumpStationEfficiency(int elementId)
        {
            if (GetPumpStationUsageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetPumpStationUsageRecord(elementId).AveragePumpStationEfficiency;
        }

        /// <summary>
        /// Average wire-to-water efficiency for the station.
        /// </summary>
        public double GetPumpStationUsageAverageWireToWaterEfficiency(int elementId)
        {
            if (GetPumpStationUsageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetPumpStationUsageRecord(elementId).AverageWireToWaterEfficiency;
        }

        /// <summary>
        /// Total wire power for the station.
        /// </summary>
        public double GetPumpStationUsageTotalWirePower(int elementId)
        {
            if (GetPumpStationUsageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetPumpStationUsageRecord(elementId).TotalWirePower;
        }

        /// <summary>
        /// Total energy used by the station.
        /// </summary>
        public double GetPumpStationUsageTotalEnergyUsed(int elementId)
        {
            if (GetPumpStationUsageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetPumpStationUsageRecord(elementId).TotalEnergyUsed;
        }

        /// <summary>
        /// Total energy cost for the station.
        /// </summary>
        public double GetPumpStationUsageTotalEnergyUseCost(int elementId)
        {
            if (GetPumpStationUsageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetPumpStationUsageRecord(elementId).TotalEnergyUseCost;
        }

        /// <summary>
        /// Daily energy usage for the station.
        /// </summary>
        public double GetPumpStationUsageDailyEnergyUsage(int elementId)
        {
            if (GetPumpStationUsageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetPumpStationUsageRecord(elementId).DailyEnergyUsage;
        }

        /// <summary>
        /// Daily energy cost for the station.
        /// </summary>
        public double GetPumpStationUsageDailyEnergyUseCost(int elementId)
        {
            if (GetPumpStationUsageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetPumpStationUsageRecord(elementId).DailyEnergyUseCost;
        }

        #endregion

        #region Turbine Usage Element Methods

        /// <summary>
        /// Turbine usage getters, like pump usage ones, read GetTurbineUsageRecord directly with no
        /// NaN guard.
        /// </summary>
        public double GetTurbineUsageTimeOfUse(int elementId)
        {
            // Reused from the TurbineId-keyed cache while the same turbine id is asked for.
            return GetTurbineUsageRecord(elementId).TimeOfUse;
        }

        /// <summary>
        /// Turbine utilization from the usage record.
        /// </summary>
        public double GetTurbineUsageUtilization(int elementId)
        {
            return GetTurbineUsageRecord(elementId).Utilization;
        }

        /// <summary>
        /// Named without a Turbine prefix, but it reads the turbine usage record.
        /// </summary>
        public double GetBenefitPerUnitVolume(int elementId)
        {
            return GetTurbineUsageRecord(elementId).BenefitPerUnitVolume;
        }

        /// <summary>
        /// Total volume passed over the run.
        /// </summary>
        public double GetTurbineUsageTotalVolumePassed(int elementId)
        {
            return GetTurbineUsageRecord(elementId).TotalVolumePassed;
        }

        /// <summary>
        /// Average water power for the turbine.
        /// </summary>
        public double GetTurbineUsageAverageWaterPower(int elementId)
        {
            return GetTurbineUsageRecord(elementId).AverageWaterPower;
        }

        /// <summary>
        /// Average turbine efficiency.
        /// </summary>
        public double GetTurbineUsageAverageTurbineEfficiency(int elementId)
        {
            return GetTurbineUsageRecord(elementId).AverageTurbineEfficiency;
        }

        /// <summary>
        /// Average water-to-wire efficiency.
        /// </summary>
        public double GetTurbineUsageAverageWaterToWireEfficiency(int elementId)
        {
            return GetTurbineUsageRecord(elementId).AverageWaterToWireEfficiency;
        }

        /// <summary>
        /// Average wire power for the turbine.
        /// </summary>
        public double GetTurbineUsageAverageWirePower(int elementId)
        {
            return GetTurbineUsageRecord(elementId).AverageWirePower;
        }

        /// <summary>
        /// Total energy generated over the run.
        /// </summary>
        public double GetTurbineUsageTotalEnergyGenerated(int elementId)
        {
            return GetTurbineUsageRecord(elementId).TotalEnergyGenerated;
        }

        /// <summary>
        /// Total benefit over the run.
        /// </summary>
        public double GetTurbineUsageTotalEnergyBenefit(int elementId)
        {
            return GetTurbineUsageRecord(elementId).TotalEnergyBenefit;
        }

        /// <summary>
        /// Daily energy generated, as stored.
        /// </summary>
        public double GetTurbineUsageDailyEnergyGenerated(int elementId)
        {
            return GetTurbineUsageRecord(elementId).DailyEnergyGenerated;
        }

        /// <summary>
        /// Daily benefit, as stored.
        /// </summary>
        public double GetTurbineUsageDailyEnergyBenefit(int elementId)
        {
            return GetTurbineUsageRecord(elementId).DailyEnergyBenefit;
        }

        /// <summary>
        /// Carbon bonus from the turbine usage record; a turbine counterpart of pump carbon
        /// emission.
        /// </summary>
        public double GetTurbineCarbonBonus(int elementID)
        {
            return GetTurbineUsageRecord(elementID).CarbonBonus;
        }

        #endregion

        #region System Time Detail Element Methods

        /// <summary>
        /// System time-detail getters are keyed only by timestep index and read one system-wide
        /// record per timestep, with no NaN guard.
        /// </summary>
        public double GetSystemTimeDetailTimeInSeconds(int timeStepIndex)
        {
            // Calls for the same index reuse the record cached by GetSystemTimeDetailRecord.
            return GetSystemTimeDetailRecord(timeStepIndex).TimeInSeconds;
        }

        /// <summary>
        /// System time delta at the index.
        /// </summary>
        public double GetSystemTimeDetailTimeDelta(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).TimeDelta;
        }

        /// <summary>
        /// System discharge at the index.
        /// </summary>
        public double GetSystemTimeDetailDischarge(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).Discharge;
        }

        /// <summary>
        /// Volume pumped by the system in that timestep.
        /// </summary>
        public double GetSystemTimeDetailIncrementalVolumePumped(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).IncrementalVolumePumped;
        }

        /// <summary>
        /// Running system volume pumped, as stored.
        /// </summary>
        public double GetSystemTimeDetailCumulativeVolumePumped(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).CumulativeVolumePumped;
        }

        /// <summary>
        /// System wire power at the index.
        /// </summary>
        public double GetSystemTimeDetailWirePower(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).WirePower;
        }

        /// <summary>
        /// System energy used in that timestep.
        /// </summary>
        public double GetSystemTimeDetailIncrementalEnergyUsed(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).IncrementalEnergyUsed;
        }

        /// <summary>
        /// Running system energy used, as stored.
        /// </summary>
        public double GetSystemTimeDetailCumulativeEnergyUsed(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).CumulativeEnergyUsed;
        }

        /// <summary>
        /// System energy cost in that timestep.
        /// </summary>
        public double GetSystemTimeDetailIncrementalEnergyCost(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).IncrementalEnergyCost;
        }

        /// <summary>
        /// Running system energy cost, as stored.
        /// </summary>
        public double GetSystemTimeDetailCumulativeEnergyCost(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).CumulativeEnergyCost;
        }

        /// <summary>
        /// Total turbine flow in the system time-detail record.
        /// </summary>
        public double GetSystemTimeDetailTurbinesFlow(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).TurbinesFlow;
        }

        /// <summary>
        /// Volume passed through turbines in that timestep.
        /// </summary>
        public double GetSystemTimeDetailIncrementalVolumePassed(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).IncrementalVolumePassed;
        }

        /// <summary>
        /// Running volume passed, as stored.
        /// </summary>
        public double GetSystemTimeDetailCumulativeVolumePassed(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).CumulativeVolumePassed;
        }

        /// <summary>
        /// Returns the record's TurbineWirePower; the method name says Turbines but the property is
        /// singular.
        /// </summary>
        public double GetSystemTimeDetailTurbinesWirePower(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).TurbineWirePower;
        }

        /// <summary>
        /// Energy generated system-wide in that timestep.
        /// </summary>
        public double GetSystemTimeDetailIncrementalEnergyGenerated(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).IncrementalEnergyGenerated;
        }

        /// <summary>
        /// Running energy generated, as stored.
        /// </summary>
        public double GetSystemTimeDetailCumulativeEnergyGenerated(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).CumulativeEnergyGenerated;
        }

        /// <summary>
        /// Benefit in that timestep.
        /// </summary>
        public double GetSystemTimeDetailIncrementalEnergyBenefit(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).IncrementalEnergyBenefit;
        }

        /// <summary>
        /// Running benefit, as stored.
        /// </summary>
        public double GetSystemTimeDetailCumulativeEnergyBenefit(int timeStepIndex)
        {
            return GetSystemTimeDetailRecord(timeStepIndex).CumulativeEnergyBenefit;
        }

        /// <summary>
        /// System series take their length from GetTimesteps, not from a stored record array, and
        /// read one system record per index.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailTimeInSecondsForAllTimesteps()
        {
            // Only the length is used; each call re-reads the timestep array through the
            // reader-writer.
            double[] timesteps = GetTimesteps();
            // A new collection is created with the timestep count before the values are added.
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            // Each index differs from the one cached before it, so every step reads a record.
            // Example: 3 timesteps mean reads for indices 0, 1 and 2, leaving index 2 cached.
            for (int i = 0; i < timesteps.Length; i++)
            {
                // A record missing for some index would end the loop with an exception here, since
                // there is no null check.
                values.Add(GetSystemTimeDetailRecord(i).TimeInSeconds);
            }
            // Position i of the result matches GetSystemTimeDetailTimeInSeconds(i).
            return values;
        }

        /// <summary>
        /// Time delta for every system timestep.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailTimeDeltaForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).TimeDelta);
            }
            return values;
        }

        /// <summary>
        /// Discharge for every system timestep.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailDischargeForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).Discharge);
            }
            return values;
        }

        /// <summary>
        /// Per-timestep system volume pumped.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailIncrementalVolumePumpedForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).IncrementalVolumePumped);
            }
            return values;
        }

        /// <summary>
        /// Running system volume pumped.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailCumulativeVolumePumpedForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).CumulativeVolumePumped);
            }
            return values;
        }

        /// <summary>
        /// System wire power per timestep.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailWirePowerForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).WirePower);
            }
            return values;
        }

        /// <summary>
        /// Per-timestep system energy used.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailIncrementalEnergyUsedForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).IncrementalEnergyUsed);
            }
            return values;
        }

        /// <summary>
        /// Running system energy used.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailCumulativeEnergyUsedForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).CumulativeEnergyUsed);
            }
            return values;
        }

        /// <summary>
        /// Per-timestep system energy cost.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailIncrementalEnergyCostForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).IncrementalEnergyCost);
            }
            return values;
        }

        /// <summary>
        /// Running system energy cost.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailCumulativeEnergyCostForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).CumulativeEnergyCost);
            }
            return values;
        }

        /// <summary>
        /// Turbine flow per timestep.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailTurbinesFlowForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).TurbinesFlow);
            }
            return values;
        }

        /// <summary>
        /// Per-timestep volume passed.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailIncrementalVolumePassedForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).IncrementalVolumePassed);
            }
            return values;
        }

        /// <summary>
        /// Running volume passed.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailCumulativeVolumePassedForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).CumulativeVolumePassed);
            }
            return values;
        }

        /// <summary>
        /// Reads TurbineWirePower for each index, as the single-value getter does.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailTurbinesWirePowerForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).TurbineWirePower);
            }
            return values;
        }

        /// <summary>
        /// Per-timestep energy generated.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailIncrementalEnergyGeneratedForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).IncrementalEnergyGenerated);
            }
            return values;
        }

        /// <summary>
        /// Running energy generated.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailCumulativeEnergyGeneratedForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).CumulativeEnergyGenerated);
            }
            return values;
        }

        /// <summary>
        /// Per-timestep benefit.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailIncrementalEnergyBenefitForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).IncrementalEnergyBenefit);
            }
            return values;
        }

        /// <summary>
        /// Running benefit; last of the system series getters.
        /// </summary>
        public DoubleCollection GetSystemTimeDetailCumulativeEnergyBenefitForAllTimesteps()
        {
            double[] timesteps = GetTimesteps();
            DoubleCollection values = new DoubleCollection(timesteps.Length);
            for (int i = 0; i < timesteps.Length; i++)
            {
                values.Add(GetSystemTimeDetailRecord(i).CumulativeEnergyBenefit);
            }
            return values;
        }
        #endregion

        #region Storage Element Methods

        /// <summary>
        /// Storage getters are NaN-guarded; GetStorageRecord is keyed by TankId, so elementId is a
        /// tank id.
        /// </summary>
        public double GetStorageBeginningRENDATIA(int elementId)
        {
            // For an unknown tank the cache stays null, so each guarded call costs one read and
            // then returns NaN.
            if (GetStorageRecord(elementId) == null)
            {
                return double.NaN;
            }
            // Second lookup is served from the cache filled by the guard.
            return GetStorageRecord(elementId).BeginningRENDATIA;
        }

        /// <summary>
        /// Ending value of the same RENDATIA field.
        /// </summary>
        public double GetStorageEndRENDATIA(int elementId)
        {
            if (GetStorageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetStorageRecord(elementId).EndRENDATIA;
        }

        /// <summary>
        /// Tank volume at the start, as stored.
        /// </summary>
        public double GetStorageBeginningVolume(int elementId)
        {
            if (GetStorageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetStorageRecord(elementId).BeginningVolume;
        }

        /// <summary>
        /// Tank volume at the end, as stored.
        /// </summary>
        public double GetStorageEndVolume(int elementId)
        {
            if (GetStorageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetStorageRecord(elementId).EndVolume;
        }

        /// <summary>
        /// Volume change as stored; it is not computed here from the beginning and end volumes.
        /// </summary>
        public double GetStorageVolumeChange(int elementId)
        {
            if (GetStorageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetStorageRecord(elementId).VolumeChange;
        }

        /// <summary>
        /// Storage cost per unit volume.
        /// </summary>
        public double GetStorageCostPerUnitVolume(int elementId)
        {
            if (GetStorageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetStorageRecord(elementId).CostPerUnitVolume;
        }

        /// <summary>
        /// Total storage cost.
        /// </summary>
        public double GetStorageCost(int elementId)
        {
            if (GetStorageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetStorageRecord(elementId).Cost;
        }

        /// <summary>
        /// Daily storage cost.
        /// </summary>
        public double GetStorageDailyCost(int elementId)
        {
            if (GetStorageRecord(elementId) == null)
            {
                return double.NaN;
            }
            return GetStorageRecord(elementId).DailyCost;
        }

        /// <summary>
        /// Energy stored per unit volume for the tank.
        /// </summary>
        public double GetEnergyStoredPerUnitVolume(int elementID)
        {
            if (GetStorageRecord(elementID) == null)
            {
                return double.NaN;
            }
            return GetStorageRecord(elementID).EnergyStoredPerUnitVolume;
        }
        /// <summary>
        /// Energy stored in the tank, as stored on the record.
        /// </summary>
        public double GetEnergyStored(int elementID)
        {
            if (GetStorageRecord(elementID) == null)
            {
                return double.NaN;
            }
            return GetStorageRecord(elementID).EnergyStored;
        }
        /// <summary>
        /// Daily energy stored.
        /// </summary>
        public double GetEnergyStoredDaily(int elementID)
        {
            if (GetStorageRecord(elementID) == null)
            {
                return double.NaN;
            }
            return GetStorageRecord(elementID).EnergyStoredDaily;
        }
        /// <summary>
        /// Carbon emission attributed to the tank.
        /// </summary>
        public double GetTankCarbonEmission(int elementID)
        {
            if (GetStorageRecord(elementID) == null)
            {
                return double.NaN;
            }
            return GetStorageRecord(elementID).CarbonEmission;
        }


        #endregion

        #region System Element Methods

        /// <summary>
        /// System getters read the single system record, which is loaded on first use and then kept
        /// for every later call.
        /// </summary>
        public double GetSystemDuration()
        {
            // Duration is read from the system record as stored.
            return GetSystemRecord().Duration;
        }

        /// <summary>
        /// Total pump cost across the system.
        /// </summary>
        public double GetSystemPumpCost()
        {
            return GetSystemRecord().PumpCost;
        }

        /// <summary>
        /// Total pump energy used across the system.
        /// </summary>
        public double GetSystemPumpEnergyUsed()
        {
            return GetSystemRecord().PumpEnergyUsed;
        }

        /// <summary>
        /// Total storage cost across the system.
        /// </summary>
        public double GetSystemStorageCost()
        {
            return GetSystemRecord().StorageCost;
        }

        /// <summary>
        /// Total usage cost across the system.
        /// </summary>
        public double GetSystemUsageCost()
        {
            return GetSystemRecord().UsageCost;
        }

        /// <summary>
        /// Volume unit price from the system record.
        /// </summary>
        public double GetSystemVolumeUnitPrice()
        {
            return GetSystemRecord().VolumeUnitPrice;
        }

        /// <summary>
        /// Total volume pumped across the system.
        /// </summary>
        public double GetSystemVolumePumped()
        {
            return GetSystemRecord().VolumePumped;
        }

        /// <summary>
        /// Total volume stored across the system.
        /// </summary>
        public double GetSystemVolumeStored()
        {
            return GetSystemRecord().VolumeStored;
        }

        /// <summary>
        /// Daily peak demand cost across the system.
        /// </summary>
        public double GetSystemPeakDemandDailyCost()
        {
            return GetSystemRecord().PeakDemandDailyCost;
        }

        /// <summary>
        /// Daily total cost.
        /// </summary>
        public double GetSystemDailyCost()
        {
            return GetSystemRecord().DailyCost;
        }

        /// <summary>
        /// Daily usage cost.
        /// </summary>
        public double GetSystemDailyUsageCost()
        {
            return GetSystemRecord().DailyUsageCost;
        }

        /// <summary>
        /// Unit cost from the system record.
        /// </summary>
        public double GetSystemUnitCost()
        {
            return GetSystemRecord().UnitCost;
        }

        /// <summary>
        /// Total energy use across the system.
        /// </summary>
        public double GetSystemEnergyUse()
        {
            return GetSystemRecord().EnergyUse;
        }

        /// <summary>
        /// System-wide carbon emission total.
        /// </summary>
        public double GetTotalCarbonEmission()
        {
            return GetSystemRecord().TotalCarbonEmission;
        }

        #region Turbines

        /// <summary>
        /// Reads TurbinesEnergyGenerated; the method name leaves out the turbines qualifier.
        /// </summary>
        public double GetSystemEnergyGenerated()
        {
            return GetSystemRecord().TurbinesEnergyGenerated;
        }

        /// <summary>
        /// Total volume passed through turbines.
        /// </summary>
        public double GetSystemVolumePassed()
        {
            return GetSystemRecord().VolumePassed;
        }

        /// <summary>
        /// Reads TotalTurbinesBenefit from the system record.
        /// </summary>
        public double GetSystemTurbinesBenefit()
        {
            return GetSystemRecord().TotalTurbinesBenefit;
        }

        /// <summary>
        /// Daily turbine benefit.
        /// </summary>
        public double GetSystemDailyTurbinesBenefit()
        {
            return GetSystemRecord().DailyTurbinesBenefit;
        }

        /// <summary>
        /// Energy generated per unit, as stored.
        /// </summary>
        public double GetSystemUnitEnergyGenerated()
        {
            return GetSystemRecord().UnitEnergyGenerated;
        }

        /// <summary>
        /// Overall unit benefit, as stored.
        /// </summary>
        public double GetSystemOverallUnitBenefit()
        {
            return GetSystemRecord().OverallUnitBenefit;
        }

        /// <summary>
        /// System-wide carbon bonus total; last of the system getters.
        /// </summary>
        public double GetSystemTotalCarbonBonus()
        {
            return GetSystemRecord().TotalCarbonBonus;
        }

        #endregion

        #endregion

        #region Misc Private Methods

        /// <summary>
        /// Returns the pump record for an id, reading it only when the cache is empty or holds
        /// another pump. Example: ids 4, 4, 9, 4 cause reads on the first, third and fourth calls.
        /// </summary>
        private IEnergyCostPumpRecord GetPumpRecord(int elementId)
        {
            // One record is cached; any id change replaces it.
            if (m_energyCostPumpRecord == null || m_energyCostPumpRecord.PumpId != elementId)
            {
                // The cache field is overwritten before the null test, so an unknown id also
                // discards the previously cached pump.
                m_energyCostPumpRecord = m_pumpRecordReaderWriter.GetPumpRecordById(elementId);
                // Only a found record is stamped; a null one goes back to the caller as null.
                if (m_energyCostPumpRecord != null)
                {
                    // Writes the requested id onto the record so the comparison at the top matches
                    // on the next call for this id.
                    m_energyCostPumpRecord.PumpId = elementId;
                }
                else
                {
                    // The cache field is now null as well, so the next call reads again.
                    return null;
                }
            }
            // The same object is returned to every caller until a different id replaces it.
            return m_energyCostPumpRecord;
        }

        /// <summary>
        /// Turbine record cache with the same read, stamp and replace rules as GetPumpRecord, keyed
        /// by TurbineId.
        /// </summary>
        private IEnergyCostTurbineRecord GetTurbineRecord(int elementId)
        {
            if (m_energyCostTurbineRecord == null || m_energyCostTurbineRecord.TurbineId != elementId)
            {
                m_energyCostTurbineRecord = m_turbineRecordReaderWriter.GetTurbineRecordById(elementId);
                if (m_energyCostTurbineRecord != null)
                {
                    // Stamped with the requested id so later turbine calls for it hit the cache.
                    m_energyCostTurbineRecord.TurbineId = elementId;
                }
                else
                {
                    return null;
                }
            }
            return m_energyCostTurbineRecord;
        }

        /// <summary>
        /// Vspb record cache with the same read, stamp and replace rules, keyed by VspbId.
        /// </summary>
        private IEnergyCostVspbRecord GetVspbRecord(int elementId)
        {
            if (m_energyCostVspbRecord == null || m_energyCostVspbRecord.VspbId != elementId)
            {
                m_energyCostVspbRecord = m_vspbRecordReaderWriter.GetVspbRecordById(elementId);
                if (m_energyCostVspbRecord != null)
                {
                    // Stamped with the requested id so later Vspb calls for it hit the cache.
                    m_energyCostVspbRecord.VspbId = elementId;
                }
                else
                {
                    return null;
                }
            }
            return m_energyCostVspbRecord;
        }

        /// <summary>
        /// Pump station record cache with the same read, stamp and replace rules, keyed by
        /// PumpStationId.
        /// </summary>
        private IEnergyCostPumpStationRecord GetPumpStationRecord(int elementId)
        {
            if (m_energyCostPumpStationRecord == null || m_energyCostPumpStationRecord.PumpStationId != elementId)
            {
                m_energyCostPumpStationRecord = m_pumpStationRecordReaderWriter.GetPumpStationRecordById(elementId);
                if (m_energyCostPumpStationRecord != null)
                {
                    // Stamped with the requested id so later station calls for it hit the cache.
                    m_energyCostPumpStationRecord.PumpStationId = elementId;
                }
                else
                {
                    return null;
                }
            }
            return m_energyCostPumpStationRecord;
        }

        /// <summary>
        /// Picks one timestep entry from a pump's detail array, with three outcomes: null for an
        /// unknown pump, the stored entry for an index below the array length, a new empty record
        /// otherwise.
        /// </summary>
        private IEnergyCostPumpTimeDetailRecord GetPumpTimeDetailRecord(int elementId, int timeStepIndex)
        {
            // Goes through the pump cache, so per-timestep loops over one pump read the record
            // once.
            IEnergyCostPumpRecord energyCostPumpRecord = GetPumpRecord(elementId);
            // Null is what the public getters turn into NaN.
            if (energyCostPumpRecord == null)
            {
                return null;
            }
            else if (timeStepIndex < energyCostPumpRecord.PumpTimeDetailRecords.Length)
            {
                // timeStepIndex must not be negative: only the upper bound is compared, and a
                // negative value reaches this array access, where the runtime throws
                // IndexOutOfRangeException.
                return energyCostPumpRecord.PumpTimeDetailRecords[timeStepIndex];
            }
            else
            {
                // Writes a Debug2 trace entry naming this method before falling back.
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "GetPumpTimeDetailRecord", "IndexOutOfRange - return new instance of EnergyCostPumpTimeDetailRecord");
                // A new instance per call, not shared; the public getter then reads that new
                // record's property instead of NaN.
                return new EnergyCostPumpTimeDetailRecord();
            }
        }

        /// <summary>
        /// Turbine entry picker with the same null, stored-entry and new-record outcomes as the
        /// pump one.
        /// </summary>
        private IEnergyCostTurbineTimeDetailRecord GetTurbineTimeDetailRecord(int elementId, int timeStepIndex)
        {
            IEnergyCostTurbineRecord energyCostTurbineRecord = GetTurbineRecord(elementId);
            if (energyCostTurbineRecord == null)
            {
                return null;
            }
            else if (timeStepIndex < energyCostTurbineRecord.TurbineTimeDetailRecords.Length)
            {
                return energyCostTurbineRecord.TurbineTimeDetailRecords[timeStepIndex];
            }
            else
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "GetTurbineTimeDetailRecord", "IndexOutOfRange - return new instance of EnergyCostTurbineTimeDetailRecord");
                // Past-the-end turbine index yields a fresh EnergyCostTurbineTimeDetailRecord
                // after the trace entry.
                return new EnergyCostTurbineTimeDetailRecord();
            }
        }

        /// <summary>
        /// Vspb entry picker with the same three outcomes.
        /// </summary>
        private IEnergyCostVspbTimeDetailRecord GetVspbTimeDetailRecord(int elementId, int timeStepIndex)
        {
            IEnergyCostVspbRecord energyCostVspbRecord = GetVspbRecord(elementId);
            if (energyCostVspbRecord == null)
            {
                return null;
            }
            else if (timeStepIndex < energyCostVspbRecord.VspbTimeDetailRecords.Length)
            {
                return energyCostVspbRecord.VspbTimeDetailRecords[timeStepIndex];
            }
            else
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "GetVspbTimeDetailRecord", "IndexOutOfRange - return new instance of EnergyCostVspbTimeDetailRecord");
                // Past-the-end Vspb index yields a fresh EnergyCostVspbTimeDetailRecord after the
                // trace entry.
                return new EnergyCostVspbTimeDetailRecord();
            }
        }

        /// <summary>
        /// Pump station entry picker with the same three outcomes.
        /// </summary>
        private IEnergyCostPumpStationTimeDetailRecord GetPumpStationTimeDetailRecord(int elementId, int timeStepIndex)
        {
            IEnergyCostPumpStationRecord energyCostPumpStationRecord = GetPumpStationRecord(elementId);
            if (energyCostPumpStationRecord == null)
            {
                return null;
            }
            else if (timeStepIndex < energyCostPumpStationRecord.PumpStationTimeDetailRecords.Length)
            {
                return energyCostPumpStationRecord.PumpStationTimeDetailRecords[timeStepIndex];
            }
            else
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "GetPumpStationTimeDetailRecord", "IndexOutOfRange - return new instance of EnergyCostPumpStationTimeDetailRecord");
                // Past-the-end station index yields a fresh EnergyCostPumpStationTimeDetailRecord
                // after the trace entry.
                return new EnergyCostPumpStationTimeDetailRecord();
            }
        }

        /// <summary>
        /// Returns the pump's whole detail array, or null for an unknown pump; the ForAllTimesteps
        /// getters turn null into an empty collection.
        /// </summary>
        private IEnergyCostPumpTimeDetailRecord[] GetPumpTimeDetailRecords(int elementId)
        {
            // For an unknown id this read leaves the cache null and this method returns null
            // without a second read.
            if (GetPumpRecord(elementId) == null)
            {
                return null;
            }
            // Returns the array held by the cached record, not a copy made here.
            return GetPumpRecord(elementId).PumpTimeDetailRecords;
        }

        /// <summary>
        /// Vspb detail array, or null for an unknown Vspb id.
        /// </summary>
        private IEnergyCostVspbTimeDetailRecord[] GetVspbTimeDetailRecords(int elementId)
        {
            if (GetVspbRecord(elementId) == null)
            {
                return null;
            }
            return GetVspbRecord(elementId).VspbTimeDetailRecords;
        }

        /// <summary>
        /// Pump station detail array, or null for an unknown station id.
        /// </summary>
        private IEnergyCostPumpStationTimeDetailRecord[] GetPumpStationTimeDetailRecords(int elementId)
        {
            if (GetPumpStationRecord(elementId) == null)
            {
                return null;
            }
            return GetPumpStationRecord(elementId).PumpStationTimeDetailRecords;
        }

        /// <summary>
        /// Turbine detail array, or null for an unknown turbine id.
        /// </summary>
        private IEnergyCostTurbineTimeDetailRecord[] GetTurbineTimeDetailRecords(int elementId)
        {
            if (GetTurbineRecord(elementId) == null)
            {
                return null;
            }
            return GetTurbineRecord(elementId).TurbineTimeDetailRecords;
        }

        /// <summary>
        /// Peak demand cache; unlike the pump record cache it does not stamp the id, so a hit needs
        /// the loaded record's own PumpId to equal the requested id.
        /// </summary>
        private IEnergyCostPeakDemandRecord GetPeakDemandRecord(int elementId)
        {
            // Null cache or a different PumpId triggers a read.
            if (m_energyCostPeakDemandRecord == null || m_energyCostPeakDemandRecord.PumpId != elementId)
            {
                // The result, null included, replaces the cache and is returned as is.
                m_energyCostPeakDemandRecord = m_peakDemandRecordReaderWriter.GetPeakDemandRecordById(elementId);
            }
            // May be null; the peak demand getters read from it without a check.
            return m_energyCostPeakDemandRecord;
        }

        /// <summary>
        /// Pump usage cache keyed by the record's own PumpId; a null result is cached and returned.
        /// </summary>
        private IEnergyCostPumpUsageRecord GetPumpUsageRecord(int elementId)
        {
            if (m_energyCostPumpUsageRecord == null || m_energyCostPumpUsageRecord.PumpId != elementId)
            {
                m_energyCostPumpUsageRecord = m_pumpUsageRecordReaderWriter.GetPumpUsageRecordById(elementId);
            }
            return m_energyCostPumpUsageRecord;
        }

        /// <summary>
        /// Pump station usage cache keyed by PumpStationId; its public getters test for null before
        /// reading.
        /// </summary>
        private IEnergyCostPumpStationUsageRecord GetPumpStationUsageRecord(int elementId)
        {
            if (m_energyCostPumpStationUsageRecord == null || m_energyCostPumpStationUsageRecord.PumpStationId != elementId)
            {
                m_energyCostPumpStationUsageRecord = m_pumpStationUsageRecordReaderWriter.GetPumpStationUsageRecordById(elementId);
            }
            return m_energyCostPumpStationUsageRecord;
        }

        /// <summary>
        /// Turbine usage cache keyed by TurbineId; a null result is cached and returned.
        /// </summary>
        private IEnergyCostTurbineUsageRecord GetTurbineUsageRecord(int elementId)
        {
            if (m_energyCostTurbineUsageRecord == null || m_energyCostTurbineUsageRecord.TurbineId != elementId)
            {
                m_energyCostTurbineUsageRecord = m_turbineUsageRecordReaderWriter.GetTurbineUsageRecordById(elementId);
            }
            return m_energyCostTurbineUsageRecord;
        }

        /// <summary>
        /// Caches one system time-detail record keyed by TimeStepIndex; a hit needs the loaded
        /// record's TimeStepIndex to equal the requested index.
        /// </summary>
        private IEnergyCostSystemTimeDetailRecord GetSystemTimeDetailRecord(int timeStepIndex)
        {
            // Reading the same index twice in a row costs one read; a loop over all indices reads
            // once per index.
            if (m_energyCostSystemTimeDetailRecord == null || m_energyCostSystemTimeDetailRecord.TimeStepIndex != timeStepIndex)
            {
                // The reader-writer is asked by index rather than by id, unlike the element
                // lookups.
                m_energyCostSystemTimeDetailRecord = m_systemTimeDetailRecordReaderWriter.GetSystemTimeDetailRecord(timeStepIndex);
            }
            return m_energyCostSystemTimeDetailRecord;
        }

        /// <summary>
        /// Loads the system record once per reader instance.
        /// </summary>
        private IEnergyCostSystemRecord GetSystemRecord()
        {
            // Only an empty cache triggers a read, so after the first load the system record is
            // never re-read.
            if (m_energyCostSystemRecord == null)
            {
                // A null result leaves the cache empty, so the next system getter tries again.
                m_energyCostSystemRecord = m_systemRecordReaderWriter.GetSystemRecord();
            }
            return m_energyCostSystemRecord;
        }

        /// <summary>
        /// Storage record cache keyed by TankId; returns null when the tank has no record, which
        /// the storage getters turn into NaN.
        /// </summary>
        private IEnergyCostStorageRecord GetStorageRecord(int elementId)
        {
            // A different TankId or an empty cache triggers a read.
            if (m_energyCostStorageRecord == null || m_energyCostStorageRecord.TankId != elementId)
            {
                m_energyCostStorageRecord = m_storageRecordReaderWriter.GetStorageRecordById(elementId);
            }

            // Null is passed through to the NaN guard in the public storage getters.
            if (m_energyCostStorageRecord == null)
            {
                return null;
            }

            // Returns the cached record shared by all storage getters for this tank.
            return m_energyCostStorageRecord;
        }

        #endregion
    }
}
