namespace Syrofen.Domain
{
    /// <summary>
    /// Ids of the logical-control support element types under the names 217's control wizard
    /// gives them (SupportElementType's IdahoControl* managers).
    /// </summary>
    public static class StandardDomainSupportElementTypeID
    {
        public const int Control = (int)SupportElementType.IdahoControlElementManager;
        public const int Action = (int)SupportElementType.IdahoControlActionElementManager;
        public const int Condition = (int)SupportElementType.IdahoControlConditionElementManager;
    }
}
