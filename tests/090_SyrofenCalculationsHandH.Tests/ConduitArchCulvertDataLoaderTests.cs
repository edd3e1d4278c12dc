/*
 * Builds a storm-sewer model with one pipe-arch catalog size and a conduit from a headwall to an
 * outfall that uses that size. It then reads the conduit through ConduitArchCulvertDataLoader,
 * using a hand-made topology and an engine input set to the active scenario. The test checks that
 * the structure the loader returns reports a pipe arch and takes its full area from the catalog
 * size.
 */
using System;
using Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.HandH.Tests
{
    /// <summary>
    /// A catalog conduit computed as an arch culvert (the storm-sewer domain's arch culvert loader), on a
    /// storm-sewer model: its pipe-arch shape comes from its catalog size.
    /// </summary>
    public class ConduitArchCulvertDataLoaderTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own model, which Dispose removes.
        /// </summary>
        private readonly StormSewerModel m_model = new StormSewerModel();

        public void Dispose()
        {
            m_model.Dispose();
        }

        /// <summary>
        /// A pipe-arch catalog size with a full area of 10 square feet gives the culvert a full area of
        /// 10 square feet.
        /// </summary>
        [Fact]
        public void APipeArchCatalogSizeGivesItsFullAreaInSquareFeet()
        {
            int catalog = m_model.AddSupport(SupportElementType.CatalogConduitElementManager, "Pipe arch");
            m_model.Set(SupportElementType.CatalogConduitElementManager, "CatalogConduitShape", catalog, 1);
            IEditField sizesField = (IEditField)m_model.DataSet.FieldManager.SupportElementField("ClassSizeCollection", (int)SupportElementType.CatalogConduitElementManager);
            ICollectionFieldListManager sizes = (ICollectionFieldListManager)sizesField.GetValue(catalog);
            sizes.Add();
            // The conduit picks this row by its GUID, which is set on
            // CatalogPipeType_CatalogPipeSize below.
            string size = Guid.NewGuid().ToString();
            ((IEditField)sizes.Field("ClassSizeCollection_Guid")).SetValue(0, size);
            ((IEditField)sizes.Field("ClassSizeCollection_Rise")).SetValue(0, 2.0);
            ((IEditField)sizes.Field("ClassSizeCollection_Span")).SetValue(0, 6.0);
            ((IEditField)sizes.Field("ClassSizeCollection_FullArea")).SetValue(0, 10.0);
            // The edited size list is written back to the catalog element.
            sizesField.SetValue(catalog, sizes);

            int start = m_model.AddElement(DomainElementType.Headwall, "Headwall");
            int stop = m_model.AddElement(DomainElementType.OutfallElementManager, "Outfall");
            int culvert = m_model.AddElement(DomainElementType.ConduitElementManager, "Culvert");
            // The headwall and outfall ids connected here are the same start and stop nodes handed
            // to the topology data below.
            m_model.Connect(DomainElementType.ConduitElementManager, culvert, start, stop);
            m_model.Set(DomainElementType.ConduitElementManager, "Physical", "ConduitType", culvert, 1);
            m_model.Set(DomainElementType.ConduitElementManager, "Physical", "CatalogPipeType_CatalogPipeID", culvert, catalog);
            m_model.Set(DomainElementType.ConduitElementManager, "Physical", "CatalogPipeType_CatalogPipeSize", culvert, size);
            m_model.Set(DomainElementType.ConduitElementManager, "Physical", "UpstreamHeadwallDefinitionType", culvert, 1);

            INumericalEngineInput input = new GenericNumericalEngineInput(m_model.DataSet, false);
            // Sets the active scenario on the input that both the loader and its DataLoaderCache
            // are given.
            input.SetActiveScenario(m_model.ScenarioID, null);
            IOutletStructureTopologyData topology = new OutletStructureTopologyData(true, true, -1, culvert, culvert,
                DomainElementType.ConduitElementManager, -1, start, stop);
            ConduitArchCulvertDataLoader loader = new ConduitArchCulvertDataLoader(culvert, culvert, 0, null, m_model.DataSet, input, null, topology, new DataLoaderCache(input));

            // With no inlet coefficients the culvert's checks refuse it, once its structure is read and kept.
            Assert.Throws<EngineFatalErrorException>(() => loader.ReadData());
            // The result is cast to ArchCulvertStructure so that its arch-specific members can be
            // checked.
            ArchCulvertStructure arch = (ArchCulvertStructure)loader.ReadData();

            Assert.True(arch.IsPipeArch);
            // The expected 10 is the size row's FullArea, not rise times span, which would give 2
            // × 6 = 12.
            Assert.Equal(10.0, arch.FullArea, 6);
        }
    }
}
