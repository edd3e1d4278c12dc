using System;
using System.Windows.Forms;
using Syrofen.Support.User;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Specifies the contract for an assisting parent form user interface model. It is the
    /// product's message handler: its parent form shows the warnings.
    /// </summary>
    public interface IParentFormUIModel : IMessageHandler
    {
        #region Methods

        /// <summary>
        /// Called once while the parent form is starting up.
        /// </summary>
        void InitializeOnStartUp();

        /// <summary>
        /// Executes the specified command type.
        /// </summary>
        /// <param name="commandType">Type of the command.</param>
        /// <returns></returns>
        object ExecuteCommand(CommandType commandType);

        /// <summary>
        /// Executes the specified command type.
        /// </summary>
        /// <param name="commandType">Type of the command.</param>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        object ExecuteCommand(CommandType commandType, Object data);

        #endregion Methods

        #region Properties

        /// <summary>
        /// Application model that the parent form works with.
        /// </summary>
        IProjectApplicationModel ApplicationModel { get; }
        /// <summary>
        /// Form model of the main window.
        /// </summary>
        SyrofenParentFormModel SyrofenParentFormModel { get; }

        #endregion Properties
    }
}
