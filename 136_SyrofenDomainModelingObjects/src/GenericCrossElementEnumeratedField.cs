using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// This a basic enumerated field managed without any cross element policy
    /// </summary>
    internal sealed class GenericCrossElementEnumeratedField : CrossElementFieldBase, IEnumeratedField
    {
        #region IEnumeratedField Members

        /// <summary>
        /// Collection of <see cref="T:IEnumerableMember"/> indexed by the member value
        /// </summary>     
        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            IEnumeratedTypeMember[] typeMembers = FieldType.GetEnumeratedTypeMembers();

            // The result has one entry per type member, in the same order. An enumerated type with
            // no members gives an empty array, not null.
            IEnumeratedMember[] returnArray = new IEnumeratedMember[typeMembers.Length];

            for (int i = 0; i < typeMembers.Length; i++)
            {
                // Each member wraps its type member and refers back to this field.
                returnArray[i] = new GenericSupportElementEnumeratedMember(typeMembers[i], this, 0, null);
            }

            return returnArray;
        }
        #endregion

        #region Clone
        /// <summary>
        /// Returns a copy of the current instance
        /// </summary>
        /// <returns>A copy of instance of type IField</returns>
        public override object Clone()
        {
            // Clone builds a new field from the same data set, field type and broker. It does not
            // copy this instance.
            return new GenericCrossElementEnumeratedField(DomainDataSet, FieldType, CrossElementFieldListManagerDataBroker);
        }
        #endregion

        /// <summary>
        /// Constructor for generic cross element enumerated field
        /// </summary>
        public GenericCrossElementEnumeratedField(IDomainDataSet domainDataSet, IFieldType collectionFieldType, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker)
            : base(domainDataSet, collectionFieldType, crossElementFieldListManagerDataBroker) { }
    }
}
