/*
 * Keeps an element's field definitions in three lists and enumerates them as one sequence. Add
 * sorts each definition into a list by its DataType. Lookup by name, getting and setting values,
 * and the read-only views all work through that enumeration or through the lists directly. The
 * enumeration walks the primitive definitions, then the collection ones, then, for each choice
 * list, the sub-fields from GetFieldsForActiveChoice followed by the choice list itself.
 * CreateCopy builds a new manager filled with copies made by each definition's own CreateCopy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.FenleLix.Domain.Bentley
{
    public class FieldDefinitionManager : IEnumerable<FieldDefinition>
    {
        #region Creation

        /// <summary>
        /// Every argument goes through Add, so each one is sorted by its DataType. With no
        /// arguments the manager starts empty.
        /// </summary>
        public FieldDefinitionManager(params FieldDefinition[] fieldDefs)
        {
            Array.ForEach(fieldDefs, def => Add(def));
        }

        public FieldDefinitionManager()
        {

        }

        /// <summary>
        /// Copies are appended straight to the matching list instead of going through Add. Each
        /// copy therefore stays in the same list as its source, and the order within each list is
        /// kept.
        /// </summary>
        public FieldDefinitionManager CreateCopy()
        {
            FieldDefinitionManager copy = new FieldDefinitionManager();
            copy._PrimitiveFieldDefinitions.AddRange( _PrimitiveFieldDefinitions.Select(def => def.CreateCopy()));
            copy._CollectionFieldDefinitions.AddRange(_CollectionFieldDefinitions.Select(def => def.CreateCopy()).Cast<CollectionFieldDefinition>());
            copy._ChoiceListFieldDefinitions.AddRange(_ChoiceListFieldDefinitions.Select(def => def.CreateCopy()).Cast<ChoiceListFieldDefinition>());
            return copy;
        }
        
        #endregion

        #region Working With Field Definitions

        public void AddRange(IEnumerable<FieldDefinition> defs)
        {
            foreach(FieldDefinition def in defs)
            {
                Add(def);
            }
        }

        /// <summary>
        /// Collection and Enumerated definitions get their own lists. Every other DataType, such as
        /// Real, Boolean or Text, goes to the primitive list.
        /// </summary>
        public void Add(FieldDefinition def)
        {
            switch (def.DataType)
            {
                case FieldDataType.Collection:
                    AddCollectionFieldDefinition(def as CollectionFieldDefinition);
                    break;
                case FieldDataType.Enumerated:
                    AddChoiceFieldDefinition(def as ChoiceListFieldDefinition);
                    break;
                default:
                    AddPrimitiveFieldDefinition(def);
                    break;
            }
        }

        /// <summary>
        /// The label must match a definition reached by the enumeration. When none matches, def is
        /// null and the assignment throws.
        /// </summary>
        public void SetFieldValue(string fieldName, object value)
        {
            FieldDefinition def = GetFieldDefinitionNamed(fieldName);
            
                def.Value = value;
        }

        /// <summary>
        /// Same lookup as SetFieldValue, so the same label rule applies: an unmatched label leaves
        /// def null and reading Value throws.
        /// </summary>
        public object GetFieldValue(string fieldName)
        {
            FieldDefinition def = GetFieldDefinitionNamed(fieldName);
           
                return def.Value;
        }

        public void AddPrimitiveFieldDefinition(FieldDefinition def)
        {
            _PrimitiveFieldDefinitions.Add(def);
        }

        public void AddCollectionFieldDefinition(CollectionFieldDefinition def)
        {
            _CollectionFieldDefinitions.Add(def);
        }

        public void AddChoiceFieldDefinition(ChoiceListFieldDefinition def)
        {
            _ChoiceListFieldDefinitions.Add(def);
        }
        #endregion
        #region FieldSearching

        /// <summary>
        /// Compares labels with string ==, which is exact and case-sensitive, in enumeration order.
        /// The first match wins, and null is returned when nothing matches. Among choice
        /// sub-fields, only those returned by GetFieldsForActiveChoice are searched.
        /// </summary>
        public FieldDefinition GetFieldDefinitionNamed(string fieldName)
        {
            return this.FirstOrDefault<FieldDefinition>(fieldDef => fieldDef.Label == fieldName);
        }

        public IEnumerator<FieldDefinition> GetEnumerator()
        {
            foreach (FieldDefinition def in _PrimitiveFieldDefinitions)
            {
                yield return def;
            }
            foreach (FieldDefinition def in _CollectionFieldDefinitions)
            {
                yield return def;
            }
            // Sub-fields are yielded before the choice list that owns them. If a sub-field has the
            // same label as its owner, the sub-field is the one GetFieldDefinitionNamed finds.
            foreach (ChoiceListFieldDefinition def in _ChoiceListFieldDefinitions)
            {
                foreach (FieldDefinition subDef in def.GetFieldsForActiveChoice())
                {
                    yield return subDef;
                }
                yield return def;
            }
        }

        /// <summary>
        /// These views expose the live lists rather than copies, so later Adds show up in them.
        /// Choice sub-fields appear only through the enumerator, not here.
        /// </summary>
        public IEnumerable<FieldDefinition> PrimitiveFields { get { return _PrimitiveFieldDefinitions; } }
        public IEnumerable<ChoiceListFieldDefinition> ChoiceFields { get { return _ChoiceListFieldDefinitions; } }
        public IEnumerable<CollectionFieldDefinition> CollectionFields { get { return _CollectionFieldDefinitions; } }

        #endregion

        #region Private Data
        
        private List<FieldDefinition> _PrimitiveFieldDefinitions = new List<FieldDefinition>();
        private List<CollectionFieldDefinition> _CollectionFieldDefinitions = new List<CollectionFieldDefinition>();
        private List<ChoiceListFieldDefinition> _ChoiceListFieldDefinitions = new List<ChoiceListFieldDefinition>();
        #endregion

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
