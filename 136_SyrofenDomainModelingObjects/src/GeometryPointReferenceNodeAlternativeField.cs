/*
 * Binds a reference-node point field to an alternative chosen at run time. Callers set
 * ActiveAlternativeID, and AlternativeID() returns it, so the inherited GetPoint, SetPoint and
 * reference-node refresh read and write that alternative's records. AlternativeRecord() resolves
 * the record in the same alternative.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    sealed class GeometryPointReferenceNodeAlternativeField : GeometryPointReferenceNodeFieldBase, IAlternativeField
    {
        /// <summary>
        /// Holds 0 until ActiveAlternativeID is first set.
        /// </summary>
        int alternativeID;
        public int ActiveAlternativeID
        {
            get { return alternativeID; }
            set { alternativeID = value; }
        }

        public override IAlternativeRecord AlternativeRecord()
        {
            // Looks the alternative up in the manager for this field's alternative type, then
            // returns that alternative's record for this field's element type; the cast requires
            // the manager's element to be an IAlternative.
            IAlternative alternative = (IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);
            return alternative.AlternativeRecord(DomainElementType.Id);
        }

        public GeometryPointReferenceNodeAlternativeField(IDomainDataSet domainDataSet,
                                  IFieldType fieldType,
                                  IDomainElementType domainElementType,
                                  IAlternativeRecordDataBroker alternativeRecordDataBroker)
                             :base(domainDataSet,
                                 fieldType,
                                 domainElementType,
                                 alternativeRecordDataBroker)
        {}

        /// <summary>
        /// Replaces the base alternative ID with the settable one, which redirects every broker
        /// call in the point and reference-node code.
        /// </summary>
        protected override int AlternativeID()
        {
            return ActiveAlternativeID;
        }
    }
}
