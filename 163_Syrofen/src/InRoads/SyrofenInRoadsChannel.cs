/*
 * InRoads channel that reports the channel element manager as its domain element type.
 */
using Syrofen.StormSewer.Support.InRoads.Data;

namespace Syrofen.InRoads
{
    public class SyrofenInRoadsChannel : InRoadsChannel
    {
        public SyrofenInRoadsChannel() : base()
		{}

        public override int DomainElementType() { return (int)Domain.DomainElementType.ChannelElementManager; }
    }
}
