/*
 * Base for fields whose writes affect a geometry reference node: each SetValue overload stores the
 * value through the base class and then asks the geometry reference node field to refresh that
 * element's reference node.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class ReferenceNodeFieldBase : DomainElementFieldBase
    {
        public ReferenceNodeFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, IField geometryReferenceNodeField)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
            // Direct cast, so a field that is not an IGeometryReferenceNodeField makes the
            // constructor throw InvalidCastException.
            this.geometryReferenceNodeField = (IGeometryReferenceNodeField)geometryReferenceNodeField;
        }

        #region Public Methods

        public override void SetValue(int elementID, object value)
        {
            // The refresh comes after the write so that it sees the new value.
            base.SetValue(elementID, value);
            GeometryReferenceNodeField.RefreshReferenceNode(elementID);
        }

        public override void SetValue(int elementID, bool makeLocal, object value)
        {
            base.SetValue(elementID, makeLocal, value);
            GeometryReferenceNodeField.RefreshReferenceNode(elementID);
        }

        #endregion

        protected IGeometryReferenceNodeField GeometryReferenceNodeField
        {
            get { return geometryReferenceNodeField; }
        }
        private IGeometryReferenceNodeField geometryReferenceNodeField;
    }
}
