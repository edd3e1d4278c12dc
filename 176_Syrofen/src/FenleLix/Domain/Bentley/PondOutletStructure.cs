using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Domain.Bentley
{
    /// <summary>
    /// The override does not call base.InitializeFields, so none of the Node fields are added. It
    /// defines its own ground elevation and geometry instead.
    /// </summary>
    public class PondOutletStructure : Node 
    {
        public override DomainElementType DomElType
        {
            get { return DomainElementType.PondOutletStructure; }
        }

        public override string ItemType
        {
            get { return "PondOutletStructure"; }
        }

        public CompositeOutletStructure OutletData{get; set;}

        protected override void InitializeFields()
        {
            AddFieldDef("HMIActiveTopologyIsActive", Syrofen.Support.Support.FieldDataType.Boolean, AlternativeType.ActiveTopology, true, UnitConversionManager.UnitIndex._unitless);
            AddFieldDef("HMIGeometry", Syrofen.Support.Support.FieldDataType.GeometryPoint, AlternativeType.Graphical, new GeometryPoint(0d, 0d), UnitConversionManager.UnitIndex._length_ft);
            AddReferenceFieldDef("Physical_UpstreamPondID", AlternativeType.Physical);
            AddFieldDef("Physical_GroundElevation", Syrofen.Support.Support.FieldDataType.Double, AlternativeType.Physical, 0.0d, UnitConversionManager.UnitIndex._length_ft);
            // The default choice is 1. The composite-outlet reference is only visible when choice
            // 0 is active.
            ChoiceListFieldDefinition def=new ChoiceListFieldDefinition("PondOutletDataType", AlternativeType.Physical,1);
            Fields.AddChoiceFieldDefinition(def);
            def.AddFieldDefinitionForChoice(0, new ReferenceFieldDefinition("PondCompositeOutletType_CompositeOutletStrucuteID", AlternativeType.Physical));
        }
    }

}
