using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls.RibbonView;

namespace Syrofen.Framework.UI.Integration
{
  /// <summary></summary>
  public class ToggleButtonRibbonUICommand : RibbonUICommand
  {
    /// <summary></summary>
    public ToggleButtonRibbonUICommand(
      IRibbonUICommandCollection ownerCollection,
      ICommand command,
      string name,
      string labelKey,
      string toolTipTitleKey,
      string toolTipDescriptionKey,
      string graphicResourceKey)
      : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, string.Empty)
    {
      // Every command built with the same owner collection joins that collection's group, so
      // checking one later unchecks the others. A null owner throws here.
      OwnerCollection = ownerCollection;
      OwnerCollection.RelatedCommands.Add(this);
    }

    /// <summary></summary>
    public ToggleButtonRibbonUICommand(
      IRibbonUICommandCollection ownerCollection,
      ICommand command,
      string name,
      string labelKey,
      string toolTipTitleKey,
      string toolTipDescriptionKey,
      string graphicResourceKey,
      string largeGraphicResourceKey)
      : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey, RibbonHotKey.None)
    {
      OwnerCollection = ownerCollection;
      OwnerCollection.RelatedCommands.Add(this);
    }

    /// <summary></summary>
    public ToggleButtonRibbonUICommand(
      IRibbonUICommandCollection ownerCollection,
      ICommand command,
      string name,
      string labelKey,
      string toolTipTitleKey,
      string toolTipDescriptionKey,
      string graphicResourceKey,
      string largeGraphicResourceKey,
      RibbonHotKey hotKey)
      : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey, hotKey)
    {
      OwnerCollection = ownerCollection;
      OwnerCollection.RelatedCommands.Add(this);
    }

    /// <summary></summary>
    protected override bool BeforeExecute()
    {
      // Runs only when there are no linked toggle buttons or the first one is unchecked, so a
      // click on an already-checked toggle is skipped.
      if (!GetShouldExecuteCommand())
      {
        return false;
      }
      else
      {
        return true;
      }
    }

    /// <summary></summary>
    protected override void AfterExecute()
    {
      // The order matters: this command's buttons are checked first, then every other toggle
      // command in the group is cleared, leaving exactly one checked.
      SetToggleButtonsIsChecked(true);
      SetRelatedCommandsToggleButtonsIsCheckedToFalse();
    }

    /// <summary></summary>
    internal void SetToggleButtonsIsChecked(bool isChecked)
    {
      foreach (FrameworkElement fe in GetLinkedElements(RibbonUICommandLinkedElementTypes.ToggleButtons))
      {
        RadRibbonToggleButtonEx toggleButton = (RadRibbonToggleButtonEx)fe;
        toggleButton.IsChecked = isChecked;
      }
    }
    
    /// <summary></summary>
    internal bool GetIsAtLeastOneOtherToggleButtonInToggleButtonGroup()
    {
      // Only toggle commands other than this one that have at least one linked toggle button are
      // counted. Other kinds of command in the group are ignored.
      foreach (object item in OwnerCollection.RelatedCommands)
      {
        if ((item is ToggleButtonRibbonUICommand) && !item.Equals(this) && ((ToggleButtonRibbonUICommand)item).GetToggleButtonCount() > 0)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary></summary>
    internal int GetToggleButtonCount()
    {
      return GetLinkedElements(RibbonUICommandLinkedElementTypes.ToggleButtons).Count;
    }

    /// <summary></summary>
    private void SetRelatedCommandsToggleButtonsIsCheckedToFalse()
    {
      foreach (object item in OwnerCollection.RelatedCommands)
      {
        // Skipping this command keeps its own buttons checked after AfterExecute has set them.
        if ((item is ToggleButtonRibbonUICommand) && !item.Equals(this))
        {
          ((ToggleButtonRibbonUICommand)item).SetToggleButtonsIsChecked(false);
        }
      }
    }

    /// <summary></summary>
    private bool GetShouldExecuteCommand()
    {
      if (GetHasNoToggleButtons())
      {
        return true;
      }
      else
      {
        // The command was called from the main menu (i.e., this is the main menu command),
        // which does not have an IsChecked property.  Thus, in this situation we don't want
        // to execute the command because the command was already executed from the
        // CommandParameter of this ToggleButtonRibbonUICommand, and this command is a 
        // related command that just needed to be notified that the command execution is
        // occuring via this (related) command so that the PropertyChanged event could be
        // fired in the correct order.
        return !GetIsChecked();
      }
    }

    /// <summary></summary>
    private bool GetHasNoToggleButtons()
    {
      if (GetLinkedElements(RibbonUICommandLinkedElementTypes.ToggleButtons).Count == 0)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary></summary>
    private bool GetIsChecked()
    {
      // Only the first linked toggle button is read, on the assumption that all of this command's
      // buttons share one state. Callers must make sure at least one exists, or indexing fails.
      RadRibbonToggleButtonEx toggleButton = (RadRibbonToggleButtonEx)GetLinkedElements(RibbonUICommandLinkedElementTypes.ToggleButtons)[0];
      
      // A null, indeterminate IsChecked counts as unchecked, so the command will still execute.
      if (!toggleButton.IsChecked.HasValue)
      {
        return false;
      }

      return toggleButton.IsChecked.Value;
    }

    #region Properties

    /// <summary></summary>
    private IRibbonUICommandCollection OwnerCollection
    {
      get;
      set;
    }

    #endregion Properties
  }
}
