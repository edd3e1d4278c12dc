using System;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// This ia a basic enumerated field with no cross element policy
    /// </summary>
    internal sealed class GenericDomainDataSetEditEnumeratedField : DomainDataSetEditFieldBase, IEnumeratedField
    {
        #region Construction

        /// <summary>
        /// Constructor for generic enumerated field
        /// </summary>
        public GenericDomainDataSetEditEnumeratedField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainDataSetDataBroker dataSetDataBroker)
            : base(domainDataSet, fieldType, dataSetDataBroker) { }
        #endregion

        #region IEnumeratedField Members

        /// <summary>
        /// Array of <see cref="T:IEnumerableMember"/> indexed by the member value
        /// </summary>     
        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            IEnumeratedTypeMember[] typeMembers = FieldType.GetEnumeratedTypeMembers();

            // There is one member per type member, in the same order. A type with no members
            // yields an empty array.
            IEnumeratedMember[] returnArray = new IEnumeratedMember[typeMembers.Length];

            for (int i = 0; i < typeMembers.Length; i++)
            {
                // Unlike the cross-element variant, each member here is tied to this field and to
                // the owning data set's field manager.
                returnArray[i] = new GenericDomainDataSetEnumeratedMember(typeMembers[i], this, DomainDataSet.FieldManager);
            }

            return returnArray;
        }
        #endregion        
    }
}
