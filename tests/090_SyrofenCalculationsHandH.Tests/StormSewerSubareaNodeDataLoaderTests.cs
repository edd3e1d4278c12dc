using System;
using Syrofen.Calculations.HandH.Loading.Network.Nodes;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Xunit;

namespace Syrofen.Calculations.HandH.Tests
{
    // The storm-sewer enumeration (139), not 137's root-namespace copy of the same name.
    using RunoffMethodTypeEnum = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;
    using UnitHydrographMethodTypeEnum = Syrofen.Domain.StormSewer.UnitHydrographMethodTypeEnum;

    /// <summary>
    /// A storm-sewer catchment as the H&amp;H network's subarea node (090's subarea node loader): the
    /// node names the catchment form that the catchment's runoff method is computed with.
    /// </summary>
    public class StormSewerSubareaNodeDataLoaderTests : IDisposable
    {
        private readonly StormSewerModel m_model = new StormSewerModel();

        public void Dispose()
        {
            m_model.Dispose();
        }

        private SubareaNode ReadNode(RunoffMethodTypeEnum runoffMethod, UnitHydrographMethodTypeEnum unitHydrographMethod = UnitHydrographMethodTypeEnum.Scs)
        {
            int catchment = m_model.AddElement(DomainElementType.CatchmentElementManager, "CM-1");
            m_model.Set(DomainElementType.CatchmentElementManager, "Hydrologic", "RunoffMethodType", catchment, (int)runoffMethod);
            m_model.Set(DomainElementType.CatchmentElementManager, "Hydrologic", "UnitHydrographMethodType", catchment, (int)unitHydrographMethod);
            INumericalEngineInput input = new GenericNumericalEngineInput(m_model.DataSet, false);
            input.SetActiveScenario(m_model.ScenarioID, null);
            // The node's own data names no other loader, so it is read without the loader factory.
            StormSewerSubareaNodeDataLoader loader = new StormSewerSubareaNodeDataLoader(catchment, catchment, m_model.DataSet, input, null, new DataLoaderCache(input));
            return (SubareaNode)loader.ReadData();
        }

        /// <summary>An ILSAX catchment's node reads the ILSAX catchment form, as a network node's hydrology.</summary>
        [Fact]
        public void AnIlsaxCatchmentsNodeReadsTheIlsaxCatchmentForm()
        {
            SubareaNode node = ReadNode(RunoffMethodTypeEnum.ILSAX);

            Assert.Equal(DataType.FRMHYDILSAX, node.Subarea.FormType);
            Assert.Equal(ElementCategory.Node, node.Subarea.ModelingElementType);
            Assert.Equal(NodeDataCategory.Hydrology, node.Subarea.ElementTypeID);
        }

        /// <summary>An RTK unit hydrograph catchment's node reads the RTK catchment form, the one its headers are read for.</summary>
        [Fact]
        public void AnRtkUnitHydrographCatchmentsNodeReadsTheRtkCatchmentForm()
        {
            SubareaNode node = ReadNode(RunoffMethodTypeEnum.Unit_Hydrograph, UnitHydrographMethodTypeEnum.RTK);

            Assert.Equal(DataType.FRMHYDRTK, node.Subarea.FormType);
        }

        /// <summary>A catchment whose runoff is a user-defined hydrograph has no subarea to compute.</summary>
        [Fact]
        public void AUserDefinedHydrographCatchmentHasNoSubarea()
        {
            SubareaNode node = ReadNode(RunoffMethodTypeEnum.UserDefinedHydrograph);

            Assert.Null(node.Subarea);
        }
    }
}
