/*
 * Loads SCADA readings for a pump performance study into a DataTable, at most one row per distinct
 * timestamp, and exposes its columns as unitized fields. The constructor builds an empty table and
 * the field list. ReQuery resolves each signal's SCADA data source, clears the rows and, for the
 * study's time window, fetches flow, suction, discharge and optionally power signals through a
 * shared ScadaAdapter. Each merged timestamp is sampled on all signals at once, converted to GPM,
 * PSI, feet and kW, and used to derive head, water power and efficiency. ValidateSCADAConnection
 * checks the data sources separately with its own local adapters, and Dispose releases the shared
 * adapter so later ReQuery calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms;
using Syrofen.Calculations.Scada.Domain;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Domain.Application.Import;
using System.Diagnostics;
using Syrofen.SCADA.Forms.Domain.Datasources;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance
{
    /// <summary>
    /// Implements the data table manager interfaces over a table it fills itself; the add, commit
    /// and delete members leave the table untouched.
    /// </summary>
    public class PerformanceStudyPressureDataTableManager : Syrofen.Framework.Manager.IDataTableManager, Syrofen.Framework.Manager.IDisconnectedElementManager
    {
        /// <summary>
        /// Set by Dispose; ReQuery returns early when it is true, and Dispose does nothing a second
        /// time.
        /// </summary>
        private bool  isDisposed;
                private const double  PSI_TO_FEET = 2.3106;
                /// <summary>
                /// Positions in the row values array; they must follow the order in which
                /// InitializeDataTable adds the columns, TimeStamp first and Efficiency last.
                /// </summary>
                private const int  TIMESTAMPINDEX = 0;
        private const int  FLOWINDEX = 1;
        private const int  SUCTIONPRESSUREINDEX = 2;
        private const int  DISCHARGEPRESSUREINDEX = 3;
        private const int  SUCTIONLEVELINDEX = 4;
        private const int  DISCHARGELEVELINDEX = 5;
        private const int  HEADINDEX = 6;
        private const int  INPUTPOWERINDEX = 7;
        private const int  WATERPOWERINDEX = 8;
        private const int  EFFICIENCYINDEX = 9;
        /// <summary>
        /// Positions in the signal ID array passed to ScadaAdapter and in the raw values it
        /// returns; the suction and discharge slots carry the level signal instead when the study
        /// measures level, and the power slot exists only when efficiency is computed.
        /// </summary>
        private const int  FLOWSIGNALIDINDEX = 0;
        private const int  SUCTIONPRESSURESIGNALIDINDEX = 1;
        private const int  DISCHARGEPRESSURESIGNALIDINDEX = 2;
        private const int  POWERSIGNALIDINDEX = 3;
        
        /// <summary>
        /// Builds the adapter, resolves data source IDs and creates the empty table and field list;
        /// no SCADA values are read until ReQuery.
        /// </summary>
        public PerformanceStudyPressureDataTableManager(IDomainDataSet domainDataSet, PerformanceStudy performanceStudy, NumericPresentationManager npm)
                {
            DomainDataSet = domainDataSet;
            PerformanceStudy = performanceStudy;
            NumericPresentationManager = npm;

            ScadaAdapter = new ScadaAdapter(DomainDataSet);
            // Reads the PerformanceStudy property, so it must follow the assignments above.
            GetSignalDataSourceIDs(DomainDataSet);
            // loadData is false here, so the table gets its columns but no rows.
            InitializeDataTable(domainDataSet, performanceStudy, false);
            InitializeFields();
        }
        
        public void  Dispose()
        {
            Dispose(true);
        }
        
        /// <summary>
        /// Returns null when every required source exists and connects, otherwise the localized
        /// invalid-connection text. Source IDs are read again first, so signal edits made since the
        /// last query are what gets checked.
        /// </summary>
        public string  ValidateSCADAConnection()
        {
            GetSignalDataSourceIDs(DomainDataSet);

            // We'll create a set of currently logged in SCADA data sources. If a source is re-used, no need to log in again. 
            IDictionary<int, IScadaSourceAdapter> scadaDataSources = new Dictionary<int, IScadaSourceAdapter>(4);
            IModelingElementManager scadaElementManager = DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.ScadaDataSource);
            string result = null;
            // Flow, suction and discharge sources are checked in that order, each only after the
            // previous one passed; an ID of zero or less, or one no longer in the data source
            // manager, yields the message at once without any connection attempt.
            if (FlowSignalDataSourceID > 0 && scadaElementManager.Exists(FlowSignalDataSourceID))
            {
                scadaDataSources.Add(FlowSignalDataSourceID, NewScadaSourceAdapter(FlowSignalDataSourceID));
                if (SuctionPressureDataSourceID > 0 && scadaElementManager.Exists(SuctionPressureDataSourceID))
                {
                    // Signals sharing a data source map to one key, so flow and suction on the
                    // same source give one adapter and one connection test.
                    if (!scadaDataSources.ContainsKey(SuctionPressureDataSourceID))
                        scadaDataSources.Add(SuctionPressureDataSourceID, NewScadaSourceAdapter(SuctionPressureDataSourceID));

                    if (DischargePressureDataSourceID > 0 && scadaElementManager.Exists(DischargePressureDataSourceID))
                    {
                        if (!scadaDataSources.ContainsKey(DischargePressureDataSourceID))
                            scadaDataSources.Add(DischargePressureDataSourceID, NewScadaSourceAdapter(DischargePressureDataSourceID));

                        // The power source only matters when efficiency is computed; otherwise a
                        // missing power source does not fail validation.
                        if (PerformanceStudy.ComputeEfficiency)
                        {
                            if (PowerSignalDataSourceID > 0 && scadaElementManager.Exists(PowerSignalDataSourceID))
                            {
                                if (!scadaDataSources.ContainsKey(PowerSignalDataSourceID))
                                    scadaDataSources.Add(PowerSignalDataSourceID, NewScadaSourceAdapter(PowerSignalDataSourceID));
                            }
                            else
                                result = TextManager.Current["PerformanceStudy_SCADAConnectionInvalid"];
                        }
                        // Connections are tested only when every existence check passed.
                        if (string.IsNullOrEmpty(result))
                        {
                            try
                            {
                                foreach (KeyValuePair<int, IScadaSourceAdapter> scadaDataSource in scadaDataSources)
                                {
                                    // The first source that does not report ConnectionOK sets the
                                    // message, is closed and ends the loop; each passing source
                                    // has its connection closed before the next is tried.
                                    if (scadaDataSource.Value.Connection.ValidateConnection(null) != TestConnectionResult.ConnectionOK)
                                    {
                                        result = TextManager.Current["PerformanceStudy_SCADAConnectionInvalid"];
                                        scadaDataSource.Value.Close();
                                        break;
                                    }
                                    scadaDataSource.Value.Connection.Close();
                                }
                            }
                            finally
                            {
                                // These adapters are local to this check and are dropped whether
                                // testing finished, broke off or threw; the shared ScadaAdapter is
                                // not touched.
                                scadaDataSources.Clear();
                                scadaDataSources = null;
                            }
                        }
                    }
                    else
                        result = TextManager.Current["PerformanceStudy_SCADAConnectionInvalid"];
                }
                else
                    result = TextManager.Current["PerformanceStudy_SCADAConnectionInvalid"];
            }
            else
                result = TextManager.Current["PerformanceStudy_SCADAConnectionInvalid"];

            return result;
        }
        
        /// <summary>
        /// Replaces the shared adapter with a fresh one over the same data set, so the next ReQuery
        /// reads through a new adapter.
        /// </summary>
        public void  ResetSCADAConnection()
        {
            if (ScadaAdapter != null)
            {
                ScadaAdapter.Dispose();
            }

            ScadaAdapter = null;
            ScadaAdapter = new ScadaAdapter(DomainDataSet);
        }
        
        /// <summary>
        /// Looks up a field built by InitializeFields by its column name; an unknown name gives
        /// null rather than an exception.
        /// </summary>
        public IField  Field(string name)
        {
            if (FieldMap.ContainsKey(name))
                return FieldMap[name];
            return null;
        }
        
        /// <summary>
        /// Rows come only from SCADA data in InitializeDataTable, so this returns null and adds
        /// nothing; the parameterless overload returns -1, Commit returns 0 and Delete ignores the
        /// ID.
        /// </summary>
        public object  Add(object[] aarrayArgs)
        {
            return null;
        }
        
        public int  Add()
        {
            return -1;
        }
        
        public int  Commit()
        {
            return 0;
        }

        public void  Delete(int id)
        {
        }
        
        /// <summary>
        /// Reloads the rows for the study's current settings; source IDs are resolved first, then
        /// the loader clears and refills the existing table, keeping its columns.
        /// </summary>
        public void  ReQuery()
        {
            if (isDisposed)
                return;
            GetSignalDataSourceIDs(DomainDataSet);
            InitializeDataTable(DomainDataSet, PerformanceStudy, true);
        }

        public FieldCollection  SupportedFields()
        {
            return Fields;
        }

        #region Public Properties
        
        /// <summary>
        /// Read from the study on each call, so it follows later changes to the study.
        /// </summary>
        public bool  ComputeEfficiency
                {
            get
                        {
               return PerformanceStudy.ComputeEfficiency;
                        }
        }

        public DataTable  DataTable { get; set; }

        public Type  ElementType
                {
            get
                        {
               return typeof(DataRow);
                        }
        }

        /// <summary>
        /// Counts rows after filtering, so timestamps whose flow was at or below the zero flow
        /// tolerance are not included.
        /// </summary>
        public int  Count
                {
            get
                        {
               return DataTable.Rows.Count;
                        }
        }

        /// <summary>
        /// The study object is fixed by the constructor, though its settings are read anew on each
        /// ReQuery.
        /// </summary>
        public PerformanceStudy  PerformanceStudy { get; private set; }

        #endregion
        
        #region Private Methods
        
        /// <summary>
        /// Creates the columns on the first call; on later calls clears the rows and keeps the
        /// columns. With loadData true it fetches all signals for the study window, merges their
        /// timestamps and writes one derived row per timestamp that passes the flow filter.
        /// </summary>
        private void  InitializeDataTable(IDomainDataSet domainDataSet, PerformanceStudy performanceStudy, bool loadData)
                {
            if (DataTable == null)
                        {
                // Column order must match the index constants, since rows are loaded by position
                // from the values array.
                DataTable = new DataTable("PerformanceStudy");
                DataTable.Columns.Add(new DataColumn("TimeStamp", typeof(DateTime)));
                DataTable.Columns.Add(new DataColumn("Flow", typeof(double)));
                DataTable.Columns.Add(new DataColumn("SuctionPressure", typeof(double)));
                DataTable.Columns.Add(new DataColumn("DischargePressure", typeof(double)));
                DataTable.Columns.Add(new DataColumn("SuctionLevel", typeof(double)));
                DataTable.Columns.Add(new DataColumn("DischargeLevel", typeof(double)));
                DataTable.Columns.Add(new DataColumn("Head", typeof(double)));
                DataTable.Columns.Add(new DataColumn("InputPower", typeof(double)));
                DataTable.Columns.Add(new DataColumn("WaterPower", typeof(double)));
                DataTable.Columns.Add(new DataColumn("Efficiency", typeof(double)));
                        }
            else
            {
                // Rows are cleared even when nothing is reloaded, so a study with an empty window
                // shows an empty table.
                DataTable.BeginLoadData();
                try
                {
                    DataTable.Rows.Clear();
                }
                finally
                {
                    DataTable.EndLoadData();
                }

                // No data is loaded when a relative study covers no days.
                if (PerformanceStudy.EndDateType == (int)PerformanceStudyEndDateType.DaysAhead && PerformanceStudy.DaysAhead == 0)
                    loadData = false;
            }

            // False at construction and for a days-ahead study of zero days, whose start and end
            // would coincide.
            if (loadData)
            {
                // Combines the date part of InitialDate with the time part of InitialTime; a date
                // on day 10 and a time of 06:30:00 give day 10 at 06:30.
                DateTime startDateTime = new DateTime(performanceStudy.InitialDate.Year,
                                                      performanceStudy.InitialDate.Month,
                                                      performanceStudy.InitialDate.Day,
                                                      performanceStudy.InitialTime.Hour,
                                                      performanceStudy.InitialTime.Minute,
                                                      performanceStudy.InitialTime.Second);

                // Default end for a days-ahead study; for the other end type it is replaced below.
                DateTime endDateTime = startDateTime.AddDays(performanceStudy.DaysAhead);

                if (performanceStudy.EndDateType == (int)PerformanceStudyEndDateType.DaysAhead)
                {
                    // A negative count looks back: with a start at day 10 noon and DaysAhead -3
                    // the window becomes day 7 noon to day 10 noon.
                    if (performanceStudy.DaysAhead < 0)
                    {
                        endDateTime = startDateTime;
                        startDateTime = startDateTime.AddDays(performanceStudy.DaysAhead);
                    }
                }
                else
                {
                    // Explicit end from DateType_Date and DateType_Time; if it falls before the
                    // start the two are swapped, so the window always runs forward.
                    endDateTime = new DateTime(performanceStudy.DateType_Date.Year,
                                               performanceStudy.DateType_Date.Month,
                                               performanceStudy.DateType_Date.Day,
                                               performanceStudy.DateType_Time.Hour,
                                               performanceStudy.DateType_Time.Minute,
                                               performanceStudy.DateType_Time.Second);

                    if (startDateTime > endDateTime)
                    {
                        DateTime dateTimeTemp = startDateTime;
                        startDateTime = endDateTime;
                        endDateTime = dateTimeTemp;
                    }
                }

                // These lists are used only to gather timestamps; the values themselves are read
                // again per timestamp in the loop below.
                IList<ISignalValue> flowValues = new List<ISignalValue>(ScadaAdapter.GetSignalValues(PerformanceStudy.FlowSignalID, startDateTime, endDateTime));
                // Suction and discharge each use the pressure or level signal matching the study's
                // data type, and the per-row conversion below must agree with this choice.
                int suctionDataSignalID = (PerformanceStudy.SuctionDataType == SuctionDataTypeEnum.Pressure) ? PerformanceStudy.SuctionPressureSignalID : PerformanceStudy.SuctionLevelSignalID;
                IList<ISignalValue> suctionValues = new List<ISignalValue>(ScadaAdapter.GetSignalValues(suctionDataSignalID, startDateTime, endDateTime));
                int dischargeDataSignalID = (PerformanceStudy.DischargeDataType == DischargeDataTypeEnum.Pressure) ? PerformanceStudy.DischargePressureSignalID : PerformanceStudy.DischargeLevelSignalID;
                IList<ISignalValue> dischargeValues = new List<ISignalValue>(ScadaAdapter.GetSignalValues(dischargeDataSignalID, startDateTime, endDateTime));
                // Without efficiency the power list stays empty and adds no timestamps.
                IList<ISignalValue> powerValues = new List<ISignalValue>();
                if (PerformanceStudy.ComputeEfficiency)
                    powerValues = new List<ISignalValue>(ScadaAdapter.GetSignalValues(PerformanceStudy.PowerSignalID, startDateTime, endDateTime));
                DateTime[] masterDateTimes = CreateMasterDateTimes(flowValues, suctionValues, dischargeValues, powerValues);

                // Preset to the merged count, which is an upper bound since low-flow timestamps
                // are skipped.
                DataTable.MinimumCapacity = masterDateTimes.Length;
                DataTable.BeginLoadData();
                try
                {
                    // The ID order must match the SIGNALIDINDEX constants; without efficiency the
                    // array drops the power ID, so only three signals are sampled.
                    int[] signalIDs = new[] { PerformanceStudy.FlowSignalID, suctionDataSignalID, dischargeDataSignalID, PerformanceStudy.PowerSignalID };
                    // Every slot keeps the default ScadaValueType; the array is sized to match the
                    // signal ID array.
                    ScadaValueType[] scadaValueTypes = new ScadaValueType[4];
                    if (!PerformanceStudy.ComputeEfficiency)
                    {
                        signalIDs = new[]{PerformanceStudy.FlowSignalID, suctionDataSignalID, dischargeDataSignalID};
                        scadaValueTypes= new ScadaValueType[3];
                    }
                    // Reused for every row; every column is assigned before LoadDataRow, so
                    // nothing from an earlier or skipped row carries over.
                    object[] values = new object[DataTable.Columns.Count];

                    var stopwatch = Stopwatch.StartNew();
                    for (int i = 0; i < masterDateTimes.Length; i++)
                    {
                        DateTime dateTime = masterDateTimes[i];
                        values[TIMESTAMPINDEX] = masterDateTimes[i];
                        // The returned values are read by the same positions as signalIDs.
                        double[] rawValues = ScadaAdapter.GetSignalValues(signalIDs, scadaValueTypes, dateTime);

                        // Flow is converted to GPM before the tolerance test, so ZeroFlowTolerance
                        // is compared in GPM; a NaN flow fails the comparison and its row is kept.
                        values[FLOWINDEX] = ConvertFromScadaUnitToTargetUnit(rawValues[FLOWSIGNALIDINDEX], dateTime, signalIDs[FLOWSIGNALIDINDEX], "ScadaUnit_Flow", Unit.GPM.UnitIndex);
                        // don't display rows where flow rate is at or below the zero flow tolerance.
                        if ((double)values[FLOWINDEX] <= PerformanceStudy.ZeroFlowTolerance)
                            continue;
                        
                        // Only one of level or pressure is filled per side; the other stays NaN,
                        // and CalculateHead reads only the one matching the data type.
                        values[SUCTIONLEVELINDEX] = double.NaN;
                        values[SUCTIONPRESSUREINDEX] = double.NaN;
                        if (PerformanceStudy.SuctionDataType == SuctionDataTypeEnum.Level)
                            values[SUCTIONLEVELINDEX] = ConvertFromScadaUnitToTargetUnit(rawValues[SUCTIONPRESSURESIGNALIDINDEX], dateTime, signalIDs[SUCTIONPRESSURESIGNALIDINDEX], "ScadaUnit_Level", Unit.Feet.UnitIndex);
                        else
                            values[SUCTIONPRESSUREINDEX] = ConvertFromScadaUnitToTargetUnit(rawValues[SUCTIONPRESSURESIGNALIDINDEX], dateTime, signalIDs[SUCTIONPRESSURESIGNALIDINDEX], "ScadaUnit_Pressure", Unit.PSI.UnitIndex);

                        values[DISCHARGELEVELINDEX] = double.NaN;
                        values[DISCHARGEPRESSUREINDEX] = double.NaN;
                        if (PerformanceStudy.DischargeDataType == DischargeDataTypeEnum.Level)
                            values[DISCHARGELEVELINDEX] = ConvertFromScadaUnitToTargetUnit(rawValues[DISCHARGEPRESSURESIGNALIDINDEX], dateTime, signalIDs[DISCHARGEPRESSURESIGNALIDINDEX], "ScadaUnit_Level", Unit.Feet.UnitIndex);
                        else
                            values[DISCHARGEPRESSUREINDEX] = ConvertFromScadaUnitToTargetUnit(rawValues[DISCHARGEPRESSURESIGNALIDINDEX], dateTime, signalIDs[DISCHARGEPRESSURESIGNALIDINDEX], "ScadaUnit_Pressure", Unit.PSI.UnitIndex);

                        // Runs after both sides are set, since it reads the converted values from
                        // this array.
                        values[HEADINDEX] = CalculateHead(values);
                        if (PerformanceStudy.ComputeEfficiency)
                        {
                            // Before the power reading is converted, the power data source gets
                            // the power formatter's display unit when its unit field is None.
                            SetDefaultSCADAUnit(PowerSignalDataSourceID, "ScadaUnit_Power", NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PowerFormatter));
                            values[INPUTPOWERINDEX] = ConvertFromScadaUnitToTargetUnit(rawValues[POWERSIGNALIDINDEX], dateTime, signalIDs[POWERSIGNALIDINDEX], "ScadaUnit_Power", Unit.Kilowatts.UnitIndex);
                            // Water power reads flow and head, and efficiency reads water and
                            // input power, so these three lines must stay in this order.
                            values[WATERPOWERINDEX] = CalculateWaterPower(values);
                            values[EFFICIENCYINDEX] = CalculateEfficiency(values);
                        }
                        else
                        {
                            // The power columns exist in every table, so they are filled with NaN
                            // when efficiency is off.
                            values[INPUTPOWERINDEX] = double.NaN;
                            values[WATERPOWERINDEX] = double.NaN;
                            values[EFFICIENCYINDEX] = double.NaN;
                        }
                        // With fAcceptChanges false the loaded rows are left in the Added state.
                        DataTable.LoadDataRow(values, false);
                    }
                    stopwatch.Stop();

                    // Writes the loaded row count and the elapsed load time at the Tutorial trace
                    // level.
                    TraceLibrary.WriteLine(HmTraceLevel.Tutorial, this, "InitializeDataTable", "Load (" + DataTable.Rows.Count.ToString() + "):  " + stopwatch.Elapsed.ToString());
                }
                finally
                {
                    DataTable.EndLoadData();
                }
            }
        }
        
        /// <summary>
        /// Only a unit of None is replaced, so calling this on every row changes the data source at
        /// most once.
        /// </summary>
        private void  SetDefaultSCADAUnit(int dataSourceID, string unitFieldName, string formatterName)
                {
            // if the data source has no unit set, use the display unit of the given formatter
            IEditField unitField = (IEditField)DomainDataSet.FieldManager.SupportElementField(unitFieldName, (int)Syrofen.Domain.SupportElementType.ScadaDataSource);
            if ((int) unitField.GetValue(dataSourceID) == (int) Unit.None.UnitIndex)
                        {
                unitField.SetValue(dataSourceID, UnitConversionManager.Current.UnitIndexFor(NumericPresentationManager[formatterName].DisplayUnit));
                        }
        }
        
        /// <summary>
        /// Delegates to UnitConverter with the signal, the name of the unit field and the target
        /// unit.
        /// </summary>
        private double  ConvertFromScadaUnitToTargetUnit(double rawValue, DateTime referenceDateTime, int signalID, string unitFieldName, UnitConversionManager.UnitIndex targetUnitIndex)
        {
                        return UnitConverter.ConvertFromScadaUnitToTargetUnit(DomainDataSet, signalID, unitFieldName, rawValue, targetUnitIndex);
        }
        
        /// <summary>
        /// Multiplies flow in cfs, head in feet and 62.4 lb/ft³ to get ft·lb/s, then converts to
        /// kilowatts. Example: 1000 GPM is about 2.228 cfs; with 100 ft of head that is 2.228 × 100
        /// × 62.4 ≈ 13903 ft·lb/s, times 0.0013558 ≈ 18.85 kW.
        /// </summary>
        private double  CalculateWaterPower(object[] values)
                {
            double totalPumpFlow = Unit.CFS.ConvertFrom((double) values[FLOWINDEX], Unit.GPM); // cfs
            double head = (double) values[HEADINDEX]; // ft
            double specificWeightOfWater = 62.4; // lb/ft^3
            double lbftPerSec2_Kilowatts = 0.0013558218992353165; // ft-lb/s to kW

            double waterHorsePower = totalPumpFlow * head * specificWeightOfWater * lbftPerSec2_Kilowatts;
            return waterHorsePower;
                }
        
        /// <summary>
        /// Returns water power over input power as a percentage, or NaN when water power is zero or
        /// less or input power is not positive, NaN included. Example: 18.85 kW of water power with
        /// 25 kW input gives 75.4.
        /// </summary>
        private double  CalculateEfficiency(object[] values)
                {
                        double waterPower = (double) values[WATERPOWERINDEX];
                        if (waterPower <= 0)
                                return double.NaN;

            double inputPower = (double) values[INPUTPOWERINDEX];
            if (inputPower > 0)
                return (waterPower / inputPower) * 100.0;
            
            return double.NaN;
        }

        /// <summary>
        /// Converts each side to an elevation in feet and returns discharge minus suction. Level
        /// adds the reference elevation; pressure converts PSI to feet of water, about 2.31 ft per
        /// psi, and adds the gauge elevation. Example: suction 10 psi at a 100 ft gauge ≈ 123.1 ft,
        /// discharge 60 psi at a 102 ft gauge ≈ 240.4 ft, head ≈ 117.3 ft.
        /// </summary>
        private double  CalculateHead(object[] values)
        {
            double suctionPressure = (double)values[SUCTIONPRESSUREINDEX];
            double dischargePressure = (double)values[DISCHARGEPRESSUREINDEX];
            double suctionLevel = (double)values[SUCTIONLEVELINDEX];
            double dischargeLevel = (double)values[DISCHARGELEVELINDEX];
            // These stay NaN when a data type is neither Level nor Pressure, which makes the head
            // NaN.
            double suctionElevation = double.NaN;
            double dischargeElevation = double.NaN;
            if (PerformanceStudy.SuctionDataType == SuctionDataTypeEnum.Level)
            {
                suctionElevation = suctionLevel + PerformanceStudy.SuctionReferenceElevation;
            }
            else if (PerformanceStudy.SuctionDataType == SuctionDataTypeEnum.Pressure)
            {
                suctionElevation = Unit.FeetOfH2O.ConvertFrom(suctionPressure, Unit.PSI) + PerformanceStudy.SuctionGaugeElevation;
            }
            if (PerformanceStudy.DischargeDataType == DischargeDataTypeEnum.Level)
            {
                dischargeElevation = dischargeLevel + PerformanceStudy.DischargeReferenceElevation;
            }
            else if (PerformanceStudy.DischargeDataType == DischargeDataTypeEnum.Pressure)
            {
                dischargeElevation = Unit.FeetOfH2O.ConvertFrom(dischargePressure, Unit.PSI) + PerformanceStudy.DischargeGaugeElevation;
            }
            return dischargeElevation - suctionElevation;
        }

        /// <summary>
        /// Reads each study signal's data source through the ScadaSignal_ScadaDatasourceID
        /// reference field. Suction and discharge follow the study's data type, so the
        /// PressureDataSourceID properties hold the level signal's source when level is measured;
        /// the power source is read even when efficiency is off.
        /// </summary>
        private void  GetSignalDataSourceIDs(IDomainDataSet domainDataSet)
                {
            ISupportElementManager scadaElementManager = domainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.ScadaSignal);
            IField dataSourceIDField = new SupportReferenceField((IEditField)scadaElementManager.SupportElementField("ScadaSignal_ScadaDatasourceID"));
            FlowSignalDataSourceID = (int)dataSourceIDField.GetValue(PerformanceStudy.FlowSignalID);
            if (PerformanceStudy.SuctionDataType == SuctionDataTypeEnum.Pressure)
                SuctionPressureDataSourceID = (int)dataSourceIDField.GetValue(PerformanceStudy.SuctionPressureSignalID);
            else
                SuctionPressureDataSourceID = (int)dataSourceIDField.GetValue(PerformanceStudy.SuctionLevelSignalID);
            if (PerformanceStudy.DischargeDataType == DischargeDataTypeEnum.Pressure)
                DischargePressureDataSourceID = (int)dataSourceIDField.GetValue(PerformanceStudy.DischargePressureSignalID);
            else
                DischargePressureDataSourceID = (int)dataSourceIDField.GetValue(PerformanceStudy.DischargeLevelSignalID);
            PowerSignalDataSourceID = (int)dataSourceIDField.GetValue(PerformanceStudy.PowerSignalID);
        }
        
        /// <summary>
        /// Collects the timestamps of all four series, removes duplicates with Union and sorts them
        /// ascending. Example: flow at 00:00 and 00:15 with suction at 00:00 and 00:05 gives 00:00,
        /// 00:05, 00:15, and each becomes a candidate row sampled on every signal.
        /// </summary>
        private DateTime[] CreateMasterDateTimes(IList<ISignalValue> flowValues, IList<ISignalValue> suctionPressureValues, IList<ISignalValue> dischargePressureValues, IList<ISignalValue> powerValues)
                {
            // create stock array for each of the value sets
            DateTime[] flowTimeStamps = new DateTime[flowValues.Count];
            DateTime[] suctionPressureTimeStamps = new DateTime[suctionPressureValues.Count];
            DateTime[] dischargePressureTimeStamps = new DateTime[dischargePressureValues.Count];
            DateTime[] powerTimeStamps = new DateTime[powerValues.Count];

            int index = 0;
            foreach (ISignalValue value in flowValues)
                flowTimeStamps[index++] = value.TimeStamp;

            index = 0;
            foreach (ISignalValue value in suctionPressureValues)
                suctionPressureTimeStamps[index++] = value.TimeStamp;

            index = 0;
            foreach (ISignalValue value in dischargePressureValues)
                dischargePressureTimeStamps[index++] = value.TimeStamp;

            index = 0;
            foreach (ISignalValue value in powerValues)
                powerTimeStamps[index++] = value.TimeStamp;

            DateTime[] masterDateTimes = ((flowTimeStamps.Union(suctionPressureTimeStamps)).Union(dischargePressureTimeStamps)).Union(powerTimeStamps).ToArray();
            Array.Sort(masterDateTimes);
            return masterDateTimes;
        }
        
        /// <summary>
        /// Builds the field list only once, while both collections are still null. Each field's
        /// name equals its DataTable column, and its unit (GPM, PSI, feet, kW) is the unit the
        /// loader converts into, so changing one side requires changing the other.
        /// </summary>
        private void  InitializeFields()
                {
            if ((Fields == null) && (FieldMap == null))
                        {
                Fields = new FieldCollection();
                FieldMap = new Dictionary<string, IField>();

                ISupportElementManager supportManager = DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.ScadaDataSource);

                IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition("TimeStamp", typeof(DateTime), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "PerformanceStudy_TimeStamp", string.Empty, string.Empty, DateTime.Now);
                IField field = new DataTableUnitizedAttributeModel(attributeDefinition, this, "TimeStamp");
                Fields.Add(field);
                // FieldMap is keyed by field name; a repeated name would make Dictionary.Add
                // throw.
                FieldMap.Add(field.Name, field);
                attributeDefinition = new DisconnectedAttributeDefinition("Flow", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow), Unit.GPM, ChoiceValidaterFactory.Current.None(), "PerformanceStudy_Flow", string.Empty, string.Empty, double.NaN);
                field = new DataTableUnitizedAttributeModel(attributeDefinition, this, "Flow");
                Fields.Add(field);
                FieldMap.Add(field.Name, field);
                attributeDefinition = new DisconnectedAttributeDefinition("SuctionPressure", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure), Unit.PSI, ChoiceValidaterFactory.Current.None(), "PerformanceStudy_SuctionPressure", string.Empty, string.Empty, double.NaN);
                field = new DataTableUnitizedAttributeModel(attributeDefinition, this, "SuctionPressure");
                Fields.Add(field);
                FieldMap.Add(field.Name, field);
                // Level fields use the general number formatter in feet, while Head uses the
                // characteristic head formatter.
                attributeDefinition = new DisconnectedAttributeDefinition("SuctionLevel", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeneralNumberFormatter), Unit.Feet, ChoiceValidaterFactory.Current.None(), "PerformanceStudy_SuctionLevel", string.Empty, string.Empty, double.NaN);
                field = new DataTableUnitizedAttributeModel(attributeDefinition, this, "SuctionLevel");
                Fields.Add(field);
                FieldMap.Add(field.Name, field);
                attributeDefinition = new DisconnectedAttributeDefinition("DischargePressure", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure), Unit.PSI, ChoiceValidaterFactory.Current.None(), "PerformanceStudy_DischargePressure", string.Empty, string.Empty, double.NaN);
                field = new DataTableUnitizedAttributeModel(attributeDefinition, this, "DischargePressure");
                Fields.Add(field);
                FieldMap.Add(field.Name, field);
                attributeDefinition = new DisconnectedAttributeDefinition("DischargeLevel", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeneralNumberFormatter), Unit.Feet, ChoiceValidaterFactory.Current.None(), "PerformanceStudy_DischargeLevel", string.Empty, string.Empty, double.NaN);
                field = new DataTableUnitizedAttributeModel(attributeDefinition, this, "DischargeLevel");
                Fields.Add(field);
                FieldMap.Add(field.Name, field);
                attributeDefinition = new DisconnectedAttributeDefinition("Head", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CharacteristicHead), Unit.Feet, ChoiceValidaterFactory.Current.None(), "PerformanceStudy_Head", string.Empty, string.Empty, double.NaN);
                field = new DataTableUnitizedAttributeModel(attributeDefinition, this, "Head");
                Fields.Add(field);
                FieldMap.Add(field.Name, field);
                CreatePowerField();
            }
        }
        
        /// <summary>
        /// Called unconditionally, so the power and efficiency fields exist even when
        /// ComputeEfficiency is false and their columns hold NaN.
        /// </summary>
        private void  CreatePowerField()
                {
            IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition("InputPower", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PowerFormatter), Unit.Kilowatts, ChoiceValidaterFactory.Current.None(), "PerformanceStudy_InputPower", string.Empty, string.Empty, double.NaN);
            IField field = new DataTableUnitizedAttributeModel(attributeDefinition, this, "InputPower");
            Fields.Add(field);
            FieldMap.Add(field.Name, field);
            attributeDefinition = new DisconnectedAttributeDefinition("WaterPower", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PowerFormatter), Unit.Kilowatts, ChoiceValidaterFactory.Current.None(), "PerformanceStudy_WaterPower", string.Empty, string.Empty, double.NaN);
            field = new DataTableUnitizedAttributeModel(attributeDefinition, this, "WaterPower");
            Fields.Add(field);
            FieldMap.Add(field.Name, field);
            attributeDefinition = new DisconnectedAttributeDefinition("Efficiency", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Efficiency), Unit.PercentPercent, ChoiceValidaterFactory.Current.None(), "PerformanceStudy_Efficiency", string.Empty, string.Empty, double.NaN);
            field = new DataTableUnitizedAttributeModel(attributeDefinition, this, "Efficiency");
            Fields.Add(field);
            FieldMap.Add(field.Name, field);
        }
        
        /// <summary>
        /// Disposes the shared adapter only when disposing is true, but always clears the reference
        /// and sets isDisposed, so repeat calls do nothing.
        /// </summary>
        private void  Dispose(bool disposing)
                {
            if (!isDisposed)
                        {
                if (disposing)
                                {
                    if (ScadaAdapter != null)
                                        ScadaAdapter.Dispose();
                                }
                
                ScadaAdapter = null;
                
                isDisposed = true;
                        }
        }
        
        /// <summary>
        /// Finds the SCADA data connection of the main numerical engine; when that engine's result
        /// connection is not one, a composite engine is asked for its active engine under the
        /// active scenario. The reader from that connection backs the new adapter for the given
        /// source.
        /// </summary>
        private IScadaSourceAdapter  NewScadaSourceAdapter(int dataSourceID)
        {
            string mainNumericalEngineName = DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();
            INumericalEngine numericalEngine = DomainDataSet.NumericalEngine(mainNumericalEngineName);

            IScadaDataConnection scadaDataConnection = numericalEngine.ResultDataConnection as IScadaDataConnection;
            if (scadaDataConnection == null)  // Composite Numerical Engine
            {
                ICompositeNumericalEngine compositeNumericalEngine = numericalEngine as ICompositeNumericalEngine;
                if (compositeNumericalEngine != null)
                {
                    IResultDataConnection resultDataConnection = compositeNumericalEngine.GetActiveNumericalEngine(DomainDataSet.ScenarioManager.ActiveScenarioID).ResultDataConnection;
                    scadaDataConnection = resultDataConnection as IScadaDataConnection;
                }
            }
            return NewScadaSourceAdapter(scadaDataConnection.GetScadaDataReader(), dataSourceID);
        }

        private IScadaSourceAdapter  NewScadaSourceAdapter(Syrofen.Calculations.Scada.ScadaReader.IScadaDataReader scadaDataReader, int dataSourceID)
                {
            return new ScadaSourceAdapter(scadaDataReader, DomainDataSet, dataSourceID);
        }
        
        #endregion Private Methods

        #region Private Properties
        
        private IDomainDataSet  DomainDataSet { get; set; }

        private FieldCollection  Fields { get; set; }

        private IDictionary<string, IField>  FieldMap { get; set; }

        /// <summary>
        /// Shared by the loader for all reads; recreated by ResetSCADAConnection and set to null by
        /// Dispose.
        /// </summary>
        private IScadaAdapter  ScadaAdapter { get; set; }

        private NumericPresentationManager  NumericPresentationManager { get; set; }

        /// <summary>
        /// Set by GetSignalDataSourceIDs and checked by ValidateSCADAConnection; of the four, the
        /// loader uses only the power one.
        /// </summary>
        private int  FlowSignalDataSourceID { get; set; }

        private int  SuctionPressureDataSourceID { get; set; }

        private int  DischargePressureDataSourceID { get; set; }

        private int  PowerSignalDataSourceID { get; set; }
        #endregion
    }
}
