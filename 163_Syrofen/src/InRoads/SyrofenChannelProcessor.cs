using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.InRoads
{
    /// <summary>
    /// Channels register only the conduit base fields; the physical alternative id is fetched but
    /// not used for a field.
    /// </summary>
    public class SyrofenChannelProcessor : SyrofenConduitProcessor
    {
        public SyrofenChannelProcessor(Syrofen.Domain.IDomainDataSet dataSet, Syrofen.StormSewer.Support.InRoads.InRoadsUnits units)
            : base(dataSet, units)
        {
        }

        protected override void InitializeFields(bool useUdx)
        {
            base.InitializeFields(useUdx);

            GetAlternativeId(AlternativeType.PhysicalAlternative);
            Initialized = true;
        }
    }
}
