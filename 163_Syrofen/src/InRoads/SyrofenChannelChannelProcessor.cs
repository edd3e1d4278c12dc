/*
 * Processes channel links for InRoads through the generic link processor, tagging its elements
 * with reference type 4.
 */
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Domain;

namespace Syrofen.InRoads
{
    public class SyrofenChannelChannelProcessor : SyrofenLinkProcessor
    {
        public SyrofenChannelChannelProcessor(IDomainDataSet dataSet, InRoadsUnits units)
            : base(dataSet, units)
        {
        }

        protected override int DomainElementRefType()
        {
            return 4;
        }

        #region SyrofenLinkProcessor Members

        protected override void InitializeFields(
          bool useUdx)
        {
            base.InitializeFields(useUdx);

            // The processor is marked ready only after the base link fields are set up.
            Initialized = true;
        }
        #endregion
    }
}
