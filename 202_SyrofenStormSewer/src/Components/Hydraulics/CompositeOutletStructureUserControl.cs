/*
 * Shows a tree of composite outlet structures and the outlet structures under them, next to a
 * property grid and two result tabs: a graph and a rating table with a tailwater elevation input.
 * When a node is selected, the root of the previous selection is committed and the property grid's
 * editor model and its event subscriptions are swapped. RefreshUserControl then calls
 * UpdateResults, which rebinds the graph component and, on the table tab, rebuilds the table for
 * the chosen tailwater value. A compute runs between PreCompute, which sets the tailwater value to
 * -1 and disables the control, and PostCompute, which re-enables it and refreshes when the
 * computed root is selected. Target rating curve and maximum water surface data supplied from
 * outside are merged into each graph model the graph control requests.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Calculations.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Framework.Windows.Forms.Support;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.StormSewer.EditorModel.Components;
using Syrofen.StormSewer.EditorModel.Components.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Components.Hydraulics
{
	/// <summary>
	/// Summary description for CompositeOutletStructureUserControl.
	/// </summary>
  public class CompositeOutletStructureUserControl : SyrofenUserControl
  {
    /// <summary>
    /// Set to true only through the private IsLoaded setter after LoadUserControl's base call
    /// returns. Nothing in this class sets it back to false.
    /// </summary>
    private bool m_IsLoaded = false;
    /// <summary>
    /// Keys for the two splitter positions. SaveLayoutSettingsOn and LoadLayoutSettings must pair
    /// each splitter with the same key: MAIN is the outer splitter and LEFT is the
    /// tree/property-grid splitter.
    /// </summary>
    private const string WORKSHEET_STEP_OUTLET_STRUCTURE_MAIN_NAME = "WorksheetStepOutletStructureMain"; 
    private const string WORKSHEET_STEP_OUTLET_STRUCTURE_LEFT_NAME = "WorksheetStepOutletStructureLeft";
    /// <summary>
    /// Non-null only between StartAnimation and StopAnimation. StartAnimation checks it for null,
    /// so a second start while a form is open does not open another one.
    /// </summary>
    private Syrofen.Framework.Windows.Forms.Forms.ProcessAnimationForm m_processanimationform;
    /// <summary>
    /// Set to true together with the form in StartAnimation and cleared in StopAnimation. Only
    /// IsAnimating reads it.
    /// </summary>
    private bool m_boolIsAnimating = false;
    /// <summary>
    /// Width of the tailwater input, captured on the first UpdateTailwaterFieldDefinition call.
    /// Zero means it has not been captured yet.
    /// </summary>
    private int m_intTailwaterInputBaseWidth = 0;
    
    // Target Rating Curve Data
    private string m_stringTargetRatingCurveLabel;
    /// <summary>
    /// Elevations paired by index with m_doubleTargetFlow. Both arrays are handed unchanged to the
    /// model's AddTargetRatingCurve.
    /// </summary>
    private double[] m_doubleTargetElevation;
    /// <summary>
    /// When maximum water surface elevations are also in use, the last entry is passed as the flow
    /// for those series. For that reason it must not be null once SetTargetRatingCurve has been
    /// called.
    /// </summary>
    private double[] m_doubleTargetFlow;
    /// <summary>
    /// Becomes true on the first SetTargetRatingCurve call and is never cleared here. From then on,
    /// every graph model supplied gets the target curve.
    /// </summary>
    private bool m_boolAddTargetRatingCurve = false;

    //Max WS elevations
    private double[] m_doubleMaxWSElevations;
    /// <summary>
    /// Labels paired with m_doubleMaxWSElevations. Both arrays always go to the model's
    /// AddMaxWSElevations together.
    /// </summary>
    private string[] m_stringMaxWSLabels;
    /// <summary>
    /// Becomes true on the first AddMaxWSElevations call and is never cleared here, so every later
    /// graph model gets those series.
    /// </summary>
    private bool m_boolAddWSElevations = false;

    /// <summary>
    /// Designer container. Dispose releases it when called with disposing set to true.
    /// </summary>
    private System.ComponentModel.IContainer components;
    

    /// <summary>
    /// The <see cref="CompositeOutletStructureUserControl"/>'s constructor.
    /// </summary>
    public CompositeOutletStructureUserControl()
    {
      // Builds the child controls and wires their events. The tree model, images and runtime texts
      // come later, from the InitializeBindings, InitializeVisually and InitializeText overrides.
      InitializeComponent();
    }

    #region Event Members

    /// <summary>
    /// Use this event to customize the right-click menu when
    /// the user right-clicks on a <see cref="TreeViewControl">TreeView</see> node.
    /// </summary>
    [Category("Syrofen")]
    public event TreeNodeMenuRequestedHandler CompositeOutletStructureTreeNodeMenuRequested;

    /// <summary>
    /// Raised through OnCompositeOutletStructuresChanged when a tree node is added, removed or has
    /// its label changed. Edits made in the property grid do not raise it.
    /// </summary>
    [Category("Syrofen")]
    public event EventHandler CompositeOutletStructuresChanged;
    #endregion
    #region Load/Save layout methods

    /// <summary>
    /// Save the selected layout preferences for this instance of the <see cref="CompositeOutletStructureUserControl"/>
    /// to the passed <see cref="FormSettingsStorageElement"/>.
    /// </summary>
    public void SaveLayoutSettingsOn(FormSettingsStorageElement formSettings)
    {
      // Both splitter positions are written here. LoadLayoutSettings reads each one back under the
      // same key.
      formSettings.AddSplitContainerControl(WORKSHEET_STEP_OUTLET_STRUCTURE_MAIN_NAME, this.splitContainerOutletStructure.SplitterDistance);
      formSettings.AddSplitContainerControl(WORKSHEET_STEP_OUTLET_STRUCTURE_LEFT_NAME, this.splitContainer1.SplitterDistance); 
    }
    /// <summary>
    /// Load the layout preferences for this instance of the <see cref="CompositeOutletStructureUserControl"/>
    /// from the provided <see cref="FormSettingsStorageElement"/>.
    /// </summary>
    /// <param name="formSettings">The settings to load from.</param>
    public void LoadLayoutSettings(FormSettingsStorageElement formSettings)
    {
      // The element is null when nothing was stored under the key, for example on first use. The
      // splitter then keeps its designer distance.
      SplitContainerControlSettingsElement splitContainerControlSettingsElement = formSettings.GetSplitContainerControl(WORKSHEET_STEP_OUTLET_STRUCTURE_MAIN_NAME);
      if (splitContainerControlSettingsElement != null)
      {
        this.splitContainerOutletStructure.SplitterDistance = splitContainerControlSettingsElement.SplitterDistance;
      }

      // The same variable is reused for the second key. Each splitter is restored on its own, so a
      // missing entry for one does not block the other.
      splitContainerControlSettingsElement = formSettings.GetSplitContainerControl(WORKSHEET_STEP_OUTLET_STRUCTURE_LEFT_NAME);
      if (splitContainerControlSettingsElement != null)
      {
        this.splitContainer1.SplitterDistance = splitContainerControlSettingsElement.SplitterDistance;
      }
    }

    #endregion

    #region Public Members

    /// <summary>
    /// Selects the composite outlet structure with the specified id in the tree.
    /// </summary>
    /// <param name="structureId">Outlet structure id.</param>
    /// <returns>Returns whether the select was successful or not.</returns>
    public bool SelectCompositeOutletStructure(int structureId)
    {
      // Only root nodes, the composite structures, are searched. The id of a child outlet
      // structure is never found here, and the method returns false for it. The cast requires each
      // root Identifier to be a boxed int.
      foreach (ITreeNodeModel nodeModel in treeViewControlCompositeStructures.TreeModel.GetRootTreeNodeModels())
      {
        if ((int)nodeModel.Identifier == structureId)
        {
          // Returns on the first match, so if two roots share an id, the first one in root order
          // is selected.
          treeViewControlCompositeStructures.TreeModel.SelectedNodeModel = nodeModel;
          return true;
        }
      }

      // Reached when no root matches, which includes an empty tree.
      return false;
    }

    /// <summary>
    /// Does a compute of the specified composite outlet structure.
    /// </summary>
    /// <param name="outletStructureId">Id of the outlet structure to compute.  Use zero to compute all composite structures.</param>
    /// <returns>Returns whether a compute was successful.</returns>
    public bool ComputeCompositeOutletStructure(int outletStructureId)
    {
      // The outer finally puts the cursor back to Default even when Compute or PostCompute throws.
      System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

      try
      {
        // If Compute throws, the exception propagates after PostCompute runs, so this value is
        // only returned after a completed call.
        bool computeSuccessful = false;

        try
        {
          // PreCompute disables the whole control. The inner finally makes sure PostCompute
          // re-enables it whether or not the compute succeeds.
          this.PreCompute();
          // The id goes straight to the model. Per the summary, zero computes all composite
          // structures.
          computeSuccessful = this.CompositeOutletStructureUserControlModel.CompositeOutletStructuresControlModel.Compute(outletStructureId, false, this);
        }
        finally
        {
          // The same id is passed on, so PostCompute refreshes only when the selected node's root
          // has this id or the id is zero.
          this.PostCompute(outletStructureId);
        }

        return computeSuccessful;
      }
      finally
      {
        System.Windows.Forms.Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Same wrapper as ComputeCompositeOutletStructure, but the model's overload without an id
    /// chooses what to compute. Cursor, enabling and refresh are handled in the same nested
    /// try/finally order.
    /// </summary>
    public bool ComputeSelectedCompositeOutletStructure()
    {
      System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

      try
      {
        bool computeSuccessful = false;

        try
        {
          this.PreCompute();
          computeSuccessful = this.CompositeOutletStructureUserControlModel.CompositeOutletStructuresControlModel.Compute(false, this);
        }
        finally
        {
          // Zero makes PostCompute's id test pass for any selected node, so the display is always
          // refreshed after this compute when something is selected.
          this.PostCompute(0);
        }

        return computeSuccessful;
      }
      finally
      {
        System.Windows.Forms.Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// The base load runs first. IsLoaded becomes true only after it returns, so it stays false if
    /// the base load throws.
    /// </summary>
    public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
    {
      base.LoadUserControl(amodelUserControl);
      this.IsLoaded = true;
    }


    /// <summary>
    /// Forwards to the model. The validate, compute and compute-all handlers call this first so
    /// that pending edits reach the model before it works on them.
    /// </summary>
    public void Commit()
    {
      this.CompositeOutletStructureUserControlModel.Commit();
    }

    /// <summary>
    /// Stores the caller's array references, not copies, and sets the flag. Nothing is redrawn
    /// here: the curve appears the next time the graph control raises GraphModelRequested.
    /// </summary>
    public void SetTargetRatingCurve(string label, Double[] elevation, Double[] flow)
    {
      m_stringTargetRatingCurveLabel = label;
      m_doubleTargetElevation = elevation;
      m_doubleTargetFlow = flow;
      m_boolAddTargetRatingCurve = true;
    }

    /// <summary>
    /// Stores the caller's array references and sets the flag. The series are added when the graph
    /// next requests a model.
    /// </summary>
    public void AddMaxWSElevations(string[] labels, Double[] elevations)
    {
      m_stringMaxWSLabels = labels;
      m_doubleMaxWSElevations = elevations;
      m_boolAddWSElevations = true;
    }

    /// <summary>
    /// Does nothing while there is no tree model or no selected node.
    /// </summary>
    public override void RefreshUserControl()
    {
      if (treeViewControlCompositeStructures.TreeModel != null
          && treeViewControlCompositeStructures.TreeModel.SelectedNodeModel != null)
      {
        // Records whether the tailwater field had no definition before the rebuild. Example: on
        // the first visit to the table tab the definition is null, so this is true; UpdateResults
        // binds a definition, and its value is then set to 0.
        bool resetFieldDefinition = fieldDefinitionControlTailwater.FieldDefinition == null;

        // Always passes true for reset, so the editor model used for the graph and table is
        // rebuilt from the selected node rather than taken from the grid.
        this.UpdateResults(treeViewControlCompositeStructures.TreeModel.SelectedNodeModel.Identifier,
          treeViewControlCompositeStructures.TreeModel.SelectedNodeModel, true);

        if (fieldDefinitionControlTailwater.FieldDefinition != null &&
            resetFieldDefinition)
        {
          fieldDefinitionControlTailwater.FieldDefinition.Value = 0;
        }

        // Index 1 is the table tab, where the tailwater field sits. On the graph tab the field is
        // not refreshed.
        if (this.tabControlCompositeOutletStructure.SelectedIndex == 1)
        {
          this.fieldDefinitionControlTailwater.RefreshControls();
        }
      }
    }

    /// <summary>
    /// Returns the embedded graph control itself, so callers work on the same instance that this
    /// control binds and refreshes.
    /// </summary>
    public ComponentGraphUserControl GetGraphUserControl()
    {
      return this.componentGraphUserControl;
    }

    public bool IsLoaded
    {
      get
      {
        return m_IsLoaded;
      }
      private set
      {
        m_IsLoaded = value;
      }
    }

    #endregion

    #region Protected Members

    /// <summary>
    /// Initialize the data bindings.
    /// </summary>
    protected override void InitializeBindings()
    {
      // Registers help for this control under the same topic id that the toolbar Help button
      // opens.
      base.InitializeHelpEx(this, "60017");

      // Requires UserControlModel to be a CompositeOutletStructureUserControlModelBase. Otherwise
      // the private property returns null and this line throws a NullReferenceException.
      treeViewControlCompositeStructures.TreeModel = this.CompositeOutletStructureUserControlModel.CompositeOutletStructuresControlModel.CompositeOutletStructureTreeEditorModel;

      // The tree model must be assigned before InitializeTree builds the nodes.
      this.treeViewControlCompositeStructures.InitializeTree();
      ITreeNodeModel[] rootNodeModels = treeViewControlCompositeStructures.TreeModel.GetRootTreeNodeModels();
      // With at least one root, the toolbar starts in the root state for the first root. With an
      // empty tree it starts in the empty state, where only New is enabled.
      if (rootNodeModels.Length > 0)
      {
        UpdateToolbarStatus((IStructureTreeNodeModel)rootNodeModels[0]);
      }
      else
      {
        UpdateToolbarStatus(null);
      }
    }

    /// <summary>
    /// Initialize the visual aspects of the control.
    /// </summary>
    protected override void InitializeVisually()
    {
      #region Toolbar
      // A new list is built on each call and replaces the toolbar's list below.
      ImageList toolbarImages = new ImageList();

      // Order is important
      toolbarImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["new"]);
      // Each position here is the ImageIndex assigned below: new 0, delete 1, rename 2, report 3,
      // compute 4, help 5, duplicate 6, expandall 7, collapseall 8. Inserting or moving an icon
      // requires changing those indexes.
      toolbarImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["delete"]);
      toolbarImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["rename"]);
      toolbarImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["report"]);
      toolbarImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["compute"]);
      toolbarImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["help"]);
      toolbarImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["duplicate"]);
      toolbarImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["expandall"]);
      toolbarImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["collapseall"]);

      // The list must be on the tool strip before the buttons' ImageIndex values can refer to it.
      toolStripOutletStructure.ImageList = toolbarImages;

      this.toolStripSplitButtonNew.ImageIndex = 0;
      this.toolStripButtonDelete.ImageIndex = 1;
      this.toolStripButtonRename.ImageIndex = 2;
      this.toolStripButtonReport.ImageIndex = 3;
      this.toolStripSplitButtonCompute.ImageIndex = 4;
      this.toolStripButtonHelp.ImageIndex = 5;
      this.toolStripButtonDuplicate.ImageIndex = 6;
      this.toolStripButtonExpandAll.ImageIndex = 7;
      this.toolStripButtonCollapseAll.ImageIndex = 8;
      #endregion

      #region TreeView
      // The tree editor model's GetIndexOfImage returns the indexes that
      // ElementEditorModel_ItemsChanged applies to nodes. Those indexes point into this list, so
      // its order must match what that method returns.
      ImageList treeViewImages = new ImageList();

      // Order is important
      treeViewImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["compositeoutletstructure"]);
      treeViewImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["orifice"]);
      treeViewImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["riser"]);
      treeViewImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["flextable"]);
      treeViewImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["culvert"]);
      treeViewImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["weirsubmergence"]);
      treeViewImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["vortexvalve"]);

      // Replaces the tree's image list. The designer sets it to null.
      treeViewControlCompositeStructures.TreeViewImageList = treeViewImages;
      #endregion

      #region Drop down button images
      // ToolStripMenuItem.Image takes an Image, so each icon is converted with ToBitmap. The same
      // resource keys as the tree icons are used, so menu items and nodes match.
      this.menuItemNewCompositeStructure.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["compositeoutletstructure"]).ToBitmap();
      this.menuItemNewOrifice.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["orifice"]).ToBitmap();
      this.menuItemNewRiser.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["riser"]).ToBitmap();
      this.menuItemNewCulvert.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["culvert"]).ToBitmap();
      this.menuItemNewWeir.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["weirsubmergence"]).ToBitmap();
      this.menuItemNewUserDefinedTable.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["flextable"]).ToBitmap();
      this.menuItemNewVortexValve.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["vortexvalve"]).ToBitmap();
      #endregion
    }

    /// <summary>
    /// Apply application-specific or otherwise dynamic text to standard control text.
    /// This method should not be used to change the language.
    /// </summary>
    protected override void InitializeText()
    {
      // Menu texts are looked up by key at run time and override the text applied from designer
      // resources.
      this.menuItemNewCompositeStructure.Text = TextManager.Current["outletstructure"];
      this.menuItemNewOrifice.Text = TextManager.Current["outletstructuretype_orificetype"];
      this.menuItemNewRiser.Text = TextManager.Current["outletstructuretype_risertype"];
      this.menuItemNewCulvert.Text = TextManager.Current["outletstructuretype_culverttype"];
      this.menuItemNewWeir.Text = TextManager.Current["outletstructuretype_weirtype"];
      this.menuItemNewUserDefinedTable.Text = TextManager.Current["outletstructuretype_ratingtabletype"];
      this.menuItemNewVortexValve.Text = TextManager.Current["outletstructuretype_vortexvalvetype"];

      // Compute drop-down items. The split button also gets a tooltip text.
      this.menuItemComputeValidate.Text = TextManager.Current["outletstructurecompute_validate"];
      this.menuItemComputeCompute.Text = TextManager.Current["outletstructurecompute_compute"];
      this.toolStripSplitButtonCompute.ToolTipText = TextManager.Current["outletstructurecompute_computetooltip"];
      this.menuItemComputeAll.Text = TextManager.Current["outletstructurecompute_computeall"];

      // Tab page and toolbar button texts. The buttons show images only, so this text serves
      // tooltips and accessibility.
      this.tabPageResultsGraph.Text = TextManager.Current["outletstructure_tabPageResultsGraph"];
      this.tabPageResultsTable.Text = TextManager.Current["outletstructure_tabPageResultsTable"];
      this.toolStripSplitButtonCompute.Text = TextManager.Current["outletstructure_toolStripSplitButtonCompute"];
      this.toolStripSplitButtonNew.Text = TextManager.Current["outletstructure_toolStripSplitButtonNew"];
      this.toolStripButtonCollapseAll.Text = TextManager.Current["outletstructure_toolStripButtonCollapseAll"];
      this.toolStripButtonDelete.Text = TextManager.Current["outletstructure_toolStripButtonDelete"];
      this.toolStripButtonDuplicate.Text = TextManager.Current["outletstructure_toolStripButtonDuplicate"];
      this.toolStripButtonExpandAll.Text = TextManager.Current["outletstructure_toolStripButtonExpandAll"];
      this.toolStripButtonHelp.Text = TextManager.Current["outletstructure_toolStripButtonHelp"];
      this.toolStripButtonRename.Text = TextManager.Current["outletstructure_toolStripButtonRename"];
      this.toolStripButtonReport.Text = TextManager.Current["outletstructure_toolStripButtonReport"];      
    }
    #endregion

    #region Title: Methods: Private
    /// <summary>
    /// Forwards the tree's menu request to outside subscribers. The null check skips the call when
    /// nobody has subscribed.
    /// </summary>
    private void OnCompositeOutletStructureTreeNodeMenuRequested(object obj, TreeNodeMenuEventArgs e)
    {
      if (CompositeOutletStructureTreeNodeMenuRequested != null)
      {
        CompositeOutletStructureTreeNodeMenuRequested(obj, e);
      }
    }

    /// <summary>
    /// Raises CompositeOutletStructuresChanged with the caller's sender, only when there are
    /// subscribers.
    /// </summary>
    private void OnCompositeOutletStructuresChanged(object obj, EventArgs e)
    {
      if (CompositeOutletStructuresChanged != null) CompositeOutletStructuresChanged(obj, e);
    }

    /// <summary>
    /// Binds the tailwater field to a fresh definition from the editor model for the given id and
    /// lays out its input and unit label. UpdateResults calls this only when it is asked to reset.
    /// </summary>
    private void UpdateTailwaterFieldDefinition(IGraphableOutletStructureWithTable editorModel, int id)
    {
      this.fieldDefinitionControlTailwater.FieldDefinition =
        editorModel.GetTailwaterFieldDefinition(id);
      // The id kept in Tag lets UpdateResults tell, in the outlet-structure branch, whether the
      // field has ever been bound.
      this.fieldDefinitionControlTailwater.Tag = id;
      // The input is widened by half, for example 100 px to 150 px, and the unit label is placed 6
      // px to its right. It is called on every reset, so the widening is taken from the original
      // width and does not build up.
      if (m_intTailwaterInputBaseWidth == 0)
        m_intTailwaterInputBaseWidth = this.fieldDefinitionControlTailwater.ActiveInputControl.Width;
      this.fieldDefinitionControlTailwater.ActiveInputControl.Width = (int)(m_intTailwaterInputBaseWidth * 1.5);
      this.fieldDefinitionControlTailwater.UnitLabel.Left = this.fieldDefinitionControlTailwater.ActiveInputControl.Left +
        this.fieldDefinitionControlTailwater.ActiveInputControl.Width + 6;
      // The unit label shows the model's elevation display unit. ElementEditorModel_FormatChanged
      // sets it again when the display format changes.
      this.fieldDefinitionControlTailwater.UnitLabel.Text = this.CompositeOutletStructureUserControlModel.ElevationDisplayUnit.Label;
      this.fieldDefinitionControlTailwater.UnitLabel.TextAlign = ContentAlignment.MiddleLeft;
      this.fieldDefinitionControlTailwater.UnitLabel.Visible = true;
      // Turns on the unit context menu. A new units context menu is created and attached on every
      // call.
      this.fieldDefinitionControlTailwater.UnitsContextMenu = true;
      this.fieldDefinitionControlTailwater.UnitLabel.ContextMenu =
        this.fieldDefinitionControlTailwater.NewContextMenuUnits();
    }

    /// <summary>
    /// Sets the toolbar for one of three states. With no node or an empty tree model, only New is
    /// enabled and the grid is cleared. For a root node, every button is enabled. For a child node,
    /// everything but Report is enabled.
    /// </summary>
    private void UpdateToolbarStatus(IStructureTreeNodeModel node)
    {
      if (node == null ||
          !this.CompositeOutletStructureUserControlModel.CompositeOutletStructuresControlModel.CompositeOutletStructureTreeEditorModel.HasElements())
      {
        this.toolStripSplitButtonNew.Enabled = true;
        toolStripButtonDelete.Enabled = false;
        toolStripButtonDuplicate.Enabled = false;
        toolStripButtonRename.Enabled = false;
        toolStripButtonExpandAll.Enabled = false;
        toolStripButtonCollapseAll.Enabled = false;
        toolStripButtonReport.Enabled = false;
        toolStripSplitButtonCompute.Enabled = false;
        // Clearing the grid's editor model in the empty state stops it from showing an element
        // that is no longer selected.
        propertyGridControl.ElementEditorModel = null;
      }
      else
      {
        if (node.Parent == null)
        {
          this.toolStripSplitButtonNew.Enabled = true;
          toolStripButtonDelete.Enabled = true;
          toolStripButtonDuplicate.Enabled = true;
          toolStripButtonRename.Enabled = true;
          toolStripButtonExpandAll.Enabled = true;
          toolStripButtonCollapseAll.Enabled = true;
          toolStripButtonReport.Enabled = true;
          toolStripSplitButtonCompute.Enabled = true;
        }
        else
        {
          this.toolStripSplitButtonNew.Enabled = true;
          toolStripButtonDelete.Enabled = true;
          toolStripButtonDuplicate.Enabled = true;
          toolStripButtonRename.Enabled = true;
          // Report is off for child nodes. The Report handler reports on the root in any case.
          toolStripButtonReport.Enabled = false;
          toolStripSplitButtonCompute.Enabled = node != null;
          toolStripButtonExpandAll.Enabled = true;
          toolStripButtonCollapseAll.Enabled = true;
        }

        // Help is enabled only in the two non-empty states. In the empty state it keeps whatever
        // state it had.
        toolStripButtonHelp.Enabled = true;
      }
    }

    /// <summary>
    /// Rebuilds the property model, graph and, depending on the selected tab, the rating table for
    /// the selection. When resetFieldDefinition is false, the editor model already in the property
    /// grid is reused and the tailwater field keeps its current definition.
    /// </summary>
    /// <summary>
    /// The element id of a property grid (and graphable) editor model: a composite structure's
    /// editor model is a domain element editor model, an outlet structure's a list manager editor
    /// model over the structure list.
    /// </summary>
    private static int ElementIdOf(object editorModel)
    {
      // A composite structure's model is a domain element editor model. Anything else is cast to
      // ListManagerEditorModelBase, which throws InvalidCastException for other types. A null
      // argument ends in a NullReferenceException.
      IDomainElementEditorModel domainElementEditorModel = editorModel as IDomainElementEditorModel;
      return domainElementEditorModel != null ? domainElementEditorModel.ElementId : ((ListManagerEditorModelBase)editorModel).ElementId;
    }

    /// <summary>
    /// The id is handed to the selected node's PropertyGridEditorModelFor. The node's interface
    /// chooses the composite or the outlet-structure branch. A selection matching neither leaves
    /// the graph and table untouched, but the toolbar is still updated.
    /// </summary>
    private void UpdateResults(object id, ITreeNodeModel selection, bool resetFieldDefinition)
    {
      // Starts from the model already in the grid. A rebuilt model is used only for the graph and
      // table here; it is never put into the property grid.
      IPropertyGridEditorModel propertyGridEditorModel =
        this.propertyGridControl.ElementEditorModel as IPropertyGridEditorModel;

      if (propertyGridEditorModel == null || resetFieldDefinition)
      {
        propertyGridEditorModel =
          ((IStructureTreeNodeModel)selection).PropertyGridEditorModelFor(id);
      }

      // The toolbar follows the selection before anything else, so it is correct even if graph
      // work later throws.
      this.UpdateToolbarStatus(selection as IStructureTreeNodeModel);

      // Composite root: the table is built for the structure's own element id.
      if (selection is ICompositeOutletStructureTreeNodeModel)
      {     
        // The old graphable component is disposed only when it belongs to another element.
        // Example: moving from element 5 to element 7 disposes 5's component. Refreshing element 7
        // keeps its component even when a new editor model was built.
        if (this.componentGraphUserControl.GraphableComponent != null &&
            ElementIdOf(this.componentGraphUserControl.GraphableComponent) !=
            ElementIdOf(propertyGridEditorModel))
        {
          this.componentGraphUserControl.GraphableComponent.Dispose();
        }

        // The same id test runs again, so binding also happens when no component was bound yet.
        if (this.componentGraphUserControl.GraphableComponent == null ||
            ElementIdOf(this.componentGraphUserControl.GraphableComponent) !=
            ElementIdOf(propertyGridEditorModel))
        {
          this.componentGraphUserControl.GraphableComponent = (IGraphableComponent)propertyGridEditorModel;
        }

        // The graph control is initialized on every call, whether or not the component changed.
        this.componentGraphUserControl.Initialize();

        if (this.tabControlCompositeOutletStructure.SelectedIndex == 1)
        {
          // On a combo commit, reset is false, so the field keeps the tailwater value the user
          // just chose.
          if (resetFieldDefinition)
          {
            this.UpdateTailwaterFieldDefinition((IGraphableOutletStructureWithTable)propertyGridEditorModel, (int)selection.Identifier);
          }

          // Boxed 0 is used when the field has no definition.
          object tailwaterElevation = 0;
          if (fieldDefinitionControlTailwater.FieldDefinition != null)
          {
            tailwaterElevation = fieldDefinitionControlTailwater.FieldDefinition.Value;
          }

          // For a composite, the element id is passed as both the first and the third argument,
          // with the model's Position between them. The outlet branch instead uses the parent id
          // in those two places.
          ITableEditorModel tableModel = ((IGraphableComponentWithTable)propertyGridEditorModel).ResultsTableFor(
            ElementIdOf(propertyGridEditorModel), propertyGridEditorModel.Position, ElementIdOf(propertyGridEditorModel), tailwaterElevation);

          // The try/finally ensures EndUpdate runs even when the model swap or FullRefresh throws.
          this.flexGridControlRatingTable.BeginUpdate();
          try
          {
            this.flexGridControlRatingTable.TableModel = null;
            this.flexGridControlRatingTable.TableModel = tableModel;
            this.flexGridControlRatingTable.FullRefresh();
          }
          finally
          {
            this.flexGridControlRatingTable.EndUpdate();
          }
        }
        else if (this.tabControlCompositeOutletStructure.SelectedIndex == 0)
        {
          // Only the graph tab redraws the graph. EndAnimation in finally closes the progress form
          // and resets the cursors if RefreshGraph throws.
          BeginAnimation();
          try
          {
            this.componentGraphUserControl.RefreshGraph();
          }
          finally
          {
            EndAnimation();
          }
        }
      }
      else if (selection is IOutletStructureTreeNodeModel)
      {
        // The editor model for the outlet structure is chosen by the same rule as above: the
        // grid's model, or a fresh one when there is none or a reset was asked for.
        propertyGridEditorModel = this.propertyGridControl.ElementEditorModel as IPropertyGridEditorModel;

        if (propertyGridEditorModel == null || resetFieldDefinition)
        {
          propertyGridEditorModel =
            ((IStructureTreeNodeModel)selection).PropertyGridEditorModelFor(id);
        }
        
        // Same dispose-then-bind rule as in the composite branch, keyed on element id.
        if (this.componentGraphUserControl.GraphableComponent != null &&
           ElementIdOf(this.componentGraphUserControl.GraphableComponent) !=
           ElementIdOf(propertyGridEditorModel))
        {
          this.componentGraphUserControl.GraphableComponent.Dispose();
        }

        if (this.componentGraphUserControl.GraphableComponent == null ||
            ElementIdOf(this.componentGraphUserControl.GraphableComponent) !=
            ElementIdOf(propertyGridEditorModel))
        {
          this.componentGraphUserControl.GraphableComponent = (IGraphableComponent)propertyGridEditorModel;
        }

        this.componentGraphUserControl.Initialize();

        // The cast requires the selected outlet structure to have a parent whose Identifier is a
        // boxed int.
        int outletStructureParentId = (int)((IStructureTreeNodeModel)selection).Parent.Identifier;

        if (this.tabControlCompositeOutletStructure.SelectedIndex == 1)
        {
          object tailwaterElevation = 0;

          // The field is considered for rebinding when it was never bound (Tag is null) or the
          // parent id is positive. It is actually rebound only when reset is requested. Example:
          // parent id 3 with reset true rebinds the field and sets Tag to 3.
          if (fieldDefinitionControlTailwater.Tag == null ||
              (int)((IStructureTreeNodeModel)selection).Parent.Identifier >
              0)
          {
            if (resetFieldDefinition)
            {
              // The parent's id is used, not the structure's own, so the tailwater field belongs
              // to the composite structure.
              this.UpdateTailwaterFieldDefinition((IGraphableOutletStructureWithTable)propertyGridEditorModel, (int)((IStructureTreeNodeModel)selection).Parent.Identifier);
            }            
          }

          if (fieldDefinitionControlTailwater.FieldDefinition != null)
          {
            tailwaterElevation = fieldDefinitionControlTailwater.FieldDefinition.Value;
          }


          // The parent id takes the first and third places and the structure's element id the
          // middle one, where the composite branch passes Position.
          ITableEditorModel tableModel = ((IGraphableComponentWithTable)propertyGridEditorModel).ResultsTableFor(
            outletStructureParentId, ElementIdOf(propertyGridEditorModel), outletStructureParentId, tailwaterElevation);

          // The try/finally ensures EndUpdate runs even when the model swap or FullRefresh throws.
          this.flexGridControlRatingTable.BeginUpdate();
          try
          {
            this.flexGridControlRatingTable.TableModel = null;
            this.flexGridControlRatingTable.TableModel = tableModel;
            this.flexGridControlRatingTable.FullRefresh();
          }
          finally
          {
            this.flexGridControlRatingTable.EndUpdate();
          }
        }
        else if (this.tabControlCompositeOutletStructure.SelectedIndex == 0)
        {
          // Graph tab: the graph redraw runs inside the progress form, which is closed in finally.
          BeginAnimation();
          try
          {
            this.componentGraphUserControl.RefreshGraph();
          }
          finally
          {
            EndAnimation();
          }
        }
      }
    }


    #endregion

    #region Animation Methods

    /// <summary>
    /// A form is created only when none is open, so nested starts keep the first form.
    /// ShouldAnimate is a constant true here.
    /// </summary>
    private void StartAnimation(string currentTask)
    {
      if (m_processanimationform == null && this.ShouldAnimate)
      {
        // The form is constructed with this control and the task text. It is centred on the
        // screen, not on the owner.
        m_processanimationform = new ProcessAnimationForm(this, currentTask);
        m_processanimationform.StartPosition = FormStartPosition.CenterScreen;

        m_boolIsAnimating = true;
        ShowAnimationForm();

        if (m_processanimationform != null)
          m_processanimationform.Cursor = Cursors.WaitCursor;

        // DoEvents processes pending messages so the form can paint before the long work continues
        // on the same UI thread.
        System.Windows.Forms.Application.DoEvents();
        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
      }
    }

    private void ShowAnimationForm()
    {
      // Shows the form through the library helper, with this control passed alongside the form.
      Syrofen.Framework.Windows.Forms.Library.FormLibrary.Show(m_processanimationform, this);
    }

    /// <summary>
    /// Changes the task text only while a form is open. Without a form the call does nothing.
    /// </summary>
    private void UpdateAnimationTask(string newTask)
    {
      if (m_processanimationform != null && this.ShouldAnimate)
      {
        m_processanimationform.CurrentTask = newTask;
      }
    }

    /// <summary>
    /// Clearing the field after Close lets the next StartAnimation create a new form. DoEvents lets
    /// the close be processed before control returns.
    /// </summary>
    private void StopAnimation()
    {
      if (m_processanimationform != null)
      {
        m_processanimationform.Close();
        System.Windows.Forms.Cursor.Current = Cursors.Default;
        System.Windows.Forms.Application.DoEvents();
        m_processanimationform = null;
        m_boolIsAnimating = false;
      }
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Sets the tailwater value to -1 before every compute. menuItemComputeAll does the same step
    /// inline.
    /// </summary>
    private void PreCompute()
    {
      if (fieldDefinitionControlTailwater.FieldDefinition != null)
      {
        fieldDefinitionControlTailwater.FieldDefinition.Value = -1;
      }

      // Disables the whole control so no further clicks are taken during the compute. PostCompute
      // re-enables it.
      this.Enabled = false;
    }

    /// <summary>
    /// Runs from a finally, so it must cope with a failed compute. Example: after computing
    /// structure 4 with a child of structure 4 selected, GetRootNodeFor returns root 4, the ids
    /// match and the display is refreshed. With structure 9 selected there is no refresh, but the
    /// tree still gets focus.
    /// </summary>
    private void PostCompute(int outletStructureId)
    {
      // Re-enables first so the refresh and the tree's Select work on an enabled control.
      this.Enabled = true;    

      if (this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel != null)
      {
        // The selected node is mapped to its root, because compute ids are root (composite
        // structure) ids.
        IStructureTreeNodeModel node = this.CompositeOutletStructureUserControlModel.CompositeOutletStructuresControlModel.GetRootNodeFor((IStructureTreeNodeModel)this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel);

        if ((int)node.Identifier == outletStructureId ||
            outletStructureId == 0)
        {
          this.RefreshUserControl();
          this.propertyGridControl.RefreshControls();
        }

        this.treeViewControlCompositeStructures.Select();
      }

    }

    /// <summary>
    /// In pond-maker mode BeginAnimation opens no form, so none is stopped here. The cursors are
    /// reset in both modes.
    /// </summary>
    private void EndAnimation()
    {
      if(!this.CompositeOutletStructureUserControlModel.IsPondMaker)
      {    
        this.StopAnimation();
      }

      this.Cursor = Cursors.Default;
      System.Windows.Forms.Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Sets both the control's cursor and the current cursor before the optional progress form
    /// opens. EndAnimation resets both.
    /// </summary>
    private void BeginAnimation()
    {
      this.Cursor = Cursors.WaitCursor;
      System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

      if (!this.CompositeOutletStructureUserControlModel.IsPondMaker)
      {
        StartAnimation(TextManager.Current["RefreshOutletStructureGraph"]);
      }
    }

    /// <summary>
    /// Uses an "as" cast, so it returns null when UserControlModel is null or of another type.
    /// Almost every method here dereferences it without a check.
    /// </summary>
    private CompositeOutletStructureUserControlModelBase CompositeOutletStructureUserControlModel
    {
      get
      {
        return this.UserControlModel as CompositeOutletStructureUserControlModelBase;
      }
    }

    /// <summary>
    /// A constant true, so StartAnimation and UpdateAnimationTask depend only on the form field.
    /// </summary>
    private bool ShouldAnimate
    {
      get
      {
        return true;
      }
    }
    /// <summary>
    /// Mirrors m_boolIsAnimating.
    /// </summary>
    private bool IsAnimating
    {
      get
      {
        return m_boolIsAnimating;
      }
    }

    /// <summary>
    /// This and the following properties are read-only views of the data stored by
    /// SetTargetRatingCurve and AddMaxWSElevations. The arrays returned are the instances the
    /// caller passed in.
    /// </summary>
    private bool UseTargetRatingCurve
    {
      get
      {
        return m_boolAddTargetRatingCurve;
      }
    }
    private string TargetRatingCurveLabel
    {
      get
      {
        return m_stringTargetRatingCurveLabel;
      }
    }
    private double[] TargetElevation
    {
      get
      {
        return m_doubleTargetElevation;
      }
    }
    private double[] TargetFlow
    {
      get
      {
        return m_doubleTargetFlow;
      }
    }

    private bool UseMaxWSElevations
    {
      get
      {
        return m_boolAddWSElevations;
      }
    }
    private string[] MaxWSLabels
    {
      get
      {
        return m_stringMaxWSLabels;
      }
    }
    private double[] MaxWSElevations
    {
      get
      {
        return m_doubleMaxWSElevations;
      }
    }

    #endregion
    #region Event Handlers

    private void treeViewControlCompositeStructures_TreeNodeMenuRequested(object obj, Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuEventArgs e)
		{
      // Forwards the tree's menu request through the control's own event.
      OnCompositeOutletStructureTreeNodeMenuRequested(obj, e);
    }

    /// <summary>
    /// Rebinds the bound controls after a display format change. On the table tab the tailwater
    /// unit label is set again, because UpdateTailwaterFieldDefinition sets it only when it binds.
    /// </summary>
    private void ElementEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
    {
      this.RefreshBoundControls();

      if (this.tabControlCompositeOutletStructure.SelectedIndex == 1)
      {
        this.fieldDefinitionControlTailwater.RefreshControls();
        this.fieldDefinitionControlTailwater.UnitLabel.Text = CompositeOutletStructureUserControlModel.ElevationDisplayUnit.Label;
        this.fieldDefinitionControlTailwater.UnitLabel.Visible = true;
        this.fieldDefinitionControlTailwater.UnitLabel.TextAlign = ContentAlignment.MiddleLeft;
      }
    }

    private void toolStripOutletStructure_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      // Dispatches on the Tag string each item receives in InitializeComponent. Separators have no
      // Tag, so they match no case, and no other items were added to this strip.
      switch ((string)e.ClickedItem.Tag)
      {
        case "New":
          treeViewControlCompositeStructures.TreeModel.AddElement(null, (int)Syrofen.StormSewer.EditorModel.Components.CompositeOutletStructureNodeType.CompositeStructure);
          break;

        case "NewDropDown":
          // Clicking the body of the New split button opens its drop-down rather than adding
          // anything.
          toolStripSplitButtonNew.ShowDropDown();
          break;
        
        case "Delete":
          {
            IStructureTreeNodeModel nodeModel =
              (IStructureTreeNodeModel)treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;

            // After the delete, the toolbar follows whatever node the tree selects next, or goes
            // to the empty state when no elements remain.
            treeViewControlCompositeStructures.DeleteSelectedNode();

            if (!this.CompositeOutletStructureUserControlModel.CompositeOutletStructuresControlModel.CompositeOutletStructureTreeEditorModel.HasElements())
            {
              this.UpdateToolbarStatus(null);
            }
            else
            {
              this.UpdateToolbarStatus(treeViewControlCompositeStructures.TreeModel.SelectedNodeModel as IStructureTreeNodeModel);
            }
          }
          break;

        case "Rename":                
          // Starts label editing. The new name arrives through TreeNodeChanged as LabelChanged.
          if (treeViewControlCompositeStructures.TreeView.SelectedNode != null)                  
            treeViewControlCompositeStructures.TreeView.SelectedNode.BeginEdit();       
          break;

        case "Duplicate":
          {
            // The path is taken before duplicating. A length above 1 means a child outlet
            // structure was duplicated, so the results of its root, path[0], are reset and the
            // display rebuilt. Duplicating a root, whose path has length 1, skips this.
            ITreeNodeModel[] path = 
              treeViewControlCompositeStructures.TreeModel.GetNodeModelPath(treeViewControlCompositeStructures.TreeModel.SelectedNodeModel);

            CompositeOutletStructureUserControlModel.CompositeOutletStructuresControlModel.CompositeOutletStructureTreeEditorModel.DuplicateElement(
              treeViewControlCompositeStructures.TreeModel.SelectedNodeModel);

            if (path.Length > 1)
            {
              CompositeOutletStructureUserControlModel.ResetResults((int)path[0].Identifier);
              this.UpdateResults(treeViewControlCompositeStructures.TreeModel.SelectedNodeModel.Identifier, treeViewControlCompositeStructures.TreeModel.SelectedNodeModel, true);
            }
          }
          break;

        case "ExpandAll":
          CompositeOutletStructureUserControlModel.ExpandAll();
          break;

        case "CollapseAll":
          CompositeOutletStructureUserControlModel.CollapseAll();
          break;

        case "Report":
          // The Graphics object exists only for MeasureString during report creation, and the
          // using block disposes it.
          using (Graphics graphics = this.CreateGraphics())
          {
            // A child selection is replaced by its parent, so the report always covers a composite
            // structure. The selection cast requires a selected node.
            IStructureTreeNodeModel model = (IStructureTreeNodeModel)treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;
            if (model.Parent != null)
              model = model.Parent;

            // The report editor model is created here and disposed after OpenDetailedReport
            // returns.
            IReportEditorModelEx reportEditorModel = model.PropertyGridEditorModelFor(model.Identifier) as IReportEditorModelEx;

            CompositeOutletStructureUserControlModel.OpenDetailedReport(reportEditorModel, new MeasureStringDelegate(graphics.MeasureString), this);

            reportEditorModel.Dispose();
          }
          break;

        case "Compute":
          if (e.ClickedItem.Pressed)
            break; // Breaks if user clicked button to open drop-down menu

          // Clicking the button body runs the same path as the Compute menu item: commit, then
          // compute the selection.
          this.menuItemComputeCompute_Click(this.menuItemComputeCompute, EventArgs.Empty);
          break;

        case "Help":
          // Opens the same help topic id that InitializeBindings registers.
          this.HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "60017");
          break;
      }
    }

    private void treeViewControlCompositeStructures_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
    {
      // With nothing selected, only the toolbar is reset. The grid and tabs stay as they are.
      if (e.Selection == null)
      {
        this.UpdateToolbarStatus(null);
        return;
      }   

      // Commits the root of the previous selection before switching. This writes its edits even
      // when the new node belongs to another composite structure.
      if (e.PreviousSelection != null)
      {
        IStructureTreeNodeModel selection =
          this.CompositeOutletStructureUserControlModel.CompositeOutletStructuresControlModel.GetRootNodeFor(e.PreviousSelection as IStructureTreeNodeModel);

        this.CompositeOutletStructureUserControlModel.CompositeOutletStructuresControlModel.CompositeOutletStructureTreeEditorModel.Commit(selection);
      }

      // Re-enables the tabs that BeforeTreeNodeRemoved disabled.
      this.tabControlCompositeOutletStructure.Enabled = true;

      object id = e.Selection.Identifier;
      ITreeNodeModel selection1 = e.Selection;
      // The editor model is built for the new selection before the grid is switched, so the old
      // and new models can be unsubscribed and subscribed in turn.
      IPropertyGridEditorModel editorModel =
          ((IStructureTreeNodeModel)selection1).PropertyGridEditorModelFor(id);

      // The old composite model's selection events are removed before the grid changes models, so
      // pond selection no longer hides or shows the form for an element that is not displayed.
      if (propertyGridControl.ElementEditorModel is CompositeOutletStructureEditorModelBase)
      {
        CompositeOutletStructureEditorModelBase peem = (CompositeOutletStructureEditorModelBase)propertyGridControl.ElementEditorModel;
        peem.SelectionStarted -= new EventHandler(this.Pond_SelectionStarted);
        peem.SelectionEnded -= new SelectionEndedEventHandler(this.Pond_SelectionEnded);
      }

      if (editorModel is CompositeOutletStructureEditorModelBase)
      {
        CompositeOutletStructureEditorModelBase peem = (CompositeOutletStructureEditorModelBase)editorModel;
        peem.SelectionStarted += new EventHandler(this.Pond_SelectionStarted);
        peem.SelectionEnded += new SelectionEndedEventHandler(this.Pond_SelectionEnded);
      }


      // Removing with a new delegate works because C# delegates compare by target and method.
      // Without it the old model would keep calling these handlers.
      if (propertyGridControl.ElementEditorModel != null)
      {
        propertyGridControl.ElementEditorModel.FormatChanged -= new FormatChangeHandler(ElementEditorModel_FormatChanged);
        propertyGridControl.ElementEditorModel.ItemsChanged -= new ItemsChangedEventHandler(ElementEditorModel_ItemsChanged);
      }

      propertyGridControl.ElementEditorModel = editorModel;

      if (propertyGridControl.ElementEditorModel != null)
      {
        propertyGridControl.ElementEditorModel.FormatChanged += new FormatChangeHandler(ElementEditorModel_FormatChanged);
        propertyGridControl.ElementEditorModel.ItemsChanged += new ItemsChangedEventHandler(ElementEditorModel_ItemsChanged);
      }

      // Runs UpdateResults for the new selection with reset true.
      this.RefreshUserControl();
    }

    private void ElementEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      // For an outlet structure node, the type is read back from the grid's OutletStructureType
      // field so that the node's type and both image indexes follow a type change. The tree model
      // is then marked dirty.
      if (this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel is OutletStructureTreeNodeModelBase)
      {
        ((OutletStructureTreeNodeModelBase)this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel).SetType(
          (int)
          ((IBindingFieldDefinition)
           this.propertyGridControl.ElementEditorModel.FieldDefinitionNamed(
             "OutletStructureType")).Value);

        this.treeViewControlCompositeStructures.TreeView.SelectedNode.SelectedImageIndex =
          ((CompositeOutletStructureTreeEditorModelBase)this.treeViewControlCompositeStructures.TreeModel).GetIndexOfImage(
            this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel);

        this.treeViewControlCompositeStructures.TreeView.SelectedNode.ImageIndex =
          ((CompositeOutletStructureTreeEditorModelBase)this.treeViewControlCompositeStructures.TreeModel).GetIndexOfImage(
            this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel);

        ((CompositeOutletStructureTreeEditorModelBase)this.treeViewControlCompositeStructures.TreeModel).MakeDirty();
      }

      // Only ItemsModified changes refresh the tree labels.
      if (e.ItemChangeType == ItemChangeType.ItemsModified &&
          this.treeViewControlCompositeStructures.TreeModel is CompositeOutletStructureTreeEditorModelBase)
      {
        ((this.treeViewControlCompositeStructures.TreeModel) as CompositeOutletStructureTreeEditorModelBase).RefreshLabel();
      }
    }

    /// <summary>
    /// Enables the owner window, hides the top-level control, then enables the model's parent.
    /// Pond_SelectionEnded undoes these steps.
    /// </summary>
    private void Pond_SelectionStarted(object sender, EventArgs e)
    {
      Syrofen.Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow(this.CompositeOutletStructureUserControlModel.OwnerWindow);

      this.GetParentForm(this).Hide();

      this.CompositeOutletStructureUserControlModel.EnableParent();
    }

    /// <summary>
    /// Follows Parent links recursively and returns the topmost control. A control with no parent
    /// is returned itself, so an unhosted control hides itself.
    /// </summary>
    private Control GetParentForm(Control ctrl)
    {
      if (ctrl.Parent != null)
      {
        return this.GetParentForm(ctrl.Parent);
      }
      else
      {
        return ctrl;
      }
    }

    private void Pond_SelectionEnded(object sender, SelectionEndedEventArgs e)
    {
      // The grid is refreshed first so that it shows the selection result before the form
      // reappears. The owner window and the model's parent are then disabled again.
      this.propertyGridControl.RefreshControls();

      this.GetParentForm(this).Show();

      Syrofen.Framework.Windows.Forms.Library.FormLibrary.DisableOwnerWindow(this.CompositeOutletStructureUserControlModel.OwnerWindow);

      this.CompositeOutletStructureUserControlModel.DisableParent();
    }

    private void propertyGridControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      // Tree labels are refreshed on every item change. The grid is redrawn only when items were
      // modified.
      this.CompositeOutletStructureUserControlModel.CompositeOutletStructuresControlModel.CompositeOutletStructureTreeEditorModel.RefreshLabel();

      if (e.ItemChangeType == ItemChangeType.ItemsModified)
      {
				this.propertyGridControl.PropertyGrid.Refresh();
      }
    }

    private void treeViewControlCompositeStructures_TreeNodeChanged(object aobject, TreeNodeChangedEventArgs e)
    {
      TreeNodeChangedType changeType = e.TreeNodeChangedType;
      // Only label changes are handled: the grid is redrawn and CompositeOutletStructuresChanged
      // is raised.
      if (changeType == TreeNodeChangedType.LabelChanged)
      {
        this.propertyGridControl.PropertyGrid.Refresh();

        OnCompositeOutletStructuresChanged(this, new EventArgs());
      }
    }

    private void menuItemComputeValidate_Click(object sender, EventArgs e)
    {
      // Commits pending edits, then validates the selected node. The finally re-enables the
      // control even if Validate throws.
      this.Commit();

      try
      {
        this.Enabled = false;
        CompositeOutletStructureUserControlModel.CompositeOutletStructuresControlModel.Validate(
          this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel, false, false, this);
      }
      finally
      {
        this.Enabled = true;
      }
    }


    private void menuItemComputeCompute_Click(object sender, EventArgs e)
    {
      // Commits first. ComputeSelectedCompositeOutletStructure handles the cursor, enabling and
      // refresh.
      this.Commit();
      ComputeSelectedCompositeOutletStructure();
    }

    /// <summary>
    /// Does inline what PreCompute and PostCompute do. Unlike PostCompute, it always rebuilds the
    /// results for any selected node and sets the tailwater value to 0 before rebuilding.
    /// </summary>
    private void menuItemComputeAll_Click(object sender, EventArgs e)
    {
      this.Commit();

      this.Enabled = false;

      try
      {
        // Same -1 step as PreCompute.
        if (fieldDefinitionControlTailwater.FieldDefinition != null)
        {
          fieldDefinitionControlTailwater.FieldDefinition.Value = -1;
        }

        CompositeOutletStructureUserControlModel.CompositeOutletStructuresControlModel.ComputeAll(this);

        if (this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel != null)
        {
          if (fieldDefinitionControlTailwater.FieldDefinition != null)
          {
            fieldDefinitionControlTailwater.FieldDefinition.Value = 0;
          }

          // Passes true for reset, so the editor model and tailwater field are rebuilt after the
          // compute.
          this.UpdateResults(treeViewControlCompositeStructures.TreeModel.SelectedNodeModel.Identifier,
            treeViewControlCompositeStructures.TreeModel.SelectedNodeModel, true);

          if (this.tabControlCompositeOutletStructure.SelectedIndex == 1)
          {
            this.fieldDefinitionControlTailwater.RefreshControls();
          }
        }
      }
      finally
      {
        this.Enabled = true;
      }
    }

    private void componentGraphUserControl_GraphModelRequested(object sender, GraphModelRequestedEventArgs e)
    {
      // Only an editor model in the grid that implements IGraphableComponent gives a graph.
      // Otherwise the graph model is set to null.
      if (this.propertyGridControl.ElementEditorModel is IGraphableComponent)
      {
        e.GraphModel = ((IGraphableComponent)this.propertyGridControl.ElementEditorModel).GraphModelFor(e.GraphIndex);

        if (e.GraphModel != null)
        {
          GraphSeriesModelCollection graphSeriesCollection = new GraphSeriesModelCollection();
          // The max water surface series are built first. The flow argument is the last target
          // flow when a non-empty target curve is set, otherwise 0.0. Example: TargetFlow {0, 2.5,
          // 7.1} passes 7.1.
          if (UseMaxWSElevations)
          {
            if ( UseTargetRatingCurve && this.TargetFlow.Length > 0)
              graphSeriesCollection = CompositeOutletStructureUserControlModel.AddMaxWSElevations(this.MaxWSLabels, this.MaxWSElevations, e.GraphModel, this.TargetFlow[this.TargetFlow.Length - 1]);
            else
              graphSeriesCollection = CompositeOutletStructureUserControlModel.AddMaxWSElevations(this.MaxWSLabels, this.MaxWSElevations, e.GraphModel, 0.0);
          }
          if (UseMaxWSElevations)
          {
            // Sets the series order. With 8 or fewer max water surface series, those come first
            // and the target curve last. With 9 or more, the target curve is added first.
            if(UseTargetRatingCurve && graphSeriesCollection.Count <= 8)
            {
              e.GraphModel.GraphSeriesModels.AddRange(graphSeriesCollection);
              CompositeOutletStructureUserControlModel.AddTargetRatingCurve(this.TargetRatingCurveLabel, this.TargetElevation, this.TargetFlow, e.GraphModel);
            }
            else
              if (UseTargetRatingCurve)
              {
                CompositeOutletStructureUserControlModel.AddTargetRatingCurve(this.TargetRatingCurveLabel, this.TargetElevation, this.TargetFlow, e.GraphModel);
                e.GraphModel.GraphSeriesModels.AddRange(graphSeriesCollection);
              }
            else
              e.GraphModel.GraphSeriesModels.AddRange(graphSeriesCollection);
          }
          else if (UseTargetRatingCurve)
          {
            CompositeOutletStructureUserControlModel.AddTargetRatingCurve(this.TargetRatingCurveLabel, this.TargetElevation, this.TargetFlow, e.GraphModel);
          }          
        } 
        // Legend and axis settings are applied whenever the editor model is graphable, even if
        // GraphModelFor returned null.
        this.componentGraphUserControl.AutomaticBottomAxis = true;
        this.componentGraphUserControl.ChartControl.Chart.Legend.VertSpacing = 2;
        this.componentGraphUserControl.ChartControl.Chart.Legend.TextSymbolGap = 10;
        this.componentGraphUserControl.ChartControl.Chart.Legend.Symbol.Width = 10;
        this.componentGraphUserControl.ChartControl.Chart.Legend.HorizMargin = 0;
        this.componentGraphUserControl.ChartControl.Chart.Legend.VertMargin = 0;
      }
      else
      {
        e.GraphModel = null;
      }
    }

    /// <summary>
    /// Passes false for reset, so the grid's editor model and the tailwater field stay, and the
    /// table is rebuilt for the value just committed.
    /// </summary>
    private void fieldDefinitionControlTailwater_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
    {
      if (treeViewControlCompositeStructures.TreeModel.SelectedNodeModel != null)
      {
        this.UpdateResults(treeViewControlCompositeStructures.TreeModel.SelectedNodeModel.Identifier,
          treeViewControlCompositeStructures.TreeModel.SelectedNodeModel, false);
      }
    }

    /// <summary>
    /// On a tab switch, the results are rebuilt for the new tab. The first switch to the table tab
    /// binds the tailwater field.
    /// </summary>
    private void tabControlCompositeOutletStructure_SelectedIndexChanged(object sender, EventArgs e)
    {
      propertyGridControl.RefreshControls();
      this.RefreshUserControl();
    }

    private void treeViewControlCompositeStructures_TreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
    {
      ITreeNodeModel[] nodeModels =
        treeViewControlCompositeStructures.TreeModel.GetRootTreeNodeModels();

      // Once the last root is gone, the graph tab is selected and the tabs stay disabled.
      // TreeNodeSelectionChanged enables them again.
      if (nodeModels.Length == 0)
      {
        tabControlCompositeOutletStructure.SelectedIndex = 0;
        tabControlCompositeOutletStructure.Enabled = false;
      }

      OnCompositeOutletStructuresChanged(this, new EventArgs());
    }

    private void treeViewControlCompositeStructures_BeforeTreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
    {
      // Before any removal, the tabs are disabled and the grid cleared, so nothing is shown for
      // the node being removed.
      tabControlCompositeOutletStructure.SelectedIndex = 0;
      tabControlCompositeOutletStructure.Enabled = false;
      propertyGridControl.ElementEditorModel = null;

      // When a parent path is supplied, the results of its first entry are reset, because that
      // root loses a child structure.
      if (e.ParentPath != null)
      {
        CompositeOutletStructureUserControlModel.ResetResults((int)e.ParentPath[0].Identifier);
      }
    }

    private void treeViewControlCompositeStructures_TreeNodeAdded(object aobject, TreeNodeAddedEventArgs e)
    {
      // Raises CompositeOutletStructuresChanged for every added node, roots and children alike.
      OnCompositeOutletStructuresChanged(this, new EventArgs());
    }

    private void menuItemNewCompositeStructure_Click(object sender, EventArgs e)
    {
      // A new composite structure is always added as a root, with a null parent.
      this.treeViewControlCompositeStructures.TreeModel.AddElement(null,
        (int)Syrofen.StormSewer.EditorModel.Components.CompositeOutletStructureNodeType.CompositeStructure);
    }

    /// <summary>
    /// The selected node, or its parent when it is a child, becomes the parent of the new orifice.
    /// With no selection or an empty tree, a composite is added first, and the orifice goes under
    /// whatever node is selected after that add, or its parent.
    /// </summary>
    private void menuItemNewOrifice_Click(object sender, EventArgs e)
    {
      ITreeNodeModel parentNode = this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;
      ITreeNodeModel[] rootNodes = this.treeViewControlCompositeStructures.TreeModel.GetRootTreeNodeModels();

      if (parentNode != null)
      {
        // Only one step up is taken, to the selected node's immediate parent.
        if (((IStructureTreeNodeModel)parentNode).Parent != null)
        {
          parentNode = ((IStructureTreeNodeModel)parentNode).Parent;
        }
      }

      if (parentNode != null &&
        rootNodes.Length != 0)
      {
        this.treeViewControlCompositeStructures.TreeModel.AddElement(parentNode,
          (int)Syrofen.Domain.StormSewer.OutletStructureType.Orifice);
      }
      else
      {
        this.treeViewControlCompositeStructures.TreeModel.AddElement(null,
          (int)Syrofen.StormSewer.EditorModel.Components.CompositeOutletStructureNodeType.CompositeStructure);

        // The selection is read again after the add, so the parent is taken from the tree's state
        // at that point.
        parentNode = this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;

        if (parentNode != null)
        {
          if (((IStructureTreeNodeModel)parentNode).Parent != null)
          {
            parentNode = ((IStructureTreeNodeModel)parentNode).Parent;
          }
        }

        this.treeViewControlCompositeStructures.TreeModel.AddElement(parentNode,
          (int)Syrofen.Domain.StormSewer.OutletStructureType.Orifice);
      }
    }

    /// <summary>
    /// Same steps as menuItemNewOrifice_Click, adding a riser.
    /// </summary>
    private void menuItemNewRiser_Click(object sender, EventArgs e)
    {
      ITreeNodeModel parentNode = this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;
      ITreeNodeModel[] rootNodes = this.treeViewControlCompositeStructures.TreeModel.GetRootTreeNodeModels();

      if (parentNode != null)
      {
        if (((IStructureTreeNodeModel)parentNode).Parent != null)
        {
          parentNode = ((IStructureTreeNodeModel)parentNode).Parent;
        }
      }

      if (parentNode != null &&
        rootNodes.Length != 0)
      {
        this.treeViewControlCompositeStructures.TreeModel.AddElement(parentNode,
          (int)Syrofen.Domain.StormSewer.OutletStructureType.Riser);
      }
      else
      {
        this.treeViewControlCompositeStructures.TreeModel.AddElement(null,
          (int)Syrofen.StormSewer.EditorModel.Components.CompositeOutletStructureNodeType.CompositeStructure);

        parentNode = this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;

        if (parentNode != null)
        {
          if (((IStructureTreeNodeModel)parentNode).Parent != null)
          {
            parentNode = ((IStructureTreeNodeModel)parentNode).Parent;
          }
        }

        this.treeViewControlCompositeStructures.TreeModel.AddElement(parentNode,
          (int)Syrofen.Domain.StormSewer.OutletStructureType.Riser);
      }
    }

    /// <summary>
    /// Same steps as menuItemNewOrifice_Click, adding a culvert.
    /// </summary>
    private void menuItemNewCulvert_Click(object sender, EventArgs e)
    {
      ITreeNodeModel parentNode = this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;
      ITreeNodeModel[] rootNodes = this.treeViewControlCompositeStructures.TreeModel.GetRootTreeNodeModels();

      if (parentNode != null)
      {
        if (((IStructureTreeNodeModel)parentNode).Parent != null)
        {
          parentNode = ((IStructureTreeNodeModel)parentNode).Parent;
        }
      }

      if (parentNode != null &&
        rootNodes.Length != 0)
      {
        this.treeViewControlCompositeStructures.TreeModel.AddElement(parentNode,
          (int)Syrofen.Domain.StormSewer.OutletStructureType.Culvert);
      }
      else
      {
        this.treeViewControlCompositeStructures.TreeModel.AddElement(null,
          (int)Syrofen.StormSewer.EditorModel.Components.CompositeOutletStructureNodeType.CompositeStructure);

        parentNode = this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;

        if (parentNode != null)
        {
          if (((IStructureTreeNodeModel)parentNode).Parent != null)
          {
            parentNode = ((IStructureTreeNodeModel)parentNode).Parent;
          }
        }

        this.treeViewControlCompositeStructures.TreeModel.AddElement(parentNode,
          (int)Syrofen.Domain.StormSewer.OutletStructureType.Culvert);
      }
    }

    /// <summary>
    /// Same steps as menuItemNewOrifice_Click, adding a weir.
    /// </summary>
    private void menuItemNewWeir_Click(object sender, EventArgs e)
    {
      ITreeNodeModel parentNode = this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;
      ITreeNodeModel[] rootNodes = this.treeViewControlCompositeStructures.TreeModel.GetRootTreeNodeModels();

      if (parentNode != null)
      {
        if (((IStructureTreeNodeModel)parentNode).Parent != null)
        {
          parentNode = ((IStructureTreeNodeModel)parentNode).Parent;
        }
      }

      if (parentNode != null &&
        rootNodes.Length != 0)
      {
        this.treeViewControlCompositeStructures.TreeModel.AddElement(parentNode,
          (int)Syrofen.Domain.StormSewer.OutletStructureType.Weir);
      }
      else
      {
        this.treeViewControlCompositeStructures.TreeModel.AddElement(null,
          (int)Syrofen.StormSewer.EditorModel.Components.CompositeOutletStructureNodeType.CompositeStructure);

        parentNode = this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;

        if (parentNode != null)
        {
          if (((IStructureTreeNodeModel)parentNode).Parent != null)
          {
            parentNode = ((IStructureTreeNodeModel)parentNode).Parent;
          }
        }

        this.treeViewControlCompositeStructures.TreeModel.AddElement(parentNode,
          (int)Syrofen.Domain.StormSewer.OutletStructureType.Weir);
      }
    }

    /// <summary>
    /// Same steps as menuItemNewOrifice_Click, adding a rating table.
    /// </summary>
    private void menuItemNewUserDefinedTable_Click(object sender, EventArgs e)
    {
      ITreeNodeModel parentNode = this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;
      ITreeNodeModel[] rootNodes = this.treeViewControlCompositeStructures.TreeModel.GetRootTreeNodeModels();

      if (parentNode != null)
      {
        if (((IStructureTreeNodeModel)parentNode).Parent != null)
        {
          parentNode = ((IStructureTreeNodeModel)parentNode).Parent;
        }
      }

      if (parentNode != null &&
        rootNodes.Length != 0)
      {
        this.treeViewControlCompositeStructures.TreeModel.AddElement(parentNode,
          (int)Syrofen.Domain.StormSewer.OutletStructureType.RatingTable);
      }
      else
      {
        this.treeViewControlCompositeStructures.TreeModel.AddElement(null,
          (int)Syrofen.StormSewer.EditorModel.Components.CompositeOutletStructureNodeType.CompositeStructure);

        parentNode = this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;

        if (parentNode != null)
        {
          if (((IStructureTreeNodeModel)parentNode).Parent != null)
          {
            parentNode = ((IStructureTreeNodeModel)parentNode).Parent;
          }
        }

        this.treeViewControlCompositeStructures.TreeModel.AddElement(parentNode,
          (int)Syrofen.Domain.StormSewer.OutletStructureType.RatingTable);
      }
    }

    /// <summary>
    /// Same steps as menuItemNewOrifice_Click, adding a vortex valve.
    /// </summary>
    private void menuItemNewVortexValve_Click(object sender, EventArgs e)
    {
      ITreeNodeModel parentNode = this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;
      ITreeNodeModel[] rootNodes = this.treeViewControlCompositeStructures.TreeModel.GetRootTreeNodeModels();

      if (parentNode != null)
      {
        if (((IStructureTreeNodeModel)parentNode).Parent != null)
        {
          parentNode = ((IStructureTreeNodeModel)parentNode).Parent;
        }
      }

      if (parentNode != null &&
        rootNodes.Length != 0)
      {
        this.treeViewControlCompositeStructures.TreeModel.AddElement(parentNode,
          (int)Syrofen.Domain.StormSewer.OutletStructureType.VortexValve);
      }
      else
      {
        this.treeViewControlCompositeStructures.TreeModel.AddElement(null,
          (int)Syrofen.StormSewer.EditorModel.Components.CompositeOutletStructureNodeType.CompositeStructure);
        parentNode = this.treeViewControlCompositeStructures.TreeModel.SelectedNodeModel;
        if (parentNode != null)
        {
          if (((IStructureTreeNodeModel)parentNode).Parent != null)
          {
            parentNode = ((IStructureTreeNodeModel)parentNode).Parent;
          }
        }
        this.treeViewControlCompositeStructures.TreeModel.AddElement(parentNode,
          (int)Syrofen.Domain.StormSewer.OutletStructureType.VortexValve);
      }
    }


    private void contextMenuCompute_Popup(object sender, EventArgs e)
    {
      // Focuses the tree when the Compute drop-down opens.
      treeViewControlCompositeStructures.Select();
    }
		#endregion

    #region Dispose Method

    /// <summary>
		/// Clean up any resources being used.
		/// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.components != null)
          this.components.Dispose();
      }

      // The graphable component is disposed and unset only when disposing. The designer container
      // does not own it.
      if (disposing && componentGraphUserControl.GraphableComponent != null)
      {
        componentGraphUserControl.GraphableComponent.Dispose();
        componentGraphUserControl.GraphableComponent = null;
      }
      // The base dispose runs last, after the component it holds is released.
      base.Dispose(disposing);
    }
    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// This method will be modified by .NET when the Designer is used and could
    /// cause the Form to function improperly.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources =
        new System.ComponentModel.ComponentResourceManager(typeof(CompositeOutletStructureUserControl));
      this.splitContainerOutletStructure = new System.Windows.Forms.SplitContainer();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.treeViewControlCompositeStructures = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
      this.toolStripOutletStructure = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
      this.toolStripSplitButtonNew = new System.Windows.Forms.ToolStripSplitButton();
      this.menuItemNewCompositeStructure = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.menuItemNewOrifice = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemNewRiser = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemNewCulvert = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemNewWeir = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemNewUserDefinedTable = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemNewVortexValve = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonExpandAll = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonCollapseAll = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripSplitButtonCompute = new System.Windows.Forms.ToolStripSplitButton();
      this.menuItemComputeValidate = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemComputeCompute = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemComputeAll = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
      this.propertyGridControl = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
      this.tabControlCompositeOutletStructure = new System.Windows.Forms.TabControl();
      this.tabPageResultsGraph = new System.Windows.Forms.TabPage();
      this.componentGraphUserControl = new Syrofen.Framework.Windows.Forms.Steema.Components.ComponentGraphUserControl();
      this.tabPageResultsTable = new System.Windows.Forms.TabPage();
      this.flexGridControlRatingTable = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.fieldDefinitionControlTailwater = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.splitContainerOutletStructure.Panel1.SuspendLayout();
      this.splitContainerOutletStructure.Panel2.SuspendLayout();
      this.splitContainerOutletStructure.SuspendLayout();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.toolStripOutletStructure.SuspendLayout();
      this.tabControlCompositeOutletStructure.SuspendLayout();
      this.tabPageResultsGraph.SuspendLayout();
      this.tabPageResultsTable.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainerOutletStructure
      // 
      resources.ApplyResources(this.splitContainerOutletStructure, "splitContainerOutletStructure");
      this.splitContainerOutletStructure.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainerOutletStructure.Name = "splitContainerOutletStructure";
      // 
      // splitContainerOutletStructure.Panel1
      // 
      this.splitContainerOutletStructure.Panel1.Controls.Add(this.splitContainer1);
      // 
      // splitContainerOutletStructure.Panel2
      // 
      this.splitContainerOutletStructure.Panel2.Controls.Add(this.tabControlCompositeOutletStructure);
      // 
      // splitContainer1
      // 
      resources.ApplyResources(this.splitContainer1, "splitContainer1");
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.treeViewControlCompositeStructures);
      this.splitContainer1.Panel1.Controls.Add(this.toolStripOutletStructure);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.propertyGridControl);
      // 
      // treeViewControlCompositeStructures
      // 
      this.treeViewControlCompositeStructures.BackColor = System.Drawing.SystemColors.Window;
      this.treeViewControlCompositeStructures.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
      resources.ApplyResources(this.treeViewControlCompositeStructures, "treeViewControlCompositeStructures");
      this.treeViewControlCompositeStructures.EditAfterAdd = true;
      this.treeViewControlCompositeStructures.Name = "treeViewControlCompositeStructures";
      this.treeViewControlCompositeStructures.ReflectChildOrder = false;
      this.helpProviderSyrofenForm.SetShowHelp(this.treeViewControlCompositeStructures, ((bool)(resources.GetObject("treeViewControlCompositeStructures.ShowHelp"))));
      this.treeViewControlCompositeStructures.TreeModel = null;
      this.treeViewControlCompositeStructures.TreeViewImageList = null;
      this.treeViewControlCompositeStructures.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.treeViewControlCompositeStructures_TreeNodeMenuRequested);
      this.treeViewControlCompositeStructures.BeforeTreeNodeRemoved += new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(this.treeViewControlCompositeStructures_BeforeTreeNodeRemoved);
      this.treeViewControlCompositeStructures.TreeNodeRemoved += new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(this.treeViewControlCompositeStructures_TreeNodeRemoved);
      this.treeViewControlCompositeStructures.TreeNodeChanged += new Syrofen.Framework.Adapting.TreeNodeChangedEventHandler(this.treeViewControlCompositeStructures_TreeNodeChanged);
      this.treeViewControlCompositeStructures.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.treeViewControlCompositeStructures_ConfirmDeleteRequested);
      this.treeViewControlCompositeStructures.TreeNodeAdded += new Syrofen.Framework.Adapting.TreeNodeAddedEventHandler(this.treeViewControlCompositeStructures_TreeNodeAdded);
      this.treeViewControlCompositeStructures.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.treeViewControlCompositeStructures_TreeNodeSelectionChanged);
      // 
      // toolStripOutletStructure
      // 
      this.toolStripOutletStructure.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripOutletStructure.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripButtonDuplicate,
            this.toolStripSeparator1,
            this.toolStripButtonExpandAll,
            this.toolStripButtonCollapseAll,
            this.toolStripSeparator2,
            this.toolStripButtonReport,
            this.toolStripSeparator3,
            this.toolStripSplitButtonCompute,
            this.toolStripSeparator4,
            this.toolStripButtonHelp});
      resources.ApplyResources(this.toolStripOutletStructure, "toolStripOutletStructure");
      this.toolStripOutletStructure.Name = "toolStripOutletStructure";
      this.toolStripOutletStructure.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      this.toolStripOutletStructure.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripOutletStructure_ItemClicked);
      // 
      // toolStripSplitButtonNew
      // 
      this.toolStripSplitButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripSplitButtonNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemNewCompositeStructure,
            this.toolStripMenuItem1,
            this.menuItemNewOrifice,
            this.menuItemNewRiser,
            this.menuItemNewCulvert,
            this.menuItemNewWeir,
            this.menuItemNewUserDefinedTable,
            this.menuItemNewVortexValve});
      resources.ApplyResources(this.toolStripSplitButtonNew, "toolStripSplitButtonNew");
      this.toolStripSplitButtonNew.Name = "toolStripSplitButtonNew";
      this.toolStripSplitButtonNew.Tag = "NewDropDown";
      // 
      // menuItemNewCompositeStructure
      // 
      this.menuItemNewCompositeStructure.Name = "menuItemNewCompositeStructure";
      resources.ApplyResources(this.menuItemNewCompositeStructure, "menuItemNewCompositeStructure");
      this.menuItemNewCompositeStructure.Click += new System.EventHandler(this.menuItemNewCompositeStructure_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
      // 
      // menuItemNewOrifice
      // 
      this.menuItemNewOrifice.Name = "menuItemNewOrifice";
      resources.ApplyResources(this.menuItemNewOrifice, "menuItemNewOrifice");
      this.menuItemNewOrifice.Click += new System.EventHandler(this.menuItemNewOrifice_Click);
      // 
      // menuItemNewRiser
      // 
      this.menuItemNewRiser.Name = "menuItemNewRiser";
      resources.ApplyResources(this.menuItemNewRiser, "menuItemNewRiser");
      this.menuItemNewRiser.Click += new System.EventHandler(this.menuItemNewRiser_Click);
      // 
      // menuItemNewCulvert
      // 
      this.menuItemNewCulvert.Name = "menuItemNewCulvert";
      resources.ApplyResources(this.menuItemNewCulvert, "menuItemNewCulvert");
      this.menuItemNewCulvert.Click += new System.EventHandler(this.menuItemNewCulvert_Click);
      // 
      // menuItemNewWeir
      // 
      this.menuItemNewWeir.Name = "menuItemNewWeir";
      resources.ApplyResources(this.menuItemNewWeir, "menuItemNewWeir");
      this.menuItemNewWeir.Click += new System.EventHandler(this.menuItemNewWeir_Click);
      // 
      // menuItemNewUserDefinedTable
      // 
      this.menuItemNewUserDefinedTable.Name = "menuItemNewUserDefinedTable";
      resources.ApplyResources(this.menuItemNewUserDefinedTable, "menuItemNewUserDefinedTable");
      this.menuItemNewUserDefinedTable.Click += new System.EventHandler(this.menuItemNewUserDefinedTable_Click);
      // 
      // menuItemNewVortexValve
      // 
      this.menuItemNewVortexValve.Name = "menuItemNewVortexValve";
      resources.ApplyResources(this.menuItemNewVortexValve, "menuItemNewVortexValve");
      this.menuItemNewVortexValve.Click += new System.EventHandler(this.menuItemNewVortexValve_Click);
      // 
      // toolStripButtonDelete
      // 
      this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
      this.toolStripButtonDelete.Name = "toolStripButtonDelete";
      this.toolStripButtonDelete.Tag = "Delete";
      // 
      // toolStripButtonRename
      // 
      this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
      this.toolStripButtonRename.Name = "toolStripButtonRename";
      this.toolStripButtonRename.Tag = "Rename";
      // 
      // toolStripButtonDuplicate
      // 
      this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
      this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
      this.toolStripButtonDuplicate.Tag = "Duplicate";
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // toolStripButtonExpandAll
      // 
      this.toolStripButtonExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonExpandAll, "toolStripButtonExpandAll");
      this.toolStripButtonExpandAll.Name = "toolStripButtonExpandAll";
      this.toolStripButtonExpandAll.Tag = "ExpandAll";
      // 
      // toolStripButtonCollapseAll
      // 
      this.toolStripButtonCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonCollapseAll, "toolStripButtonCollapseAll");
      this.toolStripButtonCollapseAll.Name = "toolStripButtonCollapseAll";
      this.toolStripButtonCollapseAll.Tag = "CollapseAll";
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // toolStripButtonReport
      // 
      this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
      this.toolStripButtonReport.Name = "toolStripButtonReport";
      this.toolStripButtonReport.Tag = "Report";
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // toolStripSplitButtonCompute
      // 
      this.toolStripSplitButtonCompute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripSplitButtonCompute.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemComputeValidate,
            this.menuItemComputeCompute,
            this.menuItemComputeAll});
      resources.ApplyResources(this.toolStripSplitButtonCompute, "toolStripSplitButtonCompute");
      this.toolStripSplitButtonCompute.Name = "toolStripSplitButtonCompute";
      this.toolStripSplitButtonCompute.Tag = "Compute";
      this.toolStripSplitButtonCompute.DropDownOpening += new System.EventHandler(this.contextMenuCompute_Popup);
      // 
      // menuItemComputeValidate
      // 
      this.menuItemComputeValidate.Name = "menuItemComputeValidate";
      resources.ApplyResources(this.menuItemComputeValidate, "menuItemComputeValidate");
      this.menuItemComputeValidate.Click += new System.EventHandler(this.menuItemComputeValidate_Click);
      // 
      // menuItemComputeCompute
      // 
      this.menuItemComputeCompute.Name = "menuItemComputeCompute";
      resources.ApplyResources(this.menuItemComputeCompute, "menuItemComputeCompute");
      this.menuItemComputeCompute.Click += new System.EventHandler(this.menuItemComputeCompute_Click);
      // 
      // menuItemComputeAll
      // 
      this.menuItemComputeAll.Name = "menuItemComputeAll";
      resources.ApplyResources(this.menuItemComputeAll, "menuItemComputeAll");
      this.menuItemComputeAll.Click += new System.EventHandler(this.menuItemComputeAll_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
      // 
      // toolStripButtonHelp
      // 
      this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
      this.toolStripButtonHelp.Name = "toolStripButtonHelp";
      this.toolStripButtonHelp.Tag = "Help";
      // 
      // propertyGridControl
      // 
      this.propertyGridControl.AllowModelChange = true;
      this.propertyGridControl.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
      resources.ApplyResources(this.propertyGridControl, "propertyGridControl");
      this.propertyGridControl.ElementEditorModel = null;
      this.propertyGridControl.IgnoreEqualCheck = true;
      this.propertyGridControl.Name = "propertyGridControl";
      this.propertyGridControl.ShowCustomizations = false;
      this.helpProviderSyrofenForm.SetShowHelp(this.propertyGridControl, ((bool)(resources.GetObject("propertyGridControl.ShowHelp"))));
      this.propertyGridControl.ShowToolbar = false;
      // 
      // tabControlCompositeOutletStructure
      // 
      this.tabControlCompositeOutletStructure.Controls.Add(this.tabPageResultsGraph);
      this.tabControlCompositeOutletStructure.Controls.Add(this.tabPageResultsTable);
      resources.ApplyResources(this.tabControlCompositeOutletStructure, "tabControlCompositeOutletStructure");
      this.tabControlCompositeOutletStructure.Name = "tabControlCompositeOutletStructure";
      this.tabControlCompositeOutletStructure.SelectedIndex = 0;
      this.helpProviderSyrofenForm.SetShowHelp(this.tabControlCompositeOutletStructure, ((bool)(resources.GetObject("tabControlCompositeOutletStructure.ShowHelp"))));
      this.tabControlCompositeOutletStructure.SelectedIndexChanged += new System.EventHandler(this.tabControlCompositeOutletStructure_SelectedIndexChanged);
      // 
      // tabPageResultsGraph
      // 
      this.tabPageResultsGraph.Controls.Add(this.componentGraphUserControl);
      resources.ApplyResources(this.tabPageResultsGraph, "tabPageResultsGraph");
      this.tabPageResultsGraph.Name = "tabPageResultsGraph";
      this.helpProviderSyrofenForm.SetShowHelp(this.tabPageResultsGraph, ((bool)(resources.GetObject("tabPageResultsGraph.ShowHelp"))));
      // 
      // componentGraphUserControl
      // 
      this.componentGraphUserControl.AutomaticBottomAxis = false;
      resources.ApplyResources(this.componentGraphUserControl, "componentGraphUserControl");
      this.componentGraphUserControl.GraphableComponent = null;
      this.componentGraphUserControl.LegendAlignment = Steema.TeeChart.LegendAlignments.Bottom;
      this.componentGraphUserControl.Name = "componentGraphUserControl";
      this.componentGraphUserControl.OverrideUserSettings = false;
      this.componentGraphUserControl.ShowGraphList = true;
      this.helpProviderSyrofenForm.SetShowHelp(this.componentGraphUserControl, ((bool)(resources.GetObject("componentGraphUserControl.ShowHelp"))));
      this.componentGraphUserControl.ShowLegends = true;
      this.componentGraphUserControl.GraphModelRequested += new Syrofen.Framework.Adapting.GraphModelRequestedDelegate(this.componentGraphUserControl_GraphModelRequested);
      // 
      // tabPageResultsTable
      // 
      this.tabPageResultsTable.Controls.Add(this.flexGridControlRatingTable);
      this.tabPageResultsTable.Controls.Add(this.fieldDefinitionControlTailwater);
      resources.ApplyResources(this.tabPageResultsTable, "tabPageResultsTable");
      this.tabPageResultsTable.Name = "tabPageResultsTable";
      this.helpProviderSyrofenForm.SetShowHelp(this.tabPageResultsTable, ((bool)(resources.GetObject("tabPageResultsTable.ShowHelp"))));
      // 
      // flexGridControlRatingTable
      // 
      this.flexGridControlRatingTable.AllowGlobalEdit = false;
      this.flexGridControlRatingTable.AllowQueryBasedFiltering = false;
      resources.ApplyResources(this.flexGridControlRatingTable, "flexGridControlRatingTable");
      this.flexGridControlRatingTable.ApplicationModel = null;
      this.flexGridControlRatingTable.IsDockingWindow = false;
      this.flexGridControlRatingTable.Name = "flexGridControlRatingTable";
      this.flexGridControlRatingTable.RefreshAfterGlobalEdit = false;
      this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlRatingTable, ((bool)(resources.GetObject("flexGridControlRatingTable.ShowHelp"))));
      this.flexGridControlRatingTable.TableModel = null;
      // 
      // fieldDefinitionControlTailwater
      // 
      this.fieldDefinitionControlTailwater.FieldDefinition = null;
      this.fieldDefinitionControlTailwater.FieldDefinitionName = null;
      this.fieldDefinitionControlTailwater.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlTailwater, "fieldDefinitionControlTailwater");
      this.fieldDefinitionControlTailwater.Name = "fieldDefinitionControlTailwater";
      this.fieldDefinitionControlTailwater.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTailwater, ((bool)(resources.GetObject("fieldDefinitionControlTailwater.ShowHelp"))));
      this.fieldDefinitionControlTailwater.StandardCheckBox = false;
      this.fieldDefinitionControlTailwater.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlTailwater_ComboSelectionCommitted);
      // 
      // CompositeOutletStructureUserControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainerOutletStructure);
      this.Name = "CompositeOutletStructureUserControl";
      this.splitContainerOutletStructure.Panel1.ResumeLayout(false);
      this.splitContainerOutletStructure.Panel2.ResumeLayout(false);
      this.splitContainerOutletStructure.ResumeLayout(false);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel1.PerformLayout();
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.toolStripOutletStructure.ResumeLayout(false);
      this.toolStripOutletStructure.PerformLayout();
      this.tabControlCompositeOutletStructure.ResumeLayout(false);
      this.tabPageResultsGraph.ResumeLayout(false);
      this.tabPageResultsTable.ResumeLayout(false);
      this.ResumeLayout(false);

		}

    #endregion

    private void treeViewControlCompositeStructures_ConfirmDeleteRequested(object sender, CancelEventArgs e)
    {
      // The prompt handler's result becomes Cancel, so the delete goes ahead only when that result
      // is false.
      e.Cancel = treeViewControlCompositeStructures.StandardStoredConfirmationDeletePromptHandler();
    }

    #region Controls
    /// <summary>
    /// Outer splitter. Panel1, which keeps its size on resize, holds splitContainer1. Panel2 holds
    /// the result tabs.
    /// </summary>
    private SplitContainer splitContainerOutletStructure;
    private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripOutletStructure;
    private ToolStripButton toolStripButtonDelete;
    private ToolStripButton toolStripButtonRename;
    private ToolStripButton toolStripButtonDuplicate;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton toolStripButtonExpandAll;
    private ToolStripButton toolStripButtonCollapseAll;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripButton toolStripButtonReport;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripSplitButton toolStripSplitButtonCompute;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripButton toolStripButtonHelp;
    private TreeViewControl treeViewControlCompositeStructures;
    private TabControl tabControlCompositeOutletStructure;
    private PropertyGridControl propertyGridControl;
    private TabPage tabPageResultsGraph;
    private ComponentGraphUserControl componentGraphUserControl;
    private TabPage tabPageResultsTable;
    /// <summary>
    /// Sits on the table tab above the rating grid. It is bound by UpdateTailwaterFieldDefinition.
    /// </summary>
    private FieldDefinitionControl fieldDefinitionControlTailwater;
    private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlRatingTable;
    private ToolStripMenuItem menuItemComputeValidate;
		private ToolStripMenuItem menuItemComputeCompute;
		private ToolStripMenuItem menuItemComputeAll;
    private ToolStripSplitButton toolStripSplitButtonNew;
    private ToolStripMenuItem menuItemNewCompositeStructure;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem menuItemNewOrifice;
    private ToolStripMenuItem menuItemNewRiser;
    private ToolStripMenuItem menuItemNewCulvert;
    private ToolStripMenuItem menuItemNewWeir;
    private ToolStripMenuItem menuItemNewUserDefinedTable;
    private ToolStripMenuItem menuItemNewVortexValve;
    /// <summary>
    /// Splits the toolbar and tree (Panel1) from the property grid (Panel2). Its position is saved
    /// under the LEFT key.
    /// </summary>
    private SplitContainer splitContainer1;
    #endregion
  }
}
