/*
 * Defines the manhole node type. On top of the fields Node adds, it registers two choice lists and
 * five primitive fields, each tagged with the alternative it belongs to and a unit. It identifies
 * itself as "Manhole" with the manhole element manager type.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.FenleLix.Domain.Bentley
{
    public class Manhole : Node
    {
        #region Creation
        protected override void InitializeFields()
        {
            // Runs first so that Node's geometry and elevation fields are registered before the
            // manhole-specific ones.
            base.InitializeFields();
            Fields.AddChoiceFieldDefinition(new ChoiceListFieldDefinition("HeadlossMethod", AlternativeType.HeadlossAlternative, 3));
            Fields.AddChoiceFieldDefinition(new ChoiceListFieldDefinition("GravityStructureType", AlternativeType.PhysicalAlternative, 0));
            // These dimensions are the MDX manhole's, in millimetres, while the elevations that Node adds are in metres.
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("CircularStructureType_Diameter", 0.0d, FieldDataType.Real, AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Millimeters));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("BoxStructureType_Length", 0.0d, FieldDataType.Real, AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Millimeters)); 
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("BoxStructureType_Width", 0.0d, FieldDataType.Real, AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Millimeters));
            // A plain unitless coefficient. It is kept under the headloss alternative together
            // with HeadlossMethod, not under the physical one like the dimensions.
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("StandardType_StandardHeadlossCoefficient", 0.0d, FieldDataType.Real, AlternativeType.HeadlossAlternative, UnitConversionManager.UnitIndex.UnitlessUnit));
            // A Boolean flag that defaults to false and, like the coefficient, has no unit.
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("Physical_IsBolted", false, FieldDataType.Boolean, AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.UnitlessUnit));

        }

        #endregion
        #region Domain Properties

        public override string ItemType
        {
            get { return "Manhole"; }
        }

        public override DomainElementType DomElType
        {
            get { return DomainElementType.ManholeElementManager; }
        }
        #endregion
    }
}
