/*
 * A unitized library field that takes all value handling from EngineeringLibraryUnitizedFieldBase.
 * It supplies only a public constructor and a Clone that rebuilds it from the broker and field
 * type.
 */
namespace Syrofen.Domain.LibraryObjects
{
    #region Using Directives

    using Syrofen.Support.Support;

    #endregion

    internal sealed class GenericEngineeringLibraryUnitizedField : EngineeringLibraryUnitizedFieldBase
    {
        #region ICloneable Members
        /// <summary>
        /// Returns a new instance bound to this field's broker and field type.
        /// </summary>
        public override object Clone()
        {
            return new GenericEngineeringLibraryUnitizedField(EngineeringLibraryDataBroker, FieldType);
        }

        #endregion

        #region Class Constructor

        public GenericEngineeringLibraryUnitizedField(IEngineeringLibraryDataBroker dataBroker, IFieldType fieldType)
            : base(dataBroker, fieldType)
        {
        }

        #endregion
    }
}
