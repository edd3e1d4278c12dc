/*
 * Builds small storm-sewer models with StormSewerModel, opens each through
 * GenericNumericalEngineInput on the model's active scenario, and reads it with
 * MelrevikEngineDataReader. The first test checks the array returned by CreateEngineData: index 0
 * holds the manholes and index 3 the conduits, as GVFManhole and GVFConduit objects carrying the
 * element's HmiID and physical values. The second fills a catalog conduit entry field by field and
 * asks MelrevikCatalogConduitDataReader for its section, checking the roughness that ends up in
 * the section's size data. Nested using blocks dispose the reader, then the input, then the model.
 */
using System.Collections;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.Melrevik.Tests
{
    /// <summary>
    /// The storm engine's data reader reads a made storm-sewer model into the GVF solver's input, as the numeric
    /// engine (101) has it read each scenario.
    /// </summary>
    public class EngineDataReaderTests
    {
        /// <summary>
        /// A manhole (invert 100 ft, rim 106 ft) draining through an 18 inch, 200 ft conduit to an outfall: the
        /// reader's nodes hold the manhole with its elevations and its conduits the conduit between the two.
        /// </summary>
        [Fact]
        public void AManholeAndAConduitAreReadIntoTheSolversInput()
        {
            using (StormSewerModel model = new StormSewerModel())
            {
                // The nodes lie at x = 0 and x = 200 ft, the same 200 ft as the user-defined
                // length set below, so the asserted length of 200 matches both the drawn and the
                // entered length.
                int manhole = model.AddNode(DomainElementType.ManholeElementManager, "MH-1", 0.0, 0.0);
                model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", manhole, 100.0);
                model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_RimElevation", manhole, 106.0);
                model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", manhole, 106.0);
                int outfall = model.AddNode(DomainElementType.OutfallElementManager, "O-1", 200.0, 0.0);
                model.Set(DomainElementType.OutfallElementManager, "Physical", "Physical_InvertElevation", outfall, 98.0);
                // AddConduit draws the conduit between the stored points of its two nodes, so both
                // nodes must be added before it.
                int conduit = model.AddConduit("CO-1", manhole, outfall);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit, 100.0);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_DownstreamInvert", conduit, 98.0);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_IsUserDefinedLength", conduit, true);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_UserDefinedLength", conduit, 200.0);
                // 1.5 is the 18 inch diameter expressed in feet.
                model.Set(DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit, 1.5);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", conduit, 0.013);
                // Sets the elevation tolerance and the benching factors that the storm engine
                // requires to be above zero; it is called before the input is opened.
                model.SetGvfOptions();

                using (GenericNumericalEngineInput input = new GenericNumericalEngineInput(model.DataSet, false))
                {
                    // The scenario is made active on the input before the reader is built from it.
                    input.SetActiveScenario(model.ScenarioID, null);
                    using (MelrevikEngineDataReader reader = new MelrevikEngineDataReader(input))
                    {
                        // The result is an object array whose slots are ArrayLists that are cast
                        // below.
                        object[] data = reader.CreateEngineData(false, null);

                        // Assert.Single also shows that the outfall is not in the manhole list:
                        // two nodes were added, but slot 0 holds one.
                        GVFManhole node = (GVFManhole)Assert.Single((ArrayList)data[0]);
                        Assert.Equal(manhole, node.HmiID);
                        // The third argument compares to six decimal places.
                        Assert.Equal(100.0, node.InvertElevation, 6);
                        Assert.Equal(106.0, node.RimElevation, 6);
                        GVFConduit pipe = (GVFConduit)Assert.Single((ArrayList)data[3]);
                        Assert.Equal(conduit, pipe.HmiID);
                        Assert.Equal(200.0, pipe.Length, 6);
                    }
                }
            }
        }

        /// <summary>
        /// A catalog open irregular channel (stations 0 to 40 ft, banks at 10 and 30 ft, one size) whose bank and channel
        /// roughness is given for Kutter's (0.025), its Manning's values left as the catalog has them, read by the
        /// storm engine's catalog reader for Kutter's while validating: the section carries the Kutter's values.
        /// </summary>
        [Fact]
        public void ACatalogChannelWithBanksTakesTheRoughnessOfTheFrictionMethod()
        {
            using (StormSewerModel model = new StormSewerModel())
            {
                // A catalog entry is a support element rather than a domain element, so its fields
                // are looked up by name alone, with no alternative.
                ISupportElementManager catalog = model.DataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
                int channel = catalog.Add();
                ((IEditField)catalog.SupportElementField("CatalogConduitShape")).SetValue(channel, (int)CatalogConduitShapeEnum.IrregularChannel);
                ((IEditField)catalog.SupportElementField("CatalogConduitRoughnessType")).SetValue(channel, (int)CatalogConduitRoughnessTypeEnum.BankChannel);
                IEditField table = (IEditField)catalog.SupportElementField("IrregularChannelCollection");
                // The collection field is read as a list manager, filled row by row, and then
                // written back to the entry once it is complete.
                ICollectionFieldListManager rows = (ICollectionFieldListManager)table.GetValue(channel);
                // Station and elevation pairs: the section falls from 104 at both ends to 100 at
                // station 20, and the banks at stations 10 and 30 lie at elevation 101.
                double[,] points = { { 0, 104 }, { 10, 101 }, { 20, 100 }, { 30, 101 }, { 40, 104 } };
                for (int i = 0; i < 5; i++)
                {
                    int row = rows.Add();
                    ((IEditField)rows.Field("IrregularChannelCollection_Station")).SetValue(row, points[i, 0]);
                    ((IEditField)rows.Field("IrregularChannelCollection_Elevation")).SetValue(row, points[i, 1]);
                }
                table.SetValue(channel, rows);
                ((IEditField)catalog.SupportElementField("IrregularChannelType_LeftBankStation")).SetValue(channel, 10.0);
                ((IEditField)catalog.SupportElementField("IrregularChannelType_RightBankStation")).SetValue(channel, 30.0);
                // Only the Kutter's values for the left bank, the channel and the right bank are
                // set; the Manning's fields keep what the catalog entry starts with.
                foreach (string part in new[] { "Left", "Channel", "Right" })
                    ((IEditField)catalog.SupportElementField("BankChannelType_" + part + "KuttersN")).SetValue(channel, 0.025);
                IEditField sizes = (IEditField)catalog.SupportElementField("ClassSizeCollection");
                ICollectionFieldListManager sizeRows = (ICollectionFieldListManager)sizes.GetValue(channel);
                ((IEditField)sizeRows.Field("ClassSizeCollection_Guid")).SetValue(sizeRows.Add(), "Channel");
                sizes.SetValue(channel, sizeRows);

                using (GenericNumericalEngineInput input = new GenericNumericalEngineInput(model.DataSet, false))
                {
                    input.SetActiveScenario(model.ScenarioID, null);
                    using (MelrevikEngineDataReader reader = new MelrevikEngineDataReader(input))
                    {
                        // A bare conduit with only its shape set, passed to the catalog reader as
                        // the conduit being read.
                        GVFConduit conduit = new GVFConduit();
                        conduit.ConduitShape = ConduitShapeEnum.IrregularChannel;
                        CatalogConduitShapeEnum shape;
                        string material;
                        double thickness;
                        MelrevikCatalogConduitDataReader catalogReader = new MelrevikCatalogConduitDataReader(reader, input);
                        // Validating mode is switched on before the section is read.
                        catalogReader.SetIsValidating(true);
                        // The out values for shape, material and thickness are required by the
                        // signature but are not checked here.
                        UniformFlowSectionBase section = catalogReader.GetCatalogConduitSection(
                            channel, "Channel", HmFrictionMethodEnum.Kutters, null, conduit, false, out shape, out material, out thickness);

                        // Slot 4 of the size data holds the three roughness values in the order
                        // left bank, channel, right bank.
                        DoubleCollection roughness = (DoubleCollection)section.SizeData[4];
                        Assert.Equal(new[] { 0.025, 0.025, 0.025 }, new[] { roughness[0], roughness[1], roughness[2] });
                    }
                }
            }
        }
    }
}
