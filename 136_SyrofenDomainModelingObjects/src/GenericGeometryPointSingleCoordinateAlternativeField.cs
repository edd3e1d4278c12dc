/*
 * Single-coordinate field of a point geometry that also implements IAlternativeField. It keeps no
 * alternative ID of its own: ActiveAlternativeID reads and writes the point field exposed by
 * GeometryPointField. That one ID then chooses the alternative record and is also what the base
 * class gets from AlternativeID. NewGeometryPointField supplies the point field that both depend
 * on.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region Class GenericGeometryPointSingleCoordinateAlternativeField

    /// <summary>
    /// The generic concrete implementation of a single coordinate alternative field of a point geometry.
    /// </summary>
    /// 
    internal sealed class GenericGeometryPointSingleCoordinateAlternativeField : GeometryPointSingleCoordinateBase, IAlternativeField
    {
        #region Constructors

        public GenericGeometryPointSingleCoordinateAlternativeField(IDomainDataSet domainDataSet,
            IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }


        #endregion
        #region Public Properties

        /// <summary>
        /// Both accessors cast GeometryPointField to IAlternativeField, so a point field that does
        /// not implement it throws InvalidCastException.
        /// </summary>
        public int ActiveAlternativeID
        {
            get { return ((IAlternativeField)GeometryPointField).ActiveAlternativeID; }
            set { ((IAlternativeField)GeometryPointField).ActiveAlternativeID = value; }
        }

        #endregion
        #region Public Methods

        public override IAlternativeRecord AlternativeRecord()
        {
            // Looks up the alternative by the active ID in the manager for AlternativeType.Id; the
            // cast fails if the element found is not an IAlternative.
            IAlternative alternative = (IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);

            // Returns only the record that belongs to this field's element type.
            return alternative.AlternativeRecord(DomainElementType.Id);
        }

        #endregion
        #region Protected Methods

        protected override int AlternativeID()
        {
            return ActiveAlternativeID;
        }

        /// <summary>
        /// Gets the point field from the field manager using fixed names, the element type's name
        /// and 0, then casts it to GeometryPointFieldBase.
        /// </summary>
        protected override GeometryPointFieldBase NewGeometryPointField()
        {
            return (GeometryPointFieldBase)DomainDataSet.FieldManager.AlternativeField("HMIGeometry", "HmiDataSetGeometry", DomainElementType.Name, 0);
        }
        #endregion
    }

    #endregion
}
