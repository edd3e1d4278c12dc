/*
 * Drives a merge-nodes dialog. It holds one node to preserve and a list of candidate nodes, each
 * row with a boolean Value column and an ElementID. It keeps the drawing selection in step with
 * these choices and performs the merge. The domain object and editor model are built lazily.
 * Building them subscribes this class to NodeIdToPreserveChanged and to the list's ListChanged.
 * When NodesToMergeAfterDrawEnabled is on, each list change selects the checked nodes plus the
 * preserved node; when it is switched off, only the preserved node is selected. ExecuteMerge
 * gathers checked rows, warns and returns false if there are none, and otherwise calls the domain
 * manager's MergeNodes.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.EditorModel.Support.Tools;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using IDomainDataSet=Syrofen.Domain.IDomainDataSet;
using TextManager=Syrofen.Support.Support.TextManager;

namespace Syrofen.Drawing.Control.Application.Support.Tools
{
  public class MergeNodesInCloseProximityFormModel : SyrofenFormModel
  {
    public object OwnerWindow
    {
      get { return m_ownerWindow; }
      set { m_ownerWindow = value; }
    }
    
    public MergeNodesInCloseProximityFormModel(IDomainProject project, IDomainManager domainManager, IFeatureManager featureManager, IApplicationModel appModel, int initialNodeToPreserve)
      :base("MergeNodesInCloseProximityFormModel", appModel)
    {
      m_Project = project;
      m_FeatureManager = featureManager;
      m_domainManager = domainManager;
      m_initialNodeToPreserve = initialNodeToPreserve;
    }

    public bool NodesToMergeAfterDrawEnabled
    {
      get { return m_NodesToMergeAfterDrawEnabled; }
      set
      {
        // Acts only on a real change, so setting the same value does not reselect anything in the
        // drawing.
        if((m_NodesToMergeAfterDrawEnabled != value))
        {
          m_NodesToMergeAfterDrawEnabled = value;
          UpdateAfterDrawToCurrentList(NodesToMergeAfterDrawEnabled);
        }
      }
    }

    public MergeNodesInCloseProximityEditorModel MergeNodesInCloseProximityEditorModel
    {
      get
      {
        if (m_MergeNodesInCloseProximityEditorModel == null)
        {
          // NodesToMergeList must be a DataView for the ListChanged subscription. Because the
          // model is built once, the handler is attached once.
          m_MergeNodesInCloseProximityEditorModel = new MergeNodesInCloseProximityEditorModel(
            ProjectApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
            MergeNodesInCloseProximityDomain, Project.Options.ElementIdentifierFormat, DomainDataSet);
          ((System.Data.DataView)m_MergeNodesInCloseProximityEditorModel.NodesToMergeList).ListChanged += MergeNodesInCloseProximityFormModel_ListChanged;
        }
        return m_MergeNodesInCloseProximityEditorModel;
      }
    }

    public override string HelpId
    {
      get { return "9108"; }
    }

    public bool ExecuteMerge()
    {
      // The element type of the preserved node is reused for every merged node's identifier.
      int nodeTypeId = DomainDataSet.DomainElementTypeID(MergeNodesInCloseProximityDomain.NodeIdToPreserve);
      var nodeIdsToMerge = new ElementIdentifierCollection();
      foreach (System.Data.DataRowView row in MergeNodesInCloseProximityEditorModel.NodesToMergeList)
      {
        if ((bool)row["Value"])
        {
          nodeIdsToMerge.Add(new ElementIdentifier(nodeTypeId, (int)row["ElementID"]));
        }
      }
      // With no checked rows the user is warned and no merge call is made.
      if (nodeIdsToMerge.Count == 0)
      {
        MessageBoxLibrary.ShowWarning((IWin32Window)ProjectApplicationModel.UserInterface.OwnerWindow, TextManager.Current["hddf.warning.NoNodesToMerge"], TextManager.Current["hdd.info.MergeNodesInProximityTitle"]);
        return false;
      }
      var nodeIdToPreserve = new ElementIdentifier(nodeTypeId, MergeNodesInCloseProximityDomain.NodeIdToPreserve);
      // Success means MergeNodes returned nonzero. The project is passed as an
      // ILabeledElementDomainProject, together with its undo manager.
      return m_domainManager.MergeNodes(nodeIdToPreserve, nodeIdsToMerge, null, (ILabeledElementDomainProject)Project, Project.UndoManager) != 0;
    }

    private MergeNodesInCloseProximityDomain MergeNodesInCloseProximityDomain
    {
      get
      {
        if (m_MergeNodesInCloseProximityDomain == null)
        {
          // Seeded with the node ID given to the constructor, and the change handler is attached
          // once here.
          m_MergeNodesInCloseProximityDomain = new MergeNodesInCloseProximityDomain(m_initialNodeToPreserve);
          m_MergeNodesInCloseProximityDomain.NodeIdToPreserveChanged += NodeIdToPreserveChanged;
        }
        return m_MergeNodesInCloseProximityDomain;
      }
    }

    private IDomainProject Project
    {
      get { return m_Project; }
    }

    private IDomainDataSet DomainDataSet
    {
      get { return Project.DomainDataSet; }
    }

    private void UpdateAfterDrawToCurrentList(bool value)
    {
      if(value)
      {
        // Sized to the full row count, though only checked rows are added.
        var nodesToMerge = new HmIDCollection(MergeNodesInCloseProximityEditorModel.NodesToMergeList.Count);
        foreach (System.Data.DataRowView row in MergeNodesInCloseProximityEditorModel.NodesToMergeList)
        {
          if ((bool)row["Value"])
          {
            int elementId = (int) row["ElementID"];
            nodesToMerge.Add(elementId);
          }
        }
        // The preserved node is appended so it stays selected with the others. For example,
        // checked rows 12 and 15 with preserved node 7 select {12, 15, 7}, all with node 7's type.
        nodesToMerge.Add(MergeNodesInCloseProximityDomain.NodeIdToPreserve);

        var selectionSet = new SelectionSetItemCollection();
        selectionSet.Add(new SelectionSetItem(DomainDataSet.DomainElementTypeID(MergeNodesInCloseProximityDomain.NodeIdToPreserve), nodesToMerge));
        m_FeatureManager.SelectElements(Project, selectionSet, true);
      }
      else
      {
        // If the current node changed event gets called, it will resend the selection to the drawing
        NodeIdToPreserveChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Any list change, such as ticking a row, reapplies the selection rule for the current flag.
    /// </summary>
    private void MergeNodesInCloseProximityFormModel_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
    {
      UpdateAfterDrawToCurrentList(NodesToMergeAfterDrawEnabled);
    }

    /// <summary>
    /// Selects only the preserved node, using that node's own element type.
    /// </summary>
    private void NodeIdToPreserveChanged(object sender, EventArgs e)
    {
      var selectionSet = new SelectionSetItemCollection();
      selectionSet.Add(new SelectionSetItem(DomainDataSet.DomainElementTypeID(MergeNodesInCloseProximityDomain.NodeIdToPreserve), new HmIDCollection(new[] { MergeNodesInCloseProximityDomain.NodeIdToPreserve })));
      m_FeatureManager.SelectElements(Project, selectionSet, true);
    }

    private readonly IDomainProject m_Project;
    private MergeNodesInCloseProximityEditorModel m_MergeNodesInCloseProximityEditorModel;
    private MergeNodesInCloseProximityDomain m_MergeNodesInCloseProximityDomain;
    private readonly IFeatureManager m_FeatureManager;
    /// <summary>
    /// Only stored and returned here; ExecuteMerge uses the user interface's owner window for its
    /// warning.
    /// </summary>
    private object m_ownerWindow = null;
    int m_initialNodeToPreserve = 0;
    private readonly IDomainManager m_domainManager;
    private bool m_NodesToMergeAfterDrawEnabled = false;
  }
}
