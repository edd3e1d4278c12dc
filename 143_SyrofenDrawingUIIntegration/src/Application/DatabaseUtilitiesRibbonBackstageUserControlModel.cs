/*
 * Backs a backstage page for five database tools. Each tool appears as a command that is fetched
 * by its string key from the ribbon command factory, together with a cleaned label and an image
 * taken from that same command. Every getter repeats the factory lookup, so nothing is cached here
 * and each read returns whatever the factory hands back at that moment. The label and image
 * getters cast the command to IRibbonUICommand directly, while AssociatedCommands uses as-casts. A
 * command of another type therefore throws in the former but becomes a null list entry in the
 * latter.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using System.Windows.Media;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Application
{
    public class DatabaseUtilitiesRibbonBackstageUserControlModel : RibbonBackstageUserControlModelBase
    {
        /// <summary>
        /// Passes the fixed page key ToolsDatabaseUtilities to the base and forwards the other
        /// services unchanged. They are reached here only through inherited members such as
        /// RibbonUICommandFactory.
        /// </summary>
        public DatabaseUtilitiesRibbonBackstageUserControlModel(IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel, IParentFormEx parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : base("ToolsDatabaseUtilities", applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory) { }

        /// <summary>
        /// The base label goes through StripAmpersands first and then StripEllipsis, the reverse of
        /// the order used by the export page's Label.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This ain't no library. Push it.")]
        public override string Label { get { return StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(base.Label)); } }

        /// <summary>
        /// Resolved again on every read. The paired Label and ImageSource properties below both
        /// call back into this getter, so one read of either costs a second factory lookup.
        /// </summary>
        public ICommand CompactDatabaseCommand { get { return RibbonUICommandFactory.GetUICommand("ToolsCompactDatabase"); } }

        /// <summary>
        /// Direct cast: a command that is not an IRibbonUICommand throws InvalidCastException here,
        /// and a null command throws NullReferenceException on GetCleanLabel.
        /// </summary>
        public string CompactDatabaseCommandLabel { get { return ((IRibbonUICommand)CompactDatabaseCommand).GetCleanLabel(); } }

        /// <summary>
        /// Looks up the command's GraphicResourceKey in the current graphic resource manager, casts
        /// the resource to System.Drawing.Icon and converts it to a WPF image source. A resource
        /// that is not an Icon makes the cast throw, and each read repeats the whole conversion.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This ain't no library. Push it.")]
        public ImageSource CompactDatabaseCommandImageSource { get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)CompactDatabaseCommand).GraphicResourceKey]); } }

        public ICommand SynchronizeDrawingCommand { get { return RibbonUICommandFactory.GetUICommand("ToolsSynchronizeDrawing"); } }

        public string SynchronizeDrawingCommandLabel { get { return ((IRibbonUICommand)SynchronizeDrawingCommand).GetCleanLabel(); } }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This ain't no library. Push it.")]
        public ImageSource SynchronizeDrawingCommandImageSource { get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)SynchronizeDrawingCommand).GraphicResourceKey]); } }

        public ICommand UpdateDatabaseCacheCommand { get { return RibbonUICommandFactory.GetUICommand("ToolsUpdateDatabaseCaches"); } }

        public string UpdateDatabaseCacheCommandLabel { get { return ((IRibbonUICommand)UpdateDatabaseCacheCommand).GetCleanLabel(); } }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This ain't no library. Push it.")]
        public ImageSource UpdateDatabaseCacheCommandImageSource { get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)UpdateDatabaseCacheCommand).GraphicResourceKey]); } }

        public ICommand CopyResultsFromDirectoryCommand { get { return RibbonUICommandFactory.GetUICommand("ToolsCopyCalculationFilesFromProjectDirectory"); } }

        public string CopyResultsFromDirectoryCommandLabel { get { return ((IRibbonUICommand)CopyResultsFromDirectoryCommand).GetCleanLabel(); } }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This ain't no library. Push it.")]
        public ImageSource CopyResultsFromDirectoryCommandImageSource { get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)CopyResultsFromDirectoryCommand).GraphicResourceKey]); } }

        public ICommand CopyResultsToDirectoryCommand { get { return RibbonUICommandFactory.GetUICommand("ToolsCopyCalculationFilesToProjectDirectory"); } }

        public string CopyResultsToDirectoryCommandLabel { get { return ((IRibbonUICommand)CopyResultsToDirectoryCommand).GetCleanLabel(); } }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This ain't no library. Push it.")]
        public ImageSource CopyResultsToDirectoryCommandImageSource { get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)CopyResultsToDirectoryCommand).GraphicResourceKey]); } }

        /// <summary>
        /// Builds a new list on every read, in a fixed order: compact, synchronize, update caches,
        /// copy from directory, copy to directory. NewCommandButtons in the WPF backstage control
        /// adds its buttons in this same order.
        /// </summary>
        public override System.Collections.Generic.IList<IRibbonUICommand> AssociatedCommands
        {
            get
            {
                System.Collections.Generic.List<IRibbonUICommand> associatedCommands = new System.Collections.Generic.List<IRibbonUICommand>();

                // The as-cast yields null for a command that is not an IRibbonUICommand, but the
                // null is still added. The list therefore always holds five entries, and consumers
                // must skip nulls, as NewCommandButtons does.
                associatedCommands.Add(CompactDatabaseCommand as IRibbonUICommand);
                associatedCommands.Add(SynchronizeDrawingCommand as IRibbonUICommand);
                associatedCommands.Add(UpdateDatabaseCacheCommand as IRibbonUICommand);
                associatedCommands.Add(CopyResultsFromDirectoryCommand as IRibbonUICommand);
                associatedCommands.Add(CopyResultsToDirectoryCommand as IRibbonUICommand);

                return associatedCommands;
            }
        }
    }
}
