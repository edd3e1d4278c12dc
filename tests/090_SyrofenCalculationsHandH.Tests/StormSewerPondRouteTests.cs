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
    using PondOutletDataTypeEnum = Syrofen.Domain.StormSewer.PondOutletDataTypeEnum;
    using OutletStructureType = Syrofen.Domain.StormSewer.OutletStructureType;
    using RiserType = Syrofen.Domain.StormSewer.RiserType;
    using CulvertType = Syrofen.Domain.StormSewer.CulvertType;

    /// <summary>
    /// A storm-sewer model's (139's) pond computed through 090's pond route adapter, as the storm-sewer engines
    /// (084's GVF network) ask PondRouteCalculator for it: the pond drains through its pond outlet structure and a
    /// conduit to an outfall. The composite outlet structure, the pond's elevation-volume table and infiltration and
    /// the pond outlet structure's outlet kind are the fields of 139's schema.
    /// </summary>
    public class StormSewerPondRouteTests : IDisposable
    {
        private readonly StormSewerModel m_model = new StormSewerModel();

        public void Dispose()
        {
            m_model.Dispose();
        }

        /// <summary>
        /// A made triangular inflow (20 cfs at 2 h, every 0.1 h over 6 h) into a pond over an elevation-volume table
        /// (100 ft to 110 ft) whose outlet structure's composite outlet is a riser (crest 104 ft) spilling into a culvert:
        /// the route's results file, read back with 089's reader, keeps a peak stage above the crest and a peak outflow
        /// below the inflow's, and the calculator returns the routed series.
        /// </summary>
        [Fact]
        public void AStormSewerPondWithARiserAndCulvertAttenuatesTheInflow()
        {
            int pond = Add(DomainElementType.PondElementManager, "Pond");
            m_model.Set(DomainElementType.PondElementManager, "Physical", "VolumeType", pond, (int)global::VolumeTypeEnum.ElevationVolumeType);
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

            int structure = Add(DomainElementType.PondOutletStructureElementManager, "Outlet structure");
            int outfall = Add(DomainElementType.OutfallElementManager, "Outfall");
            int conduit = Add(DomainElementType.ConduitElementManager, "CO-1");
            m_model.Connect(DomainElementType.ConduitElementManager, conduit, structure, outfall);
            int outlet = m_model.AddSupport(SupportElementType.CompositeOutletStructureElementManager, "Outlet");
            m_model.Set(DomainElementType.PondOutletStructureElementManager, "Physical", "Physical_UpstreamPondID", structure, pond);
            m_model.Set(DomainElementType.PondOutletStructureElementManager, "Physical", "PondCompositeOutletType_CompositeOutletStrucuteID", structure, outlet);
            m_model.Set(DomainElementType.PondOutletStructureElementManager, "Physical", "PondOutletDataType", structure, (int)PondOutletDataTypeEnum.Composite);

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
            m_model.SetRainfallSystemValue("SystemStormEventID", string.Empty);

            double[] inflow = new double[61];
            for (int i = 0; i < inflow.Length; i++)
            {
                double hours = i / 10.0;
                inflow[i] = hours <= 2 ? 20.0 * hours / 2 : Math.Max(0, 20.0 * (6 - hours) / 4);
            }

            INumericalEngineInput input = new GenericNumericalEngineInput(m_model.DataSet, false);
            input.SetActiveScenario(m_model.ScenarioID, null);
            var calculator = new PondRouteCalculator(m_model.DataSet, input);
            IPondRouteResults series = calculator.Calculate(pond, inflow, 0.1, 6.0, 100.0);
            Assert.Empty(System.Linq.Enumerable.Where(calculator.Messages, m => m.Level == Syrofen.Support.User.NotificationLevel.Error));

            var reader = new HHResultsFileReader(OutputFileLibrary.PondRouteFilename(m_model.DataSet, m_model.ScenarioID, pond), m_model.DataSet);
            Assert.True(reader.Open());
            var ponds = (IPondFileSectionReader)reader.GetSectionOfType(OutputSectionType.Ponds);
            double peakOut = ponds.GetPeakOutflow(pond), peakStage = ponds.GetPeakElevation(pond), volumeIn = ponds.GetHYGVolumeIn(pond);
            reader.Close();

            Assert.Equal(216000.0, volumeIn, 0);
            Assert.InRange(peakStage, 104.0, 110.0);
            Assert.InRange(peakOut, 1.0, 19.0);
            Assert.Equal(peakOut, Max(series.Outflow), 2);
            Assert.InRange(Max(series.Elevation), 104.0, 110.0);
        }

        /// <summary>
        /// A pond's volume at an elevation, as 084's GVF network asks PondRouteCalculator for it (PondVoumeAt runs the
        /// H&amp;H engine's volume table run on the pond and opens the pond volume file it writes): a stage-storage pond
        /// takes the volume between two rows of its elevation-volume table, in cubic feet.
        /// </summary>
        [Fact]
        public void APondsVolumeAtAnElevationIsReadOffItsElevationVolumeTable()
        {
            int pond = Add(DomainElementType.PondElementManager, "Pond");
            m_model.Set(DomainElementType.PondElementManager, "Physical", "VolumeType", pond, (int)global::VolumeTypeEnum.ElevationVolumeType);
            m_model.Set(DomainElementType.PondElementManager, "Physical", "PondInfiltrationMethod", pond, 2);
            IEditField tableField = (IEditField)m_model.DataSet.DomainElementManager((int)DomainElementType.PondElementManager).DomainElementField("ElevationVolumeListItem", "Physical");
            ICollectionFieldListManager table = (ICollectionFieldListManager)tableField.GetValue(pond);
            for (int i = 0; i < 3; i++)
            {
                table.Add();
                SetRow(table, i, "ElevationVolumeListItem_PondElevation", 100.0 + i, "ElevationVolumeListItem_PondVolume", 10000.0 * i * (i + 1));
            }
            tableField.SetValue(pond, table);

            INumericalEngineInput input = new GenericNumericalEngineInput(m_model.DataSet, false);
            input.SetActiveScenario(m_model.ScenarioID, null);
            var calculator = new PondRouteCalculator(m_model.DataSet, input);

            Assert.Equal(40000.0, calculator.PondVoumeAt(pond, 101.5), 0);
            Assert.Empty(calculator.Messages);
        }

        /// <summary>
        /// A pond whose pond outlet structure no conduit leaves is not routed: the calculator returns no series and the
        /// PondOutletsNotFullyConnected error for the pond.
        /// </summary>
        [Fact]
        public void APondWhoseOutletStructureNoConduitLeavesIsNotRouted()
        {
            int pond = Add(DomainElementType.PondElementManager, "Pond");
            int structure = Add(DomainElementType.PondOutletStructureElementManager, "Outlet structure");
            m_model.Set(DomainElementType.PondOutletStructureElementManager, "Physical", "Physical_UpstreamPondID", structure, pond);

            INumericalEngineInput input = new GenericNumericalEngineInput(m_model.DataSet, false);
            input.SetActiveScenario(m_model.ScenarioID, null);
            var calculator = new PondRouteCalculator(m_model.DataSet, input);
            IPondRouteResults series = calculator.Calculate(pond, new double[61], 0.1, 6.0, 100.0);

            Assert.Empty(series.Outflow);
            var message = Assert.Single(calculator.Messages);
            Assert.Equal(Syrofen.Support.User.MessageKeys.PondOutletsNotFullyConnected.ToString(), message.MessageKey);
            Assert.Equal(pond, message.ElementId);
        }

        private int Add(DomainElementType type, string label)
        {
            int id = m_model.AddElement(type, label);
            m_model.Set(type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            return id;
        }

        private static double Max(double[] values)
        {
            double max = double.MinValue;
            foreach (double value in values)
                max = Math.Max(max, value);
            return max;
        }

        private static void SetRow(ICollectionFieldListManager list, int row, params object[] values)
        {
            for (int i = 0; i < values.Length; i += 2)
                ((IEditField)list.Field((string)values[i])).SetValue(row, values[i + 1]);
        }
    }
}
