/*
 * Control field contract that adds a way to reset its working unit.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{
    public interface IControlUnitizedField : IControlField
    {
        void ResetWorkingUnit();
    }
}
