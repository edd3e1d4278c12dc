/*
 * Exercises the storm-derived engine and the storm helpers beside it on a pond model held in a new
 * SQLite file. NewModel builds that file through the data source, adds the pond data set type and
 * one IDF-equation storm tied to the active scenario, and keeps the source so Dispose can close it
 * and delete the temporary directory. The catchment tests read composite Tc and CN from the
 * engine's result broker without calling Run, with and without the connection's cache, and check
 * Tc units through TcDataListReader. The Chicago tests use ChicagoStormCalculator alone with no
 * model, and the last test tables the scenario's IDF equation through RainfallReader.
 */
using System;
using System.IO;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Calculations.HHSolver.Domain.Rainfall.IDF;
using Syrofen.Calculations.StormDerivedEngine.Support.StormEvents;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Montana;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Calculations.StormDerivedEngine.Tests
{
    /// <summary>
    /// The storm-derived engine of a pond model on SQLite, made through its data source as the
    /// program does: the pond schema names the engine, and making the data set hands it the pond
    /// calculation options retriever.
    /// </summary>
    public class StormDerivedEngineTests : IDisposable
    {
        /// <summary>
        /// Two GUIDs give each test instance its own directory and file. Dispose can then delete
        /// the whole directory recursively without touching another run's model.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "102-" + Guid.NewGuid().ToString("N"), "model102-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// Set only by NewModel. The Chicago storm tests never call it, so the field stays null
        /// there.
        /// </summary>
        private MontanaDataSource source;

        /// <summary>
        /// xUnit calls this after each test. The source is closed before its directory is deleted.
        /// Both steps are guarded because tests that never built a model have neither a source nor
        /// a directory.
        /// </summary>
        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(Path.GetDirectoryName(fileName)))
                Directory.Delete(Path.GetDirectoryName(fileName), true);
        }

        /// <summary>
        /// Order matters here: the directory must exist before Create, and the source must be open
        /// before the schema edit adds the pond data set type. Each call replaces the source field,
        /// so a test builds one model.
        /// </summary>
        private MontanaDomainDataSet NewModel()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            source = new MontanaDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(MontanaDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            MontanaDomainDataSet dataSet = source.MontanaDomainDataSet;

            // The scenario's storm: a 10-year IDF curve, i = a / (t + b)^n.
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            // The new group's id. Later reads of ElementIDs()[0] rely on this being the data set's
            // only storm group.
            int group = groups.Add();
            ((IEditField)dataSet.FieldManager.SupportElementField("StormEventGroupType", (int)SupportElementType.StormEventGroup)).SetValue(group, (int)Syrofen.Domain.StormSewer.StormEventGroupTypeEnum.IdfCurveEquationType);
            IEditField stormsField = (IEditField)dataSet.FieldManager.SupportElementField("StormEventsCollection", (int)SupportElementType.StormEventGroup);
            ICollectionFieldListManager storms = (ICollectionFieldListManager)stormsField.GetValue(group);
            // Adds row 0, which the SetValue(0, ...) calls below fill.
            storms.Add();
            string guid = Guid.NewGuid().ToString();
            ((IEditField)storms.Field("StormEventsCollection_StormIdentifier")).SetValue(0, guid);
            ((IEditField)storms.Field("StormEventsCollection_ReturnEvent")).SetValue(0, 10.0);
            ((IEditField)storms.Field("IdfCurveEquationType_CoeffA")).SetValue(0, 100.0);
            ((IEditField)storms.Field("IdfCurveEquationType_CoeffB")).SetValue(0, 10.0);
            ((IEditField)storms.Field("IdfCurveEquationType_ExponN")).SetValue(0, 0.8);
            // The list manager is written back through the field so that the group keeps the
            // edited rows.
            stormsField.SetValue(group, storms);
            // The storm is bound to the scenario by storing its identifier GUID in the scenario's
            // rainfall-runoff alternative record, not by any link from the group.
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            int rainfallRunoff = scenario.AlternativeID((int)AlternativeType.RainfallRunoffAlternative);
            ((IEditField)dataSet.FieldManager.SystemRecordField("SystemStormEventID", (int)AlternativeType.RainfallRunoffAlternative)).SetValue(rainfallRunoff, guid);
            return dataSet;
        }

        /// <summary>A catchment whose Tc is computed from one Carter row of its Tc list.</summary>
        private static int Catchment(IDomainDataSet dataSet, double length, double slope)
        {
            // The Tc list is read back, edited and stored again. This is the same pattern the
            // storm collection uses.
            IDomainElementManager manager = dataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            int id = manager.Add();
            ((IEditField)manager.DomainElementField("TcComputeType", "Hydrologic")).SetValue(id, 1);
            IEditField listField = (IEditField)manager.DomainElementField("TcDataList", "Hydrologic");
            ICollectionFieldListManager list = (ICollectionFieldListManager)listField.GetValue(id);
            list.Add();
            ((IEditField)list.Field("TcMethodType")).SetValue(0, (int)Syrofen.Domain.StormSewer.TcMethodTypeEnum.Carter);
            ((IEditField)list.Field("TcMethodType_HydraulicLength")).SetValue(0, length);
            ((IEditField)list.Field("TcMethodType_Slope")).SetValue(0, slope);
            listField.SetValue(id, list);
            return id;
        }

        /// <summary>
        /// Composite Tc comes from Carter's formula and is raised to the minimum. Composite CN is
        /// area-weighted over the CN list.
        /// </summary>
        [Fact]
        public void PondScenarioComputesCompositeTcAndCn()
        {
            MontanaDomainDataSet dataSet = NewModel();
            // The engine is looked up by name from the data set. The type assertion shows that the
            // pond schema resolves that name to StormDerivedNumericalEngine.
            INumericalEngine engine = dataSet.NumericalEngine("StormDerivedEngine");
            Assert.IsType<StormDerivedNumericalEngine>(engine);
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            // The minimum Tc is an option of the PondPackNumericalEngine options manager. It is
            // set on the options record this scenario points to, with 300 s (5 min) as the value.
            ICalculationOptionsManager options = dataSet.ScenarioManager.CalculationOptionsManager("PondPackNumericalEngine");
            ((IEditField)options.CalculationOptionsField("PondPackNumericalEngine_MiniumumTc")).SetValue(scenario.CalculationOptionsID("PondPackNumericalEngine"), 300.0);

            // Carter: 1.7 L^0.6 S^-0.3 hours, L in miles and S in feet per mile.
            int mile = Catchment(dataSet, 5280.0, 0.01);
            // 100 ft at 0.01 gives L = 0.01894 mi and S = 52.8 ft/mi. Carter gives 1.7 x
            // 0.01894^0.6 x 52.8^-0.3, about 0.048 h or 172 s, below the 300 s minimum.
            int short100 = Catchment(dataSet, 100.0, 0.01);
            // Made before any result is asked for and reused after the CN edits below. No Run call
            // precedes it.
            IResultRecordDataBroker broker = engine.ResultDataConnection.ResultRecordDataBroker("DerivedCatchmentResults");
            // For 1 mile, L^0.6 is 1, so Carter gives 1.7 x 52.8^-0.3, about 0.517 h. That is
            // about 1862 s, above the 300 s minimum, so it is left as it is.
            double expected = 1.7 * Math.Pow(52.8, -0.3) * 3600.0;
            Assert.Equal(expected, (double)broker.GetValue(mile, scenario.Id, "DerivedCatchmentResults_CompositeTc", 0), 3);
            // A short catchment is raised to the scenario's minimum Tc (5 min).
            Assert.Equal(300.0, (double)broker.GetValue(short100, scenario.Id, "DerivedCatchmentResults_CompositeTc", 0), 6);

            // A rational catchment with SCS CN losses from its CN list: CN 80 on 2 acres and CN 60
            // on 3 acres weigh to 68.
            IDomainElementManager catchments = dataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            ((IEditField)catchments.DomainElementField("RunoffMethodType", "Hydrologic")).SetValue(mile, (int)Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.Rational);
            ((IEditField)catchments.DomainElementField("LossMethodType", "Hydrologic")).SetValue(mile, (int)Syrofen.Domain.StormSewer.LossMethodTypeEnum.ScsCurveNumber);
            ((IEditField)catchments.DomainElementField("CNInputType", "Hydrologic")).SetValue(mile, (int)Syrofen.Domain.StormSewer.CNInputTypeEnum.Advanced);
            // Switching the catchment to rational runoff with advanced SCS CN input makes the
            // composite CN come from this list.
            IEditField cnField = (IEditField)catchments.DomainElementField("CnAreaList", "Hydrologic");
            ICollectionFieldListManager cns = (ICollectionFieldListManager)cnField.GetValue(mile);
            cns.Add();
            cns.Add();
            ((IEditField)cns.Field("CnAreaList_CN")).SetValue(0, 80.0);
            ((IEditField)cns.Field("CnAreaList_Area")).SetValue(0, 2 * 43560.0);
            ((IEditField)cns.Field("CnAreaList_CN")).SetValue(1, 60.0);
            ((IEditField)cns.Field("CnAreaList_Area")).SetValue(1, 3 * 43560.0);
            cnField.SetValue(mile, cns);
            // (80 x 2 + 60 x 3) / 5 = 340 / 5 = 68. The broker created before these edits is
            // expected to report them.
            Assert.Equal(68.0, (double)broker.GetValue(mile, scenario.Id, "DerivedCatchmentResults_CompositeCn", 0), 6);
        }

        /// <summary>
        /// With the connection's cache on, a computed Tc is compared with the minimum Tc and cached in seconds,
        /// as the uncached path gives it (the list's Tc came back in hours and was always raised to the minimum).
        /// </summary>
        [Fact]
        public void CachedComputedTcIsInSecondsLikeTheMinimumTc()
        {
            MontanaDomainDataSet dataSet = NewModel();
            INumericalEngine engine = dataSet.NumericalEngine("StormDerivedEngine");
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            ICalculationOptionsManager options = dataSet.ScenarioManager.CalculationOptionsManager("PondPackNumericalEngine");
            ((IEditField)options.CalculationOptionsField("PondPackNumericalEngine_MiniumumTc")).SetValue(scenario.CalculationOptionsID("PondPackNumericalEngine"), 300.0);
            int mile = Catchment(dataSet, 5280.0, 0.01);

            StormDerivedResultDataConnection connection = (StormDerivedResultDataConnection)engine.ResultDataConnection;
            // The cache is started before the broker is made, so this read of the 1 mile catchment
            // goes through the cached path. The expected value matches the uncached 1862 s.
            connection.StartCache();
            IResultRecordDataBroker broker = connection.ResultRecordDataBroker("DerivedCatchmentResults");
            double expected = 1.7 * Math.Pow(52.8, -0.3) * 3600.0;
            Assert.Equal(expected, (double)broker.GetValue(mile, scenario.Id, "DerivedCatchmentResults_CompositeTc", 0), 3);
            // Pairs with StartCache above.
            connection.EndCache();
        }

        /// <summary>A two-hour Chicago storm from the IDF equation i = 60 / (t + 10 min)^0.8, in 5 min steps.</summary>
        private static ChicagoStormDataInput ChicagoInput(double peakingFactor)
        {
            // Every time here is in seconds. B is 600 s (10 min), the storm lasts 7200 s (2 h) and
            // steps every 300 s (5 min); A is in inches per hour.
            ChicagoStormDataInput input = new ChicagoStormDataInput();
            input.DataFormat = ChicagoStormDataFormatType.Equation;
            input.IntensityUnit = UnitConversionManager.UnitIndex.InchesPerHour;
            input.CoefficientA = 60.0;
            input.ConstantB = 600.0;
            input.ExponentC = 0.8;
            input.TotalDuration = 7200.0;
            input.TimeInterval = 300.0;
            // The fraction of the total duration before the peak: 0.375 puts it at 2700 s (45
            // min), and 1.0 puts it at the end.
            input.PeakingFactor = peakingFactor;
            return input;
        }

        [Fact]
        public void ChicagoStormFromIdfEquationPeaksAtItsPeakingFactor()
        {
            ChicagoStormDataInput input = ChicagoInput(0.375);
            ChicagoStormCalculator calculator = new ChicagoStormCalculator();
            NumericFormatter minutes = new NumericFormatter(1, "time", Unit.Minutes, "F", 1);
            // Validate gives null for a valid input and a message string otherwise, as the check
            // on A below shows.
            Assert.Null(calculator.Validate(input, minutes));

            ChicagoStormEventCurve curve = calculator.CalculateChicagoStormCurve(input);
            double[] intensities = curve.Intensities;
            // IndexOf finds the first sample equal to the maximum, so a flat top would report its
            // earliest step.
            int peak = Array.IndexOf(intensities, Max(intensities));
            // A sample's time is StartTime plus its index times Increment. The expected time is
            // 0.375 x 7200 = 2700 s.
            Assert.Equal(0.375 * 7200.0, curve.StartTime + peak * curve.Increment, 6);
            // At the peak the intensity is a / b^c, with b in minutes.
            Assert.Equal(60.0 / Math.Pow(10.0, 0.8), intensities[peak], 6);

            // The same input object is changed after use, so this rejection depends on A alone.
            input.CoefficientA = 0.0;
            Assert.Equal("A must be greater than zero.", calculator.Validate(input, minutes));
        }

        /// <summary>A Chicago storm peaking at its end (peaking factor 1) ends on its peak intensity, a / b^c.</summary>
        [Fact]
        public void AChicagoStormPeakingAtItsEndEndsOnItsPeak()
        {
            double[] intensities = new ChicagoStormCalculator().CalculateChicagoStormCurve(ChicagoInput(1.0)).Intensities;
            // With factor 1 the peak falls on the last step, so the last intensity is the same
            // 9.51 in/h.
            Assert.Equal(60.0 / Math.Pow(10.0, 0.8), intensities[intensities.Length - 1], 6);
        }

        /// <summary>
        /// A catchment's Tc given as one stored value and as a user-defined row of its Tc list: both are read in
        /// hours, as 086's Tc methods and the callers' conversion take them (15 min stayed 15 min, not 900).
        /// </summary>
        [Fact]
        public void StoredAndUserDefinedTcComeBackInTheCallersUnit()
        {
            MontanaDomainDataSet dataSet = NewModel();
            IDomainElementManager manager = dataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            int single = manager.Add();
            ((IEditField)manager.DomainElementField("TcComputeType", "Hydrologic")).SetValue(single, 0);
            ((IEditField)manager.DomainElementField("Hydrologic_TimeOfConcentration", "Hydrologic")).SetValue(single, 900.0);
            // 900 s read in minutes is 15. The null third argument is accepted on this path.
            Assert.Equal(15.0, TcDataListReader.Compute(single, dataSet, null, UnitConversionManager.UnitIndex.Minutes), 6);

            int listed = manager.Add();
            ((IEditField)manager.DomainElementField("TcComputeType", "Hydrologic")).SetValue(listed, 1);
            IEditField listField = (IEditField)manager.DomainElementField("TcDataList", "Hydrologic");
            ICollectionFieldListManager list = (ICollectionFieldListManager)listField.GetValue(listed);
            list.Add();
            ((IEditField)list.Field("TcMethodType")).SetValue(0, (int)Syrofen.Domain.StormSewer.TcMethodTypeEnum.UserDefined);
            ((IEditField)list.Field("UserDefinedTcType_TcValue")).SetValue(0, 900.0);
            listField.SetValue(listed, list);
            // The listed value is expected to convert like the stored one, giving 15 min.
            Assert.Equal(15.0, TcDataListReader.Compute(listed, dataSet, null, UnitConversionManager.UnitIndex.Minutes), 6);
        }

        /// <summary>
        /// The scenario's IDF equation with its durations in hours is tabled at the default durations in hours (5 min
        /// at 1/12 h), each at the equation's intensity for that duration.
        /// </summary>
        [Fact]
        public void AnIdfEquationInHoursIsTabledAtItsDurationsInHours()
        {
            // NewModel made a single storm group, so ElementIDs()[0] below is that group.
            MontanaDomainDataSet dataSet = NewModel();
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            ((IEditField)groups.SupportElementField("TableEquationType_DurationUnit")).SetValue(groups.ElementIDs()[0], (int)UnitConversionManager.UnitIndex.Hours);
            using (RainfallReader reader = new RainfallReader(dataSet))
            {
                IDFRainfallTimeSeries curve = (IDFRainfallTimeSeries)reader.ReadGlobalRainfall(dataSet.ScenarioManager.ActiveScenarioID);
                double[] durations;
                double[] intensities;
                curve.ToArray(out durations, out intensities);
                // The first default duration, 5 min, must come back as 5/60 h once the duration
                // unit is hours.
                Assert.Equal(5.0 / 60.0, durations[0], 9);
                // The tabled intensity must agree with the curve's own equation value for that
                // first duration.
                Assert.Equal(curve.ComputeIntensity(5.0), intensities[0], 9);
            }
        }

        /// <summary>
        /// Starts from double.MinValue, so an empty array gives MinValue, which IndexOf in the
        /// caller would not find (-1).
        /// </summary>
        private static double Max(double[] values)
        {
            double max = double.MinValue;
            foreach (double value in values)
                max = Math.Max(max, value);
            return max;
        }
    }
}
