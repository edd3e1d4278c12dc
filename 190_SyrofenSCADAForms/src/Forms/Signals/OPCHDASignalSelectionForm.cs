/*
 * Lets the user pick HDA signals by ticking leaves in a tree filled from the OPC server's browse
 * results. InitializeBindings makes a browser through the form model's server, has
 * ShowHDABrowseTree fill treeViewHDASignals, then pre-checks the leaves the model already reports
 * as selected, along with their ancestors, before attaching the AfterCheck handler. HDATree is
 * shared by the loading code and that handler, which ask it whether a node is a leaf or a branch
 * and what item name it carries. Checking a leaf moves its name to the model's destination, and
 * unchecking moves it back to the source.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Application.Signals;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.Forms.Signals
{
  public partial class OPCHDASignalSelectionForm : SyrofenForm
  {
    #region Constructor

    public OPCHDASignalSelectionForm(SyrofenFormModel formModel) : base(formModel)
    {
      InitializeComponent();
      InitializeHelpEx(buttonHelp, FormModel.HelpId);

      // The model's session starts here; buttonOK_Click and buttonCancel_Click end it with Ok or
      // Cancel.
      FormModel.Begin();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Initializes the data bindings.
    /// </summary>
    protected override void InitializeBindings()
    {
      try
      {
        int serverState;
        OPCHDA.NET.OPCHDABrowser HDABrowser;
        int[] maxAge = new int[1];
        // The signals are copied into a list so they can be counted; an empty list warns the user
        // and asks for the dialog to close as cancelled.
        ICollection<ScadaSignal> sourceSignals = new List<ScadaSignal>(OpcHDAFormModel.ScadaSource.ReadSignalsPresentInSource());
        if (sourceSignals.Count == 0)
        {
          ShowWarning(TextManager.Current["ErrorOnRequestingSignalList"]);
          DialogResult = DialogResult.Cancel;
          Close();
        }
        // The returned server state is overwritten by Show and never checked; any failure here or
        // later is reported and closes the dialog as cancelled.
        serverState = OpcHDAFormModel.OpcServer.CreateBrowse(null, out HDABrowser, out maxAge);
        // The wrapper is kept in HDATree so Node_AfterCheck can later ask it about nodes it placed
        // in the tree.
        HDATree = new OPCHDA.NET.ShowHDABrowseTree(HDABrowser, treeViewHDASignals);
        HDATree.BrowseModeOneLevel = false;
        treeViewHDASignals.CheckBoxes = true;

        serverState = HDATree.Show();

        // Pre-checking runs before AfterCheck is subscribed, so marking existing selections
        // neither calls AddToDestination nor cascades to child nodes.
        LoadSelectedSignals(HDATree);
        treeViewHDASignals.AfterCheck += Node_AfterCheck;
      }
      catch
      {
        ShowWarning(TextManager.Current["ErrorOnRequestingSignalList"]);
        DialogResult = DialogResult.Cancel;
        Close();
      }
    }

    /// <summary>
    /// Initializes form elements' text.
    /// </summary>
    protected override void InitializeText()
    {
      this.Text = FormModel.Label;
      buttonOK.Text = TextManager.Current[buttonOK.Name];
      buttonCancel.Text = TextManager.Current[buttonCancel.Name];
      buttonHelp.Text = TextManager.Current[buttonHelp.Name];
      labelSelectionMessage.Text = TextManager.Current[labelSelectionMessage.Name];
    }

    private void LoadSelectedSignals(OPCHDA.NET.ShowHDABrowseTree showHDATree)
    {
      LoadSignalNodes(showHDATree, treeViewHDASignals.Nodes);
    }

    private void LoadSignalNodes(OPCHDA.NET.ShowHDABrowseTree showHDATree, TreeNodeCollection nodes)
    {
      // Depth-first walk: for a branch A holding a selected leaf B, B is checked and CheckParents
      // then checks A.
      for (int iNode = 0; iNode < nodes.Count; ++iNode)
      {
        TreeNode aNode = nodes[iNode];

        if (showHDATree.isLeaf(aNode))
        {
          string aNodeFullPathName = showHDATree.ItemName(aNode);
          if (OpcHDAFormModel.IsSelected(aNodeFullPathName))
          {
            aNode.Checked = true;
            CheckParents(aNode);
          }
        }
        else if (showHDATree.isBranch(aNode))
        {
          LoadSignalNodes(showHDATree, aNode.Nodes);
        }
      }
    }

    /// <summary>
    /// Climbs from the node's parent up to the root, checking each one; at a root the recursion is
    /// called once more with null and stops there.
    /// </summary>
    private void CheckParents(TreeNode node)
    {
      if (node != null && node.Parent != null)
      {
        node.Parent.Checked = true;
      }

      if (node != null)
      {
        CheckParents(node.Parent);
      }
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the forms model.
    /// </summary>
    private OpcHDASignalSelectionFormModel OpcHDAFormModel
    {
      // Yields null if the form was given a model of another type.
      get { return this.FormModel as OpcHDASignalSelectionFormModel; }
    }

    private OPCHDA.NET.ShowHDABrowseTree HDATree { get; set; }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Setting Checked on a child raises AfterCheck again, so toggling a branch recurses down until
    /// every leaf updates the model.
    /// </summary>
    private void Node_AfterCheck(object sender, TreeViewEventArgs e)
    {
      TreeNode node = e.Node;
      // A leaf moves its signal into or out of the selection.
      if (HDATree.isLeaf(node))
      {
        string nodeName = HDATree.ItemName(node);
        if (e.Node.Checked)
        {
          OpcHDAFormModel.AddToDestination(nodeName);
        }
        else
        {
          OpcHDAFormModel.AddToSource(nodeName);
        }
        return;
      }

      // Update all child nodes recursively.
      for (int i = 0; i < e.Node.Nodes.Count; i++)
      {
        e.Node.Nodes[i].Checked = e.Node.Checked;
      }
    }

    /// <summary>
    /// Handler for OkButton click event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void buttonOK_Click(object sender, EventArgs e)
    {
      // The result is set before Ok so the form closes as accepted.
      this.DialogResult = DialogResult.OK;
      this.FormModel.Ok();
      this.Close();
    }

    /// <summary>
    /// Handler for CancelButton click event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void buttonCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.FormModel.Cancel();
      this.Close();
    }

    #endregion

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

  }
}
