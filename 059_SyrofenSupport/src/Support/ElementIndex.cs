namespace Syrofen.Support.Support
{
    /// <summary>
    /// Element type IDs that the water controls exchange (216) gives its notifications: the
    /// support element types of logical controls, actions and conditions (SupportElementType
    /// 54, 55 and 56).
    /// </summary>
    public enum ElementIndex
    {
        eiControl = 54,
        eiAction = 55,
        eiCondition = 56
    }
}
