/*
 * Registers pump node fields on the physical alternative: an invert elevation and a ground
 * elevation, both in the import's length unit. The ground elevation is removed before it is added
 * again, so the alternative-bound field replaces any existing field of that name.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Support.InRoads;
using Cx = Syrofen.StormSewer.Support.InRoads;

namespace Syrofen.InRoads
{
    public class SyrofenPumpProcessor : InRoadsNodeProcessor
    {
        public SyrofenPumpProcessor( IDomainDataSet dataSet, InRoadsUnits units ) : base( dataSet, units )
        {
        }

        protected override int DomainElementRefType()
        {
            return (int)DomainElementType.PumpElementManager;
        }

        protected override void InitializeFields( bool useUdx )
        {
            base.InitializeFields( useUdx );

            int alternativeId = GetAlternativeId( AlternativeType.PhysicalAlternative );

            // The invert field name comes from the storm junction field set, but it is registered
            // under the pump element manager.
            AddAlternativeField( StormJunctionFields.Physical_InvertElevation, AlternativeType.PhysicalAlternative, DomainElementType.PumpElementManager, alternativeId, Units.LengthUnit );
            RemoveField( PumpSyrofenFields.Physical_GroundElevation );
            AddAlternativeField( PumpSyrofenFields.Physical_GroundElevation, AlternativeType.PhysicalAlternative, DomainElementType.PumpElementManager, alternativeId, Units.LengthUnit );
        }
    }
}
