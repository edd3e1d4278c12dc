using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Represents an <see cref="IEventChannel"/> for events related to the <see cref="IApplicationModel"/>.
    /// </summary>
    public interface IApplicationEventChannel : IEventChannel
    {
        /// <summary>
        /// Represents the method that handles application events.
        /// </summary>
        event ApplicationChangedHandler ApplicationChanged;
    }
}
