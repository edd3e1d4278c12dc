/*
 * Builds a small network in each dynamic product, saves it, reopens it, and checks the values that
 * come back. Build adds two manholes, a conduit between them, a catchment draining to the upstream
 * manhole, an LID control and an LID element in that catchment, and a wet well. It returns their
 * IDs in Ids, so AssertKept can read a sample of values after Reopen. Other tests check the
 * product's main engine name, the sanitary load fields, the Jet store's data connection type, the
 * conduit and catchment input readers over a reopened model, and two gutter fields that must not
 * overwrite each other.
 */
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Xunit;
using static Syrofen.Domain.ModelingObjects.Dynamic.Tests.DynamicModel;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Tests
{
    /// <summary>
    /// A model of each dynamic product on SQLite with a conduit between two manholes, a catchment
    /// with a low impact development and a wet well, saved and reopened; and the values that the
    /// engine input builders hand on for the conduit and the catchment.
    /// </summary>
    public class DynamicModelTests
    {
        /// <summary>
        /// Holds the IDs returned by Add. The checks depend on these IDs still naming the same
        /// elements after the file is reopened.
        /// </summary>
        private struct Ids
        {
            public int Up, Down, Conduit, Catchment, Control, Lid, WetWell;
        }

        private static Ids Build(DynamicDomainDataSet dataSet)
        {
            Ids ids = new Ids();
            // Two manholes are added, so AssertKept expects a manhole count of exactly 2.
            ids.Up = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            ids.Down = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            ids.Conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            ids.Catchment = dataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).Add();
            ids.WetWell = dataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).Add();
            // The LID control is a support element, so it is added through the support element
            // manager, not a domain element manager.
            ids.Control = dataSet.SupportElementManager((int)SupportElementType.LIDControl).Add();
            ids.Lid = dataSet.DomainElementManager((int)DomainElementType.LIDElementManager).Add();

            // The upstream invert at 101.5 sits 1.5 above the downstream invert at 100.0, and the
            // conduit runs from Up to Down.
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", ids.Up, 101.5);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", ids.Down, 100.0);
            // The conduit's end nodes live in the HMIDataSetTopology alternative and take manhole
            // IDs.
            Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", ids.Conduit, ids.Up);
            Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", ids.Conduit, ids.Down);
            // Enumerated values are stored as their int value. The input reader later returns them
            // as the enum type.
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitShape", ids.Conduit, (int)ConduitShapeEnum.BoxConduitType);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitRise", ids.Conduit, 0.9);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitSpan", ids.Conduit, 1.2);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_NumberOfBarrels", ids.Conduit, 2);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", ids.Conduit, 0.015);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_HasFlapGate", ids.Conduit, true);
            Set(dataSet, DomainElementType.ConduitElementManager, "Headloss", "Headloss_EntranceLossCoefficient", ids.Conduit, 0.5);
            Set(dataSet, DomainElementType.CatchmentElementManager, "Hydrologic", "Hydrologic_Area", ids.Catchment, 2500.0);
            // The catchment drains to the upstream manhole, so the catchment input reader must
            // return ids.Up.
            Set(dataSet, DomainElementType.CatchmentElementManager, "Hydrologic", "Hydrologic_OutflowNode", ids.Catchment, ids.Up);
            Set(dataSet, DomainElementType.CatchmentElementManager, "Hydrologic", "RunoffMethodType", ids.Catchment, (int)RunoffMethodTypeEnum.RationalMethodType);
            Set(dataSet, DomainElementType.CatchmentElementManager, "Hydrologic", "LossMethodType", ids.Catchment, (int)LossMethodTypeEnum.GreenAndAmptType);
            Set(dataSet, DomainElementType.CatchmentElementManager, "Hydrologic", "Hydrologic_TimeOfConcentration", ids.Catchment, 0.25);
            ((IEditField)dataSet.FieldManager.SupportElementField("LIDControlType", (int)SupportElementType.LIDControl)).SetValue(ids.Control, 2);
            // The parent catchment is a field of the element itself (outside any alternative).
            ((IEditField)dataSet.DomainElementManager((int)DomainElementType.LIDElementManager).DomainElementField("LID_ParentCatchment")).SetValue(ids.Lid, ids.Catchment);
            // The LID element points to its control by ID and covers 120.0 of the catchment's
            // 2500.0.
            Set(dataSet, DomainElementType.LIDElementManager, "Hydrologic", "Hydrologic_LIDControlID", ids.Lid, ids.Control);
            Set(dataSet, DomainElementType.LIDElementManager, "Hydrologic", "Hydrologic_LIDControlArea", ids.Lid, 120.0);
            Set(dataSet, DomainElementType.WetWellElementManager, "Physical", "Physical_TankBaseElevation", ids.WetWell, 95.0);
            Set(dataSet, DomainElementType.WetWellElementManager, "Physical", "CircularTankSectionType_TankDiameter", ids.WetWell, 3.0);
            return ids;
        }

        private static void AssertKept(DynamicDomainDataSet dataSet, Ids ids)
        {
            // Doubles are compared to 6 decimal places. The casts expect the values to come back
            // as double and int.
            Assert.Equal(101.5, (double)Get(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", ids.Up), 6);
            Assert.Equal(0.9, (double)Get(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitRise", ids.Conduit), 6);
            Assert.Equal(2500.0, (double)Get(dataSet, DomainElementType.CatchmentElementManager, "Hydrologic", "Hydrologic_Area", ids.Catchment), 6);
            // LID_ParentCatchment is read with no alternative name, matching how Build wrote it.
            Assert.Equal(ids.Catchment, (int)dataSet.DomainElementManager((int)DomainElementType.LIDElementManager).DomainElementField("LID_ParentCatchment").GetValue(ids.Lid));
            Assert.Equal(ids.Control, (int)Get(dataSet, DomainElementType.LIDElementManager, "Hydrologic", "Hydrologic_LIDControlID", ids.Lid));
            Assert.Equal(120.0, (double)Get(dataSet, DomainElementType.LIDElementManager, "Hydrologic", "Hydrologic_LIDControlArea", ids.Lid), 6);
            // 2 is the control type that Build set through the field manager.
            Assert.Equal(2, (int)dataSet.FieldManager.SupportElementField("LIDControlType", (int)SupportElementType.LIDControl).GetValue(ids.Control));
            Assert.Equal(95.0, (double)Get(dataSet, DomainElementType.WetWellElementManager, "Physical", "Physical_TankBaseElevation", ids.WetWell), 6);
            Assert.Equal(3.0, (double)Get(dataSet, DomainElementType.WetWellElementManager, "Physical", "CircularTankSectionType_TankDiameter", ids.WetWell), 6);
            Assert.Equal(2, dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Count);
        }

        [Fact]
        public void StormProductModelKeepsItsElementsWhenReopened()
        {
            using (DynamicModel model = DynamicModel.Garvivik())
            {
                DynamicDomainDataSet dataSet = model.Create();
                // The Garvivik source must hand back its own data set class.
                Assert.IsType<GarvivikDomainDataSet>(dataSet);
                Ids ids = Build(dataSet);
                dataSet = model.Reopen();
                // Read after the reopen, so the engine name comes from the saved file.
                Assert.Equal("CivilStormDynamicEngine", dataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
                AssertKept(dataSet, ids);
            }
        }

        [Fact]
        public void StormAndSewerProductModelHoldsOneSanitaryLoadCollectionOnNodesAndPonds()
        {
            // 137's element managers, 100's and 097's readers and 107's SWMM export read one collection, SanitaryLoads
            // (with its count); a second one with the same members made 131's member lookup take the wrong one.
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                DynamicDomainDataSet dataSet = model.Create();
                IAlternativeType sanitaryLoading = dataSet.DomainDataSetType().AlternativeType("SanitaryLoading");
                // The single collection must be named SanitaryLoads, with no
                // SanitaryLoadsCollection beside it.
                Assert.NotNull(sanitaryLoading.FieldType("SanitaryLoads"));
                Assert.Null(sanitaryLoading.FieldType("SanitaryLoadsCollection"));
                // Both manholes and ponds must expose the count field under the SanitaryLoading
                // alternative.
                Assert.NotNull(dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).DomainElementField("SanitaryLoadsCount", "SanitaryLoading"));
                Assert.NotNull(dataSet.DomainElementManager((int)DomainElementType.PondElementManager).DomainElementField("SanitaryLoadsCount", "SanitaryLoading"));
            }
        }

        [Fact]
        public void StormAndSewerProductModelKeepsItsElementsWhenReopened()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                DynamicDomainDataSet dataSet = model.Create();
                Assert.IsType<Syrofen.Ixsalio.ModelingObjects.Dynamic.IxsalioDomainDataSet>(dataSet);
                Ids ids = Build(dataSet);
                dataSet = model.Reopen();
                Assert.Equal("IxsalioProductEngine", dataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
                AssertKept(dataSet, ids);
            }
        }

        [Fact]
        public void LegacyJetModelOpensThroughTheDaoConnectionWithItsElements()
        {
            // A legacy model's store: a Jet file, read through 131's DAO connection over 123's DAO stand-in.
            using (DynamicModel model = DynamicModel.Ixsalio(ConnectionType.Jet4pt0))
            {
                // The same Create and Build as on SQLite, but the file is a Jet .mdb.
                DynamicDomainDataSet dataSet = model.Create();
                Ids ids = Build(dataSet);
                dataSet = model.Reopen();
                // The connection type is checked after the reopen, so it is the connection the
                // reopened model is actually read through.
                Assert.IsType<Syrofen.Ixsalio.DataObjects.Dynamic.Dao.DaoIxsalioDataConnection>(model.Source.GetDataConnection());
                AssertKept(dataSet, ids);
            }
        }

        [Fact]
        public void EngineInputOfConduitAndCatchmentHandsOnTheModelsValues()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                DynamicDomainDataSet dataSet = model.Create();
                Ids ids = Build(dataSet);
                dataSet = model.Reopen();

                // The input object is disposable and reads from the reopened data set, so each
                // value has gone through the saved file.
                using (DomainNetworkElementInput input = new DomainNetworkElementInput(dataSet))
                {
                    ConduitElementInput conduit = input.ConduitElementInput();
                    Assert.Equal(ids.Up, conduit.HMITopologyStartNodeID(ids.Conduit));
                    Assert.Equal(ids.Down, conduit.HMITopologyStopNodeID(ids.Conduit));
                    Assert.Equal(ConduitShapeEnum.BoxConduitType, conduit.ConduitShape(ids.Conduit));
                    Assert.Equal(0.9, conduit.ConduitRise(ids.Conduit), 6);
                    Assert.Equal(1.2, conduit.ConduitSpan(ids.Conduit), 6);
                    Assert.Equal(2, conduit.Physical_NumberOfBarrels(ids.Conduit));
                    Assert.True(conduit.Physical_HasFlapGate(ids.Conduit));
                    // Build never sets a start control structure, so the reader must give false,
                    // the field's default.
                    Assert.False(conduit.Physical_HasStartControlStructure(ids.Conduit));
                    Assert.Equal(0.5, conduit.Headloss_EntranceLossCoefficient(ids.Conduit), 6);

                    CatchmentElementInput catchment = input.CatchmentElementInput();
                    Assert.Equal(2500.0, catchment.Hydrologic_Area(ids.Catchment), 6);
                    Assert.Equal(ids.Up, catchment.Hydrologic_OutflowNode(ids.Catchment));
                    // Build stored these as ints. Here they must come back as the matching enum
                    // members.
                    Assert.Equal(RunoffMethodTypeEnum.RationalMethodType, catchment.RunoffMethodType(ids.Catchment));
                    Assert.Equal(LossMethodTypeEnum.GreenAndAmptType, catchment.LossMethodType(ids.Catchment));
                    Assert.Equal(0.25, catchment.Hydrologic_TimeOfConcentration(ids.Catchment), 6);
                }
            }
        }

        [Fact]
        public void GutterManagersParabolicHeightFieldIsTheParabolicHeight()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                DynamicDomainDataSet dataSet = model.Create();
                // There is no save or reopen here; only the in-memory fields are checked.
                int gutter = dataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager).Add();
                Set(dataSet, DomainElementType.GutterLinkElementManager, "Physical", "VShapedGutterType_CurbCrossSlope", gutter, 2.0);

                // The height goes through the manager's typed field property, and the cross slope
                // goes through the generic field lookup.
                dataSet.GutterLinkElementManager.ParabolicGutterType_HeightField.SetValue(gutter, 0.4);

                // Height must read back under its own field name, and the earlier cross slope must
                // keep its 2.0, so neither write landed on the other field.
                Assert.Equal(0.4, (double)Get(dataSet, DomainElementType.GutterLinkElementManager, "Physical", "ParabolicGutterType_Height", gutter), 6);
                Assert.Equal(2.0, (double)Get(dataSet, DomainElementType.GutterLinkElementManager, "Physical", "VShapedGutterType_CurbCrossSlope", gutter), 6);
            }
        }
    }
}
