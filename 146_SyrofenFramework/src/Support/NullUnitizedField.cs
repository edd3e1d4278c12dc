using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A unitized field with no element values (its caller, 202's pipe inventory table, gives a
    /// report column's values their display
    /// unit through it): it reads no value and NaN as a number, in one unit for storage and work.
    /// </summary>
    public class NullUnitizedField : NullField, IUnitizedField
    {
        public NullUnitizedField(string name, string label, UnitConversionManager.UnitIndex storageUnitIndex)
            : base(name, label)
        {
            m_storageUnitIndex = storageUnitIndex;
            WorkingUnitIndex = storageUnitIndex;
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex { get; set; }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return m_storageUnitIndex; }
        }

        public double GetDoubleValue(int id)
        {
            return double.NaN;
        }

        private readonly UnitConversionManager.UnitIndex m_storageUnitIndex;
    }
}
