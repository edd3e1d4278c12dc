/*
 * Registers the fields an InRoads import maps onto cross-section nodes, all bound to the physical
 * alternative. These cover Manning's n, the cross-section data type, the trapezoidal depth, side
 * slopes and bottom width, the invert elevation, the roughness type and the material. Two fields
 * are removed and registered again, and the data type and roughness type fields get value lists
 * built from enums before Initialized is set.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Support.InRoads;
using Cx = Syrofen.StormSewer.Support.InRoads;

namespace Syrofen.InRoads
{
    public class SyrofenCrossSectionProcessor : InRoadsNodeProcessor
    {
        public SyrofenCrossSectionProcessor( IDomainDataSet dataSet, InRoadsUnits units ) : base( dataSet, units )
        {
        }

        protected override int DomainElementRefType()
        {
            return (int)DomainElementType.CrossSectionNodeElementManager;
        }

        protected override void InitializeFields( bool useUdx )
        {
            base.InitializeFields( useUdx );

            int alternativeId = GetAlternativeId( AlternativeType.PhysicalAlternative );

            AddAlternativeField( CrossSectionSyrofenFields.Physical_ManningsN, AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager, alternativeId );  // Must be before InvertElevation to prevent transient units issues.
            AddAlternativeField( Cx.SectionFields.CxDataType, AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager, alternativeId );
            // Depth and bottom width take the import's length unit. The two side slopes that
            // follow are passed no unit, unlike the conduit's percent-slope side slopes.
            AddAlternativeField( "TrapizoidalCxType_CxChannelDepth", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager, alternativeId, Units.LengthUnit );
            AddAlternativeField( "TrapizoidalCxType_CxRightSideSlope", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager, alternativeId );
            AddAlternativeField( "TrapizoidalCxType_CxLeftSideSlope", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager, alternativeId );
            // Clears any invert elevation field already present, so that the one registered next,
            // bound to the physical alternative with the length unit, takes its place.
            RemoveField( CrossSectionSyrofenFields.Physical_InvertElevation );
            AddAlternativeField( CrossSectionSyrofenFields.Physical_InvertElevation, AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager, alternativeId, Units.LengthUnit );
            AddAlternativeField( "TrapizoidalCxType_CxBottomWidth", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager, alternativeId, Units.LengthUnit );
            AddAlternativeField("RoughnessType", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager, alternativeId);
            // Drops the Manning's n registered at the top and adds it again after RoughnessType.
            // The first registration still comes ahead of the invert elevation, as its own comment
            // requires.
            RemoveField(CrossSectionSyrofenFields.Physical_ManningsN);
            AddAlternativeField( CrossSectionSyrofenFields.Physical_ManningsN, AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager, alternativeId );
            AddAlternativeField(CrossSectionSyrofenFields.Physical_Material, AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager, alternativeId);

            // The value-list setup below looks fields up by name in fieldVectors, so it must come
            // after the AddAlternativeField calls for CxDataType and RoughnessType.
            InitializeCxFieldsValueLists();

            // Fills the choices for the data type and roughness type fields from the members of
            // their enums.
            SetupValueList(fieldVectors[(Cx.SectionFields.CxDataType)].valueList, typeof(Syrofen.StormSewer.CxDataTypeEnum));
            SetupValueList(fieldVectors[("RoughnessType")].valueList, typeof(Syrofen.Domain.StormSewer.RoughnessTypeEnum));

            Initialized = true;
        }
    }
}
