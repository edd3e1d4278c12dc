/*
 * Shared base for export backstage pages. It fixes five export commands, fetched by key from the
 * ribbon command factory, each with a cleaned label, and lets the derived class supply the page
 * name through the constructor. Getters work as on the database utilities page, except that the
 * base label has the ellipsis stripped before the ampersands and no images are exposed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.UI.Integration.Application
{
    public abstract class ExportRibbonBackstageUserControlModelBase : RibbonBackstageUserControlModelBase
    {
        /// <summary>
        /// The name is forwarded to the base unchanged, so each derived page picks its own page key
        /// while sharing the command set below.
        /// </summary>
        public ExportRibbonBackstageUserControlModelBase(string name, IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel, IParentFormEx parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : base(name, applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory) { }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This ain't no library. Push it.")]
        public override string Label { get { return StringLibrary.StripAmpersands(StringLibrary.StripEllipsis(base.Label)); } }

        /// <summary>
        /// Each read asks the factory again. The matching Label property casts the result directly
        /// to IRibbonUICommand and throws if it is of another type.
        /// </summary>
        public ICommand ExportDXFCommand { get { return RibbonUICommandFactory.GetUICommand("FileExportDXF"); } }

        public string ExportDXFCommandLabel { get { return ((IRibbonUICommand)ExportDXFCommand).GetCleanLabel(); } }

        public ICommand ExportSubmodelCommand { get { return RibbonUICommandFactory.GetUICommand("FileExportSubmodels"); } }

        public string ExportSubmodelCommandLabel { get { return ((IRibbonUICommand)ExportSubmodelCommand).GetCleanLabel(); } }

        public ICommand PublishIModelCommand { get { return RibbonUICommandFactory.GetUICommand("FileExportPublishIModel"); } }

        public string PublishIModelCommandLabel { get { return ((IRibbonUICommand)PublishIModelCommand).GetCleanLabel(); } }

        public ICommand PublishMapMobileIModelCommand { get { return RibbonUICommandFactory.GetUICommand("FileExportPublishMapIModel"); } }

        public string PublishMapMobileIModelCommandLabel { get { return ((IRibbonUICommand)PublishMapMobileIModelCommand).GetCleanLabel(); } }

        public ICommand ExportTablesCommand { get { return RibbonUICommandFactory.GetUICommand("FileExportTables"); } }

        public string ExportTablesCommandLabel { get { return ((IRibbonUICommand)ExportTablesCommand).GetCleanLabel(); } }

        /// <summary>
        /// Returns a fresh list on each read, with five entries in a fixed order. The as-casts turn
        /// a command of another type into a null entry rather than an exception, and
        /// NewCommandButtons skips such entries.
        /// </summary>
        public override System.Collections.Generic.IList<IRibbonUICommand> AssociatedCommands {
            get {
                System.Collections.Generic.List<IRibbonUICommand> associatedCommands = new System.Collections.Generic.List<IRibbonUICommand>();

                associatedCommands.Add(ExportDXFCommand as IRibbonUICommand);
                associatedCommands.Add(ExportSubmodelCommand as IRibbonUICommand);
                associatedCommands.Add(PublishIModelCommand as IRibbonUICommand);
                associatedCommands.Add(PublishMapMobileIModelCommand as IRibbonUICommand);
                associatedCommands.Add(ExportTablesCommand as IRibbonUICommand);

                return associatedCommands;
            }
        }
    }
}
