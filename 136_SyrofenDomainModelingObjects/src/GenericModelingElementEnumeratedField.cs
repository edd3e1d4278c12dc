/*
 * Edit field whose allowed values are a fixed list of enumerated members defined by its field
 * type. Each call to GetEnumeratedMembers builds new member wrappers, one per type member and in
 * the same order. Each wrapper is tied to this field, the modeling element type and the data set's
 * field manager.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;

    internal sealed class GenericModelingElementEnumeratedField : ModelingElementEditFieldBase, IEnumeratedField
    {
        //Public:
        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            IEnumeratedTypeMember[] typeMembers = FieldType.GetEnumeratedTypeMembers();
            // If the field type has no enumerated members, the result is an empty array, not null.
            IEnumeratedMember[] fieldMembers = new IEnumeratedMember[typeMembers.Length];
            for (int i = 0; i < typeMembers.Length; i++)
            {
                fieldMembers[i] = new GenericModelingElementEnumeratedMember(typeMembers[i], this, ModelingElementFieldType.ModelingElementType, DomainDataSet.FieldManager);
            }
            return fieldMembers;
        }


        //Constructor:
        public GenericModelingElementEnumeratedField(IDomainDataSet domainDataSet, IFieldType attributeType, IModelingElementManagerDataBroker modelingElementManagerDataBroker)
            : base(domainDataSet, attributeType, modelingElementManagerDataBroker)
        { }    
    }
}
