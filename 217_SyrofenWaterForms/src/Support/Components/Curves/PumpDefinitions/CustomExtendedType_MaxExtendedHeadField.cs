/*
 * Provides a fixed placeholder field for the maximum extended head of a custom extended pump
 * definition. Every read gives zero or an empty table, and every write is discarded. Only the
 * category is stored, and the label is looked up in the current text table under the field's fixed
 * name.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions
{
    public class CustomExtendedType_MaxExtendedHeadField : IUnitizedField, IEditField
    {
        /// <summary>
        /// The only value this field keeps; it is null until Category is set.
        /// </summary>
        string m_stringCategory;

        public CustomExtendedType_MaxExtendedHeadField()
        {
        }

        /// <summary>
        /// Zero for every id, matching DefaultValue, so GetValue also boxes zero.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            return 0;
        }

        public object GetValue(int id)
        {
            return GetDoubleValue(id);
        }

        /// <summary>
        /// A new empty table on each call, whatever ids are passed; the parameterless overload does
        /// the same.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            return new Hashtable(0);
        }

        public IDictionary GetValues()
        {
            return new Hashtable(0);
        }

        /// <summary>
        /// Writes are discarded, so later reads still give zero.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value)
        {
        }

        public void SetValue(int id, object value)
        {
        }

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get { return null; }
            set { }
        }

        public string Category
        {
            get 
            {
                return m_stringCategory;
            }
            set 
            {
                m_stringCategory = value;
            }
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.LitersPerSecond; }
            set { }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.VelocityFeetPerSecond; }
        }

        public string Name
        {
            get { return "CustomExtendedType_MaxExtendedHead"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        public string Label
        {
            get
            {
                // Looked up on every read, so the label follows the current text table; the setter
                // ignores its value.
                return TextManager.Current[this.Name];
            }
            set { }
        }

        public object DefaultValue
        {
            get { return 0.0; }
        }
    }
}
