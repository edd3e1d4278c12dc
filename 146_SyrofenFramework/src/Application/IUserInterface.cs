using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Specifies the contract for processes that interact with users.
    /// </summary>
    public interface IUserInterface
    {
        /// <summary>
        /// Opens the user interface to interact with the context specified.
        /// </summary>
        /// <param name="acontext">The context.</param>
        void Open(IApplicationContext acontext);
        /// <summary>
        /// Owner window, typed as object.
        /// </summary>
        object OwnerWindow { get; }
        /// <summary>
        /// Called when a modeless form is closing.
        /// </summary>
        void ModelessFormClosing();
    }
}
