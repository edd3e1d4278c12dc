/*
 * Adds one hydrograph load to a manhole, first as a sanitary load and then as an inflow, and
 * samples each one with its calculator at 0, 1 and 2 h. A private helper adds the load row and its
 * curve through the model's collection fields. The manhole and the active scenario's alternatives
 * are looked up in a fresh SQLite model before any load is added.
 */
using System;
using System.IO;

using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.StormSewer.Tests
{
    /// <summary>
    /// A manhole's loads in a storm-sewer model (139's schema, on SQLite) summed onto the run's
    /// time steps: its sanitary loads and its inflows, each an entered hydrograph.
    /// </summary>
    public class LoadResultTests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own temp folder, named by a GUID, for its model file.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "103-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public void Dispose()
        {
            // The source is closed before the folder is deleted, which releases the model file
            // inside it.
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>A hydrograph load (hydrograph 1) in the collection, with the given (seconds, flow) points.</summary>
        private static void AddHydrographLoad(IEditField loadsField, int manhole, string typeField, int type, string indexField, IEditField curveField, string pointField, params double[] points)
        {
            // Adds a load row of the given type and sets its hydrograph index to 1. That index
            // matches the curve field, which the caller fetches with
            // GetHydrographFieldFor(manhole, 1).
            ICollectionFieldListManager loads = (ICollectionFieldListManager)loadsField.GetValue(manhole);
            int load = loads.Add();
            ((IEditField)loads.Field(typeField)).SetValue(load, type);
            ((IEditField)loads.Field(indexField)).SetValue(load, 1);
            // The edited list is set back on the field for the same manhole, and the curve is
            // handled the same way below.
            loadsField.SetValue(manhole, loads);

            ICollectionFieldListManager curve = (ICollectionFieldListManager)curveField.GetValue(manhole);
            // The points are read as (time, flow) pairs, so their count must be even. With an odd
            // count, the final points[i + 1] runs past the array.
            for (int i = 0; i < points.Length; i += 2)
            {
                int row = curve.Add();
                ((IEditField)curve.Field(pointField + "Time")).SetValue(row, points[i]);
                ((IEditField)curve.Field(pointField + "Flow")).SetValue(row, points[i + 1]);
            }
            curveField.SetValue(manhole, curve);
        }

        [Fact]
        public void AHydrographOfOnePointGivesItsFlowAtItsTimeOnly()
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "loads103.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            int manhole = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            // The active scenario provides the alternative IDs that choose which loading and
            // inflow records the fields edit.
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;
            IScenario active = (IScenario)dataSet.ScenarioManager.Element(scenario);

            // 2 cfs at 1 h, sampled at 0, 1 and 2 h.
            double[] times = { 0, 3600, 7200 };
            int sanitary = active.AlternativeID((int)AlternativeType.SanitaryLoadingAlternative);
            ISanitaryLoadsCollectionField loads = (ISanitaryLoadsCollectionField)dataSet.FieldManager.AlternativeField("SanitaryLoads", "SanitaryLoading", "Manhole", sanitary);
            AddHydrographLoad(loads, manhole, "LoadDefinition", (int)LoadDefinitionEnum.SanitaryHydrographType, "SanitaryHydrographType_HydrographIndex",
                loads.GetHydrographFieldFor(manhole, 1), "SanitaryInflowHydrographCurve_SanitaryHyd", 3600, 2.0);
            // A single point of 2 cfs at 3600 s gives 2 at the 3600 s sample and 0 at 0 s and 7200
            // s, so the load has no flow before or after its point.
            Assert.Equal(new[] { 0.0, 2, 0 }, new CalculatedSanitaryLoadsResult(dataSet, DomainElementType.ManholeElementManager).Solve(manhole, scenario, times, false));

            int inflows = active.AlternativeID((int)AlternativeType.InfiltrationAndInflowAlternative);
            IInflowListCollectionField inflowList = (IInflowListCollectionField)dataSet.FieldManager.AlternativeField("InflowList", "InfiltrationAndInflow", "Manhole", inflows);
            AddHydrographLoad(inflowList, manhole, "InflowType", (int)InflowTypeEnum.HydrographLoadType, "HydrographLoadType_HydrographIndex",
                inflowList.GetHydrographFieldFor(manhole, 1), "InflowHydrographList_Hydrograph", 3600, 2.0);
            // The same single-point curve entered as an inflow gives the same samples, 0, 2 and 0.
            Assert.Equal(new[] { 0.0, 2, 0 }, new CalculatedLocalInflowResult(dataSet).Solve(manhole, scenario, times));
        }
    }
}
