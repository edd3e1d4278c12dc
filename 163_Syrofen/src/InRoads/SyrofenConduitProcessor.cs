/*
 * Registers the fields an InRoads import maps onto conduit elements. It starts from the link
 * processor's base fields, then adds barrel count, Manning's n and the trapezoidal channel's side
 * slopes and base width. All of these are stored on the physical alternative, whose id is looked
 * up once. Initialized is set only after every field has been added.
 */
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Support.InRoads;

namespace Syrofen.InRoads
{
    public class SyrofenConduitProcessor : SyrofenLinkProcessor
    {
        public SyrofenConduitProcessor(IDomainDataSet dataSet, InRoadsUnits units )
            : base(dataSet, units)
        {
        }

        protected override int DomainElementRefType()
        {
            // Ties this processor to conduit elements, so the fields below are read and written
            // against the conduit element manager.
            return (int)DomainElementType.ConduitElementManager;
        }

        protected override void InitializeFields( bool useUdx )
        {
            base.InitializeFields( useUdx );

            // This one physical alternative id is shared by all five fields registered below.
            int alternativeId = GetAlternativeId( AlternativeType.PhysicalAlternative );

            // Barrel count and Manning's n are registered with no unit index, unlike the slope and
            // width fields below.
            AddAlternativeField( ConduitSyrofenFields.Physical_NumberOfBarrels, AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager, alternativeId );
            AddAlternativeField( ConduitSyrofenFields.Physical_ManningsN, AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager, alternativeId );
            // The side slopes use the percent slope unit index, while the base width uses the import's
            // length unit.
            AddAlternativeField( "TrapezoidalChannelType_LeftSideSlope", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager, alternativeId, UnitConversionManager.UnitIndex.PercentSlope );
            AddAlternativeField( "TrapezoidalChannelType_RightSideSlope", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager, alternativeId, UnitConversionManager.UnitIndex.PercentSlope );
            AddAlternativeField( "TrapezoidalChannelType_BaseWidth", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager, alternativeId, Units.LengthUnit );

            Initialized = true;
        }
    }
}
