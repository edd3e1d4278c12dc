/*
 * Pond outlet node that builds its whole field set itself, without calling base.InitializeFields.
 * Node's metre-based geometry and elevation fields are replaced here by feet-based ones. It also
 * adds an active-topology flag defaulting to true, an upstream pond reference and an outlet-data
 * choice list. OutletData holds the composite outlet structure as a plain property.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Domain.Bentley
{
    public class PondOutletStructure : Node 
    {
        public override DomainElementType DomElType
        {
            get { return DomainElementType.PondOutletStructureElementManager; }
        }

        public override string ItemType
        {
            get { return "PondOutletStructure"; }
        }

        public CompositeOutletStructure OutletData{get; set;}

        protected override void InitializeFields()
        {
            AddFieldDef("HMIActiveTopologyIsActive", Syrofen.Support.Support.FieldDataType.Boolean, AlternativeType.HMIActiveTopologyAlternative, true, UnitConversionManager.UnitIndex.UnitlessUnit);
            AddFieldDef("HMIGeometry", Syrofen.Support.Support.FieldDataType.Geometry, AlternativeType.HmiDataSetGeometryAlternative, new GeometryPoint(0d, 0d), UnitConversionManager.UnitIndex.Feet);
            AddReferenceFieldDef("Physical_UpstreamPondID", AlternativeType.PhysicalAlternative);
            AddFieldDef("Physical_GroundElevation", Syrofen.Support.Support.FieldDataType.Real, AlternativeType.PhysicalAlternative, 0.0d, UnitConversionManager.UnitIndex.Feet);
            // Only choice 0 gets a sub-field: a reference to a composite outlet structure's ID. No
            // other choice has sub-fields.
            ChoiceListFieldDefinition def=new ChoiceListFieldDefinition("PondOutletDataType", AlternativeType.PhysicalAlternative,1);
            Fields.AddChoiceFieldDefinition(def);
            def.AddFieldDefinitionForChoice(0, new ReferenceFieldDefinition("PondCompositeOutletType_CompositeOutletStrucuteID", AlternativeType.PhysicalAlternative));
        }
    }

}
