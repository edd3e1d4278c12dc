/*
 * Exposes each element's Y as an editable real-valued field over the manager's list, addressed by
 * position. The storage unit is unitless. The working unit starts the same and can be reassigned,
 * though none of the value accessors shown apply any conversion between the two.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using System.Collections;

namespace Syrofen.Framework.Manager
{
    public class ObservedDataTableYField : ElementListManagerEditFieldBase, IUnitizedField
    {
        private UnitConversionManager.UnitIndex m_WorkingUnitIndex;

        public ObservedDataTableYField(IElementListManager manager) : base(manager)
        {
            m_WorkingUnitIndex = StorageUnitIndex;
        }

        public override FieldDataType FieldDataType => FieldDataType.Real;

        public override string Name => "ObservedDataTableYField";

        public override object DefaultValue => 0.0;

        public override string Category
        {
            get { return TextManager.Current["Generic"]; }
            // Assignment goes to the base class, while reads always yield the localized "Generic"
            // text regardless of what was assigned.
            set { base.Category = value; }
        }

        public override object GetValue(int position)
        {
            var observedDataTableElement = (ObservedDataTableElement)Manager.ElementAt(position);
            return observedDataTableElement.Y;
        }

        public override IDictionary GetValues()
        {
            // Produces a position-to-Y map. Three elements with Y values 0.2, 0.5 and 0.9 map 0, 1
            // and 2 to those numbers.
            var dictionary = new Hashtable(Manager.Count);
            for (int i = 0; i < Manager.Count; i++)
            {
                var observedDataTableElement = (ObservedDataTableElement)Manager.ElementAt(i);
                dictionary[i] = observedDataTableElement.Y;
            }
            return dictionary;
        }

        public override void SetValue(int position, object value)
        {
            var observedDataTableElement = (ObservedDataTableElement)Manager.ElementAt(position);
            // An unbox cast, so only a boxed double is accepted; any other numeric type fails with
            // InvalidCastException.
            observedDataTableElement.Y = (double)value;
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_WorkingUnitIndex; }
            set { m_WorkingUnitIndex = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex => UnitConversionManager.UnitIndex.UnitlessUnit;

        public double GetDoubleValue(int position)
        {
            return (double) GetValue(position);
        }
    }
}
