namespace Bentley.Civil.UI.Controls
{
    /// <summary>
    /// Whether a property is shown in the civil property presentation (the answer of a provider's
    /// export property filter).
    /// </summary>
    public enum CivilPresentationFilterReturnValue
    {
        ReturnTrue,
        ReturnFalse,
    }
}
