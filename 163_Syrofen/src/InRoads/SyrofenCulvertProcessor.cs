/*
 * Registers the conduit fields of the base processor and adds the isCulvert flag for conduits,
 * fetching the physical alternative id that the flag is stored under.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.InRoads
{
    public class SyrofenCulvertProcessor : SyrofenConduitProcessor
    {
        public SyrofenCulvertProcessor(Syrofen.Domain.IDomainDataSet dataSet, Syrofen.StormSewer.Support.InRoads.InRoadsUnits units)
            : base(dataSet, units)
        {
        }

        protected override void InitializeFields(bool useUdx)
        {
            base.InitializeFields(useUdx);

            var analysis = GetAlternativeId(AlternativeType.PhysicalAlternative);
            // The flag is written to the active physical alternative.
            AddAlternativeField("isCulvert", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager, analysis);
            // Initialized is set only after the base fields and the flag have been added.
            Initialized = true;
        }
    }
}
