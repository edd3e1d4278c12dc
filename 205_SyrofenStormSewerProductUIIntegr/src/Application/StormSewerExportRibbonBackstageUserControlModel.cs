/*
 * Supplies the export page of the ribbon backstage with four export commands, each looked up by
 * identifier from the ribbon command factory held by the base class. Every getter asks the factory
 * again rather than caching the command, and each label property reads the clean label of that
 * same command. AssociatedCommands extends the base class's list with the four commands, so code
 * reading that list also sees the product's exports.
 */
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Drawing.UI.Integration.Application;


namespace Syrofen.StormSewerProduct.UI.Integration.Application
{
  public class StormSewerExportRibbonBackstageUserControlModel
                                    : ExportRibbonBackstageUserControlModelBase
  {
    #region constructors

    /// <summary>
    /// Passes "ExportLabel" as the first base argument and hands every other dependency to the base
    /// unchanged.
    /// </summary>
    public StormSewerExportRibbonBackstageUserControlModel(
      IApplicationModel applicationModel,
      IParentFormUIModel parentFormUIModel,
      IParentFormEx parentForm,
      IRibbonServices ribbonServices,
      IRibbonUICommandFactory ribbonUICommandFactory)
      : base("ExportLabel",
             applicationModel,
             parentFormUIModel,
             parentForm,
             ribbonServices,
             ribbonUICommandFactory)
    { }

    #endregion


    #region properties

    public System.Windows.Input.ICommand ExportSWMM5Command
    {
      get
      {
        return RibbonUICommandFactory.GetUICommand("FileExportSwmm");
      }
    }


    public string ExportSWMM5CommandLabel
    {
      // This is a direct cast, so if the factory returns a command that is not an
      // IRibbonUICommand, an InvalidCastException is thrown here.
      get { return ((IRibbonUICommand)ExportSWMM5Command).GetCleanLabel(); }
    }


    public System.Windows.Input.ICommand ExportLandXMLCommand
    {
      get
      {
        return RibbonUICommandFactory.GetUICommand("FileExportLandXML");
      }
    }


    public string ExportLandXMLCommandLabel
    {
      get { return ((IRibbonUICommand)ExportLandXMLCommand).GetCleanLabel(); }
    }


    public System.Windows.Input.ICommand ExportInRoadsCommand
    {
      get
      {
        return RibbonUICommandFactory.GetUICommand("FileExportInRoads");
      }
    }


    public string ExportInRoadsCommandLabel
    {
      get { return ((IRibbonUICommand)ExportInRoadsCommand).GetCleanLabel(); }
    }


    public System.Windows.Input.ICommand ExportFenleLixCommand
    {
      get
      {
        return RibbonUICommandFactory.GetUICommand("FileExportFenleLix");
      }
    }


    public string ExportFenleLixCommandLabel
    {
      get { return ((IRibbonUICommand)ExportFenleLixCommand).GetCleanLabel(); }
    }


    public override IList<IRibbonUICommand> AssociatedCommands
    {
      get
      {
        // The four commands are appended to whatever list the base returns, after the entries it
        // already holds.
        IList<IRibbonUICommand> retVal = base.AssociatedCommands;

        AddProductBackstageCommands(retVal);

        return retVal;
      }
    }

    #endregion


    #region methods

    /// <summary>
    /// Commands are added in a fixed order: SWMM5, LandXML, InRoads, then FenleLix. A subclass can
    /// override this to add or replace entries.
    /// </summary>
    protected virtual void AddProductBackstageCommands(IList<IRibbonUICommand> associatedCommands)
    {
      associatedCommands.Add(ExportSWMM5Command as IRibbonUICommand);
      associatedCommands.Add(ExportLandXMLCommand as IRibbonUICommand);
      associatedCommands.Add(ExportInRoadsCommand as IRibbonUICommand);
      associatedCommands.Add(ExportFenleLixCommand as IRibbonUICommand);
    }

    #endregion
  }
}
