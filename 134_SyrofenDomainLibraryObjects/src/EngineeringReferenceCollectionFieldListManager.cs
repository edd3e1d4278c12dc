/*
 * Creates the fields for the columns of a collection held in a DataTable, picking the field class
 * from each column's data type. Real columns get a unitized collection field; Collection columns a
 * nested collection field that also takes a sibling count field and the library data broker;
 * Enumerated columns an enumerated field; every other type a GenericCollectionField. All of them
 * share this manager's DataView and the manager itself.
 */
using System;
using System.Data;

using Syrofen.Domain.ModelingObjects;

using Syrofen.Support.Support;

namespace Syrofen.Domain.LibraryObjects
{
    //
    // This class is responsible for maintaining column list maps maps for various systems
    // components.
    //
    internal sealed class EngineeringReferenceCollectionFieldListManager : InMemoryCollectionFieldListManagerBase
    {
        #region Public Constructors

        /// <summary>
        /// Without an item ID, NullFilterID is passed on to the base class.
        /// </summary>
        public EngineeringReferenceCollectionFieldListManager(
            IFieldType collectionFieldType,
            DataTable dataTable,
            IEngineeringLibraryDataBroker engineeringLibraryDataBroker)
            : this(collectionFieldType, dataTable, engineeringLibraryDataBroker, NullFilterID)
        {
        }

        public EngineeringReferenceCollectionFieldListManager(
            IFieldType collectionFieldType,
            DataTable dataTable,
            IEngineeringLibraryDataBroker engineeringLibraryDataBroker,
            int itemID)
            : base(null, collectionFieldType, dataTable, itemID)
        {
            this.engineeringLibraryDataBroker = engineeringLibraryDataBroker;
        }

        #endregion

        #region CollectionFieldListManagerBase Members

        protected override IField NewField(IFieldType fieldType)
        {
            FieldDataType fieldDataType = fieldType.FieldDataType();

            switch (fieldDataType)
            {
                case FieldDataType.Real:
                    return new GenericEngineeringLibraryCollectionUnitizedField(fieldType, DataColumn(fieldType),
                        DataView, this);

                case FieldDataType.Collection:
                    // The nested field counts its items through the field named after the
                    // collection plus "Count", e.g. "Pipes" uses "PipesCount", and views the
                    // column's table through its DefaultView.
                    return new GenericEngineeringLibraryNestedCollectionField(fieldType,
                        Field(fieldType.Name + "Count"), DataColumn(fieldType).Table.DefaultView,
                        this, DataView, EngineeringLibraryDataBroker);
            }
            
            // Checked after the switch; any data type the switch does not return for ends in one
            // of these two branches.
            if (fieldDataType == FieldDataType.Enumerated)
            {
                return new GenericEngineeringLibraryCollectionEnumeratedField(fieldType, DataColumn(fieldType), DataView, this);
            }
            else
            {
                return new GenericCollectionField(fieldType, DataColumn(fieldType), DataView, this);
            }
        }

        #endregion

        #region Private Properties

        private IEngineeringLibraryDataBroker EngineeringLibraryDataBroker
        {
            get { return engineeringLibraryDataBroker; }
        }

        #endregion

        #region Private Variables

        private IEngineeringLibraryDataBroker engineeringLibraryDataBroker;

        #endregion
    }
}
