/*
 * Serves a fixed table of graph values through the IUnitizedField interface, so graph code can
 * read them like any other field. Values are held in a Hashtable keyed by point index, set in the
 * constructor or later through AssignValues. The units, label and name are fixed at construction.
 * The setters for working unit, label, notes and category ignore what they are given.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns
{
    #region PatternCurveCollectionGraphField class

    public class PatternCurveCollectionGraphField : IUnitizedField
    {
        private Hashtable m_values;
        private UnitConversionManager.UnitIndex m_workingUnit;
        private UnitConversionManager.UnitIndex m_storageUnit;
        private string m_label;
        private string m_name;

        public PatternCurveCollectionGraphField(Hashtable values, UnitConversionManager.UnitIndex workingUnit, UnitConversionManager.UnitIndex storageUnit, string label, string name)
        {
            m_values = values;
            m_workingUnit = workingUnit;
            m_storageUnit = storageUnit;
            m_label = label;
            m_name = name;
        }

        /// <summary>
        /// Leaves the table null, so AssignValues has to supply one before any value is read,
        /// because GetValue calls ContainsKey on it.
        /// </summary>
        public PatternCurveCollectionGraphField(UnitConversionManager.UnitIndex workingUnit, UnitConversionManager.UnitIndex storageUnit, string label, string name)
            : this(null, workingUnit, storageUnit, label, name)
        { }

        public void AssignValues(Hashtable values)
        {
            m_values = values;
        }

        public double GetDoubleValue(int id)
        {
            return (double)GetValue(id);
        }

        /// <summary>
        /// An index missing from the table reads as 0.0, matching DefaultValue. GetDoubleValue's
        /// cast relies on every stored value being a boxed double, which is what ArrayToHashtable
        /// produces.
        /// </summary>
        public object GetValue(int id)
        {
            if (!Values.ContainsKey(id))
                return 0.0;

            return Values[id];
        }

        /// <summary>
        /// The ids are not used; the whole table is returned.
        /// </summary>
        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            return Values;
        }

        public System.Collections.IDictionary GetValues()
        {
            return Values;
        }

        /// <summary>
        /// The setter discards the value, so callers that set a working unit still get the unit
        /// given at construction.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_workingUnit; }
            set { }
        }

        public Syrofen.Support.Units.UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return m_storageUnit; }
        }

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get
            {
                return null;
            }
            set { }
        }

        public string Name
        {
            get { return m_name; }
        }

        public Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        public string Label
        {
            get
            {
                return m_label;
            }
            set { }
        }

        public string Category
        {
            get { return null; }
            set { }
        }

        public Syrofen.Support.Units.Unit StorageUnit
        {
            // Resolved on each read from the current UnitConversionManager, using the stored
            // storage unit index.
            get { return UnitConversionManager.Current.UnitAt(StorageUnitIndex); }
        }

        public string TypeCategory
        {
            get { return Category; }
        }

        public object DefaultValue
        {
            get { return 0.0; }
        }

        public Syrofen.Framework.Support.IChoiceValidater Validater
        {
            get { return null; }
        }

        public Type Type
        {
            get { return typeof(Delegate); }
        }

        private Hashtable Values
        {
            get { return m_values; }
        }
    }
    #endregion
}
