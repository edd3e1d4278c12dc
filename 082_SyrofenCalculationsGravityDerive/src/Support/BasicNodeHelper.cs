/*
 * Reads a node's invert and ground elevation from physical-alternative fields registered for one
 * element type, with the invert field named by the caller. LinkHelper builds one per node type and
 * calls GetInvert when a link takes its invert from its bounding node.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.GravityDerived.Support
{
    public class BasicNodeHelper : NodeHelper
    {
        public BasicNodeHelper( IDomainDataSet dataSet, string fieldName, DomainElementType domtype )
            :base(dataSet)
        {
            // Both fields must be set before InitializeFields runs, because it registers the field
            // named here under this element type.
            _FieldName = fieldName;
            _domType = domtype;
            InitializeFields();
        }

        protected override void InitializeFields()
        {
            AddField(_FieldName, AlternativeType.PhysicalAlternative, _domType);
            AddField("Physical_GroundElevation", AlternativeType.PhysicalAlternative, _domType);
        }

        public override double GetInvert(int elementID, int physAltID)
        {
            IAlternativeField invertField = GetField( _FieldName );
            invertField.ActiveAlternativeID = physAltID;
            return (double)invertField.GetValue( elementID );
        }

        public override double GetGroundElevation(int elementID, int physID)
        {
            IAlternativeField groundField = GetField("Physical_GroundElevation");
            groundField.ActiveAlternativeID = physID;
            return (double)groundField.GetValue( elementID );
        }

        private string _FieldName;
        private DomainElementType _domType;
    }
}
