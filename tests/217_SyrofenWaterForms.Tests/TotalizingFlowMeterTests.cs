using System;
using System.IO;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// A totalizing flow meter of a water project (138's model, opened by the water application
    /// model as the other tests do), computed through its editor's form model: each element type's
    /// calculator in the form model's table sums the flows of its elements over the meter's time
    /// window into forward and reverse volumes, and the meter keeps the totals.
    /// </summary>
    public class TotalizingFlowMeterTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217cv-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;

        public TotalizingFlowMeterTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            m_water.Source.BeginSchemaEdit();
            INumericalEngineType engine = m_water.DataSet.DomainDataSetType().NumericalEngineType("EpaNetEngine");
            engine.CalculationAssemblyName = typeof(PlayedWaterEngine).Assembly.GetName().Name;
            engine.CalculationClassName = typeof(PlayedWaterEngine).FullName;
            m_water.Source.EndSchemaEdit();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Meters.wtg"));
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void TheMeterTotalsForwardAndReverseVolumesOverItsTimeWindow()
        {
            IDomainDataSet dataSet = ((IDomainProject)m_model.ProjectManager.CurrentProject).DomainDataSet;
            TotalizingFlowMeterElement meter = new TotalizingFlowMeterElement(() => dataSet) { StartTimeIndex = 0, StopTimeIndex = 3 };
            double[] times = { 0, 3600, 7200, 10800 };

            using (TotalizingFlowMeterSingleElementEditorFormModel formModel = new TotalizingFlowMeterSingleElementEditorFormModel(false, meter, m_model, null, null))
            {
                // Two pipes (flows in cfs at each time) and a pump.
                formModel.TotalizingFlowMeterTable.AddNewCalculator((int)WaterDomainElementType.Pipe,
                    new ArrayList { new double[] { 2, 2, -1, 5 }, new double[] { 1, 1, 1, 1 } }, times);
                formModel.TotalizingFlowMeterTable.AddNewCalculator((int)WaterDomainElementType.Pump,
                    new ArrayList { new double[] { 0.5, double.NaN, 0.5, 0.5 } }, times);
                formModel.TotalizingFlowMeterTable.Compute(meter.StartTimeIndex, meter.StopTimeIndex, null, true);

                // Each step's volume is its starting flow over the step; the flow at the stop time starts no step.
                Assert.Equal(2 * 3600 + 2 * 3600 + 3 * 3600 + 0.5 * 3600 + 0.5 * 3600, meter.TotalPositiveVolume, 6);
                Assert.Equal(3600, meter.TotalNegativeVolume, 6);

                // A window that ends where it starts holds no volume.
                formModel.TotalizingFlowMeterTable.Compute(2, 2, null, true);
                Assert.Equal(0, meter.TotalPositiveVolume);
                Assert.Equal(0, meter.TotalNegativeVolume);
            }
        }

        [Fact]
        public void AWindowFromTheLastTimeToTheEndOfTheRunHoldsNoVolume()
        {
            IDomainDataSet dataSet = ((IDomainProject)m_model.ProjectManager.CurrentProject).DomainDataSet;
            // The meter's stop index counts the times of a longer run than the one computed now.
            TotalizingFlowMeterElement meter = new TotalizingFlowMeterElement(() => dataSet) { StartTimeIndex = 3, StopTimeIndex = 4 };
            double[] times = { 0, 3600, 7200, 10800 };

            using (TotalizingFlowMeterSingleElementEditorFormModel formModel = new TotalizingFlowMeterSingleElementEditorFormModel(false, meter, m_model, null, null))
            {
                formModel.TotalizingFlowMeterTable.AddNewCalculator((int)WaterDomainElementType.Pipe,
                    new ArrayList { new double[] { 2, 2, -1, 5 } }, times);
                formModel.TotalizingFlowMeterTable.Compute(meter.StartTimeIndex, meter.StopTimeIndex, null, true);

                Assert.Equal(0, meter.TotalPositiveVolume);
                Assert.Equal(0, meter.TotalNegativeVolume);
            }
        }
    }
}
