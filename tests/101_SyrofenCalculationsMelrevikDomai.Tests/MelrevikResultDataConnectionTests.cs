/*
 * Checks that a result data connection with no result file still answers a flow-direction query. A
 * conduit that its active topology marks inactive must come back as LandaVioion.NoFlow.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.Melrevik.Domain.Tests
{
    public class MelrevikResultDataConnectionTests
    {
        [Fact]
        public void InactiveConduitShowsNoFlowDirectionWithoutReadingResults()
        {
            using (StormModel model = new StormModel())
            {
                int m1 = model.AddNode(DomainElementType.ManholeElementManager);
                int o1 = model.AddNode(DomainElementType.OutfallElementManager);
                // The conduit joins the manhole to the outfall and is the model's only link, so
                // its id is the one the query below asks about.
                int c1 = model.AddConduit(m1, o1);
                ((IEditField)model.DataSet.DomainElementManager((int)DomainElementType.ConduitElementManager)
                    .DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(c1, false);

                // No engine has run, so there is no result file: an inactive conduit is answered from
                // its active topology alone.
                MelrevikResultDataConnection connection = new MelrevikResultDataConnection(model.DataSet, null);
                // The query asks for the active scenario at time index 0. The test expects NoFlow
                // straight back, with no exception, even though the connection was given null as
                // its second argument.
                Assert.Equal(LandaVioion.NoFlow, connection.GetLandaVioion(c1, model.DataSet.ScenarioManager.ActiveScenarioID, 0));
            }
        }
    }
}
