/*
 * Copies a BentleyData model into a domain data set in a fixed order. WriteData binds a
 * DataManager to the active scenario and sets the engine and calculation options. It then creates
 * every domain element that passes ShouldCreate and every support element, so that all IDs exist
 * before any field is written, because each setter and getter closure addresses its target by the
 * ID stored on the element. All writes pass through one ApplyFieldDefValue switch: collections are
 * filled row by row, integer -1 values are skipped, and everything else is set as is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MDDomain = Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.FenleLix.Domain.Bentley
{
    public class BentleyDataWriter
    {
        /// <summary>
        /// Both fields are replaced on each WriteData call and are shared by the helper methods for
        /// the length of that call.
        /// </summary>
        BentleyData _Data;
        MDDomain.DataManager _DataManager;

        public void WriteData(BentleyData sourceData, Syrofen.Domain.IDomainDataSet dataSet)
        {
            _Data = sourceData;
            // The manager is bound to the scenario that is active when WriteData starts, so every
            // value lands in that scenario.
            _DataManager = new MDDomain.DataManager(dataSet, dataSet.ScenarioManager.ActiveScenarioID);

            SetCalculationOptions(dataSet);
            // Both creation passes run before both write passes, so every element already carries
            // its new ID when its fields are written.
            CreateAllDomainElements();
            CreateAllSupportElements();
            WriteAllDomainElements();
            WriteAllSupportElements(dataSet);
        }

        #region Create Domain Elements

        private void CreateAllDomainElements()
        {
            CreateDomainElements<Node>(_Data.Nodes);
            CreateDomainElements<Pond>(_Data.Ponds);
            CreateDomainElements<Catchment>(_Data.Catchments);
            CreateDomainElements<Conduit>(_Data.Conduits);
        }

        /// <summary>
        /// Each created element's ID is overwritten with the new database ID; elements whose
        /// ShouldCreate is false keep their old ID and get no record.
        /// </summary>
        private void CreateDomainElements<T>(List<T>items) where T : DomainElement
        {
            // This just pre-creates the respective objects in the DB... prunes away any "unused" elements
            // to help with performance of actually writing... might be negligable if it actually is pruned
            foreach (T domEl in items.Where(domEl =>domEl.ShouldCreate()))
	        {
                 domEl.ID =  _DataManager.CreateDomainElement(domEl.DomElType, domEl.Label);
	        }
        }

        # endregion

        #region Write Domain Elements

        private void WriteAllDomainElements()
        {
            WriteDomainElementsData(_Data.Nodes);
            WriteDomainElementsData(_Data.Ponds);
            WriteDomainElementsData(_Data.Catchments);
            WriteDomainElementsData(_Data.Conduits);
        }

        /// <summary>
        /// Uses the same ShouldCreate filter as CreateDomainElements, so only elements that
        /// received a new ID are written.
        /// </summary>
        private void WriteDomainElementsData<T>(List<T> items) where T : DomainElement
        {
            foreach (T domEl in items.Where(domEl =>domEl.ShouldCreate()))
            {
                foreach (FieldDefinition fieldDef in domEl.Fields)
                {
                    ApplyFieldDefValue(domEl, fieldDef);
                }
            }
        }

        /// <summary>
        /// Creates the element first so the ID read by ApplyFieldDefValue's closures is valid, then
        /// writes each field.
        /// </summary>
        private void WriteDomainElement(DomainElement domEl)
        {
            domEl.ID = _DataManager.CreateDomainElement(domEl.DomElType, domEl.Label);

            // Write the fields
            foreach (FieldDefinition fieldDef in domEl.Fields)
            {
                ApplyFieldDefValue(domEl, fieldDef);
            }
        }

        #endregion

        #region Create Support Elements

        private void CreateAllSupportElements()
        {
            CreateSupportElements(_Data.CompositeOutletStructures);
            CreateSupportElements(_Data.RainfallData);
        }

        /// <summary>
        /// Unlike domain elements, every support element is created, with no ShouldCreate filter.
        /// </summary>
        private void CreateSupportElements<T>(List<T> items) where T : SupportElement
        {
            // This just pre-creates the respective objects in the DB
            items.ForEach((T item) =>
            {
                item.ID = _DataManager.CreateSupportElement(item.SupportElementType, item.Label);
            });
        }

        #endregion

        #region Write Support Elements

        private void WriteAllSupportElements(Syrofen.Domain.IDomainDataSet dataSet)
        {
            WriteSupportElementData(_Data.CompositeOutletStructures, dataSet);
            WriteSupportElementData(_Data.RainfallData, dataSet);
        }

        private void WriteSupportElementData<T>(List<T> items, Syrofen.Domain.IDomainDataSet dataSet) where T :  SupportElement
        {
            foreach (T item in items)
            {
                foreach (FieldDefinition fieldDef in item.Fields)
	            {
                    ApplyFieldDefValue(item, fieldDef);
	            }

                // Rainfall Data should not be treated as a normal support element, since it contains
                // so much more information... CompositeOutlet Data can be treated this way.
                if (item is Rainfall)
                {
                    // Rain data is built after the ordinary fields, using a new
                    // BentleyRainDataInitializer for each rainfall item.
                    WriteRainfallData(item as Rainfall, dataSet);
                }
            }
        }

        private void WriteRainfallData(Rainfall rainfall, Syrofen.Domain.IDomainDataSet dataSet)
        {
            var info = new BentleyRainDataInitializer(dataSet);
            info.CreateRainData(rainfall);
        }

        #endregion

        private void SetCalculationOptions(Syrofen.Domain.IDomainDataSet dataSet)
        {

            // The engine is chosen by its name string before the options are copied. Each option
            // uses label-only lambdas but the same ApplyFieldDefValue rules, so integer options
            // equal to -1 are skipped as well.
            Syrofen.Domain.StormSewer.Library.StormSewerHelperLibrary.SetActiveEngineForScenario(dataSet, dataSet.ScenarioManager.ActiveScenarioID, "GVFEngine");
            // This just does a straight copy for calculation options
            foreach (FieldDefinition fieldDef in _Data.CalcOptions.Fields)
            {
                ApplyFieldDefValue(fieldDef, (def, val) => _DataManager.SetCalcOptionsValue(def.Label, val),
                                                  (def) => _DataManager.GetCalcOptionsValue(def.Label));
            }
        }

        #region Write Field Definitions

        /// <summary>
        /// Builds closures keyed by support element type, ID, label and working unit; support
        /// values take no AltType.
        /// </summary>
        private void ApplyFieldDefValue(SupportElement supportEl, FieldDefinition fieldDef)
        {
            Action<FieldDefinition, object> valueSetter = (def, val) => _DataManager.SetSupportElementValue(supportEl.SupportElementType, supportEl.ID, def.Label, val, def.WorkingUnit);
            Func<FieldDefinition, object> valueGetter = (def) => _DataManager.GetSupportElementValue(supportEl.SupportElementType, supportEl.ID, def.Label, def.WorkingUnit);

            ApplyFieldDefValue(fieldDef, valueSetter, valueGetter);
        }

        /// <summary>
        /// Same as the support overload but keyed by DomElType and passing AltType; the ID is read
        /// when a closure runs, not when it is built.
        /// </summary>
        private void ApplyFieldDefValue(DomainElement domEl, FieldDefinition fieldDef)
        {
            Action<FieldDefinition, object> valueSetter = (def, val) => _DataManager.SetDomainElementValue(domEl.DomElType, domEl.ID, def.Label, def.AltType, val, def.WorkingUnit);
            Func<FieldDefinition, object> valueGetter = (def) => _DataManager.GetDomainElementValue(domEl.DomElType, domEl.ID, def.Label, def.AltType, def.WorkingUnit);

            ApplyFieldDefValue(fieldDef, valueSetter, valueGetter);
        }

        /// <summary>
        /// The getter is used only by the Collection case, to fetch the target's existing
        /// collection manager; the other cases write def.Value directly.
        /// </summary>
        private void ApplyFieldDefValue(FieldDefinition def, Action<FieldDefinition, object> valueSetter, Func<FieldDefinition, object> valueGetter)
        { 
            switch (def.DataType)
            {
                case Syrofen.Support.Support.FieldDataType.Collection:
                    // The target collection is fetched, given one appended row per source row, and
                    // then passed back to the setter so the data manager stores it.
                    Syrofen.Domain.ICollectionFieldListManager collection = (Syrofen.Domain.ICollectionFieldListManager)valueGetter(def);
                    WriteCollectionData(collection, def as CollectionFieldDefinition);
                    valueSetter(def, collection);
                    break;
                case Syrofen.Support.Support.FieldDataType.Enumerated:
                    valueSetter(def, def.Value);
                    break;
                // Equals(-1) matches only a boxed int -1: a Value of 5 is written, while -1 is
                // not, leaving the target field untouched.
                case Syrofen.Support.Support.FieldDataType.Integer:
                    // We don't want to write -1 for ints...
                    if (!def.Value.Equals(-1))
                        valueSetter(def, def.Value);
                    break;

                default:
                    valueSetter(def, def.Value);
                    break;
            }
        }

        #endregion

        #region Write Collection Data

        /// <summary>
        /// Expects sourceCollection.Value to hold a List&lt;FieldDefinitionManager&gt;, one manager
        /// per row.
        /// </summary>
        private void WriteCollectionData(Syrofen.Domain.ICollectionFieldListManager targetCollection, CollectionFieldDefinition sourceCollection)
        {
            List<FieldDefinitionManager> defManagers = sourceCollection.Value as List<FieldDefinitionManager>;

            foreach (FieldDefinitionManager row in defManagers)
            {
                // Add a row in the target collection... store its index
                int targetIndex = targetCollection.Add();

                // Each field goes through ApplyFieldDefValue with closures bound to targetIndex,
                // so a nested collection in the row follows the Collection case again.
                foreach (FieldDefinition collectionFieldDef in row)
                {
                     ApplyFieldDefValue(collectionFieldDef,
                                        GetCollectionRowSetterAction(targetCollection, targetIndex),
                                        GetCollectionRowGetterAction(targetCollection, targetIndex)
                                        );
                }
            }
        }

        /// <summary>
        /// Binds the collection and row index, so a row field is written through the same setter
        /// shape that elements use.
        /// </summary>
        private Action<FieldDefinition, object> GetCollectionRowSetterAction(Syrofen.Domain.ICollectionFieldListManager collection, int index)
        {
            return (def, val) =>
            {
                SetCollectionRowValue(collection, index, def, val);
            };
        }

        private void SetCollectionRowValue(Syrofen.Domain.ICollectionFieldListManager collection, int index, FieldDefinition def, object value)
        {
            // The column is found by the definition's label and cast to IEditField; a working unit
            // other than None is applied before SetValue writes the row.
            var editField = collection.Field(def.Label) as Syrofen.Support.Support.IEditField;

            if (def.WorkingUnit != Syrofen.Support.Units.UnitConversionManager.UnitIndex.None)
            {
                ((Syrofen.Domain.IUnitizedField)editField).WorkingUnitIndex = def.WorkingUnit;
            }
            
            editField.SetValue(index, value);
        }

        private Func<FieldDefinition, object> GetCollectionRowGetterAction(Syrofen.Domain.ICollectionFieldListManager collection, int index)
        {
            return (def) =>
            {
                return GetCollectionRowValue(collection, index, def);
            };
        }

        /// <summary>
        /// Read-side twin of SetCollectionRowValue, called only when a row field is itself a
        /// collection.
        /// </summary>
        private object GetCollectionRowValue(Syrofen.Domain.ICollectionFieldListManager collection, int index, FieldDefinition def)
        {
            var domainField = collection.Field(def.Label);

            if (def.WorkingUnit != Syrofen.Support.Units.UnitConversionManager.UnitIndex.None)
            {
                ((Syrofen.Domain.IUnitizedField)domainField).WorkingUnitIndex = def.WorkingUnit;
            }

            return domainField.GetValue(index);
        }

        # endregion
    }
}
