/*
 * Describes one named field of an element: its label, value, data type, scenario category
 * (AltType) and working unit. Subclasses change how Value behaves. FunctionFieldDefinition
 * computes it on each read, and ReferenceFieldDefinition reports a referenced element by its ID.
 * ChoiceListFieldDefinition holds an integer choice with a separate set of sub-fields per choice.
 * CollectionFieldDefinition holds rows, each copied from a template field set. Every type
 * overrides CreateCopy so that element templates and collection rows can be duplicated. Choice and
 * collection copies go one level deeper through FieldDefinitionManager.CreateCopy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.FenleLix.Domain.Bentley
{
    public class FieldDefinition
    {
        /// <summary>
        /// The default value becomes the field's initial Value. It is assigned through the virtual
        /// Value setter, so a subclass override sees it during construction.
        /// </summary>
        public FieldDefinition(string fieldLabel, object defaultValue, 
            FieldDataType dataType, UnitIndex unit = UnitIndex.None)
        {
            Label = fieldLabel;
            WorkingUnit = unit;
            Value = defaultValue;
            DataType = dataType;
        }

        public FieldDefinition(string fieldLabel, object defaultValue,
            FieldDataType dataType, AlternativeType altType, UnitIndex unit = UnitIndex.None)
            : this(fieldLabel, defaultValue, dataType, unit)
        {
            AltType = altType;
        }

        /// <summary>
        /// For example, a field labelled "Hydrologic_Area" holding 0.0 prints as "Hydrologic_Area:
        /// 0".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: {1}", Label, Value);
        }

        /// <summary>
        /// Value is passed on as is, so when it is a reference type the copy and the original share
        /// the same object.
        /// </summary>
        public virtual FieldDefinition CreateCopy()
        {
            return new FieldDefinition(Label, Value, DataType, AltType, WorkingUnit);
        }

        public FieldDataType DataType { get; private set; }
        public virtual object Value { get; set; }
        public string Label { get; set; }
        public AlternativeType AltType { get; private set; }
        public UnitIndex WorkingUnit { get; private set; }
    }

    /// <summary>
    /// A field whose value is never stored. Each read calls the supplied function, so it always
    /// reflects the current state of whatever that function reads.
    /// </summary>
    public class FunctionFieldDefinition : FieldDefinition
    {
        private Func<object> _ValueGenerator;
        public FunctionFieldDefinition(string fieldLabel, FieldDataType dataType, 
            AlternativeType altType, Func<object> valueFunction, UnitIndex unit = UnitIndex.None)
            :base(fieldLabel, null, dataType, altType, unit)
        {
            _ValueGenerator = valueFunction;
        }

        /// <summary>
        /// Only the getter is overridden. An assigned value goes to the base storage, but reads
        /// still return the generator's result.
        /// </summary>
        public override object Value
        {
            get
            {
                return _ValueGenerator();
            }
        }

        /// <summary>
        /// The copy shares the same delegate, so it computes from the same source object as the
        /// original.
        /// </summary>
        public override FieldDefinition CreateCopy()
        {
            return new FunctionFieldDefinition(this.Label, this.DataType, this.AltType, this._ValueGenerator, this.WorkingUnit);
        }
    }

    /// <summary>
    /// Holds either a BentleyElement or a plain value under the Referenced data type.
    /// </summary>
    public class ReferenceFieldDefinition : FieldDefinition
    {
        public ReferenceFieldDefinition(string fieldLabel, AlternativeType altType)
            :base(fieldLabel, null, FieldDataType.Referenced, altType)
        {
        }

        public ReferenceFieldDefinition(string fieldLabel)
            : base(fieldLabel, null, FieldDataType.Referenced)
        {
        }
       
        /// <summary>
        /// When the stored value is a BentleyElement, reads return its ID. Any other stored value,
        /// including null, is returned unchanged.
        /// </summary>
        public override object Value
        {
            get
            {
                BentleyElement reference = base.Value as BentleyElement;
                if (reference != null)
                {
                    return reference.ID;
                }
                return base.Value;
            }
            set
            {
                base.Value = value;
            }
        }

        /// <summary>
        /// Gives the element itself, bypassing the ID conversion. It returns null when the stored
        /// value is not a BentleyElement.
        /// </summary>
        public BentleyElement GetReferencedElement()
        {
            return base.Value as BentleyElement;
        }
    }

    /// <summary>
    /// Value is the selected choice as an int. _ChoiceFieldsMap keys each choice to the sub-fields
    /// that apply when that choice is active.
    /// </summary>
    public class ChoiceListFieldDefinition : FieldDefinition
    {
        Dictionary<int, FieldDefinitionManager> _ChoiceFieldsMap = new Dictionary<int, FieldDefinitionManager>();
        public ChoiceListFieldDefinition(string fieldLabel, AlternativeType altType, int defaultChoice)
            : base(fieldLabel, defaultChoice, FieldDataType.Enumerated, altType)
        {
        }

        public ChoiceListFieldDefinition(string fieldLabel, int defaultChoice)
            : base(fieldLabel, defaultChoice, FieldDataType.Enumerated)
        {
        }

        /// <summary>
        /// Calling this again with the same choiceID appends the new definitions to that choice's
        /// existing set instead of replacing it.
        /// </summary>
        public void AddFieldDefinitionForChoice(int choiceID, params FieldDefinition[] def)
        {
            if (_ChoiceFieldsMap.ContainsKey(choiceID))
            {
                _ChoiceFieldsMap[choiceID].AddRange(def);
            }
            else
            {
                FieldDefinitionManager choiceDef = new FieldDefinitionManager(def);
                _ChoiceFieldsMap.Add(choiceID, choiceDef);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unregistered choice. First throws
        /// InvalidOperationException if no sub-field has the label.
        /// </summary>
        public void SetFieldValueForChoice(int choiceID, string fieldLabel, object value)
        {
            FieldDefinition fieldDefinition = _ChoiceFieldsMap[choiceID].First(def => def.Label == fieldLabel);
            fieldDefinition.Value = value;
        }

        /// <summary>
        /// (int)this.Value needs Value to be a boxed int, which holds for the default choice. Each
        /// choice's sub-fields are copied, so edits to the copy leave the original's choices
        /// untouched.
        /// </summary>
        public override FieldDefinition CreateCopy()
        {
            ChoiceListFieldDefinition copy = new ChoiceListFieldDefinition(this.Label, this.AltType, (int)this.Value);
            foreach (KeyValuePair<int, FieldDefinitionManager> item in _ChoiceFieldsMap)
            {
                copy._ChoiceFieldsMap.Add(item.Key, item.Value.CreateCopy());
            }

            return copy;
        }

        /// <summary>
        /// For example, with choices 0 and 2 registered and Value = 1, this returns a new, empty
        /// manager rather than failing. Changes made to that manager are not kept.
        /// </summary>
        public FieldDefinitionManager GetFieldsForActiveChoice()
        {
            if (_ChoiceFieldsMap.ContainsKey((int)Value))
            {
                return _ChoiceFieldsMap[(int)Value];
            }
            return new FieldDefinitionManager();
        }
    }

    /// <summary>
    /// A table-like field. _SourceFieldDefs is the template for one row, and _Values holds the
    /// rows.
    /// </summary>
    public class CollectionFieldDefinition: FieldDefinition
    {
        private List<FieldDefinitionManager> _Values;
        private FieldDefinitionManager _SourceFieldDefs = new FieldDefinitionManager();

        /// <summary>
        /// The base constructor's default list is assigned through the overridden Value setter, so
        /// _Values starts as an empty list with no rows.
        /// </summary>
        public CollectionFieldDefinition(string fieldLabel, params FieldDefinition[] fields)
            :base(fieldLabel, new List<FieldDefinitionManager>(), FieldDataType.Collection)
        {
            InitializeFieldDefinitions(fields);
        }

        public CollectionFieldDefinition(string fieldLabel, AlternativeType altType, params FieldDefinition[] fields)
            :base(fieldLabel, new List<FieldDefinitionManager>(), FieldDataType.Collection, altType)
        {
            InitializeFieldDefinitions(fields);
        }

        private void InitializeFieldDefinitions(FieldDefinition[] fields)
        {
            _SourceFieldDefs = new FieldDefinitionManager(fields);
        }

        public override FieldDefinition CreateCopy()
        {
            // The scenario category is passed on, so a copy keeps the original category.
            return new CollectionFieldDefinition(this.Label, this.AltType, _SourceFieldDefs.ToArray())
            {
                _Values = _Values.Select(fdefs => fdefs.CreateCopy()).ToList()
            };
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", Label, Count);
        }

        /// <summary>
        /// Each row is a fresh copy of the template, so rows never share field objects with each
        /// other or with the template. The new row is returned so the caller can fill its values.
        /// </summary>
        public FieldDefinitionManager AddRow()
        {
            FieldDefinitionManager copy = _SourceFieldDefs.CreateCopy();
            _Values.Add(copy);
            return copy;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when index is outside 0 to Count - 1.
        /// </summary>
        public FieldDefinitionManager GetRowAt(int index)
        {
            return _Values[index];
        }

        public override object Value
        {
            get
            {
                return _Values;
            }
            // The cast throws InvalidCastException for anything but a
            // List<FieldDefinitionManager>. The list is stored as given, not copied.
            set
            {
                _Values = (List<FieldDefinitionManager>)value;
            }
        }

        public int Count
        {
            get
            {
                return _Values.Count;
            }
        }
    }
}
