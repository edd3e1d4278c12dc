namespace Syrofen.Domain.LibraryObjects
{
    #region Using Directives

    using System;
    using Syrofen.Domain.DaoInterop;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Support.Support;

    #endregion
    internal sealed class GenericEngineeringLibraryField : EngineeringLibraryFieldBase
    {
        #region ICloneable Members
        /// <summary>
        /// The copy is built from the broker and field type alone, the same two values the
        /// constructor takes.
        /// </summary>
        public override object Clone()
        {
            return new GenericEngineeringLibraryField(EngineeringLibraryDataBroker, FieldType);
        }

        #endregion

        #region Class Constructor

        public GenericEngineeringLibraryField(IEngineeringLibraryDataBroker broker, IFieldType fieldType)
            : base(broker, fieldType)
        {
        }

        #endregion
    }
}
