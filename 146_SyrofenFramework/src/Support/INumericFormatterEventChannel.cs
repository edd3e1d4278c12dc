/*
 * Event channel that raises numeric format changes.
 */
namespace Syrofen.Framework.Support
{
    public interface INumericFormatterEventChannel : IEventChannel
    {
        event FormatChangeHandler FormatChanged;
    }
}
