/*
 * Fills in-memory domain and support elements from a storm-sewer DataManager. Each Create method
 * makes a new T, sets its ID and label, then loads every field definition through a getter closure
 * bound to that element's type and ID. Fields are walked as primitives, then choices, then
 * collections. A choice reads its selection and then the fields of its active choice. A collection
 * adds one definition row per stored row and reads it with a getter bound to that row index.
 */
using System;
using MDDomain = Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.FenleLix.Domain.Bentley
{
    public class BentleyDataReader
    {

        /// <summary>
        /// The single source of labels and field values for every read this reader performs.
        /// </summary>
        private MDDomain.DataManager _DataManager;

        public BentleyDataReader(MDDomain.DataManager manager)
        {
            _DataManager = manager;
        }

        #region Create Elements

        /// <summary>
        /// ID is set before ReadDomainElementData runs because the getter closure reads
        /// el.DomElType and el.ID from the element for every field.
        /// </summary>
        public T CreateDomainElement<T>(int id) where T : DomainElement, new()
        {
            var newElement = new T();
            newElement.ID = id;
            newElement.Label = _DataManager.GetLabelForDomainElement(id);
            ReadDomainElementData(newElement);
            return newElement;
        }

        /// <summary>
        /// Same sequence as CreateDomainElement, but with the support element label and value
        /// lookups, which take no AltType.
        /// </summary>
        public T CreateSupportElement<T>(int id) where T : SupportElement, new()
        {
            var newElement = new T();
            newElement.ID = id;
            newElement.Label = _DataManager.GetLabelForSupportElement(id);
            ReadSupportElementData(newElement);
            return newElement;
        }

        #endregion

        #region Data Manager Value Readers

        private void ReadDomainElementData(DomainElement el)
        {
            // The closure captures el, so each field is looked up by the element's type and ID
            // plus the definition's label, AltType and working unit.
            Func<FieldDefinition, object> valueGetter = (FieldDefinition def) =>
            {
                return _DataManager.GetDomainElementValue(el.DomElType, el.ID, def.Label, def.AltType, def.WorkingUnit);
            };

            ReadFieldDefinitionData(el.Fields, valueGetter);
        }

        private void ReadSupportElementData(SupportElement el)
        {
            Func<FieldDefinition, object> valueGetter = (FieldDefinition def) =>
            {
                return _DataManager.GetSupportElementValue(el.SupportElementType, el.ID, def.Label, def.WorkingUnit);
            };

            ReadFieldDefinitionData(el.Fields, valueGetter);
        }

        /// <summary>
        /// Takes any FieldDefinitionManager, so it serves whole elements and single collection rows
        /// alike; the getter decides where the values come from.
        /// </summary>
        private void ReadFieldDefinitionData(FieldDefinitionManager fields, Func<FieldDefinition, object> valueGetter)
        {
            foreach (FieldDefinition primitiveField in fields.PrimitiveFields)
            {
                ReadPrimitiveField(primitiveField, valueGetter);
            }
            foreach (ChoiceListFieldDefinition choiceField in fields.ChoiceFields)
            {
                ReadChoiceField(choiceField, valueGetter);
            }
            foreach (CollectionFieldDefinition collectionField in fields.CollectionFields)
            {
                ReadCollectionField(collectionField, valueGetter);
            }
        }

        private void ReadPrimitiveField(FieldDefinition def, Func<FieldDefinition, object> valueGetter)
        {
            def.Value = valueGetter(def);
        }

        /// <summary>
        /// Value is set first, then the fields returned for the active choice are read with the
        /// same getter, so nested choices recurse to any depth.
        /// </summary>
        private void ReadChoiceField(ChoiceListFieldDefinition def, Func<FieldDefinition, object> valueGetter)
        {
            // Set the selection
            def.Value = valueGetter(def);

            // read off the active list
            ReadFieldDefinitionData(def.GetFieldsForActiveChoice(), valueGetter);
        }

        private void ReadCollectionField(CollectionFieldDefinition def, Func<FieldDefinition, object> valueGetter)
        {
            // get the collectionlistmanager for the collection field data
            Syrofen.Domain.ICollectionFieldListManager collection = (Syrofen.Domain.ICollectionFieldListManager)valueGetter(def);
            // The getter's result for a collection field is cast to ICollectionFieldListManager,
            // and its Count fixes how many rows are added to def.
            int rowCount = collection.Count;

            // this just dynamically creates the valueGetter func for each row...
            Func<int, Func<FieldDefinition, object>> collectedValueGetter = index =>
            {
                // index is a lambda parameter, so each row's getter keeps its own value;
                // collectedValueGetter(2) reads every column at row 2.
                return collectFieldDef =>
                {
                    return ReadCollectionValue(collection, index, collectFieldDef);
                };
            };

            // go row by row..
            for (int i = 0; i < rowCount; i++)
            {
                // add a new row to the collectionManger, and get the collection list to iterate over?
                FieldDefinitionManager collectFieldDefManager = def.AddRow();
                // AddRow returns a fresh manager for the new row, which is filled with row i's
                // values; a nested collection inside the row is read the same way.
                ReadFieldDefinitionData(collectFieldDefManager, collectedValueGetter(i));
            }
        }

        private object ReadCollectionValue(Syrofen.Domain.ICollectionFieldListManager collection, int index, FieldDefinition def)
        {
            var domainField = collection.Field(def.Label);
            // A working unit other than None is pushed to the column before reading, through a
            // cast that requires the field to implement IUnitizedField.
            if (def.WorkingUnit != Syrofen.Support.Units.UnitConversionManager.UnitIndex.None)
            {
                ((Syrofen.Domain.IUnitizedField)domainField).WorkingUnitIndex = def.WorkingUnit;
            }

            return domainField.GetValue(index);
        }

        #endregion
    }
}
