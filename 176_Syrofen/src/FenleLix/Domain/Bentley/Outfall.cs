/*
 * Outfall node that adds a boundary-condition choice list. Choice 4 of that list carries a
 * reference field to another element's ID. The outfall is only to be created when at least one
 * conduit is attached to it.
 */
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Domain.Bentley
{
    public class Outfall : Node
    {
        protected override void InitializeFields()
        {
            base.InitializeFields();
            ChoiceListFieldDefinition def = new ChoiceListFieldDefinition("BoundaryConditionType", AlternativeType.BoundaryConditionAlternative, 0);
            def.AddFieldDefinitionForChoice(4, new ReferenceFieldDefinition("BoundaryElementType_ElementID", AlternativeType.BoundaryConditionAlternative));
            Fields.AddChoiceFieldDefinition(def);
        }

        public override bool ShouldCreate()
        {
            // Returns false for an outfall that has no incoming and no outgoing conduit.
            return IncomingConduits.Count > 0 || OutgoingConduits.Count > 0;
        }

        #region Domain Properties
        public override string ItemType
        {
            get { return "Outfall"; }
        }

        public override DomainElementType DomElType
        {
            get { return DomainElementType.OutfallElementManager; }
        }

        #endregion
    }
}
