/*
 * Declares an editable field with units that ties one outfall, by ID and label, to a Guid, a
 * storage unit and the name of a numeric formatter.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydraulics
{
    public interface IDiversionCollectionField : IEditField, IField, IUnitizedField
    {
        System.Guid Guid { get; }

        int OutfallID { get; set; }
        string OutfallLabel { get; set; }
        string NumericFormatterName { get; }
        UnitConversionManager.UnitIndex StorageUnitIndex { get; set; }
    }
}
