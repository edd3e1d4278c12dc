using System;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange.DesignSync.Support;
using Syrofen.Framework.Manager;
using Xunit;

namespace Syrofen.Domain.DataExchange.DesignSync.Tests
{
    public class ConsensusSchemaHelperTests
    {
        [Fact]
        public void StormSewerConsensusTablesGiveTheConduitFlexTable()
        {
            FlexTableManager manager = ConsensusSchemaHelper.CreateFlexTableManager(ConsensusSchemas.StormSewer_01_00, null);

            // Assert.Single fails unless the manager holds exactly one base element, and returns
            // that element for the cast.
            FlexTableManagerElement table = (FlexTableManagerElement)Assert.Single(manager.BaseElements());
            Assert.Equal("Conduit Table", table.Label);
            Assert.Equal((int)DomainElementType.ConduitElementManager, table.GetTableType());
            Assert.Equal(new Version(10, 0, 0, 0), manager.ProductVersionLastModified);
            Assert.Throws<ApplicationException>(() => ConsensusSchemaHelper.CreateFlexTableManager(ConsensusSchemas.NotSupported, null));
        }
    }
}
