/*
 * Builds a throwaway water model and a SQLite readings database in the temp folder, each under a
 * unique file name, and links them as SCADA records the way the SCADA forms store them. The
 * constructor first writes five hourly readings per signal through ODBC. It then creates the model
 * database and adds a database SCADA data source on the readings file. Two signals follow on that
 * source, then a tank and a SCADA element that maps signal T1 to the tank's level. The public IDs
 * let tests find these records, and Dispose closes the model and deletes both files.
 */
using System;
using System.Data.Odbc;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Domain.Application.Tests
{
    /// <summary>
    /// A water model (138's IdahoDataSource on SQLite) with a SCADA database source over ODBC on a
    /// table of made signal values (unixODBC's SQLite3 driver), set up as the SCADA forms store it:
    /// a tank whose SCADA element maps the hourly signal "T1" (10, 20, ... ft) to its level, and the
    /// hourly signal "PMP" (0, 3, 6, 9, 12).
    /// </summary>
    internal sealed class ScadaWaterModel : IDisposable
    {
        /// <summary>
        /// Time of the first reading. The historical window and the tests' time steps count from
        /// it.
        /// </summary>
        public static readonly DateTime Start = new DateTime(2024, 3, 1, 10, 0, 0);
        /// <summary>
        /// A new GUID per instance keeps models from concurrent or successive tests from sharing
        /// files.
        /// </summary>
        private readonly string m_modelPath = Path.Combine(Path.GetTempPath(), "water189-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly string m_readingsPath = Path.Combine(Path.GetTempPath(), "scada189-" + Guid.NewGuid().ToString("N") + ".db");

        public readonly IdahoDataSource Source;
        public readonly IdahoDomainDataSet DataSet;
        /// <summary>
        /// Record IDs assigned by the constructor, kept so tests can look the records up again,
        /// also in a copy of the model file.
        /// </summary>
        public readonly int DataSourceID, TankSignalID, PumpSignalID, Tank, ScadaElement;

        public ScadaWaterModel()
        {
            // Uses the same connection string that is stored on the data source below, so the
            // reader opens this same file.
            using (OdbcConnection connection = new OdbcConnection("Driver=SQLite3;Database=" + m_readingsPath))
            {
                connection.Open();
                Execute(connection, "CREATE TABLE Readings (SignalName TEXT, Value REAL, TimeStamp TIMESTAMP, Questionable BIT)");
                // Hours 0 to 4 give T1 = 10, 20, 30, 40, 50 and PMP = 0, 3, 6, 9, 12, all marked
                // not questionable.
                for (int hour = 0; hour < 5; hour++)
                {
                    // Timestamps are written as text in sortable year-to-second form.
                    string time = Start.AddHours(hour).ToString("yyyy-MM-dd HH:mm:ss");
                    // The four values bind to the four ? placeholders in the order given, which
                    // must match the column order.
                    Execute(connection, "INSERT INTO Readings VALUES (?, ?, ?, ?)", "T1", 10.0 * (hour + 1), time, false);
                    Execute(connection, "INSERT INTO Readings VALUES (?, ?, ?, ?)", "PMP", 3.0 * hour, time, false);
                }
            }

            Source = new IdahoDataSource();
            Source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            Source.SetConnectionProperty(ConnectionProperty.FileName, m_modelPath);
            // The file is created and opened, and the expected data set type is added inside a
            // schema edit before IdahoDomainDataSet is read.
            Source.Create();
            Source.Open();
            Source.BeginSchemaEdit();
            Source.AddDomainDataSetType(Source.ExpectedDomainDataSetTypeName);
            Source.EndSchemaEdit();
            DataSet = Source.IdahoDomainDataSet;

            ISupportElementManager sources = DataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
            // Each Set below writes to this record through the private overload, so the ID must be
            // assigned first.
            DataSourceID = sources.Add();
            sources.Element(DataSourceID).Label = "Readings";
            // Enum settings are stored as their integer values.
            Set(sources, "ScadaDatasourceType", (int)ScadaDatasourceType.Database);
            Set(sources, "DatabaseDatasourceType", (int)DatabaseDataSourceType.OdbcConnection);
            Set(sources, "SourceFormat", (int)DatabaseDataSourceFormat.OneValuePerRow);
            Set(sources, "DatabaseType_DatasourcePath", m_readingsPath);
            Set(sources, "DatabaseType_ConnectionString", "Driver=SQLite3;Database=" + m_readingsPath);
            // A single quote before and after date-time values, matching the timestamps stored as
            // text above.
            Set(sources, "DatabaseType_DateTimeSQLPrefix", "'");
            Set(sources, "DatabaseType_DateTimeSQLSuffix", "'");
            Set(sources, "ScadaDataSource_TableName", "Readings");
            Set(sources, "ScadaDataSource_SignalNameField", "SignalName");
            Set(sources, "ScadaDataSource_ValueField", "Value");
            Set(sources, "ScadaDataSource_TimeStampField", "TimeStamp");
            Set(sources, "ScadaDataSource_QuestionableField", "Questionable");
            // The window runs from Start to Start plus 4 hours, covering all five readings.
            Set(sources, "ScadaDataSource_HistoricalStartDate", Start.Date);
            Set(sources, "ScadaDataSource_HistoricalStartTime", Start);
            Set(sources, "ScadaDataSource_HistoricalEndDate", Start.Date);
            Set(sources, "ScadaDataSource_HistoricalEndTime", Start.AddHours(4));
            Set(sources, "ScadaUnit_Level", (int)UnitConversionManager.UnitIndex.Feet);
            // The working unit is set to seconds before the value is written, so 1800 is stored as
            // half an hour, not 1800 of another unit.
            IUnitizedField tolerance = (IUnitizedField)sources.SupportElementField("ScadaDataSource_TimeTolerance");
            tolerance.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            ((IEditField)tolerance).SetValue(DataSourceID, 1800.0);

            // Created after the data source because each signal stores DataSourceID. T1 is mapped
            // to the tank below, and PMP stays unmapped.
            TankSignalID = NewSignal("T1");
            PumpSignalID = NewSignal("PMP");

            // Both placed in the active topology, as the drawing places an element.
            Tank = DataSet.IdahoTankElementManager.Add();
            // The element is added first; the Scada fields set below apply to this ID.
            ScadaElement = DataSet.ScadaElementManager.Add();
            DataSet.IdahoTankElementManager.Element(Tank).Label = "T-1";
            DataSet.ScadaElementManager.Element(ScadaElement).Label = "SE-T1";
            ((IEditField)DataSet.IdahoTankElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(Tank, true);
            ((IEditField)DataSet.ScadaElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(ScadaElement, true);
            // Maps the SCADA element's historical signal T1 onto the tank's level.
            SetScada("TargetAttribute", (int)TargetAttribute.TankLevel);
            SetScada("Scada_TargetElement", Tank);
            SetScada("Scada_SignalHistorical", TankSignalID);
        }

        /// <summary>
        /// Looked up on each read, so it follows any change of active scenario.
        /// </summary>
        public int ScenarioID
        {
            get { return DataSet.ScenarioManager.ActiveScenarioID; }
        }

        /// <summary>
        /// Finds the active scenario's alternative ID for the given type, then fetches that
        /// alternative from the matching manager.
        /// </summary>
        public IAlternative ActiveAlternative(AlternativeType type)
        {
            IScenario scenario = (IScenario)DataSet.ScenarioManager.Element(ScenarioID);
            return (IAlternative)DataSet.AlternativeManager((int)type).Element(scenario.AlternativeID((int)type));
        }

        /// <summary>
        /// Writes one field of the given record. The public form takes an explicit ID for records
        /// other than the data source.
        /// </summary>
        public static void Set(ISupportElementManager manager, string field, object value, int id)
        {
            ((IEditField)manager.SupportElementField(field)).SetValue(id, value);
        }

        /// <summary>
        /// Shorthand that always targets the data source record.
        /// </summary>
        private void Set(ISupportElementManager manager, string field, object value)
        {
            Set(manager, field, value, DataSourceID);
        }

        /// <summary>
        /// Adds a signal on this model's data source and sets its SCADA label to the same text as
        /// the element label.
        /// </summary>
        private int NewSignal(string label)
        {
            ISupportElementManager signals = DataSet.SupportElementManager((int)SupportElementType.ScadaSignal);
            int id = signals.Add();
            // Both labels, as the SCADA forms' signal add sets them (the signals grid shows the element's).
            signals.Element(id).Label = label;
            Set(signals, "ScadaSignal_ScadaDatasourceID", DataSourceID, id);
            Set(signals, "ScadaSignal_SignalLabel", label, id);
            return id;
        }

        private void SetScada(string field, object value)
        {
            ((IEditField)DataSet.ScadaElementManager.DomainElementField(field, "Scada")).SetValue(ScadaElement, value);
        }

        /// <summary>
        /// ODBC placeholders are positional, so the "?" parameter name carries no meaning; only the
        /// order of values matters.
        /// </summary>
        private static void Execute(OdbcConnection connection, string sql, params object[] values)
        {
            using (OdbcCommand command = new OdbcCommand(sql, connection))
            {
                foreach (object value in values)
                {
                    command.Parameters.AddWithValue("?", value);
                }
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Closes the model before deleting its file, then removes the readings file.
        /// </summary>
        public void Dispose()
        {
            Source.Close();
            File.Delete(m_modelPath);
            File.Delete(m_readingsPath);
        }
    }
}
