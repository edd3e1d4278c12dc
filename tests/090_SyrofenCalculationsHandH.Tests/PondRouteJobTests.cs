using System;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.HandH.Calculations.Hydraulics.Routing;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.HandH.Tests
{
    // The storm-sewer enumerations (139), not 137's root-namespace copies of the same names.
    using PondOutletDataTypeEnum = Syrofen.Domain.StormSewer.PondOutletDataTypeEnum;
    using OutletStructureType = Syrofen.Domain.StormSewer.OutletStructureType;
    using RiserType = Syrofen.Domain.StormSewer.RiserType;
    using CulvertType = Syrofen.Domain.StormSewer.CulvertType;

    /// <summary>
    /// The pond routing job: PondRouteCalculator routes a made inflow hydrograph through a made pond whose outlet
    /// structure drains, through a composite outlet (a riser spilling into a culvert), to an outfall.
    /// </summary>
    public class PondRouteJobTests : IDisposable
    {
        private readonly PondModel m_model = new PondModel();

        public void Dispose()
        {
            m_model.Dispose();
        }

        /// <summary>
        /// A made triangular inflow (20 cfs at 2 h, every 0.1 h over 6 h) into a pond over an elevation-volume table
        /// (100 ft to 110 ft) whose outlet structure drains through a riser (crest 104 ft) into a culvert to an outfall:
        /// PondRouteCalculator runs it through the storm-sewer H&amp;H engine (registered for the pond model's
        /// PondPackNumericalEngine, with the storm-sewer fields the pond route loaders read), and the route's results
        /// file keeps the pond's peak stage above the crest and its peak outflow below the inflow's.
        /// </summary>
        [Fact]
        public void APondWithARiserAndCulvertAttenuatesTheInflow()
        {
            m_model.AddSchema(typeof(PondRouteJobTests).Assembly, "PondRouteEngineSchema.txt");
            m_model.ShareField("Physical", "PondOutletDataType", "PondOutletStructure");
            m_model.AddCollectionField("Physical", "ElevationVolumeListItem", "ElevationVolumeListItem_VoidSpace", Syrofen.Support.Units.UnitConversionManager.UnitIndex.PercentPercent, 100.0);
            int pond = m_model.AddElement(DomainElementType.PondElementManager, "Pond");
            m_model.Set(DomainElementType.PondElementManager, "Physical", "VolumeType", pond, (int)DynamicVolumeType.StageStorageTable);
            m_model.Set(DomainElementType.PondElementManager, "Physical", "PondInfiltrationMethod", pond, 2);
            IEditField tableField = (IEditField)m_model.DataSet.DomainElementManager((int)DomainElementType.PondElementManager).DomainElementField("ElevationVolumeListItem", "Physical");
            ICollectionFieldListManager table = (ICollectionFieldListManager)tableField.GetValue(pond);
            double[] cumulative = { 0, 8000, 18000, 30000, 44000, 60000, 78000, 98000, 120000, 144000, 170000 };
            for (int i = 0; i < cumulative.Length; i++)
            {
                table.Add();
                SetRow(table, i, "ElevationVolumeListItem_PondElevation", 100.0 + i, "ElevationVolumeListItem_PondVolume", cumulative[i]);
            }
            tableField.SetValue(pond, table);

            int structure = m_model.AddElement(DomainElementType.PondOutletStructureElementManager, "Outlet structure");
            int outfall = m_model.AddElement(DomainElementType.OutfallElementManager, "Outfall");
            int route = m_model.AddElement(DomainElementType.PondRouteElementManager, "Pond route");
            int outlet = m_model.AddSupport(SupportElementType.CompositeOutletStructureElementManager, "Outlet");
            m_model.Set(DomainElementType.PondOutletStructureElementManager, "Physical", "Physical_UpstreamPondID", structure, pond);
            m_model.Set(DomainElementType.PondOutletStructureElementManager, "Physical", "PondCompositeOutletType_CompositeOutletStrucuteID", structure, outlet);
            m_model.Set(DomainElementType.PondOutletStructureElementManager, "Physical", "PondOutletDataType", structure, (int)PondOutletDataTypeEnum.Composite);
            m_model.Connect(DomainElementType.PondRouteElementManager, route, structure, outfall);
            m_model.Set(DomainElementType.PondRouteElementManager, "Physical", "PondOutletDataType", route, (int)PondOutletDataTypeEnum.Composite);
            m_model.Set(DomainElementType.PondRouteElementManager, "Physical", "PondCompositeOutletType_CompositeOutletStrucuteID", route, outlet);

            IEditField outletList = (IEditField)m_model.DataSet.FieldManager.SupportElementField("OutletStructureList", (int)SupportElementType.CompositeOutletStructureElementManager);
            ICollectionFieldListManager outlets = (ICollectionFieldListManager)outletList.GetValue(outlet);
            outlets.Add();
            outlets.Add();
            SetRow(outlets, 0, "OutletStructureType", (int)OutletStructureType.Riser, "RiserType", (int)RiserType.Circular,
                "OutletStructureList_OutletID", "R1", "OutletStructureList_DownstreamOutletID", "C1", "OutletStructureList_Elevation", 104.0,
                "StandPipeType_Diameter", 2.0, "RiserType_WeirCoefficient", 3.0, "RiserType_OrificeCoefficient", 0.6);
            SetRow(outlets, 1, "OutletStructureType", (int)OutletStructureType.Culvert, "CulvertType", (int)CulvertType.Circular,
                "OutletStructureList_OutletID", "C1", "OutletStructureList_DownstreamOutletID", "TW", "CircularType_Diameter", 1.5,
                "CulvertType_UpstreamInvert", 100.0, "CulvertType_DownstreamInvert", 99.5, "CulvertType_Length", 50.0,
                "CulvertType_K", 0.0098, "CulvertType_M", 2.0, "CulvertType_C", 0.0398, "CulvertType_Y", 0.67,
                "CulvertType_HWDEndUnsubmerged", 1.0, "CulvertType_HWDBeginSubmerged", 1.2);
            outletList.SetValue(outlet, outlets);
            m_model.Set(SupportElementType.CompositeOutletStructureElementManager, "UserDefinedType_Minimum", outlet, 100.0);
            m_model.Set(SupportElementType.CompositeOutletStructureElementManager, "UserDefinedType_Maximum", outlet, 110.0);

            // The route takes its inflow alone: the scenario has no storm of its own.
            IScenario scenario = (IScenario)m_model.DataSet.ScenarioManager.Element(m_model.ScenarioID);
            ((IEditField)m_model.DataSet.FieldManager.SystemRecordField("SystemStormEventID", (int)AlternativeType.RainfallRunoffAlternative))
                .SetValue(scenario.AlternativeID((int)AlternativeType.RainfallRunoffAlternative), string.Empty);

            // A triangle every 0.1 h over 6 h: 20 cfs at 2 h.
            double[] inflow = new double[61];
            for (int i = 0; i < inflow.Length; i++)
            {
                double hours = i / 10.0;
                inflow[i] = hours <= 2 ? 20.0 * hours / 2 : Math.Max(0, 20.0 * (6 - hours) / 4);
            }

            INumericalEngineInput input = new GenericNumericalEngineInput(m_model.DataSet, false);
            input.SetActiveScenario(m_model.ScenarioID, null);
            IPondRouteResults series = new PondRouteCalculator(m_model.DataSet, input).Calculate(pond, inflow, 0.1, 6.0, 100.0);

            // The route's results file (the pond's .prt beside the model), read back with 089's reader.
            var reader = new HHResultsFileReader(OutputFileLibrary.PondRouteFilename(m_model.DataSet, m_model.ScenarioID, pond), m_model.DataSet);
            Assert.True(reader.Open());
            var ponds = (IPondFileSectionReader)reader.GetSectionOfType(OutputSectionType.Ponds);
            double peakOut = ponds.GetPeakOutflow(pond), peakStage = ponds.GetPeakElevation(pond), volumeIn = ponds.GetHYGVolumeIn(pond);
            reader.Close();

            // The 216,000 cubic feet of inflow raise the pond above the riser crest (104 ft), and the outflow peaks
            // below the inflow's 20 cfs.
            Assert.Equal(216000.0, volumeIn, 0);
            Assert.InRange(peakStage, 104.0, 110.0);
            Assert.InRange(peakOut, 1.0, 19.0);

            // The series the calculator returns are the routed ones: its outflow peaks where the results file's does
            // (below the inflow's), and the stage and volume rise above the riser crest (104 ft, 44,000 cubic feet).
            Assert.Equal(inflow.Length, series.Outflow.Length);
            Assert.Equal(peakOut, Max(series.Outflow), 2);
            Assert.InRange(Max(series.Elevation), 104.0, 110.0);
            Assert.InRange(Max(series.Volume), 44000.0, 170000.0);
        }

        private static double Max(double[] values)
        {
            double max = double.MinValue;
            foreach (double value in values)
                max = Math.Max(max, value);
            return max;
        }

        /// <summary>Sets a row's fields (name, value pairs).</summary>
        private static void SetRow(ICollectionFieldListManager list, int row, params object[] values)
        {
            for (int i = 0; i < values.Length; i += 2)
                ((IEditField)list.Field((string)values[i])).SetValue(row, values[i + 1]);
        }
    }
}
