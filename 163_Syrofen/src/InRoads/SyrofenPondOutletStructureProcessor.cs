/*
 * Processes pond outlet structures as InRoads nodes, using only the base node processor's fields
 * and tagging its elements with reference type 8.
 */
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Domain;

namespace Syrofen.InRoads
{
    public class SyrofenPondOutletStructureProcessor : InRoadsNodeProcessor
    {
        public SyrofenPondOutletStructureProcessor(IDomainDataSet dataSet, InRoadsUnits units)
            : base(dataSet, units)
        {
        }

        protected override int DomainElementRefType()
        {
            return 8;
        }

        protected override void InitializeFields(
          bool useUdx)
        {
            base.InitializeFields(useUdx);
        }

    }

}
