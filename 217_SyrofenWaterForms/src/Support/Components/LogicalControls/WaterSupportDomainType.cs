// The water support element type ids that ControlSetElementManager reads its
// managers by; each is the id of the water schema's
// (138's IdahoSchema.txt) support type of that name, as Syrofen.Domain's SupportElementType gives it.
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    public static class WaterSupportDomainType
    {
        public const int IdahoLogicalControl = (int)SupportElementType.IdahoControlElementManager;
        public const int IdahoLogicalControlAction = (int)SupportElementType.IdahoControlActionElementManager;
        public const int IdahoLogicalControlCondition = (int)SupportElementType.IdahoControlConditionElementManager;
        public const int LogicalControlCollection = (int)SupportElementType.IdahoLogicalControlSetElementManager;
    }
}
