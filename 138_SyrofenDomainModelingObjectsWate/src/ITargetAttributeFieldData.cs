/*
 * Describes, for each element type id, which target attribute fields exist and how to reach them.
 * The three Supports methods let a caller test an element type id before using the matching For
 * lookup: the result field and its storage unit, the initial condition field and its storage unit,
 * or the calibrator data. StorageUnitFieldName is the one member that takes no element type id.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public interface ITargetAttributeFieldData
    {
        bool SupportsAttribute(int elementTypeId);
        bool SupportsResultField(int elementTypeId);
        bool SupportsInitialConditionField(int elementTypeId);
        
        string StorageUnitFieldName { get; }
        IResultField ResultFieldFor(int elementTypeId);
        UnitConversionManager.UnitIndex ResultFieldStorageUnitIndexFor(int elementTypeId);

        IEditField InitialConditionFieldFor(int elementTypeId);
        UnitConversionManager.UnitIndex InitialConditionStorageUnitIndexFor(int elementTypeId);

        ICalibratorAttributeFieldData CalibratorAttributeFieldDataFor(int elementTypeId);
    }
}
