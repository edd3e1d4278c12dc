using System.Collections.Generic;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Xunit;
using Syrofen.Calculations.Melrevik.Tests;

namespace Syrofen.Calculations.Melrevik.Domain.Tests
{
    /// <summary>
    /// The first job: two catchments with rational runoff draining to two catch basins on a gutter and
    /// conduit network with an outfall, under a stored duration-intensity (IdfTable) storm, computed by the data
    /// set's GVF engine behind the licence check (the tests' permission, as GvfComputeTests runs it).
    /// </summary>
    public class RationalNetworkTests
    {
        private static void Structure(StormSewerModel model, DomainElementType type, int id, double invert, double rim)
        {
            model.Set(type, "Physical", "Physical_InvertElevation", id, invert);
            model.Set(type, "Physical", "Physical_RimElevation", id, rim);
            model.Set(type, "Physical", "Physical_GroundElevation", id, rim);
        }

        private static int Conduit(StormSewerModel model, string label, int from, int to, double up, double down)
        {
            int conduit = model.AddConduit(label, from, to);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit, up);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_DownstreamInvert", conduit, down);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_IsUserDefinedLength", conduit, true);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_UserDefinedLength", conduit, 200.0);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit, 1.5);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", conduit, 0.013);
            return conduit;
        }

        private static void Catchment(StormSewerModel model, string label, int catchBasin, double acres)
        {
            int catchment = model.AddElement(DomainElementType.CatchmentElementManager, label);
            model.Set(DomainElementType.CatchmentElementManager, "Hydrologic", "Hydrologic_OutflowNode", catchment, catchBasin);
            model.Set(DomainElementType.CatchmentElementManager, "Hydrologic", "Hydrologic_Area", catchment, acres);
            model.Set(DomainElementType.CatchmentElementManager, "Hydrologic", "RunoffMethodType", catchment, (int)global::RunoffMethodTypeEnum.RationalMethodType);
            model.Set(DomainElementType.CatchmentElementManager, "Hydrologic", "RationalMethodType_RationalCCoefficient", catchment, 0.5);
            // The time of concentration as the catchment reader takes it (102's Tc list reader): the Tc list's
            // user-defined Tc under the Advanced Tc input.
            model.Set(DomainElementType.CatchmentElementManager, "Hydrologic", "TcComputeType", catchment, (int)TCInputTypeEnum.Advanced);
            IEditField tcField = (IEditField)model.DataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).DomainElementField("TcDataList", "Hydrologic");
            ICollectionFieldListManager tcList = (ICollectionFieldListManager)tcField.GetValue(catchment);
            tcList.Add();
            ((IEditField)tcList.Field("TcMethodType")).SetValue(0, (int)global::TcMethodTypeEnum.UserDefinedTcType);
            ((IEditField)tcList.Field("UserDefinedTcType_TcValue")).SetValue(0, 15.0);
            tcField.SetValue(catchment, tcList);
        }

        /// <summary>The scenario's storm: a 10-year IdfTable group, 6 in/h at 5 min, 4 at 15 min, 2 at 60 min.</summary>
        private static void Storm(StormSewerModel model)
        {
            ISupportElementManager groups = model.DataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            int group = groups.Add();
            ((IEditField)groups.ModelingElementField("Label")).SetValue(group, "Storms");
            ((IEditField)groups.SupportElementField("StormEventGroupType")).SetValue(group, (int)StormEventGroupTypeEnum.IdfTable);
            IEditField stormsField = (IEditField)groups.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager storms = (ICollectionFieldListManager)stormsField.GetValue(group);
            storms.Add();
            string guid = System.Guid.NewGuid().ToString();
            ((IEditField)storms.Field("StormEventsCollection_StormIdentifier")).SetValue(0, guid);
            ((IEditField)storms.Field("StormEventsCollection_Label")).SetValue(0, "10-year");
            ((IEditField)storms.Field("StormEventsCollection_ReturnEvent")).SetValue(0, 10.0);
            ICollectionFieldListManager idf = (ICollectionFieldListManager)storms.Field("IDFCurve").GetValue(0);
            double[,] rows = { { 5.0, 6.0 }, { 15.0, 4.0 }, { 60.0, 2.0 } };
            for (int row = 0; row < rows.GetLength(0); row++)
            {
                idf.Add();
                ((IEditField)idf.Field("IDFCurve_IDFTime")).SetValue(row, rows[row, 0]);
                ((IEditField)idf.Field("IDFCurve_IDFIntensity")).SetValue(row, rows[row, 1]);
            }
            ((IEditField)storms.Field("IDFCurve")).SetValue(0, idf);
            stormsField.SetValue(group, storms);
            IScenario scenario = (IScenario)model.DataSet.ScenarioManager.Element(model.ScenarioID);
            int rainfallRunoff = scenario.AlternativeID((int)AlternativeType.RainfallRunoffAlternative);
            ((IEditField)model.DataSet.FieldManager.SystemRecordField("SystemStormEventID", (int)AlternativeType.RainfallRunoffAlternative)).SetValue(rainfallRunoff, guid);
        }

        /// <summary>
        /// The network: two full-capture catch basins (CB-1 upstream, a 200 ft gutter to CB-2) and a manhole
        /// MH-1, conduits CB-1 to CB-2 to MH-1 to the outfall (18 in, 1%); 1 and 2 acres at C 0.5 and Tc 15 min
        /// drain to the catch basins. Returns the three conduits, upstream first.
        /// </summary>
        private static int[] Network(StormSewerModel model)
        {
            int cb1 = model.AddNode(DomainElementType.CatchBasinElementManager, "CB-1", 0.0, 0.0);
            Structure(model, DomainElementType.CatchBasinElementManager, cb1, 100.0, 106.0);
            int cb2 = model.AddNode(DomainElementType.CatchBasinElementManager, "CB-2", 200.0, 0.0);
            Structure(model, DomainElementType.CatchBasinElementManager, cb2, 98.0, 104.0);
            foreach (int cb in new[] { cb1, cb2 })
            {
                model.Set(DomainElementType.CatchBasinElementManager, "Physical", "InletType", cb, (int)InletTypeEnum.FullCaptureType);
                model.Set(DomainElementType.CatchBasinElementManager, "Physical", "InletLocation", cb, 0);
                model.Set(DomainElementType.CatchBasinElementManager, "Physical", "Physical_GutterCrossSlope", cb, 0.02);
                model.Set(DomainElementType.CatchBasinElementManager, "Physical", "Physical_RoadCrossSlope", cb, 0.02);
                model.Set(DomainElementType.CatchBasinElementManager, "Physical", "Physical_GutterWidth", cb, 2.0);
                model.Set(DomainElementType.CatchBasinElementManager, "Physical", "OnGradeType_ManningsN", cb, 0.016);
                model.Set(DomainElementType.CatchBasinElementManager, "Physical", "OnGradeType_LongitudinalSlope", cb, 0.01);
            }
            int manhole = model.AddNode(DomainElementType.ManholeElementManager, "MH-1", 400.0, 0.0);
            Structure(model, DomainElementType.ManholeElementManager, manhole, 96.0, 102.0);
            int outfall = model.AddNode(DomainElementType.OutfallElementManager, "O-1", 600.0, 0.0);
            model.Set(DomainElementType.OutfallElementManager, "Physical", "Physical_InvertElevation", outfall, 94.0);
            int[] conduits = { Conduit(model, "CO-1", cb1, cb2, 100.0, 98.0), Conduit(model, "CO-2", cb2, manhole, 98.0, 96.0), Conduit(model, "CO-3", manhole, outfall, 96.0, 94.0) };
            int gutter = model.AddElement(DomainElementType.GutterLinkElementManager, "G-1");
            model.Set(DomainElementType.GutterLinkElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", gutter, cb1);
            model.Set(DomainElementType.GutterLinkElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", gutter, cb2);
            model.Set(DomainElementType.GutterLinkElementManager, "Physical", "Physical_RoadCrossSlope", gutter, 0.02);
            model.Set(DomainElementType.GutterLinkElementManager, "Physical", "Physical_GutterManningsN", gutter, 0.016);
            model.Set(DomainElementType.GutterLinkElementManager, "Physical", "Physical_IsUserDefinedLength", gutter, true);
            model.Set(DomainElementType.GutterLinkElementManager, "Physical", "Physical_UserDefinedLength", gutter, 200.0);
            Catchment(model, "CM-1", cb1, 1.0);
            Catchment(model, "CM-2", cb2, 2.0);
            Storm(model);
            model.SetGvfOptions();
            return conduits;
        }

        /// <summary>The data set's GVF engine run on the model's scenario behind the licence check (the tests' permission).</summary>
        private static INumericalEngine Compute(StormSewerModel model)
        {
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(model.DataSet.ScenarioManager.Element(model.ScenarioID));
            INumericalEngine engine = model.DataSet.NumericalEngine("GVFEngine");
            TestUnitPermission.Assert();
            try
            {
                engine.Run(scenarios);
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
            return engine;
        }

        /// <summary>
        /// The last two conduits carry both catchments' rational flow, the first CB-1's; each conduit's grade at
        /// both ends lies above its inverts and falls along it; CB-1's gutter spread is computed (all read back
        /// through the engine's result brokers).
        /// </summary>
        [Fact]
        public void TwoCatchmentsOnCatchBasinsGiveTheConduitFlowAndTheGutterSpread()
        {
            using (StormSewerModel model = new StormSewerModel())
            {
                int[] conduits = Network(model);
                int cb1 = model.DataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).ElementIDs()[0];
                IResultDataConnection results = Compute(model).ResultDataConnection;
                results.Open(model.ScenarioID);
                try
                {
                    IResultRecordDataBroker broker = results.ResultRecordDataBroker("GVFConduitResults");
                    // Q = C i A = 0.5 x 4 in/h x 1 ac = 2 cfs in CO-1, and 0.5 x 4 x 3 = 6 cfs below CB-2 at the
                    // 15 min Tc (the pipe time lengthens the later Tc a little).
                    Assert.InRange((double)broker.GetValue(conduits[0], model.ScenarioID, StandardResultFieldName.GVFConduitResults_Flow, 0), 1.9, 2.05);
                    Assert.InRange((double)broker.GetValue(conduits[1], model.ScenarioID, StandardResultFieldName.GVFConduitResults_Flow, 0), 5.0, 6.1);
                    Assert.InRange((double)broker.GetValue(conduits[2], model.ScenarioID, StandardResultFieldName.GVFConduitResults_Flow, 0), 5.0, 6.1);
                    double[] upstreamInverts = { 100.0, 98.0, 96.0 };
                    for (int i = 0; i < conduits.Length; i++)
                    {
                        double gradeIn = (double)broker.GetValue(conduits[i], model.ScenarioID, StandardResultFieldName.GVFConduitResults_HydraulicGradeIn, 0);
                        double gradeOut = (double)broker.GetValue(conduits[i], model.ScenarioID, StandardResultFieldName.GVFConduitResults_HydraulicGradeOut, 0);
                        Assert.InRange(gradeIn, upstreamInverts[i], upstreamInverts[i] + 1.5);
                        Assert.InRange(gradeOut, upstreamInverts[i] - 2.0, upstreamInverts[i] - 0.5);
                        Assert.True(gradeIn > gradeOut);
                    }
                    double spread = (double)results.ResultRecordDataBroker("GVFCatchBasinResults").GetValue(cb1, model.ScenarioID, "GVFCatchBasinResults_GutterSpread", 0);
                    Assert.True(spread > 0.0);
                }
                finally
                {
                    results.Close(model.ScenarioID);
                }
            }
        }

        /// <summary>
        /// CB-1, computed with its gutter spread, then made a catalog inlet whose catalog entry is a ditch inlet:
        /// the catch basin node broker gives no spread for it (NaN), as a ditch has no gutter spread.
        /// </summary>
        [Fact]
        public void ACatalogDitchInletGivesNoGutterSpread()
        {
            using (StormSewerModel model = new StormSewerModel())
            {
                Network(model);
                int cb1 = model.DataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).ElementIDs()[0];
                IResultDataConnection results = Compute(model).ResultDataConnection;
                ISupportElementManager inlets = model.DataSet.SupportElementManager((int)SupportElementType.InletElementManager);
                int ditch = inlets.Add();
                ((IEditField)inlets.SupportElementField("InletType")).SetValue(ditch, (int)Syrofen.Domain.LibraryObjects.InletType.Ditch);
                model.Set(DomainElementType.CatchBasinElementManager, "Physical", "InletType", cb1, (int)InletTypeEnum.HEC22CatalogInletType);
                model.Set(DomainElementType.CatchBasinElementManager, "Physical", "CatalogInletType_InletID", cb1, ditch);
                results.Open(model.ScenarioID);
                try
                {
                    Assert.True(double.IsNaN((double)results.ResultRecordDataBroker("CatchbasinNodeResults").GetValue(cb1, model.ScenarioID, "CatchbasinNodeResults_GutterSpread", 0)));
                }
                finally
                {
                    results.Close(model.ScenarioID);
                }
            }
        }

        /// <summary>
        /// The second job: the same network under the design calculation type, its last conduit a 12 in catalog
        /// pipe (too small for 6 cfs at 1%: 3.6 cfs full) marked for design, the catalog's circular class offering
        /// 12, 15, 18 and 24 in. The engine writes the size it chose into the model: the conduit stays a catalog
        /// pipe of that class at 18 in (15 in would carry 6.5 cfs, but no conduit is made smaller than the 18 in
        /// CO-2 above it).
        /// </summary>
        [Fact]
        public void DesignModeSizesAConduitTooSmallFromTheCatalog()
        {
            using (StormSewerModel model = new StormSewerModel())
            {
                int[] conduits = Network(model);
                ISupportElementManager catalogs = model.DataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
                int catalog = catalogs.Add();
                ((IEditField)catalogs.ModelingElementField("Label")).SetValue(catalog, "Circular - Concrete");
                ((IEditField)catalogs.SupportElementField("CatalogConduitShape")).SetValue(catalog, (int)CatalogConduitShapeEnum.CircularPipe);
                ((IEditField)catalogs.SupportElementField("CatalogConduit_Material")).SetValue(catalog, "Concrete");
                IEditField sizesField = (IEditField)catalogs.SupportElementField("ClassSizeCollection");
                ICollectionFieldListManager sizes = (ICollectionFieldListManager)sizesField.GetValue(catalog);
                double[] diameters = { 1.0, 1.25, 1.5, 2.0 };
                for (int row = 0; row < diameters.Length; row++)
                {
                    sizes.Add();
                    ((IEditField)sizes.Field("ClassSizeCollection_Guid")).SetValue(row, (diameters[row] * 12) + " in");
                    ((IEditField)sizes.Field("ClassSizeCollection_InsideDiameter")).SetValue(row, diameters[row]);
                    ((IEditField)sizes.Field("ClassSizeCollection_Rise")).SetValue(row, diameters[row]);
                    ((IEditField)sizes.Field("ClassSizeCollection_ManningsN")).SetValue(row, 0.013);
                }
                sizesField.SetValue(catalog, sizes);
                int last = conduits[2];
                model.Set(DomainElementType.ConduitElementManager, "Physical", "ConduitType", last, (int)ConduitTypeEnum.CatalogConduit);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "CatalogPipeType_CatalogPipeID", last, catalog);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "CatalogPipeType_CatalogPipeSize", last, "12 in");
                model.Set(DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", last, 1.0);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_Material", last, "Concrete");
                model.Set(DomainElementType.ConduitElementManager, "Design", "Design_DesignConduit", last, true);
                model.SetCalculationOption("GvfCalculationType", (int)GVFCalculationType.Design);

                Compute(model);

                Assert.Equal(catalog, (int)model.DataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("CatalogPipeType_CatalogPipeID", "Physical").GetValue(last));
                string size = (string)model.DataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("CatalogPipeType_CatalogPipeSize", "Physical").GetValue(last);
                Assert.Equal("18 in", size);
            }
        }
    }
}
