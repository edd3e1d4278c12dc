namespace Bentley.Civil
{
    /// <summary>
    /// Gives the localized text for a resource key.
    /// </summary>
    public interface IStringLocalizer
    {
        string GetLocalizedString(string resourceString);
    }
}
