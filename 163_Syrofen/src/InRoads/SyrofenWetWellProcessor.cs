/*
 * Processes wet wells as InRoads nodes, adding a tank base elevation field to the fields the base
 * node processor sets up.
 */
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Domain;

namespace Syrofen.InRoads
{
    public class SyrofenWetWellProcessor : InRoadsNodeProcessor
    {
        public SyrofenWetWellProcessor(IDomainDataSet dataSet, InRoadsUnits units)
            : base(dataSet, units)
        {
        }

        protected override int DomainElementRefType()
        {
            return 12;
        }

        protected override void InitializeFields(
          bool useUdx)
        {
            base.InitializeFields(useUdx);

            // The tank base elevation is read from the physical alternative in length units and
            // tagged with the manhole element type, the same type the wet-well exporter writes.
            int AlternativeId = GetAlternativeId(AlternativeType.PhysicalAlternative);
            AddAlternativeField("Physical_TankBaseElevation" , AlternativeType.PhysicalAlternative , DomainElementType.ManholeElementManager , AlternativeId , Units.LengthUnit);
        }

    }
}
