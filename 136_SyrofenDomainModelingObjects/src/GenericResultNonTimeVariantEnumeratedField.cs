/*
 * Result field whose value comes from an enumerated field type and does not vary over time. Its
 * one addition to the non-time-variant base is listing its enumeration members.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region GenericResultNonTimeVariantEnumeratedField

	internal sealed class GenericResultNonTimeVariantEnumeratedField : ResultNonTimeVariantFieldBase, IEnumeratedField
	{
        #region IEnumeratedField Members

        /// <summary>
        /// Returns one member per enumerated type member, in the order the field type gives them; a
        /// field type with no type members yields an empty array. Each member gets this field as
        /// its parent, the numerical engine type's Id as its type ID, and the data set's field
        /// manager for building member fields.
        /// </summary>
        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            IEnumeratedTypeMember[] enumeratedTypeMembers = FieldType.GetEnumeratedTypeMembers();
            IEnumeratedMember[] members = new IEnumeratedMember[enumeratedTypeMembers.Length];
            for (int i = 0; i < enumeratedTypeMembers.Length; i++)
            {
                members[i] = new GenericResultEnumeratedMember(enumeratedTypeMembers[i], this, NumericalEngineType.Id, DomainDataSet.FieldManager);
            }
            return members;
        }

        #endregion IEnumeratedField Members


        #region Constructors

        public GenericResultNonTimeVariantEnumeratedField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager,
            INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker) :
            base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker) { }
        #endregion

	}

    #endregion GenericResultNonTimeVariantEnumeratedField

}
