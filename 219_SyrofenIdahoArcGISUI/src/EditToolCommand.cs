/*
 * An ArcMap tool that is enabled only while an open project exists, and that opens the properties
 * pane when the user double-clicks with exactly one element selected. Its right-click handler
 * builds a new shortcut menu each time and adds commands by ProgID. Each optional item is decided
 * by a ShouldShow helper, by the Can checks inherited from EditToolBase, or by the focus map's
 * selection count. The single-selection helpers each read the selected element's type id afresh
 * through GetSingleSelectionElementType. Two property overrides supply EditToolBase with fixed
 * node and link element type id lists.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control;
using Syrofen.Domain;
using DomainElementTypeConstants = Syrofen.ArcGIS.UI.DomainElementTypeConstants;

using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;

namespace Syrofen.Idaho.ArcGIS.UI
{
  /// <summary>
  /// COM visibility with this Guid and ProgId lets ArcMap create the tool by name; each menu item
  /// added below is likewise created from such a ProgID string.
  /// </summary>
  [ComVisible(true)]
  [Guid("190C4B34-E558-4a13-AC4B-AEE012D3C783")]
  [ProgId("Syrofen.Idaho.ArcGIS.UI.EditToolCommand")]
  public class EditToolCommand : EditToolBase
  {
    /// <summary>
    /// m_sProgId is set to the same string as the ProgId attribute, so the two must change
    /// together.
    /// </summary>
    public EditToolCommand()
    {
      base.SetCaptionKey("selectFromDrawingTitle");
      base.SetBitmap("select");
      base.SetFeatureTrackingGuid(FeatureTrackingGUIDs.ToolsLayoutSelect);

      m_sProgId = "Syrofen.Idaho.ArcGIS.UI.EditToolCommand";
    }

    #region ICommand Members

    /// <summary>
    /// Builds and shows the right-click menu unless m_bInSelectionRect is set. Items are added in a
    /// fixed order: selection-set commands, prototype, merge, edit group, split, attach, reconnect
    /// and reverse, curve commands, post-calculation, adjacent links, output commands and
    /// properties. A command whose condition fails is left out, so later items move up.
    /// </summary>
    public override bool OnContextMenu(int x, int y)
    {
      ICommandBar commandBar = null;
      IApplication app = (IApplication)m_pMxApplication;
      IDocument doc = app.Document;
      IMxDocument mxDoc = (IMxDocument)doc;
      IMap map = mxDoc.FocusMap;

      UID uid = null;
      ICommandItem cmd = null;

      int cmdCount = 0;
      // Passing Type.Missing as the index makes each Add append to the end of the bar, so the
      // order of the Add calls below is the menu order.
      object index = System.Type.Missing;
      // While m_bInSelectionRect is true nothing is built or shown, yet the method still returns
      // true below.
      if (m_bInSelectionRect == false)
      {
        // A fresh shortcut menu is created on every right-click, so its items reflect the
        // selection at that moment.
        commandBar = doc.CommandBars.Create("EditCommands", esriCmdBarType.esriCmdBarTypeShortcutMenu);

        #region Selection Set Commands

        // The three selection-set items, the prototype item and the edit-group item are added
        // whatever is selected, so at least five items precede the conditional ones.
        uid = new UIDClass();
        uid.Value = "Syrofen.Idaho.ArcGIS.UI.CreateSelectionSetCommand";
        cmd = commandBar.Add(uid, ref index);
        cmdCount++;

        uid = new UIDClass();
        uid.Value = "Syrofen.Idaho.ArcGIS.UI.AddSelectionSetCommand";
        cmd = commandBar.Add(uid, ref index);
        cmdCount++;

        uid = new UIDClass();
        uid.Value = "Syrofen.Idaho.ArcGIS.UI.RemoveSelectionSetCommand";
        cmd = commandBar.Add(uid, ref index);
        cmdCount++;

        // Create Pipe Prototype
        uid = new UIDClass();
        uid.Value = "Syrofen.Idaho.ArcGIS.UI.CreatePrototypeCommand";
        cmd = commandBar.Add(uid, ref index);
        // Setting Group to true makes the item begin a new group, which ArcMap draws with a
        // separator above it.
        cmd.Group = true;
        cmdCount++;

        // Merge Nodes in Close Proximity
        if (ShouldShowMergeNodesInCloseProximity(map.SelectionCount))
        {
          // Shown only when exactly one element is selected and the shape type of its element type
          // is a point or a directed node.
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.MergeNodesInCloseProximityCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = true;
          cmdCount++;
        }

        // Edit group command
        uid = new UIDClass();
        uid.Value = "Syrofen.Idaho.ArcGIS.UI.EditGroupCommand";
        cmd = commandBar.Add(uid, ref index);
        cmd.Group = true;
        cmdCount++;

        // Split Command
        if (this.CanSplit(x, y))
        {
          // CanSplit, CanAttach, CanReconnect and the two reverse checks come from EditToolBase
          // and receive the click coordinates x and y, so these items depend on the click position
          // as well as on the selection.
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.SplitCommand";
          cmd = commandBar.Add(uid, ref index);
          // The item begins its own group whenever at least one item has already been added to the
          // menu.
          if (cmdCount > 0) cmd.Group = true;
          cmdCount++;
        }

        // Attach Command
        if (this.CanAttach(x, y))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.AttachCommand";
          cmd = commandBar.Add(uid, ref index);
          if (cmdCount > 0) cmd.Group = true;
          cmdCount++;
        }

        // "Reconnect Command" & "Reverse Direction Command"
        bool g1 = false;
        // g1 records whether Reconnect was added, so a following Reverse item can share its group
        // instead of getting a separator of its own.
        if (this.CanReconnect(x, y))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.ReconnectCommand";
          cmd = commandBar.Add(uid, ref index);
          if (cmdCount > 0) cmd.Group = true;
          cmdCount++;
          g1 = true;
        }

        // Because of the else-if, at most one reverse item appears; the directed-node variant is
        // tried only when CanReverseLink is false.
        if (this.CanReverseLink(x, y))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.ReverseLinkCommand";
          cmd = commandBar.Add(uid, ref index);
          // For example, when Reconnect was added, g1 is true and Reverse Link joins Reconnect's
          // group; when it was not, Reverse Link starts a new group.
          if (!g1) cmd.Group = true;
          cmdCount++;
        }
        else if (this.CanReverseDirectedNode(x, y))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.ReverseDirectedNodeCommand";
          cmd = commandBar.Add(uid, ref index);
          if (!g1) cmd.Group = true;
          cmdCount++;
        }
        #endregion

        #region Curve Commands
        // Only the first curve item that is actually added gets a separator, so the curve items
        // form one group whichever subset of them appears.
        bool firstCurveCommand = true;

        // Pump Curve Command
        if (ShouldShowPumpCurve(map.SelectionCount))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.PumpCurveOnContextCommand";
          cmd = commandBar.Add(uid, ref index);
          // For a single selected Pump, Pump Curve takes Group = true and clears the flag. System
          // Head Curve and Performance Study are then added with Group = false in the same group.
          cmd.Group = firstCurveCommand;
          firstCurveCommand = false;
          cmdCount++;
        }

        //System Head Curve Command
        if (ShouldShowSystemHeadCurve(map.SelectionCount))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.SystemHeadCurveOnContextCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = firstCurveCommand;
          firstCurveCommand = false;
          cmdCount++;
        }

        //Perfomance Study
        if (ShouldShowPerformanceStudy(map.SelectionCount))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.PerformancestudyOnContextCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = firstCurveCommand;
          firstCurveCommand = false;
          cmdCount++;
        }

        // Hydrant Curve Command
        if (ShouldShowHydrantCurve(map.SelectionCount))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.HydrantCurveOnContextCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = firstCurveCommand;
          firstCurveCommand = false;
          cmdCount++;
        }

        // GPV Curve Command
        if (ShouldShowGPVCurve(map.SelectionCount))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.GPVCurveOnContextCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = firstCurveCommand;
          firstCurveCommand = false;
          cmdCount++;
        }

        // Totalizing Flow Meter Auxiliary Curve Command
        if (ShouldShowTotalizingFlowMeter(map.SelectionCount))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.TotalizingFlowMetersOnContextCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = firstCurveCommand;
          firstCurveCommand = false;
          cmdCount++;
        }

        // Combination Pump Curve Command
        if (ShouldShowCombinationPumpCurve(map.SelectionCount))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.CombinationPumpCurveOnContextCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = firstCurveCommand;
          firstCurveCommand = false;
          cmdCount++;
        }

        // Pressure vs Liquid Volume Curve Command
        if (ShouldShowPressureVsLiquidVolumeCurve(map.SelectionCount))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.PressureVsLiquidVolumeCurveOnContextCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = firstCurveCommand;
          firstCurveCommand = false;
          cmdCount++;
        }

        #endregion

        #region Post Calculation Commands

        //Post Calculation Processor
        if (ShouldShowPostCalculationProcessor(map.SelectionCount))
        {
          // ShouldShowPostCalculationProcessor is false only for a single selected combination
          // pump, so this item also appears with no selection or with several elements selected.
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.PostCalculationProcessorOnContextCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = true;
          cmdCount++;
        }
        // Create Profile
        if (ShouldShowCreateProfile(map.SelectionCount))
        {
          // Create Profile depends on the selection count and on which element types are selected;
          // ShouldShowCreateProfile holds the rules.
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.CreateProfileOnContextCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = true;
          cmdCount++;
        }

        #endregion

        #region Select Adjacent Links Command
        if (ShouldShowSelectAdjacentLinks(map.SelectionCount))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.SelectAdjacentLinksContextCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = true;
          cmdCount++;
        }
        #endregion

        #region Output Commands

        // The report, quick graph and properties items need exactly one selected element, while
        // the graph, data and add-to-graph items need one or more.
        if (map.SelectionCount == 1)
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.ReportElementCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = true;
          cmdCount++;
        }

        // ShouldShowGraph repeats the count test, so this condition is true for any positive
        // selection count.
        if (map.SelectionCount > 0 && ShouldShowGraph(map.SelectionCount))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.GraphElementCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = true;
          cmdCount++;
        }

        if (map.SelectionCount > 0)
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.DataElementCommand";
          cmd = commandBar.Add(uid, ref index);
          // Group = false keeps the data item in the group opened by the item before it, without
          // adding a separator.
          cmd.Group = false;
          cmdCount++;
        }

        // Results Table appears only for a single selected element that is not a combination pump.
        if (ShouldShowResultsTable(map.SelectionCount))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.ResultsTableOnContextCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = false;
          cmdCount++;
        }

        if (map.SelectionCount > 0 && ShouldShowGraph(map.SelectionCount))
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.AddToGraphCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = false;
          cmdCount++;
        }

        if (map.SelectionCount == 1)
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.QuickGraphCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = true;
          cmdCount++;
        }

        #endregion

        #region Element Properties

        if (map.SelectionCount == 1)
        {
          uid = new UIDClass();
          uid.Value = "Syrofen.Idaho.ArcGIS.UI.ElementPropertiesCommand";
          cmd = commandBar.Add(uid, ref index);
          cmd.Group = true;
          cmdCount++;
        }
        #endregion

        // Shows the finished menu once every item has been added.
        commandBar.Popup(0, 0);

        // Reconnecting is read after the menu has been shown; when it is true, the base class's
        // StartReconnect is called before returning.
        if (Reconnecting == true)
        {
          base.StartReconnect();
        }
      }
      // True is returned on every path, reporting the right-click to ArcMap as handled, including
      // when no menu was built.
      return true;
    }

    /// <summary>
    /// A double-click opens the properties window only when exactly one element is selected in the
    /// focus map; otherwise, or when DockingWindowManager has no instance, nothing happens.
    /// </summary>
    public override void OnDblClick()
    {
      IApplication application = (IApplication)m_pMxApplication;
      IMxDocument mxDoc = (IMxDocument)application.Document;
      if (mxDoc.FocusMap.SelectionCount == 1)
      {
        DockingWindowManager manager = DockingWindowManager.GetInstance();

        if (manager != null)
        {
          manager.ShowProperties();
        }
      }
    }

    #endregion

    #region Other Public Methods

    /// <summary>
    /// Each step guards the next. With no application manager, no current project, or an inner
    /// Project that is missing or closed, the tool reports itself disabled.
    /// </summary>
    public override Boolean Enabled
    {
      get
      {
        IApplicationManager appMgr = null;
        IArcGISProject project = null;

        Boolean enabled = false;

        appMgr = ApplicationManagerBase.GetInstance();

        if (appMgr != null)
        {
          project = appMgr.CurrentProject;
        }

        if (project != null)
        {
          enabled = project.Project != null && project.Project.IsOpen;
        }

        return enabled;
      }
    }

    #endregion

    #region Protected Properties
    /// <summary>
    /// Supplies EditToolBase with the fixed node element type ids 26, 23, 71 and 70. A new array is
    /// built on every read, so a caller that changes it cannot affect later reads.
    /// </summary>
    protected override int[] DisallowSplitNodeElementIds
    {
      get
      {
        return new int[] { 26, 23, 71, 70 };
      }
    }
    /// <summary>
    /// Uses the same pattern for links, with the single link element type id 24.
    /// </summary>
    protected override int[] DisallowSplitLinkElementIds
    {
      get
      {
        return new int[] { 24 };
      }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// True only for a single selected element of type Gpv; any other count, including zero, gives
    /// false without reading the selection.
    /// </summary>
    private Boolean ShouldShowGPVCurve(Int32 selectionCount)
    {
      if (selectionCount == 1)
      {
        Int32 elemType = GetSingleSelectionElementType();

        if (elemType == DomainElementTypeConstants.Gpv)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Returns false only when exactly one element is selected and its type id is one of the listed
    /// ids; every other case yields true.
    /// </summary>
    private Boolean ShouldShowTotalizingFlowMeter(Int32 selectionCount)
    {
      if (selectionCount == 1)
      {
        Int32 elemType = GetSingleSelectionElementType();

        switch (elemType)
        {
          case 24:
          case 26:
          case 70:
          case 71:
          case 73:
          case 300:
          case 301:
          case 302:
          case 303:
          case 305:
          case 306:
          case 307:
          case 308:
          case 309:
          case 310:
          case 321:
          case 700:
            return false;
        }
      }

      return true;
    }

    /// <summary>
    /// True only for a single selected hydropneumatic tank.
    /// </summary>
    private Boolean ShouldShowPressureVsLiquidVolumeCurve(Int32 selectionCount)
    {
      if (selectionCount == 1)
      {
        Int32 elemType = GetSingleSelectionElementType();

        if (elemType == DomainElementTypeConstants.HydropneumaticTank)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Inverts the usual pattern: false only for a single selected combination pump, and true in
    /// every other case, including no selection.
    /// </summary>
    private Boolean ShouldShowPostCalculationProcessor(Int32 selectionCount)
    {
      if (selectionCount == 1)
      {
        Int32 elemType = GetSingleSelectionElementType();

        if (elemType == DomainElementTypeConstants.CombinationPump)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Needs exactly one selected element. Its type id is looked up in the current project's domain
    /// data set type to get its shape type.
    /// </summary>
    private Boolean ShouldShowMergeNodesInCloseProximity(Int32 selectionCount)
    {
      if (selectionCount == 1)
      {
        Int32 elemType = GetSingleSelectionElementType();

        IApplicationManager appMgr = ApplicationManagerBase.GetInstance();
        IDomainDataSetType domainDataSetType = appMgr.CurrentProject.DomainDataSet.DomainDataSetType();
        DomainElementShapeType shapeType = domainDataSetType.DomainElementType(elemType).DomainElementShapeType();
        
        // Only Point and DirectedNode shapes qualify; any other shape type gives false.
        if (shapeType == DomainElementShapeType.Point ||
            shapeType == DomainElementShapeType.DirectedNode)
        {
          return true;
        }
      }

      return false;
     }


    /// <summary>
    /// Unlike the post-calculation test, this one needs exactly one selection. Zero or several
    /// elements give false, and so does a single combination pump.
    /// </summary>
    private Boolean ShouldShowResultsTable(Int32 selectionCount)
    {
      if (selectionCount == 1)
      {
        Int32 elemType = GetSingleSelectionElementType();

        if (elemType == DomainElementTypeConstants.CombinationPump)
        {
          return false;
        }

        return true;
      }

      return false;
    }

    /// <summary>
    /// True for any positive count; zero or a negative count gives false.
    /// </summary>
    private Boolean ShouldShowGraph(Int32 selectionCount)
    {
      if (selectionCount > 0)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Accepts both Pump and VariableSpeedPump, whereas the system head and performance study tests
    /// accept only Pump.
    /// </summary>
    private Boolean ShouldShowPumpCurve(Int32 selectionCount)
    {
      if (selectionCount == 1)
      {
        Int32 elemType = GetSingleSelectionElementType();

        if (elemType == DomainElementTypeConstants.Pump ||
            elemType == DomainElementTypeConstants.VariableSpeedPump)
        {
          return true;
        }
      }

      return false;
    }

    private Boolean ShouldShowSystemHeadCurve(Int32 selectionCount)
    {
      // The && short-circuits, so the selection is read only when the count is one.
      return selectionCount == 1 && GetSingleSelectionElementType() == DomainElementTypeConstants.Pump;
    }

    private Boolean ShouldShowPerformanceStudy(Int32 selectionCount)
    {
      return selectionCount == 1 && GetSingleSelectionElementType() == DomainElementTypeConstants.Pump;
    }

    /// <summary>
    /// Accepts both Hydrant and Junction.
    /// </summary>
    private Boolean ShouldShowHydrantCurve(Int32 selectionCount)
    {
      if (selectionCount == 1)
      {
        Int32 elemType = GetSingleSelectionElementType();

        if (elemType == DomainElementTypeConstants.Hydrant ||
            elemType == DomainElementTypeConstants.Junction)
        {
          return true;
        }
      }

      return false;
    }

    private Boolean ShouldShowCombinationPumpCurve(Int32 selectionCount)
    {
      return selectionCount == 1 && GetSingleSelectionElementType() == DomainElementTypeConstants.CombinationPump;
    }

    /// <summary>
    /// Zero or negative counts give true. For one selected element, it is true only if the
    /// selection holds none of the type ids 71, 70, 73, 23, 24, 26 or CombinationPump. For two, the
    /// same check runs with 69 added. Three or more selected elements give false.
    /// </summary>
    private Boolean ShouldShowCreateProfile(Int32 selectionCount)
    {
      if (selectionCount <= 0)
      {
        return true;
      }
      else if(selectionCount == 1)
      {
        IApplicationManager appMgr = ApplicationManagerBase.GetInstance();
        IArcGISSelection selection = appMgr.CurrentProject.Selection;
        // Each type count is queried separately from the project selection, and any count above
        // zero rules the item out; for example, a single selected element of type 24 makes the
        // test false.
        if(selection.SelectedElementCountByType(71) <= 0 &&
          selection.SelectedElementCountByType(70) <= 0 &&
          selection.SelectedElementCountByType(DomainElementTypeConstants.CombinationPump) <= 0 &&
          selection.SelectedElementCountByType(73) <= 0 &&
          selection.SelectedElementCountByType(23) <= 0 &&
          selection.SelectedElementCountByType(24) <= 0 &&
          selection.SelectedElementCountByType(26) <= 0)
        {
          return true;
        }
      }
      else if (selectionCount == 2)
      {
        IApplicationManager appMgr = ApplicationManagerBase.GetInstance();
        IArcGISSelection selection = appMgr.CurrentProject.Selection;
        if (selection.SelectedElementCountByType(69) <= 0 &&
          selection.SelectedElementCountByType(24) <= 0 &&
          selection.SelectedElementCountByType(73) <= 0 &&
          selection.SelectedElementCountByType(23) <= 0 &&
          selection.SelectedElementCountByType(26) <= 0 &&
          selection.SelectedElementCountByType(71) <= 0 &&
          selection.SelectedElementCountByType(70) <= 0 &&
          selection.SelectedElementCountByType(DomainElementTypeConstants.CombinationPump) <= 0)
        {
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Same test as ShouldShowGraph: true for one or more selected elements.
    /// </summary>
    private Boolean ShouldShowSelectAdjacentLinks(Int32 selectionCount)
    {
      return selectionCount > 0;
    }
    #endregion

    #region Private Helper Methods

    /// <summary>
    /// Reads the current project's selection on every call and returns the type id of its single
    /// selected feature. Every caller in this class invokes it only after checking that the map
    /// selection count is one.
    /// </summary>
    private Int32 GetSingleSelectionElementType()
    {
      IApplicationManager appMgr = ApplicationManagerBase.GetInstance();
      IArcGISSelection selection = appMgr.CurrentProject.Selection;

      Int32 elemType = selection.GetSingleSelectedFeature().ElementTypeId;
      
      return elemType;
    }

    #endregion
  }
}
