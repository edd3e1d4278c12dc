/*
 * Keeps the engineering library data broker it is given and uses it whenever the base class asks
 * for a list manager for one item. Each such manager is an
 * EngineeringReferenceCollectionFieldListManager over this field's type and main data table. The
 * label follows the same rule as the unitized collection field: standard field types show text
 * from TextManager.Current keyed by the stored label.
 */
using System.Data;

using Syrofen.Support.Support;
using Syrofen.SQLite;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.LibraryObjects
{
    internal sealed class GenericEngineeringLibraryNestedCollectionField : NestedCollectionFieldBase
    {
        public override string Label
        {
            get
            {
                return ( FieldType.IsStandardType ) ? TextManager.Current[ base.Label, new string[0] ] : base.Label;
            }
            set
            {
                base.Label = value;
            }
        } // end Label

        public GenericEngineeringLibraryNestedCollectionField(IFieldType fieldType,
                                                              IField countField,
                                                              DataView dataView,
                                                              ICollectionFieldListManager collectionFieldListManager,
                                                              DataView parentDataView,
                                                              IEngineeringLibraryDataBroker engineeringLibraryDataBroker)
            : base(null, fieldType, countField, dataView, collectionFieldListManager, parentDataView)
        {
            this.engineeringLibraryDataBroker = engineeringLibraryDataBroker;
        } // gec

        protected override ICollectionFieldListManager NewCollectionFieldListManager( int itemID )
        {
            // Creates a new manager on each call, scoped to itemID, so each item's nested
            // collection is handled on its own.
            return new EngineeringReferenceCollectionFieldListManager( FieldType,
                                                                       MainDataTable,
                                                                       EngineeringLibraryDataBroker,
                                                                       itemID);
        } // end NewCollectionFieldListManager

        private IEngineeringLibraryDataBroker EngineeringLibraryDataBroker
        {
            get
            {
                return this.engineeringLibraryDataBroker;
            }
        } // end EngineeringLibraryDataBroker

        private IEngineeringLibraryDataBroker engineeringLibraryDataBroker;
    } // end GenericEngineeringLibraryNestedCollectionField
}
