namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Marks a channel through which the application hands events between its parts.
    /// </summary>
    public interface IEventChannel
    {
    }
}
