/*
 * Checks that a conduit whose diversion flag is null, rather than false, still parses correctly as
 * a single branch from manhole to outfall.
 */
using Syrofen.Calculations.Dynamic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.DWNetworkParserBuilder.Tests
{
    public class ZendadexDWNetworkParserBuilderTests
    {
        [Fact]
        public void AConduitWithoutADiversionValueIsParsedAsAPipe()
        {
            using (SewerModel model = new SewerModel())
            {
                int manhole = model.AddNode(DomainElementType.ManholeElementManager, 0);
                int outfall = model.AddNode(DomainElementType.OutfallElementManager, 1);
                int conduit = model.AddConduit(manhole, outfall);
                ((IEditField)model.DataSet.DomainElementManager((int)DomainElementType.ConduitElementManager)
                    .DomainElementField("Physical_IsDivertedLink", "Physical")).SetValue(conduit, null);

                IHFLDNetworkParser parser;
                // The null replaces the false that AddConduit wrote, so the missing value is the
                // only difference from a plain one-branch network.
                Assert.Equal(ParsingResultTypeEnum.CorrectParsing, new ZendadexDWNetworkParserBuilder(model.DataSet).CreateNetworkParser(out parser));
                Assert.Equal(1, parser.NumberOfBranches);
            }
        }
    }
}
