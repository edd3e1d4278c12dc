namespace Syrofen.Domain
{
    /// <summary>
    /// Names of the logical-control condition and action fields (the water schema's
    /// IdahoControlCondition and IdahoControlAction support types) that 217's control wizard
    /// writes.
    /// </summary>
    public static class StandardDomainSupportFields
    {
        public const string ConditionType = "ConditionType";
        public const string SimpleConditionType = "SimpleConditionType";
        public const string ElementType_Element = "ElementType_Element";
        public const string ControlConditionElementType = "ControlConditionElementType";
        public const string ElementType_HydraulicGrade = "ElementType_HydraulicGrade";
        public const string ControlActionType = "ControlActionType";
        public const string SimpleActionType_Element = "SimpleActionType_Element";
        public const string ElementType = "ElementType";
    }
}
