using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Tests
{
    public class PondRouteTests : IDisposable
    {
        private readonly PondModel m_model = new PondModel();

        public void Dispose()
        {
            m_model.Dispose();
        }

        /// <summary>
        /// A made inflow hydrograph (a triangle, 20 cfs at 2 h over 6 h) drains into a pond whose
        /// composite outlet is a standpipe riser spilling into a culvert; the routed pond's peak
        /// outflow and peak stage are read back from the results file with the 089 reader. The pond
        /// is 085's own test pond, so the same expectations hold.
        /// </summary>
        [Fact]
        public void PondWithRiserAndCulvertAttenuatesTheInflow()
        {
            int pond = AddPondWithInflow();
            int outlet = AddRiserAndCulvertRoute(pond);

            string resultsFile = new EngineRun(m_model.DataSet, m_model.ScenarioID).Run();

            var reader = new HHResultsFileReader(resultsFile, m_model.DataSet);
            Assert.True(reader.Open());
            var ponds = (IPondFileSectionReader)reader.GetSectionOfType(OutputSectionType.Ponds);
            double peakOut = ponds.GetPeakOutflow(pond), peakStage = ponds.GetPeakElevation(pond);
            double volumeIn = ponds.GetHYGVolumeIn(pond), volumeOut = ponds.GetHydrographVolumeOut(pond);
            var rating = ((IOutletStructureFileSectionReader)reader.GetSectionOfType(OutputSectionType.OutletStructures)).ReadCompositeRatingTable(outlet)[0].RatingCurve;
            reader.Close();

            // Above the riser crest and attenuated below the 20 cfs inflow peak; at the peak stage
            // the outflow is what the composite rating gives.
            Assert.InRange(peakStage, 104.0, 110.0);
            Assert.InRange(peakOut, 1.0, 19.0);
            int k = 0;
            while (rating[k + 1].PondWaterSurfaceElevation < peakStage) k++;
            double rated = rating[k].Flow + (peakStage - rating[k].PondWaterSurfaceElevation) / 0.5 * (rating[k + 1].Flow - rating[k].Flow);
            Assert.Equal(rated, peakOut, 1);
            // All but the 44,000 cubic feet below the crest leaves the pond.
            Assert.Equal(216000.0, volumeIn, 0);
            Assert.InRange(volumeOut, volumeIn - 44000 - 500, volumeIn - 44000 + 500);
        }

        /// <summary>
        /// A composite outlet whose headwater range has a minimum but no maximum is refused before
        /// the run, with the outlet's range message.
        /// </summary>
        [Fact]
        public void CompositeOutletWithoutAHeadwaterMaximumIsRefused()
        {
            int pond = AddPondWithInflow();
            int outlet = AddRiserAndCulvertRoute(pond);
            m_model.Set(SupportElementType.CompositeOutletStructureElementManager, "UserDefinedType_Maximum", outlet, null);

            var run = new EngineRun(m_model.DataSet, m_model.ScenarioID);
            EngineFatalErrorException refused = Assert.Throws<EngineFatalErrorException>(() => run.Run());

            Assert.Contains(refused.UserNotifications, n => n.MessageKey == "OutletStructureHWRangeInvalid" && n.ElementId == outlet);
        }

        /// <summary>A pond that no route leaves: the engine routes it as a retention pond and says so.</summary>
        [Fact]
        public void PondWithNoOutletIsAReportedRetentionPond()
        {
            int pond = AddPondWithInflow();

            string resultsFile = new EngineRun(m_model.DataSet, m_model.ScenarioID).Run();

            var reader = new HHResultsFileReader(resultsFile, m_model.DataSet);
            Assert.True(reader.Open());
            var ponds = (IPondFileSectionReader)reader.GetSectionOfType(OutputSectionType.Ponds);
            double peakOut = ponds.GetPeakOutflow(pond), peakStage = ponds.GetPeakElevation(pond);
            var warnings = ((ICalculationMessagesFileSectionReader)reader.GetSectionOfType(OutputSectionType.CalculationMessages)).ReadWarningMessages();
            reader.Close();

            // The 216,000 cubic feet of inflow fill the 170,000 cubic feet pond to its top with
            // nothing let out, and the engine warns that the basin's volume is insufficient.
            Assert.Equal(0.0, peakOut);
            Assert.Equal(110.0, peakStage, 3);
            Assert.Contains(warnings, w => w.MessageKey == WarningMessageKeys.DETENTION_BASIN_INSUFF_VOLUME.ToString() && w.ElementId == pond);
        }

        /// <summary>
        /// A pond route from an outlet structure that names no pond is refused before the run, with
        /// the network's message for that structure.
        /// </summary>
        [Fact]
        public void RouteFromAnOutletStructureWithoutAPondIsRefused()
        {
            AddPondWithInflow();
            int structure = m_model.AddElement(DomainElementType.PondOutletStructureElementManager, "Outlet structure");
            int outfall = m_model.AddElement(DomainElementType.OutfallElementManager, "Outfall");
            int route = m_model.AddElement(DomainElementType.PondRouteElementManager, "Pond route");
            m_model.Connect(DomainElementType.PondRouteElementManager, route, structure, outfall);

            var run = new EngineRun(m_model.DataSet, m_model.ScenarioID);
            EngineFatalErrorException refused = Assert.Throws<EngineFatalErrorException>(() => run.Run());

            Assert.Contains(refused.UserNotifications, n => n.MessageKey == "NetworkTopologyPondOutletNoUpstreamPondIsSelected" && n.ElementId == structure);
        }

        /// <summary>
        /// The scenario's storm, the IDF curve i = 100 / (t + 10)^0.8 (t in hours), is loaded as a
        /// table over hours whose one-hour intensity is the curve's at one hour.
        /// </summary>
        [Fact]
        public void IdfCurveStormIsTabulatedOverHours()
        {
            int catchment = m_model.AddElement(DomainElementType.CatchmentElementManager, "Catchment");

            IRainfallCurve curve = new RainfallDataLoader(m_model.DataSet, new GenericNumericalEngineInput(m_model.DataSet, true)).LoadRainfall(catchment, m_model.ScenarioID);

            Assert.Equal(100 / Math.Pow(10 + 1.0, 0.8), curve.InterpolateValueAt(1.0, InterpolationOptionType.NoExtrapolation), 6);
        }

        /// <summary>
        /// A pond route from the pond's outlet structure to an outfall, its composite outlet a
        /// standpipe riser (crest 104 ft) spilling into a culvert that flows to the tailwater;
        /// the headwater range 100 ft to 110 ft. Returns the composite outlet.
        /// </summary>
        private int AddRiserAndCulvertRoute(int pond)
        {
            int structure = m_model.AddElement(DomainElementType.PondOutletStructureElementManager, "Outlet structure");
            int outfall = m_model.AddElement(DomainElementType.OutfallElementManager, "Outfall");
            int route = m_model.AddElement(DomainElementType.PondRouteElementManager, "Pond route");
            int outlet = m_model.AddSupport(SupportElementType.CompositeOutletStructureElementManager, "Outlet");
            m_model.Set(DomainElementType.PondOutletStructureElementManager, "Physical", "Physical_UpstreamPondID", structure, pond);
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
            return outlet;
        }

        /// <summary>
        /// A pond over an elevation-volume table (100 ft to 110 ft, cubic feet) that a catchment
        /// drains into, its runoff a made triangular hydrograph every 10 min over 6 h.
        /// </summary>
        private int AddPondWithInflow()
        {
            int pond = m_model.AddElement(DomainElementType.PondElementManager, "Pond");
            m_model.Set(DomainElementType.PondElementManager, "Physical", "VolumeType", pond, (int)VolumeType.Elevation_Volume);
            m_model.Set(DomainElementType.PondElementManager, "InitialCondition", "UserDefinedWSElevationType_StartingWSElevation", pond, 100.0);
            IEditField tableField = (IEditField)m_model.DataSet.DomainElementManager((int)DomainElementType.PondElementManager).DomainElementField("ElevationVolumeListItem", "Physical");
            ICollectionFieldListManager table = (ICollectionFieldListManager)tableField.GetValue(pond);
            double[] cumulative = { 0, 8000, 18000, 30000, 44000, 60000, 78000, 98000, 120000, 144000, 170000 };
            for (int i = 0; i < cumulative.Length; i++)
            {
                table.Add();
                SetRow(table, i, "ElevationVolumeListItem_PondElevation", 100.0 + i, "ElevationVolumeListItem_PondVolume", cumulative[i]);
            }
            tableField.SetValue(pond, table);

            int hydrograph = m_model.AddSupport(SupportElementType.HydrographManager, "Inflow");
            m_model.Set(SupportElementType.HydrographManager, "Hydrographs_Increment", hydrograph, 600.0);
            m_model.Set(SupportElementType.HydrographManager, "Hydrographs_EndTime", hydrograph, 21600.0);
            IEditField flowsField = (IEditField)m_model.DataSet.FieldManager.SupportElementField("HydrographCollection", (int)SupportElementType.HydrographManager);
            ICollectionFieldListManager flows = (ICollectionFieldListManager)flowsField.GetValue(hydrograph);
            for (int i = 0; i <= 36; i++)
            {
                double hours = i / 6.0;
                flows.Add();
                SetRow(flows, i, "HydrographCollection_Flow", hours <= 2 ? 20.0 * hours / 2 : Math.Max(0, 20.0 * (6 - hours) / 4));
            }
            flowsField.SetValue(hydrograph, flows);

            int catchment = m_model.AddElement(DomainElementType.CatchmentElementManager, "Catchment");
            m_model.Set(DomainElementType.CatchmentElementManager, "Hydrologic", "RunoffMethodType", catchment, (int)RunoffMethodTypeEnum.UserDefinedHydrograph);
            m_model.Set(DomainElementType.CatchmentElementManager, "Hydrologic", "Hydrologic_OutflowNode", catchment, pond);
            m_model.Set(DomainElementType.CatchmentElementManager, "RainfallRunoff", "RainfallRunoff_RainfallHydrographID", catchment, hydrograph);
            return pond;
        }

        /// <summary>Sets a row's fields (name, value pairs).</summary>
        private static void SetRow(ICollectionFieldListManager list, int row, params object[] values)
        {
            for (int i = 0; i < values.Length; i += 2)
                ((IEditField)list.Field((string)values[i])).SetValue(row, values[i + 1]);
        }
    }
}
