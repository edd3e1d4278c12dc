/*
 * Exposes the commands, labels and icons of a ribbon backstage Help page as properties that a view
 * can bind to. Each command property fetches its command from the ribbon command factory by a
 * fixed key. The matching label and image properties read back through that command, so each
 * label, icon and action comes from one key. The product help and about-product commands take
 * their label text from keys that a subclass must supply. AssociatedCommands gathers most of these
 * commands into a fresh list for the base class.
 */
using System.Windows;
using System.Windows.Media;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.UI;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Application
{
  public abstract class HelpRibbonBackstageUserControlModelBase : RibbonBackstageUserControlModelBase
  {
    /// <summary>
    /// Passes the fixed name "HelpLabel" to the base, so every subclass page shares that name; the
    /// other dependencies are handed through unchanged.
    /// </summary>
    public HelpRibbonBackstageUserControlModelBase(IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel, IParentFormEx parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
      : base("HelpLabel", applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
    {
    }

    /// <summary>
    /// Delegates creation to the parent form's model, reached through ParentFormUIModel; this class
    /// keeps no reference to the result.
    /// </summary>
    public Framework.Application.WelcomeFormModel NewWelcomeFormModel()
    {
      return this.ParentFormUIModel.SyrofenParentFormModel.NewWelcomeFormModel();
    }

    #region Bindable Properties

    public string BentleyLinksLabel
    {
      get { return TextManager.Current["BentleyLinksLabel"]; }
    }

    /// <summary>
    /// Removes ampersand markers and then the ellipsis from the base label before it is bound.
    /// </summary>
    public override string Label
    {
      get { return StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(base.Label)); }
    }

    /// <summary>
    /// Text key a subclass supplies for the about-product label; AboutProductCommand sets it on the
    /// command, and AboutProductCommandLabel reads it directly.
    /// </summary>
    public abstract string HelpAboutProductKey { get; }

    /// <summary>
    /// Text key a subclass supplies for the product help label; ProductHelpCommand sets it on the
    /// command, and ProductHelpCommandLabel reads it directly.
    /// </summary>
    public abstract string HelpProductHelpKey { get; }

    public System.Windows.Input.ICommand ProductHelpCommand
    {
      get
      {
        // The as-cast relies on the factory returning a ProductNameRibbonUICommand for this key,
        // because the result is used without a null check. The label key is set again on every
        // read, so the command keeps following HelpProductHelpKey.
        var command = RibbonUICommandFactory.GetUICommand("HelpProductHelp") as ProductNameRibbonUICommand;
        command.SetLabelKey(HelpProductHelpKey);
        return command;
      }
    }

    public string ProductHelpCommandLabel
    {
      // Reads the text for HelpProductHelpKey straight from the text manager instead of asking the
      // command, then strips ampersands and the ellipsis the same way Label does.
      get { return StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[HelpProductHelpKey])); }

    }

    public ImageSource ProductHelpCommandImageSource
    {
      // Looks up the command's graphic key in the resource manager and converts the result to a
      // WPF bitmap source. The cast needs that resource to be a System.Drawing.Icon; otherwise it
      // throws InvalidCastException. Reading ProductHelpCommand here also re-applies its label
      // key.
      get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)ProductHelpCommand).GraphicResourceKey]); }
    }

    public System.Windows.Input.ICommand QuickStartLessonsCommand
    {
      // Plain commands like this one come straight from the factory by key, and their label
      // properties use the command's GetCleanLabel rather than a text key.
      get { return RibbonUICommandFactory.GetUICommand("HelpQuickStartLessons"); }
    }

    public string QuickStartLessonsCommandLabel
    {
      get { return ((IRibbonUICommand)QuickStartLessonsCommand).GetCleanLabel(); }
    }

    public ImageSource QuickStartLessonsCommandImageSource
    {
      get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)QuickStartLessonsCommand).GraphicResourceKey]); }
    }

    public System.Windows.Input.ICommand WelcomeDialogCommand
    {
      get { return RibbonUICommandFactory.GetUICommand("HelpWelcomeDialog"); }
    }

    public string WelcomeDialogCommandLabel
    {
      get { return ((IRibbonUICommand)WelcomeDialogCommand).GetCleanLabel(); }
    }

    public ImageSource WelcomeDialogCommandImageSource
    {
      get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)WelcomeDialogCommand).GraphicResourceKey]); }
    }

    public System.Windows.Input.ICommand CheckForUpdatesCommand
    {
      get { return RibbonUICommandFactory.GetUICommand("HelpCheckForUpdates"); }
    }

    public string CheckForUpdatesCommandLabel
    {
      get { return ((IRibbonUICommand)CheckForUpdatesCommand).GetCleanLabel(); }
    }

    public ImageSource CheckForUpdatesCommandImageSource
    {
      get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)CheckForUpdatesCommand).GraphicResourceKey]); }
    }

    public System.Windows.Input.ICommand TrainingCommand
    {
      get { return RibbonUICommandFactory.GetUICommand("HelpTraining"); }
    }

    public string TrainingCommandLabel
    {
      get { return ((IRibbonUICommand)TrainingCommand).GetCleanLabel(); }
    }

    public ImageSource TrainingCommandImageSource
    {
      get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)TrainingCommand).GraphicResourceKey]); }
    }

    public System.Windows.Input.ICommand ProfessionalServicesCommand
    {
      get { return RibbonUICommandFactory.GetUICommand("HelpProfessionalServices"); }
    }

    public string ProfessionalServicesCommandLabel
    {
      get { return ((IRibbonUICommand)ProfessionalServicesCommand).GetCleanLabel(); }
    }

    public ImageSource ProfessionalServicesCommandImageSource
    {
      get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)ProfessionalServicesCommand).GraphicResourceKey]); }
    }

    public System.Windows.Input.ICommand OnlineSupportCommand
    {
      get { return RibbonUICommandFactory.GetUICommand("HelpOnlineSupport"); }
    }

    public string OnlineSupportCommandLabel
    {
      get { return ((IRibbonUICommand)OnlineSupportCommand).GetCleanLabel(); }
    }

    public ImageSource OnlineSupportCommandImageSource
    {
      get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)OnlineSupportCommand).GraphicResourceKey]); }
    }

    public System.Windows.Input.ICommand DiscussionGroupsCommand
    {
      get { return RibbonUICommandFactory.GetUICommand("HelpDiscussionGroups"); }
    }

    public string DiscussionGroupsCommandLabel
    {
      get { return ((IRibbonUICommand)DiscussionGroupsCommand).GetCleanLabel(); }
    }

    public ImageSource DiscussionGroupsCommandImageSource
    {
      get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)DiscussionGroupsCommand).GraphicResourceKey]); }
    }

    public System.Windows.Input.ICommand RssFeedsCommand
    {
      get { return RibbonUICommandFactory.GetUICommand("ViewRSSFeeds"); }
    }

    public string RssFeedsCommandLabel
    {
      get { return ((IRibbonUICommand)RssFeedsCommand).GetCleanLabel(); }
    }

    public ImageSource RssFeedsCommandImageSource
    {
      get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)RssFeedsCommand).GraphicResourceKey]); }
    }

    public System.Windows.Input.ICommand BentleyComCommand
    {
      get { return RibbonUICommandFactory.GetUICommand("HelpBentleyCom"); }
    }

    public string BentleyComCommandLabel
    {
      get { return ((IRibbonUICommand)BentleyComCommand).GetCleanLabel(); }
    }

    public ImageSource BentleyComCommandImageSource
    {
      get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)BentleyComCommand).GraphicResourceKey]); }
    }

    public System.Windows.Input.ICommand LicenseManagementCommand
    {
      get { return RibbonUICommandFactory.GetUICommand("HelpLicenseManagement"); }
    }

    public string LicenseManagementComandLabel
    {
      get { return ((IRibbonUICommand)LicenseManagementCommand).GetCleanLabel(); }
    }

    public ImageSource LiceseManagementCommandImageSource
    {
      // Uses the command's large graphic key, whereas most images on this page use
      // GraphicResourceKey.
      get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)LicenseManagementCommand).LargeGraphicResourceKey]); }
    }

    public System.Windows.Input.ICommand AboutProductCommand
    {
      get
      {
        // Like the product help command, this relies on the factory returning a
        // ProductNameRibbonUICommand and re-applies HelpAboutProductKey on each read.
        var command = RibbonUICommandFactory.GetUICommand("HelpAboutProduct") as ProductNameRibbonUICommand;
        command.SetLabelKey(HelpAboutProductKey);
        return command;
      }
    }

    public string AboutProductCommandLabel
    {
      get { return StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(TextManager.Current[HelpAboutProductKey])); }
    }

    public ImageSource AboutProductCommandImageSource
    {
      // Like the license management image, this uses the large graphic key.
      get { return ImageLibrary.ConvertBitmapToBitmapSource((System.Drawing.Icon)GraphicResourceManager.Current[((IRibbonUICommand)AboutProductCommand).LargeGraphicResourceKey]); }
    }

    #endregion

    public override System.Collections.Generic.IList<IRibbonUICommand> AssociatedCommands
    {
      get
      {
        // Builds a new list on every read in this order: product help, then the eight plain help
        // commands, then about-product, then license management. Each command goes through an
        // as-cast, so a command that does not implement IRibbonUICommand would be added as a null
        // entry. Reading the two product-name commands here also sets their label keys again.
        var associatedCommands = new System.Collections.Generic.List<IRibbonUICommand>();
        associatedCommands.Add(this.ProductHelpCommand as IRibbonUICommand);

        associatedCommands.Add(this.QuickStartLessonsCommand as IRibbonUICommand);
        associatedCommands.Add(this.WelcomeDialogCommand as IRibbonUICommand);
        associatedCommands.Add(this.CheckForUpdatesCommand as IRibbonUICommand);
        associatedCommands.Add(this.TrainingCommand as IRibbonUICommand);
        associatedCommands.Add(this.ProfessionalServicesCommand as IRibbonUICommand);
        associatedCommands.Add(this.OnlineSupportCommand as IRibbonUICommand);
        associatedCommands.Add(this.DiscussionGroupsCommand as IRibbonUICommand);
        associatedCommands.Add(this.BentleyComCommand as IRibbonUICommand);

        associatedCommands.Add(this.AboutProductCommand as IRibbonUICommand);

        associatedCommands.Add(this.LicenseManagementCommand as IRibbonUICommand);

        return associatedCommands;
      }
    }
  }
}
