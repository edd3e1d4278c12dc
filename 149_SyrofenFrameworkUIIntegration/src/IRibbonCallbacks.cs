using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Input;

using Syrofen.Framework.Application;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// <para>
    /// In order for the ribbon created here to be initialized,
    /// clients need to provide an instance of an <see cref="IRibbonCallbacks"/>.
    /// </para>
    /// <para>
    /// Register the intance using the the method: 
    /// <see cref="T:Syrofen.Framework.UI.Integration.UIIntegrationManager"/> 
    /// .RegisterRibbonCallbacks()
    /// </para>
    /// </summary>
    public interface IRibbonCallbacks
    {
        /// <summary>
        /// Returns the handle of the parent form the Ribbon gets added to.
        /// </summary>
        IntPtr ParentFormHandle { get; }

        /// <summary>
        /// Returns true if the application is in lock down mode.
        /// </summary>
        bool IsParentFormInLockDown { get; }

        /// <summary>
        /// Gets the command necessary to invoke the main application help.
        /// </summary>
        ICommand GetProductHelpCommand();

        /// <summary>
        /// Allows to reuse other Ribbon-related commands from
        /// the host application's Ribbon and its contents.
        /// </summary>
        /// <param name="commandName">The name (identifier) of a command.</param>
        /// <returns>Ribbon-related command, implementing the command interface
        /// (<see cref="IRibbonUICommand"/>).</returns>
        IRibbonUICommand GetUICommand(string commandName);

        /// <summary>
        /// Allows the host application to provide its icons.
        /// </summary>
        /// <param name="standardGraphicResourceKey"></param>
        /// <returns>Icon retrieved from the externally provided icon repository.</returns>
        Icon GetIcon(string standardGraphicResourceKey);

        /// <summary>
        /// Allows the framework to access storage that holds the definition
        /// of custom states of the Ribbon. It is used to retrieve and store
        /// those information between various sessions, thus providing continuum
        /// of workspace exeprience.
        /// </summary>
        /// <returns>Storage used for Ribbon customization.</returns>
        IList<IStorageElement> GetRibbonStorageElements();

        /// <summary>
        /// Allows the framework to save detailed information extracted from
        /// the Ribbon and other command bars that allow to modify the layout
        /// of the Ribbon.
        /// </summary>
        /// <returns>The context used to save the Ribbon customizations.</returns>
        IStorageWriteContext GetStorageWriteContext();

        /// <summary>
        /// In most cases the contextually associated  .NET or WinForms Control
        /// gets owned by a Control that is used as a container. A parent
        /// Control (form) may host several controls that are concurrent to one 
        /// another. A custom directory can be provided to uniquely 
        /// identify the items in the container.
        /// </summary>
        string LocalUserSettingsDirectory { get; }

        /// <summary>
        /// The anchor controls that are usually placed on the hosting
        /// <see cref="Form"/> need to be repositioned when the state
        /// of <see cref="IRibbonServices.IsRibbonEnabled"/> or
        /// <see cref="IRibbonServices.IsBackstageOpen"/> changes.
        /// </summary>
        void LayoutRibbon();

        /// <summary>
        /// Channel for application-level events. Like every other member here, it comes from the
        /// client registered through RegisterRibbonCallbacks.
        /// </summary>
        ApplicationEventChannel ApplicationEventChannel { get; }
    }   // IRibbonCallbacks
}   // Syrofen.Framework.UI.Integration
