/*
 * A two-member enum; PumpOnType is 0 and so is the default.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    public enum PumpStatusEnum
    {
        PumpOnType,
        PumpOffType,
    }
}
