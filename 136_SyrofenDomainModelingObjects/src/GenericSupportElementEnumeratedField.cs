/*
 * Enumerated support element fields. The abstract base turns each enumerated type member of the
 * field type into an enumerated member object, and the sealed generic subclass decides which
 * member class gets created.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Bentley.ECObjects.Schema;

namespace Syrofen.Domain.ModelingObjects
{
    #region ClassDeclarations

    public abstract class SupportElementEnumeratedFieldBase : SupportElementFieldBase, IEnumeratedField
    {
        #region Functions

        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            // Each call builds a new array with one member per type member, in the same order. An
            // empty type member list gives an empty array, and every element comes from the
            // subclass's NewEnumeratedMember.
            IEnumeratedTypeMember[] enumTypeMembersArray = FieldType.GetEnumeratedTypeMembers();
            IEnumeratedMember[] newEnumMemberArray = new IEnumeratedMember[enumTypeMembersArray.Length];
            for (int i = 0; i < enumTypeMembersArray.Length; i++)
            {
                newEnumMemberArray[i] = NewEnumeratedMember(enumTypeMembersArray[i]);
            }
            return newEnumMemberArray;
        }

        protected abstract IEnumeratedMember NewEnumeratedMember(IEnumeratedTypeMember enumTypeMember);
        #endregion

        #region Constructors

        public SupportElementEnumeratedFieldBase(IDomainDataSet domainDataSet, IFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, attributeType, supportElementManagerDataBroker)
        {
        }
        #endregion
    }

    public sealed class GenericSupportElementEnumeratedField : SupportElementEnumeratedFieldBase
    {
        #region Functions

        protected override IEnumeratedMember NewEnumeratedMember(IEnumeratedTypeMember enumTypeMember)
        {
            // Each member receives its type member, this field, the support element type ID and
            // the data set's field manager.
            return new GenericSupportElementEnumeratedMember(enumTypeMember, this, SupportElementType.Id, DomainDataSet.FieldManager);
        }
        #endregion

        #region Constructors

        public GenericSupportElementEnumeratedField(IDomainDataSet domainDataSet, IFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, attributeType, supportElementManagerDataBroker)
        {
        }
        #endregion
    }
    #endregion
}
