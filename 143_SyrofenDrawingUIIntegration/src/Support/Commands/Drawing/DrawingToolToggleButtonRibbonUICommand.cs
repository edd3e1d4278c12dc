/*
 * Ribbon toggle button tied to a drawing tool by matching names. On construction it subscribes to
 * the tool manager's ToolChanged event. When the manager switches to a tool whose Name equals this
 * button's Name, it traces the event and executes its own command with that tool, so the button
 * follows tool changes made anywhere. Tooltips for all tools except PaletteSelect use one shared
 * formatted text.
 */
using Syrofen.Drawing.Tools;
using Syrofen.Framework.UI.Integration;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System.Windows.Input;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Drawing
{
  public class DrawingToolToggleButtonRibbonUICommand : ToggleButtonRibbonUICommand
  {
    #region Constructors

    public DrawingToolToggleButtonRibbonUICommand(DrawingToolManager drawingToolManager, IRibbonUICommandCollection ownerCollection, ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, string largeGraphicResourceKey = "")
      : base(ownerCollection, command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey)
    {
      DrawingToolManager = drawingToolManager;

      // The subscription gives the tool manager a reference to this button for as long as the
      // handler stays attached.
      DrawingToolManager.ToolChanged += DrawingToolManager_ToolChanged;
    }

    #endregion

    #region Inherited methods and properties

    protected override string GetToolTipDescription(string toolTipDescriptionKey)
    {
      // For example, Name "PaletteSelect" keeps the base description. Any other name gets the
      // shared text, formatted with this tool's tooltip title.
      if (Name != "PaletteSelect")
      {
        return TextManager.Current["Layout_LayoutElementExtTooltip", GetToolTipTitle(toolTipDescriptionKey)];
      }
      else
      {
        return base.GetToolTipDescription(toolTipDescriptionKey);
      }
    }

    private DrawingToolManager DrawingToolManager { get; set; }

    #endregion

    #region Methods

    private void DrawingToolManager_ToolChanged(object aobject, ToolChangedEventArgs e)
    {
      // A null tool is ignored. The name check uses string ==, which is an ordinal, case-sensitive
      // comparison.
      if (e.Tool != null && e.Tool.Name == Name)
      {
        TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "DrawingToolManager_ToolChanged", e.Tool.Name + "; " + Name + " (HashCode:  " + GetHashCode().ToString() + ")");

        // The changed tool itself is passed as the command parameter.
        Execute(e.Tool);
      }
    }

    #endregion
  }
}
