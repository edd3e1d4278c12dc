/*
 * Exposes each element's Time as an editable real-valued field over the manager's list, addressed
 * by position. Values are stored in hours. The working unit starts equal to the storage unit and
 * callers may change it, but GetValue, SetValue and GetDoubleValue handle the raw stored double
 * without converting it.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using System.Collections;

namespace Syrofen.Framework.Manager
{
    public class ObservedDataTableTimeField : ElementListManagerEditFieldBase, IUnitizedField
    {
        private UnitConversionManager.UnitIndex m_WorkingUnitIndex;

        public ObservedDataTableTimeField(IElementListManager manager) : base(manager)
        {
            m_WorkingUnitIndex = StorageUnitIndex;
        }

        public override FieldDataType FieldDataType => FieldDataType.Real;

        public override string Name => "ObservedDataTableTimeField";

        public override object DefaultValue => 0.0;

        public override string Category
        {
            get { return TextManager.Current["Generic"]; }
            // The setter forwards to the base, but the getter always returns the localized
            // "Generic" text, so a value set here is not seen through this property.
            set { base.Category = value; }
        }

        public override object GetValue(int position)
        {
            var observedDataTableElement = (ObservedDataTableElement)Manager.ElementAt(position);
            return observedDataTableElement.Time;
        }

        public override IDictionary GetValues()
        {
            // Keys are positions from 0 to Count - 1. Two elements with times 1.5 and 3.0 give {0:
            // 1.5, 1: 3.0}.
            var dictionary = new Hashtable(Manager.Count);
            for (int i = 0; i < Manager.Count; i++)
            {
                var observedDataTableElement = (ObservedDataTableElement)Manager.ElementAt(i);
                dictionary[i] = observedDataTableElement.Time;
            }
            return dictionary;
        }

        public override void SetValue(int position, object value)
        {
            var observedDataTableElement = (ObservedDataTableElement)Manager.ElementAt(position);
            // Unboxes straight to double, so value must be a boxed double; a boxed int throws
            // InvalidCastException.
            observedDataTableElement.Time = (double)value;
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_WorkingUnitIndex; }
            set { m_WorkingUnitIndex = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex => UnitConversionManager.UnitIndex.Hours;

        public double GetDoubleValue(int position)
        {
            return (double) GetValue(position);
        }
    }
}
